/*
 * Holds one goods profit-and-loss document: its warehouse, header fields and entry list, mapped to
 * and from a table named after the class. Save picks Insert or Update by whether an id has been
 * assigned. Both write the header row first and then save each entry with ParentID set to the
 * header's id, so the header must exist before its entries. Update also prunes stored entries no
 * longer in GoodsList. Load rebuilds the object from a row and fetches the warehouse and entries
 * through the shared DatabaseManager container. Replication copies the document and its referenced
 * objects into another object database.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using DbPersistence;

namespace DbPersistence.DbObject
{
    /// <summary>
    /// 报损单
    /// </summary>
    public class GoodsProfitAndLoss:IDocument,
        IReplication,
        IRelationDataBase
    {
        private string _WorkId;

        public string WorkId
        {
            get { return _WorkId; }
            set { _WorkId = value; }
        }
        private Warehouse _TheWarehouse;

        public Warehouse TheWarehouse
        {
            get { return _TheWarehouse; }
            set { _TheWarehouse = value; }
        }
        private DateTime _CreatTime;// 单据日期

        public DateTime CreatTime
        {
            get { return _CreatTime; }
            set { _CreatTime = value; }
        }


        private string _OptPerson;// 操作人

        public string OptPerson
        {
            get { return _OptPerson; }
            set { _OptPerson = value; }
        }
        /// <summary>
        /// Starts as an empty list so Insert, Update and Delete can loop over a new document's
        /// entries; the setter accepts any list, null included.
        /// </summary>
        private List<GoodsProfitAndLossEntry> _GoodsList = new List<GoodsProfitAndLossEntry>();

        public List<GoodsProfitAndLossEntry> GoodsList
        {
            get { return _GoodsList; }
            set { _GoodsList = value; }
        }



        /// <summary>
        /// Stored exactly as set; nothing here recomputes it from GoodsList.
        /// </summary>
        private decimal _TotaleMoney;

        public decimal TotaleMoney
        {
            get { return _TotaleMoney; }
            set { _TotaleMoney = value; }
        }
        /// <summary>
        /// The status is kept as a raw int so it can be written straight to the _NewStat column.
        /// </summary>
        private int _NewStat;// int

        public EDocumentStat Stat
        {
            // Enum.ToObject does not check that the number is a defined member, so an unknown
            // stored value comes back as an unnamed EDocumentStat value instead of failing.
            get { return (EDocumentStat)Enum.ToObject(typeof(EDocumentStat), _NewStat); }
            set { _NewStat = (int)value; }
        }
        private string _Memo;// string

        public string Memo
        {
            get { return _Memo; }
            set { _Memo = value; }
        }

        #region IReplication 成员

        /// <summary>
        /// Rewrites this instance's own references in place: the warehouse and each entry's
        /// OwnGoods are replaced by what their Replication returns for destination, and then the
        /// document itself is saved there and returned. A null destination returns null before
        /// anything changes. If a replica is not of the expected type, the `as` cast stores null.
        /// </summary>
        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null)
            {
                return null;
            }
            if (this.TheWarehouse != null)
            {
                this.TheWarehouse = this.TheWarehouse.Replication(destination) as Warehouse;
            }
            if (this.GoodsList != null)
            {
                foreach (GoodsProfitAndLossEntry v in this.GoodsList)
                {
                    if (v != null)
                    {
                        if (v.OwnGoods != null)
                            v.OwnGoods = v.OwnGoods.Replication(destination) as Goods;
                    }
                }
            }
            // The save comes last so the stored document refers to the replicated warehouse and
            // goods rather than the source ones.
            destination.Save(this);

            return this;
        }


        #endregion

        #region IRelationDataBase 成员 生成数据库表数据与对象互相转化 的相关代码

        public int ID
        {
            get
            {
                return _id;
            }
        }


        /// <summary>
        /// 0 means not yet stored; only Insert and Load assign it.
        /// </summary>
        private int _id = 0;
        public bool IsNew
        {
            get { return this.ID <= 0; }
        }

        public void Save(IRelationHelper DataContion)
        {
            if (IsNew)
            {
                Insert(DataContion);
            }
            else
            {
                Update(DataContion);
            }
        }

        public void Insert(IRelationHelper DataContion)
        {
            // The table name is the runtime class name, and the column names repeat the field
            // names. A null warehouse is written as 0. The value returned by ExecuteInsertSQL
            // becomes the id, which the entries below need as their ParentID.
            this._id = DataContion.ExecuteInsertSQL(this.GetType().Name,
                new string[]
                {
                    "_WorkId",
                    "_TheWarehouse",
                    "_CreatTime",
                    "_OptPerson",
                    "_TotaleMoney",
                    "_NewStat",
                    "_Memo",
                },
                new object[]
                {
                    Util.GetString(this._WorkId),
                    this._TheWarehouse == null ? 0 :  this._TheWarehouse.ID,
                    DataContion.GetSQLDateTime(this._CreatTime),
                    Util.GetString(this._OptPerson),
                    this._TotaleMoney,
                    this._NewStat,
                    Util.GetString(this._Memo),
                });

            // Entries are saved only after the header row, so this.ID is already set; each entry
            // then chooses insert or update for itself.
            foreach (GoodsProfitAndLossEntry v in this.GoodsList)
            {
                v.ParentID = this.ID;
                v.Save(DataContion);
            }
        }

        public void Update(IRelationHelper DataContion)
        {
            DataContion.ExecuteUpdateSQL(this.GetType().Name,
                new string[]
                {
                    "_WorkId",
                    "_TheWarehouse",
                    "_CreatTime",
                    "_OptPerson",
                    "_TotaleMoney",
                    "_NewStat",
                    "_Memo",
                }
                ,
                new object[]
                {
                    Util.GetString(this._WorkId),
                    this._TheWarehouse == null ? 0 :  this._TheWarehouse.ID,
                    DataContion.GetSQLDateTime(this._CreatTime),
                    Util.GetString(this._OptPerson),
                    this._TotaleMoney,
                    this._NewStat,
                    Util.GetString(this._Memo),
                }
                 , new string[] { "id" },
                new object[] { this.ID });

            // Entries stored under this ParentID but absent from GoodsList are removed before the
            // rest are saved. Dropping an item from the list and calling Save therefore deletes
            // its row.
            Util.DeleteRemoved<GoodsProfitAndLossEntry>(DataContion, "ParentID", this.ID, this.GoodsList);
            foreach (GoodsProfitAndLossEntry v in this.GoodsList)
            {
                v.ParentID = this.ID;
                v.Save(DataContion);
            }
        }

        public void Delete(IRelationHelper DataContion)
        {
            // Entry rows are deleted first, then the header row by id.
            foreach (GoodsProfitAndLossEntry v in this.GoodsList)
            {
                v.Delete(DataContion);
            }
            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" }, new object[] { this.ID });
        }

        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null)
                return;
            // Lookups below go through the shared DatabaseManager container, not the DataContion
            // argument.
            this._id = Util.GetInt(row["id"]);
            this._WorkId = Util.GetString(row["_WorkId"]);
            // The column holds the warehouse id, written as 0 when no warehouse was set at save
            // time.
            this._TheWarehouse = DatabaseManager.dbManager.GetDbcontainer.Query<DbPersistence.DbObject.Warehouse>("id", Util.GetInt(row["_TheWarehouse"]));
            this._CreatTime = Util.GetDateTime(row["_CreatTime"]);
            this._OptPerson = Util.GetString(row["_OptPerson"]);
            this._TotaleMoney = Util.GetDecimal(row["_TotaleMoney"]);
            this._NewStat = Util.GetInt(row["_NewStat"]);
            this._Memo = Util.GetString(row["_Memo"]);
            // Replaces GoodsList with the entries whose ParentID equals the id read above.
            this.GoodsList = DatabaseManager.dbManager.GetDbcontainer.QueryList<GoodsProfitAndLossEntry>("ParentID", this.ID);
        }
        #endregion

    }
}

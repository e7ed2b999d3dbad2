/*
 * Records one movement of goods tied to a warehouse, a goods item, a work id, a handling person,
 * an amount and a quantity, and maps it to a table named after the runtime type. The Warehouse and
 * Goods references are stored as their IDs, or 0 when null. Load resolves them again through the
 * shared DatabaseManager container. Save chooses Insert or Update by IsNew, and Replication pushes
 * both references into the target database before saving the entry itself.
 */
using System;
using System.Text;

namespace DbPersistence.DbObject
{
    /// <summary>
    /// 商品仓库内转操作记录.提供以后仓库间操作的追溯 .内转就是商品在两个仓库的简单移动
    /// </summary>
    public class GoodsInnerLog : IReplication, IRelationDataBase
    {
        #region Fields
        /// <summary>
        /// Stays 0 until Insert stores the returned row id or Load reads it. IsNew, Update and
        /// Delete depend on it.
        /// </summary>
        private int _id = 0;
        #endregion

        #region Properties

        /// <summary>
        /// Persisted as its ID only, 0 when null, and resolved by id again on Load.
        /// </summary>
        private Warehouse _StockWare;
        public Warehouse StockWare
        {
            get
            {
                return _StockWare;
            }
            set
            {
                _StockWare = value;
            }
        }

        /// <summary>
        /// Defaults to DateTime.MinValue when never set. Insert and Update pass it through the
        /// helper's GetSQLDateTime rather than as a raw DateTime.
        /// </summary>
        private DateTime _CreatDate;
        public DateTime CreatDate
        {
            get
            {
                return _CreatDate;
            }
            set
            {
                _CreatDate = value;
            }
        }

        /// <summary>
        /// Persisted as its ID only, 0 when null. Replication swaps it for the goods held in the
        /// destination database.
        /// </summary>
        private Goods _OwnGoods;
        public Goods OwnGoods
        {
            get
            {
                return _OwnGoods;
            }
            set
            {
                _OwnGoods = value;
            }
        }

        private string _TheWorkId;
        public string TheWorkId
        {
            get
            {
                return _TheWorkId;
            }
            set
            {
                _TheWorkId = value;
            }
        }

        private string _AgentPerson;
        public string AgentPerson
        {
            get
            {
                return _AgentPerson;
            }
            set
            {
                _AgentPerson = value;
            }
        }

        private decimal _BuyMoney;
        public decimal BuyMoney
        {
            get
            {
                return _BuyMoney;
            }
            set
            {
                _BuyMoney = value;
            }
        }

        private float _Number;
        public float Number
        {
            get
            {
                return _Number;
            }
            set
            {
                _Number = value;
            }
        }

        private string _Memo;
        public string Memo
        {
            get
            {
                return _Memo;
            }
            set
            {
                _Memo = value;
            }
        }

        #endregion

        #region ==================================================IReplication 成员

        /// <summary>
        /// Unlike Goods, there is no GUID lookup, so every call saves this entry into the
        /// destination. The warehouse and goods are replicated first, so the references point at
        /// the destination's objects before the save. The source object's references are replaced
        /// in the process.
        /// </summary>
        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null) return null;

            if (this.StockWare != null)
                this.StockWare = this.StockWare.Replication(destination) as Warehouse;

            if (this.OwnGoods != null)
                this.OwnGoods = this.OwnGoods.Replication(destination) as Goods;

            destination.Save(this);

            return this;
        }

        #endregion

        #region ==================================================IRelationDataBase 成员

        public int ID
        {
            get { return this._id; }
        }
        /// <summary>
        /// An ID of zero or less means this entry has not been inserted or loaded.
        /// </summary>
        public bool IsNew
        {
            get { return this.ID <= 0; }
        }

        public void Save(IRelationHelper DataContion)
        {
            if (this.IsNew)
            {
                this.Insert(DataContion);
            }
            else
            {
                this.Update(DataContion);
            }
        }
        public void Insert(IRelationHelper DataContion)
        {
            // Column names and values pair up by position. The date goes through GetSQLDateTime,
            // and references become IDs, or 0 when null.
            this._id = DataContion.ExecuteInsertSQL(this.GetType().Name,
                new string[]{
                 "_StockWare",
                 "_CreatDate",
                 "_OwnGoods",
                 "_TheWorkId",
                 "_AgentPerson",
                 "_BuyMoney",
                 "_Number",
                 "_Memo"
                 },
                new object[]{
                 this._StockWare==null?0:this._StockWare.ID,
                 DataContion.GetSQLDateTime(this._CreatDate),
                 this._OwnGoods==null?0:this._OwnGoods.ID,
                 Util.GetString(this._TheWorkId),
                 Util.GetString(this._AgentPerson),
                 this._BuyMoney,
                 this._Number,
                 Util.GetString(this._Memo)
                }
                );
        }
        /// <summary>
        /// Unlike the other record types, which have a GUID left out of their updates, every column
        /// written by Insert is rewritten here, matched on id.
        /// </summary>
        public void Update(IRelationHelper DataContion)
        {
            DataContion.ExecuteUpdateSQL(this.GetType().Name,
                new string[]{
                 "_StockWare",
                 "_CreatDate",
                 "_OwnGoods",
                 "_TheWorkId",
                 "_AgentPerson",
                 "_BuyMoney",
                 "_Number",
                 "_Memo"
                 },
                new object[]{
                 this._StockWare==null?0:this._StockWare.ID,
                 DataContion.GetSQLDateTime(this._CreatDate),
                 this._OwnGoods==null?0:this._OwnGoods.ID,
                 Util.GetString(this._TheWorkId),
                 Util.GetString(this._AgentPerson),
                 this._BuyMoney,
                 this._Number,
                 Util.GetString(this._Memo)
                },
                 new string[] { "id" },
                 new object[] { this.ID }
            );
        }
        public void Delete(IRelationHelper DataContion)
        {
            DataContion.ExecuteDeleteSQL(this.GetType().Name,
                 new string[] { "id" },
                 new object[] { this.ID }
            );
        }
        /// <summary>
        /// A null row leaves the object untouched. Both references are fetched through the global
        /// container using the ids stored in the row.
        /// </summary>
        public void Load(System.Data.DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;

            this._id = Util.GetInt(row["id"]);

            this._StockWare
                =
                DatabaseManager.dbManager.GetDbcontainer.Query<Warehouse>("id",
                                                                          Util.GetInt(row["_StockWare"]));
            this._CreatDate = Util.GetDateTime(row["_CreatDate"]);
            this._OwnGoods
                =
                DatabaseManager.dbManager.GetDbcontainer.Query<Goods>("id", Util.GetInt(row["_OwnGoods"]));
            this._TheWorkId = Util.GetString(row["_TheWorkId"]);
            this._AgentPerson = Util.GetString(row["_AgentPerson"]);
            this._BuyMoney = Util.GetDecimal(row["_BuyMoney"]);
            this._Number = Util.GetFloat(row["_Number"]);
            this._Memo = Util.GetString(row["_Memo"]);
        }
        #endregion
    }
}

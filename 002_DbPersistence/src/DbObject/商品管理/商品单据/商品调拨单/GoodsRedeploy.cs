/*
 * Defines a goods transfer document between an origin warehouse and a target warehouse, together
 * with its detail lines, and persists both to relational tables named after each type. The
 * document's Insert writes its own row first so that the new id can be copied into every line's
 * ParentID before each line saves. Update does the same after clearing rows for lines no longer in
 * the list, and Delete removes line rows before the header row. Load reads the header and then
 * fetches lines by ParentID, so it depends on the id being set first. Replication moves the
 * document into another object database and repoints its warehouse and goods references.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Db4objects.Db4o;

namespace DbPersistence.DbObject.商品管理.商品单据.商品调拨单
{
    /// <summary>
    /// 商品调拨详单
    /// </summary>
    public class GoodsRedeployEntry : IRelationDataBase
    {
        /// <summary>
        /// Set only by Insert, from the key ExecuteInsertSQL returns, or by Load; IsNew is true
        /// while it is zero or negative.
        /// </summary>
        private int _id = 0;
        /// <summary>
        /// 单据标识
        /// </summary>
        public int ParentID { get; set; }
        /// <summary>
        /// 所操作的商品
        /// </summary>
        public Goods OwnGoods { get; set; }
        /// <summary>
        /// 操作的仓库
        /// </summary>
        public Warehouse TheWarehouse { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 使用数量
        /// </summary>
        public float Number { get; set; }

        #region IR成变量,成员,接口

        public int ID
        {
            get { return _id; }
        }

        public bool IsNew
        {
            get
            {
                return this.ID <= 0;
            }
        }

        public void Save(IRelationHelper DataContion)
        {
            if (this.IsNew)
            {
                this.Insert(DataContion);
            }
            else
                this.Update(DataContion);
        }

        public void Insert(IRelationHelper DataContion)
        {
            // A line not yet tied to a saved document (ParentID zero or negative) is skipped and
            // keeps ID 0. The document's Insert and Update set ParentID just before calling Save
            // so that this check passes.
            if (this.ParentID <= 0) return;
            // Here the columns are named after the properties; a null goods or warehouse is
            // written as 0.
            this._id = DataContion.ExecuteInsertSQL(this.GetType().Name, new string[] { "ParentID", "OwnGoods", "TheWarehouse", "Name", "Number" },
                new object[] { this.ParentID, OwnGoods == null ? 0 : OwnGoods.ID, TheWarehouse == null ? 0 : TheWarehouse.ID, Util.GetString(Name), Number });
        }

        public void Update(IRelationHelper DataContion)
        {
            // ParentID is not rewritten on update, so a saved line keeps the document it was first
            // inserted under in the table.
            DataContion.ExecuteUpdateSQL(this.GetType().Name, new string[] { "OwnGoods", "TheWarehouse", "Name", "Number" },
                 new object[] { OwnGoods == null ? 0 : OwnGoods.ID, TheWarehouse == null ? 0 : TheWarehouse.ID, Util.GetString(Name), Number },
                new string[] { "id" }, new object[] { this.ID });
        }

        public void Delete(IRelationHelper DataContion)
        {
            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" }, new object[] { this.ID });
        }

        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;
            this._id = Util.GetInt(row["id"]);
            this.ParentID = Util.GetInt(row["ParentID"]);
            // The goods and warehouse come from a container lookup by the stored id, not from
            // values held in the row.
            this.OwnGoods = DatabaseManager.dbManager.GetDbcontainer.Query<Goods>("id", Util.GetInt(row["OwnGoods"]));
            this.TheWarehouse = DatabaseManager.dbManager.GetDbcontainer.Query<Warehouse>("id", Util.GetInt(row["TheWarehouse"]));
            this.Name = Util.GetString(row["Name"]);
            this.Number = Util.GetFloat(row["Number"]);
        }
        #endregion
    }


    /// <summary>
    /// 商品调拨单
    /// </summary>
    public class GoodsRedeploy : IDocument, IReplication, IRelationDataBase
    {
        private int _id = 0;
        /// <summary>
        /// Backing store for NewStat as a plain int, because the _NewStat column holds the number.
        /// Stat has no column and is neither written nor read by the relational methods.
        /// </summary>
        private int _NewStat;
        /// <summary>
        /// 单据编号
        /// </summary>
        public string WorkId { get; set; }
        /// <summary>
        /// 创建单据日期
        /// </summary>
        public DateTime CreatTime { get; set; }
        /// <summary>
        /// 操作
        /// </summary>
        public string OptPerson { get; set; }



        /// <summary>
        /// 当前状态
        /// </summary>
        public EDocumentStat Stat { get; set; }

        /// <summary>
        /// 当前状态
        /// </summary>
        public EDocumentStat NewStat
        {
            // Enum.ToObject turns the stored int back into EDocumentStat; a number with no
            // matching member still converts without error.
            get { return (EDocumentStat)Enum.ToObject(typeof(EDocumentStat), _NewStat); }
            set { _NewStat = (int)value; }
        }

        /// <summary>
        /// 原始仓库
        /// </summary>
        public Warehouse OriginalityWarehouse { get; set; }
        /// <summary>
        /// 当前原始仓库名称
        /// </summary>
        public string OriginalityWarehouseName { get; set; }
        /// <summary>
        /// 目标仓库
        /// </summary>
        public Warehouse TargetWarehouse { get; set; }
        /// <summary>
        /// 目标仓库名称
        /// </summary>
        public string TargetWarehouseName { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// 商品明细
        /// </summary>
        private List<GoodsRedeployEntry> _theGoodsEntryList = new List<GoodsRedeployEntry>();
        /// <summary>
        /// 商品明细
        /// </summary>
        public List<GoodsRedeployEntry> TheGoodsEntryList
        {
            get { return _theGoodsEntryList; }
            set { _theGoodsEntryList = value; }
        }

        #region "IReplication 成员"

        public IReplication Replication(IObjectDatabase destination)
        {
            // With no destination, nothing is changed and null is returned.
            if (destination == null) return null;
            // Each referenced warehouse is replaced by what its own Replication returns; the as
            // cast yields null if that result is not a Warehouse.
            if (OriginalityWarehouse != null) OriginalityWarehouse = this.OriginalityWarehouse.Replication(destination) as Warehouse;
            if (TargetWarehouse != null) TargetWarehouse = this.TargetWarehouse.Replication(destination) as Warehouse;
            // Lines are not saved one by one here: their goods and warehouse are redirected to the
            // replicated objects, and then the document itself is passed to destination.Save.
            if (this.TheGoodsEntryList != null)
            {
                foreach (GoodsRedeployEntry entry in this.TheGoodsEntryList)
                {
                    if (entry != null)
                    {
                        if (entry.OwnGoods != null) entry.OwnGoods = entry.OwnGoods.Replication(destination) as Goods;
                        if (entry.TheWarehouse != null) entry.TheWarehouse = entry.TheWarehouse.Replication(destination) as Warehouse;
                    }
                }
            }
            destination.Save(this);
            // Returns the same instance, now pointing at the replicated references, not a new
            // copy.
            return this;
        }

        #endregion
        #region IR成变量,成员,接口

        public int ID
        {
            get { return _id; }
        }

        public bool IsNew
        {
            get
            {
                return this.ID <= 0;
            }
        }

        public void Save(IRelationHelper DataContion)
        {
            if (this.IsNew)
            {
                this.Insert(DataContion);
            }
            else
                this.Update(DataContion);
        }

        public void Insert(IRelationHelper DataContion)
        {
            // The header row must be written first, because its returned key becomes this.ID and
            // the loop below hands that to each line as ParentID. If this insert yields 0 or less,
            // every line's Insert skips itself.
            this._id = DataContion.ExecuteInsertSQL(this.GetType().Name, new string[] { "WorkId", "CreatTime", "OptPerson", "_NewStat", "OriginalityWarehouseName",
               "OriginalityWarehouse", "TargetWarehouse","TargetWarehouseName", "Memo" },
               new object[] { 
              Util.GetString(WorkId), DataContion.GetSQLDateTime( CreatTime), Util.GetString( OptPerson),  _NewStat,
              Util.GetString( OriginalityWarehouseName), 
              OriginalityWarehouse==null?0:OriginalityWarehouse.ID, TargetWarehouse==null?0:TargetWarehouse.ID, Util.GetString( TargetWarehouseName),
              Util.GetString( Memo)});

            // TheGoodsEntryList must be non-null here, as in Update and Delete; Replication is the
            // only method in this class that checks it.
            foreach (GoodsRedeployEntry entry in this.TheGoodsEntryList)
            {
                entry.ParentID = this.ID;
                entry.Save(DataContion);
            }
        }

        public void Update(IRelationHelper DataContion)
        {
            // Writes the same nine header columns as Insert, matched on id.
            DataContion.ExecuteUpdateSQL(this.GetType().Name, new string[] { "WorkId", "CreatTime", "OptPerson", "_NewStat", "OriginalityWarehouseName",
               "OriginalityWarehouse", "TargetWarehouse" ,"TargetWarehouseName","Memo" },
              new object[] { 
              Util.GetString(WorkId), DataContion.GetSQLDateTime( CreatTime), Util.GetString( OptPerson),  _NewStat,
              Util.GetString( OriginalityWarehouseName), 
              OriginalityWarehouse==null?0:OriginalityWarehouse.ID, TargetWarehouse==null?0:TargetWarehouse.ID,Util.GetString( TargetWarehouseName),
              Util.GetString( Memo)},
                new string[] { "id" }, new object[] { this.ID });

            // New entries are inserted and existing ones updated; entries removed from the list
            // are deleted from the table first.
            Util.DeleteRemoved<GoodsRedeployEntry>(DataContion, "ParentID", this.ID, this.TheGoodsEntryList);
            // Save on each line inserts it while its ID is still 0 and updates it otherwise.
            // ParentID is assigned first so that newly added lines pass the check in their own
            // Insert.
            foreach (GoodsRedeployEntry entry in this.TheGoodsEntryList)
            {
                entry.ParentID = this.ID;
                entry.Save(DataContion);
            }
        }

        public void Delete(IRelationHelper DataContion)
        {
            // Line rows in the list are deleted one by one by their own id, and only then is the
            // header row deleted.
            foreach (GoodsRedeployEntry entry in this.TheGoodsEntryList)
            {
                entry.Delete(DataContion);
            }
            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" }, new object[] { this.ID });
        }

        public void Load(System.Data.DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;
            this._id = Util.GetInt(row["id"]);
            this.WorkId = Util.GetString(row["WorkId"]);
            this.CreatTime = Util.GetDateTime(row["CreatTime"]);
            this.OptPerson = Util.GetString(row["OptPerson"]);
            this._NewStat = Util.GetInt(row["_NewStat"]);
            this.OriginalityWarehouseName = Util.GetString(row["OriginalityWarehouseName"]);
            this.OriginalityWarehouse = DatabaseManager.dbManager.GetDbcontainer.Query<Warehouse>("id", Util.GetInt(row["OriginalityWarehouse"]));
            this.TargetWarehouse = DatabaseManager.dbManager.GetDbcontainer.Query<Warehouse>("id", Util.GetInt(row["TargetWarehouse"]));
            this.TargetWarehouseName = Util.GetString(row["TargetWarehouseName"]);
            this.Memo = Util.GetString(row["Memo"]);
            // This must stay after _id is set above, since lines are queried by ParentID equal to
            // this.ID; the result replaces whatever list the object held.
            this.TheGoodsEntryList = DatabaseManager.dbManager.GetDbcontainer.QueryList<GoodsRedeployEntry>("ParentID", this.ID);
        }
        #endregion
    }

}

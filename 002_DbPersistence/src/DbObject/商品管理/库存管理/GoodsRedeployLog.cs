/*
 * Records one goods movement between an origin warehouse and a target warehouse, with links to the
 * two stock-log records involved and the quantity, cost, operator and document number. It persists
 * the record to a relational table named after the type. Insert and Update write the same twelve
 * columns, storing each reference as its id, or 0 when it is null. Load reverses this by querying
 * the container for each stored id. Replication copies the record into another object database
 * after detaching both stock-log links and redirecting the warehouses and goods to their
 * replicated copies.
 */
using System;
using Db4objects.Db4o;

namespace DbPersistence.DbObject.商品管理.库存管理
{
    /// <summary>
    /// 商品调拨
    /// </summary>
    public class GoodsRedeployLog : IReplication, IRelationDataBase
    {
        /// <summary>
        /// Stays zero until Insert stores the returned key or Load reads the id column; Save uses
        /// it through IsNew to choose between Insert and Update.
        /// </summary>
        private int _id = 0;
        /// <summary>
        /// 原始库存日志
        /// </summary>
        public GoodsStockLog OriginalityStockLog { get; set; }
        /// <summary>
        /// 调拨库存日志
        /// </summary>
        public GoodsStockLog RedeployStockLog { get; set; }
        /// <summary>
        /// 原始仓库
        /// </summary>
        public Warehouse OriginalityWarehouse { get; set; }
        /// <summary>
        /// 调拨仓库
        /// </summary>
        public Warehouse RedeployWarehouse { get; set; }
        /// <summary>
        /// 原始仓库名称
        /// </summary>
        public string OriginalityWarehouseName { get; set; }
        /// <summary>
        /// 调拨仓库名称
        /// </summary>
        public string RedeployWarehouseName { get; set; }
        /// <summary>
        /// 调拨单标识，如果重调则不为空
        /// </summary>
        public string TheWorkId { get; set; }
        /// <summary>
        /// 调拨创建日期
        /// </summary>
        public DateTime CreatDate { get; set; }
         /// <summary>
        /// 所操作的商品
        /// </summary>
        public Goods OwnGoods { get; set; }
        /// <summary>
        /// 所操作的数量
        /// </summary>
        public float Number { get; set; }

        /// <summary>
        /// 操作人
        /// </summary>
        public string OptPerson { get; set; }

        /// <summary>
        /// Cost defaults to 0. Its column keeps the field name _BuyMoney, while the other columns
        /// use property names.
        /// </summary>
        private decimal _BuyMoney = 0;

        /// <summary>
        /// 成本
        /// </summary>
        public decimal BuyMoney
        {
            get { return _BuyMoney; }
            set { _BuyMoney = value; }
        }



        #region "IReplication 成员"

        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null) return null;
            // Both stock-log links are cleared on this very instance before saving. The replicated
            // record therefore carries none, and a later relational Save of the same object would
            // write 0 for both.
            this.OriginalityStockLog = null;
            this.RedeployStockLog = null;
            // Warehouses and goods are replaced by the objects their own Replication returns; a
            // result of another type becomes null through the as cast.
            if (OriginalityWarehouse != null) OriginalityWarehouse = this.OriginalityWarehouse.Replication(destination) as Warehouse;
            if (RedeployWarehouse != null) RedeployWarehouse = this.RedeployWarehouse.Replication(destination) as Warehouse;
            if (OwnGoods != null) OwnGoods = this.OwnGoods.Replication(destination) as Goods;
            destination.Save(this);
            // The same instance is returned after destination.Save, not a copy.
            return this;
        }

        #endregion

        #region IRelationDataBase 说明

        /// <summary>
        /// ID
        /// </summary>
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
            // Unlike the detail-line types, this has no parent or owner check, so every call
            // writes a row and takes the returned key as the new id.
            this._id = DataContion.ExecuteInsertSQL(this.GetType().Name, new string[] { "OriginalityStockLog", "RedeployStockLog", "OriginalityWarehouse", "RedeployWarehouse", "OriginalityWarehouseName", "RedeployWarehouseName", "TheWorkId", "CreatDate", "OwnGoods",
                 "Number","OptPerson", "_BuyMoney"},
                new object[] {
                    OriginalityStockLog==null?0:OriginalityStockLog.ID,
                    RedeployStockLog==null?0:RedeployStockLog.ID,
                     OriginalityWarehouse==null?0:OriginalityWarehouse.ID,
                    RedeployWarehouse==null?0:RedeployWarehouse.ID,
                    Util.GetString(OriginalityWarehouseName),
                    Util.GetString(RedeployWarehouseName),
                    Util.GetString(TheWorkId),
                    DataContion.GetSQLDateTime( CreatDate),
                     OwnGoods==null?0:OwnGoods.ID,
                     Number,
                    Util.GetString(OptPerson),
                    _BuyMoney});
        }

        public void Update(IRelationHelper DataContion)
        {
            // Rewrites every column, stock-log links included, for the row whose id matches.
            DataContion.ExecuteUpdateSQL(this.GetType().Name, new string[] { "OriginalityStockLog", "RedeployStockLog", "OriginalityWarehouse", "RedeployWarehouse", "OriginalityWarehouseName","RedeployWarehouseName", "TheWorkId", "CreatDate", "OwnGoods",
                "Number","OptPerson", "_BuyMoney"},
               new object[] {
                    OriginalityStockLog==null?0:OriginalityStockLog.ID,
                    RedeployStockLog==null?0:RedeployStockLog.ID,
                   OriginalityWarehouse==null?0:OriginalityWarehouse.ID,
                    RedeployWarehouse==null?0:RedeployWarehouse.ID,
                    Util.GetString(OriginalityWarehouseName),
                    Util.GetString(RedeployWarehouseName),
                    Util.GetString(TheWorkId),
                    DataContion.GetSQLDateTime(CreatDate),
                     OwnGoods==null?0:OwnGoods.ID,
                     Number,
                    Util.GetString(OptPerson),
                _BuyMoney},
                new string[] { "id" }, new object[] { this.ID });
        }

        public void Delete(IRelationHelper DataContion)
        {
            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" }, new object[] { this.ID });
        }

        public void Load(System.Data.DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;
            this._id = Util.GetInt(row["id"]);
            // Each reference is looked up in the container by the id stored in its column; a
            // reference that was null at save time was written there as 0.
            this.OriginalityStockLog = DatabaseManager.dbManager.GetDbcontainer.Query<GoodsStockLog>("id", Util.GetInt(row["OriginalityStockLog"]));
            this.RedeployStockLog = DatabaseManager.dbManager.GetDbcontainer.Query<GoodsStockLog>("id", Util.GetInt(row["RedeployStockLog"]));
            this.OriginalityWarehouse = DatabaseManager.dbManager.GetDbcontainer.Query<Warehouse>("id", Util.GetInt(row["OriginalityWarehouse"]));
            this.RedeployWarehouse = DatabaseManager.dbManager.GetDbcontainer.Query<Warehouse>("id", Util.GetInt(row["RedeployWarehouse"]));
            this.OriginalityWarehouseName = Util.GetString(row["OriginalityWarehouseName"]);
            this.RedeployWarehouseName = Util.GetString(row["RedeployWarehouseName"]);
            this.TheWorkId = Util.GetString(row["TheWorkId"]);
            this.CreatDate = Util.GetDateTime(row["CreatDate"]);
            this.OwnGoods = DatabaseManager.dbManager.GetDbcontainer.Query<Goods>("id", Util.GetInt(row["OwnGoods"]));
            this.Number = Util.GetFloat(row["Number"]);
            this.OptPerson = Util.GetString(row["OptPerson"]);
            _BuyMoney = Util.GetDecimal(row["_BuyMoney"]);

        }
        #endregion
    }
}

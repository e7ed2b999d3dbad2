/*
 * Persists one record of goods returned against an earlier stock-in entry: the stock-in log, the
 * warehouse account, the goods, a work number, the price and the quantity. Save picks Insert or
 * Update from ID. Both write the three references as integer IDs (0 when null) next to the plain
 * values, in the same seven-column order. Load goes the other way: it reads those IDs from a
 * DataRow and resolves each one back into an object through the shared database container.
 * Replication first replicates the referenced objects into the destination, swaps this object's
 * references for the returned copies and then saves itself there.
 */
using System;
using System.Data;
using GAS.Object;
using GAS.Object.TIr;

namespace DbPersistence.DbObject.商品管理.库存管理
{
    /// <summary>
    /// 库存商品账户退货记录
    /// </summary>
    [GasTable("商品账户退货记录", false)]
    public class GoodsStockReturnLog : IReplication, IRelationDataBase
    {
        /// <summary>
        /// 要退货的入库记录
        /// </summary>
        public GoodsStockLog StockLog
        {
            get
            {
                return _StockLog;
            }
            set
            {
                _StockLog = value;
            }
        }

        /// <summary>
        /// 库存仓库记录
        /// </summary>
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
        /// 操作日期
        /// </summary>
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
        /// 与该库存记录相关的商品对象【与StockWare在数据上存在冗余】
        /// </summary>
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

        /// <summary>
        /// 操作序号
        /// </summary>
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

        /// <summary>
        /// 退货商品的价格
        /// </summary>
		public decimal BuyMoney {
			get { return _BuyMoney; }
			set { _BuyMoney = value; }
		}

        /// <summary>
        /// 退货商品的数量
        /// </summary>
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

        #region 持久化接口
        /// <summary>
        /// 复制
        /// </summary>
        public IReplication Replication(IObjectDatabase destination)
        {
            // A null destination makes the call return null without touching any reference or
            // saving anything.
            if (destination == null)
                return null;
            // Each reference is replaced by the result of its own Replication, so after this call
            // the object points at the destination's copies; a result that is not of the expected
            // type becomes null through the as cast.
            if (this.StockLog != null)
                this.StockLog = this.StockLog.Replication(destination) as GoodsStockLog;
            if (this.StockWare != null)
                this.StockWare = this.StockWare.Replication(destination) as Warehouse;
            if (this.OwnGoods != null)
                this.OwnGoods = this.OwnGoods.Replication(destination) as Goods;

            // Saving only after the references are swapped means the row written at the
            // destination refers to the destination's objects.
            destination.Save(this);
            return this;
        }
        /// <summary>
        /// Zero until Insert assigns the key returned by the insert or Load reads it from a row;
        /// IsNew relies on unsaved objects keeping it at or below zero.
        /// </summary>
        private int _id = 0;

        /// <summary>
        /// ID
        /// </summary>
        public int ID
        {
            get
            {
                return this._id;
            }
        }

        /// <summary>
        /// 是否是新对象
        /// </summary>
        public bool IsNew
        {
            get
            {
                // Any ID of zero or less counts as new, so Save inserts; a positive ID makes Save
                // update the row with that id.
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
            {
                this.Update(DataContion);
            }
        }

        public void Insert(IRelationHelper DataContion)
        {
            // Column names mirror the private field names, and the table name comes from the
            // runtime type name. Null references are stored as 0, and the date goes through
            // GetSQLDateTime for the connection's date format. The returned id becomes this
            // object's ID, so a later Save updates instead of inserting again.
            this._id = DataContion.ExecuteInsertSQL(this.GetType().Name, new string[]{
                                                                                      "_StockLog",
                                                                                      "_StockWare",
                                                                                      "_CreatDate",
                                                                                      "_OwnGoods",
                                                                                      "_TheWorkId",
                                                                                      "_BuyMoney",
                                                                                      "_Number"
                                                                                  }, new object[]{
                                                                                                     this.StockLog==null?0:this.StockLog.ID,
                                                                                                     this.StockWare==null?0:this.StockWare.ID,
                                                                                                     DataContion.GetSQLDateTime(this.CreatDate),
                                                                                                     this.OwnGoods==null?0:this.OwnGoods.ID,
                                                                                                     Util.GetString(this.TheWorkId),
                                                                                                     this.BuyMoney,
                                                                                                     this.Number});
        }

        public void Update(IRelationHelper DataContion)
        {
            // Writes the same seven columns in the same order as Insert, matched on the id column;
            // when a field is added, the column and value arrays must stay aligned position by
            // position.
            DataContion.ExecuteUpdateSQL(this.GetType().Name, new string[]{
                                                                              "_StockLog",
                                                                              "_StockWare",
                                                                              "_CreatDate",
                                                                              "_OwnGoods",
                                                                              "_TheWorkId",
                                                                              "_BuyMoney",
                                                                              "_Number"
                                                                          }
                                           , new object[]{
                                                             this.StockLog==null?0:this.StockLog.ID,
                                                             this.StockWare==null?0:this.StockWare.ID,
                                                             DataContion.GetSQLDateTime(this.CreatDate),
                                                             this.OwnGoods==null?0:this.OwnGoods.ID,
                                                             Util.GetString(this.TheWorkId),
                                                             this.BuyMoney,
                                                             this.Number}
                                           , new string[] { "id" }, new object[] { this.ID });
        }

        public void Delete(IRelationHelper DataContion)
        {
            // Deletes by id only; the referenced stock log, warehouse and goods rows are left as
            // they are.
            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" }, new object[] { this.ID });
        }

        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null)
                return;
            // The id is read first, so the loaded object is no longer new and Save will update
            // this row.
            this._id = Util.GetInt(row["id"]);
            // Each stored reference id is turned back into an object by a query on the shared
            // container, so loading one return record also loads its stock log, warehouse and
            // goods.
            this._StockLog = DatabaseManager.dbManager.GetDbcontainer.Query<GoodsStockLog>("id", Util.GetInt(row["_StockLog"]));
            this._StockWare = DatabaseManager.dbManager.GetDbcontainer.Query<Warehouse>("id", Util.GetInt(row["_StockWare"]));
            this._CreatDate = Util.GetDateTime(row["_CreatDate"]);
            this._OwnGoods = DatabaseManager.dbManager.GetDbcontainer.Query<Goods>("id", Util.GetInt(row["_OwnGoods"]));
            this._TheWorkId = Util.GetString(row["_TheWorkId"]);
            this._BuyMoney = Util.GetDecimal(row["_BuyMoney"]);
            this._Number = Util.GetFloat(row["_Number"]);
        }
        #endregion
        /// <summary>
        /// Backing fields whose names double as column names in Insert, Update and Load; renaming
        /// one changes the SQL column used.
        /// </summary>
        private GoodsStockLog _StockLog;
        private Warehouse _StockWare;
        private DateTime _CreatDate;
        private Goods _OwnGoods;
        private string _TheWorkId;
        private decimal _BuyMoney;
        private float _Number;
    }
}

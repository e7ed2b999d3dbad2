/*
 * Records one stock log line (warehouse, date, goods, work id, unit cost, count), exposes its
 * value as a computed total, and persists it both relationally and into an object database. Save
 * inserts when no id is set and updates by id otherwise; warehouse and goods are written as ids
 * and looked up again by id in Load. Replication swaps the warehouse and goods for their
 * destination copies before saving this object there.
 */
using System;
using System.Text;
using System.Data;

namespace DbPersistence.DbObject.商品管理.库存管理
{
    public class GoodsProfitLog : IReplication, IRelationDataBase
    {
        private int _id = 0;


        public GoodsProfitLog()
        {
        }

        private Warehouse _StockWare;
        //仓库
        public Warehouse StockWare
        {
            get { return _StockWare; }
            set { _StockWare = value; }
        }
        private DateTime _CreatDate;
        //日期
        public DateTime CreatDate
        {
            get { return _CreatDate; }
            set { _CreatDate = value; }
        }
        private Goods _OwnGoods;
        //商品
        public Goods OwnGoods
        {
            get { return _OwnGoods; }
            set { _OwnGoods = value; }
        }

        private string _TheWorkId;
        //单据编号
        public string TheWorkId
        {
            get { return _TheWorkId; }
            set { _TheWorkId = value; }
        }

        private decimal _BuyMoney;
        //进价成本
        public decimal BuyMoney
        {
            get { return _BuyMoney; }
            set { _BuyMoney = value; }
        }
        private Single _Number;
        //个数
        public Single Number
        {
            get { return _Number; }
            set { _Number = value; }
        }
        public decimal TotalMoney
        {
            // Derived and not stored: BuyMoney 12.50 with Number 3 gives 37.50. The Single count
            // is cast to decimal before multiplying.
            get { return _BuyMoney * (decimal)_Number; }
        }
        #region 接口成员

        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null)
                return null;

            // Each reference is replaced by its destination copy; a result of another type turns
            // into null through the as cast.
            if (StockWare != null)
                StockWare = StockWare.Replication(destination) as Warehouse;
            if (OwnGoods != null)
                OwnGoods = OwnGoods.Replication(destination) as Goods;

            destination.Save(this);
            return this;
        }

        /// <summary>
        /// 认获唯一编号。
        /// </summary>
        public int ID
        {
            get { return _id; }
        }
        /// <summary>
        /// 是否是新的(无论是否保存到数据库中)
        /// </summary>
        public bool IsNew
        {
            // An id of 0 means Insert or Load has not yet run for this object.
            get { return ID <= 0; }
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
            // A missing warehouse or goods item is written as id 0; the id returned for the new
            // row is kept so later saves update it.
            _id = DataContion.ExecuteInsertSQL(this.GetType().Name, new string[] { "_StockWare", "_CreatDate", "_OwnGoods", "_TheWorkId", "_BuyMoney", "_Number", }, new object[] { _StockWare == null ? 0 : _StockWare.ID, DataContion.GetSQLDateTime(_CreatDate), _OwnGoods == null ? 0 : _OwnGoods.ID, Util.GetString(_TheWorkId), _BuyMoney, _Number, });
        }
        public void Update(IRelationHelper DataContion)
        {
            DataContion.ExecuteUpdateSQL(this.GetType().Name, new string[] { "_StockWare", "_CreatDate", "_OwnGoods", "_TheWorkId", "_BuyMoney", "_Number", }, new object[] { _StockWare == null ? 0 : _StockWare.ID, DataContion.GetSQLDateTime(_CreatDate), _OwnGoods == null ? 0 : _OwnGoods.ID, Util.GetString(_TheWorkId), _BuyMoney, _Number, }, new string[] { "id" }, new object[] { ID });
        }
        public void Delete(IRelationHelper DataContion)
        {
            // Only this row is removed; the referenced warehouse and goods are not touched.
            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" }, new object[] { ID });
        }
        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;
            _id = Util.GetInt(row["id"]);
            // Both references come from the shared container at DatabaseManager.dbManager; a 0 id
            // from an unset reference is queried like any other.
            _StockWare = DatabaseManager.dbManager.GetDbcontainer.Query<Warehouse>("id", Util.GetInt(row["_StockWare"]));
            _CreatDate = Util.GetDateTime(row["_CreatDate"]);
            _OwnGoods = DatabaseManager.dbManager.GetDbcontainer.Query<Goods>("id", Util.GetInt(row["_OwnGoods"]));
            _TheWorkId = Util.GetString(row["_TheWorkId"]);
            _BuyMoney = Util.GetDecimal(row["_BuyMoney"]);
            // Read with GetFloat to match the Single field.
            _Number = Util.GetFloat(row["_Number"]);
        }

        #endregion
    }
}

/*
 * Holds one detail line tied to an owner record through OwnInnerID: a goods, a warehouse, a name,
 * a quantity and a purchase price. It maps that line to a relational table named after the runtime
 * type. Save chooses Insert or Update through IsNew, which depends on an id that only Insert or
 * Load assign. Load rebuilds the goods and warehouse references by looking their stored ids up in
 * the object container.
 */
namespace DbPersistence.DbObject
{
    /// <summary>
    ///库存期初金额日志的具体明细
    /// </summary>
    public class GoodsInnerEntry : IRelationDataBase
    {
        /// <summary>
        /// Stays zero until Insert stores the key returned by ExecuteInsertSQL, or Load reads the
        /// id column; while it is zero or negative, IsNew is true.
        /// </summary>
        private int _id = 0;
        public int OwnInnerID { get; set; }
        private Goods _OwnGoods = null;
        /// <summary>
        /// 所属商品
        /// </summary>
        public Goods OwnGoods
        {
            get { return _OwnGoods; }
            set { _OwnGoods = value; }
        }

        private Warehouse _TheWarehouse = null;
        /// <summary>
        /// 所属仓库
        /// </summary>
        public Warehouse TheWarehouse
        {
            get { return _TheWarehouse; }
            set { _TheWarehouse = value; }
        }

        private string _Name;

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }


        /// <summary>
        /// A new line counts as quantity 1 until Number is set or Load overwrites it.
        /// </summary>
        private float _Number = 1;
        /// <summary>
        /// 数量
        /// </summary>
        public float Number
        {
            get { return _Number; }
            set { _Number = value; }
        }

        private decimal _BuyMoney = 0;
        /// <summary>
        /// 进货价
        /// </summary>
        public decimal BuyMoney
        {
            get { return _BuyMoney; }
            set { _BuyMoney = value; }
        }


        #region IRelationDataBase 成员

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
            // A line with no owner (OwnInnerID zero or negative) is not written at all, so _id
            // stays 0 and a later Save tries Insert again.
            if (this.OwnInnerID <= 0) return;
            // Columns are named after the private fields, underscore included, except OwnInnerID;
            // a null goods or warehouse is stored as 0, and Load reads these same columns back.
            this._id = DataContion.ExecuteInsertSQL(this.GetType().Name, new string[] { "OwnInnerID", "_OwnGoods", "_TheWarehouse", "_Name", "_Number", "_BuyMoney" },
                new object[] { this.OwnInnerID, _OwnGoods == null ? 0 : _OwnGoods.ID, _TheWarehouse == null ? 0 : _TheWarehouse.ID, Util.GetString(_Name), _Number, _BuyMoney });
        }

        public void Update(IRelationHelper DataContion)
        {
            // OwnInnerID is not in the column list, so the owner link written at insert time is
            // left unchanged.
            DataContion.ExecuteUpdateSQL(this.GetType().Name, new string[] { "_OwnGoods", "_TheWarehouse", "_Name", "_Number", "_BuyMoney" },
                 new object[] { _OwnGoods == null ? 0 : _OwnGoods.ID, _TheWarehouse == null ? 0 : _TheWarehouse.ID, Util.GetString(_Name), _Number, _BuyMoney },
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
            this.OwnInnerID = Util.GetInt(row["OwnInnerID"]);
            // References are rebuilt by querying the container for the stored id rather than being
            // taken from the row itself.
            this._OwnGoods = DatabaseManager.dbManager.GetDbcontainer.Query<Goods>("id", Util.GetInt(row["_OwnGoods"]));
            this._TheWarehouse = DatabaseManager.dbManager.GetDbcontainer.Query<Warehouse>("id", Util.GetInt(row["_TheWarehouse"]));
            this._Name = Util.GetString(row["_Name"]);
            this._Number = Util.GetFloat(row["_Number"]);
            this._BuyMoney = Util.GetDecimal(row["_BuyMoney"]);
        }
        #endregion
    }
}


/*
 * Maps one price record of a stock entry to a table named after the class. It holds a unit price
 * and the quantity sold at that price, and TotalMoney is computed rather than stored. Insert
 * writes nothing until StorageEntryId is positive, Update rewrites only price and quantity, and
 * Load reads all three columns back.
 */
namespace DbPersistence.DbObject.商品管理.库存管理
{
    /// <summary>
    /// 产品价格表
    /// </summary>
    public class GoodsStorageTableOfPrice : IRelationDataBase
    {
        private int _id = 0;

        private long _StorageEntryId;
        /// <summary>
        /// 产品进库详细信息ID
        /// </summary>
        public long StorageEntryId
        {
            get { return _StorageEntryId; }
            set { _StorageEntryId = value; }
        }

        private decimal _Money;
        /// <summary>
        /// 产品指定的价格
        /// </summary>
        public decimal Money
        {
            get { return _Money; }
            set { _Money = value; }
        }
        private float _Number;
        /// <summary>
        /// 指定价格的产品数量
        /// </summary>
        public float Number
        {
            get { return _Number; }
            set { _Number = value; }
        }

        /// <summary>
        /// 总价
        /// </summary>
        public decimal TotalMoney
        {
            get
            {
                // The float is converted to decimal explicitly: Money 12.50 with Number 3 gives
                // 37.50. A NaN or infinite Number throws OverflowException during the conversion.
                return Money * (decimal)Number;
            }
        }

        #region IRelationDataBase 成员

        public int ID
        {
            get { return _id; }
        }

        public bool IsNew
        {
            get { return ID <= 0; }
        }

        public void Save(DbPersistence.DbObject.IRelationHelper DataContion)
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

        public void Insert(DbPersistence.DbObject.IRelationHelper DataContion)
        {
            // Without a positive stock entry ID the insert is skipped and ID stays 0, so the
            // object stays new and a later Save tries the insert again.
            if (StorageEntryId <= 0) return;
            this._id = DataContion.ExecuteInsertSQL(this.GetType().Name, new string[]{ 
                "StorageEntryId",
                "Money",
                "Number"
           },
            new object[]{ 
                StorageEntryId,
                Money,
                Number
           });
        }

        public void Update(DbPersistence.DbObject.IRelationHelper DataContion)
        {
            // StorageEntryId is not among the updated columns, so changing it after the first
            // insert has no effect on the stored row.
            DataContion.ExecuteUpdateSQL(this.GetType().Name, new string[]{ 
                "Money",
                "Number"
           },
            new object[]{ 
                Money,
                Number
           },
            new string[] { "id" }, new object[] { ID });
        }

        public void Delete(DbPersistence.DbObject.IRelationHelper DataContion)
        {
            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" }, new object[] { ID });
        }

        public void Load(System.Data.DataRow row, DbPersistence.DbObject.IRelationHelper DataContion)
        {
            if (row == null) return;
            this._id = Util.GetInt(row["id"]);
            StorageEntryId = Util.GetLong(row["StorageEntryId"]);
            Money = Util.GetDecimal(row["Money"]);
            Number = Util.GetFloat(row["Number"]);
        }

        #endregion
    }
}

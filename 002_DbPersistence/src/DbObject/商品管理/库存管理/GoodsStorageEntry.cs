/*
 * Tracks the stock of one goods item in one warehouse, split into batches
 * (GoodsStorageTableOfPrice) by purchase price. TotalNumber and TotalBuyMoney sum the batches
 * after activating each one in the shared container, and GetStorageTableOfPrice picks a batch by
 * exact price. Insert writes the entry row and then saves each batch with StorageEntryId set to
 * the new id. Load finds the batches again by that id, so batches can only be linked once the
 * entry has been inserted.
 */
using System.Data;
using System.Collections.Generic;


namespace DbPersistence.DbObject.商品管理.库存管理
{
    public class GoodsStorageEntry : IRelationDataBase
    {
        private long _GoodsId = 0;
        public long GoodsId
        {
            get { return _GoodsId; }
            set { _GoodsId = value; }
        }

        private Warehouse _TheWarehouse;

        public Warehouse TheWarehouse
        {
            get { return _TheWarehouse; }
            set { _TheWarehouse = value; }
        }

        /// <summary>
        /// Sum of the batch quantities, or 0 for a null or empty list. Any batch not yet active in
        /// the shared container is activated to depth 1 before its Number is read.
        /// </summary>
        public float TotalNumber
        {
            get
            {
                float number = 0;
                if (TableOfPriceList == null) return number;
                foreach (GoodsStorageTableOfPrice tableOfPrice in TableOfPriceList)
                {
                    if (!DatabaseManager.dbManager.GetDbcontainer.IsActive(tableOfPrice))
                        DatabaseManager.dbManager.GetDbcontainer.Activate(tableOfPrice, 1);
                    number += tableOfPrice.Number;
                }
                return number;
            }
        }

        /// <summary>
        /// Sum of the batch money totals, or 0 for a null or empty list. Like TotalNumber, each
        /// batch is activated to depth 1 first.
        /// </summary>
        public decimal TotalBuyMoney
        {
            get
            {
                decimal buyMoney = new decimal(0);
                if (TableOfPriceList == null) return buyMoney;
                foreach (GoodsStorageTableOfPrice tableOfPrice in TableOfPriceList)
                {
                    if (!DatabaseManager.dbManager.GetDbcontainer.IsActive(tableOfPrice))
                        DatabaseManager.dbManager.GetDbcontainer.Activate(tableOfPrice, 1);
                    buyMoney += tableOfPrice.TotalMoney;
                }
                return buyMoney;
            }
        }

        #region StorageTableOfPrice
        private List<GoodsStorageTableOfPrice> _TableOfPriceList = new List<GoodsStorageTableOfPrice>();
        /// <summary>
        /// 获取或设置商品的
        /// StorageTableOfPrice
        /// </summary>
        public List<GoodsStorageTableOfPrice> TableOfPriceList
        {
            get { return _TableOfPriceList; }
            set { _TableOfPriceList = value; }
        }

        /// <summary>
        /// 根据进货的价格将库存分成不同的批次，根据价格区分
        /// 返回指定进价的批次对象
        /// </summary>
        /// <param name="buyMoney">这个批次所对应的进货价</param>
        /// <returns></returns>
        public GoodsStorageTableOfPrice GetStorageTableOfPrice(decimal buyMoney)
        {
            // Returns the first batch whose Money equals buyMoney as a decimal, where trailing
            // zeros do not matter: 10.0 equals 10.00. It returns null when nothing matches or the
            // list is null, and also when an exception is thrown during the scan.
            GoodsStorageTableOfPrice SPrice = null;
            try
            {
                if (TableOfPriceList == null) return SPrice;
                foreach (GoodsStorageTableOfPrice tableOfPrice in TableOfPriceList)
                {
                    if (tableOfPrice.Money == buyMoney)
                    {
                        SPrice = tableOfPrice;
                        break;
                    }
                }
            }
            catch
            {
            }
            return SPrice;
        }
        #endregion

        /// <summary>
        /// 清空批次表
        /// </summary>
        public void ClearStorage()
        {
            // Only empties the list in memory; no row is deleted here.
            if (TableOfPriceList != null) { TableOfPriceList.Clear(); }
        }

        #region IRelationDataBase
        private int _id = 0;//关系数据库的主键值
        ////关系数据库主键ID
        public int ID
        {
            get { return _id; }
        }

        //数据对象是新创建，还是已经从数据库中载入
        public bool IsNew
        {
            get
            {
                return ID <= 0;
            }
        }

        /// <summary>
        /// 存储数据
        /// </summary>
        /// <param name="DataContion">数据操作对象，有传递它的为了使用同一数据库连接</param>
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

        /// <summary>
        /// 插入新数据，不管主键是否有值，都执行 插入操作
        /// </summary>
        /// <param name="DataContion">数据操作对象，有传递它的为了使用同一数据库连接</param>
        public void Insert(IRelationHelper DataContion)
        {
            // The entry row is written first because the batches below need the id it returns.
            _id = DataContion.ExecuteInsertSQL(this.GetType().Name,
                                    new string[]{
                                    "_GoodsId"
                                    , "_TheWarehouse"
                                                },
                                    new object[] {
                                    _GoodsId
                                    , (_TheWarehouse==null)?(0):(_TheWarehouse.ID)
                                    });
            foreach (GoodsStorageTableOfPrice tableOfPrice in TableOfPriceList)
            {
                // Each batch is stamped with the new id before its own Save; Load later queries
                // batches by this value.
                tableOfPrice.StorageEntryId = this.ID;
                tableOfPrice.Save(DataContion);
            }
        }

        /// <summary>
        /// 修改数据
        /// </summary>
        /// <param name="DataContion">数据操作对象，有传递它的为了使用同一数据库连接</param>
        public void Update(IRelationHelper DataContion)
        {
            // Only the batches are written; the parent row's goods and warehouse columns are never
            // updated. A batch removed since loading is deleted, one added has ID 0 and is
            // inserted, while the others are updated.
            Util.DeleteRemoved<GoodsStorageTableOfPrice>(DataContion, "StorageEntryId", ID, TableOfPriceList);
            // Stamping again puts any batch moved in from another entry's list under this entry
            // when it is saved.
            foreach (GoodsStorageTableOfPrice tableOfPrice in TableOfPriceList)
            {
                tableOfPrice.StorageEntryId = this.ID;
                tableOfPrice.Save(DataContion);
            }
        }

        /// <summary>
        /// 从数据库中删除那条数据
        /// 根据数据库主键执行删除
        /// </summary>
        /// <param name="DataContion">数据操作对象，有传递它的为了使用同一数据库连接</param>
        public void Delete(IRelationHelper DataContion)
        {
            // Child batches are deleted before the parent row, so no batch is left pointing at a
            // removed StorageEntryId; those already removed from the list go by that id.
            foreach (GoodsStorageTableOfPrice tableOfPrice in TableOfPriceList)
            {
                tableOfPrice.Delete(DataContion);
            }
            DataContion.ExecuteDeleteSQL(typeof(GoodsStorageTableOfPrice).Name, new string[] { "StorageEntryId" }, new object[] { ID });
            DataContion.ExecuteDeleteSQL(this.GetType().Name
                                    , new string[] { "id" }
                                    , new object[] { ID });
        }

        /// <summary>
        /// 为对象装载值
        /// </summary>
        /// <param name="row">数据库中对应的一条数据</param>
        /// <param name="DataContion">数据操作对象，有传递它的为了使用同一数据库连接</param>
        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;
            _id = Util.GetInt(row["id"]);
            _GoodsId = Util.GetLong(row["_GoodsId"]);
            // Warehouse and batches come from the shared container, not from DataContion. The
            // batch query uses ID, so it must run after _id is set above.
            _TheWarehouse = DatabaseManager.dbManager.GetDbcontainer.Query<Warehouse>(
                        "id", Util.GetInt(row["_TheWarehouse"]));
            _TableOfPriceList = DatabaseManager.dbManager.GetDbcontainer.QueryList<GoodsStorageTableOfPrice>(
                        "StorageEntryId", ID);
        }
        #endregion
    }
}

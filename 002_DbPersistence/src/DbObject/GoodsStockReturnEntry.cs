/*
 * Holds one line of a stock-return document and maps it to a table named after the class, with
 * columns named after the private fields. Save calls Insert while ID is zero or negative and
 * Update otherwise. Insert writes nothing unless OwnStockReturnID is positive, so the owning
 * return must already have its id. The linked GoodsStockLog is stored only as its ID (0 when null)
 * and is rebuilt in Load by querying the shared container, so the log needs its own id before this
 * entry is inserted for the link to be kept.
 */
using System.Data;
using System.Text;

namespace DbPersistence.DbObject
{
    /// <summary>
    /// 商品的退货单条目
    /// </summary>
    public class GoodsStockReturnEntry : IRelationDataBase
    {
        /// <summary>
        /// 所属退货单
        /// </summary>
        public int OwnStockReturnID { get; set; }

        private GoodsStockLog _StockLog;
        /// <summary>
        /// 操作日志
        /// </summary>
        public GoodsStockLog StockLog
        {
            get { return _StockLog; }
            set { _StockLog = value; }
        }

        private string _Name;
        /// <summary>
        /// 名称，可以自动填写
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// Defaults to 1, so an entry whose Number is never set counts as one unit.
        /// </summary>
        private float _Number = 1.0f;
        /// <summary>
        /// 数量
        /// </summary>
        public float Number
        {
            get { return _Number; }
            set { _Number = value; }
        }

        #region IRelationDataBase
        /// <summary>
        /// Set only by Insert, from the value ExecuteInsertSQL returns, and by Load. Until then it
        /// stays 0, which is what IsNew tests.
        /// </summary>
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
            // With no owning return the method returns silently. _id stays 0 and IsNew stays true,
            // so a later Save tries Insert again.
            if (OwnStockReturnID <= 0) { return ; }

            // Names and values are matched by position, so a new column must be added to both
            // arrays at the same index.
            _id = DataContion.ExecuteInsertSQL(this.GetType().Name,
                                    new string[]{ "OwnStockReturnID" 
                                                , "_StockLog"
                                                , "_Name"
                                                , "_Number" },
                                    new object[] { OwnStockReturnID
                                                , _StockLog == null ? 0 : _StockLog.ID
                                                , Util.GetString( _Name)
                                                , _Number 
                                                });
        }

        /// <summary>
        /// 修改数据
        /// </summary>
        /// <param name="DataContion">数据操作对象，有传递它的为了使用同一数据库连接</param>
        public void Update(IRelationHelper DataContion)
        {
            // OwnStockReturnID is not in the update list, so saving cannot move an entry to
            // another return. The row is matched on its id column.
            DataContion.ExecuteUpdateSQL(this.GetType().Name,
                                    new string[]{ 
                                                "_StockLog"
                                                , "_Name"
                                                , "_Number" },
                                    new object[] { _StockLog == null ? 0 : _StockLog.ID
                                                , Util.GetString( _Name)
                                                , _Number },
                                        new string[]{ "id" },
                                        new object[] { ID });
        }

        /// <summary>
        /// 从数据库中删除那条数据
        /// 根据数据库主键执行删除
        /// </summary>
        /// <param name="DataContion">数据操作对象，有传递它的为了使用同一数据库连接</param>
        public void Delete(IRelationHelper DataContion)
        {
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
            OwnStockReturnID = Util.GetInt(row["OwnStockReturnID"]);
            // The log is looked up in the process-wide container, not through DataContion. A
            // stored 0, meaning no log, is still passed to Query as id 0.
            _StockLog = DatabaseManager.dbManager.GetDbcontainer.Query<GoodsStockLog>(
                    "id", Util.GetInt(row["_StockLog"]));
            _Name = Util.GetString(row["_Name"]);
            _Number = Util.GetFloat(row["_Number"]);

        }
        #endregion
    }
}

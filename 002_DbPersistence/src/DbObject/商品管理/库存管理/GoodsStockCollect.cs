/*
 * Stores one summary record tied to an incoming stock document, identified by EnterGUID and
 * EnterName, with a goods reference, a price, a quantity and a timestamp. Each instance also
 * carries a GUID and a LastTicks value, both set when the object is created. The goods reference
 * is persisted as an id and fetched lazily from the shared container the first time OwnGoods is
 * read. Save uses Insert while ID is zero or negative and Update otherwise, on a table named after
 * the class.
 */
using System;
using System.Data;
using System.Text;

namespace DbPersistence.DbObject.商品管理.库存管理
{
    // 商品流水单统计
    // 将商品流水单按照商品的进入单来统计（汇总）
    // 没有其他的进出单可以参与统计
    public class GoodsStockCollect : IRelationDataBase
    {
        /// <summary>
        /// 统计表的ID，一张统计表是一层关系，或是一条藤
        /// </summary>
        private string _GUID = Guid.NewGuid().ToString();
        public string GUID
        {
            get { return this._GUID; }
            set { this._GUID = value; }
        }

        /// <summary>
        /// Starts at the local creation time in 100-nanosecond ticks, and keeps that value until
        /// the setter or Load replaces it.
        /// </summary>
        private long _LastTicks = DateTime.Now.Ticks;
        /// <summary>
        /// 记录本层关系最后一次被操作的时间
        /// 可以利用他来产生一层关系，而不需要将整条关系放到同一层关系表里
        /// </summary>
        public long LastTicks
        {
            get { return _LastTicks; }
            set { _LastTicks = value; }
        }

        /// <summary>
        /// The id is held apart from the object, so Load can set it without a query. 0 means no
        /// goods.
        /// </summary>
        private int _ownGoodsId = 0;
        private Goods _ownGoods;
        /// <summary>
        /// 对应的商品
        /// </summary>
        public Goods OwnGoods
        {
            get
            {
                // Queries only when nothing is cached and the id is positive. If the query returns
                // null, nothing is cached and the lookup runs again on every later read.
                if (_ownGoods == null && _ownGoodsId > 0)
                    _ownGoods = DatabaseManager.dbManager.GetDbcontainer.Query<Goods>("id", _ownGoodsId);
                return _ownGoods;
            }

            set
            {
                _ownGoods = value;
                // The id is copied when the property is set. Insert, however, reads OwnGoods.ID
                // afresh, so it sees the object's current ID even if that changed after the set.
                if (value != null) _ownGoodsId = value.ID; else _ownGoodsId = 0;
            }
        }

        private decimal _Money;
        /// <summary>
        /// 当时的成交价格
        /// </summary>
        public decimal Money
        {
            get { return _Money; }
            set { _Money = value; }
        }

        private float _Number;
        /// <summary>
        /// 数量
        /// </summary>
        public float Number
        {
            get { return _Number; }
            set { _Number = value; }
        }

        private string _EnterGUID;
        /// <summary>
        /// 本次统计是和哪个进入的单据一起产生
        /// 本次统计是其进入的单据的GUID
        /// </summary>
        public string EnterGUID
        {
            get { return _EnterGUID; }
            set { _EnterGUID = value; }
        }

        private string _EnterName;
        /// <summary>
        /// 进入操作的操作类型
        /// </summary>
        public string EnterName
        {
            get { return _EnterName; }
            set { _EnterName = value; }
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
            // OwnGoods is read through the getter, which may query the container first when only
            // an id is held.
            _id = DataContion.ExecuteInsertSQL(this.GetType().Name,
                                    new string[]{
                                    "_ownGoods"
                                    , "_GUID"
                                    , "_LastTicks"
                                    , "_Money"
                                    , "_Number"
                                    , "_EnterGUID"
                                    , "_EnterName"
                                                },
                                    new object[] {
                                    OwnGoods==null?0:OwnGoods.ID
                                    , Util.GetString(_GUID)
                                    , _LastTicks
                                    , _Money
                                    , _Number
                                    , Util.GetString(_EnterGUID)
                                    , Util.GetString(_EnterName)
                                    });
        }

        /// <summary>
        /// 修改数据
        /// </summary>
        /// <param name="DataContion">数据操作对象，有传递它的为了使用同一数据库连接</param>
        public void Update(IRelationHelper DataContion)
        {
            // The goods link and the GUID are not in this list, so they keep the values written at
            // insert.
            DataContion.ExecuteUpdateSQL(this.GetType().Name,
                                    new string[]{
                                    "_LastTicks"
                                    , "_Money"
                                    , "_Number"
                                    , "_EnterGUID"
                                    , "_EnterName"
                                                },
                                    new object[] {
                                    _LastTicks
                                    , _Money
                                    , _Number
                                    , Util.GetString(_EnterGUID)
                                    , Util.GetString(_EnterName)
                                    },
                                    new string[]{
                                                  "id"
                                                },
                                    new object[] { this.ID });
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
            _id= Util.GetInt(row["id"]);
            // Only the id is taken here; the Goods object is fetched on the first OwnGoods read.
            _ownGoodsId = Util.GetInt(row["_ownGoods"]);
            this._GUID = Util.GetString(row["_GUID"]);
            _LastTicks = Util.GetLong(row["_LastTicks"]);
            _Money = Util.GetDecimal(row["_Money"]);
            _Number = Util.GetFloat(row["_Number"]);
            _EnterGUID = Util.GetString(row["_EnterGUID"]);
            _EnterName = Util.GetString(row["_EnterName"]);
        }
        #endregion
    }
}

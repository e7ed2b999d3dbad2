/*
 * Holds one goods line of a profit-and-loss document: the goods, a name, a quantity, a cost price
 * and a second quantity, tied to its document by ParentID. The line maps to a relational table
 * through IRelationHelper, where the goods is stored as its ID. Load turns that ID back into a
 * Goods object from the object container straight away. Save chooses insert or update by ID, and a
 * line without a positive ParentID is never inserted.
 */
using System.Data;
using Db4objects.Db4o;

namespace DbPersistence.DbObject
{
    // 单据商品项
    public class GoodsProfitAndLossEntry : IRelationDataBase
    {
        private Goods _OwnGoods;
        private string _Name;
        /// <summary>
        /// Starts at 1, so a line created without a quantity counts as one unit.
        /// </summary>
        private float _Number = 1;
        private decimal _BuyMoney = 0;
        private float _TakeNumber;

        /// <summary>
        /// Key of the owning document. It must be positive before Insert, and it is written to the
        /// table only on insert.
        /// </summary>
        int _ParentID;
        public int ParentID
        {
            get => _ParentID;
            set => _ParentID = value;
        }

        //所属商品
        public Goods OwnGoods
        {
            get { return _OwnGoods; }
            set { _OwnGoods = value; }
        }

        // 名称
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        // 数量
        public float Number
        {
            get { return _Number; }
            set { _Number = value; }
        }

        // 成本价格
        public decimal BuyMoney
        {
            get { return _BuyMoney; }
            set { _BuyMoney = value; }
        }

        // 计构数量
        public float TakeNumber
        {
            get { return _TakeNumber; }
            set { _TakeNumber = value; }
        }

        #region IRelationDataBase Members

        private int _id = 0;

        public int ID
        {
            get { return _id; }
        }

        public bool IsNew
        {
            get { return (ID <= 0); }
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="DataContion"></param>
        public void Save(IRelationHelper DataContion)
        {
            // A line whose insert was skipped keeps ID 0, so each later Save tries the insert
            // again.
            if (IsNew)
                Insert(DataContion);
            else
                Update(DataContion);
        }

        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="DataContion"></param>
        public void Insert(IRelationHelper DataContion)
        {
            // Without an owning document nothing is written and ID stays 0, and no error is
            // raised.
            if (ParentID <= 0)
                return;
            // The goods is stored as its ID, or 0 when none is set. The returned value becomes
            // this line's ID and turns later saves into updates.
            _id = DataContion.ExecuteInsertSQL(GetType().Name,
                                               new[] {"ParentID", "_OwnGoods", "_Name", "_Number", "_BuyMoney", "_TakeNumber"},
                                               new object[]
                                                   {
                                                       ParentID, _OwnGoods == null ? 0 : _OwnGoods.ID,
                                                       Util.GetString(_Name), _Number, _BuyMoney, _TakeNumber
                                                   });
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="DataContion"></param>
        public void Update(IRelationHelper DataContion)
        {
            // ParentID is not in the update, so once the row exists, changing ParentID does not
            // move the line to another document in the table.
            DataContion.ExecuteUpdateSQL(GetType().Name, new[] {"_OwnGoods", "_Name", "_Number", "_BuyMoney", "_TakeNumber"},
                                         new object[]
                                             {
                                                 _OwnGoods == null ? 0 : _OwnGoods.ID, Util.GetString(_Name),
                                                 _Number, _BuyMoney, _TakeNumber
                                             }, new[] {"id"}, new object[] {ID});
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="DataContion"></param>
        public void Delete(IRelationHelper DataContion)
        {
            DataContion.ExecuteDeleteSQL(GetType().Name, new[] { "id" }, new object[] { ID });
        }

        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="row"></param>
        /// <param name="DataContion"></param>
        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null)
                return;
            _id = Util.GetInt(row["id"]);
            ParentID = Util.GetInt(row["ParentID"]);
            // Unlike the lazy references in the other classes, the goods is fetched at once while
            // loading. The query runs even when the stored ID is 0.
            _OwnGoods =
                    DatabaseManager.dbManager.GetDbcontainer.Query<Goods>("id", Util.GetInt(row["_OwnGoods"]));
            _Name = Util.GetString(row["_Name"]);
            _Number = Util.GetFloat(row["_Number"]);
            _BuyMoney = Util.GetDecimal(row["_BuyMoney"]);
            _TakeNumber = Util.GetFloat(row["_TakeNumber"]);
        }

        #endregion
    }
}

/*
 * Records one stock ledger entry for a goods item in a warehouse. It holds purchase, return,
 * stock, sale and stocktake quantities as floats, plus a decimal Money amount. Replication looks
 * for an existing copy in the destination object database by matching source document ID, name,
 * quantity and money, not GUID. If none is found, it copies the warehouse, goods and company and
 * then saves itself. The relational methods map every field to one table named after the runtime
 * type, storing references as IDs and resolving them again on Load through the shared
 * DatabaseManager container.
 */
using System;
using System.Text;
using System.Data;


namespace DbPersistence.DbObject
{
    /// <summary>
    /// Implements only replication and relational storage, with no document or parent-child
    /// members.
    /// </summary>
    public class GoodsStockLog : IReplication, IRelationDataBase
    {
        /// <summary>
        /// Each instance gets a fresh GUID. Insert writes it but Update does not, and Replication
        /// refills it only when it is empty.
        /// </summary>
        string _GUID = Guid.NewGuid().ToString();
        /// <summary>
        /// 全球唯一ID
        /// </summary>
        public string GUID
        {
            get { return _GUID; }
            set { _GUID = value; }
        }

        Warehouse _StockWare;
        /// <summary>
        /// 仓库
        /// </summary>
        public Warehouse StockWare
        {
            get { return _StockWare; }
            set { _StockWare = value; }
        }

        DateTime _CreatDate;
        /// <summary>
        /// 时间
        /// </summary>
        public DateTime CreatDate
        {
            get { return _CreatDate; }
            set { _CreatDate = value; }
        }

        /// <summary>
        /// Defaults to DateTime.MinValue. Insert and Update pass it through GetSQLDateTime, just
        /// like CreatDate.
        /// </summary>
        DateTime _ZeroDate = DateTime.MinValue;
        /// <summary>
        /// 负数日期
        /// </summary>
        public DateTime ZeroDate
        {
            get { return _ZeroDate; }
            set { _ZeroDate = value; }
        }

        /// <summary>
        /// Defaults to false, and is stored and loaded as a boolean column alongside ZeroDate.
        /// </summary>
        bool _IsZeroNumber = false;
        /// <summary>
        /// 是否负数
        /// </summary>
        public bool IsZeroNumber
        {
            get { return _IsZeroNumber; }
            set { _IsZeroNumber = value; }
        }

        Goods _OwnGoods;
        /// <summary>
        /// 商品
        /// </summary>
        public Goods OwnGoods
        {
            get { return _OwnGoods; }
            set { _OwnGoods = value; }
        }

        string _Name;
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// Typed as ICustomer, but Load always restores it as a Company found by id.
        /// </summary>
        ICustomer _TheCompany;
        /// <summary>
        /// 供应商
        /// </summary>
        public ICustomer TheCompany
        {
            get { return _TheCompany; }
            set { _TheCompany = value; }
        }

        string _CustomerName;
        /// <summary>
        /// 供应商名称
        /// </summary>
        public string CustomerName
        {
            get { return _CustomerName; }
            set { _CustomerName = value; }
        }

        string _AgentPerson;
        /// <summary>
        /// 代理人
        /// </summary>
        public string AgentPerson
        {
            get { return _AgentPerson; }
            set { _AgentPerson = value; }
        }

        /// <summary>
        /// Starts empty rather than null. Replication uses it as one part of its four-field lookup
        /// key.
        /// </summary>
        string _TheWorkId = string.Empty;
        /// <summary>
        /// 源头单据ID
        /// </summary>
        public string TheWorkId
        {
            get { return _TheWorkId; }
            set { _TheWorkId = value; }
        }
        
        /// <summary>
        /// A decimal amount, compared exactly in Replication's lookup.
        /// </summary>
        decimal _Money;
        /// <summary>
        /// 平摊金额
        /// </summary>
        public decimal Money
        {
            get { return _Money; }
            set { _Money = value; }
        }

        /// <summary>
        /// The purchased quantity. TotalNumber subtracts returns from it, and Replication uses it
        /// in its lookup.
        /// </summary>
        float _Number;
        /// <summary>
        /// 采购数量
        /// </summary>
        public float Number
        {
            get { return _Number; }
            set { _Number = value; }
        }

        /// <summary>
        /// 未结算数量
        /// </summary>
        float _NoSettleNumber;
        public float NoSettleNumber
        {
            get { return _NoSettleNumber; }
            set { _NoSettleNumber = value; }
        }

        float _ReturnGoodsNumber;
        /// <summary>
        /// 退货数量
        /// </summary>
        public float ReturnGoodsNumber
        {
            get { return _ReturnGoodsNumber; }
            set { _ReturnGoodsNumber = value; }
        }

        float _StockNumber;
        /// <summary>
        /// 库存数量
        /// </summary>
        public float StockNumber
        {
            get { return _StockNumber; }
            set { _StockNumber = value; }
        }

        float _SaleNumber = 0;
        /// <summary>
        /// 销售数量
        /// </summary>
        public float SaleNumber
        {
            get { return _SaleNumber; }
            set { _SaleNumber = value; }
        }

        float _StocktakeNumber = 0;
        /// <summary>
        /// 盘点数
        /// </summary>
        public float StocktakeNumber
        {
            get { return _StocktakeNumber; }
            set { _StocktakeNumber = value; }
        }


        /// <summary>
        /// 总进货数
        /// </summary>
        public float TotalNumber
        {
            // Net purchased quantity, Number minus ReturnGoodsNumber: 10 bought and 3 returned
            // gives 7. StockNumber, SaleNumber and StocktakeNumber play no part.
            get { return _Number - _ReturnGoodsNumber; }
        }

        #region IReplication 成员

        /// <summary>
        /// 复制一份到目标数据库
        /// </summary>
        /// <param name="destination">目标数据库</param>
        /// <returns>IReplication</returns>
        public IReplication Replication(IObjectDatabase destination)
        {
            // A null destination returns null and saves nothing.
            if (destination == null) return null;

            // All four fields must match together. A copy with the same source ID, name, quantity
            // and money counts as the same entry and is returned unchanged, so two entries equal
            // on all four fields map to one copy.
            GoodsStockLog theGoodsStockLog = destination.Query<GoodsStockLog>(new string[] { "_TheWorkId", "_Name", "_Number", "_Money" }, 
                new object[] { Util.GetString(TheWorkId), Util.GetString(Name), _Number, Money });
            if (theGoodsStockLog == null)
            {
                // Only an empty GUID gets a new value; an existing GUID is kept.
                if (string.IsNullOrEmpty(_GUID)) GUID = Guid.NewGuid().ToString();
                // Each reference is swapped for its destination copy before the save, so the
                // stored entry points at destination objects.
                if (StockWare != null) StockWare = StockWare.Replication(destination) as Warehouse;
                if (OwnGoods != null) OwnGoods = OwnGoods.Replication(destination) as Goods;
                if (TheCompany != null) TheCompany = TheCompany.Replication(destination) as ICustomer;

                // This same instance, not a copy, is saved and returned.
                theGoodsStockLog = this;
                destination.Save(theGoodsStockLog);
            }
            return theGoodsStockLog;
        }

        #endregion

        /// <summary>
        /// Stays 0 until Insert stores the returned key or Load reads the id column; there is no
        /// setter.
        /// </summary>
        int _id = 0;
        /// <summary>
        /// 取出ID
        /// </summary>
        public int ID
        {
            get { return _id; }
        }

        /// <summary>
        /// 判断是否为新
        /// </summary>
        public bool IsNew
        {
            // An ID of 0 or less counts as new, so Save sends it to Insert.
            get { return ID <= 0; }
        }

        /// <summary>
        /// 存储到数据库
        /// </summary>
        /// <param name="DataContion">连接操作</param>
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
        /// 插入到数据库
        /// </summary>
        /// <param name="DataContion">连接操作</param>
        public void Insert(IRelationHelper DataContion)
        {
            // Names and values pair up by index across 18 columns. References become IDs, or 0
            // when null, and both dates go through GetSQLDateTime.
            _id = DataContion.ExecuteInsertSQL(GetType().Name, 
                new string[] { "_GUID", "_StockWare", "_CreatDate", "_ZeroDate", "_IsZeroNumber", "_OwnGoods"
                , "_Name", "_TheCompany", "_CustomerName", "_AgentPerson", "_TheWorkId"
                , "_Money", "_Number", "_NoSettleNumber", "_ReturnGoodsNumber", "_StockNumber"
                , "_SaleNumber", "_StocktakeNumber" },
                new object[] { Util.GetString(this._GUID), _StockWare == null ? 0 : _StockWare.ID, DataContion.GetSQLDateTime(_CreatDate), DataContion.GetSQLDateTime(_ZeroDate), _IsZeroNumber, _OwnGoods == null ? 0 : _OwnGoods.ID
                , Util.GetString(_Name), _TheCompany == null ? 0 : _TheCompany.ID, Util.GetString(_CustomerName), Util.GetString(_AgentPerson), Util.GetString(_TheWorkId)
                , _Money, _Number, _NoSettleNumber, _ReturnGoodsNumber, _StockNumber
                , _SaleNumber, _StocktakeNumber});
        }

        /// <summary>
        /// 更新到数据库
        /// </summary>
        /// <param name="DataContion">连接操作</param>
        public void Update(IRelationHelper DataContion)
        {
            // The same columns as Insert minus _GUID, 17 in all, with the row chosen by id.
            DataContion.ExecuteUpdateSQL(GetType().Name, new string[] { "_StockWare", "_CreatDate", "_ZeroDate", "_IsZeroNumber", "_OwnGoods"
                , "_Name", "_TheCompany", "_CustomerName", "_AgentPerson", "_TheWorkId"
                , "_Money", "_Number", "_NoSettleNumber", "_ReturnGoodsNumber", "_StockNumber"
                , "_SaleNumber", "_StocktakeNumber" },
                new object[] { _StockWare == null ? 0 : _StockWare.ID, DataContion.GetSQLDateTime(_CreatDate), DataContion.GetSQLDateTime(_ZeroDate), _IsZeroNumber, _OwnGoods == null ? 0 : _OwnGoods.ID
                , Util.GetString(_Name), _TheCompany == null ? 0 : _TheCompany.ID, Util.GetString(_CustomerName), Util.GetString(_AgentPerson), Util.GetString(_TheWorkId)
                , _Money, _Number, _NoSettleNumber, _ReturnGoodsNumber, _StockNumber
                , _SaleNumber, _StocktakeNumber }, 
                new string[] { "id" }, new object[] { ID });
        }

        /// <summary>
        /// 从数据库删除
        /// </summary>
        /// <param name="DataContion">连接操作</param>
        public void Delete(IRelationHelper DataContion)
        {
            // Deletes only this row by id. The warehouse, goods and company rows are not touched.
            DataContion.ExecuteDeleteSQL(GetType().Name, new string[] { "id" }, new object[] { ID });
        }

        /// <summary>
        /// 根据数据库读取行载入类，派生类应该先调用父类的Load
        /// </summary>
        /// <param name="row">DataRow</param>
        /// <param name="DataContion">连接操作</param>
        public void Load(System.Data.DataRow row, IRelationHelper DataContion)
        {
            // A null row leaves the object untouched.
            if (row == null) return;
            _id = Util.GetInt(row["id"]);
            _GUID = Util.GetString(row["_GUID"]);
            // Warehouse, goods and company are not read from the row itself. Each is fetched by
            // its stored id from the shared container.
            _StockWare = DatabaseManager.dbManager.GetDbcontainer.Query<Warehouse>("id", Util.GetInt(row["_StockWare"]));
            _CreatDate = Util.GetDateTime(row["_CreatDate"]);
            _ZeroDate = Util.GetDateTime(row["_ZeroDate"]);
            _IsZeroNumber = Util.GetBoolean(row["_IsZeroNumber"]);
            _OwnGoods = DatabaseManager.dbManager.GetDbcontainer.Query<Goods>("id", Util.GetInt(row["_OwnGoods"]));
            _Name = Util.GetString(row["_Name"]);
            _TheCompany = DatabaseManager.dbManager.GetDbcontainer.Query<Company>("id", Util.GetInt(row["_TheCompany"]));
            _CustomerName = Util.GetString(row["_CustomerName"]);
            _AgentPerson = Util.GetString(row["_AgentPerson"]);
            _TheWorkId = Util.GetString(row["_TheWorkId"]);
            _Money = Util.GetDecimal(row["_Money"]);
            // The quantity columns are read back as floats, matching the float fields that Insert
            // and Update wrote.
            _Number = Util.GetFloat(row["_Number"]);
            _NoSettleNumber = Util.GetFloat(row["_NoSettleNumber"]);
            _ReturnGoodsNumber = Util.GetFloat(row["_ReturnGoodsNumber"]);
            _StockNumber = Util.GetFloat(row["_StockNumber"]);
            _SaleNumber = Util.GetFloat(row["_SaleNumber"]);
            _StocktakeNumber = Util.GetFloat(row["_StocktakeNumber"]); 
        }
    }
}

/*
 * Holds a stock document made of header fields plus a list of GoodsEntry lines, saved as one
 * header row and one row per line. Stat and SettleType are kept as ints in _NewStat and
 * _NewSettleType and turned back into their enums on read. Replication swaps the customer, settle
 * account and each line's goods and warehouse for their destination copies, then saves the
 * document itself. Insert and Update write the header first so each line can be stamped with its
 * ID through OwnStockID. Delete removes the lines before the header, and Load reads the header and
 * then queries the lines by that ID.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Db4objects.Db4o.Query;

using DbPersistence.DbObject.财务管理;

namespace DbPersistence.DbObject
{
    /// <summary>
    /// 商品库存单
    /// </summary>
    public class GoodsStock:IDocument,IReplication,IRelationDataBase
    {
        string _WorkId;
        /// <summary>
        /// 价单编号
        /// </summary>
        public string WorkId
        {
            get { return _WorkId; }
            set { _WorkId = value; }
        }

        DateTime _CreatTime;
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreatTime
        {
            get { return _CreatTime; }
            set { _CreatTime = value; }
        }

        string _OptPerson;
        /// <summary>
        /// 经手人
        /// </summary>
        public string OptPerson
        {
            get { return _OptPerson; }
            set { _OptPerson = value; }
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
        /// Typed as ICustomer, but Load resolves it as a Company by id. The table stores it as its
        /// ID, or 0 when it is null.
        /// </summary>
        ICustomer _Customer;
        /// <summary>
        /// 供应商
        /// </summary>
        public ICustomer Customer
        {
            get { return _Customer; }
            set { _Customer = value; }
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

        decimal _TotaleMoney = decimal.Zero;
        /// <summary>
        /// 总额
        /// </summary>
        public decimal TotaleMoney
        {
            get { return _TotaleMoney; }
            set { _TotaleMoney = value; }
        }

        /// <summary>
        /// Readable only through OldStat, and no method here writes it. Stat and its table column
        /// use _NewStat instead.
        /// </summary>
        EDocumentStat _Stat;
        /// <summary>
        /// 旧状态
        /// </summary>
        public EDocumentStat OldStat
        {
            get { return _Stat; }
        }

        /// <summary>
        /// Backing int for Stat; this is the value written to and read from the _NewStat column.
        /// </summary>
        int _NewStat;
        /// <summary>
        /// 新状态，为解决db4o问题
        /// </summary>
        public EDocumentStat Stat
        {
            // Enum.ToObject turns the int back into the enum without checking that it is defined.
            // So 2 reads back as (EDocumentStat)2, and a number with no matching member still
            // comes back as that number.
            get { return (EDocumentStat)Enum.ToObject(typeof(EDocumentStat), _NewStat); }
            set { _NewStat = (int)value; }
        }

        string _Memo;
        /// <summary>
        /// 备注
        /// </summary>
        public string Memo
        {
            get { return _Memo; }
            set { _Memo = value; }
        }

        /// <summary>
        /// Starts as an empty list, not null. Load replaces it with the lines found by OwnStockID.
        /// </summary>
        List<GoodsEntry> _GoodsList = new List<GoodsEntry>();
        /// <summary>
        /// 报价商品列表
        /// </summary>
        public List<GoodsEntry> GoodsList
        {
            get { return _GoodsList; }
            set { _GoodsList = value; }
        }

        /// <summary>
        /// Like _Stat, it is readable only through OldSettleType and is not written here.
        /// </summary>
        EPaySettleType _SettleType;
        /// <summary>
        /// 旧支付方式
        /// </summary>
        public EPaySettleType OldSettleType
        {
            get { return _SettleType; }
        }

        /// <summary>
        /// Backing int for SettleType, stored in the _NewSettleType column.
        /// </summary>
        int _NewSettleType;
        /// <summary>
        /// 新支付方式，为解决db4o问题
        /// </summary>
        public EPaySettleType SettleType
        {
            get { return (EPaySettleType)Enum.ToObject(typeof(EPaySettleType), _NewSettleType); }
            set { _NewSettleType = (int)value; }
        }

        /// <summary>
        /// Stored as its ID, or 0 when null, and loaded back as an Account by id.
        /// </summary>
        IAccount _SettleAccount;
        /// <summary>
        /// 结算账户，只有支付方式此参数才有意义
        /// </summary>
        public IAccount SettleAccount
        {
            get { return _SettleAccount; }
            set { _SettleAccount = value; }
        }

        decimal _AdvanceMoney = 0;
        /// <summary>
        /// 返点金额
        /// </summary>
        public decimal AdvanceMoney
        {
            get { return _AdvanceMoney; }
            set { _AdvanceMoney = value; }
        }


        #region IReplication 成员

        /// <summary>
        /// 复制一份到目标数据库
        /// </summary>
        /// <param name="destination">目标数据库</param>
        /// <returns>IReplication</returns>
        public IReplication Replication(IObjectDatabase destination)
        {
            // A null destination returns null and changes nothing.
            if (destination == null) return null;

            // Each reference is replaced by whatever its own Replication returns, so after this
            // call the document points at the destination's objects.
            if (Customer != null) Customer = Customer.Replication(destination) as ICustomer;
            if (SettleAccount != null) SettleAccount = SettleAccount.Replication(destination) as IAccount;
            if (GoodsList != null)
            {
                // Null lines are skipped. Each line's goods and warehouse are replaced in place on
                // the entry object itself.
                foreach (GoodsEntry be in GoodsList)
                {
                    if (be != null)
                    {
                        if (be.OwnGoods != null) be.OwnGoods = be.OwnGoods.Replication(destination) as Goods;
                        if (be.TheWarehouse != null) be.TheWarehouse = be.TheWarehouse.Replication(destination) as Warehouse;
                    }
                }
            }

            // No existing copy is looked up first; this instance is saved as it stands and
            // returned.
            destination.Save(this);
            return this;
        }

        #endregion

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
            // An ID of 0 or less means the header row has not been inserted yet.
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
            // The header goes first because the key returned by ExecuteInsertSQL becomes ID, and
            // the loop below needs it to link the lines. Columns and values pair up by index. The
            // creation time goes through GetSQLDateTime, and the customer and account are stored
            // as IDs, or 0 when null.
            _id = DataContion.ExecuteInsertSQL(GetType().Name, new string[] { "_WorkId"
                    , "_CreatTime"
                    , "_OptPerson"
                    , "_AgentPerson"
                    , "_Customer"
                    , "_CustomerName"
                    , "_TotaleMoney"
                    , "_NewStat"
                    , "_Memo"
                    , "_NewSettleType"
                    , "_SettleAccount" 
                    , "_AdvanceMoney"}, new object[]
                {Util.GetString(_WorkId)
                , DataContion.GetSQLDateTime(_CreatTime)
                , Util.GetString(_OptPerson)
                , Util.GetString(_AgentPerson)
                , _Customer == null ? 0 : _Customer.ID
                , Util.GetString(_CustomerName)
                , _TotaleMoney
                , _NewStat
                , Util.GetString(_Memo)
                , _NewSettleType
                , _SettleAccount == null ? 0 : _SettleAccount.ID 
                , _AdvanceMoney});

            // Each line is given this document's ID before its own Save, so every entry is stored
            // under the newly inserted header.
            foreach (GoodsEntry ge in GoodsList)
            {
                ge.OwnStockID = ID;
                ge.Save(DataContion);
            }
        }

        /// <summary>
        /// 更新到数据库
        /// </summary>
        /// <param name="DataContion">连接操作</param>
        public void Update(IRelationHelper DataContion)
        {
            // Writes the same twelve columns as Insert, paired by index, and picks the row by id.
            DataContion.ExecuteUpdateSQL(GetType().Name, new string[] { "_WorkId"
                    , "_CreatTime"
                    , "_OptPerson"
                    , "_AgentPerson"
                    , "_Customer"
                    , "_CustomerName"
                    , "_TotaleMoney"
                    , "_NewStat"
                    , "_Memo"
                    , "_NewSettleType"
                    , "_SettleAccount" 
                    , "_AdvanceMoney" }, new object[]
                {Util.GetString(_WorkId)
                , DataContion.GetSQLDateTime(_CreatTime)
                , Util.GetString(_OptPerson)
                , Util.GetString(_AgentPerson)
                , _Customer == null ? 0 : _Customer.ID
                , Util.GetString(_CustomerName)
                , _TotaleMoney
                ,_NewStat
                , Util.GetString(_Memo)
                , _NewSettleType
                , _SettleAccount == null ? 0 : _SettleAccount.ID 
                , _AdvanceMoney }, 
                new string[] { "id" }, new object[] { ID });

            // Rows of lines removed from the list are deleted; every other line is saved again with
            // this document's ID.
            Util.DeleteRemoved<GoodsEntry>(DataContion, "OwnStockID", ID, GoodsList);
            foreach (GoodsEntry ge in GoodsList)
            {
                ge.OwnStockID = ID;
                ge.Save(DataContion);
            }
        }

        /// <summary>
        /// 从数据库删除
        /// </summary>
        /// <param name="DataContion">连接操作</param>
        public void Delete(IRelationHelper DataContion)
        {
            // Lines go first and the header row last, so no line row is left pointing at a header
            // that was already removed.
            foreach (GoodsEntry ge in GoodsList)
            {
                ge.Delete(DataContion);
            }

            DataContion.ExecuteDeleteSQL(GetType().Name, new string[] { "id" }, new object[] { ID });
        }

        /// <summary>
        /// 根据数据库读取行载入类，派生类应该先调用父类的Load
        /// </summary>
        /// <param name="row">DataRow</param>
        /// <param name="DataContion">连接操作</param>
        public void Load(System.Data.DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;
            // ID is read first because the line query at the end of this method depends on it.
            _id = Util.GetInt(row["id"]);
            _WorkId = Util.GetString(row["_WorkId"]);
            _CreatTime = Util.GetDateTime(row["_CreatTime"]);
            _OptPerson = Util.GetString(row["_OptPerson"]);
            _AgentPerson = Util.GetString(row["_AgentPerson"]);
            // The customer is fetched as a Company by the stored id, whatever ICustomer type it
            // had when it was saved.
            _Customer = DatabaseManager.dbManager.GetDbcontainer.Query<Company>("id", Util.GetInt(row["_Customer"]));
            _CustomerName = Util.GetString(row["_CustomerName"]);
            _TotaleMoney = Util.GetDecimal(row["_TotaleMoney"]);
            _NewStat = Util.GetInt(row["_NewStat"]);
            _Memo = Util.GetString(row["_Memo"]);
            _NewSettleType = Util.GetInt(row["_NewSettleType"]);
            // The settle account is fetched as an Account by its stored id, matching the ID
            // written by Insert and Update.
            _SettleAccount = DatabaseManager.dbManager.GetDbcontainer.Query<Account>("id", Util.GetInt(row["_SettleAccount"]));
            _AdvanceMoney = Util.GetDecimal(row["_AdvanceMoney"]);
            
            // The list is replaced wholesale by the lines whose OwnStockID equals this ID, so
            // in-memory lines are dropped.
            GoodsList = DatabaseManager.dbManager.GetDbcontainer.QueryList<GoodsEntry>("OwnStockID", ID);
        }
    }
}

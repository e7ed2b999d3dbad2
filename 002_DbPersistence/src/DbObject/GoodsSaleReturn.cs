/*
 * Models a sales return document: header data, the customer, a settlement account and a list of
 * returned-goods entries, stored both in a relational table and in an object database. Insert
 * writes the header first and takes its generated id, then stamps that id on each entry as
 * ParentID before saving it. Update rewrites the header, drops rows for entries no longer in the
 * list and saves the rest. Load reads the header columns back, resolves customer and account from
 * their stored ids, and reloads entries by ParentID. Replication first swaps referenced objects
 * for their copies in the destination, then saves the document.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;

namespace DbPersistence.DbObject
{
    public class GoodsSaleReturn : IDocument, IReplication, IRelationDataBase
    {
        private int _id = 0;
        public GoodsSaleReturn() { }

        private string _WorkId;
        //文档编号
        public string WorkId
        {
            get { return _WorkId; }
            set { _WorkId = value; }
        }
        private DateTime _CreatTime;
        //制单日期
        public DateTime CreatTime
        {
            get { return _CreatTime; }
            set { _CreatTime = value; }
        }
        private string _OptPerson;
        //操作人
        public string OptPerson
        {
            get { return _OptPerson; }
            set { _OptPerson = value; }
        }
        /// <summary>
        /// Full type name of the current customer, kept in step by the Customer setter and empty
        /// when there is none; it is stored so Load can query the matching concrete type.
        /// </summary>
        private string _CustomerClassType = string.Empty;
        private ICustomer _Customer;
        //购物的客户
        public ICustomer Customer
        {
            get { return _Customer; }
            set
            {
                _Customer = value;
                if (value != null)
                    _CustomerClassType = value.GetType().FullName;
                else 
                    _CustomerClassType=string.Empty;
            }
        }
        private decimal _TotaleMoney;
        /// <summary>
        /// 总计金额
        /// </summary>
        public decimal TotaleMoney
        {
            get { return _TotaleMoney; }
            set { _TotaleMoney = value; }
        }
        /// <summary>
        /// Status kept as its integer value, which is the form written to the _Stat column.
        /// </summary>
        private int _Stat;
        public EDocumentStat Stat
        {
            // Enum.ToObject accepts any stored integer, so an unknown value comes back as an
            // undefined enum value instead of failing.
            get { return (EDocumentStat)Enum.ToObject(typeof(EDocumentStat), _Stat); }
            set { _Stat = (int)value; }
        }
        private string _Memo;
        //备注
        public string Memo
        {
            get { return _Memo; }
            set { _Memo = value; }
        }
        private int _SettleType = 0;
        /// <summary>当客户有余额时，用此进行支付</summary>
        public EPaySettleType SettleType
        {
            get { return (EPaySettleType)Enum.ToObject(typeof(EPaySettleType), _SettleType); }
            set { _SettleType = (int)value; }
        }
        private DbObject.财务管理.IAccount _SettleAccount;
        public DbObject.财务管理.IAccount SettleAccount
        {
            get { return _SettleAccount; }
            set { _SettleAccount = value; }
        }
        private decimal _AdvanceMoney = 0;//预收款
        /// <summary>预收款</summary>
        public decimal AdvanceMoney
        {
            get { return _AdvanceMoney; }
            set { _AdvanceMoney = value; }
        }
        /// <summary>
        /// Starts empty so Insert, Update and Delete can iterate it on a new document.
        /// </summary>
        private List<GoodsSaleReturnEntry> _GoodsList = new List<GoodsSaleReturnEntry>();
        //商品列表
        public List<GoodsSaleReturnEntry> GoodsList
        {
            get { return _GoodsList; }
            set { _GoodsList = value; }
        }


        #region 接口成员

        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null)
                return null;

            // Each referenced object is replaced by what its own Replication returns, so the saved
            // document points at objects in the destination; a result of another type becomes null
            // through the as cast.
            if (this.Customer != null)
                this.Customer = this.Customer.Replication(destination) as ICustomer;
            if (SettleAccount != null)
                SettleAccount = SettleAccount.Replication(destination) as DbObject.财务管理.IAccount;

            if (GoodsList != null)
            {
                foreach (GoodsSaleReturnEntry entry in GoodsList)
                {
                    if (entry != null)
                    {
                        // Only the SaleLog reference of each non-null entry is replicated.
                        if (entry.SaleLog != null)
                            entry.SaleLog = entry.SaleLog.Replication(destination) as GoodsSaleLog;
                    }
                }
            }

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
            // References are stored as ids, 0 when null. The id returned for the new row is kept
            // first, because the loop below uses it as each entry's ParentID.
            _id = DataContion.ExecuteInsertSQL(this.GetType().Name, new string[] { "_WorkId", "_CreatTime", "_OptPerson", "_CustomerClassType", "_Customer", "_TotaleMoney", "_Stat", "_Memo", "_SettleType", "_SettleAccount", "_AdvanceMoney", }, new object[] { Util.GetString(_WorkId), DataContion.GetSQLDateTime(_CreatTime), Util.GetString(_OptPerson), Util.GetString(_CustomerClassType), _Customer == null ? 0 : _Customer.ID, _TotaleMoney, _Stat, Util.GetString(_Memo), _SettleType, _SettleAccount == null ? 0 : _SettleAccount.ID, _AdvanceMoney, });
            foreach (GoodsSaleReturnEntry entry in GoodsList)
            {
                entry.ParentID = ID;
                entry.Save(DataContion);
            }
        }
        public void Update(IRelationHelper DataContion)
        {
            DataContion.ExecuteUpdateSQL(this.GetType().Name, new string[] { "_WorkId", "_CreatTime", "_OptPerson", "_CustomerClassType", "_Customer", "_TotaleMoney", "_Stat", "_Memo", "_SettleType", "_SettleAccount", "_AdvanceMoney", }, new object[] { Util.GetString(_WorkId), DataContion.GetSQLDateTime(_CreatTime), Util.GetString(_OptPerson), Util.GetString(_CustomerClassType), _Customer == null ? 0 : _Customer.ID, _TotaleMoney, _Stat, Util.GetString(_Memo), _SettleType, _SettleAccount == null ? 0 : _SettleAccount.ID, _AdvanceMoney, }, new string[] { "id" }, new object[] { ID });
            // Rows of entries removed from the list are deleted; the others are saved individually.
            Util.DeleteRemoved<GoodsSaleReturnEntry>(DataContion, "ParentID", ID, GoodsList);
            // Each entry is stamped with this ID again before its own Save, so entries added since
            // loading join this document.
            foreach (GoodsSaleReturnEntry entry in GoodsList)
            {
                entry.ParentID = ID;
                entry.Save(DataContion);
            }
        }
        public void Delete(IRelationHelper DataContion)
        {
            // Entry rows go first, then the header row by id.
            foreach (GoodsSaleReturnEntry entry in GoodsList)
            {
                entry.Delete(DataContion);
            }
            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" }, new object[] { ID });
        }
        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;
            _id = Util.GetInt(row["id"]);
            _WorkId = Util.GetString(row["_WorkId"]);
            _CreatTime = Util.GetDateTime(row["_CreatTime"]);
            _OptPerson = Util.GetString(row["_OptPerson"]);
            _CustomerClassType = Util.GetString(row["_CustomerClassType"]);
            // Type.GetType with throwOnError false and ignoreCase true yields null for an unknown
            // name, in which case _Customer is left unchanged.
            if (string.IsNullOrEmpty(_CustomerClassType) == false)
            {
                Type type = Type.GetType(_CustomerClassType, false, true);
                if (type != null)
                {
                    // Querying by the runtime type lets each customer class come back as its own
                    // concrete type; the as cast gives null if the result isn't an ICustomer.
                    _Customer =  DatabaseManager.dbManager.GetDbcontainer.Query(type,"id", Util.GetInt(row["_Customer"])) as ICustomer; 
                }
            }
            _TotaleMoney = Util.GetDecimal(row["_TotaleMoney"]);
            _Stat = Util.GetInt(row["_Stat"]);
            _Memo = Util.GetString(row["_Memo"]);
            _SettleType = Util.GetInt(row["_SettleType"]);
            // The account is always queried as the concrete Account type, with the id from the
            // _SettleAccount column.
            _SettleAccount =  DatabaseManager.dbManager.GetDbcontainer.Query<DbObject.财务管理.Account>("id", Util.GetInt(row["_SettleAccount"]));
            _AdvanceMoney = Util.GetDecimal(row["_AdvanceMoney"]);

            // The entry list is replaced by a fresh query on ParentID, so any entries held before
            // Load are dropped from this object.
            GoodsList = DatabaseManager.dbManager.GetDbcontainer.QueryList<GoodsSaleReturnEntry>("ParentID", ID);
        }

        #endregion
    }
}

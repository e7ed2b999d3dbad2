/*
 * Keeps a company customer both in an object database and in a relational table. The customer and
 * parent-child members test ownership through the CompanyCategory chain and give a net balance.
 * Replication copies the record into another object database, keyed by GUID, and copies its
 * category there first. Save, Insert, Update, Delete and Load map the fields declared here, and
 * the inherited Corporation fields, to one table named after the runtime type. ID is set only by
 * Insert or Load, so Save inserts until one of them has run.
 */
using System;
using System.Text;


namespace DbPersistence.DbObject
{
    /// <summary>
    /// 公司客户
    /// </summary>
    public class Company:Corporation,ICustomer,IParentChild,IReplication,IRelationDataBase
    {
        /// <summary>
        /// Each instance gets a fresh GUID string, and Replication uses it as the key to find a
        /// record already copied. Insert writes it but Update does not, so the stored value stays
        /// the one written at insert time.
        /// </summary>
        string _GUID = Guid.NewGuid().ToString();
        public string GUID
        {
            get { return _GUID; }
            set { _GUID = value; }
        }
        /// <summary>
        /// 最后一次更改时间
        /// </summary>
        long _LastTicks = DateTime.Now.Ticks;
        /// <summary>
        /// Set to the local clock ticks when the object is built. Nothing in this class refreshes
        /// it on Save, so it keeps that time unless a caller or Load sets it.
        /// </summary>
        public long LastTicks
        {
            get { return _LastTicks; }
            set { _LastTicks = value; }
        }

        bool _IsExchange;
        /// <summary>
        /// 是否往来单位
        /// </summary>
        public bool IsExchange
        {
            get { return _IsExchange; }
            set { _IsExchange = value; }
        }

        /// <summary>
        /// The category this company sits under. IsOwner and GetIParent walk up through it, and the
        /// table stores it as the category's ID, or 0 when it is null.
        /// </summary>
        CompanyCategory _ParentCategory;
        /// <summary>
        /// 父类类型
        /// </summary>
        public CompanyCategory ParentCategory
        {
            get { return _ParentCategory; }
            set { _ParentCategory = value; }
        }

        string _Bank;
        /// <summary>
        /// 开户行
        /// </summary>
        public string Bank
        {
            get { return _Bank; }
            set { _Bank = value; }
        }

        string _Account;
        /// <summary>
        /// 银行账户
        /// </summary>
        public string Account
        {
            get { return _Account; }
            set { _Account = value; }
        }

        string _TFN;
        /// <summary>
        /// 税号
        /// </summary>
        public string TFN
        {
            get { return _TFN; }
            set { _TFN = value; }
        }

        #region ICustomer 成员

        /// <summary>
        /// Receivable and payable are kept as separate fields, and Accounts derives the net from
        /// them.
        /// </summary>
        decimal _ReceivableMoney = 0;
        /// <summary>
        /// 应收账款
        /// </summary>
        public decimal ReceivableMoney
        {
            get { return _ReceivableMoney; }
            set { _ReceivableMoney = value; }
        }

        decimal _PayableMoney = 0;
        /// <summary>
        /// 应付账款
        /// </summary>
        public decimal PayableMoney
        {
            get { return _PayableMoney; }
            set { _PayableMoney = value; }
        }

        /// <summary>
        /// Read-only alias for the inherited Name.
        /// </summary>
        public string CustomerName
        {
            get { return Name; }
        }

        /// <summary>
        /// Returns true when the argument is this company itself or is owned somewhere up the
        /// category chain; ParentCategory.IsOwner answers the rest. A null argument gives false,
        /// and so does a different argument when no category is set.
        /// </summary>
        public bool IsOwner(IParentChild theParentOrChild)
        {
            if (theParentOrChild == null) return false;
            if (this.Equals(theParentOrChild)) return true;

            if (_ParentCategory == null) return false;
            return _ParentCategory.IsOwner(theParentOrChild);
        }

        /// <summary>
        /// A single company contains only itself, so this is plain equality, and null gives false.
        /// </summary>
        public bool Contains(ICustomer theCustomer)
        {
            if (theCustomer == null) return false;
            return this.Equals(theCustomer);
        }

        /// <summary>
        /// Net balance, receivable minus payable. With 500 receivable and 200 payable it is 300;
        /// with 100 and 400 it is -300.
        /// </summary>
        public decimal Accounts
        {
            get { return ReceivableMoney - PayableMoney; }
        }

        /// <summary>
        /// True when IsOwner holds; otherwise the answer comes from Contains.
        /// </summary>
        public bool IsOwnOrContains(ICustomer theCustomer)
        {
            if (!IsOwner(theCustomer))
            {
                return Contains(theCustomer);
            }
            return true;
        }
        #endregion

        #region IParentChild 成员
        /// <summary>
        /// A path-like ID that Replication builds from the parent category's OnlyID. It stays empty
        /// until Replication or Load sets it.
        /// </summary>
        string _OnlyID = string.Empty;
        /// <summary>
        /// 唯一编号
        /// </summary>
        public string OnlyID
        {
            get { return _OnlyID; }
            set { _OnlyID = value; }
        }

        string _ParentLeveID = string.Empty;
        /// <summary>
        /// 父唯一编号
        /// </summary>
        public string ParentLeveID
        {
            get { return _ParentLeveID; }
            set { _ParentLeveID = value; }
        }
        /// <summary>
        /// 返回父类
        /// </summary>
        /// <returns></returns>
        public IParentChild GetIParent()
        {
            // The parent is the category object itself, so this returns null when no category is
            // set.
            return _ParentCategory;
        }

        public ICustomer OwnParentCustomer
        {
            // Always null here; the parent is reached through GetIParent instead.
            get { return null; }
        }

        /// <summary>
        /// 复制一份到目标数据库
        /// </summary>
        /// <param name="destination">目标数据库</param>
        /// <returns>IReplication</returns>
        public IReplication Replication(IObjectDatabase destination)
        {
            // A null destination returns null and saves nothing.
            if (destination == null) return null;

            // Looks up the _GUID field. If the destination already holds a company with this GUID,
            // that object is returned and this instance is left unchanged.
            Company theCompany = destination.Query<Company>("_GUID", Util.GetString(GUID));
            if (theCompany == null)
            {
                if (ParentCategory != null)
                {
                    // The category is replicated first. That way ParentCategory points at the
                    // destination's copy, and its OnlyID is set before this company's OnlyID is
                    // built from it.
                    ParentCategory = ParentCategory.Replication(destination) as CompanyCategory;
                    // The hash is cast to uint so it prints with no minus sign: a hash of -5
                    // becomes 4294967291. With a parent OnlyID of P, the result is P, then MI,
                    // then that number.
                    _OnlyID = string.Format("{0}{1}{2}", ParentCategory.OnlyID, "MI", (uint)GUID.GetHashCode());
                }
                else
                {
                    // With no category the OnlyID is just MI followed by the unsigned hash, so it
                    // has no parent prefix.
                    _OnlyID = string.Format("{0}{1}", "MI", (uint)GUID.GetHashCode());
                }

                // This same instance, not a copy, is saved in the destination and returned.
                theCompany = this;
                destination.Save(theCompany);
            }
            return theCompany;
        }
        #endregion

        #region IRelationDataBase 成员

        /// <summary>
        /// Stays 0 until Insert stores the key returned by ExecuteInsertSQL or Load reads the id
        /// column; there is no setter.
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
            // Any ID of 0 or less counts as new, so Save sends it to Insert instead of Update.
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
            // The table name is GetType().Name, so a subclass targets its own table. Column names
            // and values pair up by index, so a new field must go into both arrays at the same
            // position. The category is written as its ID, or 0 when there is none.
            _id = DataContion.ExecuteInsertSQL(GetType().Name,
                new string[] { "_Name"
                    ,"_NamePY"
                    ,"_Province"
                    ,"_City"
                    ,"_County"
                    ,"_PostCode"
                    ,"_Address"
                    ,"_LegalPerson"
                    ,"_Telephone"
                    ,"_Mobile"
                    ,"_FaxPhone"
                    ,"_Email"
                    ,"_Web"
                    ,"_QQ"
                    ,"_Memo"
                    ,"_GUID"
                    ,"_LastTicks"
                    ,"_IsExchange"
                    ,"_ParentCategory"
                    ,"_Bank"
                    ,"_Account"
                    ,"_TFN"
                    ,"_ReceivableMoney"
                    ,"_PayableMoney"
                    ,"_OnlyID"
                    ,"_ParentLeveID"
                },
                new object[] { Util.GetString(Name)
                    ,Util.GetString(NamePy)
                    ,Util.GetString(Province)
                    ,Util.GetString(City)
                    ,Util.GetString(County)
                    ,Util.GetString(PostCode)
                    ,Util.GetString(Address)
                    ,Util.GetString(LegalPerson)
                    ,Util.GetString(Telephone)
                    ,Util.GetString(Mobile)
                    ,Util.GetString(FaxPhone)
                    ,Util.GetString(Email)
                    ,Util.GetString(Web)
                    ,Util.GetString(QQ)
                    ,Util.GetString(Memo)
                    ,Util.GetString(_GUID)
                    ,_LastTicks
                    ,_IsExchange
                    ,_ParentCategory == null ? 0 : _ParentCategory.ID
                    ,Util.GetString(_Bank)
                    ,Util.GetString(_Account)
                    ,Util.GetString(_TFN)
                    ,_ReceivableMoney
                    ,_PayableMoney
                    ,Util.GetString(_OnlyID)
                    ,Util.GetString(_ParentLeveID)
                });
        }

        /// <summary>
        /// 更新到数据库
        /// </summary>
        /// <param name="DataContion">连接操作</param>
        public void Update(IRelationHelper DataContion)
        {
            // Writes the same columns as Insert except _GUID, paired by index, and picks the row
            // by id. ID must already be set by Load or Insert, or the row key is 0.
            DataContion.ExecuteUpdateSQL(GetType().Name
                , new string[] { "_Name"
                    ,"_NamePY"
                    ,"_Province"
                    ,"_City"
                    ,"_County"
                    ,"_PostCode"
                    ,"_Address"
                    ,"_LegalPerson"
                    ,"_Telephone"
                    ,"_Mobile"
                    ,"_FaxPhone"
                    ,"_Email"
                    ,"_Web"
                    ,"_QQ"
                    ,"_Memo"
                    ,"_LastTicks"
                    ,"_IsExchange"
                    ,"_ParentCategory"
                    ,"_Bank"
                    ,"_Account"
                    ,"_TFN"
                    ,"_ReceivableMoney"
                    ,"_PayableMoney"
                    ,"_OnlyID"
                    ,"_ParentLeveID" }
                , new object[] { Util.GetString(Name)
                    ,Util.GetString(NamePy)
                    ,Util.GetString(Province)
                    ,Util.GetString(City)
                    ,Util.GetString(County)
                    ,Util.GetString(PostCode)
                    ,Util.GetString(Address)
                    ,Util.GetString(LegalPerson)
                    ,Util.GetString(Telephone)
                    ,Util.GetString(Mobile)
                    ,Util.GetString(FaxPhone)
                    ,Util.GetString(Email)
                    ,Util.GetString(Web)
                    ,Util.GetString(QQ)
                    ,Util.GetString(Memo)
                    ,_LastTicks
                    ,_IsExchange
                    ,_ParentCategory == null ? 0 : _ParentCategory.ID
                    ,Util.GetString(_Bank)
                    ,Util.GetString(_Account)
                    ,Util.GetString(_TFN)
                    ,_ReceivableMoney
                    ,_PayableMoney
                    ,Util.GetString(_OnlyID)
                    ,Util.GetString(_ParentLeveID)
                },
                new string[] { "id" }, new object[] { ID });
        }

        /// <summary>
        /// 从数据库删除
        /// </summary>
        /// <param name="DataContion">连接操作</param>
        public void Delete(IRelationHelper DataContion)
        {
            // Removes only this row by id. The category row and any other linked rows are left as
            // they are.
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
            _LastTicks = Util.GetLong(row["_LastTicks"]);
            _IsExchange = Util.GetBoolean(row["_IsExchange"]);
            // The category is not read from the row itself. It is fetched by its stored id from
            // the shared DatabaseManager container.
            _ParentCategory = DatabaseManager.dbManager.GetDbcontainer.Query<CompanyCategory>("id", Util.GetInt(row["_ParentCategory"]));
            _Bank = Util.GetString(row["_Bank"]);
            _Account = Util.GetString(row["_Account"]);
            _TFN = Util.GetString(row["_TFN"]);
            _ReceivableMoney = Util.GetDecimal(row["_ReceivableMoney"]);
            _PayableMoney = Util.GetDecimal(row["_PayableMoney"]);
            _OnlyID = Util.GetString(row["_OnlyID"]);
            _ParentLeveID = Util.GetString(row["_ParentLeveID"]);
            // Runs last, after this class's fields are filled, and passes the same row and
            // connection on for the inherited part.
            load(row, DataContion);
        }
        #endregion
    }
}

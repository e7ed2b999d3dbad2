/*
 * Represents a customer on top of the inherited person fields. It adds contact and business data,
 * a link to a CustomerCategory and a link to an owning Company. Ownership questions go up one of
 * two chains: IsOwner goes through the category, and Contains and IsOwnOrContains go through the
 * company. The object writes itself to a relational store through an IRelationHelper, choosing
 * Insert or Update by its ID. Replication copies it into another object database, where it first
 * replicates its category and company and then builds the OnlyID and ParentLeveID path strings
 * from theirs.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using DbPersistence.DbObject.会员管理;

namespace DbPersistence.DbObject
{
    /// <summary>
    /// 客户
    /// </summary>
    public class Customer : Persion,ICustomer
    {
       
        /// <summary>
        /// 客户QQ
        /// </summary>
        string _QQ;
        public string QQ
        {
            get { return _QQ; }
            set { _QQ = value; }
        }


        /// <summary>
        /// 客户营业执照编号
        /// </summary>
        string _LicenseNumber;
        public string LicenseNumber
        {
            get { return _LicenseNumber; }
            set { _LicenseNumber = value; }
        }


        /// <summary>
        /// 折扣率
        /// </summary>
        long _Rate;
        /// <summary>
        /// Stored in the "_Rate" column as a whole number; a fractional rate cannot be held here.
        /// </summary>
        public long Rate
        {
            get { return _Rate; }
            set { _Rate = value; }
        }


        CustomerCategory _CustomerCategory;
        /// <summary>
        /// 客户类别
        /// </summary>
        public CustomerCategory CustomerCategory
        {
            get { return _CustomerCategory; }
            set { _CustomerCategory = value; }
        }

        /// <summary>
        /// 所属企业
        /// </summary>
        Company _OwnCorporation;
        public Company OwnCorporation
        {
            get { return _OwnCorporation; }
            set { _OwnCorporation = value; }
        }

        #region ICustomer 成员

        /// <summary>
        /// 比较
        /// </summary>
        /// <param name="obj">比较对象</param>
        /// <returns>是则返回真，否则返回假</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            // Two customers are equal only when their IDs match, so two customers not yet inserted
            // (both ID 0) count as equal.
            if (obj is Customer)
            {
                Customer theCustomer = obj as Customer;
                return theCustomer.ID == this.ID;
            }

            return false;
        }

        /// <summary>
        /// 获取哈希码
        /// </summary>
        /// <returns>哈希码</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// 获取对象的字符串表示值
        /// </summary>
        /// <returns>对象的字符串</returns>
        public override string ToString()
        {
            // Displays the inherited Name, the same value CustomerName exposes.
            return this.Name;
        }

        /// <summary>
        /// 是否包含客户
        /// 
        ///     企业
        ///     >他
        ///     >>他的客户
        /// 
        /// </summary>
        /// <param name="theCustomer"></param>
        /// <returns></returns>
        public bool Contains(ICustomer theCustomer)
        {
            // A null argument always gives false, before any comparison is made.
            if (theCustomer == null)
                return false;

            // A customer always contains itself, judged by the ID-based Equals above.
            if (this.Equals(theCustomer))
                return true;

            if (this.OwnCorporation == null)
                return false;

            // Past itself, the answer is up to the owning company's Contains; a customer with no
            // company contains only itself.
            return this.OwnCorporation.Contains(theCustomer);
        }

        /// <summary>
        /// 我的应收款
        /// </summary>
        decimal _ReceivableMoney = 0M;
        public decimal ReceivableMoney
        {
            get { return _ReceivableMoney; }
            set { _ReceivableMoney = value; }
        }

        /// <summary>
        /// 我的应付款
        /// </summary>
        decimal _PayableMoney = 0M;
        public decimal PayableMoney
        {
            get { return _PayableMoney; }
            set { _PayableMoney = value; }
        }


        /// <summary>
        /// 会员卡
        /// </summary>
        List<MemberCard> _memberList = new List<MemberCard>();
        public List<MemberCard> MemberList
        {
            get { return _memberList; }
            set { _memberList = value; }
        }
        #endregion

        #region IMatch 成员

        /// <summary>
        /// 通配 姓名 车牌 手机
        /// </summary>
        /// <param name="namePy">姓名简拼</param>
        /// <param name="carNumber">车牌</param>
        /// <param name="mobile">手机号</param>
        /// <returns>返回是或否</returns>
        public bool Compare(string namePy, string carNumber, string mobile)
        {
            return false;
        }

        #endregion

        #region ICustomer 成员

        /// <summary>
        /// 客户名
        /// </summary>
        public string CustomerName
        {
            get
            {
                return this.Name;
            }
        }
        #endregion

        #region IParentChild成员

        /// <summary>
        /// 我的父
        /// </summary>
        public bool IsOwner(IParentChild theParentOrChild)
        {
            if (theParentOrChild == null)
                return false;

            // Same pattern as Contains, but the chain walked is the category, not the company,
            // matching GetIParent.
            if (this.Equals(theParentOrChild))
                return true;

            if (this.CustomerCategory == null)
                return false;

            return this.CustomerCategory.IsOwner(theParentOrChild);
        }

        #endregion

        /// <summary>
        /// 应收或应付 >0客户欠你钱  小于0是你欠别 客户
        /// </summary>
        public decimal Accounts
        {
            // Positive means the customer owes you, negative means you owe the customer; for
            // example 500 receivable and 200 payable give 300.
            get { return ReceivableMoney - PayableMoney; }
        }



        #region ICustomer 成员


        /// <summary>
        /// 我是否包含 或归属
        /// </summary>
        /// <param name="theCustomer"></param>
        /// <returns></returns>
        public bool IsOwnOrContains(ICustomer theCustomer)
        {
            // First asks the category chain (self included). Only if that says no does it ask the
            // owning company, which applies its own IsOwnOrContains.
            bool bo = this.IsOwner(theCustomer);
            if (!bo)
            {
                if (OwnCorporation == null)
                    return false;

                return OwnCorporation.IsOwnOrContains(theCustomer);
            }
            else
                return bo;
        }

        #endregion              

        #region  Business Attribute

        /// <summary>
        /// 唯一ID
        /// </summary>
        string _OnlyID = string.Empty;
        /// <summary>
        /// Empty until Replication builds it from the category's OnlyID, "SI" and the GUID hash.
        /// </summary>
        public string OnlyID
        {
            get
            {
                return _OnlyID;
            }
            set
            {
                _OnlyID = value;
            }
        }



        /// <summary>
        ///  父节点ID
        /// </summary>
        string _ParentLeveID = string.Empty;
        /// <summary>
        /// Empty until Replication sets it to the owning company's ParentLeveID followed by that
        /// company's OnlyID. It stays empty when there is no company.
        /// </summary>
        public string ParentLeveID
        {
            get
            {
                return _ParentLeveID;
            }
            set
            {
                _ParentLeveID = value;
            }
        }

        #endregion       

        #region IParentChild 成员


        /// <summary>
        /// In the IParentChild tree the parent is the category, not the company. IsOwner walks the
        /// same link.
        /// </summary>
        public IParentChild GetIParent()
        {
            return this._CustomerCategory;
        }

        #endregion

        #region ICustomer 成员


        /// <summary>
        /// Exposes the owning company as an ICustomer, so callers can walk up the company chain
        /// without knowing its concrete type.
        /// </summary>
        public ICustomer OwnParentCustomer
        {
            get { return _OwnCorporation; }
        }

        #endregion

        #region IReplication 成员

        public IReplication Replication(IObjectDatabase destination)
        {
            Customer theCustomer;
            if (destination == null)
                return null;

            // The record is looked up by GUID. If the destination already has it, the existing
            // object is returned and nothing below runs.
            theCustomer = destination.Query<Customer>("_GUID", Util.GetString(this.GUID));
            if (theCustomer == null)
            {
                if (this.CustomerCategory != null)
                {
                    // The category is replicated first so that the OnlyID read on the next line
                    // belongs to the destination's copy.
                    this.CustomerCategory = this.CustomerCategory.Replication(destination) as CustomerCategory;
                    // The hash is cast to uint so a negative hash prints without a minus sign. For
                    // example, a hash of -1 under category OnlyID "C1" gives "C1SI4294967295".
                    _OnlyID = string.Format("{0}{1}{2}", this.CustomerCategory.OnlyID, "SI", (uint)this.GUID.GetHashCode());
                }
                else
                {
                    _OnlyID = string.Format("{0}{1}", "SI", (uint)this.GUID.GetHashCode());
                }

                if (OwnCorporation != null)
                {
                    OwnCorporation = OwnCorporation.Replication(destination) as Company;
                    // Builds a path from the company's own parent path plus its OnlyID. A company
                    // with ParentLeveID "A" and OnlyID "B" gives "AB".
                    _ParentLeveID = string.Format("{0}{1}",OwnCorporation.ParentLeveID,OwnCorporation.OnlyID);
                }
                else
                    _ParentLeveID = string.Empty;

                // This instance itself, now pointing at the replicated category and company, is
                // what gets saved and returned; no separate copy is made.
                theCustomer = this;
                destination.Save(theCustomer);
            }

            return theCustomer;
        }

        #endregion

        #region IRelationDataBase 成员

        /// <summary>
        /// Stays 0 until Insert stores the new row's key or Load reads one. There is no setter.
        /// </summary>
        int _id = 0;
        public int ID
        {
            get { return _id; }
        }

        public bool IsNew
        {
            get
            {
                // Any ID of zero or below means no row exists yet, so Save will insert.
                return ID <= 0;
            }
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
            // The table is named after the runtime type. Each name in the column array pairs by
            // position with the value array, so both must change together. Linked category and
            // company are stored by their ID, with 0 when absent. The value returned by the insert
            // becomes this object's ID.
            this._id = DataContion.ExecuteInsertSQL(this.GetType().Name,
                new string[] { "_GUID", "_LastTicks", "_IsExchange", "_Name", "_NamePY", "_Sex", "_TelePhone", "_Mobile", "_BirthDay", "_IsLunar", "_Address", "_Memo","_QQ","_LicenseNumber","_Rate","_CustomerCategory","_OwnCorporation","_ReceivableMoney","_PayableMoney","_OnlyID","_ParentLeveID"},
                new object[] 
                {
                    Util.GetString(this.GUID),
                    this.LastTicks,
                    this.IsExchange,
                    Util.GetString(this.Name),
                    Util.GetString(this.NamePY),
                    this.Sex,
                    Util.GetString(this.TelePhone),
                    Util.GetString(this.Mobile),
                    DataContion.GetSQLDateTime(this.BirthDay),
                    this.IsLunar,
                    Util.GetString(this.Address),
                    Util.GetString(this.Memo),
                    Util.GetString(this._QQ),
                    Util.GetString(this._LicenseNumber),
                    this._Rate,
                    (this._CustomerCategory==null)?0:this._CustomerCategory.ID,
                    (_OwnCorporation == null) ? 0 : this._OwnCorporation.ID,
                    this._ReceivableMoney,
                    this._PayableMoney,
                    Util.GetString(this._OnlyID),
                    Util.GetString(this._ParentLeveID)             
                });
        }

        public void Update(IRelationHelper DataContion)
        {
            // Writes the same columns as Insert except "_GUID", so a record's GUID is never
            // rewritten. The row is matched on "id".
            DataContion.ExecuteUpdateSQL(this.GetType().Name,
                 new string[] { "_LastTicks", "_IsExchange", "_Name", "_NamePY", "_Sex", "_TelePhone", "_Mobile", "_BirthDay", "_IsLunar", "_Address", "_Memo" ,"_QQ","_LicenseNumber","_Rate","_CustomerCategory","_OwnCorporation","_ReceivableMoney","_PayableMoney","_OnlyID","_ParentLeveID"},
                new object[] 
                {
                    this.LastTicks,
                    this.IsExchange,
                    Util.GetString(this.Name),
                    Util.GetString(this.NamePY),
                    this.Sex,
                    Util.GetString(this.TelePhone),
                    Util.GetString(this.Mobile),
                    DataContion.GetSQLDateTime(this.BirthDay),
                    this.IsLunar,
                    Util.GetString(this.Address),
                    Util.GetString(this.Memo),
                    Util.GetString(this._QQ),
                    Util.GetString(this._LicenseNumber),
                    this._Rate,
                    (this._CustomerCategory==null)?0:this._CustomerCategory.ID,
                    (_OwnCorporation == null) ? 0 : this._OwnCorporation.ID,
                    this._ReceivableMoney,
                    this._PayableMoney,
                    Util.GetString(this._OnlyID),
                    Util.GetString(this._ParentLeveID)    
                }, new string[] { "id" }, new object[] { this.ID });
        }

        public void Delete(IRelationHelper DataContion)
        {
            // Removes the row matched by ID. The in-memory ID is left unchanged, so IsNew stays
            // false afterwards.
            DataContion.ExecuteDeleteSQL(this.GetType().Name,
                  new string[] { "id" }, new object[] { this.ID });
        }

        public void Load(DataRow row, IRelationHelper DataContion)
        {
            // A null row leaves the object untouched.
            if (row == null)
                return;

            this._id = Util.GetInt(row["id"]);
            _QQ = Util.GetString(row["_QQ"]);
            _LicenseNumber = Util.GetString(row["_LicenseNumber"]);
            _Rate = Util.GetLong(row["_Rate"]);
            // The category and company are resolved by their stored IDs through the shared
            // database container, not through the helper passed in.
            _CustomerCategory = DatabaseManager.dbManager.GetDbcontainer.Query<CustomerCategory>("id", Util.GetInt(row["_CustomerCategory"]));
            _OwnCorporation = DatabaseManager.dbManager.GetDbcontainer.Query<Company>("id", Util.GetInt(row["_OwnCorporation"]));
            _ReceivableMoney = Util.GetDecimal(row["_ReceivableMoney"]);
            _PayableMoney = Util.GetDecimal(row["_PayableMoney"]);
            _OnlyID = Util.GetString(row["_OnlyID"]);
            _ParentLeveID = Util.GetString(row["_ParentLeveID"]);

            // Hands the same row to the inherited load for the remaining columns that Insert
            // writes.
            load(row, DataContion);           
        }
     
        #endregion
    }
}

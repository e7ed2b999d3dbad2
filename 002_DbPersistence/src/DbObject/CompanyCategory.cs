/*
 * Persists a company category that forms a tree through its parent link, in two stores: an object
 * database reached through Replication and a relational table reached through Insert, Update,
 * Delete and Load. The GUID string is the identity for tree checks and object-database lookups.
 * The relational row is addressed by the integer id that Insert or Load assigns. Replication
 * handles the parent before the child, because it swaps in the destination's parent instance and
 * builds OnlyID from the parent's OnlyID.
 */
namespace DbPersistence.DbObject
{
    using Db4objects.Db4o;
    using Db4objects.Db4o.Ext;
    using Db4objects.Db4o.Query;
    using System;
    using System.Data;

    /// <summary>
    /// 实体类，对应数据库中的一张表，不能改名，否则报错找不到表可能会丢失数据
    /// </summary>
    public class CompanyCategory : DbPersistence.DbObject.ICustomer, DbPersistence.DbObject.IParentChild, IReplication, IRelationDataBase
    {
        /// <summary>
        /// Each new instance gets a fresh GUID; Equals compares only this value, so two separate
        /// objects with the same GUID count as the same category.
        /// </summary>
        private string _GUID = System.Guid.NewGuid().ToString();

        /// <summary>
        /// Starts at the creation time in ticks; Load overwrites it with the stored value.
        /// </summary>
        private long _LastTicks = System.DateTime.Now.Ticks;

        private bool _IsExchange;

        private DbPersistence.DbObject.CompanyCategory _ParentCategory;

        private string _Encoding;

        private string _Name;

        private string _OnlyID = string.Empty;

        public string GUID { get { return this._GUID; } set { this._GUID = value; } }

        public long LastTicks { get { return _LastTicks; } set { _LastTicks = value; } }

        public bool IsExchange { get { return _IsExchange; } set { _IsExchange = value; } }

        public DbPersistence.DbObject.CompanyCategory ParentCategory { get { return _ParentCategory; } set { _ParentCategory = value; } }
        public string Encoding { get { return _Encoding; } set { _Encoding = value; } }

        public string Name { get { return _Name; } set { _Name = value; } }

        #region IParentChild 成员

        /// <summary>
        /// Walks up from this category through each ParentCategory until it finds the argument or
        /// runs out of parents. Example: A has parent B, and B has parent C; IsOwner(C) on A fails
        /// the match at A and at B, then matches at C and returns true. Null gives false, and any
        /// AllCompany instance gives true without walking.
        /// </summary>
        public bool IsOwner(DbPersistence.DbObject.IParentChild theParentOrChild)
        {
            if (theParentOrChild == null) return false;
            if (theParentOrChild is DbPersistence.DbObject.客户管理.企业单位.AllCompany) return true;
            if (Equals(theParentOrChild)) return true;
            if (_ParentCategory == null) return false;
            return _ParentCategory.IsOwner(theParentOrChild);
        }
        #endregion

        #region ICustomer 成员

        /// <summary>
        /// Only a match on this category itself counts; its children are not searched.
        /// </summary>
        public bool Contains(DbPersistence.DbObject.ICustomer theCustomer)
        {
            if (theCustomer == null) return false;
            else return Equals(theCustomer);

        }

        public string CustomerName
        {
            get { return _Name; }
        }

        public decimal ReceivableMoney
        {
            get
            {
                return 0;
            }
            set
            {

            }
        }

        public decimal PayableMoney
        {
            get
            {
                return 0;
            }
            set
            {

            }
        }

        public decimal Accounts
        {
            get { return 0; }
        }
        #endregion

        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is CompanyCategory)) return false;
            CompanyCategory theCategory = obj as CompanyCategory;
            return theCategory.GUID == GUID;
        }
        #region IParentChild 成员

        /// <summary>
        /// Passes the customer to IsOwner, so the result is the ancestor-or-self test, not a search
        /// downwards.
        /// </summary>
        public bool IsOwnOrContains(DbPersistence.DbObject.ICustomer theCustomer)
        {
            return IsOwner(theCustomer);
        }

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

        public string ParentLeveID
        {
            get
            {
                return string.Empty;
            }
            set
            {

            }
        }

        #endregion

        #region IParentChild 成员


        public DbPersistence.DbObject.IParentChild GetIParent()
        {
            return _ParentCategory;
        }

        #endregion

        #region ICustomer 成员


        public DbPersistence.DbObject.ICustomer OwnParentCustomer
        {
            get { throw new NotImplementedException(); }
        }

        #endregion


        #region ICustomer 成员


        public string Mobile
        {
            get { throw new NotImplementedException(); }
        }

        #endregion


        #region 复制函数 可以产生一个深度复制的新对象
        /// <summary>
        /// 继承自IReplication接口，产生一个当前对象的深度复制副本，如果有非常复杂的类层次时，注意不要循环引用，这样会死锁
        /// 使用时务必判断null==检验返回值
        /// </summary>
        public IReplication Replication(IObjectDatabase destination)
        {

            if (destination == null)
                return null;

            // When the destination's query by _GUID finds an object, that object is returned and
            // nothing below runs, so OnlyID is only rebuilt for categories not yet stored there.
            CompanyCategory theReplication = destination.Query<CompanyCategory>("_GUID", Util.GetString(GUID));
            if (theReplication == null)
            {
                ///注意：解决复制引发的指针错乱问题
                if (ParentCategory != null)
                {
                    // Replicating the parent first stores the whole chain up to the root before
                    // this one, and the parent link now points at the instance the destination
                    // holds.
                    ParentCategory = ParentCategory.Replication(destination) as CompanyCategory;
                    // OnlyID extends the parent's OnlyID with MC and the GUID's hash cast to
                    // UInt32. For example, a parent OnlyID of MC7 and a hash of 42 give MC7MC42.
                    // In an unchecked context a negative hash wraps, so -1 becomes 4294967295.
                    _OnlyID = string.Format("{0}{1}{2}", this.ParentCategory.OnlyID, "MC", (UInt32)this.GUID.GetHashCode());
                }
                else
                {
                    _OnlyID = string.Format("{0}{1}", "MC", (UInt32)this.GUID.GetHashCode());
                }
                // The current object itself, with its rewritten parent link and OnlyID, is saved
                // and returned; no separate copy is made.
                theReplication = this;
                destination.Save(theReplication);
            }

            return theReplication;
        }
        #endregion
        #region IRelationDataBase 成员

        private int _id = 0;

        public int ID
        {
            get { return _id; }
        }

        public bool IsNew
        {
            get
            {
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
            // The new row's id comes back from ExecuteInsertSQL and makes IsNew false. The parent
            // is written as its ID, or 0 when there is none, so a parent not yet inserted or
            // loaded is stored as 0.
            _id = DataContion.ExecuteInsertSQL(GetType().Name,
            new string[] {
"_GUID",
"_LastTicks",
"_IsExchange",
"_ParentCategory",
"_Encoding",
"_Name",
"_OnlyID",
            },
            new object[]{
Util.GetString(_GUID),
_LastTicks,
_IsExchange,
_ParentCategory==null? 0 :_ParentCategory.ID,
Util.GetString(_Encoding),
Util.GetString(_Name),
Util.GetString(_OnlyID),
            }
            );

        }

        public void Update(IRelationHelper DataContion)
        {
            // _GUID is left out of the column list, so an update never changes the stored GUID;
            // the row is matched by id.
            DataContion.ExecuteUpdateSQL(GetType().Name,
                        new string[] {
"_LastTicks",
"_IsExchange",
"_ParentCategory",
"_Encoding",
"_Name",
"_OnlyID",
        },
                        new object[]{
_LastTicks,
        _IsExchange,
        _ParentCategory==null?0:_ParentCategory.ID,
        Util.GetString(_Encoding),
        Util.GetString(_Name),
Util.GetString(_OnlyID),},
                        new string[] { "id" },
                        new object[] { ID });
        }

        public void Delete(IRelationHelper DataContion)
        {
            DataContion.ExecuteDeleteSQL(this.GetType().Name,
            new string[] { "id" },
            new object[] { this.ID });
        }

        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;
            _id = Util.GetInt(row["id"]);

            this._GUID = Util.GetString(row["_GUID"]);
            _LastTicks = Util.GetLong(row["_LastTicks"]);
            _IsExchange = Util.GetBoolean(row["_IsExchange"]);
            // The parent is fetched from the shared object container by its stored id rather than
            // through DataContion.
            _ParentCategory = DatabaseManager.dbManager.GetDbcontainer.Query<CompanyCategory>("id", Util.GetInt(row["_ParentCategory"]));
            _Encoding = Util.GetString(row["_Encoding"]);
            _Name = Util.GetString(row["_Name"]);
            _OnlyID = Util.GetString(row["_OnlyID"]);
        }
        #endregion
    }
}

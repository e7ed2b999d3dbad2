/*
 * Models a customer category that can sit in a tree of categories through ParentCategory and can
 * be used wherever an ICustomer is expected, in which case it reports zero money amounts. Its
 * identity is the GUID string: Equals compares it, and Replication uses it to look for an existing
 * copy in a target object database. Replication copies the parent first and builds OnlyID from the
 * parent's OnlyID, so a category's OnlyID begins with those of its ancestors. The SQL methods map
 * the fields to a table named after the class, keyed by the integer id that Insert receives.
 */
using System;
using System.Text;
using System.Data;
namespace DbPersistence.DbObject
{
    /// <summary>
    /// 客户类别
    /// </summary>
    public class CustomerCategory : ICustomer, IParentChild, IReplication, IRelationDataBase
    {
        /// <summary>
        /// Each new instance gets a fresh GUID string; Load overwrites it with the stored value,
        /// and Update never writes it, so it stays as first inserted.
        /// </summary>
        private string _GUID = Guid.NewGuid().ToString();
        public string GUID
        {
            get {
                return this._GUID; }
            set { this._GUID = value; }
        }
        private long _LastTicks = DateTime.Now.Ticks;
        public long LastTicks
        {
            get { return _LastTicks; }
            set { _LastTicks = value; }
        }
        private bool _IsExchange;
        public bool IsExchange
        {
            get { return _IsExchange; }
            set { _IsExchange = value; }
        }
        private CustomerCategory _ParentCategory;
        /// <summary>
        /// 父目录
        /// </summary>
        public CustomerCategory ParentCategory
        {
            get { return _ParentCategory; }
            set { _ParentCategory = value; }
        }
        private string _Name;
        /// <summary>
        /// 类别名
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        private string _Encoding;
        public string Encoding
        {
            get { return _Encoding; }
            set { _Encoding = value; }
        }

        #region IBillRelationType
        /// <summary>
        /// Two categories are equal when their GUID strings match, whatever their ID or Name; null
        /// and any object that is not a CustomerCategory are unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj != null && obj is CustomerCategory)) return false;
            CustomerCategory theCategory = obj as CustomerCategory;
            return theCategory.GUID == GUID;
        }

        /// <summary>
        /// Hierarchical key set by Replication; it stays empty until the category is replicated
        /// into a destination or loaded from a row.
        /// </summary>
        private string _OnlyID = string.Empty;
        /// <summary>
        /// 是否匹配归属
        /// </summary>
        /// <param name="theParentOrChild"></param>
        /// <returns></returns>
        public bool IsOwner(IParentChild theParentOrChild)
        {
            // Walks up the parent chain and returns true for an AllCustomer argument, for this
            // category itself, or for any ancestor. Example: with C under B under A, C.IsOwner(A)
            // fails at C, recurses to B, then to A, where Equals succeeds. The walk returns false
            // at a category whose ParentCategory is null, so it depends on the chain ending at
            // such a root.
            if (theParentOrChild == null) return false;
            if (theParentOrChild is DbPersistence.DbObject.客户管理.客户.AllCustomer) return true;
            if (Equals(theParentOrChild)) return true;
            if (_ParentCategory == null) return false;
            return _ParentCategory.IsOwner(theParentOrChild);
        }
        #endregion
        #region ICustomer
        /// <summary>
        /// Matches only this category itself, by GUID, whereas IsOwnOrContains also accepts
        /// ancestors and AllCustomer.
        /// </summary>
        public bool Contains(ICustomer theCustomer)
        {
            if (Equals(theCustomer)) return true;
            return false;
        }

        public string CustomerName
        {
            get { return _Name; }
        }

        /// <summary>
        /// A category carries no balances: reads give 0 and assignments are discarded, as with
        /// PayableMoney and Accounts below.
        /// </summary>
        public decimal ReceivableMoney
        {
            get { return 0; }
            set { ; }
        }

        public decimal PayableMoney
        {
            get { return 0; }
            set { ; }
        }

        public decimal Accounts
        {
            get { return 0; }
        }

        public bool IsOwnOrContains(ICustomer theCustomer)
        {
            return IsOwner(theCustomer);
        }
        #endregion
        public string OnlyID
        {
            get { return _OnlyID; }
            set { _OnlyID = value; }
        }
        #region IParent
        public string ParentLeveID
        {
            get { return string.Empty; }
            set { }
        }

        public IParentChild GetIParent()
        {
            return _ParentCategory;
        }
        #endregion

        /// <summary>
        /// Reading this property or Mobile throws NotSupportedException, so code holding an
        /// ICustomer must not read them when it is a category.
        /// </summary>
        public ICustomer OwnParentCustomer
        {
            get { throw new NotSupportedException(); }
        }


        public string Mobile
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// If the destination already holds a category with this GUID, that copy is returned and
        /// this instance is left untouched; otherwise this instance is prepared and saved there. A
        /// null destination gives null.
        /// </summary>
        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null) return null;
            CustomerCategory findobj = destination.Query<CustomerCategory>("_GUID", Util.GetString(GUID));
            if (findobj == null)
            {
                if (ParentCategory != null)
                {
                    // The parent is replicated first and replaced by its copy in the destination,
                    // so the parent link points into that database and the next line reads the
                    // parent's OnlyID as it is held there.
                    ParentCategory = ParentCategory.Replication(destination) as CustomerCategory;
                     // The uint cast makes a negative hash print without a sign: a hash of -1
                     // becomes 4294967295, so under a parent whose OnlyID is "SC7" the result is
                     // "SC7SC4294967295".
                     _OnlyID = string.Format("{0}{1}{2}", ParentCategory.OnlyID, "SC", (uint)GUID.GetHashCode());
                }
                else
                {
                     _OnlyID = string.Format("{0}{1}", "SC", (uint)GUID.GetHashCode());
                }
                findobj = this;
                destination.Save(findobj);
            }
            return findobj;
        }

        #region SQL生成
        private int _id = 0;
        public int ID
        {
            get { return _id; }
        }

        public bool IsNew
        {
            get { return (ID <= 0); }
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
            // The returned value becomes ID, which makes IsNew false for later Save calls. The
            // parent is written as its current ID, and an unsaved parent still has ID 0, the same
            // value written when there is no parent, so parents must be inserted before their
            // children.
            this._id = DataContion.ExecuteInsertSQL(GetType().Name,
                new string[]
                {
                   "_GUID","_LastTicks","_IsExchange","_ParentCategory","_Name",
                   "_Encoding","_OnlyID"
                },
                new object[]
                {
                Util.GetString (this._GUID),_LastTicks,_IsExchange,_ParentCategory==null?0:_ParentCategory.ID,Util.GetString(_Name),
                Util.GetString( _Encoding) , Util.GetString( _OnlyID)
                });
        }

        public void Update(IRelationHelper DataContion)
        {
            DataContion.ExecuteUpdateSQL(GetType().Name,
                new string[]
                {
                   "_LastTicks","_IsExchange","_ParentCategory","_Name",
                   "_Encoding","_OnlyID"
                },
                 new object[]
                {
                _LastTicks,_IsExchange,_ParentCategory==null?0:_ParentCategory.ID,Util.GetString(_Name),
                Util.GetString( _Encoding), Util.GetString( _OnlyID)
                },
                   new string[]
                {
                   "id"
                },
                   new object[]
                {
                   ID
                });
        }

        public void Delete(IRelationHelper DataContion)
        {
            DataContion.ExecuteDeleteSQL(GetType().Name,
            new string[]
            {
                "id"
            },
            new object[]
            {
                ID
            });
        }

        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;
            _id = Util.GetInt(row["id"]);
            this._GUID = Util.GetString(row["_GUID"]);
            _LastTicks = Util.GetLong(row["_LastTicks"]);
            _IsExchange = Util.GetBoolean(row["_IsExchange"]);
            // The parent is looked up by its stored id in the shared container from
            // DatabaseManager rather than through DataContion; a row that was written without a
            // parent holds 0 here.
            _ParentCategory = DatabaseManager.dbManager.GetDbcontainer.Query<CustomerCategory>("id", Util.GetInt(row["_ParentCategory"]));
            _Name = Util.GetString(row["_Name"]);
            _Encoding = Util.GetString(row["_Encoding"]);
            _OnlyID = Util.GetString(row["_OnlyID"]);
        }
        #endregion
    }



}

/*
 * Holds one car category and lets it act as a customer, a tree node, a replicable object and a row
 * in a relational table. Save chooses Insert or Update from ID, and only Insert or Load set ID.
 * Load reads back the same six columns that Insert writes. Replication looks the object up by GUID
 * in the destination object database. It saves this instance there only when no match exists,
 * after giving it a derived OnlyID. The customer money figures are fixed at zero, and the category
 * reports no parent.
 */
using System;
using System.Text;
using System.Data;

namespace DbPersistence.DbObject
{
    /// <summary>
    /// 车辆类型
    /// </summary>
    public class CarCategory : ICustomer, IParentChild, IReplication,IRelationDataBase
    {
        /// <summary>
        /// Every new instance gets a fresh GUID. Replication and the _GUID column use it as the
        /// identity across databases, and Load overwrites it with the stored value.
        /// </summary>
        string _GUID = Guid.NewGuid().ToString();
        public string GUID
        {
            get { return this._GUID; }
            set { this._GUID = value; }
        }

        /// <summary>
        /// Starts at the creation time in ticks and is persisted as it stands; nothing in this
        /// class refreshes it on later changes.
        /// </summary>
        private long _LastTicks = DateTime.Now.Ticks;//同步辅助用，同步比较的唯一标识，
        public long LastTicks
        {
            get { return _LastTicks; }
            set { _LastTicks = value; }
        }

        private bool _IsExchange;
        /// <summary>
        /// 该信息是否上传过
        /// </summary>
        public bool IsExchange
        {
            get { return _IsExchange; }
            set { _IsExchange = value; }
        }

        private string _Name;
        /// <summary>
        /// 车辆类型名称,对于车辆标识，则保存的是车牌
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        string _Encoding;
        /// <summary>
        /// 编号
        /// </summary>
        public string Encoding
        {
            get { return _Encoding; }
            set { _Encoding = value; }
        }

        #region IParentChild 成员

        /// <summary>
        /// True for any AllCar instance. Otherwise it is true only for this same object, because
        /// Equals is not overridden here and so compares references.
        /// </summary>
        public bool IsOwner(IParentChild theParentOrChild)
        {
            if (theParentOrChild is DbPersistence.DbObject.客户管理.车辆.AllCar)
                return true;
            return this.Equals(theParentOrChild);
        }

        #endregion

        #region ICustomer 成员

        /// <summary>
        /// A null argument gives false; otherwise this is the same reference test as IsOwner,
        /// without the AllCar case.
        /// </summary>
        public bool Contains(ICustomer theCustomer)
        {
            if (theCustomer == null)
                return false;
            if (this.Equals(theCustomer))
                return true;
            return false;
        }

        public string CustomerName
        {
            get { return _Name; }
        }

        public decimal ReceivableMoney
        {
            get { return 0M; }
            set { }
        }

        public decimal PayableMoney
        {
            get { return 0M; }
            set { }
        }

        public decimal Accounts
        {
            get { return 0M; }
        }
        /// <summary>
        /// 车辆类型只能包含自己和父
        /// </summary>
        /// <param name="theCustomer"></param>
        /// <returns></returns>
        public bool IsOwnOrContains(ICustomer theCustomer)
        {
            // Delegates to IsOwner, so an AllCar argument also counts as owned here.
            return this.IsOwner(theCustomer);
        }

        /// <summary>
        /// Stays empty until Replication assigns it or Load reads it from the row.
        /// </summary>
        string _OnlyID = string.Empty;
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
            get {
                return string.Empty;
            }
            set {
            }
        }

        /// <summary>
        /// A category is a root: it has no parent object, and its ParentLeveID is always empty.
        /// </summary>
        public IParentChild GetIParent()
        {
            return null;
        }

        public ICustomer OwnParentCustomer
        {
        get { throw new  NotImplementedException(); }
        }

        public string Mobile
        {
            get { throw new NotImplementedException(); }
        }

        #endregion
        #region IReplication 成员

        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null)
                return null;
            // Matching is by GUID only. When a match is found, the destination's copy is returned
            // and this object is left untouched.
            CarCategory theCategory = destination.Query<CarCategory>("_GUID", Util.GetString(this.GUID));
            if (theCategory == null)
            {
                // OnlyID is CC followed by the GUID's hash read as unsigned, so a hash of -1
                // yields CC4294967295; the cast keeps a minus sign out of the ID.
                this._OnlyID = string.Format("{0}{1}", "CC", (uint)this.GUID.GetHashCode());
                // This very instance, not a copy, is saved into the destination and returned.
                theCategory = this;
                destination.Save(theCategory);
            }

            return theCategory;
        }

        #endregion
        #region IRelationDataBase 成员
        private int _id = 0;
        public int ID { get { return _id; } }

        /// <summary>
        /// Zero means the category was never inserted. It stays zero until Insert stores the
        /// generated key or Load reads one.
        /// </summary>
        public bool IsNew { get { return ID <= 0; } }

        public void Save(IRelationHelper DataContion)
        {
            if (IsNew)
            {
                this.Insert(DataContion);
            }
            else
            {
                this.Update(DataContion);
            }

        }

        public void Insert(IRelationHelper DataContion)
        {
            // The table name is the runtime class name and the columns are the field names. The
            // returned key becomes ID, so later Saves go to Update.
            this._id = DataContion.ExecuteInsertSQL(this.GetType().Name,
                new string[] { "_GUID",
                                 "_LastTicks",
                                 "_IsExchange",
                                 "_Name",
                                 "_Encoding",
                                 "_OnlyID"
                },
                new object[] { Util.GetString(this._GUID),
                                 _LastTicks,
                                 _IsExchange,
                                 Util.GetString(_Name),
                                 Util.GetString(_Encoding),
                                Util.GetString(_OnlyID)
                 });
        }

        public void Update(IRelationHelper DataContion)
        {
            // Rewrites all six columns, GUID included, for the row whose id equals ID.
            DataContion.ExecuteUpdateSQL(this.GetType().Name, new string[] { "_GUID",
                                 "_LastTicks",
                                 "_IsExchange",
                                 "_Name",
                                 "_Encoding",
                                 "_OnlyID"
                },
                new object[] { Util.GetString(this._GUID),
                                 _LastTicks,
                                 _IsExchange,
                                 Util.GetString(_Name),
                                 Util.GetString(_Encoding),
                                Util.GetString(_OnlyID)
                 },
                 new string[] { "id" },
                new object[] { this.ID }
                );
        }

        public void Delete(IRelationHelper DataContion)
        {
            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" }, new object[] { this.ID });
        }

        /// <summary>
        /// A null row leaves every field unchanged; otherwise each field, ID included, is replaced
        /// from the row.
        /// </summary>
        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null)
                return;
            this._id = Util.GetInt(row["id"]);
            this._GUID = Util.GetString(row["_GUID"]);
            this._LastTicks = Util.GetLong(row["_LastTicks"]);
            this._IsExchange = Util.GetBoolean(row["_IsExchange"]);
            this._Name = Util.GetString(row["_Name"]);
            this._Encoding = Util.GetString(row["_Encoding"]);
            this._OnlyID = Util.GetString(row["_OnlyID"]);
        }

        #endregion
    }
}

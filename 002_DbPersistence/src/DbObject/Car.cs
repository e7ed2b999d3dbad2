/*
 * Represents a vehicle record that can live in two stores. Replication copies it into an object
 * database, looked up by GUID. Save, Insert, Update, Delete and Load map it to a relational table
 * through IRelationHelper, with one column per field. Identity is the GUID string: Equals compares
 * it, and Replication derives OnlyID from its hash. Two parent chains hang off a car: CarCategory
 * is the tree parent used by GetIParent and IsOwner, and OwnCustomer is the owner used by
 * Contains, IsOwnOrContains and Mobile. Replication builds OnlyID and ParentLeveID only after the
 * category and customer themselves are replicated, and Load resolves both back from stored ids.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Db4objects.Db4o;
using System.Data;

namespace DbPersistence.DbObject
{
    /// <summary>
    /// 车辆档案
    /// </summary>
    public class Car : ICustomer, IParentChild, IReplication, IRelationDataBase
    {
        /// <summary>
        /// Combined with CarNumber to build CarNumbers when no full plate is stored.
        /// </summary>
        string _CarPrefix = string.Empty;
        /// <summary>
        /// 车牌前缀
        /// </summary>
        public string CarPrefix
        {
            get { return _CarPrefix; }
            set { _CarPrefix = value; }
        }

        string _CarNumber = string.Empty;
        /// <summary>
        /// 车牌号码
        /// </summary>
        public string CarNumber
        {
            get { return _CarNumber; }
            set { _CarNumber = value; }
        }

        string _CarNumbers = string.Empty;
        /// <summary>
        /// 车牌号码
        /// </summary>
        public string CarNumbers
        {
            get 
            {
                // With no stored value the plate is prefix plus number with no separator, for
                // example prefix "AB" and number "12345" give "AB12345". Any non-empty stored
                // value wins, even if it no longer matches the two parts.
                if (string.IsNullOrEmpty(_CarNumbers)) return string.Format("{0}{1}", CarPrefix, CarNumber);
                else
                    return _CarNumbers;
            }
            set { _CarNumbers = value; }
        }

        CarCategory _CarCategory = null;
        public CarCategory CarCategory
        {
            get { return _CarCategory; }
            set { _CarCategory = value; }
        }

        string _CarName = string.Empty;
        /// <summary>
        /// 车辆名称
        /// </summary>
        public string CarName
        {
            get { return _CarName; }
            set { _CarName = value; }
        }

        int _CarColor = 0;
        /// <summary>
        /// 车辆颜色
        /// </summary>
        public int CarColor
        {
            get { return _CarColor; }
            set { _CarColor = value; }
        }

        string _Capacity = string.Empty;
        public string Capacity
        {
            get { return _Capacity; }
            set { _Capacity = value; }
        }

        string _Memo = string.Empty;
        /// <summary>
        /// 项目、项目所在位置
        /// </summary>
        public string Memo
        {
            get { return _Memo; }
            set { _Memo = value; }
        }

        /// <summary>
        /// Defaults to the moment the object is constructed, not the moment it is saved.
        /// </summary>
        DateTime _RegisterDate = DateTime.Now;
        /// <summary>
        /// 注册日期
        /// </summary>
        public DateTime RegisterDate
        {
            get { return _RegisterDate; }
            set { _RegisterDate = value; }
        }

        float _OilChange = 0;
        /// <summary>
        /// 机油
        /// </summary>
        public float OilChange
        {
            get { return _OilChange; }
            set { _OilChange = value; }
        }

        /// <summary>
        /// MinValue stands for "not set"; Replication rewrites a MaxValue here to MinValue before
        /// saving.
        /// </summary>
        DateTime _AnnualCheckDate = DateTime.MinValue;
        /// <summary>
        /// 年检日期
        /// </summary>
        public DateTime AnnualCheckDate
        {
            get { return _AnnualCheckDate; }
            set { _AnnualCheckDate = value; }
        }

        DateTime _InsureDate = DateTime.MinValue;
        /// <summary>
        /// 保险日期
        /// </summary>
        public DateTime InsureDate
        {
            get { return _InsureDate; }
            set { _InsureDate = value; }
        }

        string _EngineNumber = string.Empty;
        /// <summary>
        /// 发动机号
        /// </summary>
        public string EngineNumber
        {
            get { return _EngineNumber; }
            set { _EngineNumber = value; }
        }

        string _CarBodyNumber = string.Empty;
        /// <summary>
        /// 车身号码
        /// </summary>
        public string CarBodyNumber
        {
            get { return _CarBodyNumber; }
            set { _CarBodyNumber = value; }
        }

        Customer _OwnCustomer = null;
        /// <summary>
        /// 所属车主 
        /// </summary>
        public Customer OwnCustomer
        {
            get { return _OwnCustomer; }
            set { _OwnCustomer = value; }
        }

        /// <summary>
        /// Each new instance gets a fresh GUID. Equals, the Replication lookup and the numeric part
        /// of OnlyID all depend on it, so changing it changes the car's identity.
        /// </summary>
        string _GUID = Guid.NewGuid().ToString();
        public string GUID
        {
            get { return this._GUID; }
            set { this._GUID = value; }
        }

        /// <summary>
        /// Starts at construction time; within this class it changes only through the setter and
        /// Load.
        /// </summary>
        long _LastTicks = DateTime.Now.Ticks;
        /// <summary>
        /// a、下位机都会在本地数据库保存一份数据，在实时客户端走同一通道的时候，会造成重复录入。（服务端会生成一个唯一的GUID号）
        ///    标识，当一个车牌号第二次走同一个通道的时候，会产生数据冲突，需要合并，以时间最新的为主。（BeginTime）
        /// b、下位机数据送到中心服务器之后，需要把数据传播到指定的通道的下位机，这时候通道的下位机也有可能把这个车牌的数据更新了。（BeginTime）
        /// c、下位机可能会断网，一部分数据回传时会产生数据冲突，需要合并，以时间最新的为主。（BeginTime）
        /// d、和总部服务器互动：我们本身有修改的需要作为主数据上传，如果总部修改需要作为从数据下载合并，同样掌握好BeginTime时间，看是取最新的互相覆盖，还是以固定方向更新。
        /// e、界面保存需要保存一个唯一GUID，因为下位机有可能把这个车牌号删除了，防止重复建档，也需要唯一标识这个车牌。
        /// </summary>
        public long LastTicks
        {
            get { return _LastTicks; }
            set { _LastTicks = value; }
        }

        bool _IsExchange = false;
        /// <summary>
        /// 是否存在数据交换
        /// </summary>
        public bool IsExchange
        {
            get { return _IsExchange; }
            set { _IsExchange = value; }
        }

        /// <summary>
        /// Insert and Update store this list as one comma-joined string, and Load splits it back on
        /// commas, dropping empty parts. Entries must therefore not contain commas to survive a
        /// round trip.
        /// </summary>
        List<string> _CarImage = new List<string>();
        /// <summary>
        /// 车辆照片  GUID的数组，保证图片与照片之间一个唯一的名值关系，不管图片如何变动都不会丢失引用关系。
        /// </summary>
        public List<string> CarImage
        {
            get { return _CarImage; }
            set { _CarImage = value; }
        }


        public bool Contains(ICustomer theCustomer)
        {
            // Matches itself by Equals (same reference or same GUID), then defers to the owner's
            // own containment check; a null argument or a missing owner gives false.
            if (theCustomer == null) return false;
            if (this.Equals(theCustomer)) return true;
            if (this.OwnCustomer == null) return false;
            return this.OwnCustomer.Contains(theCustomer);
        }

        decimal _ReceivableMoney = 0;
        /// <summary>
        /// 应收款
        /// </summary>
        public decimal ReceivableMoney
        {
            get { return _ReceivableMoney; }
            set { _ReceivableMoney = value; }
        }

        decimal _PayableMoney = 0;
        /// <summary>
        /// 应付款
        /// </summary>
        public decimal PayableMoney
        {
            get { return _PayableMoney; }
            set { _PayableMoney = value; }
        }

        public string CustomerName
        {
            // A car's customer name is its full plate, so Name and any list that shows customer
            // names display the plate.
            get { return CarNumbers; }
        }

        public bool IsOwner(IParentChild theParentOrChild)
        {
            if (theParentOrChild == null) return false;
            // Walks up the category tree: the car itself matches, otherwise CarCategory.IsOwner
            // decides; with no category the walk stops at false.
            if (this.Equals(theParentOrChild)) return true;
            if (this._CarCategory == null) return false;
            return this._CarCategory.IsOwner(theParentOrChild);
        }

        /// <summary>
        /// 客户名称
        /// </summary>
        public string Name
        {
            get
            {
                return CustomerName;
            }
        }
        /// <summary>
        /// 应收账款
        /// </summary>
        public decimal Accounts
        {
            get
            {
                // Positive means the customer owes money, for example 500 receivable and 200
                // payable give 300.
                return this.ReceivableMoney - this.PayableMoney;
            }
        }
        /// <summary>
        /// 条件判定
        /// </summary>
        public bool Compare(string carNumber, string customerName, string customerMobile)
        {
            // The three filters are combined with AND: each non-empty filter must match or the
            // method returns false at once, and empty filters are skipped. If all three are empty,
            // flag is never set and the result is false.
            bool flag = false;
            if (!string.IsNullOrEmpty(carNumber))
            {
                // Case-insensitive prefix match on the full plate, so "ab1" matches "AB123" but
                // "B12" does not.
                flag = this.CarNumbers.ToUpper().StartsWith(carNumber.ToUpper());
                if (!flag) return false;
            }
            if (!string.IsNullOrEmpty(customerName))
            {
                // With no owner, a name filter does not match.
                if (this.OwnCustomer != null)
                {
                    // Substring match against the owner's NamePY rather than Name, with no case
                    // folding.
                    flag = this.OwnCustomer.NamePY.IndexOf(customerName) >= 0;
                }
                else flag = false;
                if (!flag) return false;
            }
            if (!string.IsNullOrEmpty(customerMobile))
            {
                if (this.OwnCustomer != null)
                {
                    // Substring match, so a partial mobile number such as its last digits is
                    // enough.
                    flag = this.OwnCustomer.Mobile.IndexOf(customerMobile) >= 0;
                }
                else flag = false;
                if (!flag) return false;
            }
            return flag;
        }

        public bool IsOwnOrContains(ICustomer theCustomer)
        {
            // IsOwner covers the car itself and its category chain; only if that fails is the
            // owner customer's chain searched.
            bool flag = this.IsOwner(theCustomer);
            if (!flag)
            {
                if (this.OwnCustomer == null) return false;
                return this.OwnCustomer.IsOwnOrContains(theCustomer);
            }
            else return true;
        }

        #region IParentChild 成员

        /// <summary>
        /// Built in Replication as the category's OnlyID, then "CI", then the GUID hash as an
        /// unsigned number. For example, category OnlyID "K1" and hash 305419896 give
        /// "K1CI305419896".
        /// </summary>
        string _OnlyID = string.Empty;
        /// <summary>
        /// 唯一ID
        /// </summary>
        public string OnlyID
        {
            get { return _OnlyID; }
            set { _OnlyID = value; }
        }

        /// <summary>
        /// Built in Replication as the owner's ParentLeveID followed by the owner's OnlyID, so it
        /// holds the owner's whole ancestor chain.
        /// </summary>
        string _ParentLeveID = string.Empty;
        /// <summary>
        /// 父级级联ID
        /// </summary>
        public string ParentLeveID
        {
            get { return _ParentLeveID; }
            set { _ParentLeveID = value; }
        }

        /// <summary>
        /// 父级的IParent
        /// </summary>
        public IParentChild GetIParent()
        {
            // The tree parent is the category, not the owner customer; the owner is exposed
            // separately through OwnParentCustomer.
            return this._CarCategory;
        }

        public ICustomer OwnParentCustomer
        {
            get { return this._OwnCustomer; }
        }

        #endregion

        public string Mobile
        {
            get
            {
                // Read through from the owner, so it is empty for a car without an owner.
                if (this.OwnCustomer != null) return this.OwnCustomer.Mobile;
                return string.Empty;
            }
        }

        public override bool Equals(object obj)
        {
            // Only another Car can be equal; a matching GUID is enough, otherwise the result falls
            // back to reference equality.
            Car ca = obj as Car;
            if (ca == null) return false;
            if (ca.GUID == this.GUID) return true;
            return base.Equals(obj);
        }

        #region IReplication 成员

        public IReplication Replication(IObjectDatabase destination)
        {
            // If the destination already holds a car with this GUID, that stored car is returned
            // unchanged. Otherwise this instance itself is normalised, saved and returned, with
            // its category and owner replaced by their destination copies.
            if (destination == null) return null;
            Car theCar = destination.Query<Car>("_GUID", Util.GetString(this.GUID));
            if (theCar == null)
            {
                if (this._AnnualCheckDate == DateTime.MaxValue) this._AnnualCheckDate = DateTime.MinValue;
                if (this._InsureDate == DateTime.MaxValue) this._InsureDate = DateTime.MinValue;

                if (this.CarCategory != null)
                {
                    // The category is replicated first so that OnlyID is built from the
                    // destination category's OnlyID.
                    this.CarCategory = this.CarCategory.Replication(destination) as CarCategory;
                    _OnlyID = string.Format("{0}{1}{2}", CarCategory.OnlyID, "CI", unchecked((uint)this.GUID.GetHashCode()));
                }
                else
                {
                    _OnlyID = string.Format("{0}{1}", "CI", unchecked((uint)this.GUID.GetHashCode()));
                }
                if (this.OwnCustomer != null)
                {
                    this.OwnCustomer = this.OwnCustomer.Replication(destination) as Customer;
                    _ParentLeveID = string.Format("{0}{1}", OwnCustomer.ParentLeveID, OwnCustomer.OnlyID);
                }
                else
                    _ParentLeveID = string.Empty;

                // Plates longer than seven characters are cut to their first seven, for example
                // "ABCDEFGHI" becomes "ABCDEFG". _CarNumbers is cleared so that the full plate is
                // rebuilt from the prefix and the shortened number.
                if (!string.IsNullOrEmpty(this._CarNumber) && this._CarNumber.Length > 7)
                {
                    this._CarNumber = this._CarNumber.Substring(0, 7);
                    this._CarNumbers = string.Empty;
                }
                // Any receivable above 900000000000000 is reset to zero before saving.
                if (this._ReceivableMoney > 900000000000000m) this._ReceivableMoney = 0;
                // Copies the computed plate into the field so the stored object carries it
                // explicitly, not only through the getter's fallback.
                _CarNumbers = this.CarNumbers;
                theCar = this;
                destination.Save(theCar);
            }
            return theCar;
        }

        #endregion

        #region IRelationDataBase 成员
        /// <summary>
        /// Relational row id; it stays 0 until Insert or Load sets it, and IsNew relies on that.
        /// </summary>
        int _id = 0;
        public int ID
        {
            get { return _id; }
        }

        public bool IsNew
        {
            get { return this.ID <= 0; }
        }

        public void Save(IRelationHelper DataContion)
        {
            // Chooses Insert or Update by whether a row id has been assigned.
            if (this.IsNew)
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
            // Writes to a table named after the class, with columns named after the fields. The
            // names and values arrays must stay in the same order. References are stored as ids,
            // with 0 for null. The plate goes through CarNumbers so the combined form is stored,
            // dates go through GetSQLDateTime, and the returned value becomes the row id.
            this._id = DataContion.ExecuteInsertSQL(this.GetType().Name,
                new string[] {"_CarPrefix","_CarNumber","_CarNumbers","_CarCategory","_CarName"
                    ,"_CarColor","_Capacity","_Memo","_RegisterDate","_OilChange","_AnnualCheckDate","_InsureDate"
                    ,"_EngineNumber","_CarBodyNumber","_OwnCustomer","_GUID","_LastTicks","_IsExchange","_CarImage","_ReceivableMoney","_PayableMoney","_OnlyID","_ParentLeveID"},
                new object[] {Util.GetString(this._CarPrefix),Util.GetString(this._CarNumber),Util.GetString(this.CarNumbers),this._CarCategory == null ? 0 : this._CarCategory.ID,Util.GetString(this._CarName)
                    ,this._CarColor,Util.GetString(this._Capacity),Util.GetString(this._Memo),DataContion.GetSQLDateTime(this._RegisterDate),this._OilChange,DataContion.GetSQLDateTime(this._AnnualCheckDate),DataContion.GetSQLDateTime(this._InsureDate)
                    ,Util.GetString(this._EngineNumber),Util.GetString(this._CarBodyNumber),this._OwnCustomer == null ? 0 : this._OwnCustomer.ID,Util.GetString(this._GUID),this._LastTicks,this._IsExchange,Util.GetString(string.Join(",", this._CarImage.ToArray())),this._ReceivableMoney,this._PayableMoney,Util.GetString(this._OnlyID),Util.GetString(this._ParentLeveID)});
        }

        public void Update(IRelationHelper DataContion)
        {
            // Writes the same columns as Insert to the row whose id matches; both arrays must be
            // kept in step with Insert and Load when a field is added.
            DataContion.ExecuteUpdateSQL(this.GetType().Name,
                new string[] {"_CarPrefix","_CarNumber","_CarNumbers","_CarCategory","_CarName"
                    ,"_CarColor","_Capacity","_Memo","_RegisterDate","_OilChange","_AnnualCheckDate","_InsureDate"
                    ,"_EngineNumber","_CarBodyNumber","_OwnCustomer","_GUID","_LastTicks","_IsExchange","_CarImage","_ReceivableMoney","_PayableMoney","_OnlyID","_ParentLeveID"},
                new object[] {Util.GetString(this._CarPrefix),Util.GetString(this._CarNumber),Util.GetString(this.CarNumbers),this._CarCategory == null ? 0 : this._CarCategory.ID,Util.GetString(this._CarName)
                    ,this._CarColor,Util.GetString(this._Capacity),Util.GetString(this._Memo),DataContion.GetSQLDateTime(this._RegisterDate),this._OilChange,DataContion.GetSQLDateTime(this._AnnualCheckDate),DataContion.GetSQLDateTime(this._InsureDate)
                    ,Util.GetString(this._EngineNumber),Util.GetString(this._CarBodyNumber),this._OwnCustomer == null ? 0 : this._OwnCustomer.ID,Util.GetString(this._GUID),this._LastTicks,this._IsExchange,Util.GetString(string.Join(",", this._CarImage.ToArray())),this._ReceivableMoney,this._PayableMoney,Util.GetString(this._OnlyID),Util.GetString(this._ParentLeveID)},
                new string[] { "id" }, new object[] { this.ID });
        }

        public void Delete(IRelationHelper DataContion)
        {
            // Removes the row by id; _id keeps its value afterwards, so IsNew still reports false.
            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" }, new object[] { this.ID });
        }

        public void Load(DataRow row, IRelationHelper DataContion)
        {
            // A null row leaves the object untouched.
            if (row == null) return;
            this._id = Util.GetInt(row["id"]);
            _CarPrefix = Util.GetString(row["_CarPrefix"]);
            _CarNumber = Util.GetString(row["_CarNumber"]);
            _CarNumbers = Util.GetString(row["_CarNumbers"]);
            // Category and owner are stored as ids and resolved through the shared database
            // container, so they must already be loadable there.
            this._CarCategory = DatabaseManager.dbManager.GetDbcontainer.Query<CarCategory>("id",Util.GetInt(row["_CarCategory"]));
            this._CarName = Util.GetString(row["_CarName"]);
            this._CarColor = Util.GetInt(row["_CarColor"]);
            this._Capacity = Util.GetString(row["_Capacity"]);
            this._Memo = Util.GetString(row["_Memo"]);
            this._RegisterDate = Util.GetDateTime(row["_RegisterDate"]);
            this._OilChange = Util.GetFloat(row["_OilChange"]);
            this._AnnualCheckDate = Util.GetDateTime(row["_AnnualCheckDate"]);
            this._InsureDate = Util.GetDateTime(row["_InsureDate"]);
            this._EngineNumber = Util.GetString(row["_EngineNumber"]);
            this._CarBodyNumber = Util.GetString(row["_CarBodyNumber"]);
            this._OwnCustomer = DatabaseManager.dbManager.GetDbcontainer.Query<Customer>("id",Util.GetInt(row["_OwnCustomer"]));
            this._GUID = Util.GetString(row["_GUID"]);
            this._LastTicks = Util.GetLong(row["_LastTicks"]);
            this._IsExchange = Util.GetBoolean(row["_IsExchange"]);
            // Appends to the current list instead of replacing it.
            this._CarImage.AddRange(Util.GetString(row["_CarImage"]).Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries));
            this._ReceivableMoney = Util.GetDecimal(row["_ReceivableMoney"]);
            this._PayableMoney = Util.GetDecimal(row["_PayableMoney"]);
            this._OnlyID = Util.GetString(row["_OnlyID"]);
            this._ParentLeveID = Util.GetString(row["_ParentLeveID"]);
        }
        #endregion
    }
}

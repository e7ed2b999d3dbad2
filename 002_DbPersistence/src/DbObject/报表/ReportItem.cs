/*
 * Represents one line of a business document for reports. It holds document keys and times, type
 * and state, the people involved, a member card, a customer and a consumed item whose class can
 * vary, an employee, two warehouses, money and quantity figures and a settlement account. Each
 * item is written to a relational table through IRelationHelper, with every reference stored as
 * its ID; the two references whose class can vary also store their class name. Member card,
 * customer, employee and project are rebuilt lazily from those IDs by their getters. Warehouses
 * and account are fetched eagerly in Load. Replication copies all references into another object
 * database before saving the item there under its GUID.
 */
#region

using System;
using System.Data;
using DbPersistence.DbObject.会员管理;
using DbPersistence.DbObject.财务管理;
using Db4objects.Db4o;
using Db4objects.Db4o.Query;

#endregion

namespace DbPersistence.DbObject.报表
{
    //单据项
    public class ReportItem : IReplication, IRelationDataBase
    {
        /// <summary>
        /// A new GUID for each instance. Replication uses it to find the item in another database,
        /// and only Insert writes it to the table.
        /// </summary>
        private string _GUID = Guid.NewGuid().ToString();
        private long _LastTicks = DateTime.Now.Ticks;
        /// <summary>
        /// These start empty rather than null, and, like every string field, pass through
        /// Util.GetString before being written.
        /// </summary>
        private string _EnterGUID = string.Empty;
        private string _EnterName = string.Empty;

        public string GUID
        {
            get { return _GUID; }
            set { _GUID = value; }
        }

        public long LastTicks
        {
            get { return _LastTicks; }
            set { _LastTicks = value; }
        }

        public string EnterGUID
        {
            get { return _EnterGUID; }
            set { _EnterGUID = value; }
        }

        public string EnterName
        {
            get { return _EnterName; }
            set { _EnterName = value; }
        }

        #region Content Field

        //单据主表
        private string _WorkGUID;
        private string _WorkId;
        private DateTime _CreatTime;
        private DateTime _SettleTime;
        //单据类型和状态

        private int _DocumentType; // EDocumentType
        /// <summary>
        /// Type and state are held as plain ints so they map directly to integer columns. The enum
        /// properties convert on each access.
        /// </summary>
        private int _Stat; //EDocumentStat

        public string WorkGUID
        {
            get { return _WorkGUID; }
            set { _WorkGUID = value; }
        }

        public string WorkId
        {
            get { return _WorkId; }
            set { _WorkId = value; }
        }

        public DateTime CreatTime
        {
            get { return _CreatTime; }
            set { _CreatTime = value; }
        }

        public DateTime SettleTime
        {
            get { return _SettleTime; }
            set { _SettleTime = value; }
        }

        public EDocumentType DocumentType
        {
            // Enum.ToObject does not check the value, so a stored number with no named member
            // comes back as an unnamed EDocumentType instead of throwing.
            get { return (EDocumentType) Enum.ToObject(typeof (EDocumentType), _DocumentType); }
            set { _DocumentType = (int) value; }
        }

        public EDocumentStat Stat
        {
            get { return (EDocumentStat) Enum.ToObject(typeof (EDocumentStat), _Stat); }
            set { _Stat = (int) value; }
        }

        #endregion

        #region Info Field

        private string _Name;
        private string _OptPerson;
        private string _AgentPerson;

        //  会员
        private string _MemberCardNo;
        private string _VerifyName; // 验证名

        /// <summary>
        /// Relational key of the member card, 0 for none. The card object is cached separately and
        /// fetched from this ID on demand.
        /// </summary>
        private int _TheMemberCardID = 0;

        private MemberCard _TheMemberCard;

        // 消费方（顾客 或 会员)
        private string _CustomerClassType = string.Empty;
        /// <summary>
        /// Together with _CustomerClassType this identifies the customer. ICustomer can be
        /// implemented by several classes, so the stored full class name picks the type to query.
        /// </summary>
        private int _consumpCustomerID = 0;
        private ICustomer _consumpCustomer;

        private int _consumpEmployeeID = 0;
        private Employee _consumpEmployee;
        private bool _isSelect = false;

        public string Name
        {
            get
            {
                // A consumed project, once held in the field, takes over the name. The field is
                // read directly, so after Load and before ConsumpProject has been read, the stored
                // _Name is returned.
                if (_consumpProject != null)
                    return _consumpProject.Name;
                return _Name;
            }
            set { _Name = value; }
        }

        public string OptPerson
        {
            get { return _OptPerson; }
            set { _OptPerson = value; }
        }

        public string AgentPerson
        {
            get { return _AgentPerson; }
            set { _AgentPerson = value; }
        }

        public string MemberCardNo
        {
            get { return _MemberCardNo; }
            set { _MemberCardNo = value; }
        }

        public string VerifyName
        {
            get { return _VerifyName; }
            set { _VerifyName = value; }
        }

        public MemberCard TheMemberCard
        {
            get
            {
                // Loads lazily, only for a positive ID. The fetched card is cached, so later reads
                // do not query again.
                if (_TheMemberCard == null && _TheMemberCardID > 0)
                    _TheMemberCard =
                        DatabaseManager.dbManager.GetDbcontainer.Query<MemberCard>("id", _TheMemberCardID);
                return _TheMemberCard;
            }
            set
            {
                _TheMemberCard = value;
                if (_TheMemberCard != null)
                    _TheMemberCardID = _TheMemberCard.ID;
                else
                    _TheMemberCardID = 0;
            }
        }

        public ICustomer ConsupmCustomer
        {
            get
            {
                if (_consumpCustomer == null && _consumpCustomerID > 0 && !string.IsNullOrEmpty(_CustomerClassType))
                {
                    // FullName carries no assembly name, so Type.GetType only finds classes in
                    // this assembly or mscorlib. The call is told not to throw and to ignore case,
                    // and an unresolved name leaves the customer null.
                    Type t = Type.GetType(_CustomerClassType, false, true);
                    if (t != null)
                    {
                        // The as cast yields null if the fetched object is not an ICustomer.
                        // Nothing is cached in that case, so the next read queries again.
                        _consumpCustomer =
                            DatabaseManager.dbManager.GetDbcontainer.Query(t, "id", _consumpCustomerID) as
                            ICustomer;
                    }
                }
                return _consumpCustomer;
            }
            set
            {
                _consumpCustomer = value;
                if (value != null)
                {
                    // Class name and ID are copied from the object when it is assigned, and these
                    // are the values Insert and Update write.
                    _CustomerClassType = value.GetType().FullName;
                    _consumpCustomerID = value.ID;
                }
                else
                {
                    _CustomerClassType = string.Empty;
                    _consumpCustomerID = 0;
                }
            }
        }

        public Employee ConsumpEmployee
        {
            get
            {
                // Same lazy scheme as the member card, but no class name is needed because the
                // type is always Employee.
                if (_consumpEmployee == null && _consumpEmployeeID > 0)
                    _consumpEmployee = DatabaseManager.dbManager.GetDbcontainer.Query<Employee>("id",
                                                                                                _consumpEmployeeID);
                return _consumpEmployee;
            }
            set
            {
                _consumpEmployee = value;
                if (value != null)
                    _consumpEmployeeID = value.ID;
                else
                    _consumpEmployeeID = 0;
            }
        }

        public bool IsSelect
        {
            get { return _isSelect; }
            set { _isSelect = value; }
        }

        public string CustomerName
        {
            get
            {
                // Reading this can trigger the customer's lazy load. With no customer the name is
                // empty.
                if (ConsupmCustomer != null)
                    return ConsupmCustomer.CustomerName;
                return string.Empty;
            }
        }

        // 项目
        private string _consumpProjectClassType = string.Empty;
        /// <summary>
        /// Project reference stored like the customer, as a class name plus an ID, and resolved in
        /// the ConsumpProject getter.
        /// </summary>
        private int _consumpProjectID = 0;
        private IArticleOfConsumption _consumpProject;

        // 仓库 - 出_OptWarehouse  入_RedeployWarehouse
        private Warehouse _OptWarehouse;
        /// <summary>
        /// Warehouses keep no separate ID field. Insert and Update read the ID from each object,
        /// writing 0 when it is null, and Load fetches both objects at once.
        /// </summary>
        private Warehouse _RedeployWarehouse;

        //价格数量折扣...
        private decimal _Costs;
        private decimal _Price;
        private float _Number;
        private float _Rate;
        private decimal _Preference;
        private decimal _AdvanceMoney;

        public IArticleOfConsumption ConsumpProject
        {
            get
            {
                // Resolved like ConsupmCustomer: it needs a positive ID and a class name that
                // Type.GetType can find, otherwise it stays null.
                if (_consumpProject == null && _consumpProjectID > 0 && !string.IsNullOrEmpty(_consumpProjectClassType))
                {
                    Type t = Type.GetType(_consumpProjectClassType, false, true);
                    if (t != null)
                    {
                        _consumpProject =
                            DatabaseManager.dbManager.GetDbcontainer.Query(t, "id",
                                                                           _consumpProjectID) as IArticleOfConsumption;
                    }
                }
                return _consumpProject;
            }
            set
            {
                _consumpProject = value;
                if (value != null)
                {
                    _consumpProjectClassType = value.GetType().FullName;
                    _consumpProjectID = value.ID;
                }
                else
                {
                    _consumpProjectClassType = string.Empty;
                    _consumpProjectID = 0;
                }
            }
        }

        public Warehouse OptWarehouse
        {
            get { return _OptWarehouse; }
            set { _OptWarehouse = value; }
        }

        public Warehouse RedeployWarehouse
        {
            get { return _RedeployWarehouse; }
            set { _RedeployWarehouse = value; }
        }


        public decimal Costs
        {
            get { return _Costs; }
            set { _Costs = value; }
        }

        public decimal Price
        {
            get { return _Price; }
            set { _Price = value; }
        }

        public float Number
        {
            get { return _Number; }
            set { _Number = value; }
        }

        public float Rate
        {
            get { return _Rate; }
            set { _Rate = value; }
        }

        public decimal Preference
        {
            get { return _Preference; }
            set { _Preference = value; }
        }

        public decimal AdvanceMoney
        {
            get { return _AdvanceMoney; }
            set { _AdvanceMoney = value; }
        }

        public decimal TotalMoney
        {
            // Multiplies Preference by Number, not Price. For example, Preference 12.50 and Number
            // 3 give 37.50. Number is converted from float to decimal before the multiplication.
            get { return _Preference*((decimal) _Number); }
        }

        //结算手段 //现金、信用卡、银行卡等 与账户联系起来。

        private int _SettleType; // 结算类型 //EPaySettleType
        /// <summary>
        /// Only the account's ID reaches the table, or 0 when none is set, and Load fetches the
        /// account back as the Account class.
        /// </summary>
        private IAccount _SettleAccount; //结算账户
        private string _Memo; //备注

        public EPaySettleType SettleType
        {
            // Same unchecked int-to-enum conversion as DocumentType.
            get { return (EPaySettleType) Enum.ToObject(typeof (EPaySettleType), _SettleType); }
            set { _SettleType = (int) value; }
        }

        public IAccount SettleAccount
        {
            get { return _SettleAccount; }
            set { _SettleAccount = value; }
        }

        public string Memo
        {
            get { return _Memo; }
            set { _Memo = value; }
        }

        #endregion

        #region IReplication Members

        public IReplication Replication(IObjectDatabase destination)
        {
            // A null destination gives null and copies nothing.
            if (destination == null)
                return null;
            // If an item with this GUID already exists in the destination, it is returned
            // unchanged and none of the references below are copied.
            ReportItem theCopy = destination.Query<ReportItem>("_GUID", Util.GetString(GUID));
            if (theCopy == null)
            {
                // Each reference is read through its property, which may first load it from the
                // main container, and is then replaced by its replica in the destination. The
                // saved item therefore points only at objects in the destination. Setting the
                // customer and project this way also refreshes their stored class name and ID.
                if (TheMemberCard != null)
                    TheMemberCard = TheMemberCard.Replication(destination) as MemberCard;
                if (ConsupmCustomer != null)
                    ConsupmCustomer = ConsupmCustomer.Replication(destination) as ICustomer;

                if (ConsumpEmployee != null)
                    ConsumpEmployee = ConsumpEmployee.Replication(destination) as Employee;

                if (ConsumpProject != null)
                    ConsumpProject = ConsumpProject.Replication(destination) as IArticleOfConsumption;

                if (OptWarehouse != null)
                    OptWarehouse = OptWarehouse.Replication(destination) as Warehouse;
                if (RedeployWarehouse != null)
                    RedeployWarehouse = RedeployWarehouse.Replication(destination) as Warehouse;
                if (SettleAccount != null)
                    SettleAccount = SettleAccount.Replication(destination) as IAccount;
                // The item itself, now holding the replaced references, is saved, so the returned
                // object is this same instance.
                theCopy = this;
                destination.Save(theCopy);
            }
            return theCopy;
        }

        #endregion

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
            // ID 0 or less inserts, and any other ID updates the row with that id.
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
            // The two arrays are matched by position, so a column added to one list needs its
            // value at the same place in the other. References go in as IDs (0 when absent) and
            // dates go through GetSQLDateTime. The returned value becomes ID, so once it is
            // positive, later saves update.
            _id = DataContion.ExecuteInsertSQL(GetType().Name,
                                               new[]
                                                   {
                                                       "_GUID", "_LastTicks", "_EnterGUID", "_EnterName", "_WorkGUID",
                                                       "_WorkId", "_CreatTime", "_SettleTime",
                                                       "_DocumentType", "_Stat", "_Name", "_OptPerson", "_AgentPerson",
                                                       "_MemberCardNo", "_VerifyName", "_TheMemberCard",
                                                       "_CustomerClassType", "_consumpCustomer", "_consumpEmployee",
                                                       "_isSelect",
                                                       "_consumpProjectClassType", "_consumpProject",
                                                       "_OptWarehouse", "_RedeployWarehouse", "_Costs", "_Price",
                                                       "_Number", "_Rate",
                                                       "_Preference", "_AdvanceMoney", "_SettleType", "_SettleAccount",
                                                       "_Memo",
                                                   },
                                               new object[]
                                                   {
                                                       Util.GetString(_GUID), _LastTicks, Util.GetString(_EnterGUID),
                                                       Util.GetString(_EnterName),
                                                       Util.GetString(_WorkGUID), Util.GetString(_WorkId),
                                                       DataContion.GetSQLDateTime(_CreatTime),
                                                       DataContion.GetSQLDateTime(_SettleTime), _DocumentType, _Stat,
                                                       Util.GetString(_Name), Util.GetString(_OptPerson),
                                                       Util.GetString(_AgentPerson),
                                                       Util.GetString(_MemberCardNo), Util.GetString(_VerifyName),
                                                       _TheMemberCard == null ? 0 : _TheMemberCard.ID,
                                                       Util.GetString(_CustomerClassType), _consumpCustomerID,
                                                       _consumpEmployeeID, _isSelect,
                                                       Util.GetString(_consumpProjectClassType), _consumpProjectID,
                                                       _OptWarehouse == null ? 0 : _OptWarehouse.ID,
                                                       _RedeployWarehouse == null ? 0 : _RedeployWarehouse.ID,
                                                       _Costs, _Price, _Number, _Rate,
                                                       _Preference, _AdvanceMoney, _SettleType,
                                                       _SettleAccount == null ? 0 : _SettleAccount.ID,
                                                       Util.GetString(_Memo)
                                                   });
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="DataContion"></param>
        public void Update(IRelationHelper DataContion)
        {
            // Same columns and value order as Insert minus _GUID, so the GUID stays as first
            // written. The row to change is found by id.
            DataContion.ExecuteUpdateSQL(GetType().Name,
                                         new[]
                                             {
                                                 "_LastTicks", "_EnterGUID", "_EnterName", "_WorkGUID", "_WorkId",
                                                 "_CreatTime", "_SettleTime",
                                                 "_DocumentType", "_Stat", "_Name", "_OptPerson", "_AgentPerson",
                                                 "_MemberCardNo", "_VerifyName", "_TheMemberCard", "_CustomerClassType",
                                                 "_consumpCustomer", "_consumpEmployee", "_isSelect",
                                                 "_consumpProjectClassType", "_consumpProject",
                                                 "_OptWarehouse", "_RedeployWarehouse", "_Costs", "_Price", "_Number",
                                                 "_Rate",
                                                 "_Preference", "_AdvanceMoney", "_SettleType", "_SettleAccount",
                                                 "_Memo",
                                             },
                                         new object[]
                                             {
                                                 _LastTicks, Util.GetString(_EnterGUID), Util.GetString(_EnterName),
                                                 Util.GetString(_WorkGUID), Util.GetString(_WorkId),
                                                 DataContion.GetSQLDateTime(_CreatTime),
                                                 DataContion.GetSQLDateTime(_SettleTime), _DocumentType, _Stat,
                                                 Util.GetString(_Name), Util.GetString(_OptPerson),
                                                 Util.GetString(_AgentPerson),
                                                 Util.GetString(_MemberCardNo), Util.GetString(_VerifyName),
                                                 TheMemberCard == null ? 0 : TheMemberCard.ID,
                                                 Util.GetString(_CustomerClassType), _consumpCustomerID,
                                                 _consumpEmployeeID, _isSelect,
                                                 Util.GetString(_consumpProjectClassType), _consumpProjectID,
                                                 _OptWarehouse == null ? 0 : _OptWarehouse.ID,
                                                 _RedeployWarehouse == null ? 0 : _RedeployWarehouse.ID,
                                                 _Costs, _Price, _Number, _Rate,
                                                 _Preference, _AdvanceMoney, _SettleType,
                                                 _SettleAccount == null ? 0 : _SettleAccount.ID,
                                                 Util.GetString(_Memo)
                                             },
                                         new[] {"id"}, new object[] {ID});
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
            // Fields are filled straight from the row and no setter runs. Enums stay ints, and
            // member card, customer, employee and project stay IDs until their getters resolve
            // them.
            _id = Util.GetInt(row["id"]);
            _GUID = Util.GetString(row["_GUID"]);
            _LastTicks = Util.GetLong(row["_LastTicks"]);
            _EnterGUID = Util.GetString(row["_EnterGUID"]);
            _EnterName = Util.GetString(row["_EnterName"]);
            _WorkGUID = Util.GetString(row["_WorkGUID"]);
            _WorkId = Util.GetString(row["_WorkId"]);
            _CreatTime = Util.GetDateTime(row["_CreatTime"]);
            _SettleTime = Util.GetDateTime(row["_SettleTime"]);
            _DocumentType = Util.GetInt(row["_DocumentType"]);
            _Stat = Util.GetInt(row["_stat"]);
            _Name = Util.GetString(row["_Name"]);
            _OptPerson = Util.GetString(row["_OptPerson"]);
            _AgentPerson = Util.GetString(row["_AgentPerson"]);
            _MemberCardNo = Util.GetString(row["_MemberCardNo"]);
            _VerifyName = Util.GetString(row["_VerifyName"]);
            _TheMemberCardID = Util.GetInt(row["_TheMemberCard"]);
            _CustomerClassType = Util.GetString(row["_CustomerClassType"]);
            // Customer class name and ID are restored together. The customer object itself is
            // built on the first read of ConsupmCustomer.
            _consumpCustomerID = Util.GetInt(row["_consumpCustomer"]);
            _consumpEmployeeID = Util.GetInt(row["_consumpEmployee"]);
            _isSelect = Util.GetBoolean(row["_isSelect"]);
            _consumpProjectClassType = Util.GetString(row["_consumpProjectClassType"]);
            _consumpProjectID = Util.GetInt(row["_consumpProject"]);
            // Unlike the lazy references, warehouses and the account are queried here at once,
            // even when the stored ID is 0.
            _OptWarehouse =
                DatabaseManager.dbManager.GetDbcontainer.Query<Warehouse>("id", Util.GetInt(row["_OptWarehouse"]));
            _RedeployWarehouse =
                DatabaseManager.dbManager.GetDbcontainer.Query<Warehouse>("id",
                                                                          Util.GetInt(row["_RedeployWarehouse"]));
            _Costs = Util.GetDecimal(row["_Costs"]);
            _Price = Util.GetDecimal(row["_Price"]);
            _Number = Util.GetFloat(row["_Number"]);
            _Rate = Util.GetFloat(row["_Rate"]);
            _Preference = Util.GetDecimal(row["_Preference"]);
            _AdvanceMoney = Util.GetDecimal(row["_AdvanceMoney"]);
            _SettleType = Util.GetInt(row["_SettleType"]);
            // Only an ID was stored, so the settlement account is always fetched as the Account
            // class.
            _SettleAccount =
                DatabaseManager.dbManager.GetDbcontainer.Query<Account>("id", Util.GetInt(row["_SettleAccount"]));
            _Memo = Util.GetString(row["_Memo"]);
        }

        #endregion
    }
}

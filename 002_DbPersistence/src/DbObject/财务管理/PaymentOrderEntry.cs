/*
 * Represents one line of a receipt or payment order: document type, work id, customer, amounts for
 * project, goods and other charges, the paid and discounted sums, and the handler. The customer
 * can be any ICustomer type, so its runtime type name is cached whenever TheCustomer is set and
 * stored next to its ID, which lets Load rebuild the right type through reflection. TotalMoney and
 * NotPayMoney are derived from the stored amounts and have no columns of their own. Save chooses
 * Insert or Update by ID, and Replication copies the line into another object database after
 * carrying its customer across.
 */
using System;
using System.Text;
using System.Data;
using DbPersistence;//引入DeB持久化类库//

namespace DbPersistence.DbObject.财务管理
{
    //--------是IReplication接口和IRelationDataBase接口智能生成的代码--------//
    /// <summary>
    /// 收款或付款单的单挑记录
    /// </summary>
    public class PaymentOrderEntry : IReplication, IRelationDataBase
    {
        // FIELD LIST
        // 私有属性
        private EDocumentType _DocumentType;
        private string _WorkId;
        private DateTime _CreatTime;
        /// <summary>
        /// Declared as the interface; the concrete type is tracked in _CustomerClassType.
        /// </summary>
        private ICustomer _TheCustomer;
        private decimal _ProjMoney;
        private decimal _GoodsMoney;
        private decimal _OtherMoney;
        private decimal _PayMoney;
        private decimal _PrefeMoney;
        private string _EnterGUID;
        private string _EnterName;

        // END FIELD LIST

        // PROPERTIES

        /// <summary>
        /// 单据类型
        /// </summary>
        public EDocumentType DocumentType
        {
            get { return _DocumentType; }
            set { _DocumentType = value; }
        }

        /// <summary>
        /// 单据'编码'
        /// </summary>
        public string WorkId
        {
            get { return _WorkId; }
            set { _WorkId = value; }
        }

        /// <summary>
        /// 生成时间
        /// </summary>
        public DateTime CreatTime
        {
            get { return _CreatTime; }
            set { _CreatTime = value; }
        }

        /// <summary>
        /// 客户
        /// </summary>
        public ICustomer TheCustomer
        {
            get { return _TheCustomer; }
            set
            {
                // Assign the customer through this setter: Insert and Update write
                // _CustomerClassType, and a customer stored without it could not be rebuilt by
                // Load.
                _TheCustomer = value;
                // 缓存客户类型名 如果为NULL类型名设为空//
                if (value != null)
                    _CustomerClassType = value.GetType().FullName;
                else
                    _CustomerClassType = string.Empty;
            }
        }
        // 缓存客户类型名//
        private string _CustomerClassType = string.Empty;


        /// <summary>
        /// 工程金额
        /// </summary>
        public decimal ProjMoney
        {
            get { return _ProjMoney; }
            set { _ProjMoney = value; }
        }

        /// <summary>
        /// 商品金额
        /// </summary>
        public decimal GoodsMoney
        {
            get { return _GoodsMoney; }
            set { _GoodsMoney = value; }
        }

        /// <summary>
        /// 其他费金额
        /// </summary>
        public decimal OtherMoney
        {
            get { return _OtherMoney; }
            set { _OtherMoney = value; }
        }

        /// <summary>
        /// 已付款（全款时注意该金额要减去抹零）
        /// </summary>
        public decimal PayMoney
        {
            get { return _PayMoney; }
            set { _PayMoney = value; }
        }

        /// <summary>
        /// 已优惠
        /// </summary>
        public decimal PrefeMoney
        {
            get { return _PrefeMoney; }
            set { _PrefeMoney = value; }
        }

        /// <summary>
        /// 经手人ID
        /// </summary>
        public string EnterGUID
        {
            get { return _EnterGUID; }
            set { _EnterGUID = value; }
        }

        /// <summary>
        /// 经手人姓名
        /// </summary>
        public string EnterName
        {
            get { return _EnterName; }
            set { _EnterName = value; }
        }

        /// <summary>
        /// Fresh per instance. Load replaces it with the stored value, and Replication looks lines
        /// up by it.
        /// </summary>
        private string _GUID = Guid.NewGuid().ToString();
        /// <summary>
        /// 全局唯一标识ID, 用来唯一标识指定的实体
        /// </summary>
        public string GUID
        {
            get
            {
                return _GUID;
            }
            set
            {
                _GUID = value;
            }
        }

        /// <summary>
        /// Starts at the construction time and is stored by both Insert and Update. This class
        /// never refreshes it, and Replication does not compare it.
        /// </summary>
        private long _LastTicks = DateTime.Now.Ticks;
        /// <summary>
        /// 最近操作的时间戳, 用来做复制过程中的冲突检测
        /// </summary>
        public long LastTicks
        {
            get
            {
                return _LastTicks;
            }
            set
            {
                _LastTicks = value;
            }
        }
        /// <summary>
        /// 未支付的金额
        /// </summary>
        public decimal NotPayMoney
        {
            get
            {
                // Paid and discounted sums both reduce what is owed. Example: project 100, goods
                // 50 and other 10 give a total of 160; with 120 paid and 20 discounted, 20
                // remains. The result is not clamped, so overpayment gives a negative value.
                return TotalMoney - (_PayMoney + _PrefeMoney);
            }
        }
        /// <summary>
        /// 总共钱数
        /// </summary>
        public decimal TotalMoney
        {
            get
            {
                // Computed on each read from the three amount fields, so it always matches them.
                return _ProjMoney + _GoodsMoney + _OtherMoney;
            }
        }

        #region IReplication 实现接口方法区

        /// <summary>
        /// 数据复制方法 供数据合并时候使用
        /// </summary>
        /// <param name="destination">目标数据库</param>
        /// <returns></returns>
        public IReplication Replication(IObjectDatabase destination)
        {
            // With no target, null is returned and nothing is saved.
            if (destination == null) return null;


            // An existing entry in the destination is matched by GUID, not by work id, which the
            // entries of one order share; the destination copy wins unchanged.
            PaymentOrderEntry other = destination.Query<PaymentOrderEntry>("_GUID", Util.GetString(this.GUID));
            if (other == null)
            {
                // Replicating the customer through the setter also refreshes _CustomerClassType to
                // the type of the target's object, so the ID and type name that Insert writes both
                // refer to the target. A result that is not an ICustomer becomes null and is
                // written as 0 with an empty type name.
                if (TheCustomer != null)
                    TheCustomer = TheCustomer.Replication(destination) as ICustomer;

                // The same instance is saved and returned, not a copy.
                other = this;
                destination.Save(other);
            }
            return other;
        }

        #endregion

        #region IRelationDataBase 实现接口方法区

        /// <summary>
        /// Only Insert and Load assign this; while it is 0 or less, Save inserts.
        /// </summary>
        int _id = 0;
        /// <summary>
        /// 标识ID, 用来标识表中的数据行
        /// </summary>
        public int ID { get { return _id; } }

        /// <summary>
        /// 判断是否是新数据, 如果标识ID小于等于0，判断为新数据
        /// </summary>
        public bool IsNew { get { return ID <= 0; } }


        /// <summary>
        /// 数据库操作方法，根据 标识ID是否小于等于0而判断是 新增到数据库 或者 修改数据库中的数据
        /// </summary>
        /// <param name="DataContion"></param>
        public void Save(IRelationHelper DataContion)
        {
            if (IsNew)
            {
                // 新增入数据库
                Insert(DataContion);
            }
            else
            {
                // 更新本地数据库
                Update(DataContion);
            }
        }

        /// <summary>
        /// 插入到数据库（非数据库使用者，请勿随便调用此方法）
        /// </summary>
        /// <param name="DataContion"></param>
        public void Insert(IRelationHelper DataContion)
        {
            // The fourteen columns and values are matched by position. The customer is written as
            // a type name plus an ID, and the date goes through GetSQLDateTime so the helper picks
            // its form.
            _id = DataContion.ExecuteInsertSQL(
                // 修改表名成类名
                GetType().Name,

                new string[]
                {
                   // 修改字段列表
                      "_DocumentType", 
                      "_WorkId", 
                      "_CreatTime", 
                      "_CustomerClassType", 
                      "_TheCustomer", 
                      "_ProjMoney", 
                      "_GoodsMoney", 
                      "_OtherMoney", 
                      "_PayMoney", 
                      "_PrefeMoney", 
                      "_EnterGUID", 
                      "_EnterName",
                    "_GUID",
                    "_LastTicks",

                },

                new object[]
                {
                    _DocumentType,
                    Util.GetString(_WorkId),
                    DataContion.GetSQLDateTime(_CreatTime),
                    Util.GetString(_CustomerClassType),
                    // 外键链接的ID
                    _TheCustomer == null ? 0 : _TheCustomer.ID ,
                    _ProjMoney,
                    _GoodsMoney,
                    _OtherMoney,
                    _PayMoney,
                    _PrefeMoney,
                    Util.GetString(_EnterGUID),
                    Util.GetString(_EnterName),
                    Util.GetString(GUID),
                    _LastTicks

                }
            );
        }

        /// <summary>
        /// 更新数据到数据库（非数据库使用者，请勿随便调用此方法）
        /// </summary>
        /// <param name="DataContion"></param>
        public void Update(IRelationHelper DataContion)
        {
            // Thirteen columns, matched by position as in Insert but without _GUID, so a line
            // keeps the GUID it was inserted with. _LastTicks is rewritten with whatever the field
            // holds now.
            DataContion.ExecuteUpdateSQL(
                 // 修改表名成类名
                GetType().Name,

                new string[]
                {
                   // 修改字段列表
                      "_DocumentType",
                      "_WorkId", 
                      "_CreatTime", 
                      "_CustomerClassType", 
                      "_TheCustomer", 
                      "_ProjMoney", 
                      "_GoodsMoney", 
                      "_OtherMoney", 
                      "_PayMoney", 
                      "_PrefeMoney", 
                      "_EnterGUID", 
                      "_EnterName",
                    "_LastTicks",

                },

                new object[]
                {
                   _DocumentType,
                    Util.GetString(_WorkId),
                    DataContion.GetSQLDateTime(_CreatTime),
                   Util.GetString(_CustomerClassType),
                    // 外键链接的ID
                    _TheCustomer == null ? 0 : _TheCustomer.ID,
                    _ProjMoney,
                    _GoodsMoney,
                    _OtherMoney,
                    _PayMoney,
                    _PrefeMoney,
                   Util.GetString(_EnterGUID),
                    Util.GetString(_EnterName),
                    _LastTicks,
                },

                new string[]
                {
                    "id"
                },

                new object[]
                {
                    ID
                }
            );
        }


        /// <summary>
        /// 从数据库表删除记录（非数据库使用者，请勿随便调用此方法）
        /// </summary>
        /// <param name="DataContion"></param>
        public void Delete(IRelationHelper DataContion)
        {
            // Deletes by ID only; the linked customer row stays.
            DataContion.ExecuteDeleteSQL(
                   // 修改表名成类名
                GetType().Name,

                new string[]
                {
                    // 按照ID删除该行记录
                    "id"
                },

                new object[]
                {
                    ID
                }
            );
        }

        /// <summary>
        /// 装载（更新）对象中的数据
        /// </summary>
        /// <param name="row"></param>
        /// <param name="DataContion"></param>
        public void Load(DataRow row, IRelationHelper DataContion)
        {
            // A null row leaves the object unchanged.
            if (row == null) return;
            // 装载标识ID
            _id = Util.GetInt(row["id"]);

            // The stored document type is read as an int and cast back, so any int is accepted
            // even if it names no EDocumentType member.
            _DocumentType = (EDocumentType)Util.GetInt(row["_DocumentType"]);
            _WorkId = Util.GetString(row["_WorkId"]);
            _CreatTime = Util.GetDateTime(row["_CreatTime"]);

            // Assigned to the field directly, bypassing the setter, so the name read from the
            // table is kept even if the customer cannot be found.
            _CustomerClassType = Util.GetString(row["_CustomerClassType"]);
            // Type.GetType is called without throwing and with case ignored. A FullName carries no
            // assembly name, so only types in the calling assembly or mscorlib resolve.
            if (!string.IsNullOrEmpty(_CustomerClassType))
            {
                // 外键链接对象 根据类名动态装载
                Type t = Type.GetType(_CustomerClassType, false, true);
                // When the name is empty or the type is not found, _TheCustomer keeps whatever
                // value it had before Load.
                if (t != null)
                    _TheCustomer = DatabaseManager.dbManager.GetDbcontainer.Query(t, "id", Util.GetInt(row["_TheCustomer"])) as ICustomer;
            }

            _ProjMoney = Util.GetDecimal(row["_ProjMoney"]);
            _GoodsMoney = Util.GetDecimal(row["_GoodsMoney"]);
            _OtherMoney = Util.GetDecimal(row["_OtherMoney"]);
            _PayMoney = Util.GetDecimal(row["_PayMoney"]);
            _PrefeMoney = Util.GetDecimal(row["_PrefeMoney"]);
            _EnterGUID = Util.GetString(row["_EnterGUID"]);
            _EnterName = Util.GetString(row["_EnterName"]);
            GUID = Util.GetString(row["_GUID"]);
            // The stored timestamp replaces the construction time set by the field initializer.
            _LastTicks = Util.GetLong(row["_LastTicks"]);


        }

        #endregion

    }
}

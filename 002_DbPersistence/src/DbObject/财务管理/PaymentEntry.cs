/*
 * Holds one payment entry: three amounts owed, two amounts paid, a document type, a work id and a
 * customer, with derived totals for what is owed and what is still unpaid. Replication copies the
 * entry, after its customer, into an object database keyed by GUID. Save, Insert, Update, Delete
 * and Load map it onto a relational table named after the class. The customer is stored only as
 * its ID plus its runtime class name, which the TheCustomer setter records and Load uses to find
 * the type and query the object back.
 */
using System;
using System.Text;
using DbPersistence;
using Db4objects.Db4o;
using System.Data;

namespace DbPersistence.DbObject.财务管理
{
    /// <summary>
    /// 缴款单分录
    /// </summary>
    public class PaymentEntry : IReplication, IRelationDataBase
    {
        /// <summary>
        /// 原单据类型
        /// </summary>
        public EDocumentType OldDocumentType
        {
            get { return _DocumentType; }
        }

        /// <summary>
        /// 单据类型
        /// </summary>
        public EDocumentType DocumentType
        {
            // The type is kept as the int in _NewDocumentType. Enum.ToObject turns any stored int
            // back into an EDocumentType, including one with no named member.
            get { return (EDocumentType)Enum.ToObject(typeof(EDocumentType), _NewDocumentType); }
            set { _NewDocumentType = (int)value; }
        }

        private EDocumentType _DocumentType;
        private int _NewDocumentType;

        /// <summary>
        /// 关联单据ID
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
        /// 输入人
        /// </summary>
        /// <remarks>
        /// 根据GUID查询客户、供应商或其他
        /// </remarks>
        public ICustomer TheCustomer
        {
            get { return _TheCustomer; }
            set
            {
                _TheCustomer = value;
                 // Records the concrete class of the customer because the row keeps only the
                 // customer's ID. Assigning null clears the name, and Load then skips the lookup.
                 if(value!=null) _CustomerClassType = value.GetType().FullName;else _CustomerClassType=string.Empty;
            }
        }
        /// <summary>
        /// 工程款
        /// </summary>
        public decimal ProjMoney
        {
            get { return _ProjMoney; }
            set { _ProjMoney = value; }
        }
        /// <summary>
        /// 货款
        /// </summary>
        public decimal GoodsMoney
        {
            get { return _GoodsMoney; }
            set { _GoodsMoney = value; }
        }
        /// <summary>
        /// 其他费用
        /// </summary>
        public decimal OtherMoney
        {
            get { return _OtherMoney; }
            set { _OtherMoney = value; }
        }
        /// <summary>
        /// 执行缴款
        /// </summary>
        public decimal PayMoney
        {
            get { return _PayMoney; }
            set { _PayMoney = value; }
        }
        /// <summary>
        /// 预付款
        /// </summary>
        public decimal PrefeMoney
        {
            get { return _PrefeMoney; }
            set { _PrefeMoney = value; }
        }
        /// <summary>
        /// 录入人
        /// </summary>
        public string EnterGUID
        {
            get { return _EnterGUID; }
            set { _EnterGUID = value; }
        }
        /// <summary>
        /// 录入人
        /// </summary>
        public string EnterName
        {
            get { return _EnterName; }
            set { _EnterName = value; }
        }
        /// <summary>
        ///  全局唯一 ID
        /// </summary>
        public string GUID
        {
            get { return _GUID; }
            set
            {
                _GUID = value;
            }
        }

        private string _GUID = Guid.NewGuid().ToString();
        /// <summary>
        /// 最后操作时间
        /// 根据此属性新旧对象，新的对象将覆盖旧的对象
        /// </summary>
        public long LastTicks
        {
            get { return _LastTicks; }
            set
            {
                _LastTicks = value;
            }
        }

        private long _LastTicks = DateTime.Now.Ticks;

        private string _WorkId;
        private DateTime _CreatTime;
        private ICustomer _TheCustomer;
        private decimal _ProjMoney;
        private decimal _GoodsMoney;
        private decimal _OtherMoney;
        private decimal _PayMoney;
        private decimal _PrefeMoney;
        private string _EnterGUID;
        private string _EnterName;
        /// <summary>
        /// 计算合计应缴
        /// </summary>
        public decimal TotalMoney
        {
            get
            {
                // Example: ProjMoney 100, GoodsMoney 50 and OtherMoney 10 give 160.
                return _ProjMoney + _GoodsMoney + this._OtherMoney;
            }
        }
        /// <summary>
        /// 未缴金额
        /// </summary>
        public decimal NotPayMoney
        {
            get
            {
                // With 160 owed, PayMoney 120 plus PrefeMoney 20 leaves 20 unpaid. Paying 170 in
                // total gives -10, since nothing clamps the result.
                return this.TotalMoney - (this._PayMoney + this._PrefeMoney);
            }
        }

        /// <summary>
        /// 复制到另一个数据库中
        /// </summary>
        /// <param name="destination"></param>
        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null) return null;
            // Looks up an existing copy by _GUID; a hit is returned untouched and nothing is
            // saved.
            var cache = destination.Query<PaymentEntry>("_GUID", Util.GetString(GUID));
            if (cache == null)
            {
                // The customer is replicated first so the saved entry refers to the destination's
                // copy. This reassigns TheCustomer on this same object, which also refreshes
                // _CustomerClassType, and leaves it null if the result is not an ICustomer.
                if(TheCustomer!=null) TheCustomer = TheCustomer.Replication(destination) as ICustomer;
                cache = this;
                destination.Save(cache);
            }
            return cache;
        }

        private int _id = 0;

        public int ID
        {
            get { return _id; }
        }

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
            // Fourteen columns named after the private fields, paired by position with the values
            // array. The customer goes in as its ID (0 when there is none) next to
            // _CustomerClassType, and the returned value becomes _id.
            _id = DataContion.ExecuteInsertSQL(
                this.GetType().Name,
                new string[] {
					"_NewDocumentType",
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
					"_LastTicks"                 
                },
                new object[] {
					_NewDocumentType,
					Util.GetString( _WorkId),
					DataContion.GetSQLDateTime(_CreatTime),
					Util.GetString(this._CustomerClassType),
					_TheCustomer==null?0:_TheCustomer.ID,
					_ProjMoney,
					_GoodsMoney,
					_OtherMoney,
					_PayMoney,
					_PrefeMoney,
					Util.GetString( _EnterGUID),
					Util.GetString( _EnterName),
                    Util.GetString( this._GUID),
                    _LastTicks
                });
        }

        public void Update(IRelationHelper DataContion)
        {
            // Same columns as Insert except _GUID, so the stored GUID stays as first inserted; the
            // row is matched on id.
            DataContion.ExecuteUpdateSQL(this.GetType().Name, new string[] {
					"_NewDocumentType",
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
					"_LastTicks"  
                },
            new object[] {
					_NewDocumentType,
					Util.GetString( _WorkId),
					DataContion.GetSQLDateTime(_CreatTime),
					Util.GetString(this._CustomerClassType),
					_TheCustomer==null?0:_TheCustomer.ID,
					_ProjMoney,
					_GoodsMoney,
					_OtherMoney,
					_PayMoney,
					_PrefeMoney,
					Util.GetString( _EnterGUID),
					Util.GetString( _EnterName),
                    _LastTicks
                },
            new string[] { "id" },
            new object[] { ID }
            );
        }
        /// <summary>
        /// Empty until a customer is assigned, so an entry never given a customer carries an empty
        /// type name, which Load reads as no customer.
        /// </summary>
        private string _CustomerClassType= string.Empty;

        public void Delete(IRelationHelper DataContion)
        {
            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" },
            new object[] { ID });
        }

        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;
            _id = Util.GetInt(row["id"]);
            _NewDocumentType = Util.GetInt(row["_NewDocumentType"]);
            _WorkId = Util.GetString(row["_WorkId"]);
            _CreatTime = Util.GetDateTime(row["_CreatTime"]);
            _CustomerClassType = Util.GetString(row["_CustomerClassType"]);
            // An empty type name skips the customer lookup entirely.
            if (!string.IsNullOrEmpty(_CustomerClassType))
            {
                // Looks the type up without throwing and ignoring case. The stored name is a
                // FullName without an assembly, so Type.GetType finds it only in the calling
                // assembly or the core library, and otherwise returns null and no customer is
                // loaded.
                Type ctype = Type.GetType(_CustomerClassType, false, true);
                if (ctype != null)
                    _TheCustomer = DatabaseManager.dbManager.GetDbcontainer.Query(ctype, "id", Util.GetInt(row["_TheCustomer"])) as ICustomer;
            }
            _ProjMoney = Util.GetDecimal(row["_ProjMoney"]);
            _GoodsMoney = Util.GetDecimal(row["_GoodsMoney"]);
            _OtherMoney = Util.GetDecimal(row["_OtherMoney"]);
            _PayMoney = Util.GetDecimal(row["_PayMoney"]);
            _PrefeMoney = Util.GetDecimal(row["_PrefeMoney"]);
            _EnterGUID = Util.GetString(row["_EnterGUID"]);
            _EnterName = Util.GetString(row["_EnterName"]);
            this._GUID = Util.GetString(row["_GUID"]);
            _LastTicks = Util.GetLong(row["_LastTicks"]);

        }
    }
}

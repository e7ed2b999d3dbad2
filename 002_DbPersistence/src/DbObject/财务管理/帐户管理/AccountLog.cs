/*
 * Records one account transaction: the account, the document type, the amount, whether it adds or
 * subtracts, the related work id, the memo, the sub-shop and the operator. The record can live in
 * two stores. Replication copies it into an object database, matched by GUID. The
 * IRelationDataBase members save it as a relational row in a table named after the class. Save
 * picks Insert when ID is 0 or less and Update otherwise; only Insert and Load assign ID.
 * Reference and enum fields are flattened for the table: the account becomes its ID, the document
 * type becomes an int, and strings pass through Util.GetString.
 */
namespace DbPersistence.DbObject.财务管理.帐户管理
{
using System.Data;
using System;
    public class AccountLog:IReplication,IRelationDataBase
    {
        /// <summary>
        /// Every new instance gets a fresh GUID. Replication uses it to find an existing copy in a
        /// destination database, and Update never rewrites it.
        /// </summary>
        private string _GUID = System.Guid.NewGuid().ToString();
        /// <summary>
        /// Starts as the creation time in ticks. Insert and Update store it as it stands and do not
        /// refresh it.
        /// </summary>
        private long _LastTicks = DateTime.Now.Ticks;
        /// <summary>
        /// Saved as the account's ID, with 0 when null. Load restores it as an Account from the
        /// shared object container.
        /// </summary>
        private IAccount _OwnAccount;
        private string _OwnAccountName;
        private EDocumentType _docType;
        private DateTime _CreatTime;
        private decimal _Money;
        private bool _IsAdd;
        private string _WorkId;
        private string _Memo;
        /// <summary>
        /// These start as empty strings, so a sub-shop that was never set still saves as an empty
        /// value.
        /// </summary>
        private string _EnterGUID =string.Empty;
        private string _EnterName =string.Empty;
        private string _OptPerson;

        /// <summary>
        /// 记录的全局唯一码
        /// </summary>
        public string GUID
        {
            get { return this._GUID; }
            set { this._GUID = value; }
        }

        /// <summary>
        /// 最后修改的时间戳记
        /// </summary>
        public long LastTicks
        {
            get { return _LastTicks; }
            set { _LastTicks = value; }
        }
        /// <summary>
        /// 发生交易的所属帐户;
        /// </summary>
        public IAccount OwnAccount
        {
            get { return _OwnAccount; }
            set { _OwnAccount = value; }
        }
        /// <summary>
        /// 所属帐户名称
        /// </summary>
        public string OwnAccountName
        {
            get { return _OwnAccountName; }
            set { _OwnAccountName = value; }
        }
        /// <summary>
        /// 单据类型;
        /// </summary>
        public EDocumentType DocType
        {
            get { return _docType; }
            set { _docType = value; }
        }
        /// <summary>
        /// 交易时间;
        /// </summary>
        public DateTime CreatTime
        {
            get { return _CreatTime; }
            set { _CreatTime = value; }
        }
        /// <summary>
        /// 交易金额;
        /// </summary>
        public decimal Money
        {
            get { return _Money; }
            set { _Money = value; }
        }
        /// <summary>
        /// 交易方向，真为增加，假为减少;
        /// </summary>
        public bool IsAdd
        {
            get { return _IsAdd; }
            set { _IsAdd = value; }
        }
        /// <summary>
        /// 对应交易单据;
        /// </summary>
        public string WorkId
        {
            get { return _WorkId; }
            set { _WorkId = value; }
        }
        /// <summary>
        /// 备注;
        /// </summary>
        public string Memo
        {
            get { return _Memo; }
            set { _Memo = value; }
        }
        /// <summary>
        /// 子店铺GUID
        /// </summary>
        public string EnterGUID
        {
            get { return _EnterGUID; }
            set { _EnterGUID = value; }
        }
        /// <summary>
        /// 子店铺名称
        /// </summary>
        public string EnterName
        {
            get { return _EnterName; }
            set { _EnterName = value; }
        }
        /// <summary>
        /// 操作员;
        /// </summary>
        public string OptPerson
        {
            get { return _OptPerson; }
            set { _OptPerson = value; }
        }


        #region IReplication 成员

        /// <summary>
        /// Returns the copy of this log that lives in the destination, or null when there is no
        /// destination. An existing copy with the same GUID is returned untouched, and nothing on
        /// it is updated from this object.
        /// </summary>
        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null) return null;
            AccountLog curObj = destination.Query<AccountLog>("_GUID", Util.GetString(GUID));
            if (curObj == null)
            {
                // The account is replicated first and then reassigned on this object, so the saved
                // log points at the destination's account and not at the source's.
                if (OwnAccount != null)
                    OwnAccount = OwnAccount.Replication(destination) as IAccount;
                // This very instance, not a clone, is saved into the destination and returned.
                curObj = this;
                destination.Save(curObj);
            }
            return curObj;
        }

        #endregion

        #region IRelationDataBase 成员
        /// <summary>
        /// Relational row id, 0 until Insert or Load sets it.
        /// </summary>
        int _id = 0;
        public int ID
        {
            get { return _id; }
        }

        /// <summary>
        /// An ID of 0 or less means no row exists yet, and Save then inserts.
        /// </summary>
        public bool IsNew
        {
            get { return ID <= 0; }
        }

        public void Save(IRelationHelper DataContion)
        {
            if (IsNew) { Insert(DataContion); }
            else { Update(DataContion); }
        }

        /// <summary>
        /// Unlike the payment settlement entry, Insert runs with no precondition and always takes
        /// the id returned by ExecuteInsertSQL.
        /// </summary>
        public void Insert(IRelationHelper DataContion)
        {
            // Names and values are matched by position. The enum is stored as its int value, and
            // the time goes through GetSQLDateTime so the helper can format it for its database.
            _id = DataContion.ExecuteInsertSQL(this.GetType().Name, new string[] { "_GUID",
                "_LastTicks","_OwnAccount",
"_OwnAccountName",
"_docType",
"_CreatTime",
"_Money",
"_IsAdd",
"_WorkId",
"_Memo",
   "_EnterGUID", 
               "_EnterName",
               "_OptPerson"
            }, new object[] {     Util.GetString(this._GUID),
 _LastTicks,
_OwnAccount==null?0:_OwnAccount.ID ,
 Util.GetString(_OwnAccountName) ,
(int) _docType ,
DataContion.GetSQLDateTime(_CreatTime) ,
_Money,
_IsAdd,
 Util.GetString(_WorkId) ,
 Util.GetString(_Memo) ,
 Util.GetString(_EnterGUID ),
 Util.GetString( _EnterName ),
Util.GetString( _OptPerson   )
            });
        }

        /// <summary>
        /// Rewrites every column except _GUID on the row whose id equals ID. The GUID stays fixed
        /// once the row exists.
        /// </summary>
        public void Update(IRelationHelper DataContion)
        {
            DataContion.ExecuteUpdateSQL(this.GetType().Name,
 new string[] {
 "_LastTicks",
"_OwnAccount",
"_OwnAccountName",
"_docType",
"_CreatTime",
"_Money",
"_IsAdd",
"_WorkId",
"_Memo",
   "_EnterGUID", 
               "_EnterName",
               "_OptPerson"
 }, new object[] {
 _LastTicks,
_OwnAccount==null?0:_OwnAccount.ID ,
 Util.GetString(_OwnAccountName) ,
(int) _docType ,
DataContion.GetSQLDateTime(_CreatTime) ,
_Money,
_IsAdd,
 Util.GetString(_WorkId) ,
 Util.GetString(_Memo) ,
 Util.GetString(_EnterGUID ),
 Util.GetString( _EnterName ),
Util.GetString( _OptPerson   )
 },
 new string[] { "id" },
 new object[] { ID });
        }

        public void Delete(IRelationHelper DataContion)
        {
            DataContion.ExecuteDeleteSQL(this.GetType().Name,
                new string[] { "id" }, new object[] { ID });
        }

        /// <summary>
        /// Reads each field from the column of the same name; a null row leaves the object
        /// unchanged.
        /// </summary>
        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;
            _id = Util.GetInt(row["id"]);
            this._GUID = Util.GetString(row["_GUID"]);
            _LastTicks = Util.GetLong(row["_LastTicks"]);
            // The account is always rebuilt as the concrete Account type, whatever IAccount
            // implementation was saved.
            _OwnAccount = DatabaseManager.dbManager.GetDbcontainer.Query<Account>("id",Util.GetInt(row["_OwnAccount"]));
            _OwnAccountName = Util.GetString(row["_OwnAccountName"]);
            // The stored int is cast back to EDocumentType. An int with no matching member still
            // casts, and yields an unnamed enum value.
            _docType = (EDocumentType)Util.GetInt( row["_docType"]);
            _CreatTime = Util.GetDateTime(row["_CreatTime"]);
            _Money = Util.GetDecimal(row["_Money"]);
            _IsAdd =Util.GetBoolean(row["_IsAdd"]);
            _WorkId = Util.GetString(row["_WorkId"]);
            _Memo = Util.GetString(row["_Memo"]);
            _EnterGUID = Util.GetString(row["_EnterGUID"]);
            _EnterName = Util.GetString(row["_EnterName"]);
            _OptPerson = Util.GetString(row["_OptPerson"]);
        }

        #endregion
    }
}

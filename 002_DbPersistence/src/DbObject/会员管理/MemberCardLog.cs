/*
 * A member card log entry kept in two stores. One is an object database, reached through
 * Replication and the card and account lookups on DatabaseManager.dbManager's container. The other
 * is a relational table named after the class, written by Save, Insert, Update and Delete and read
 * back by Load through IRelationHelper. The card link is held as an ID and a GUID beside a cached
 * MemberCard object, and the OwnMemberCard setter keeps the three in step. The relational ID is 0
 * until Insert or Load sets it, and IsNew and therefore Save depend on it.
 */
using System;
using System.Text;
using Db4objects.Db4o;
using DbPersistence;

namespace DbPersistence.DbObject.会员管理
{
    public class MemberCardLog:IReplication,IDocument,IRelationDataBase
    {
        /// <summary>
        /// Each new instance gets a fresh GUID and the current ticks; Load overwrites both with the
        /// stored values.
        /// </summary>
        private string _GUID = Guid.NewGuid().ToString();
        private long _LastTicks = DateTime.Now.Ticks;
        private string _OwnCompanyGUID = string.Empty;
        /// <summary>
        /// Zero until Insert stores the generated key or Load reads the id column; no other code
        /// shown sets it.
        /// </summary>
        private int _id = 0;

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

        int _OwnMemberCardID;
        public int OwnMemberCardID { get => _OwnMemberCardID; set => _OwnMemberCardID = value; }

        public MemberCard OwnMemberCard
        {
            get
            {
                // The card is fetched only when nothing is cached and the ID is non-zero; the
                // result is cached, so later reads do not query again.
                if (_OwnMemberCard == null && OwnMemberCardID != 0)
                    _OwnMemberCard = DatabaseManager.dbManager.GetDbcontainer.Query<MemberCard>("id", OwnMemberCardID);
                return _OwnMemberCard;
            }
            set
            {
                _OwnMemberCard = value;
                // Assigning a card copies its ID and GUID, and assigning null resets them to 0 and
                // an empty string, so the stored link always follows the cached object.
                if (value != null)
                {
                    OwnMemberCardID = value.ID;
                    _OwnMemberCardGuid = value.GUID;
                }
                else
                {
                    OwnMemberCardID = 0;
                    _OwnMemberCardGuid = string.Empty;
                }
            }
        }
        private MemberCard _OwnMemberCard;
        private string _OwnMemberCardGuid;

        public string OwnMemberCardGuid
        {
            get { return _OwnMemberCardGuid; }
            set { _OwnMemberCardGuid = value; }
        }

        /// <summary>
        /// 会员卡号
        /// </summary>
        public string MemberCardNumber
        {
            get { return _MemberCardNumber; }
            set { _MemberCardNumber = value; }
        }
        private string _MemberCardNumber;

        private EDocumentType _docType;//单据类型  
        private int _newDocType;
        public EDocumentType OldDocType
        {
            get { return _docType; }
        }
        public EDocumentType DocType
        {
            // The type is stored as an int and converted back with Enum.ToObject, which does not
            // check the value, so a stored 7 comes back as (EDocumentType)7 even when no member
            // has that value.
            get { return (EDocumentType)Enum.ToObject(typeof(EDocumentType), _newDocType); }
            set { _newDocType = (int)value; }
        }
        private int _SettletType;
        public EPaySettleType SettleType
        {
            // Stored and converted the same way as DocType.
            get { return (EPaySettleType)Enum.ToObject(typeof(EPaySettleType), _SettletType); }
            set { _SettletType =(int)value; }
        }

        /// <summary>
        /// 预存款费用
        /// </summary>
        public decimal AdvanceMoney
        {
            get { return _AdvanceMoney; }
            set { _AdvanceMoney = value; }
        }
        private decimal _AdvanceMoney;

        /// <summary>
        /// 购卡时间
        /// </summary>
        public DateTime CreatTime
        {
            get { return _CreatTime; }
            set { _CreatTime = value; }
        }
        private DateTime _CreatTime;

        public decimal Money
        {
            // Derived, not stored: Preference times Number, so a Preference of 12.50 and a Number
            // of 3 give 37.50. Price and Rate play no part, and a NaN or infinite Number makes the
            // decimal cast throw OverflowException.
            get { return _Preference * (decimal)_Number; }
        }

        /// <summary>
        /// 增加
        /// </summary>
        public bool IsAdd
        {
            get { return _IsAdd; }
            set { _IsAdd = value; }
        }
        private bool _IsAdd;

        /// <summary>
        /// 操作员编号
        /// </summary>
        public string WorkId
        {
            get { return _WorkId; }
            set { _WorkId = value; }
        }
        private string _WorkId;

        /// <summary>
        /// 项目GUID
        /// </summary>
        public string ProjGUID
        {
            get { return _ProjGUID; }
            set { _ProjGUID = value; }
        }
        private string _ProjGUID;

        /// <summary>
        /// 项目名称
        /// </summary>
        public string ProjName
        {
            get { return _ProjName; }
            set { _ProjName = value; }
        }
        private string _ProjName;

        /// <summary>
        /// 项目价格，项目的原始售价
        /// </summary>
        public decimal Price
        {
            get { return _Price; }
            set { _Price = value; }
        }
        private decimal _Price;

        /// <summary>
        /// 数量
        /// </summary>
        public float Number
        {
            get { return _Number; }
            set { _Number = value; }
        }
        private float _Number;
        public float Rate
        {
            get { return _Rate; }
            set { _Rate = value; }
        }
        private float _Rate;

        /// <summary>
        /// 优惠价
        /// </summary>
        public decimal Preference
        {
            get { return _Preference; }
            set { _Preference = value; }
        }
        private decimal _Preference;

        /// <summary>
        /// 备注
        /// </summary>

        public string Memo
        {
            get { return _Memo; }
            set { _Memo = value; }
        }
        private string _Memo;

        public string CusterName
        {
            get { return _CusterName; }
            set { _CusterName = value; }
        }
        private string _CusterName;

        public string OwnConpanyGUID
        {
            get { return _OwnCompanyGUID; }
            set { _OwnCompanyGUID = value; }
        }

        public string OwnCompany
        {
            get { return _OwnCompany; }
            set { _OwnCompany = value; }
        }
        private string _OwnCompany;

        public DbPersistence.DbObject.财务管理.IAccount SetAccount
        {
            get { return _settAccount; }
            set { _settAccount = value; }
        }
        private DbPersistence.DbObject.财务管理.IAccount _settAccount;

        public EDocumentStat Stat
        {
            // Always reports 新开单, whatever the entry holds.
            get { return EDocumentStat.新开单; }
        }

        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null)
                return null;
            // An existing copy in the destination is found by GUID. When one exists, it is
            // returned as is and nothing is saved.
            MemberCardLog repl = destination.Query<MemberCardLog>("_GUID", Util.GetString(GUID));
            if (repl == null)
            {
                // The card and account are replicated first so that the saved entry refers to the
                // destination's objects. If a result is not of the expected type, `as` yields
                // null, and for the card the setter then clears the ID and GUID.
                if (OwnMemberCard != null)
                    OwnMemberCard = OwnMemberCard.Replication(destination) as MemberCard;
                if (SetAccount != null)
                    SetAccount = SetAccount.Replication(destination) as DbPersistence.DbObject.财务管理.IAccount;
                // This instance itself, not a copy, is saved into the destination and returned.
                repl = this;
                destination.Save(repl);
            }
            return repl;

        }

        #region Realation
        public int ID { get { return _id; } }
        /// <summary>
        /// Any ID of 0 or below counts as not yet inserted.
        /// </summary>
        public bool IsNew { get { return ID <= 0; } }

        public void Save(IRelationHelper DataContion)
        {
            // Save picks INSERT or UPDATE by IsNew, so Save on a fresh entry stores the returned
            // key and a second Save updates that row.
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
            // Column names and values are paired by position, so both arrays must keep the same
            // order and length. The card and account are written as their IDs, with the account as
            // 0 when none is set. Strings pass through Util.GetString and the date through
            // GetSQLDateTime.
            _id = DataContion.ExecuteInsertSQL(GetType().Name, new string[]
            {"_GUID","_LastTicks","_OwnMemberCard","_OwnMemberCardGuid","_MemberCardNumber","_newDocType","_SettletType",
                    "_AdvanceMoney","_CreatTime","_IsAdd","_WorkId","_ProjGUID","_ProjName","_Price","_Number","_Rate","_Preference","_Memo","_CusterName",
                        "_OwnCompanyGUID","_OwnCompany","_settAccount"},
                new object[]{Util.GetString(GUID),_LastTicks,OwnMemberCardID,Util.GetString(_OwnMemberCardGuid),Util.GetString(_MemberCardNumber),_newDocType,
                    _SettletType,_AdvanceMoney,DataContion.GetSQLDateTime(_CreatTime),_IsAdd,Util.GetString(_WorkId),Util.GetString(_ProjGUID),
                    Util.GetString(_ProjName),_Price,_Number,_Rate,_Preference,Util.GetString(_Memo),Util.GetString(_CusterName),Util.GetString(_OwnCompanyGUID),Util.GetString(_OwnCompany),
                    _settAccount == null ? 0 : _settAccount.ID});
        }

        public void Update(IRelationHelper DataContion)
        {
            // The same columns as Insert except _GUID, so the GUID is never changed once inserted;
            // the row is matched on id.
            DataContion.ExecuteUpdateSQL(GetType().Name,
                new string[]
            {"_LastTicks","_OwnMemberCard","_OwnMemberCardGuid","_MemberCardNumber","_newDocType","_SettletType",
                    "_AdvanceMoney","_CreatTime","_IsAdd","_WorkId","_ProjGUID","_ProjName","_Price","_Number","_Rate","_Preference","_Memo","_CusterName",
                        "_OwnCompanyGUID","_OwnCompany","_settAccount"},
                new object[]{_LastTicks,OwnMemberCardID,Util.GetString(_OwnMemberCardGuid),Util.GetString(_MemberCardNumber),_newDocType,
                    _SettletType , _AdvanceMoney,DataContion.GetSQLDateTime(_CreatTime),_IsAdd,Util.GetString(_WorkId),Util.GetString(_ProjGUID),
                    Util.GetString(_ProjName),_Price,_Number,_Rate,_Preference,Util.GetString(_Memo),Util.GetString(_CusterName),
                    Util.GetString(_OwnCompanyGUID),Util.GetString(_OwnCompany),_settAccount == null ? 0 : _settAccount.ID},
                new string[] { "id" }, new object[] { ID });
        }

        public void Delete(IRelationHelper DataContion)
        {
            // The row is matched on id, and _id keeps its value afterwards.
            DataContion.ExecuteDeleteSQL(GetType().Name, new string[] { "id" }, new object[] { ID });
        }

        public void Load(System.Data.DataRow row, IRelationHelper DataContion)
        {
            // A null row leaves every field unchanged.
            if (row == null)
                return;
            _id = Util.GetInt(row["id"]);
            _GUID = Util.GetString(row["_GUID"]);
            _LastTicks = Util.GetLong(row["_LastTicks"]);
            // Only the ID is set here, so when no card object is cached yet, the card is fetched
            // on the first read of OwnMemberCard.
            OwnMemberCardID = Util.GetInt(row["_OwnMemberCard"]);
            _OwnMemberCardGuid = Util.GetString(row["_OwnMemberCardGuid"]);
            _MemberCardNumber = Util.GetString(row["_MemberCardNumber"]);
            // Read back as a raw int; DocType converts it on access.
            _newDocType = Util.GetInt(row["_newDocType"]);
            _SettletType = Util.GetInt(row["_SettletType"]);
            _AdvanceMoney = Util.GetDecimal(row["_AdvanceMoney"]);
            _CreatTime = Util.GetDateTime(row["_CreatTime"]);
            _IsAdd = Util.GetBoolean(row["_IsAdd"]);
            _WorkId = Util.GetString(row["_WorkId"]);
            _ProjGUID = Util.GetString(row["_ProjGUID"]);
            _ProjName = Util.GetString(row["_ProjName"]);
            _Price = Util.GetDecimal(row["_Price"]);
            _Number = Util.GetFloat(row["_Number"]);
            _Rate =Util.GetFloat(row["_Rate"]);
            _Preference = Util.GetDecimal(row["_Preference"]);
            _Memo = Util.GetString(row["_Memo"]);
            _CusterName = Util.GetString(row["_CusterName"]);
            _OwnCompanyGUID = Util.GetString(row["_OwnCompanyGUID"]);
            _OwnCompany = Util.GetString(row["_OwnCompany"]);
            // The account is looked up in the object container by the stored ID, which is 0 when
            // no account was saved; as for the card, an ID of 0 never queries.
            if (Util.GetInt(row["_settAccount"]) != 0)
                _settAccount = DatabaseManager.dbManager.GetDbcontainer.
                    Query<DbPersistence.DbObject.财务管理.Account>("id", Util.GetInt(row["_settAccount"]));
        }
        #endregion

    }
}

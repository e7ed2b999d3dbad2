/*
 * Represents an expense document with a work number, the people involved, two times, a settlement
 * account, an amount and a state, and maps it to a table named after the class. The settlement
 * type and the state are held as plain integers and exposed as enums, and these integers are what
 * gets stored and loaded. Replication looks for an existing copy in a target object database by
 * WorkId; if there is none, it replicates the settlement account and then saves this instance.
 * Save inserts while ID is 0 or negative and updates by id afterwards, and Load reads the same
 * columns back and resolves the account from its stored id.
 */
using System;
using System.Data;
using System.Text;

namespace DbPersistence.DbObject.财务管理.费用支付单
{
    //费用单
    public class CostScript: IDocument, IReplication, IRelationDataBase
    {
        #region IStand Interface
        private string _WorkId;
        private DateTime _CreatTime;
        private string _OptPerson;
        private string _AgentPerson;
        private DateTime _SettleTime;
        private IAccount  _SettleAccount;
        /// <summary>
        /// Integer backing for SettleType, as _NewStat below is for Stat; the SQL methods write
        /// these integers directly, never the enum properties.
        /// </summary>
        private int _NewSettleType;
        private decimal _Money;
        private string _Name;
        private string _Memo;
        private int _NewStat;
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

        public DateTime SettleTime
        {
            get { return _SettleTime; }
            set { _SettleTime = value; }
        }

        public IAccount SettleAccount
        {
            get { return _SettleAccount; }
            set { _SettleAccount = value; }
        }

        public EPaySettleType SettleType
        {
            // Enum.ToObject accepts any integer, so a stored value with no matching EPaySettleType
            // member still comes back as that number cast to the enum instead of failing.
            get { return (EPaySettleType)Enum.ToObject(typeof(EPaySettleType), _NewSettleType); }
            set { _NewSettleType = (int)value; }
        }

        public decimal Money
        {
            get { return _Money; }
            set { _Money = value; }
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public string Memo
        {
            get { return _Memo; }
            set { _Memo = value; }
        }

        public EDocumentStat Stat
        {
            get { return (EDocumentStat)Enum.ToObject(typeof(EDocumentStat), _NewStat); }
            set { _NewStat = (int)value; }
        }

        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null) return null;
            // WorkId is the match key: if the destination already holds a document with this
            // WorkId, that one is returned and this instance is neither changed nor saved. A null
            // destination gives null.
            CostScript findobj = destination.Query<CostScript>("_WorkId", Util.GetString(WorkId));
            if (findobj == null)
            {
                // The account is replicated first and replaced by its copy in the destination, so
                // the saved document refers to an account in that database.
                if (SettleAccount != null) SettleAccount =  SettleAccount.Replication(destination) as IAccount;
                findobj = this;
                destination.Save(findobj);
            }
            return findobj;
        }

        #endregion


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
            // Both times pass through DataContion.GetSQLDateTime before they are written, and a
            // time that was never assigned is still DateTime.MinValue. The account is written as
            // its ID, or 0 when it is null, and the returned id becomes ID, so IsNew turns false.
            this._id = DataContion.ExecuteInsertSQL(GetType().Name,
                new string[]
                {
                   "_WorkId","_CreatTime","_OptPerson","_AgentPerson",
                   "_SettleTime","_SettleAccount","_NewSettleType","_Money","_Name","_Memo","_NewStat"
                },
                new object[]
                {
                Util.GetString (_WorkId),DataContion.GetSQLDateTime(_CreatTime),Util.GetString(_OptPerson),Util.GetString(_AgentPerson),
                DataContion.GetSQLDateTime(_SettleTime), _SettleAccount==null?0:_SettleAccount.ID,
                _NewSettleType,_Money,Util.GetString(_Name),Util.GetString(_Memo),_NewStat
                });
        }

        public void Update(IRelationHelper DataContion)
        {
            // Every column, including _WorkId, is rewritten for the row that matches id.
            DataContion.ExecuteUpdateSQL(GetType().Name,
                new string[]
                {
                   "_WorkId","_CreatTime","_OptPerson","_AgentPerson",
                   "_SettleTime","_SettleAccount","_NewSettleType","_Money","_Name","_Memo","_NewStat"
                },
                 new object[]
                {
                Util.GetString (_WorkId),DataContion.GetSQLDateTime(_CreatTime),Util.GetString(_OptPerson),Util.GetString(_AgentPerson),
                DataContion.GetSQLDateTime(_SettleTime), _SettleAccount==null?0:_SettleAccount.ID,
                _NewSettleType,_Money,Util.GetString(_Name),Util.GetString(_Memo),_NewStat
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
            _WorkId = Util.GetString(row["_WorkId"]);
            _CreatTime = Util.GetDateTime(row["_CreatTime"]);
            _OptPerson = Util.GetString(row["_OptPerson"]);
            _AgentPerson = Util.GetString(row["_AgentPerson"]);
            _SettleTime = Util.GetDateTime(row["_SettleTime"]);
            // The account is looked up as an Account by its stored id in the shared container from
            // DatabaseManager; a document saved without an account holds 0 here.
            _SettleAccount = DatabaseManager.dbManager.GetDbcontainer.Query<Account>("id", Util.GetInt(row["_SettleAccount"]));
            _NewSettleType = Util.GetInt(row["_NewSettleType"]);
            _Money = Util.GetDecimal(row["_Money"]);
            _Name = Util.GetString(row["_Name"]);
            _Memo = Util.GetString(row["_Memo"]);
            _NewStat = Util.GetInt(row["_NewStat"]);
        }

        #endregion
    }
}

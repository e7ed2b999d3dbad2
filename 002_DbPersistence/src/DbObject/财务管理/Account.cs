/*
 * Represents a money account and maps it to a table named after the class. Each new instance gets
 * a fresh GUID and the current tick count. Replication uses that GUID to find an account already
 * present in the destination and saves this one only when none is found. Insert and Update write
 * the twelve account columns by position, and Load reads them back and fills TheAccountMoneyList
 * from the entries whose OwnAccountId equals the account ID. SumMoney and EnterSumMoney read that
 * list in memory and never touch the database.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.Common;
using DbPersistence.DbObject.财务管理.帐户管理;

namespace DbPersistence.DbObject.财务管理
{
    public class Account : IAccount, IReplication, IRelationDataBase
    {
        #region Business Properties and Methods

        private int _id = 0;

        /// <summary>
        /// Generated on construction, so every new account gets its own key. Load overwrites it
        /// with the stored value, which keeps the lookup in Replication matching the saved row.
        /// </summary>
        private string _GUID = Guid.NewGuid().ToString();
        /// <summary>
        /// Identities this instance.
        /// </summary>
        public string GUID
        {
            get { return this._GUID; }
            set { this._GUID = value; }
        }
        /// <summary>
        /// Captures the local time in ticks at construction and is written and read like any other
        /// column; nothing here refreshes it on save.
        /// </summary>
        private long _LastTicks = System.DateTime.Now.Ticks;
        public long LastTicks
        {
            get { return _LastTicks; }
            set { _LastTicks = value; }
        }

        private EAccountType _AccountType;
        /// <summary>
        /// Gets or sets the account type.
        /// </summary>
        /// <value>The account type.</value>
        public EAccountType AccountType
        {
            get { return _AccountType; }
            set { _AccountType = value; }
        }

        private string _Name;
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private string _Blank;
        /// <summary>
        /// Gets or sets the blank.
        /// </summary>
        /// <value>The blank.</value>
        public string Blank
        {
            get { return _Blank; }
            set { _Blank = value; }
        }

        private string _BlankAdd;
        /// <summary>
        /// Gets or sets the blank add.
        /// </summary>
        /// <value>The blank add.</value>
        public string BlankAdd
        {
            get { return _BlankAdd; }
            set { _BlankAdd = value; }
        }

        private string _AccountNumber;
        /// <summary>
        /// Gets or sets the account number.
        /// </summary>
        /// <value>The account number.</value>
        public string AccountNumber
        {
            get { return _AccountNumber; }
            set { _AccountNumber = value; }
        }

        private string _TFN;
        /// <summary>
        /// Gets or sets the TFN.
        /// </summary>
        /// <value>The TFN.</value>
        public string TFN
        {
            get { return _TFN; }
            set { _TFN = value; }
        }

        private decimal _Money;
        /// <summary>
        /// Gets or sets the money.
        /// </summary>
        /// <value>The money.</value>
        public decimal Money
        {
            get { return _Money; }
            set { _Money = value; }
        }

        private bool _IsBase;
        public bool IsBase
        {
            get
            {
                return _IsBase;
            }
            set
            {
                _IsBase = value;
            }
        }

        private string _Memo;
        /// <summary>
        /// Gets or sets the memo.
        /// </summary>
        /// <value>The memo.</value>
        public string Memo
        {
            get { return _Memo; }
            set { _Memo = value; }
        }

        private EAccountStat _Stat;
        public EAccountStat OldStat
        {
            get { return _Stat; }
        }

        /// <summary>
        /// The state is stored as an int in the _NewStat column and converted with Enum.ToObject,
        /// so a stored number outside the enum still reads back as that number.
        /// </summary>
        private int _NewStat;
        public EAccountStat Stat
        {
            get { return (EAccountStat)Enum.ToObject(typeof(EAccountStat), _NewStat); }
            set { _NewStat = (int)value; }
        }

        
        /// <summary>
        /// Only Load fills this list from the database. Insert, Update and Delete write or remove
        /// the account row alone, not these entries.
        /// </summary>
        private List<AccountMoneyEntry> _theAccountMoneyList = new List<AccountMoneyEntry>();
        /// <summary>
        /// Gets or sets the account money list.
        /// </summary>
        /// <value>The account money list.</value>
        public List<AccountMoneyEntry> TheAccountMoneyList
        {
            get { return _theAccountMoneyList; }
            set { _theAccountMoneyList = value; }
        }

        /// <summary>
        /// Gets the sum money.
        /// </summary>
        /// <value>The sum money.</value>
        public decimal SumMoney
        { 
            get{
                // Starts from the account's own Money and adds every entry's Money: an account of
                // 100 with entries of 20 and -5 gives 115. A null list yields just Money.
                decimal ret = this.Money;
                if (this.TheAccountMoneyList != null)
                {
                    foreach (AccountMoneyEntry ace in this.TheAccountMoneyList)
                    { 
                        ret +=ace.Money;
                    }
                }
                return ret;
            }
        }
        /// <summary>
        /// Enters the sum money.
        /// </summary>
        /// <param name="EnterGUID">The enter GUID.</param>
        /// <returns></returns>
        public decimal EnterSumMoney(string EnterGUID)
        {
            // Returns the Money of the first entry whose EnterGuid equals the argument, not a sum,
            // and 0 when none matches or the list is null. object.Equals treats two nulls as
            // equal, so a null argument matches the first entry whose EnterGuid is null.
            decimal ret = 0;
            if (this.TheAccountMoneyList != null)
            {
                foreach (AccountMoneyEntry ace in this.TheAccountMoneyList)
                {
                    if (object.Equals(EnterGUID, ace.EnterGuid))
                    {
                        ret = ace.Money;
                        break;
                    }
                }
            }
            return ret;
        }
        #endregion

        /// <summary>
        /// Replication here is keyed on the GUID. When the destination already has an account with
        /// this GUID, that stored object is returned and this one is neither saved nor changed.
        /// Otherwise this instance itself is saved and returned.
        /// </summary>
        public  IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null) return null;
            Account obj = destination.Query<Account>("_GUID", Util.GetString(GUID));
            if (obj == null)
            {
                obj = this;
                destination.Save(obj);
            }
            return obj;
        }

        #region IRelationDataBase 成员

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
            // Values pair with the names by position. _AccountType is written as its int value,
            // and IsBase goes through the property under a column without the underscore prefix,
            // so Load and this list both depend on that exact name.
            this._id = DataContion.ExecuteInsertSQL(this.GetType().Name, new string[]{ 
                "_GUID",
                "_LastTicks",
                "_AccountType",
                "_Name",
                "_Blank",
                "_BlankAdd",
                "_AccountNumber",
                "_TFN",
                "_Money",
                "IsBase",
                "_Memo",
                "_NewStat"
           },
                new object[]{ 
                Util.GetString(this._GUID),
                _LastTicks,
                (int)_AccountType,
                Util.GetString(_Name),
                Util.GetString(_Blank),
                Util.GetString(_BlankAdd),
                Util.GetString(_AccountNumber),
                Util.GetString(_TFN),
                _Money,
                IsBase,
                Util.GetString(_Memo),
                _NewStat
           });
        }

        public void Update(IRelationHelper DataContion)
        {
            // Rewrites every column, the GUID included, for the row whose id equals ID.
            DataContion.ExecuteUpdateSQL(this.GetType().Name, new string[]{ 
                "_GUID",
                "_LastTicks",
                "_AccountType",
                "_Name",
                "_Blank",
                "_BlankAdd",
                "_AccountNumber",
                "_TFN",
                "_Money",
                "IsBase",
                "_Memo",
                "_NewStat"
           },
                new object[]{ 
                Util.GetString(this._GUID),
                _LastTicks,
                (int)_AccountType,
                Util.GetString(_Name),
                Util.GetString(_Blank),
                Util.GetString(_BlankAdd),
                Util.GetString(_AccountNumber),
                Util.GetString(_TFN),
                _Money,
                IsBase,
                Util.GetString(_Memo),
                _NewStat
           },
                new string[] { "id" }, new object[] { ID });
        }

        public void Delete(IRelationHelper DataContion)
        {
            // Deletes only the account row by id; entries pointing to it through OwnAccountId are
            // not touched here.
            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" }, new object[] { ID });
        }

        public void Load(System.Data.DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;
            this._id = Util.GetInt(row["id"]);
            this._GUID = Util.GetString(row["_GUID"]);
            _LastTicks = Util.GetLong(row["_LastTicks"]);
            // The int is cast straight to EAccountType, so a number with no named member is kept
            // as is rather than rejected.
            _AccountType = (EAccountType)Util.GetInt(row["_AccountType"]);
            _Name = Util.GetString(row["_Name"]);
            _Blank = Util.GetString(row["_Blank"]);
            _BlankAdd = Util.GetString(row["_BlankAdd"]);
            _AccountNumber = Util.GetString(row["_AccountNumber"]);
            _TFN = Util.GetString(row["_TFN"]);
            _Money = Util.GetDecimal(row["_Money"]);
            IsBase = Util.GetBoolean(row["IsBase"]);
            _Memo = Util.GetString(row["_Memo"]);
            _NewStat = Util.GetInt(row["_NewStat"]);
            // Runs after the id is read, because the entries are selected by OwnAccountId equal to
            // that ID; the query result replaces the whole list.
            TheAccountMoneyList = DatabaseManager.dbManager.GetDbcontainer.QueryList<AccountMoneyEntry>("OwnAccountId", this.ID);
        }

        #endregion

    }
}

/*
 * Represents an employee borrowing or expense document. It has a work ID, times, operator,
 * borrowing employee, settlement account, pay type, amount and status. Replication finds an
 * existing copy by work ID; otherwise it replicates the employee and account first and saves this
 * instance. Insert, Update and Load move the fields to and from a relational row. Enums are stored
 * as their integer values and linked objects by their IDs.
 */
using System;
using System.Data;

namespace DbPersistence.DbObject.财务管理.员工借款单
{
    /// <summary>
    /// 借款单
    /// </summary>
    public  class EmployeeBorrow : IDocument
    {
        /// <summary>
        /// 工作ID
        /// </summary>
        private string _WorkId;
        public string WorkId
        {
            get { return _WorkId; }
            set { _WorkId = value; }
        }

        /// <summary>
        /// 创建时间
        /// </summary>
        private DateTime _CreatTime;
        public DateTime CreatTime
        {
            get { return _CreatTime; }
            set { _CreatTime = value; }
        }

        /// <summary>
        /// 借款时间
        /// </summary>
        private DateTime _BorrowTime;
        public DateTime BorrowTime
        {
            get { return _BorrowTime; }
            set { _BorrowTime = value; }
        }


        /// <summary>
        /// 操作人
        /// </summary>
        private string _OptPerson;
        public string OptPerson
        {
            get { return _OptPerson; }
            set { _OptPerson = value; }
        }

        /// <summary>
        /// 借款人
        /// </summary>
        private Employee _BorrwEmployee;
        public Employee BorrwEmployee
        {
            get { return _BorrwEmployee; }
            set { _BorrwEmployee = value; }
        }

        /// <summary>
        /// 结算账户
        /// </summary>
        IAccount _SettleAccount;
        public IAccount SettleAccount
        {
            get { return _SettleAccount; }
            set { _SettleAccount = value; }
        }


        /// <summary>
        /// 支付类型
        /// </summary>
        EPaySettleType _SettleType;
        public EPaySettleType SettleType
        {
            get { return _SettleType; }
            set { _SettleType = value; }
        }

        /// <summary>
        /// 金额
        /// </summary>
        private decimal _Money;
        public decimal Money
        {
            get { return _Money; }
            set { _Money = value; }
        }

        /// <summary>
        /// 借款(支出)是否是借款
        /// </summary>
        private bool _IsBorrow;
        /// <summary>
        /// True marks the document as a borrowing; the stored value is a plain boolean column.
        /// </summary>
        public bool IsBorrow
        {
            get { return _IsBorrow; }
            set { _IsBorrow = value; }
        }

        /// <summary>
        /// 备注
        /// </summary>
        private string _Memo;
        public string Memo
        {
            get { return _Memo; }
            set { _Memo = value; }
        }


        /// <summary>
        /// Document status, persisted as its integer value in "_Stat".
        /// </summary>
        private EDocumentStat _Stat;
        public EDocumentStat Stat
        {
            get { return _Stat; }
            set { _Stat = value; }
        }

        #region IReplication 成员

        public IReplication Replication(IObjectDatabase destination)
        {
            EmployeeBorrow theCopy;
            if (destination == null)
                return null;

            // The work ID is the match key here, so two documents sharing a work ID replicate as
            // one and the second is never saved.
            theCopy = destination.Query<EmployeeBorrow>("_WorkId", Util.GetString(this.WorkId));
            if (theCopy == null)
            {
                // The employee and account are replicated before saving, so the IDs written refer
                // to the destination's records.
                if (BorrwEmployee != null)
                    BorrwEmployee = BorrwEmployee.Replication(destination) as Employee;

                if (SettleAccount != null)
                    SettleAccount = SettleAccount.Replication(destination) as IAccount;

                // This instance itself is saved and returned; no copy is made.
                theCopy = this;
                destination.Save(theCopy);
            }

            return theCopy;
        }

        #endregion


        #region IRelationDataBase 成员

        /// <summary>
        /// Zero until Insert or Load sets it, and IsNew depends on that.
        /// </summary>
        int _id = 0;
        public int ID
        {
            get { return _id; }
        }

        public bool IsNew
        {
            get
            {
                return ID <= 0;
            }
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
            // Column names pair by position with the values. Both enums are cast to int, and a
            // missing employee or account is written as 0. The returned key becomes the ID.
            this._id = DataContion.ExecuteInsertSQL(this.GetType().Name,
                new string[] { "_WorkId", "_CreatTime", "_BorrowTime", "_OptPerson", "_BorrwEmployee", "_SettleAccount", "_SettleType", "_Money", "_IsBorrow", "_Memo", "_Stat" },
                new object[] 
                {
                    Util.GetString(this._WorkId),
                    DataContion.GetSQLDateTime(this._CreatTime),
                    DataContion.GetSQLDateTime(this._BorrowTime),
                    Util.GetString(this._OptPerson),
                    (this._BorrwEmployee==null)?0:this._BorrwEmployee.ID,
                    (this._SettleAccount == null) ? 0 : this._SettleAccount.ID,
                    (int)this._SettleType,
                    this._Money,
                    this._IsBorrow,
                    Util.GetString(this._Memo),
                    (int)this._Stat
                });
        }

        public void Update(IRelationHelper DataContion)
        {
            // Unlike the other record types, the update also rewrites the match key "_WorkId", so
            // changing WorkId changes how later replication finds this document.
            DataContion.ExecuteUpdateSQL(this.GetType().Name,
                 new string[] { "_WorkId", "_CreatTime", "_BorrowTime", "_OptPerson", "_BorrwEmployee", "_SettleAccount", "_SettleType", "_Money", "_IsBorrow", "_Memo", "_Stat" },
                new object[] 
                {
                    Util.GetString(this._WorkId),
                    DataContion.GetSQLDateTime(this._CreatTime),
                    DataContion.GetSQLDateTime(this._BorrowTime),
                    Util.GetString(this._OptPerson),
                    (this._BorrwEmployee==null)?0:this._BorrwEmployee.ID,
                    (this._SettleAccount == null) ? 0 : this._SettleAccount.ID,
                    (int)this._SettleType,
                    this._Money,
                    this._IsBorrow,
                        Util.GetString(this._Memo),
                        (int)this._Stat
                }, new string[] { "id" }, new object[] { this.ID });
        }

        public void Delete(IRelationHelper DataContion)
        {
            // Deletes by ID; the in-memory ID stays as it was.
            DataContion.ExecuteDeleteSQL(this.GetType().Name,
                  new string[] { "id" }, new object[] { this.ID });
        }

        public void Load(DataRow row, IRelationHelper DataContion)
        {
            // A null row leaves the object untouched.
            if (row == null)
                return;

            this._id = Util.GetInt(row["id"]);
            this._WorkId = Util.GetString(row["_WorkId"]);
            this._CreatTime = Util.GetDateTime(row["_CreatTime"]);
            this._BorrowTime = Util.GetDateTime(row["_BorrowTime"]);
            this._OptPerson = Util.GetString(row["_OptPerson"]);
            this._BorrwEmployee = DatabaseManager.dbManager.GetDbcontainer.Query<Employee>("id", Util.GetInt(row["_BorrwEmployee"]));
            // Whatever IAccount was saved, the account is read back as an Account by its stored
            // ID.
            this._SettleAccount = DatabaseManager.dbManager.GetDbcontainer.Query<Account>("id", Util.GetInt(row["_SettleAccount"]));
            // An integer with no matching enum member is still cast without error and kept as an
            // undefined value.
            this._SettleType = (EPaySettleType)Util.GetInt(row["_SettleType"]);
            this._Money = Util.GetDecimal(row["_Money"]);
            this._IsBorrow = Util.GetBoolean(row["_IsBorrow"]);
            this._Memo = Util.GetString(row["_Memo"]);
            this._Stat = (EDocumentStat)Util.GetInt(row["_Stat"]);
        }
        #endregion
    }
}

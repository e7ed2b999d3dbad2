/*
 * Records one operation on an SMS platform account as one row per log entry, with the provider,
 * the operation type, its time, an amount and a memo. The account is stored by its ID and fetched
 * again by that ID on Load. The operation type is stored as its integer value and cast back. Save
 * inserts when ID is not yet positive and updates otherwise. Replication first swaps the account
 * for its copy in the destination and then saves the entry there.
 */
using System;
using System.Text;

using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Data.OleDb;

using Db4objects.Db4o;


namespace DbPersistence.DbObject.短信
{
    /// <summary>
    /// 短信平台账户日志
    /// 
    /// 实现短信平台账户的充值，扣费等操作历史
    /// </summary>
    public class SmsAccountLog:IReplication,IRelationDataBase
    {

        /// <summary>
        /// 短信通道
        /// </summary>
        public string SmsProvider
        {
            get { return _SmsProvider ; }
            set { _SmsProvider  = value; }
        }
        private string _SmsProvider;

        /// <summary>
        /// 账户
        /// </summary>
        public SmsAccount account
        {
            get { return _account; }
            set { _account = value; }
        }
        private SmsAccount _account;

        /// <summary>
        /// 操作类型
        /// </summary>
        public ESmsOptType OptName
        {
            get { return _OptName ; }
            set { _OptName  = value; }
        }
        private ESmsOptType _OptName;

        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime OptTime
        {
            get { return _OptTime ; }
            set { _OptTime = value; }
        }
        private DateTime _OptTime;

        /// <summary>
        /// 金额
        /// </summary>
        public decimal Money
        {
            get { return _Money ; }
            set { _Money  = value; }
        }
        private decimal _Money = 0;

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo
        {
            get { return _Memo ; }
            set { _Memo = value; }
        }
        private string _Memo;

        #region IReplication ...
        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null) return null;

            // Because of the as cast, a replica of another type leaves account null.
            if (account != null) account = account.Replication(destination) as SmsAccount;
 
            destination.Save(this);

            return this;
        }
        #endregion

        #region IRelationDataBase ...
        /// <summary>
        /// 主对象ID
        /// </summary>
        public int ID
        {
            get { return _id; }
        }
        private int _id = 0;

        /// <summary>
        /// 是否是新对象
        /// </summary>
        public bool IsNew
        {
            // ID is set only by Insert and Load, so an entry never saved or loaded has 0 and is
            // inserted on Save.
            get { return ID <= 0; }
        }

        /// <summary>
        /// 保存
        /// </summary>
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
            // Names and values pair by position. A null account is written as 0 and OptName as the
            // enum's integer, so both columns hold plain numbers.
            _id = DataContion.ExecuteInsertSQL(this.GetType().Name,
                                               new string[]{
                                    "SmsProvider",
                                    "account",
                                    "OptName",
                                    "OptTime",
                                    "Money",
                                    "Memo"
                                },
                                                new object[] {
                                   Util.GetString(SmsProvider),
                                   account == null?0: account.ID,
                                   (int)OptName,
                                   DataContion.GetSQLDateTime(OptTime),
                                   Money,
                                   Util.GetString(Memo)
                                }
                                        );
        }
        public void Update(IRelationHelper DataContion)
        {
            // Overwrites every column of the row whose id equals ID with the current values, in
            // the same order as Insert.
            DataContion.ExecuteUpdateSQL(this.GetType().Name, 
            new string[]{
                                    "SmsProvider",
                                    "account",
                                    "OptName",
                                    "OptTime",
                                    "Money",
                                    "Memo"
                                 },
             new object[]{
                                   Util.GetString(SmsProvider),
                                   account == null?0: account.ID,
                                   (int)OptName,
                                   DataContion.GetSQLDateTime(OptTime),
                                   Money,
                                   Util.GetString(Memo)
             },
             new string[]{"id"},
             new object[]{ID });

        }
        public void Delete(IRelationHelper DataContion)
        {
            // Only the log row is removed; the account it refers to is untouched.
            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" }, new object[] { ID });
        }
        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;

            this._id = Util.GetInt(row["id"]);
            SmsProvider  = Util.GetString (row["SmsProvider"]);
            // The account is fetched from the shared DatabaseManager container rather than through
            // DataContion; a row written with no account holds id 0 here.
            account = DatabaseManager.dbManager.GetDbcontainer.Query<SmsAccount>("id", Util.GetInt(row["account"]));
            // The cast restores the enum from the stored integer without checking that it names a
            // defined ESmsOptType member.
            OptName  = (ESmsOptType)Util.GetInt (row["OptName"]);
            OptTime  = Util.GetDateTime (row["OptTime"]);
            // Money is read with Util.GetDecimal, matching the decimal that Insert and Update
            // wrote.
            Money  = Util.GetDecimal (row["Money"]);
            Memo  = Util.GetString (row["Memo"]);
        }
        #endregion
    }
}

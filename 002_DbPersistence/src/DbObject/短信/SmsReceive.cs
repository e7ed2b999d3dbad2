/*
 * Stores one received SMS message as a row: the provider, the receiving account, the mobile
 * number, the text, the receipt time, a read flag and a memo. Save picks Insert or Update from ID.
 * Both write the same seven columns, with the account reduced to its ID, or 0 when there is none.
 * Load re-queries the account by that ID from the shared DatabaseManager container. Replication
 * swaps the account for its replica in the destination before saving the message there.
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
    /// 短信接收类
    /// </summary>
    public class SmsReceive:IReplication,IRelationDataBase
    {
        /// <summary>
        /// 接收的用户
        /// </summary>
        public SmsAccount ReceiveAccount;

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
        /// 接收的手机号
        /// </summary>
        public string Mobile
        {
            get { return _Mobile ; }
            set { _Mobile  = value; }
        }
        private string _Mobile;

        /// <summary>
        /// 接收的短信内容
        /// </summary>
        public string ReceiveContent
        {
            get { return _ReceiveContent ; }
            set { _ReceiveContent = value; }
        }
        private string _ReceiveContent;

        /// <summary>
        /// 接收到短信的时间
        /// </summary>
        public DateTime SendTime
        {
            get { return _SendTime ; }
            set { _SendTime = value; }
        }
        private DateTime _SendTime;

        /// <summary>
        /// 是否已经读取
        /// </summary>
        public bool IsRead
        {
            get { return _IsRead ; }
            set { _IsRead  = value; }
        }
        /// <summary>
        /// A new message starts unread; IsRead is stored as a bool and read back through
        /// Util.GetBoolean.
        /// </summary>
        private bool _IsRead = false;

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

            // Because of the as cast, ReceiveAccount becomes null if the replica is not an
            // SmsAccount.
            if (ReceiveAccount != null) ReceiveAccount = ReceiveAccount.Replication(destination) as SmsAccount;
 
            destination.Save(this);

            // The message itself is returned, not a copy, once the destination has saved it.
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
            // ID is set only by Insert and Load, so a message never saved or loaded has 0 and is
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
            // Seven names and seven values pair by position. SendTime is passed through
            // DataContion.GetSQLDateTime rather than written as a DateTime, and a missing account
            // is written as 0.
            _id = DataContion.ExecuteInsertSQL(this.GetType().Name,
                                               new string[]{
                                    "SmsProvider",
                                    "ReceiveAccount",
                                    "Mobile",
                                    "ReceiveContent",
                                    "SendTime",
                                    "IsRead",
                                    "Memo"
                                },
                                                new object[] {
                                   Util.GetString(SmsProvider),
                                   ReceiveAccount == null?0:ReceiveAccount.ID,
                                   Util.GetString(Mobile),
                                   Util.GetString(ReceiveContent),
                                   DataContion.GetSQLDateTime(SendTime),
                                   IsRead,
                                   Util.GetString(Memo)
                                }
                                        );
        }
        public void Update(IRelationHelper DataContion)
        {
            // Rewrites all seven columns of the row whose id equals ID, so marking a loaded
            // message as read means setting IsRead and calling Save, which updates the whole row.
            DataContion.ExecuteUpdateSQL(this.GetType().Name, 
            new string[]{
                                    "SmsProvider",
                                    "ReceiveAccount",
                                    "Mobile",
                                    "ReceiveContent",
                                    "SendTime",
                                    "IsRead",
                                    "Memo"
                                 },
             new object[]{
                                   Util.GetString(SmsProvider),
                                   ReceiveAccount == null?0:ReceiveAccount.ID,
                                   Util.GetString(Mobile),
                                   Util.GetString(ReceiveContent),
                                   DataContion.GetSQLDateTime(SendTime),
                                   IsRead,
                                   Util.GetString(Memo)
             },
             new string[]{"id"},
             new object[]{ID });

        }
        public void Delete(IRelationHelper DataContion)
        {
            // Removes only the message row; the receiving account stays.
            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" }, new object[] { ID });
        }
        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;

            this._id = Util.GetInt(row["id"]);
            SmsProvider  = Util.GetString (row["SmsProvider"]);
            // The account id read here is the one Insert or Update wrote; 0 means the message was
            // saved without an account.
            ReceiveAccount = DatabaseManager.dbManager.GetDbcontainer.Query<SmsAccount>("id", Util.GetInt(row["ReceiveAccount"]));
            Mobile  = Util.GetString (row["Mobile"]);
            ReceiveContent  = Util.GetString (row["ReceiveContent"]);
            // SendTime is read back through Util.GetDateTime from the value that was written via
            // GetSQLDateTime.
            SendTime  = Util.GetDateTime (row["SendTime"]);
            IsRead  = Util.GetBoolean (row["IsRead"]);
            Memo  = Util.GetString (row["Memo"]);
        }
        #endregion
    }
}

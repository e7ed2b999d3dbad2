/*
 * Records one outgoing SMS send and maps it to a table named after the class: provider, sending
 * account, target numbers, content, count, send time, success flag and memo. Save chooses Insert
 * or Update by ID. Load refills the properties from a DataRow and resolves the account through the
 * global DatabaseManager container. Replication carries the account into another object database
 * before saving the log there. The account is stored only as its ID, with 0 for none.
 */
using System;
using System.Text;
using System.Data;
using DbPersistence;
using DbPersistence.DbObject;


namespace DbPersistence.DbObject.短信
{
    //--------是IReplication接口和IRelationDataBase接口智能生成的代码--------//
    /// <summary>
    /// 发送短信记录
    /// </summary>
    public class SmsSendLog : IReplication, IRelationDataBase
    {
        // FIELD LIST
        // 私有属性
        private string _SmsProvider;
        /// <summary>
        /// 短信提供商
        /// </summary>
        public string SmsProvider
        {
            get { return _SmsProvider; }
            set { _SmsProvider = value; }
        }

        /// <summary>
        /// 发送账号
        /// </summary>
        public SmsAccount SendAccount;

        private string _Mobiles;
        /// <summary>
        /// 发送手机号
        /// </summary>
        public string Mobiles
        {
            get { return _Mobiles; }
            set { _Mobiles = value; }
        }

        private string _SendContent;
        /// <summary>
        /// 发送内容
        /// </summary>
        public string SendContent
        {
            get { return _SendContent; }
            set { _SendContent = value; }
        }

        private int _SendNumber;
        /// <summary>
        /// 发送条数
        /// </summary>
        public int SendNumber
        {
            get { return _SendNumber; }
            set { _SendNumber = value; }
        }


        /// <summary>
        /// Written through DataContion.GetSQLDateTime, so the helper decides the stored date form;
        /// Load reads it back with Util.GetDateTime.
        /// </summary>
        private DateTime _SendTime;
        /// <summary>
        /// 发送时间
        /// </summary>
        public DateTime SendTime
        {
            get { return _SendTime; }
            set { _SendTime = value; }
        }

        private bool _IsSend;
        /// <summary>
        /// 是否发送成功
        /// </summary>
        public bool IsSend
        {
            get { return _IsSend; }
            set { _IsSend = value; }
        }

        private int _CurSelNum;
        /// <summary>
        /// 当前选中号码的个数
        /// </summary>
        public int CurSelNum
        {
            get { return _CurSelNum; }
            set { _CurSelNum = value; }
        }

        private string _Memo;
        /// <summary>
        /// 备注
        /// </summary>
        public string Memo
        {
            get { return _Memo; }
            set { _Memo = value; }
        }

        // END FIELD LIST

        // PROPERTIES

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

            // The account is replicated first, so the ID that Insert writes belongs to the
            // target's account row.
            if (SendAccount != null)
                SendAccount = SendAccount.Replication(destination) as SmsAccount;

            // This class has no GUID and does no lookup, so each call saves this log into the
            // target without checking for an existing copy, then returns the same instance.
            destination.Save(this);
            return this;
        }

        #endregion

        #region IRelationDataBase 实现接口方法区

        /// <summary>
        /// Only Insert and Load assign this; while it stays 0 or less, Save inserts.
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
            // Columns use the property names without an underscore. The nine names and nine values
            // are matched by position, and the returned value becomes ID.
            _id = DataContion.ExecuteInsertSQL(
                // 修改表名成类名
                GetType().Name,

                new string[]
                {
                   // 修改字段列表
                      "SmsProvider", 
                      "SendAccount", 
                      "Mobiles", 
                      "SendContent", 
                      "SendNumber", 
                      "SendTime", 
                      "IsSend", 
                      "CurSelNum", 
                      "Memo", 

                },

                new object[]
                {
                      Util.GetString(SmsProvider), 
                      // 外键链接的ID
                      SendAccount == null ? 0 : SendAccount.ID ,
                      Util.GetString(Mobiles), 
                      Util.GetString(SendContent), 
                      SendNumber, 
                      DataContion.GetSQLDateTime(SendTime), 
                      IsSend, 
                      CurSelNum, 
                      Util.GetString(Memo), 

                }
            );
        }

        /// <summary>
        /// 更新数据到数据库（非数据库使用者，请勿随便调用此方法）
        /// </summary>
        /// <param name="DataContion"></param>
        public void Update(IRelationHelper DataContion)
        {
            // Rewrites all nine columns of the row whose id equals ID; for a log never inserted,
            // that id is 0.
            DataContion.ExecuteUpdateSQL(
                 // 修改表名成类名
                GetType().Name,

                new string[]
                {
                   // 修改字段列表
                      "SmsProvider", 
                      "SendAccount", 
                      "Mobiles", 
                      "SendContent", 
                      "SendNumber", 
                      "SendTime", 
                      "IsSend", 
                      "CurSelNum", 
                      "Memo", 

                },

                new object[]
                {
                      Util.GetString(SmsProvider), 
                      // 外键链接的ID
                      SendAccount == null ? 0 : SendAccount.ID ,
                      Util.GetString(Mobiles), 
                      Util.GetString(SendContent), 
                      SendNumber, 
                      DataContion.GetSQLDateTime(SendTime), 
                      IsSend, 
                      CurSelNum, 
                      Util.GetString(Memo), 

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
            // Deletes by ID only; the linked account row stays.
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

            this.SmsProvider = Util.GetString(row["SmsProvider"]);

            // The account is resolved at once through the global container rather than
            // DataContion, and a stored 0 is still passed to Query.
            this.SendAccount = DatabaseManager.dbManager.GetDbcontainer.Query<SmsAccount>("id", Util.GetInt(row["SendAccount"]));
            this.Mobiles = Util.GetString(row["Mobiles"]);
            this.SendContent = Util.GetString(row["SendContent"]);
            this.SendNumber = Util.GetInt(row["SendNumber"]);
            this.SendTime = Util.GetDateTime(row["SendTime"]);
            this.IsSend = Util.GetBoolean(row["IsSend"]);
            this.CurSelNum = Util.GetInt(row["CurSelNum"]);
            this.Memo = Util.GetString(row["Memo"]);
        }

        #endregion
    }
}

/*
 * Holds one customer alert rule: its type, whether it is active, a comparison, a threshold with
 * its unit, whether and when an SMS is sent, and the DefaultSend string. Save inserts or updates,
 * chosen by IsNew, into a fixed CustomerAlertEntry table. Load restores every column and casts the
 * stored integers back into the enum types. The send time goes through the helper's GetSQLDateTime
 * when written and through Util.GetDateTime when read. Replication saves the instance itself into
 * an object database.
 */
using System;
using System.Text;
using System.Data;
using Db4objects.Db4o;

namespace DbPersistence.DbObject.客户管理.提醒
{
    /// <summary>
    /// 提醒策略
    /// </summary>
    public class CustomerAlertEntry:IReplication, IRelationDataBase
    {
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
                Insert(DataContion);
            else
                Update(DataContion);
        }

        public void Insert(IRelationHelper DataContion)
        {
            // The table name is a literal, unlike the classes that use the runtime type name, so a
            // subclass still writes to this table.
            _id = DataContion.ExecuteInsertSQL("CustomerAlertEntry",
                new string[]{
						   "AlertType",
						   "IsValid",
						   "AlertExpressions",
						   "AlertCondition",
						   "AlertUnit",
						   "IsSendSms",
						   "SendSmsTime",
						   "DefaultSend",
		                   },
                new object[] { 
                        this.AlertType,
                        this.IsValid,
                        this.AlertExpressions,
                        this.AlertCondition,
                        this.AlertUnit,
                        this.IsSendSms,
                        DataContion.GetSQLDateTime(this.SendSmsTime),
                        this.DefaultSend,
		                        }
                );
        }

        public void Update(IRelationHelper DataContion)
        {
            // AlertType is absent from the update columns, so a rule keeps the type it was
            // inserted with; changing it in memory and saving leaves the row's type as it was.
            DataContion.ExecuteUpdateSQL("CustomerAlertEntry",
                new string[]{
						   "IsValid",
						   "AlertExpressions",
						   "AlertCondition",
						   "AlertUnit",
						   "IsSendSms",
						   "SendSmsTime",
						   "DefaultSend",
		                   },
                new object[] { 
                        this.IsValid,
                        this.AlertExpressions,
                        this.AlertCondition,
                        this.AlertUnit,
                        this.IsSendSms,
                        DataContion.GetSQLDateTime(this.SendSmsTime),
                        this.DefaultSend,
		                        },
                new string[] { "id" },
                new object[] { ID }
                );
        }

        public void Delete(IRelationHelper DataContion)
        {
            DataContion.ExecuteDeleteSQL("CustomerAlertEntry",
                new string[] { "id" },
                new object[] { ID }
                );
        }

        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;
            _id = Util.GetInt(row["id"]);
            // Enums are stored as their integer values; a stored number with no matching member
            // still casts without error and yields an unnamed enum value.
            this.AlertType = (ECustomerAlertType)Util.GetInt(row["AlertType"]);
            this.IsValid = Util.GetBoolean(row["IsValid"]);
            this.AlertExpressions = (EExpressions)Util.GetInt(row["AlertExpressions"]);
            this.AlertCondition = Util.GetFloat(row["AlertCondition"]);
            this.AlertUnit = (EUnit)Util.GetInt(row["AlertUnit"]);
            this.IsSendSms = Util.GetBoolean(row["IsSendSms"]);
            this.SendSmsTime = Util.GetDateTime(row["SendSmsTime"]);
            this.DefaultSend = Util.GetString(row["DefaultSend"]);
        }
        /// <summary>
        /// _id starts at 0, so IsNew holds until Insert or Load assigns it. IsInit below is not
        /// among the columns, so these methods neither save nor load it.
        /// </summary>
        int _id = 0;
        
        /// <summary>
        /// 提醒类型
        /// </summary>
        public ECustomerAlertType AlertType { get; set; }
        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsValid { get; set; }

        /// <summary>
        /// 是否满足条件
        /// </summary>
        public EExpressions AlertExpressions { get; set; }
		
        /// <summary>
        /// 条件
        /// </summary>
        public float AlertCondition { get; set; }
		
        /// <summary>
        /// 单位
        /// </summary>
        public EUnit AlertUnit { get; set; }
		
        /// <summary>
        /// 是否发送短信
        /// </summary>
        public bool IsSendSms { get; set; }

        /// <summary>
        /// 发送短信时间 hh:mm
        /// </summary>
        public System.DateTime SendSmsTime { get; set; }
		
        /// <summary>
        /// 缺省发送
        /// </summary>
        public string DefaultSend { get; set; }

        /// <summary>
        /// 是否初始化
        /// </summary>
        public bool IsInit { get; set; }

        /// <param name="destination">要复制的数据库</param>
        /// <returns>复制后本地数据库对象的副本</returns>
        public IReplication Replication(IObjectDatabase destination)
        {
            // A null destination yields null; otherwise this same instance is saved and returned.
            if (destination == null) return null;
            destination.Save(this);
            return this;
        }
    }
}

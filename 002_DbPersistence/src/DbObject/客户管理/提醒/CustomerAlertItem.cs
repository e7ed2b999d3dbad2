/*
 * Stores one customer reminder: its kind, the keys that tie it to a card purchase and a customer,
 * display fields, SMS state and the reminder window. The static lookups build an AND of equality
 * conditions and fetch a single match from the shared container. One variant can hand back an
 * unsaved new item, which a caller fills in and passes to Save, which then inserts it. Save,
 * Insert, Update, Delete and Load map the nineteen stored columns to and from the database, and
 * Replication just saves the item at the destination.
 */
using System;
using System.Data;
using GAS.Object;
using GAS.Object.TIr;

namespace DbPersistence.DbObject.客户管理.提醒
{
	/// <summary>
	/// 客户提醒设置项目
	/// </summary>
	[GasTable("客户数据项目",false)]
	public class CustomerAlertItem:IReplication,IRelationDataBase
	{
        /// <summary>
        /// 提醒类型
        /// </summary>
		public ECustomerAlertType AlertType
		{
			// The enum is kept as an int field so it can be written and read as a plain integer
			// column; casting back never checks the value, so an integer with no named member
			// still comes back as an ECustomerAlertType.
			get
			{
				return (ECustomerAlertType)_AlertType;
			}
			set
			{
				_AlertType = (int) value;
			}
		}

        /// <summary>
        /// 相关的ID
        /// </summary>
        public string AlertObj
		{
			get
			{
				return _AlertObj;
			}
			set 
			{
				_AlertObj = value;
			}
		}

        /// <summary>
        /// 客户购买卡项目关系ID
        /// </summary>
        public string AlertKey
		{
			get
			{
				return _AlertKey;
			}
			set 
			{
				_AlertKey = value;
			}
		}

        /// <summary>
        /// 相关的客户ID
        /// </summary>
        public string AlertKey1
		{
			get
			{
				return _AlertKey1;
			}
			set 
			{
				_AlertKey1 = value;
			}
		}

        /// <summary>
        /// 购买记录卡类型名称
        /// </summary>
        [GasMapping(false)]
		[IRProperty("卡类型名称")]
		public string AlertObjName { get; set; }

        /// <summary>
        /// Although marked GasMapping(false), this and the other display properties are listed as
        /// columns in Insert and Update and read back in Load.
        /// </summary>
        [GasMapping(false)]
		[IRProperty("客户名称")]
		public string Name { get; set; }

        [GasMapping(false)]
        [IRProperty("客户号牌")]
		public string CarNumber { get; set; }

        [GasMapping(false)]
        [IRProperty("客户手机")]
		public string Mobile { get; set; }

        /// <summary>
        /// 提醒条目是否可用
        /// </summary>
        [IRProperty("是否可用")]
		public bool IsValid { get; set; }

        /// <summary>
        /// 短信是否发送
        /// </summary>
        [IRProperty("发送短信?")]
		public bool IsSendSms { get; set; }

        /// <summary>
        /// 发送短信的时间
        /// </summary>
        [IRProperty("发送短信时间")]
		public DateTime SmsSendTime { get; set; }

        /// <summary>
        /// 已经发送短信
        /// </summary>
        [IRProperty("短信发送成功")]
		public bool IsSmsSendStat { get; set; }

        [IRProperty("发送短信内容")]
		public string SendSmsContent { get; set; }

        [IRProperty("日期是否为农历")]
		public bool IsLunar { get; set; }

        /// <summary>
        /// 生成的直接时间
        /// </summary>
        [IRProperty("提醒时间")]
		public DateTime AlterDate { get; set; }

        /// <summary>
        /// 短信发送的起始时间
        /// </summary>
		public DateTime StarAlertTime {
			get{
				return _StarAlertTime;
			}
			// Only the date part is kept: a value of 15:30 on some day is stored as midnight of
			// that day, so the window starts at the beginning of its first day.
			set{
				_StarAlertTime = value.Date;
			}
		}

		/// <summary>
		/// 短信发送截止时间
		/// </summary>
		public DateTime EndAlertTime {
			get{
				return _EndAlertTime;
			}
			// Truncated the same way, so the end bound is midnight at the start of the last day,
			// not the end of it.
			set{
				_EndAlertTime = value.Date;
			}
		}

		/// <summary>
		/// 对于生日等业务，短信需要提前发送,InvDays为提前发送的天数
		/// </summary>
		[IRProperty("提前发送的天数")]
		public int InvDays { get; set; }

        [IRProperty("短信过期时间")]
		public DateTime ExpireTime { get; set; }

        /// <summary>
        /// 获取客户提醒项目
        /// </summary>
        [IRBusinessLogicMethod("获取客户提醒项目")]
		public static CustomerAlertItem GetCustomerAlertItem(string alterObjGuid,ECustomerAlertType alterType)
		{
			// Delegates with isAddNew true, so callers of this overload get a new unsaved item
			// rather than null when no row matches.
			return GetCustomerAlertItem(alterObjGuid,alterType,true);
		}

		/// <summary>
		/// 获取客户提醒项目
		/// </summary>
        [IRBusinessLogicMethod("获取特异客户提醒项目")]
		public static CustomerAlertItem GetCustomerAlertItem(string alterObjGuid,ECustomerAlertType alterType,bool isAddNew)
		{
			// Matches rows whose _AlertObj equals the given guid and whose _AlertType equals the
			// enum's integer; both must hold because the joint type is AND.
			DbConditionCollection dbCons=new DbConditionCollection(typeof(CustomerAlertItem),"*");
			dbCons.ConditionList.Add(new DbCondition("_AlertObj",alterObjGuid,EDbExpressions.等于));
			dbCons.ConditionList.Add(new DbCondition("_AlertType",(int)alterType,EDbExpressions.等于));
			dbCons.JointType=EDbConditionJointType.AND;
			CustomerAlertItem ret=DatabaseManager.dbManager.GetDbcontainer.GetQueryOneResult<CustomerAlertItem>(dbCons);
			// The new item is not saved here: its ID stays 0, so IsNew is true and the caller's
			// Save inserts it. With isAddNew false, a missing row gives null.
			if (ret==null&&isAddNew) {
				ret=new CustomerAlertItem();
				ret.AlertObj=alterObjGuid;
				ret.AlertType=alterType;
			}
			return ret;
		}

		/// <summary>
		/// 需要用到关联键值1
		/// </summary>
        [IRBusinessLogicMethod("获取相关客户提醒项目")]
		public static CustomerAlertItem GetCustomerAlertItem(string alterObjGuid,string alterCustomerGuid,ECustomerAlertType alterType)
		{
			// This overload matches the first argument against _AlertKey and the second against
			// _AlertKey1, not _AlertObj, and never creates an item, so callers must handle null.
			DbConditionCollection dbCons=new DbConditionCollection(typeof(CustomerAlertItem),"*");
			dbCons.ConditionList.Add(new DbCondition("_AlertKey",alterObjGuid,EDbExpressions.等于));
			dbCons.ConditionList.Add(new DbCondition("_AlertKey1",alterCustomerGuid,EDbExpressions.等于));
			dbCons.ConditionList.Add(new DbCondition("_AlertType",(int)alterType,EDbExpressions.等于));
			dbCons.JointType=EDbConditionJointType.AND;
			return DatabaseManager.dbManager.GetDbcontainer.GetQueryOneResult<CustomerAlertItem>(dbCons);
		}

        /// <summary>
        /// 复制
        /// </summary>
        public IReplication Replication(IObjectDatabase destination)
        {
            // Only this row is saved at the destination; the item holds no referenced objects to
            // carry along.
            if (destination == null)
                return null;
            destination.Save(this);
            return this;
        }

        #region 持久化接口

        /// <summary>
		/// ID
		/// </summary>
		public int ID
		{
			get
			{
				return this._id;
			}
		}

		/// <summary>
		/// 是否是新对象
		/// </summary>
		public bool IsNew
		{
			get
			{
				// ID is zero until Insert or Load sets it, so a freshly built item counts as new.
				return this.ID<=0;
			}
		}

		public void Save(IRelationHelper DataContion)
		{
			if (this.IsNew) 
			{
				this.Insert(DataContion);
			} 
			else 
			{
				this.Update(DataContion);
			}
		}

		public void Insert(IRelationHelper DataContion)
		{
			// The table name is written out rather than taken from the runtime type. DateTime
			// values pass through GetSQLDateTime and strings through Util.GetString; the returned
			// id becomes ID so that the next Save updates.
			this._id=DataContion.ExecuteInsertSQL("CustomerAlertItem",new string[]{
																					  "_AlertType",
																					  "_AlertObj",
																					  "_AlertKey",
																					  "_AlertKey1",
																					  "AlertObjName",
																					  "Name",
																					  "CarNumber",
																					  "Mobile",
																					  "IsValid",
																					  "IsSendSms",
																					  "SmsSendTime",
																					  "IsSmsSendStat",
																					  "SendSmsContent",
																					  "IsLunar",
																					  "AlterDate",
																					  "_StarAlertTime",
																					  "_EndAlertTime",
																					  "InvDays",
																					  "ExpireTime"},new object[]{
																													 this._AlertType,
																													 Util.GetString(this._AlertObj),
																													 Util.GetString(this._AlertKey),
																													 Util.GetString(this._AlertKey1),
																													 Util.GetString(this.AlertObjName),
																													 Util.GetString(this.Name),
																													 Util.GetString(this.CarNumber),
																													 Util.GetString(this.Mobile),
																													 this.IsValid,
																													 this.IsSendSms,
																													 DataContion.GetSQLDateTime(this.SmsSendTime),
																													 this.IsSmsSendStat,
																													 Util.GetString(this.SendSmsContent),
																													 this.IsLunar,
																													 DataContion.GetSQLDateTime(this.AlterDate),
																													 DataContion.GetSQLDateTime(this._StarAlertTime),
																													 DataContion.GetSQLDateTime(this._EndAlertTime),
																													 this.InvDays,
																													 DataContion.GetSQLDateTime(this.ExpireTime)});
		}

		public void Update(IRelationHelper DataContion)
		{
			// Must list the same nineteen columns in the same order as Insert; the value array is
			// matched to the name array by position, and the row is matched by id.
			DataContion.ExecuteUpdateSQL("CustomerAlertItem",new string[]{
																			 "_AlertType",
																			 "_AlertObj",
																			 "_AlertKey",
																			 "_AlertKey1",
																			 "AlertObjName",
																			 "Name",
																			 "CarNumber",
																			 "Mobile",
																			 "IsValid",
																			 "IsSendSms",
																			 "SmsSendTime",
																			 "IsSmsSendStat",
																			 "SendSmsContent",
																			 "IsLunar",
																			 "AlterDate",
																			 "_StarAlertTime",
																			 "_EndAlertTime",
																			 "InvDays",
																			 "ExpireTime"},new object[]{
																										   this._AlertType,
																										   Util.GetString(this._AlertObj),
																										   Util.GetString(this._AlertKey),
																										   Util.GetString(this._AlertKey1),
																										   Util.GetString(this.AlertObjName),
																										   Util.GetString(this.Name),
																										   Util.GetString(this.CarNumber),
																										   Util.GetString(this.Mobile),
																										   this.IsValid,
																										   this.IsSendSms,
																										   DataContion.GetSQLDateTime(this.SmsSendTime),
																										   this.IsSmsSendStat,
																										   Util.GetString(this.SendSmsContent),
																										   this.IsLunar,
																										   DataContion.GetSQLDateTime(this.AlterDate),
																										   DataContion.GetSQLDateTime(this._StarAlertTime),
																										   DataContion.GetSQLDateTime(this._EndAlertTime),
																										   this.InvDays,
																										   DataContion.GetSQLDateTime(this.ExpireTime)},new string[]{"id"},new object[]{this.ID});
		}

		public void Delete(IRelationHelper DataContion)
		{
			// Removes only the row with this item's ID.
			DataContion.ExecuteDeleteSQL("CustomerAlertItem",new string[]{"id"},new object[]{this.ID});
		}

		public void Load(DataRow row,IRelationHelper DataContion)
		{
			if(row==null)
				return;
			// The id is read first, so the loaded item is no longer new and a later Save updates
			// this row.
			_id=Util.GetInt(row["id"]);
			_AlertType=Util.GetInt(row["_AlertType"]);
			_AlertObj=Util.GetString(row["_AlertObj"]);
			_AlertKey=Util.GetString(row["_AlertKey"]);
			_AlertKey1=Util.GetString(row["_AlertKey1"]);
			this.AlertObjName=Util.GetString(row["AlertObjName"]);
			this.Name=Util.GetString(row["Name"]);
			this.CarNumber=Util.GetString(row["CarNumber"]);
			this.Mobile=Util.GetString(row["Mobile"]);
			this.IsValid=Util.GetBoolean(row["IsValid"]);
			this.IsSendSms=Util.GetBoolean(row["IsSendSms"]);
			this.SmsSendTime=Util.GetDateTime(row["SmsSendTime"]);
			this.IsSmsSendStat=Util.GetBoolean(row["IsSmsSendStat"]);
			this.SendSmsContent=Util.GetString(row["SendSmsContent"]);
			this.IsLunar=Util.GetBoolean(row["IsLunar"]);
			this.AlterDate=Util.GetDateTime(row["AlterDate"]);
			// These go straight to the fields, so the date truncation in the StarAlertTime and
			// EndAlertTime setters is not applied to values read from the row.
			_StarAlertTime=Util.GetDateTime(row["_StarAlertTime"]);
			_EndAlertTime=Util.GetDateTime(row["_EndAlertTime"]);
			this.InvDays=Util.GetInt(row["InvDays"]);
			this.ExpireTime=Util.GetDateTime(row["ExpireTime"]);
		}
		#endregion
		/// <summary>
		/// Zero marks an unsaved item; Insert and Load are the only places that assign it.
		/// </summary>
		private int _id=0;	
		private int _AlertType;
		private string _AlertObj;
		private string _AlertKey;
		private string _AlertKey1;
		private DateTime _StarAlertTime;
		private DateTime _EndAlertTime;
	}
}

/*
 * Holds warning and SMS-reminder settings for a product used in a work order and stores them as
 * one row. The product is tied in only by its GUID. Replication copies the GUID from ItemObj when
 * that object is an IArticleOfConsumption, and Insert writes a row only when a GUID is present.
 * ItemObj itself is never written or read, so after Load it is null and ItemGUID is the only link.
 */
using System.Text;
using System.Data;


namespace DbPersistence.DbObject.工单
{
    /// <summary>
    /// 工单使用产品时的报警预警设置
    /// </summary>
    public class WorkOrderAlert:IReplication,IRelationDataBase
    {
        /// <summary>
        /// 只持有实例guid，为了不引用工单类
        /// </summary>
        public string ItemGUID { get; set; }
        /// <summary>
        /// 通知的对象
        /// </summary>
        public object ItemObj { get; set; }

        /// <summary>
        /// 提前警报
        /// </summary>
        public int LastDay { get; set; }
        /// <summary>
        /// 每隔几天警报
        /// </summary>
        public int ContinueDay { get; set; }
        /// <summary>
        /// 如果没有处理，是否发送短信通知
        /// </summary>
        public bool IsSendSms { get; set; }
        /// <summary>
        /// 短信通知每隔几天通知
        /// </summary>
        public int IntervalDay { get; set; }
        /// <summary>
        /// 短信内容
        /// </summary>
        public string SmsContent { get; set; }


        #region IReplication ...
        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null) return null;

            // The is test also rules out null; any other object type leaves ItemGUID as it was.
            if(ItemObj!=null&&ItemObj is IArticleOfConsumption){
                var item = ItemObj as IArticleOfConsumption;
                ItemGUID = item.GUID;
            }
            // The alert itself is handed to the destination and returned, not a copy.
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
            // Without a GUID nothing is written and _id stays 0, so the alert still counts as new
            // and a later Save tries the insert again.
            if (string.IsNullOrEmpty(this.ItemGUID)) return;

            _id = DataContion.ExecuteInsertSQL(this.GetType().Name,
                                               new string[]{
                                    "ItemGUID",
                                    "LastDay",
                                    "ContinueDay",
                                    "IsSendSms",
                                    "IntervalDay",
                                    "SmsContent"
                                },
                                                new object[] {
                                   Util.GetString(ItemGUID),
                                   LastDay,
                                   ContinueDay,
                                   IsSendSms,
                                   IntervalDay,
                                   Util.GetString(SmsContent)
                                }
                                        );
        }
        public void Update(IRelationHelper DataContion)
        {
            // ItemGUID is not among the updated columns, so the product link that Insert wrote
            // stays fixed; changing ItemGUID on a stored alert only affects the object in memory.
            DataContion.ExecuteUpdateSQL(this.GetType().Name,
                new string[] {
                                    "LastDay",
                                    "ContinueDay",
                                    "IsSendSms",
                                    "IntervalDay",
                                    "SmsContent"
                                 },
             new object[] {
                                   LastDay,
                                   ContinueDay,
                                   IsSendSms,
                                   IntervalDay,
                                   Util.GetString(SmsContent)
             },
             new string[]{"id"},
             new object[] { ID });

        }
        public void Delete(IRelationHelper DataContion)
        {
            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" }, new object[] { ID });
        }
        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;

            this._id = Util.GetInt(row["id"]);
            this.ItemGUID = Util.GetString(row["ItemGUID"]);
            this.LastDay = Util.GetInt(row["LastDay"]);
            this.ContinueDay = Util.GetInt(row["ContinueDay"]);
            // IsSendSms is written as a bool by Insert and Update and read back through
            // Util.GetBoolean.
            this.IsSendSms = Util.GetBoolean (row["IsSendSms"]);
            this.IntervalDay = Util.GetInt(row["IntervalDay"]);
            this.SmsContent = Util.GetString(row["SmsContent"]);
        }
        #endregion
    }
}

/*
 * Holds one customer alert as plain data: the alert type, the customer, copied details such as
 * name, mobile and car numbers, the consumption project and time, the window in which the alert
 * shows, and SMS sending state. IsShow is the only logic and checks today's date against that
 * window. Nothing in the class saves or loads it, and the copied name and mobile are not kept in
 * step with theCustomer.
 */
namespace DbPersistence.DbObject.客户管理.提醒
{
    using Db4objects.Db4o;
    using Db4objects.Db4o.Ext;
    using Db4objects.Db4o.Query;
    using System;

    public class WorkOrderAlertEntry
    {
        private DbPersistence.DbObject.客户管理.提醒.ECustomerAlertType _AlertType;
        /// <summary>
        /// Held as the ICustomer interface, so any implementer can be attached; CustomerName and
        /// CustomerMobile are separate fields that are set independently of it.
        /// </summary>
        private DbPersistence.DbObject.ICustomer _theCustomer;
        private string _CustomerName;
        private long _ConsumeProjID;
        private string _ProjName;
        private string _CarNumbers;
        private string _CustomerMobile;
        /// <summary>
        /// DateTime fields default to DateTime.MinValue until they are set.
        /// </summary>
        private System.DateTime _ConsumeTime;
        private System.DateTime _AlertTime;
        private System.DateTime _EndAlertTime;
        private bool _IsSendSms;
        /// <summary>
        /// SendSmsTime and LastSendTime are independent values; the class does not derive either
        /// one from the other or from IsSendSms.
        /// </summary>
        private System.DateTime _SendSmsTime;
        private System.DateTime _LastSendTime;
        private int _IntervalDay;
        private string _SendSmsContent;

        public DbPersistence.DbObject.客户管理.提醒.ECustomerAlertType AlertType
        {
            get
            {
                return this._AlertType;
            }
            set
            {
                this._AlertType = value;
            }
        }

        public DbPersistence.DbObject.ICustomer theCustomer
        {
            get
            {
                return this._theCustomer;
            }
            set
            {
                this._theCustomer = value;
            }
        }

        public string CustomerName
        {
            get
            {
                return this._CustomerName;
            }
            set
            {
                this._CustomerName = value;
            }
        }

        public long ConsumeProjID
        {
            get
            {
                return this._ConsumeProjID;
            }
            set
            {
                this._ConsumeProjID = value;
            }
        }

        public string ProjName
        {
            get
            {
                return this._ProjName;
            }
            set
            {
                this._ProjName = value;
            }
        }

        public string CarNumbers
        {
            get
            {
                return this._CarNumbers;
            }
            set
            {
                this._CarNumbers = value;
            }
        }

        public string CustomerMobile
        {
            get
            {
                return this._CustomerMobile;
            }
            set
            {
                this._CustomerMobile = value;
            }
        }

        public System.DateTime ConsumeTime
        {
            get
            {
                return this._ConsumeTime;
            }
            set
            {
                this._ConsumeTime = value;
            }
        }

        public System.DateTime AlertTime
        {
            get
            {
                return this._AlertTime;
            }
            set
            {
                this._AlertTime = value;
            }
        }

        public System.DateTime EndAlertTime
        {
            get
            {
                return this._EndAlertTime;
            }
            set
            {
                this._EndAlertTime = value;
            }
        }

        public bool IsSendSms
        {
            get
            {
                return this._IsSendSms;
            }
            set
            {
                this._IsSendSms = value;
            }
        }

        public System.DateTime SendSmsTime
        {
            get
            {
                return this._SendSmsTime;
            }
            set
            {
                this._SendSmsTime = value;
            }
        }

        public System.DateTime LastSendTime
        {
            get
            {
                return this._LastSendTime;
            }
            set
            {
                this._LastSendTime = value;
            }
        }

        public int IntervalDay
        {
            get
            {
                return this._IntervalDay;
            }
            set
            {
                this._IntervalDay = value;
            }
        }

        public string SendSmsContent
        {
            get
            {
                return this._SendSmsContent;
            }
            set
            {
                this._SendSmsContent = value;
            }
        }

        /// <summary>
        /// Compares dates only, with both ends inclusive. An alert from 10:30 on day 5 to 00:00 on
        /// day 7 shows on days 5, 6 and 7, but not on day 8. Time of day in either bound is
        /// ignored. If both bounds stay at their default value, the alert is never shown, and an
        /// end before the start hides it on every day.
        /// </summary>
        public bool IsShow()
        {
            return System.DateTime.Today >= this.AlertTime.Date && System.DateTime.Today <= this.EndAlertTime.Date;
        }
    }
}

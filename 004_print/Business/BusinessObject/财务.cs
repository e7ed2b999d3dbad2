/*
 * Wraps stored payable and receivable settlement documents for display. Each settlement object
 * holds its persisted record, passes a few fields through, and builds a fresh entry list from the
 * record's GoodsList on every read of TheGoodsEntryList. Each entry reads the document it settles
 * through Payment, using an empty one when the link is missing. The payable and receivable halves
 * mirror each other and differ only in the record types they wrap.
 */
using System;
using System.Collections.Generic;
using DbFinance = DbPersistence.DbObject.财务管理;
using DbPay = DbPersistence.DbObject.财务管理.付款单;
using DbReceive = DbPersistence.DbObject.财务管理.收款单;

namespace Business.BusinessObject.财务.付款单
{
    /// <summary>
    /// 付款结算单（应付帐款）
    /// </summary>
    public class PaymentOrderSettle
    {
        internal readonly DbPay.PaymentOrderSettle Data;

        public PaymentOrderSettle(DbPay.PaymentOrderSettle data)
        {
            Data = data;
        }

        public static PaymentOrderSettle NewPaymentOrderSettle()
        {
            DbPay.PaymentOrderSettle data = new DbPay.PaymentOrderSettle();
            // Only the creation time is set; the new record is not saved here.
            data.CreatTime = DateTime.Now;
            return new PaymentOrderSettle(data);
        }

        public string WorkId { get { return Data.WorkId; } set { Data.WorkId = value; } }

        public string OptPerson { get { return Data.OptPerson; } set { Data.OptPerson = value; } }

        public string Memo { get { return Data.Memo; } }

        /// <summary>
        /// 应付总金额：所结各单的应付合计
        /// </summary>
        public decimal SumTotaleMoney
        {
            get
            {
                // Adds each settled payable's own total, not the amounts paid in this settlement;
                // e.g. payables of 300 and 200 give 500 whatever PaymentMoney holds.
                decimal sum = 0;
                foreach (PaymentOrderSettleEntry e in TheGoodsEntryList)
                    sum += e.Payment.TotalMoney;
                return sum;
            }
        }

        /// <summary>
        /// TotalMoney and PrefTotaleMoney come straight from the stored record and are not checked
        /// against the entries.
        /// </summary>
        public decimal TotalMoney { get { return Data.TotaleMoney; } }

        public string CustomerName { get { return Data.CustomerName; } }

        public decimal PrefTotaleMoney { get { return Data.PreftotaleMoney; } }

        /// <summary>
        /// A new list is built on each read, so adding to or removing from the returned list does
        /// not change Data.GoodsList, though its items wrap the same stored entries.
        /// </summary>
        public PaymentOrderSettleEntryList TheGoodsEntryList { get { return new PaymentOrderSettleEntryList(Data.GoodsList); } }
    }

    public class PaymentOrderSettleEntryList : List<PaymentOrderSettleEntry>
    {
        internal PaymentOrderSettleEntryList(List<DbPay.PaymentOrderSettleEntry> list)
        {
            foreach (DbPay.PaymentOrderSettleEntry e in list)
                Add(new PaymentOrderSettleEntry(e));
        }
    }

    /// <summary>
    /// 付款结算分录，单据信息取自所结的应付单
    /// </summary>
    public class PaymentOrderSettleEntry
    {
        internal readonly DbPay.PaymentOrderSettleEntry Data;

        internal PaymentOrderSettleEntry(DbPay.PaymentOrderSettleEntry data)
        {
            Data = data;
        }

        /// <summary>
        /// A missing link yields a new empty PaymentOrderEntry, so the properties below do not
        /// dereference null at that level.
        /// </summary>
        internal DbFinance.PaymentOrderEntry Payment { get { return Data.OwnPayment ?? new DbFinance.PaymentOrderEntry(); } }

        public string CustomerName { get { return Payment.TheCustomer == null ? string.Empty : Payment.TheCustomer.CustomerName; } }

        public string WorkId { get { return Payment.WorkId; } }

        /// <summary>
        /// Only the date part, formatted with the current culture's short date pattern.
        /// </summary>
        public string CreatTime { get { return Payment.CreatTime.ToShortDateString(); } }

        public decimal NotPayMoney { get { return Payment.NotPayMoney; } }

        /// <summary>
        /// PaymentMoney and PreferenMoney are this settlement's own amounts, whereas NotPayMoney is
        /// the settled document's outstanding balance.
        /// </summary>
        public decimal PaymentMoney { get { return Data.PaymentMoney; } }

        public decimal PreferenMoney { get { return Data.PreferenMoney; } }
    }
}

namespace Business.BusinessObject.财务.收款单
{
    /// <summary>
    /// 收款结算单（应收帐款）
    /// </summary>
    public class PaymentReceiving
    {
        internal readonly DbReceive.PaymentReceiving Data;

        public PaymentReceiving(DbReceive.PaymentReceiving data)
        {
            Data = data;
        }

        public static PaymentReceiving NewPaymentReceiving()
        {
            DbReceive.PaymentReceiving data = new DbReceive.PaymentReceiving();
            // As on the payable side, only the creation time is set and nothing is saved.
            data.CreatTime = DateTime.Now;
            return new PaymentReceiving(data);
        }

        public string WorkId { get { return Data.WorkId; } set { Data.WorkId = value; } }

        public string OptPerson { get { return Data.OptPerson; } set { Data.OptPerson = value; } }

        public string Memo { get { return Data.Memo; } }

        /// <summary>
        /// 应收总金额：所结各单的应收合计
        /// </summary>
        public decimal SumTotaleMoney
        {
            get
            {
                decimal sum = 0;
                // Mirrors the payable side by summing each settled receivable's own TotalMoney.
                foreach (PaymentReceivingEntry e in TheGoodsEntryList)
                    sum += e.Payment.TotalMoney;
                return sum;
            }
        }

        public decimal TotalMoney { get { return Data.TotaleMoney; } }

        public string CustomerName { get { return Data.CustomerName; } }

        public decimal PrefTotaleMoney { get { return Data.PreftotaleMoney; } }

        /// <summary>
        /// Rebuilt on each read, like the payable list.
        /// </summary>
        public PaymentReceivingEntryList TheGoodsEntryList { get { return new PaymentReceivingEntryList(Data.GoodsList); } }
    }

    public class PaymentReceivingEntryList : List<PaymentReceivingEntry>
    {
        internal PaymentReceivingEntryList(List<DbReceive.PaymentReceivingEntry> list)
        {
            foreach (DbReceive.PaymentReceivingEntry e in list)
                Add(new PaymentReceivingEntry(e));
        }
    }

    /// <summary>
    /// 收款结算分录，单据信息取自所结的应收单
    /// </summary>
    public class PaymentReceivingEntry
    {
        internal readonly DbReceive.PaymentReceivingEntry Data;

        internal PaymentReceivingEntry(DbReceive.PaymentReceivingEntry data)
        {
            Data = data;
        }

        /// <summary>
        /// A missing link yields a new empty PaymentEntry.
        /// </summary>
        internal DbFinance.PaymentEntry Payment { get { return Data.OwnPayment ?? new DbFinance.PaymentEntry(); } }

        public string CustomerName { get { return Payment.TheCustomer == null ? string.Empty : Payment.TheCustomer.CustomerName; } }

        public string WorkId { get { return Payment.WorkId; } }

        public string CreatTime { get { return Payment.CreatTime.ToShortDateString(); } }

        public decimal NotPayMoney { get { return Payment.NotPayMoney; } }

        public decimal PaymentMoney { get { return Data.PaymentMoney; } }

        public decimal PreferenMoney { get { return Data.PreferenMoney; } }
    }
}

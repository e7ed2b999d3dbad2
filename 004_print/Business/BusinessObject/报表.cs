/*
 * Builds printable work-order documents from a WorkOrder: a consumption bill, a dispatch list and
 * a receipt. The shared base constructor reads the order once. It resolves contact and car, the
 * member card and the matching payment record, and turns every project and goods entry into a
 * ReportRow. Each subclass then exposes those values and lays the rows out as a string grid with
 * its own columns. Money figures such as discounts and sums are recomputed from the rows on each
 * read. Instances come only from each class's static Get method, since the constructors are
 * private.
 */
using System;
using System.Collections.Generic;
using Business.BusinessObject.安全;
using Db = DbPersistence.DbObject;
using DbFinance = DbPersistence.DbObject.财务管理;

namespace Business.BusinessObject.报表.工单
{
    /// <summary>
    /// 报表中的一条项目或商品分录
    /// </summary>
    internal class ReportRow
    {
        internal ReportRow(string name, decimal price, float rate, float number, decimal preference, string encoding, string unit, string warehouse, string employees)
        {
            Name = name; Price = price; Rate = rate; Number = number; Preference = preference;
            Encoding = encoding; Unit = unit; Warehouse = warehouse; Employees = employees;
        }

        internal readonly string Name, Encoding, Unit, Warehouse, Employees;
        internal readonly decimal Price, Preference;
        /// <summary>
        /// Rate is kept only for display; the money properties multiply Price or Preference by
        /// Number cast to decimal, e.g. Price 80, Preference 60, Number 2 give OldTotal 160 and
        /// Total 120.
        /// </summary>
        internal readonly float Rate, Number;

        /// <summary>
        /// 原价金额
        /// </summary>
        internal decimal OldTotal { get { return Price * (decimal)Number; } }

        /// <summary>
        /// 小计：执行价 × 数量
        /// </summary>
        internal decimal Total { get { return Preference * (decimal)Number; } }
    }

    /// <summary>
    /// 工单报表共用的客户、车辆、会员卡与付款信息
    /// </summary>
    public abstract class WorkOrderReport
    {
        internal WorkOrderReport(WorkOrder theWork, string title)
        {
            Db.WorkOrder data = theWork.Data;
            // When the order's customer is a car, the contact is the car's owner; otherwise the
            // customer itself is the contact and the car fields stay empty.
            Db.Car car = data.Customer as Db.Car;
            Db.ICustomer contact = car != null ? car.OwnCustomer : data.Customer;
            // The title is appended to the enterprise name, so an empty title leaves the name
            // alone.
            ReportName = Config.CurEnterprise.Name + title;
            WorkId = data.WorkId;
            CarNumber = car == null ? string.Empty : car.CarNumbers;
            CarName = car == null ? string.Empty : car.CarName;
            // With no contact object, the name stored on the order is used instead.
            CustomerName = contact == null ? data.CustomerName : contact.Name;
            CustomerMobile = contact == null ? string.Empty : contact.Mobile;
            MemberNo = data.MemberCardNo;
            // A missing card is replaced by an empty MemberCard, so the subclasses' card
            // properties read it without null checks.
            Card = data.TheMemberCard ?? new Db.会员管理.MemberCard();
            // Scans every stored payment record; if several match this WorkId the last in load
            // order is kept, and Payment stays null when none match.
            foreach (DbFinance.PaymentEntry p in DataPortal.Load<DbFinance.PaymentEntry>())
            {
                if (p.WorkId == data.WorkId)
                    Payment = p;
            }
            // Projects are added before goods, so every grid lists them in that order.
            Rows = new List<ReportRow>();
            // Project rows have no unit or warehouse; their code comes from the linked beauty
            // project, or from a blank one when the link is missing.
            foreach (Db.WorkOrderProjectEntry e in data.ProjectList)
                Rows.Add(new ReportRow(e.Name, e.Price, e.Rate, e.Number, e.Preference, (e.OwnBeautyProject ?? new Db.BeautyProject()).Encoding, string.Empty, string.Empty, e.DeductEmpNameList));
            foreach (Db.GoodsSaleEntry e in data.GoodsList)
            {
                // Goods rows take code and unit from the linked goods, or from a blank one when
                // absent, and an empty warehouse name when none is set.
                Db.Goods goods = e.OwnGoods ?? new Db.Goods();
                Rows.Add(new ReportRow(e.Name, e.Price, e.Rate, e.Number, e.Preference, goods.Encoding, goods.Unit, e.TheWarehouse == null ? string.Empty : e.TheWarehouse.Name, e.DeductEmpNameList));
            }
        }

        internal readonly Db.会员管理.MemberCard Card;

        /// <summary>
        /// 该工单的收款记录，没有时为 null
        /// </summary>
        internal readonly DbFinance.PaymentEntry Payment;

        /// <summary>
        /// 工单的项目与商品分录
        /// </summary>
        internal readonly List<ReportRow> Rows;

        public string ReportName { get; private set; }

        public string WorkId { get; private set; }

        public string CarNumber { get; private set; }

        public string CarName { get; private set; }

        public string CustomerName { get; private set; }

        public string CustomerMobile { get; private set; }

        public string MemberNo { get; private set; }
    }
}

namespace Business.BusinessObject.报表.工单.消费单
{
    /// <summary>
    /// 工单消费单
    /// </summary>
    public class ConsumeReport : WorkOrderReport
    {
        private ConsumeReport(WorkOrder theWork) : base(theWork, "消费单")
        {
            // The stored SettleType number is cast straight to the enum; its name becomes the
            // settlement column of every row.
            theSettleType = (EPaySettleType)theWork.Data.SettleType;
            // theAccount stays null when the settle account is not a finance Account; the Account
            // property then supplies an empty one.
            theAccount = theWork.Data.SettleAccount as DbFinance.Account;
        }

        public static ConsumeReport GetConsumeReport(WorkOrder theWork)
        {
            return new ConsumeReport(theWork);
        }

        /// <summary>
        /// 服务项目、消费方式、原价、折扣、数量、执行价、小计
        /// </summary>
        public string[,] EntryList
        {
            get
            {
                // One line per ReportRow with seven columns; numbers are written with the current
                // culture's default ToString format.
                string[,] ary = new string[Rows.Count, 7];
                for (int i = 0; i < Rows.Count; i++)
                {
                    ReportRow row = Rows[i];
                    ary[i, 0] = row.Name;
                    ary[i, 1] = theSettleType.ToString();
                    ary[i, 2] = row.Price.ToString();
                    ary[i, 3] = row.Rate.ToString();
                    ary[i, 4] = row.Number.ToString();
                    ary[i, 5] = row.Preference.ToString();
                    ary[i, 6] = row.Total.ToString();
                }
                return ary;
            }
        }

        private readonly EPaySettleType theSettleType;

        public string MemberType { get { return Card.TheCategory == null ? string.Empty : Card.TheCategory.Name; } }

        public string MemberNumber { get { return MemberNo; } }

        /// <summary>
        /// 消费前卡余额：会员卡结算时为现余额加本单已付
        /// </summary>
        public decimal OldMoney { get { return theSettleType == EPaySettleType.预付卡 ? CurMoney + PayMoney : CurMoney; } }

        public decimal CurMoney { get { return Card.Money; } }

        /// <summary>
        /// Each of these reads goes back to the store through Config.CurEnterprise.
        /// </summary>
        public string TelPhone { get { return Config.CurEnterprise.Telephone; } }

        public string FaxPhone { get { return Config.CurEnterprise.FaxPhone; } }

        public string Address { get { return Config.CurEnterprise.Address; } }

        private DbFinance.Account Account { get { return theAccount ?? new DbFinance.Account(); } }

        private readonly DbFinance.Account theAccount;

        public string AccountName { get { return Account.Name; } }

        public string AcconntBlank { get { return Account.Blank; } }

        public string AccountNumber { get { return Account.AccountNumber; } }

        /// <summary>
        /// 折扣金额：(原价 - 执行价) × 数量 之和
        /// </summary>
        public decimal RateMoney
        {
            get
            {
                // E.g. a row with Price 150, Preference 130 and Number 1 adds 20; a row whose
                // executed price exceeds its original price lowers the sum.
                decimal sum = 0;
                foreach (ReportRow row in Rows)
                    sum += row.OldTotal - row.Total;
                return sum;
            }
        }

        /// <summary>
        /// 已付金额，取自该工单的收款记录
        /// </summary>
        public decimal PayMoney { get { return Payment == null ? 0 : Payment.PayMoney; } }

        /// <summary>
        /// 未付金额，取自该工单的收款记录；没有收款记录时为各分录小计之和
        /// </summary>
        public decimal NotPayMoney
        {
            get
            {
                // The payment record's figure is returned as stored, even when it differs from the
                // row totals.
                if (Payment != null)
                    return Payment.NotPayMoney;
                // Without a record the whole bill counts as unpaid, e.g. rows totalling 80 and 130
                // give 210.
                decimal sum = 0;
                foreach (ReportRow row in Rows)
                    sum += row.Total;
                return sum;
            }
        }
    }

    /// <summary>
    /// 工单派工单
    /// </summary>
    public class DispatchListReport : WorkOrderReport
    {
        private DispatchListReport(WorkOrder theWork) : base(theWork, "派工单")
        {
            OptName = theWork.Data.OptPersion;
            CarInfo = theWork.Data.CurCarInfo;
        }

        public static DispatchListReport GetDispatchListReport(WorkOrder theWork)
        {
            return new DispatchListReport(theWork);
        }

        public decimal MemberMoney { get { return Card.Money; } }

        public string OptName { get; private set; }

        public string CarInfo { get; private set; }

        /// <summary>
        /// 编号、项目/商品、单位、数量、出库仓库、施工人员
        /// </summary>
        public string[,] EntryList
        {
            get
            {
                // Six columns; project rows leave the unit and warehouse cells empty.
                string[,] ary = new string[Rows.Count, 6];
                for (int i = 0; i < Rows.Count; i++)
                {
                    ReportRow row = Rows[i];
                    ary[i, 0] = row.Encoding;
                    ary[i, 1] = row.Name;
                    ary[i, 2] = row.Unit;
                    ary[i, 3] = row.Number.ToString();
                    ary[i, 4] = row.Warehouse;
                    ary[i, 5] = row.Employees;
                }
                return ary;
            }
        }
    }
}

namespace Business.BusinessObject.报表.工单.小票
{
    /// <summary>
    /// 工单小票
    /// </summary>
    public class ReceiptReport : WorkOrderReport
    {
        /// <summary>
        /// Passing an empty title makes ReportName just the enterprise name.
        /// </summary>
        private ReceiptReport(WorkOrder theWork) : base(theWork, string.Empty) { }

        public static ReceiptReport GetReceiptReport(WorkOrder theWork)
        {
            return new ReceiptReport(theWork);
        }

        public decimal CardMoney { get { return Card.Money; } }

        /// <summary>
        /// 原价金额：原价 × 数量 之和
        /// </summary>
        public decimal SumMoney
        {
            get
            {
                // Sums original prices, not executed ones: rows 150 discounted to 130 and 80, each
                // once, give 230, while the grid's subtotals show 130 and 80.
                decimal sum = 0;
                foreach (ReportRow row in Rows)
                    sum += row.OldTotal;
                return sum;
            }
        }

        /// <summary>
        /// 项目/商品、数量、单价、小计
        /// </summary>
        public string[,] EntryList
        {
            get
            {
                // The unit-price column holds the executed price, so the subtotals here can add up
                // to less than SumMoney.
                string[,] ary = new string[Rows.Count, 4];
                for (int i = 0; i < Rows.Count; i++)
                {
                    ReportRow row = Rows[i];
                    ary[i, 0] = row.Name;
                    ary[i, 1] = row.Number.ToString();
                    ary[i, 2] = row.Preference.ToString();
                    ary[i, 3] = row.Total.ToString();
                }
                return ary;
            }
        }
    }
}

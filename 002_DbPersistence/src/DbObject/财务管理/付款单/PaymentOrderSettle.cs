/*
 * Holds a settlement for payment orders: a header with customer, settle type, account, status and
 * totals, plus a list of PaymentOrderSettleEntry lines whose own payment entries supply the goods
 * total. Replication copies the header into an object database keyed by WorkId, after replicating
 * the customer, the account and each line's payment. Insert, Update and Delete write the header
 * row to a table named after the class and then cascade to the lines, giving each line the
 * header's ID in OwnPaymentOrderId. Load reads the header back, resolves the customer and account
 * by ID, and queries the lines by that ID.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DbPersistence;
using Db4objects.Db4o;
using System.Data;


namespace DbPersistence.DbObject.财务管理.付款单
{
    /// <summary>
    /// 付款单结算方式
    /// </summary>
    public class PaymentOrderSettle : IDocument, IReplication, IRelationDataBase
    {
        /// <summary>
        /// 工作单号
        /// </summary>
        public string WorkId
        {
            get { return _WorkId; }
            set { _WorkId = value; }
        }
        /// <summary>
        /// 制单时间
        /// </summary>
        public DateTime CreatTime
        {
            get { return _CreatTime; }
            set { _CreatTime = value; }
        }

        public string OptPerson
        {
            get { return _OptPerson; }
            set { _OptPerson = value; }
        }
        /// <summary>
        /// 客户信息
        /// </summary>
        public ICustomer Customer
        {
            get { return _Customer; }
            set {
                // The concrete class name is kept alongside the customer because the row stores
                // only the customer's ID; null clears it.
                _Customer = value;
                if(value!=null)
                    _CustomerClassType = value.GetType().FullName;
                else
                _CustomerClassType = string.Empty;
            }
        }

        public string CustomerName
        {
            get { return _CustomerName; }
            set { _CustomerName = value; }
        }
        /// <summary>
        /// 总金额
        /// </summary>
        public decimal TotaleMoney
        {
            get { return _TotaleMoney; }
            set { _TotaleMoney = value; }
        }
        /// <summary>
        /// 使用的优惠金额
        /// </summary>
        public decimal PreftotaleMoney
        {
            get { return _PrefTotaleMoney; }
            set { _PrefTotaleMoney = value; }
        }

        /// <summary>
        /// 结算方式
        /// </summary>
        public EPaySettleType SettleType
        {
            get { return _SetleType; }
            set { _SetleType = value; }
        }

        public IAccount SettleAccount
        {
            get { return _SettleAccount; }
            set { _SettleAccount = value; }
        }

        public EDocumentStat Stat
        {
            get { return _Stat; }
            set { _Stat = value; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string Memo
        {
            get { return _Memo; }
            set { _Memo = value; }
        }

        #region 销售货品
        private List<PaymentOrderSettleEntry> _GoodsList=new List<PaymentOrderSettleEntry >();
        /// <summary>
        /// 销售出库分录
        /// </summary>
        public List<PaymentOrderSettleEntry > GoodsList
        {
            get { return _GoodsList; }
            set { _GoodsList = value; }
        }
        #endregion

        /// <summary>
        /// 货品总价
        /// </summary>
        public decimal TotaleGoodsMoney
        {
            get
            {
                // Sums GoodsMoney of each line's OwnPayment, skipping lines without one, and an
                // empty list gives 0. Example: lines with 30, 45 and no payment give 75.
                decimal total = new decimal(0);
                foreach (var item in GoodsList)
                {
                    if(item.OwnPayment!=null)
                    total += item.OwnPayment.GoodsMoney;
                }
                return total;
            }
        }

        private string _WorkId;
        private DateTime _CreatTime;
        private string _OptPerson;
        private ICustomer _Customer;
        private string _CustomerName;
        private decimal _TotaleMoney;
        private decimal _PrefTotaleMoney;
        private string _Memo;
        private EPaySettleType _SetleType;
        private EDocumentStat _Stat;
        private IAccount _SettleAccount;
        /// <summary>
        /// 复制到另一个数据库中
        /// </summary>
        /// <param name="destination"></param>
        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null) return null;
            // Matched on _WorkId, since this class has no GUID. An existing match is returned and
            // nothing is saved.
            var cache = destination.Query<PaymentOrderSettle>("_WorkId", Util.GetString(WorkId));
            if (cache == null)
            {
                // References are replicated before the header is saved so it points at the
                // destination's copies. These assignments change this object itself, and the
                // Customer setter also rewrites _CustomerClassType.
                if (this.Customer != null) this.Customer = this.Customer.Replication(destination) as ICustomer;
                if (SettleAccount != null) SettleAccount = SettleAccount.Replication(destination) as IAccount;
                if (GoodsList != null)
                {
                    foreach (var item in GoodsList)
                    {
                        if (item == null) continue;
                        // Each line stays the same object, but its OwnPayment is swapped for the
                        // destination's PaymentOrderEntry, or null if the result is of another
                        // type.
                        if(item.OwnPayment!=null)
                       item.OwnPayment = item.OwnPayment.Replication(destination) as PaymentOrderEntry;
                    }
                }
                cache = this;
                destination.Save(cache);
            }
            return cache;
        }

        private int _id = 0;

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
            // Twelve header columns paired by position with their values. Customer and account go
            // in as IDs (0 when absent) and the two enums as ints.
            _id = DataContion.ExecuteInsertSQL(
               this.GetType().Name,
               new string[] { 
					"_WorkId",
					"_CreatTime",
					"_OptPerson",
					"_CustomerClassType",
					"_Customer",
					"_CustomerName",
					"_TotaleMoney",
					"_PrefTotaleMoney",
					"_SetleType",
					"_SettleAccount",
					"_Stat",
					"_Memo"
               },
               new object[] { 
					Util.GetString( _WorkId),
					DataContion.GetSQLDateTime(_CreatTime),
					Util.GetString( _OptPerson),
					Util.GetString( _CustomerClassType),
					_Customer==null?0:_Customer.ID,
					Util.GetString( _CustomerName),
					_TotaleMoney,
					_PrefTotaleMoney,
					(int)_SetleType,
					_SettleAccount==null?0:_SettleAccount.ID,
					(int)_Stat,
					Util.GetString( _Memo)
               });
            // Runs after the header insert because each line needs the ID just assigned as its
            // OwnPaymentOrderId link.
            foreach (var item in GoodsList)
            {
                item.OwnPaymentOrderId = ID;
                item.Save(DataContion);
            }
        }

        public void Update(IRelationHelper DataContion)
        {
            DataContion.ExecuteUpdateSQL(
               this.GetType().Name,
               new string[] { 
					"_WorkId",
					"_CreatTime",
					"_OptPerson",
					"_CustomerClassType",
					"_Customer",
					"_CustomerName",
					"_TotaleMoney",
					"_PrefTotaleMoney",
					"_SetleType",
					"_SettleAccount",
					"_Stat",
					"_Memo"
               },
               new object[] { 
					Util.GetString( _WorkId),
					DataContion.GetSQLDateTime(_CreatTime),
					Util.GetString( _OptPerson),
					Util.GetString( _CustomerClassType),
					_Customer==null?0:_Customer.ID,
					Util.GetString( _CustomerName),
					_TotaleMoney,
					_PrefTotaleMoney,
					(int)_SetleType,
					_SettleAccount==null?0:_SettleAccount.ID,
					(int)_Stat,
					Util.GetString( _Memo)
               },
               new string[] { "id" },
               new object[] { ID }
               );
            // Every line is saved again after an update. A line dropped from GoodsList is
            // deleted from its table first.
            Util.DeleteRemoved<PaymentOrderSettleEntry>(DataContion, "_ownpaymentOrderId", ID, GoodsList);
            // Lines added to GoodsList since loading get the header ID here before they are saved.
            foreach (var item in GoodsList)
            {
                item.OwnPaymentOrderId = ID;
                item.Save(DataContion);
            }
        }

        public void Delete(IRelationHelper DataContion)
        {
            // Only the lines currently in GoodsList are deleted; the header row follows, matched
            // by id.
            foreach (var item in GoodsList)
            {
                item.Delete(DataContion);
            }
            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" },
            new object[] { ID });
        }
        /// <summary>
        /// Empty until a customer is assigned. Load uses it with the stored customer id to pick the
        /// type to query.
        /// </summary>
        private string _CustomerClassType = string.Empty;

        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;
            _id = Util.GetInt(row["id"]);
            _WorkId = Util.GetString(row["_WorkId"]);
            _CreatTime = Util.GetDateTime(row["_CreatTime"]);
            _OptPerson = Util.GetString(row["_OptPerson"]);
            _CustomerClassType = Util.GetString(row["_CustomerClassType"]);
            int customerId = Util.GetInt(row["_Customer"]);
            // The customer is looked up only when both a positive id and a type name were stored.
            // Type.GetType here ignores case and returns null instead of throwing, so an unknown
            // name loads no customer.
            if (customerId > 0 && !string.IsNullOrEmpty(_CustomerClassType))
            {
                Type type = Type.GetType(_CustomerClassType, false, true);
                if (type != null)
                {
                    // Goes through the Customer setter, so _CustomerClassType is rewritten from
                    // the loaded object's runtime type. The cast throws if the query returns an
                    // object that is not an ICustomer.
                    Customer =(ICustomer) DatabaseManager.dbManager.GetDbcontainer.Query(type, "id", customerId);
                }
            }
            _CustomerName = Util.GetString(row["_CustomerName"]);
            _TotaleMoney = Util.GetDecimal(row["_TotaleMoney"]);
            _PrefTotaleMoney = Util.GetDecimal(row["_PrefTotaleMoney"]);
            _SetleType = (EPaySettleType)Util.GetInt(row["_SetleType"]);
            // The settle account is queried as Account using the stored id.
            _SettleAccount =DatabaseManager.dbManager.GetDbcontainer.Query<Account>("id",  Util.GetInt(row["_SettleAccount"]));
            _Stat = (EDocumentStat)Util.GetInt(row["_Stat"]);
            _Memo = Util.GetString(row["_Memo"]);
            // Runs last because it needs _id, set at the top. It replaces GoodsList with the lines
            // whose link column holds this ID.
            this.GoodsList = DatabaseManager.dbManager.GetDbcontainer.QueryList<PaymentOrderSettleEntry>("_ownpaymentOrderId", ID);
        }
    }
}

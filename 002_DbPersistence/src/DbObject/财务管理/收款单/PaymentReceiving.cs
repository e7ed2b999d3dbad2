/*
 * Represents a receipt document: its header row, its linked customer, settlement account and
 * member card, and a list of PaymentReceivingEntry rows pointing back through OwnReceivingID.
 * Related objects are stored by id, and the customer also by its runtime type name, so Load can
 * query it again from the object container. Insert and Update write the header first, then stamp
 * and save every entry. Update also removes entries dropped from the list, and Delete removes
 * entries before the header. Replication is keyed by WorkId and, for a new receipt, replicates
 * every reference before saving this instance.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;

namespace DbPersistence.DbObject.财务管理.收款单
{
    /// <summary>
    /// 收款单
    /// </summary>
    public class PaymentReceiving : IDocument, IReplication,IRelationDataBase
    {

        string _WorkId;
        /// <summary>
        /// 收款单号
        /// </summary>
        public string WorkId
        {
            get { return _WorkId; }
            set { _WorkId = value; }
        }

        /// <summary>
        /// Has no initializer, so it is DateTime.MinValue until set or loaded. Insert and Update
        /// both pass it through the connection's date conversion.
        /// </summary>
        DateTime _CreatTime;
        /// <summary>
        /// 收款单建立时间
        /// </summary>
        public DateTime CreatTime
        {
            get { return _CreatTime; }
            set { _CreatTime = value; }
        }

        string _OptPerson;
        /// <summary>
        /// 经办人
        /// </summary>
        public string OptPerson
        {
            get { return _OptPerson; }
            set { _OptPerson = value; }
        }

        /// <summary>
        /// The Customer setter keeps this in step: the runtime type's full name when a customer is
        /// set, empty when the customer is cleared.
        /// </summary>
        private string _CustomerClassType = string.Empty;
        
        private ICustomer _Customer;

        /// <summary>
        /// 客户
        /// </summary>
        public ICustomer Customer
        {
            get { return _Customer; }
            set { _Customer = value; 
            // Recording the concrete type is what tells Load which class to query for the stored
            // customer id.
            if(value!=null)
                _CustomerClassType = value.GetType().FullName;
            else
                _CustomerClassType =string.Empty;

            }
        }

        string _CustomerName;
        /// <summary>
        /// 不管任何情况，都记下客户的名称
        /// </summary>
        public string CustomerName
        {
            get { return _CustomerName; }
            set { _CustomerName = value; }
        }

        decimal _TotaleMoney;
        /// <summary>
        /// 总费用
        /// </summary>
        public decimal TotaleMoney
        {
            get { return _TotaleMoney; }
            set { _TotaleMoney = value; }
        }

        decimal _PrefTotaleMoney;
        /// <summary>
        /// 优惠总费用
        /// </summary>
        public decimal PreftotaleMoney
        {
            get { return _PrefTotaleMoney; }
            set { _PrefTotaleMoney = value; }
        }

        List<PaymentReceivingEntry> _GoodsList = new List<PaymentReceivingEntry>();

        /// <summary>
        /// 商品清单
        /// </summary>
        public List<PaymentReceivingEntry> GoodsList
        {
            get { return _GoodsList; }
            set { _GoodsList = value; }
        }

        /// <summary>
        /// 总金额
        /// </summary>
        public decimal TotaleGoodsMoney
        {
            get {

                decimal total = new decimal(0);
                // Adds the GoodsMoney of each entry that has an OwnPayment and skips entries
                // without one. Payments of 30 and 20 plus one empty entry give 50; an empty list
                // gives 0.
                foreach (PaymentReceivingEntry t in this.GoodsList)
                {
                    if (t.OwnPayment != null)
                        total += t.OwnPayment.GoodsMoney;
                }

                return total;
            }
        }

        /// <summary>
        /// 总工时
        /// </summary>
        public decimal TotaleProjMoney
        {
            get
            {

                decimal total = new decimal(0);
                // Walks the entries the same way as TotaleGoodsMoney, but sums ProjMoney.
                foreach (PaymentReceivingEntry t in this.GoodsList)
                {
                    if (t.OwnPayment != null)
                        total += t.OwnPayment.ProjMoney;
                }

                return total;
            }
        }
        /// <summary>
        /// Persisted as its int value and cast back to EPaySettleType on load.
        /// </summary>
        EPaySettleType _SetleType;
        /// <summary>
        /// 结算方式
        /// 可能的值，现金、转账、刷卡、现金+POS、现金+转账、转账+POS、现金+转账+POS
        /// </summary>
        public EPaySettleType SettleType
        {
            get { return _SetleType; }
            set { _SetleType = value; }
        }

        IAccount _SettleAccount;
        /// <summary>
        /// 结算的账号，使用公司帐号还是个人帐号
        /// </summary>
        public IAccount SettleAccount
        {
            get { return _SettleAccount; }
            set { _SettleAccount = value; }
        }

        /// <summary>
        /// Saved as its ID, or 0 when null, and reloaded as a MemberCard by that id.
        /// </summary>
        DbPersistence.DbObject.会员管理.MemberCard _SettleMember;
        /// <summary>
        /// 结算用的会员卡
        /// </summary>
        public DbPersistence.DbObject.会员管理.MemberCard SettleMember
        {
            get { return _SettleMember; }
            set { _SettleMember = value; }
        }


        /// <summary>
        /// Written as an int and cast back to EDocumentStat in Load.
        /// </summary>
        EDocumentStat _Stat;
        /// <summary>
        /// 收款单当前状态
        /// </summary>
        public EDocumentStat Stat
        {
            get { return _Stat; }
            set { _Stat = value; }
        }

        string _Memo;
        public string Memo
        {
            get { return _Memo; }
            set { _Memo = value; }
        }

        #region IReplication 成员

        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null)
                return null;
            // The identity across databases is the work number, not a GUID. When a receipt with
            // this WorkId exists, it is returned as found and none of the references below are
            // replicated.
            PaymentReceiving t = destination.Query<PaymentReceiving>("_WorkId", Util.GetString(this.WorkId));
            if (t == null)
            {

                // Each reference is swapped for the destination's copy before saving, so the saved
                // receipt points at objects in the destination. An as cast that fails leaves the
                // reference null.
                if (this.Customer != null)
                    this.Customer = this.Customer.Replication(destination) as ICustomer;

                if (this.SettleAccount != null)
                    this.SettleAccount = this.SettleAccount.Replication(destination) as IAccount;

                if (this.SettleMember != null)
                    this.SettleMember = this.SettleMember.Replication(destination) as DbPersistence.DbObject.会员管理.MemberCard;



                if (this.GoodsList != null)
                {
                    foreach (PaymentReceivingEntry entry in this.GoodsList)
                    {
                        // Null entries are skipped, and only each entry's OwnPayment is replaced
                        // by its destination copy.
                        if (entry == null)
                            continue;
                        if (entry.OwnPayment != null)
                            entry.OwnPayment = entry.OwnPayment.Replication(destination) as PaymentEntry;
                    }

                }
                t = this;
                destination.Save(t);
            }

            return t;
        }

        #endregion

        #region IRelationDataBase 成员
        private int _id=0;
        public int ID{get{return _id;}}

        /// <summary>
        /// ID stays 0 until Insert stores the generated key or Load reads it, so Save picks Insert
        /// only for a receipt not yet written.
        /// </summary>
        public bool IsNew{get{return ID <= 0;}}

        public void Save(IRelationHelper DataContion)
        {
            if (IsNew)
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
            // Related objects are written as their ID, or 0 when null, and the two enums as ints.
            // For example, a receipt with no customer stores 0 and an empty class type.
            this._id = DataContion.ExecuteInsertSQL(this.GetType().Name, 
                new string[] {  "_WorkId",
                                "_CreatTime",
                                 "_OptPerson",
                                 "_CustomerClassType",
                                 "_Customer",
                                 "_CustomerName",
                                 "_TotaleMoney",
                                 "_PrefTotaleMoney",
                                 "_SetleType",
                                 "_SettleAccount",
                                 "_SettleMember",
                                 "_Stat",
                                 "_Memo" },
                new object[] {   Util.GetString(this._WorkId),
                                    DataContion.GetSQLDateTime(this._CreatTime),
                                 Util.GetString(_OptPerson),
                                 Util.GetString(_CustomerClassType),
                                 this._Customer==null?0:_Customer.ID,
                                 Util.GetString(_CustomerName),
                                 _TotaleMoney,
                                 _PrefTotaleMoney,
                                 (int)_SetleType,
                                 _SettleAccount==null?0:_SettleAccount.ID,
                                 _SettleMember==null?0:_SettleMember.ID,
                                 (int)_Stat,
                                 Util.GetString(_Memo)
                 });

            // Entries are saved only after the insert, because their OwnReceivingID needs the key
            // it returned. The list and its entries must not be null.
            foreach (var t in this.GoodsList)
            {
                t.OwnReceivingID = this.ID;
                t.Save(DataContion);
            }
        }

        public void Update(IRelationHelper DataContion)
        {
            // Rewrites every header column, WorkId and _CreatTime included, for the row whose id
            // equals ID.
            DataContion.ExecuteUpdateSQL(this.GetType().Name, new string[] { "_WorkId",
                                "_CreatTime",
                                 "_OptPerson",
                                 "_CustomerClassType",
                                 "_Customer",
                                 "_CustomerName",
                                 "_TotaleMoney",
                                 "_PrefTotaleMoney",
                                 "_SetleType",
                                 "_SettleAccount",
                                 "_SettleMember",
                                 "_Stat",
                                 "_Memo" },
                new object[] {  Util.GetString(this._WorkId),
                                    DataContion.GetSQLDateTime(this._CreatTime),
                                 Util.GetString(_OptPerson),
                                 Util.GetString(_CustomerClassType),
                                 this._Customer==null?0:_Customer.ID,
                                 Util.GetString(_CustomerName),
                                 _TotaleMoney,
                                 _PrefTotaleMoney,
                                 (int)_SetleType,
                                 _SettleAccount==null?0:_SettleAccount.ID,
                                 _SettleMember==null?0:_SettleMember.ID,
                                 (int)_Stat,
                                 Util.GetString(_Memo)
                 },
                 new string[] { "id" },
                new object[] { this.ID }
                );

            // An entry dropped from GoodsList is deleted from its table before the others are saved.
            Util.DeleteRemoved<PaymentReceivingEntry>(DataContion, "OwnReceivingID", this.ID, this.GoodsList);
            // Each remaining entry is re-pointed at this receipt and then saved through its own
            // Save.
            foreach (var t in this.GoodsList)
            {
                t.OwnReceivingID = this.ID;
                t.Save(DataContion);
            }
        }

        public void Delete(IRelationHelper DataContion)
        {
            // Entries are deleted first, then the header row by id.
            foreach (var t in this.GoodsList)
            {
                t.Delete(DataContion);
            }
            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" }, new object[] { this.ID });
        }

        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null)
                return;
            this._id = Util.GetInt(row["id"]);
            this._WorkId = Util.GetString(row["_WorkId"]);
            this._CreatTime = Util.GetDateTime(row["_CreatTime"]);
            this._OptPerson = Util.GetString(row["_OptPerson"]);
            this._CustomerClassType = Util.GetString(row["_CustomerClassType"]);
            // Type.GetType is called so that it does not throw and ignores case. A name that is
            // not assembly-qualified resolves only against this assembly and the core library.
            // When no type is found, _Customer keeps its previous value.
            if(!string.IsNullOrEmpty(this._CustomerClassType))
            {
                Type customerType =Type.GetType(this._CustomerClassType,false,true);
                if(customerType!=null)
                    this._Customer = DatabaseManager.dbManager.GetDbcontainer.Query(customerType,
                        "id", Util.GetInt(row["_Customer"])) as ICustomer;
            }
            this._CustomerName = Util.GetString(row["_CustomerName"]);
            this._TotaleMoney = Util.GetDecimal(row["_TotaleMoney"]);
            this._PrefTotaleMoney = Util.GetDecimal(row["_PrefTotaleMoney"]);
            this._SetleType =(EPaySettleType)Util.GetInt(row["_SetleType"]);
            // The account and the member card are always looked up as Account and MemberCard, by
            // their stored ids.
            this._SettleAccount = DatabaseManager.dbManager.GetDbcontainer.Query<DbPersistence.DbObject.财务管理.Account>(
                "id", Util.GetInt(row["_SettleAccount"]));
            this._SettleMember = DatabaseManager.dbManager.GetDbcontainer.Query<DbPersistence.DbObject.会员管理.MemberCard>(
                "id", Util.GetInt(row["_SettleMember"]));
            this._Stat =(EDocumentStat)Util.GetInt(row["_Stat"]);
            this._Memo = Util.GetString(row["_Memo"]);

            // Must follow the read of ID. It replaces the entry list with the rows whose
            // OwnReceivingID matches ID.
            this.GoodsList = DatabaseManager.dbManager.GetDbcontainer.QueryList<PaymentReceivingEntry>("OwnReceivingID", this.ID);
        }

        #endregion
    }
}

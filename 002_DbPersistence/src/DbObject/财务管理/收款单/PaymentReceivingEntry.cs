/*
 * Stores one line of a receiving document: the id of the document that owns it, a linked payment
 * entry kept by its id, the amount received and a discount amount. Save inserts while the line has
 * no id and updates after that. Insert writes a row only when an owner id is set. Load reads the
 * row back and fetches the linked payment entry through the shared DatabaseManager container.
 */
using System;
using DbPersistence.ImpPersistence;

namespace DbPersistence.DbObject.财务管理.收款单
{
    /// <summary>
    /// 收款单明细
    /// </summary>
    public class PaymentReceivingEntry : IRelationDataBase
    {
        #region 字段列
        /// <summary>
        /// The owning document's id. Insert writes nothing while it is 0 or below.
        /// </summary>
        public int OwnReceivingID { get; set; }

        private PaymentEntry _OwnPayment;
        /// <summary>
        /// 收款单中，存放收款账户信息，以及交易流水情况
        /// </summary>
        public PaymentEntry OwnPayment
        {
            get { return _OwnPayment; }
            set { _OwnPayment = value; }
        }

        private decimal _PaymentMoney;
        /// <summary>
        /// 付款金额(指由账户里面付出来的钱) 在收款单中，它的意思应该是实收款金额
        /// </summary>
        public decimal PaymentMoney
        {
            get { return _PaymentMoney; }
            set { _PaymentMoney = value; }
        }

        private decimal _PreferenMoney;
        /// <summary>
        /// 优惠金额（此处主要用于优惠）
        /// </summary>
        public decimal PreferenMoney
        {
            get { return _PreferenMoney; }
            set { _PreferenMoney = value; }
        }
        #endregion


        /// <summary>
        /// Set only by a successful Insert or by Load; IsNew treats 0 or below as not yet stored.
        /// </summary>
        private int _id = 0;
        public int ID
        {
            get { return _id; }
        }

        public bool IsNew
        {
            get
            {
                //根据对象的ID来进行判定，当等于0的情况下，算新对象
                return this.ID <= 0;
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
            // With OwnReceivingID 0, no row is written and the id stays 0, so the line is still
            // new and the next Save tries to insert it again.
            if (this.OwnReceivingID > 0)
                this._id = DataContion.ExecuteInsertSQL(GetType().Name, new String[] { "OwnReceivingID", "_OwnPayment", "_PaymentMoney", "_PreferenMoney" },
                    new object[] { this.OwnReceivingID, _OwnPayment == null ? 0 : _OwnPayment.ID, _PaymentMoney, _PreferenMoney });
        }

        public void Update(IRelationHelper DataContion)
        {
            // OwnReceivingID is not among the updated columns, so a line stays with the owner it
            // was inserted under.
            DataContion.ExecuteUpdateSQL(GetType().Name, new String[] { "_OwnPayment", "_PaymentMoney", "_PreferenMoney" },
                new object[] { _OwnPayment == null ? 0 : _OwnPayment.ID, _PaymentMoney, _PreferenMoney },
                new string[] { "id" }, new object[] { this.ID });
        }

        public void Delete(IRelationHelper DataContion)
        {
            DataContion.ExecuteDeleteSQL(GetType().Name, new string[] { "id" }, new object[] { this.ID });
        }

        public void Load(System.Data.DataRow row, IRelationHelper DataContion)
        {
            if (row == null)
                return;
            this._id = Util.GetInt(row["id"]);
            this.OwnReceivingID = Util.GetInt(row["OwnReceivingID"]);
            // A stored 0 becomes a lookup of id 0 in the global container.
            this._OwnPayment = DatabaseManager.dbManager.GetDbcontainer.Query<PaymentEntry>("id", Util.GetInt(row["_OwnPayment"]));
            this._PaymentMoney = Util.GetDecimal(row["_PaymentMoney"]);
            this._PreferenMoney = Util.GetDecimal(row["_PreferenMoney"]);
        }

    }
}

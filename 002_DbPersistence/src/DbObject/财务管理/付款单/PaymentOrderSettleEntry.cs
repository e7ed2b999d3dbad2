/*
 * Stores one settlement line of a payment order, holding a payment amount and a discount amount,
 * and persists it as a relational row through IRelationHelper. Save chooses Insert or Update from
 * the ID, which only Insert and Load set. The row's table is named after the class, and its
 * columns are named after the private fields. A referenced PaymentOrderEntry is stored as its ID,
 * and Load rebuilds it from the object container.
 */
namespace DbPersistence.DbObject.财务管理.付款单
{
using System.Data;
    /// <summary>
    /// The owning payment order is kept twice: as a numeric id in _ownpaymentOrderId and as an
    /// object in _OwnPayment. The two are written to separate columns.
    /// </summary>
    public class PaymentOrderSettleEntry:IRelationDataBase
    {
        /// <summary>
        /// 所属付款单号
        /// </summary>
        private int _ownpaymentOrderId = 0;
        public int OwnPaymentOrderId
        {
            get { return _ownpaymentOrderId; }
            set { _ownpaymentOrderId = value; }
        }
        /// <summary>
        /// 付款单
        /// </summary>
        private PaymentOrderEntry _OwnPayment;
        public PaymentOrderEntry OwnPayment
        {
            get { return _OwnPayment; }
            set { _OwnPayment = value; }
        }
        /// <summary>
        /// 付款金额
        /// </summary>
        private decimal _PaymentMoney;
        public decimal PaymentMoney
        {
            get { return _PaymentMoney; }
            set { _PaymentMoney = value; }
        }
        /// <summary>
        /// 优惠金额
        /// </summary>
        private decimal _PreferenMoney;
        public decimal PreferenMoney
        {
            get { return _PreferenMoney; }
            set { _PreferenMoney = value; }
        }

        #region IRelationDataBase 成员
        /// <summary>
        /// Stays 0 until Insert gets a row id back or Load reads one. The class has no public
        /// setter for it.
        /// </summary>
        private int _id = 0;
        public int ID
        {
            get { return _id; }
        }

        /// <summary>
        /// Any ID of 0 or less counts as unsaved, so a new object, or one whose Insert returned
        /// early, goes down the insert path.
        /// </summary>
        public bool IsNew
        {
            get { return ID <= 0; }
        }

        public void Save(IRelationHelper DataContion)
        {
            if (IsNew) { Insert(DataContion); }
            else { Update(DataContion); }
        }

        /// <summary>
        /// Insert writes nothing, and leaves the object new, when no owning payment order id is
        /// set.
        /// </summary>
        public void Insert(IRelationHelper DataContion)
        {
            if (this._ownpaymentOrderId <= 0) return;
            // Column names and values are paired by position, so the two arrays must stay in the
            // same order. A null OwnPayment is stored as 0.
            _id = DataContion.ExecuteInsertSQL(this.GetType().Name, new string[] { 
                "_ownpaymentOrderId",
"_OwnPayment",
"_PaymentMoney",
"_PreferenMoney"         
            }, new object[] {
_ownpaymentOrderId,
_OwnPayment==null?0:_OwnPayment.ID,
_PaymentMoney ,
_PreferenMoney  
            });
        }

        /// <summary>
        /// Update leaves the owning payment order id unchanged. It only rewrites the payment
        /// reference and the two amounts of the row whose id equals ID.
        /// </summary>
        public void Update(IRelationHelper DataContion)
        {
            DataContion.ExecuteUpdateSQL(this.GetType().Name,
 new string[] {
                
 "_OwnPayment",
"_PaymentMoney",
"_PreferenMoney"             
 }, new object[] {
 
_OwnPayment==null?0:_OwnPayment.ID,
_PaymentMoney ,
_PreferenMoney   
 },
 new string[] { "id" },
 new object[] { ID });
        }

        public void Delete(IRelationHelper DataContion)
        {
            DataContion.ExecuteDeleteSQL(this.GetType().Name,
                new string[] { "id" }, new object[] { ID });
        }

        /// <summary>
        /// A null row leaves every field as it was. Otherwise each field is read from the column
        /// named after it, and the id column sets ID, so the object is no longer new.
        /// </summary>
        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;
            _id = Util.GetInt(row["id"]);
            _ownpaymentOrderId = Util.GetInt(row["_ownpaymentOrderId"]);
            // The payment is looked up by id in the shared object container, not through the
            // DataContion argument.
            _OwnPayment = DatabaseManager.dbManager.GetDbcontainer.Query<PaymentOrderEntry>("id",Util.GetInt(row["_OwnPayment"]));
            _PaymentMoney = Util.GetDecimal(row["_PaymentMoney"]);
            _PreferenMoney = Util.GetDecimal(row["_PreferenMoney"]);
        }

        #endregion
    }
}

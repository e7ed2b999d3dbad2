/*
 * Represents one goods return document: header fields, a customer, a settlement account and a list
 * of entry lines. It is stored two ways: Replication copies it into an object database, and Save,
 * Insert, Update, Delete and Load map it to a relational table named after the class. References
 * are written as IDs, with 0 for null, and Load resolves them again through the global db
 * container. Lines are saved only after the header, because each line needs the header ID as its
 * OwnStockReturnID.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using DbPersistence.DbObject.财务管理;

namespace DbPersistence.DbObject
{
    /// <summary>
    /// 退货单
    /// </summary>
    public class GoodsStockReturn : IDocument, IReplication, IRelationDataBase
    {
        #region IDocument 成员

        /// <summary>
        /// Insert, Update and Load use the field names as column names, so renaming a field means
        /// changing the same string in all three lists.
        /// </summary>
        private string _WorkId;
        public string WorkId
        {
            get { return _WorkId; }
            set { _WorkId = value; }
        }

        private DateTime _CreatTime;
        public DateTime CreatTime
        {
            get { return _CreatTime; }
            set { _CreatTime = value; }
        }

        private string _OptPerson;
        public string OptPerson
        {
            get { return _OptPerson; }
            set { _OptPerson = value; }
        }
        #endregion

        /// <summary>
        /// Written to column _Customer as the customer's ID, or 0 when null; Load reads it back as
        /// a Company.
        /// </summary>
        private ICustomer _Customer;
        /// <summary>
        /// 客户
        /// </summary>
        public ICustomer Customer
        {
            get { return _Customer; }
            set { _Customer = value; }
        }

        private string _CustomerName;
        /// <summary>
        /// 客户名称
        /// </summary>
        public string CustomerName
        {
            get { return _CustomerName; }
            set { _CustomerName = value; }
        }

        private decimal _TotaleMoney;
        /// <summary>
        /// 总价
        /// </summary>
        public decimal TotaleMoney
        {
            get { return _TotaleMoney; }
            set { _TotaleMoney = value; }
        }

        /// <summary>
        /// Kept as an int and converted with Enum.ToObject, so a stored number that EDocumentStat
        /// does not define still gives an enum value with that number rather than throwing.
        /// </summary>
        private int _NewStat;
        /// <summary>
        /// 状态
        /// </summary>
        public EDocumentStat Stat
        {
            get
            {
                return (EDocumentStat)Enum.ToObject(typeof(EDocumentStat), _NewStat);
            }
            set
            {
                _NewStat = (int)value;
            }
        }

        /// <summary>
        /// Insert, Update and Delete loop over this list directly, so it must not be null when they
        /// run; it starts as an empty list, so a new document meets this.
        /// </summary>
        private List<GoodsStockReturnEntry> _GoodsList = new List<GoodsStockReturnEntry>();
        /// <summary>
        /// 商品列表
        /// </summary>
        public List<GoodsStockReturnEntry> GoodsList
        {
            get { return _GoodsList; }
            set { _GoodsList = value; }
        }

        private string _Memo;
        /// <summary>
        /// 备注
        /// </summary>
        public string Memo
        {
            get { return _Memo; }
            set { _Memo = value; }
        }

        /// <summary>
        /// Stored as an int and converted the same way as Stat, so an unknown stored number still
        /// maps to an EPaySettleType value with that number.
        /// </summary>
        private int _SettleType;
        /// <summary>
        /// 结算方式
        /// </summary>
        public EPaySettleType SettleType
        {
            get
            {
                return (EPaySettleType)Enum.ToObject(typeof(EPaySettleType), _SettleType);
            }
            set
            {
                _SettleType = (int)value;
            }
        }

        /// <summary>
        /// Written to column _SettleAccount as its ID, or 0 when null; Load reads it back as an
        /// Account.
        /// </summary>
        private IAccount _SettleAccount;
        /// <summary>
        /// 结算账户
        /// </summary>
        public IAccount SettleAccount
        {
            get { return _SettleAccount; }
            set { _SettleAccount = value; }
        }

        private decimal _AdvanceMoney;
        /// <summary>
        /// 预收款
        /// </summary>
        public decimal AdvanceMoney
        {
            get { return _AdvanceMoney; }
            set { _AdvanceMoney = value; }
        }

        #region IReplication 成员

        /// <summary>
        /// Replicates the referenced objects first and points this document at what their
        /// Replication returns, so the saved document refers to the destination's instances.
        /// Because of the as-casts, a returned object of another type clears that reference. Null
        /// lines and lines without a stock log are skipped.
        /// </summary>
        public IReplication Replication(IObjectDatabase destination)
        {
            // A null destination returns null and leaves every reference unchanged.
            if (destination == null) return null;
            if (this.Customer != null)
                this.Customer = this.Customer.Replication(destination) as ICustomer;
            if (SettleAccount != null)
                SettleAccount = SettleAccount.Replication(destination) as IAccount;
            if (this.GoodsList != null)
            {
                foreach (var dev in this.GoodsList)
                {
                    if (dev != null && dev.StockLog != null)
                    {
                        dev.StockLog = dev.StockLog.Replication(destination) as GoodsStockLog;
                    }
                }
            }
            // Saves and returns this same instance, not a copy.
            destination.Save(this);
            return this;
        }

        #endregion

        #region IRelationDataBase 成员

        /// <summary>
        /// Stays 0 until Insert stores the generated key or Load reads the id column; IsNew treats
        /// any value &lt;= 0 as not yet stored.
        /// </summary>
        private int _id = 0;
        public int ID
        {
            get { return _id; }
        }

        public bool IsNew { get { return ID <= 0; } }

        /// <summary>
        /// Example: a fresh document has ID 0, so Save inserts it; if Insert sets ID to 15, a later
        /// Save updates row 15.
        /// </summary>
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
            // The column-name and value arrays are parallel: the i-th name gets the i-th value, so
            // the two must be kept in the same order and length.
            this._id = DataContion.ExecuteInsertSQL(this.GetType().Name,
               new string[] {      
                    "_WorkId",
                    "_CreatTime",
                    "_OptPerson" ,
                    "_Customer",
                    "_CustomerName", 
                    "_TotaleMoney" ,
                    "_NewStat" ,
                    "_Memo" ,
                    "_SettleType" ,
                    "_SettleAccount" ,
                    "_AdvanceMoney" ,
                },
               new object[] { 
                    Util.GetString(this._WorkId),
                    DataContion.GetSQLDateTime(this._CreatTime),
                    Util.GetString(this._OptPerson),
                      this._Customer == null ? 0 : this._Customer.ID,
                    Util.GetString(this._CustomerName),
                    this._TotaleMoney,
                     this._NewStat,
                     Util.GetString(this._Memo),
                     this._SettleType,
                      this._SettleAccount == null ? 0 : this._SettleAccount.ID,
                     this._AdvanceMoney
               }
               );
            // The header row must be written first, because each line takes the new ID as its
            // owner key; each line's own Save then inserts or updates it.
            foreach (var dev in this.GoodsList)
            {
                dev.OwnStockReturnID = this.ID;
                dev.Save(DataContion);
            }
        }

        public void Update(IRelationHelper DataContion)
        {
            // Writes the same columns as Insert, but only to the row whose id equals ID.
            DataContion.ExecuteUpdateSQL(this.GetType().Name,
                   new string[] {      
                    "_WorkId",
                    "_CreatTime",
                    "_OptPerson" ,
                    "_Customer",
                    "_CustomerName", 
                    "_TotaleMoney" ,
                    "_NewStat" ,
                    "_Memo" ,
                    "_SettleType" ,
                    "_SettleAccount" ,
                    "_AdvanceMoney" ,
                },
                new object[] { 
                    Util.GetString(this._WorkId),
                    DataContion.GetSQLDateTime(this._CreatTime),
                    Util.GetString(this._OptPerson),
                      this._Customer == null ? 0 : this._Customer.ID,
                    Util.GetString(this._CustomerName),
                    this._TotaleMoney,
                     this._NewStat,
                     Util.GetString(this._Memo),
                     this._SettleType,
                      this._SettleAccount == null ? 0 : this._SettleAccount.ID,
                     this._AdvanceMoney
               },
                   new string[] { "id" },
                   new object[] { this.ID });
            // Rows of lines that were removed from the list are deleted.
            Util.DeleteRemoved<GoodsStockReturnEntry>(DataContion, "OwnStockReturnID", ID, GoodsList);
            // Runs after the delete of stale rows, so only lines still in the list are stamped
            // with the owner ID and saved.
            foreach (var dev in this.GoodsList)
            {
                dev.OwnStockReturnID = this.ID;
                dev.Save(DataContion);
            }
        }

        /// <summary>
        /// Deletes every line before the header row, so no line row is left pointing at a removed
        /// header.
        /// </summary>
        public void Delete(IRelationHelper DataContion)
        {
            foreach (var dev in this.GoodsList)
            {
                dev.Delete(DataContion);
            }
            DataContion.ExecuteDeleteSQL(this.GetType().Name,
              new string[] { "id" },
              new object[] { this.ID }
              );
        }

        public void Load(DataRow row, IRelationHelper DataContion)
        {
            // A null row leaves the object unchanged, including its ID.
            if (row == null) return;
            // _id is set first, because the GoodsList query at the end filters on ID.
            _id = Util.GetInt(row["id"]);
            _WorkId = Util.GetString(row["_WorkId"]);
            _CreatTime = Util.GetDateTime(row["_CreatTime"]);
            _OptPerson = Util.GetString(row["_OptPerson"]);
            _CustomerName = Util.GetString(row["_CustomerName"]);
            // The customer is resolved as the concrete type Company by the stored ID.
            _Customer = DatabaseManager.dbManager.GetDbcontainer.Query<Company>(
                "id", Util.GetInt(row["_Customer"]));

            _TotaleMoney = Util.GetDecimal(row["_TotaleMoney"]);
            _NewStat = Util.GetInt(row["_NewStat"]);
            _Memo = Util.GetString(row["_Memo"]);
            _SettleType = Util.GetInt(row["_SettleType"]);
            // The settlement account is resolved as Account by the stored ID.
            _SettleAccount = DatabaseManager.dbManager.GetDbcontainer.Query<Account>(
              "id", Util.GetInt(row["_SettleAccount"]));
            _AdvanceMoney = Util.GetDecimal(row["_AdvanceMoney"]);

            // Replaces the list with every entry whose OwnStockReturnID equals this ID.
            GoodsList = DatabaseManager.dbManager.GetDbcontainer.QueryList<GoodsStockReturnEntry>(
              "OwnStockReturnID", ID);

        }

        #endregion
    }
}

/*
 * Holds one customer follow-up visit and maps it to a relational table named after the class. Save
 * chooses Insert or Update from the numeric ID. Insert stores the generated key back into the
 * object, and Load rebuilds the object from a DataRow, resolving the customer through the shared
 * database container by its stored ID. Replication copies the record into another object database
 * after first replicating its customer.
 */
using System;

namespace DbPersistence.DbObject
{
    /// <summary>
    /// 客户访问对象
    /// </summary>
    public class CustVistInfo : IReplication,IRelationDataBase
    {
        /// <summary>
        /// Linked customer; only its ID is persisted, in the _Cust column, and 0 is written when it
        /// is null.
        /// </summary>
        private Customer _Cust;
        public Customer Cust
        {
            get { return _Cust; }
            set
            {
                if (_Cust != value)
                {
                    _Cust = value;
                }
            }
        }
        /// <summary>
        /// 回访方式
        /// </summary>
        private string _VisitMethod;
        public string VisitMethod
        {
            get { return _VisitMethod; }
            set
            {
                if (_VisitMethod != value)
                {
                    _VisitMethod = value;
                }
            }
        }

        /// <summary>
        /// The five choices offered for VisitMethod; nothing in this class checks VisitMethod
        /// against this list, so any string can be stored.
        /// </summary>
        public static string[] VisitMethods = new string[] { "电话", "网络", "短信", "上门", "其它" };

        /// <summary>
        /// 下次回访日期
        /// </summary>
        private DateTime _NextVisitDate;
        public DateTime NextVisitDate
        {
            get { return _NextVisitDate; }
            set
            {
                if (_NextVisitDate != value)
                {
                    _NextVisitDate = value;
                }
            }
        }
        /// <summary>
        /// 本次访问时间
        /// </summary>
        private DateTime _VisitDate;
        public DateTime VisitDate
        {
            get { return _VisitDate; }
            set
            {
                if (_VisitDate != value)
                {
                    _VisitDate = value;
                }
            }
        }
        /// <summary>
        /// 访问人
        /// </summary>
        private string _VisitStaff;
        public string VisitStaff
        {
            get { return _VisitStaff; }
            set
            {
                if (VisitStaff != value)
                {
                    _VisitStaff = value;
                }
            }
        }
        /// <summary>
        /// 访问内容
        /// </summary>
        private string _VisitContent;
        public string VisitContent
        {
            get { return _VisitContent; }
            set
            {
                if (_VisitContent != value)
                {
                    _VisitContent = value;
                }
            }
        }

        #region IReplication Members

        /// <summary>
        /// Returns null without saving when there is no destination. The customer is replicated
        /// before Save so that the _Cust value written is the ID of the customer as returned by the
        /// destination. This reassigns the field on this instance, and the method returns the same
        /// object rather than a copy.
        /// </summary>
        public DbPersistence.DbObject.IReplication Replication(DbPersistence.IObjectDatabase destination)
        {
            if (destination == null)
                return null;

            if (_Cust != null)
                _Cust = _Cust.Replication(destination) as Customer;

            destination.Save(this);
            return this;
        }

        #endregion
        #region IRelationDataBase Members
        /// <summary>
        /// Numeric key; 0 until Insert assigns the value returned by ExecuteInsertSQL or Load reads
        /// the id column.
        /// </summary>
        private int _id = 0;
        public int ID
        {
            get { return _id; }
        }
        /// <summary>
        /// Any ID of 0 or below counts as unsaved, which is how Save decides between Insert and
        /// Update.
        /// </summary>
        public bool IsNew
        {
            get { return ID <= 0; }
        }
        public void Save(IRelationHelper DataContion)
        {
            if (this.IsNew)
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
            // Column names and values are matched by position, so both arrays must change
            // together; the table name is the class name. Dates go through GetSQLDateTime and
            // strings through Util.GetString before they are passed on.
            this._id = DataContion.ExecuteInsertSQL(this.GetType().Name
                , new string[]{
                        "_Cust", "_VisitMethod", "_NextVisitDate",
                        "_VisitDate","_VisitStaff",
                        "_VisitContent"
                }, new object[]{
                        this._Cust==null?0:this._Cust.ID,Util.GetString(this._VisitMethod),DataContion.GetSQLDateTime(this._NextVisitDate),
                        DataContion.GetSQLDateTime(this._VisitDate),Util.GetString(this._VisitStaff),
                        Util.GetString(this._VisitContent)
                }
                );
        }
        public void Update(IRelationHelper DataContion)
        {
            // Writes the same six columns as Insert, in the same order, to the row whose id equals
            // ID.
            DataContion.ExecuteUpdateSQL(this.GetType().Name
                , new string[]{
                        "_Cust", "_VisitMethod", "_NextVisitDate",
                        "_VisitDate","_VisitStaff",
                        "_VisitContent"
                }
                , new object[]{
                        this._Cust==null?0:this._Cust.ID,Util.GetString(this._VisitMethod),DataContion.GetSQLDateTime(this._NextVisitDate),
                        DataContion.GetSQLDateTime(this._VisitDate),Util.GetString(this._VisitStaff),
                        Util.GetString(this._VisitContent)
                }
                , new string[]{
                        "id"
                }, new object[]{
                        this.ID
                }
            );
        }
        public void Delete(IRelationHelper DataContion)
        {
            // Removes only this record's row by id; the linked customer row is left in place.
            DataContion.ExecuteDeleteSQL(this.GetType().Name
                    , new string[] { "id" }
                    , new object[] { this.ID }
            );
        }
        public void Load(System.Data.DataRow row, IRelationHelper DataContion)
        {
            // A null row leaves every field unchanged.
            if (row == null)
                return;

            this._id = Util.GetInt(row["id"]);
            // The customer is looked up by the stored ID through the global container, not through
            // DataContion.
            this._Cust = DatabaseManager.dbManager.GetDbcontainer.Query<Customer>("id", Util.GetInt(row["_Cust"]));
            this._VisitMethod = Util.GetString(row["_VisitMethod"]);
            this._NextVisitDate = Util.GetDateTime(row["_NextVisitDate"]);
            this._VisitDate = Util.GetDateTime(row["_VisitDate"]);
            this._VisitStaff = Util.GetString(row["_VisitStaff"]);
            this._VisitContent = Util.GetString(row["_VisitContent"]);
        }
        #endregion
    }
}

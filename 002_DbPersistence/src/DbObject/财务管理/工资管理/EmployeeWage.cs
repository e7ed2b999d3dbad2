/*
 * Holds one employee's wage for a month, with the account it was paid from and a list of detail
 * entries. It can be stored in two ways. Replication copies the account, each entry's employee and
 * each entry's wage columns into the destination and points this object at those copies before
 * saving it. Relational Insert writes the main row, then saves each entry under the new id. Update
 * rewrites the main row, removes entries that are gone and saves the rest. Load reads the main
 * row, then fetches the account and the entries through the shared DatabaseManager container,
 * using the ids it has just read.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DbPersistence.DbObject.商品管理;
using DbPersistence.ImpPersistence;

namespace DbPersistence.DbObject.财务管理.工资管理
{
    /// <summary>
    /// 员工月度工资
    /// </summary>
    public class EmployeeWage : IReplication, IRelationDataBase
    {
        #region 字段列

        /// <summary>
        /// 唯一标识
        /// </summary>
        private string FGuid;
        /// <summary>
        /// Has no default, so it stays null until it is set or loaded. Like the other setters in
        /// this region, it assigns only when the value differs, and nothing else reacts to the
        /// change.
        /// </summary>
        public string Guid
        {
            get { return FGuid; }
            set
            {
                if (FGuid != value)
                    FGuid = value;
            }
        }

        /// <summary>
        /// Holds a full DateTime; nothing in this class cuts it down to year and month.
        /// </summary>
        private DateTime FYYYYMM;
        /// <summary>
        ///　年月　时间
        /// </summary>
        public DateTime YYYYMM
        {
            get { return FYYYYMM; }
            set
            {
                if (FYYYYMM != value)
                    FYYYYMM = value;
            }
        }

        private decimal FOughtWage;
        /// <summary>
        /// 本月应发工资
        /// </summary>
        public decimal OughtWage
        {
            get { return FOughtWage; }
            set
            {
                if (FOughtWage != value)
                    FOughtWage = value;
            }
        }

        private decimal FPayWage;
        /// <summary>
        /// 本月实发工资
        /// </summary>
        public decimal PayWage
        {
            get { return FPayWage; }
            set
            {
                if (FPayWage != value)
                    FPayWage = value;
            }
        }

        private bool FIsPay;
        /// <summary>
        /// 是否支付了
        /// </summary>
        public bool IsPay
        {
            get { return FIsPay; }
            set
            {
                if (FIsPay != value)
                    FIsPay = value;
            }
        }
        
        private DateTime FPayDate;
        /// <summary>
        /// 支付工资的日期
        /// </summary>
        public DateTime PayDate
        {
            get { return FPayDate; }
            set
            {
                if (FPayDate != value)
                    FPayDate = value;
            }
        }

        private string FPayStaff;
        /// <summary>
        /// 支付工资的员工
        /// </summary>
        public string PayStaff
        {
            get { return FPayStaff; }
            set
            {
                if (FPayStaff != value)
                    FPayStaff = value;
            }
        }

        /// <summary>
        /// Saved as the account's ID, or 0 when null. Load turns that number back into an Account
        /// by querying id.
        /// </summary>
        private Account _PayAccount;
        /// <summary>
        /// 支付工资的账户
        /// </summary>
        public Account PayAccount
        {
            get { return _PayAccount; }
            set { _PayAccount = value; }
        }

        private EPaySettleType _SettleType;
        /// <summary>
        /// 工资结算类型
        /// </summary>
        public EPaySettleType SettleType
        {
            get { return _SettleType; }
            set { _SettleType = value; }
        }

        /// <summary>
        /// The getter creates an empty list on first use, so it never returns null, even after the
        /// setter was given null.
        /// </summary>
        private List<EmployeeWageEntry> _theWageEntryList;
        /// <summary>
        /// 本月的明细的工资情况的信息
        /// </summary>
        public List<EmployeeWageEntry> TheWageEntryList
        {
            get
            {
                if (_theWageEntryList == null)
                    _theWageEntryList = new List<EmployeeWageEntry>();
                return _theWageEntryList;
            }
            set
            {
                _theWageEntryList = value;
            }
        }

        #endregion

        /// <summary>
        /// Finds an existing copy by the FGuid field. Only when none exists are the referenced
        /// objects replicated and this instance saved. An existing copy is returned as it is, and
        /// this object is left unchanged.
        /// </summary>
        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null)
                return null;

            EmployeeWage self = destination.Query<EmployeeWage>("FGuid", Util.GetString(FGuid));

            if (self == null)
            {
                // The replicated references are written back into this object itself, so after the
                // call it points at destination objects.
                if (this.PayAccount != null)
                    this.PayAccount = this.PayAccount.Replication(destination) as Account;

                if (this.TheWageEntryList != null)
                {
                    foreach (EmployeeWageEntry objEntry in this.TheWageEntryList)
                    {
                        if (objEntry == null)
                            continue;
                        if (objEntry.Emp != null)
                            objEntry.Emp = objEntry.Emp.Replication(destination) as Employee;

                        if (objEntry.WageColumns != null)
                        {
                            foreach (EmployeeWageColumnEntry columnEntry in objEntry.WageColumns)
                            {
                                // Skips null entries and entries with no wage column; the others
                                // get their column replaced by the destination's copy.
                                if (columnEntry == null || columnEntry.theWageCloumn == null)
                                    continue;
                                columnEntry.theWageCloumn = columnEntry.theWageCloumn.Replication(destination) as WageColumn;
                            }
                        }
                    }
                }

                // This same instance, now pointing at destination objects, is what gets saved and
                // returned.
                self = this;
                destination.Save(self);
            }
            return self;
        }

        /// <summary>
        /// Stays 0 until Insert or Load sets it; IsNew counts 0 or below as not yet stored.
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

        /// <summary>
        /// New records are inserted along with their entries; stored ones are updated, which also
        /// saves their entries again.
        /// </summary>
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
            // The id must be set before the entries are saved, because each entry takes it as
            // OwnWageID.
            this._id = DataContion.ExecuteInsertSQL(this.GetType().Name,
                new string[] { "FGuid", "FYYYYMM", "FOughtWage", "FPayWage", "FIsPay", "FPayDate", "FPayStaff", "PayAccount", "SettleType" },
                new object[] { Util.GetString(this.FGuid), DataContion.GetSQLDateTime(this.FYYYYMM), this.FOughtWage, this.FPayWage, this.FIsPay, DataContion.GetSQLDateTime(this.FPayDate), Util.GetString(this.FPayStaff), PayAccount == null ? 0 : PayAccount.ID, (int)this.SettleType });

            if (TheWageEntryList != null)
            {
                foreach (EmployeeWageEntry entry in TheWageEntryList)
                {
                    if (entry != null)
                    {
                        // Points each entry at this wage, including entries added to the list
                        // after loading.
                        entry.OwnWageID = this.ID;
                        entry.Save(DataContion);
                    }
                }
            }
        }

        public void Update(IRelationHelper DataContion)
        {
            // Entries are saved again on every update. Entries removed from the list are
            // deleted from the store first.
            DataContion.ExecuteUpdateSQL(GetType().Name,
                new string[] { "FGuid", "FYYYYMM", "FOughtWage", "FPayWage", "FIsPay", "FPayDate", "FPayStaff", "PayAccount", "SettleType" },
                new object[] { Util.GetString(this.FGuid), DataContion.GetSQLDateTime(this.FYYYYMM), this.FOughtWage, this.FPayWage, this.FIsPay, DataContion.GetSQLDateTime(this.FPayDate), Util.GetString(this.FPayStaff), PayAccount == null ? 0 : PayAccount.ID, (int)this.SettleType },
                new string[] { "id" },
                new object[] { ID });


            if (TheWageEntryList != null)
            {
                Util.DeleteRemoved<EmployeeWageEntry>(DataContion, "OwnWageID", this.ID, TheWageEntryList);
                foreach (EmployeeWageEntry entry in TheWageEntryList)
                {
                    if (entry != null)
                    {
                        // Set again on every update, so an entry moved in from another wage is
                        // saved under this one.
                        entry.OwnWageID = this.ID;
                        entry.Save(DataContion);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes each entry currently in the list first, then the main row matched by id.
        /// </summary>
        public void Delete(IRelationHelper DataContion)
        {
            if (TheWageEntryList != null)
            {
                foreach (EmployeeWageEntry entry in TheWageEntryList)
                {
                    if (entry != null)
                    {
                        entry.Delete(DataContion);
                    }
                }
            }
            DataContion.ExecuteDeleteSQL(GetType().Name, new string[] { "id" }, new object[] { ID });
        }

        public void Load(System.Data.DataRow row, IRelationHelper DataContion)
        {
            if (row == null)
                return;
            // Read first because the entry lookup at the end of this method uses this id.
            _id = Util.GetInt(row["id"]);

            this.FGuid = Util.GetString(row["FGuid"]);
            this.FYYYYMM = Util.GetDateTime(row["FYYYYMM"]);
            this.FOughtWage = Util.GetDecimal(row["FOughtWage"]);
            this.FPayWage = Util.GetDecimal(row["FPayWage"]);
            this.FIsPay = Util.GetBoolean(row["FIsPay"]);
            this.FPayDate = Util.GetDateTime(row["FPayDate"]);
            this.FPayStaff = Util.GetString(row["FPayStaff"]);
            // Goes through the global DatabaseManager container, not the helper passed in. A
            // stored 0 becomes a lookup of id 0.
            this.PayAccount = DatabaseManager.dbManager.GetDbcontainer.Query<Account>("id", Util.GetInt(row["PayAccount"]));
            this.SettleType = (EPaySettleType)Util.GetInt(row["SettleType"]);


            // Replaces any list already held with the entries whose OwnWageID equals this record's
            // id.
            this.TheWageEntryList = DatabaseManager.dbManager.GetDbcontainer.QueryList<EmployeeWageEntry>("OwnWageID", this.ID);
        }
    }
}

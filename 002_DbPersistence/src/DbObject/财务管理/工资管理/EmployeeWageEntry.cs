/*
 * Holds one employee's line in a wage sheet, tied to its sheet by OwnWageID and owning a list of
 * per-column wage entries. Save inserts or updates the row, then sets each child's OwnWageEntryID
 * to this row's id and saves that child. Delete removes the children before the row. Load reads
 * the row, then fetches the employee and the children from the shared container by id.
 */
using System.Collections.Generic;
using System.Text;
using System.Data;

namespace DbPersistence.DbObject.财务管理.工资管理
{
    public class EmployeeWageEntry : IRelationDataBase
    {
        /// <summary>
        /// Stored in the database only as the employee's ID.
        /// </summary>
        private Employee FEmp;
        private string _DepartMentName;
        private string _Name;
        private List<EmployeeWageColumnEntry> FWageColumns;

        public Employee Emp
        {
            get { return FEmp; }
            set { if (FEmp != value) FEmp = value; }
        }
        public string DepartMentName
        {
            get { return _DepartMentName; }
            set { _DepartMentName = value; }
        }
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        public List<EmployeeWageColumnEntry> WageColumns
        {
            get
            {
                // The list is created on first read, so the getter never returns null even after
                // null is assigned.
                if (FWageColumns == null)
                    FWageColumns = new List<EmployeeWageColumnEntry>();
                return FWageColumns;
            }
            set { FWageColumns = value; }
        }

        private decimal FOughtWage;

        public decimal OughtWage
        {
            get { return FOughtWage; }
            set { if (FOughtWage != value) FOughtWage = value; }
        }

        private decimal FPayWage;

        public decimal PayWage
        {
            get { return FPayWage; }
            set { if (FPayWage != value) FPayWage = value; }
        }

        private bool FIsPay;

        public bool IsPay
        {
            get { return FIsPay; }
            set { if (FIsPay != value) FIsPay = value; }
        }

        /// <summary>
        /// The id of the owning wage sheet. It must be positive before Insert writes anything.
        /// </summary>
        private int _OwnWageID;

        public int OwnWageID
        {
            set { _OwnWageID = value; }
            get { return _OwnWageID; }
        }

        #region 关系数据库实体必要的方法

        private int _id = 0;
        public int ID { get { return _id; } }
        public bool IsNew { get { return ID <= 0; } }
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
            // With no owning sheet, nothing is written, _id stays 0 and IsNew stays true, so a
            // later Save tries Insert again. The children are not saved either.
            if (OwnWageID <= 0) return;
            // The employee is written as its ID, or 0 when there is no employee.
            _id = DataContion.ExecuteInsertSQL(this.GetType().Name,
                  new string[] { "OwnWageID", "FEmp", "_DepartMentName", "_Name", "FOughtWage", "FPayWage", "FIsPay" },
                  new object[] { OwnWageID, FEmp == null ? 0 : FEmp.ID,
                      Util.GetString(_DepartMentName), 
                      Util.GetString(_Name),FOughtWage,FPayWage,FIsPay
                  });
            if (WageColumns != null)
                foreach (var item in WageColumns)
                {
                    if (item != null)
                    {
                        // Each child is linked to the id just returned before it is saved. The
                        // child's own Save then chooses between insert and update.
                        item.OwnWageEntryID = ID;
                        item.Save(DataContion);
                    }
                }
        }
        public void Update(IRelationHelper DataContion)
        {
            // OwnWageID is not among the updated columns, so the owning sheet keeps the value
            // written by Insert.
            DataContion.ExecuteUpdateSQL(this.GetType().Name,
                new string[] { "FEmp", "_DepartMentName", "_Name", "FOughtWage", "FPayWage", "FIsPay" },
                new object[] { FEmp == null ? 0 : FEmp.ID, 
                    Util.GetString(_DepartMentName), Util.GetString(_Name), FOughtWage, FPayWage, FIsPay
                },
                new string[] { "id" },
                new object[] { this.ID });
            if (WageColumns != null)
                foreach (var item in WageColumns)
                {
                    if (item != null)
                    {
                        // Children are re-linked and saved, but a child removed from the list
                        // keeps its database row, because only the children still in the list are
                        // touched.
                        item.OwnWageEntryID = ID;
                        item.Save(DataContion);
                    }
                }
        }
        public void Delete(IRelationHelper DataContion)
        {
            // Children are deleted first so that no column entries keep pointing at a removed row.
            foreach (var item in WageColumns)
            {
                item.Delete(DataContion);
            }
            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" }, new object[] { this.ID });
        }
        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;
            this._id = Util.GetInt(row["id"]);
            OwnWageID = Util.GetInt(row["OwnWageID"]);
            // The employee is fetched by the stored id through the shared container.
            FEmp = DatabaseManager.dbManager.GetDbcontainer.Query<Employee>("id", Util.GetInt(row["FEmp"]));
            _DepartMentName = Util.GetString(row["_DepartMentName"]);
            _Name = Util.GetString(row["_Name"]);
            FOughtWage = Util.GetDecimal(row["FOughtWage"]);
            FPayWage = Util.GetDecimal(row["FPayWage"]);
            FIsPay = Util.GetBoolean(row["FIsPay"]);
            // This must come after _id is set, because the children are queried by this row's ID.
            WageColumns = DatabaseManager.dbManager.GetDbcontainer.QueryList<EmployeeWageColumnEntry>("OwnWageEntryID",ID);
        }
        #endregion
    }
}

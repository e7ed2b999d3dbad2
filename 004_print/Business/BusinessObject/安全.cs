/*
 * Gives the business layer the shop's own enterprise record, and wraps a stored commission entry
 * so that an employee object comes back even when the entry holds only a name.
 */
using Db = DbPersistence.DbObject;
using DbEnterprise = DbPersistence.DbObject.公司管理;

namespace Business.BusinessObject.安全
{
    /// <summary>
    /// 当前运行环境
    /// </summary>
    public static class Config
    {
        /// <summary>
        /// 本店：保存的本连锁机构，尚未保存时为新机构
        /// </summary>
        public static DbEnterprise.Enterprise CurEnterprise
        {
            get
            {
                // Returns the first stored Enterprise in the order Load yields them; any further
                // records are ignored, and the store is read again on every access.
                foreach (DbEnterprise.Enterprise e in DataPortal.Load<DbEnterprise.Enterprise>())
                    return e;
                // With nothing stored, a fresh unsaved Enterprise is returned rather than null;
                // nothing is written here.
                return new DbEnterprise.Enterprise();
            }
        }
    }
}

namespace Business.BusinessObject.提成
{
    /// <summary>
    /// 员工施工提成分录
    /// </summary>
    public class EmployeeDeductEntry
    {
        internal readonly Db.提成管理.ProjectDeductEntry Data;

        internal EmployeeDeductEntry(Db.提成管理.ProjectDeductEntry data)
        {
            Data = data;
        }

        /// <summary>
        /// 施工员工
        /// </summary>
        public Db.Employee SubDeductEntry
        {
            get
            {
                if (Data.DeductEmployee != null)
                    return Data.DeductEmployee;
                // With no linked employee, a new unsaved Employee carrying only the entry's stored
                // name is returned in its place.
                Db.Employee employee = new Db.Employee();
                employee.Name = Data.DeductEmployeeName;
                return employee;
            }
        }
    }
}

/*
 * Declares an empty class with only a default constructor.
 */
namespace DbPersistence.DbObject.提成管理.员工绩效
{
    public class EmployeePerformance
    {
        public EmployeePerformance()
        {

        }
    }
}

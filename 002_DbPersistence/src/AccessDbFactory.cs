using DbPersistence.DbObject;
using System.Data.OleDb;

namespace DbPersistence
{
    /// <summary>
    /// Access数据库访问
    /// </summary>
    public class AccessDbFactory : 数据库工厂.SqlDbFactory, DbFactory
    {
    }
}

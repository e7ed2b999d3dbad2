/*
 * Supplies databases through one sqlDatabaseService made in the constructor. Single and remote
 * requests both go to OpenDatabase, while local ones go to OpenDatabaseLocal; CloseDatabase closes
 * through that same service.
 */
using System;
using DbPersistence.ImpPersistence.SQL;

namespace DbPersistence.数据库工厂
{
    public class SqlDbFactory : DbFactory
    {
        /// <summary>
        /// Shared by every open and close call on this factory instance.
        /// </summary>
        IObjectDatabaseService dbServer = null;
       

        public SqlDbFactory()
        {
            dbServer = new sqlDatabaseService();
        }
        
        #region DbFactory 成员

        public IObjectDatabase CreatSingleDb( string DataBaseName)
        {
            return dbServer.OpenDatabase(DataBaseName);
        }

        public IObjectDatabase CreatLocalServerDb(string DataBaseName)
        {
            return dbServer.OpenDatabaseLocal(DataBaseName);
        }

        public IObjectDatabase CreatRemoteServerDb(string DataBaseName)
        {
            // Same call as CreatSingleDb; nothing here tells single and remote apart.
            return dbServer.OpenDatabase(DataBaseName);
        }

        public void CloseDatabase()
        {
            // Backup and restore always throw, so callers of this factory must not rely on them.
            dbServer.CloseDatabase();
        }

        public void BackUpdatabase(string backFileName)
        {
            throw new NotSupportedException();
        }

        public void RestoreDatabase(string backFileName)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}

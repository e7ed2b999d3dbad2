/*
 * Opens object databases through one db4o-backed service created in the constructor, in
 * single-file, local-server or remote-server mode, and forwards close, backup and restore to that
 * same service. Remote mode first reads the port, user name and password from the application
 * settings.
 */
using System;
using DbPersistence.Impdb4oPersistence;
using DbPersistence;
using System.Configuration;


namespace DbPersistence
{
    public class Db4oDbFactory:DbFactory
    {
        /// <summary>
        /// Created once per factory, and all open, close, backup and restore calls go to this one
        /// instance.
        /// </summary>
        private IObjectDatabaseService dbServer = null;

        public Db4oDbFactory()
        {
            dbServer = new db4oDatabaseService();
        }

        public IObjectDatabase CreatSingleDb(string DataBaseName)
        {
            return dbServer.OpenDatabase(DataBaseName);
        }

        public IObjectDatabase CreatLocalServerDb(string DataBaseName)
        {
            return dbServer.OpenDatabaseLocal(DataBaseName);
        }

        public IObjectDatabase CreatRemoteServerDb(string DataBaseName)
        {
            // The port falls back to Util.dbServerPort in three cases: the serverPort setting is
            // missing (Convert.ToInt32 of null gives 0), it is not positive, or it is not a number
            // (the conversion throws).
            int port = Util.dbServerPort;

            try
            {
                port = Convert.ToInt32(ConfigurationManager.AppSettings["serverPort"]);
                if (port <= 0)
                {
                    port = Util.dbServerPort;
                }
            }
            catch
            {
                port = Util.dbServerPort;
            }

            string userName = ConfigurationManager.AppSettings["userName"];
            string passWord = ConfigurationManager.AppSettings["passWord"];

            Util.setEvnt(DataBaseName, port, userName, passWord);

            return dbServer.OpenDatabase(Util.YapFileName, Util.dbServerPort, Util.userName, Util.passWord);
        }

        public void CloseDatabase()
        {
            if (dbServer != null)
            {
                dbServer.CloseDatabase();
            }
        }

        public void BackUpdatabase(string backFileName)
        {
            dbServer.BackupDatabase(backFileName);
        }

        public void RestoreDatabase(string backFileName)
        {
            dbServer.RestoreDatabase(backFileName);
        }

    }
}

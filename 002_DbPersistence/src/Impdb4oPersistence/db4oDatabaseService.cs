/*
 * Sets up db4o and manages the database files it opens. The constructor fills in the shared db4o
 * configuration: lazy queries, diagnostics to trace, field indexes, UUIDs and version numbers.
 * Settings on that configuration take effect for containers opened afterwards, so the constructor
 * and ConfigDatabase need to run before any open call. Containers and servers are kept in
 * dbContainerOptFactory by database name, so opening the same name again reuses what is there.
 * There are three ways to open: the file directly, an embedded server on port 0 with a client, or
 * a network server on a given port with one granted login. Close, drop, backup and restore all
 * close containers before touching the file.
 */
using System;
using Db4objects.Db4o;
using Db4objects.Db4o.Query;
using Db4objects.Db4o.Config;
using DbPersistence.DbObject;
using Db4objects.Db4o.Diagnostic;
using System.IO;
using DbPersistence.ImpPersistence;
using DbPersistence.DbObject.报表;
using DbPersistence.DbObject.会员管理;
using DbPersistence.DbObject.财务管理;
using DbPersistence.DbObject.财务管理.收款单;
using DbPersistence.DbObject.商品管理;
using DbPersistence.DbObject.商品管理.商品单据.商品调拨单;
using DbPersistence.DbObject.商品管理.库存管理;
using DbPersistence.DbObject.提成管理;

namespace DbPersistence.Impdb4oPersistence
{
    public class db4oDatabaseService : IObjectDatabaseService, IDisposable
    {
        public db4oDatabaseService()
        {
            Db4oFactory.Configure().DetectSchemaChanges(true);
            Db4oFactory.Configure().OptimizeNativeQueries(true);
            Db4oFactory.Configure().ExceptionsOnNotStorable(true); // 持久化不成功,会抛异常
            Db4oFactory.Configure().LockDatabaseFile(false); // 以文件存储时是否需要独占

            // Lazy mode means query results are worked out as they are read, not all at once when
            // the query runs.
            Db4oFactory.Configure().Queries().EvaluationMode(QueryEvaluationMode.LAZY);
            Db4oFactory.Configure().Diagnostic().AddListener(new DiagnosticToTrace());

            // Indexes are named by private field name as a string, so renaming one of these fields
            // silently drops its index.
            Db4oFactory.Configure().ObjectClass(typeof(WorkOrder)).ObjectField("_WorkId").Indexed(true);
            Db4oFactory.Configure().ObjectClass(typeof(WorkOrder)).ObjectField("_CreatTime").Indexed(true);
            Db4oFactory.Configure().ObjectClass(typeof(WorkOrder)).ObjectField("_SettleTime").Indexed(true);
            Db4oFactory.Configure().ObjectClass(typeof(WorkOrder)).ObjectField("_Customer").Indexed(true);

            Db4oFactory.Configure().ObjectClass(typeof(GoodsStock)).ObjectField("_WorkId").Indexed(true);

            Db4oFactory.Configure().ObjectClass(typeof(GoodsStockLog)).ObjectField("_TheWorkId").Indexed(true);
            Db4oFactory.Configure().ObjectClass(typeof(GoodsStockLog)).ObjectField("_CreatDate").Indexed(true);
            Db4oFactory.Configure().ObjectClass(typeof(GoodsStockLog)).ObjectField("_OwnGoods").Indexed(true);

            Db4oFactory.Configure().ObjectClass(typeof(GoodsInner)).ObjectField("_WorkId").Indexed(true);

            Db4oFactory.Configure().ObjectClass(typeof(MemberCard)).ObjectField("_MemberNubmer").Indexed(true);
            Db4oFactory.Configure().ObjectClass(typeof(MemberCardLog)).ObjectField("_CreatTime").Indexed(true);
            Db4oFactory.Configure().ObjectClass(typeof(PaymentReceiving)).ObjectField("_CreatTime").Indexed(true);
            Db4oFactory.Configure().ObjectClass(typeof(PaymentEntry)).ObjectField("_WorkId").Indexed(true);

            // GoodsRedeploy keeps WorkId in an automatic property, so its hidden backing field is
            // named in that generated form.
            Db4oFactory.Configure().ObjectClass(typeof(GoodsRedeploy)).ObjectField("<WorkId>k__BackingField").Indexed(true);

            Db4oFactory.Configure().ObjectClass(typeof(GoodsStockReturn)).ObjectField("_WorkId").Indexed(true);

            Db4oFactory.Configure().ObjectClass(typeof(GoodsStockReturnLog)).ObjectField("_TheWorkId").Indexed(true);


            Db4oFactory.Configure().ObjectClass(typeof(GoodsProfitAndLoss)).ObjectField("_WorkId").Indexed(true);


            Db4oFactory.Configure().ObjectClass(typeof(ProjectDeductEntry)).ObjectField("_WorkId").Indexed(true);


            Db4oFactory.Configure().ObjectClass(typeof(MemberCardLog)).ObjectField("_GUID").Indexed(true);
            Db4oFactory.Configure().ObjectClass(typeof(ReportItem)).ObjectField("_WorkId").Indexed(true);

            Db4oFactory.Configure().ObjectClass(typeof(MemberCard)).ObjectField("_MemberNubmer").Indexed(true);
            Db4oFactory.Configure().ObjectClass(typeof(MemberCard)).ObjectField("_Encoding").Indexed(true);

            // Int32.MaxValue is the widest setting, turning UUIDs and version numbers on for every
            // stored class.
            Db4oFactory.Configure().GenerateUUIDs(Int32.MaxValue);
            Db4oFactory.Configure().GenerateVersionNumbers(Int32.MaxValue);
        }

        /// <summary>
        /// Throws for a null or empty name. A cached container is reused. Otherwise the factory
        /// supplies the file to open, the file is opened directly, and the new container is cached
        /// under the requested name.
        /// </summary>
        public IObjectDatabase OpenDatabase(string DataBaseName)
        {
            if (string.IsNullOrEmpty(DataBaseName))
            {
                throw new Exception("指定要打开的数据库文件名为空!");
            }

            IObjectContainer container = dbContainerOptFactory.GetObjectContainer(DataBaseName);
            if (container == null)
            {
                try
                {
                    dbServerStat serverStat = dbContainerOptFactory.OpenServer(DataBaseName);//获得数据库的服务器进程

                    container = Db4oFactory.OpenFile(Util.dbFilePath(serverStat.DbTemFileName));

                    if (container == null)
                        throw (new Exception("创建数据库 \"" + Util.dbFilePath(DataBaseName) + "\"　失败."));
                    serverStat.dbContainer = container;
                    dbContainerOptFactory.SetDbServer(DataBaseName, serverStat);
                    dbContainerOptFactory.SetObjectContainer(DataBaseName, container);
                }
                catch (Exception ex)
                {
                    // Any failure is thrown again with the same message and the original as its
                    // inner exception.
                    throw new Exception(ex.Message, ex);
                }
            }
            // Each call returns a new wrapper, but calls with the same name share the one cached
            // container.
            return new db4oDatabase(container);
        }

        /// <summary>
        /// Opens through an embedded server and caches the client container under the same name, so
        /// later calls skip the server entirely.
        /// </summary>
        public IObjectDatabase OpenDatabaseLocal(string dbName)
        {
            IObjectContainer container = dbContainerOptFactory.GetObjectContainer(dbName);
            if (container == null)
            {
                try
                {
                    container = this.OpenServer(dbName).OpenClient();
                    if (container == null)
                        throw (new Exception("创建数据库客户端失败."));
                    dbContainerOptFactory.SetObjectContainer(dbName, container);
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message, ex);
                }
            }
            return new db4oDatabase(container);
        }

        /// <summary>
        /// Same as the local open, but the server listens on the given port and accepts the given
        /// login.
        /// </summary>
        public IObjectDatabase OpenDatabase(string dbName, int port, string userName, string passWord)
        {
            IObjectContainer container = dbContainerOptFactory.GetObjectContainer(dbName);
            if (container == null)
            {
                try
                {
                    container = this.OpenServer(dbName, port, userName, passWord).OpenClient();
                    if (container == null)
                        throw (new Exception("创建数据库客户端失败."));
                    dbContainerOptFactory.SetObjectContainer(dbName, container);
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message, ex);
                }
            }
            return new db4oDatabase(container);
        }

        /// <summary>
        /// Port 0 gives a db4o server that only serves clients in the same process and opens no
        /// network port.
        /// </summary>
        IObjectServer OpenServer(string dbName)
        {
            if (!dbContainerOptFactory.HasOpenedServer(dbName))
            {
                try
                {
                    dbServerStat serverStat = dbContainerOptFactory.OpenServer(dbName);
                    IObjectServer server = Db4oFactory.OpenServer(Util.dbFilePath(serverStat.DbTemFileName), 0);
                    if (server == null)
                        throw (new Exception("创建数据库 \"" + Util.dbFilePath(dbName) + "\"　失败."));
                    serverStat.DbServer = server;
                    dbContainerOptFactory.SetDbServer(dbName, serverStat);
                }
                catch (Exception)
                {
                    throw;
                }
            }
            // Returns the cached server, whether it was just opened or opened earlier.
            return dbContainerOptFactory.GetDbServer(dbName);
        }

        IObjectServer OpenServer(string dbName, int serverPort, string userName, string passWord)
        {
            if (!dbContainerOptFactory.HasOpenedServer(dbName))
            {
                try
                {
                    dbServerStat serverStat = dbContainerOptFactory.OpenServer(dbName);
                    IObjectServer server = Db4oFactory.OpenServer(Util.dbFilePath(serverStat.DbTemFileName), serverPort);
                    if (server == null)
                        throw (new Exception("创建数据库 \"" + Util.dbFilePath(dbName) + "\"　失败."));
                    // Grants only this one login; other clients connecting to the port are
                    // refused.
                    server.GrantAccess(userName, passWord);
                    serverStat.DbServer = server;
                    dbContainerOptFactory.SetDbServer(dbName, serverStat);
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message, ex);
                }
            }
            return dbContainerOptFactory.GetDbServer(dbName);
        }

        public void CloseDatabase(string dbName)
        {
            dbContainerOptFactory.CloseDatabase(dbName);
        }

        public void CloseDatabase()
        {
            Dispose();
        }

        /// <summary>
        /// Acts only when a server is registered under the name; otherwise nothing is closed or
        /// deleted. A name with no extension gets Util.dbExtension added, so "shop" becomes "shop"
        /// plus that extension inside Util.databaseDirectory.
        /// </summary>
        public void DropDatabase(string dbName)
        {
            if (dbContainerOptFactory.HasOpenedServer(dbName))
            {
                CloseDatabase(dbName);
                string filename = Path.Combine(Util.databaseDirectory, Path.HasExtension(dbName) ? dbName : dbName + Util.dbExtension);
                if (File.Exists(filename))
                    File.Delete(filename);
            }
        }

        /// <summary>
        /// Each flag is tested on its own, so Activate combined with Delete turns on both cascades
        /// for the type. Flags that are not set are not turned off.
        /// </summary>
        public void ConfigDatabase(Type type, Cascade config)
        {
            if ((config & Cascade.Activate) != 0)
                Db4oFactory.Configure().ObjectClass(type).CascadeOnActivate(true);
            if ((config & Cascade.Delete) != 0)
                Db4oFactory.Configure().ObjectClass(type).CascadeOnDelete(true);
            if ((config & Cascade.Update) != 0)
                Db4oFactory.Configure().ObjectClass(type).CascadeOnUpdate(true);
        }

        /// <summary>
        /// Closes every database the factory holds, not just one.
        /// </summary>
        public void Dispose()
        {
            dbContainerOptFactory.CloseDatabase();
        }

        /// <summary>
        /// Closes everything first so the file is not in use while it is copied. An existing backup
        /// file is overwritten and stamped with the current time. Throws if the database file is
        /// missing.
        /// </summary>
        public void BackupDatabase(string backFileName)
        {
            this.CloseDatabase();
            string path = Util.dbFilePath(Util.YapFileName);
            if (File.Exists(path))
            {
                File.Copy(path, backFileName, true);
                File.SetLastWriteTime(backFileName, DateTime.Now);
            }
            else { throw new Exception("数据库文件不存在,或不正确的路径:" + path); }
        }

        /// <summary>
        /// Closes everything, then copies the backup over the database file. A missing backup file
        /// leaves the database untouched with no error. Databases must be opened again after this.
        /// </summary>
        public void RestoreDatabase(string backFileName)
        {
            this.CloseDatabase();
            string dbPath = Util.dbFilePath(Util.YapFileName);
            if (File.Exists(backFileName))
            {
                File.Copy(backFileName, dbPath, true);
            }
        }
    }


}

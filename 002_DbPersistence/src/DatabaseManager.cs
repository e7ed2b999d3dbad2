/*
 * Keeps one process-wide manager that opens the main database and a second "other" database
 * through factories chosen from the appSettings keys dbType and dbOpenType. GetDbcontainer and
 * GetOtherDbcontainer hand out the two databases. The first read of GetDbcontainer also starts a
 * background thread that backs up the main database every 30 minutes. When the type is not db4o,
 * that read also starts a thread that applies versioned SQL scripts from an update file. _synObj
 * guards opening, closing and restoring the main container, while backups lock a separate shared
 * object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Data;

using Db4objects.Db4o;
using System.Configuration;

namespace DbPersistence
{
    /// <summary>
    /// 数据库管理器
    /// </summary>
    public class DatabaseManager : IDisposable
    {
        private IObjectDatabase _iObjectContainer = null;
        private IObjectDatabase _iOtherObjectContainer = null;
        private DbFactory dbFactory = null;
        /// <summary>
        /// Factory for the other database. For db4o it is the same instance as dbFactory, and
        /// CloseDatabase checks this so a shared factory is closed only once.
        /// </summary>
        private DbFactory OtherdbFactory = null;

        private object _synObj = new object();
        private object _otherSynObj = new object();
        private object _closesynObj = new object();

        private DataBaseType dbType = DataBaseType.db4o;       

        private OpenDatabaseType openType = OpenDatabaseType.localServer;

        /// <summary>
        /// Cleared by DisableBackup; the backup loop reads it on every pass, so backups stop but
        /// the thread keeps running.
        /// </summary>
        private bool isAutoRunBackup = true;

        static DatabaseManager _inst = null;

        /// <summary>
        /// Created on the first read and reused afterwards; the constructor is private, so this is
        /// how a manager is obtained.
        /// </summary>
        public static DatabaseManager dbManager
        {
            get
            {
                if ( _inst == null )
                {
                    _inst = new DatabaseManager();
                }


                return _inst;
            }
        }

        public DataBaseType DbType
        {
            get { return dbType; }            
        }

        private DatabaseManager()
        {
            // Enum.Parse throws when the key is missing (null) or names no member, and both cases
            // fall back to db4o. The match is case-sensitive, so "SQL" instead of "sql" also ends
            // as db4o.
            string sDbType = ConfigurationManager.AppSettings["dbType"]; 
            try
            {
                dbType = (DataBaseType)Enum.Parse(typeof(DataBaseType),sDbType);
            }
            catch
            {
                dbType = DataBaseType.db4o;
            }

            string sDbOpenType = ConfigurationManager.AppSettings["dbOpenType"];
            try
            {
                openType = (OpenDatabaseType)Enum.Parse(typeof(OpenDatabaseType), sDbOpenType);
            }
            catch
            {
                openType = OpenDatabaseType.localServer;
            }

            // Access and sql keep the main data in their own store but open the other database
            // with a db4o factory.
            switch ( dbType )
            {
                case DataBaseType.db4o:                    
                    dbFactory = new Db4oDbFactory();
                    OtherdbFactory = dbFactory;
                    break;
                case DataBaseType.Access:
                    dbFactory = new  AccessDbFactory();
                    OtherdbFactory = new Db4oDbFactory();
                    break;
                case DataBaseType.sql:
                    dbFactory = new DbPersistence.数据库工厂.SqlDbFactory();
                    OtherdbFactory = new Db4oDbFactory();
                    break;
                default:
                    dbFactory = new Db4oDbFactory();
                    OtherdbFactory = dbFactory;
                    break;
            }
        }


        public delegate void OnDataBaseBackup(string backFileName);//数据库备份事件

        /// <summary>
        /// Raised with the backup file name after each backup, while the backup lock is still held.
        /// </summary>
        public static event OnDataBaseBackup OnDataBaseBackupHadle;//数据库备份事件

        /// <summary>
        /// Set before the 10 second wait, so a second call returns at once even while the first is
        /// still waiting; the scripts run at most once per process.
        /// </summary>
        static bool _isBeginUpdateDataBase = false;

        public void DisableBackup()
        {
            isAutoRunBackup = false;
        }

        private Thread AutoBackThread = null;

        /// <summary>
        /// Runs on the Auto BackUp thread and never returns. It waits 30 minutes before each
        /// backup, so the first backup comes 30 minutes after start. A failed backup is logged, and
        /// the loop goes on to the next interval.
        /// </summary>
        public void RunBackUpThread()
        {
            //已做数据库备份的最大数量
            Util.GetLastBackNumber();

            while(true)//备份中间等待的时间
            {
                Thread.Sleep(TimeSpan.FromMinutes(30));

                try
                {                    
                    if (isAutoRunBackup)//没有禁用备份
                        BackupDatabase(Util.backDbFilePath(string.Empty));//备份数据库
                }
                catch ( Exception ex )
                {
                    SysLogFactory.SysLog ( "备份数据库错误", ELogTypes.异常, ex );
                }        
            }
        }

        /// <summary>
        /// The main file under Util.YapFileName must exist, or an exception is thrown. Any file
        /// already at the backup path is deleted first so the db4o defragmenter gets a free path.
        /// </summary>
        public static void DefragmentDataBase()
        {
            try
            {
                string filePath = Util.dbFilePath(Util.YapFileName);
                if(string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
                    throw new Exception("没有指定要整理数据库文件");

                string backFilePath = Util.backDbFilePath(Util.YapFileName);
                if (!string.IsNullOrEmpty(backFilePath))
                {
                    if (File.Exists(backFilePath))
                        File.Delete(backFilePath);
                }

                Db4objects.Db4o.Defragment.Defragment.Defrag(filePath, backFilePath);
            }
            catch ( Exception ex )
            {
                throw ex;
            }
        }

        /// <summary>
        /// Stops only the backup thread; the update thread and the open databases are left as they
        /// are.
        /// </summary>
        public void Dispose()
        {
            if ( AutoBackThread != null )
            {
                AutoBackThread.Abort();
                AutoBackThread = null;
            }           
        }

        /// <summary>
        /// Runs on the Auto UpdateDataBase thread. Line breaks are removed without adding spaces,
        /// and the text is split on '#' into blocks. The version is read once, so every block is
        /// compared with the version before this run. Example: "1.1;A;B#1.2;C" at version "1.1"
        /// skips the first block and runs C.
        /// </summary>
        public void RunAutoUpdateDatabaseThread()
        {
            if ( _isBeginUpdateDataBase )
                return;

            _isBeginUpdateDataBase = true;

            Thread.Sleep(TimeSpan.FromSeconds(10));

            if (!File.Exists(Util.UpdateDataFilePath()))
                return;

            StreamReader sr = new StreamReader(Util.UpdateDataFilePath());            
            string str = sr.ReadToEnd();
            sr.Close();

            // An empty file applies nothing, and because the guard flag is already set, no later
            // call retries.
            if (string.IsNullOrEmpty(str))
                return;

            str = str.Replace("\r\n", "");

            string dbV = GetDbVersion();

            List<string> upScripts = new List<string>(str.Split("#".ToCharArray(), StringSplitOptions.RemoveEmptyEntries));
            foreach (string upScript in upScripts)
            {
                if (!string.IsNullOrEmpty(upScript))
                {
                    UpdateDataBase(upScript, dbV);
                }
            }
        }

        /// <summary>
        /// Each block has the form "version;statement;...". It runs only if its first part, parsed
        /// as System.Version, is above curDbVersion; "1.10" beats "1.9" because the parts compare
        /// as numbers. The block is skipped unless the container is a SQL one.
        /// </summary>
        private void UpdateDataBase( string upScript, string curDbVersion )
        {
            if (string.IsNullOrEmpty(upScript))
                return;

            DbPersistence.ImpPersistence.SQL.sqlDatabase container = this.GetDbcontainer as DbPersistence.ImpPersistence.SQL.sqlDatabase;
            if (container == null)
                return;

            List<string> lsScript = new List<string>(upScript.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries));

            if (lsScript.Count <= 0)
                return;

            if (new Version(lsScript[0]).CompareTo(new Version(curDbVersion)) <= 0)
                return;

            // All statements of a block share one transaction. If any statement throws, the block
            // is rolled back and the error is swallowed, so later blocks still run.
            container.BeginTransaction();
            try
            {
                for (int i = 1; i < lsScript.Count; i++)
                {
                    container.Operate(CommandType.Text, lsScript[i], null, false);
                }

                container.Commit();
            }
            catch
            {
                container.Rollback();
            }
        }


        

        /// <summary>
        /// 获取该数据库版本
        /// </summary>
        /// <returns></returns>
        public string GetDbVersion()
        {
            // Returns the first stored DBVersion. When there is none, "1.0" is saved and
            // committed, so a fresh database reports 1.0 from then on.
            List < DbPersistence.DbObject.系统安全.DBVersion > dbVList = this.GetDbcontainer.Load<DbPersistence.DbObject.系统安全.DBVersion>();
            if (dbVList.Count > 0)
                return dbVList[0].Version;
            else
            {
                DbPersistence.DbObject.系统安全.DBVersion dbV = new DbPersistence.DbObject.系统安全.DBVersion();
                dbV.Version = "1.0";
                this.GetDbcontainer.Save(dbV);
                this.GetDbcontainer.Commit();
                return dbV.Version;
            }
        }

        /// <summary>
        /// Double-checked lock: the outer test skips locking once the container is cached, and the
        /// inner test keeps two threads that both saw null from opening it twice.
        /// </summary>
        public IObjectDatabase GetOtherDbcontainer
        {
            get
            {
                if (_iOtherObjectContainer == null)
                {
                    lock (_otherSynObj)
                    {
                        if (_iOtherObjectContainer == null)
                        {
                            _iOtherObjectContainer = OtherdbFactory.CreatLocalServerDb(Util.OtherYapFileName);
                        }
                    }
                }

                if (_iOtherObjectContainer == null)
                    throw new NullReferenceException("没有能成功打开报表数据库对象!");

                return _iOtherObjectContainer;
            }
        }

        /// <summary>
        /// 获取数据库对象
        /// </summary>
        public IObjectDatabase GetDbcontainer
        {
            // Unlike the other container, nothing is reused here: every read asks dbFactory again
            // for the configured open type (localServer by default) and stores the result. The
            // same lock lazily creates and starts the backup thread and, for non-db4o types, the
            // update thread.
            get
            {
                lock ( _synObj )
                {
                    switch ( openType )
                    {
                        case OpenDatabaseType.single:
                            _iObjectContainer = dbFactory.CreatSingleDb(Util.YapFileName);
                            break;
                        case OpenDatabaseType.localServer:
                            _iObjectContainer = dbFactory.CreatLocalServerDb(Util.YapFileName);
                            break;
                        case OpenDatabaseType.remoteServer:
                            _iObjectContainer = dbFactory.CreatRemoteServerDb(Util.YapFileName);
                            break;
                        default:
                            _iObjectContainer = dbFactory.CreatLocalServerDb(Util.YapFileName);
                            break;
                    }

                    if ( AutoBackThread == null )
                    {
                        AutoBackThread = new Thread ( RunBackUpThread );
                        AutoBackThread.Name = "Auto BackUp";
                        AutoBackThread.IsBackground = true;                        
                    }

                    //启动备份
                    if ( !AutoBackThread.IsAlive )
                    {
                        AutoBackThread.Start ();
                    }

                    if (DbType != DataBaseType.db4o)
                    {
                        if (AutoUpdateDataBaseThread == null)
                        {
                            AutoUpdateDataBaseThread = new Thread(RunAutoUpdateDatabaseThread);
                            AutoUpdateDataBaseThread.Name = "Auto UpdateDataBase";
                            AutoUpdateDataBaseThread.IsBackground = true;
                            AutoUpdateDataBaseThread.Start();
                        }
                    }
                }

                if ( _iObjectContainer == null )
                    throw new NullReferenceException ( "没有能成功打开数据库对象!" );

                return _iObjectContainer;
            }
        }

        private Thread AutoUpdateDataBaseThread = null;

        /// <summary>
        /// 关闭数据库
        /// </summary>
        public void CloseDatabase()
        {
            // Holds the same lock as GetDbcontainer so no container is opened while the factories
            // close. Both references are cleared, so the next reads open again.
            lock(_synObj)
            {
                if(dbFactory != null)
                    dbFactory.CloseDatabase();
                if(OtherdbFactory != null && OtherdbFactory != dbFactory)
                    OtherdbFactory.CloseDatabase();

                _iObjectContainer = null;
                _iOtherObjectContainer = null;
            } 
        }

        /// <summary>
        /// Closes first so nothing stays open on the old directory; the next container reads go
        /// back to the factories.
        /// </summary>
        public void ReOpenDatabase(string dataBaseDirectory)
        {
            CloseDatabase();
            Util.SetDataBaseDirectory(dataBaseDirectory);
        }

        /// <summary>
        /// 还原数据库
        /// </summary>
        /// <param name="backFileName">备份的文件名称</param>
        public void RestoreDatabase(string backFileName)
        {
            // The references are dropped under the lock before the factory restores from
            // backFileName.
            lock ( _synObj )
            {
                _iObjectContainer = _iOtherObjectContainer = null;
                if ( dbFactory == null )
                    return;

                dbFactory.RestoreDatabase(backFileName);
            }
        }

        /// <summary>
        /// 备份数据库
        /// </summary>
        /// <param name="backFileName">备份的文件名称</param>
        public void BackupDatabase(string backFileName)
        {
            // Locks the shared server object rather than _synObj, so it does not wait on
            // GetDbcontainer. It backs up the container that GetDbcontainer stored last.
            lock ( DbPersistence.ImpPersistence.dbContainerOptFactory.SynServerObj )
            {
                _iObjectContainer.BackUpDateBase(backFileName);

                if (OnDataBaseBackupHadle != null)
                {
                    OnDataBaseBackupHadle(backFileName);
                }
            }
        }
    }
}

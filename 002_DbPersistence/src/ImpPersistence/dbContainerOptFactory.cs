/*
 * Keeps process-wide registries of db4o servers and client containers, keyed by database file
 * name, with containers keyed further by managed thread id. OpenServer prepares a server state,
 * SetDbServer registers it, and GetObjectContainer or SetObjectContainer hand each thread its
 * container. SetContainerNotAlive frees a container for reuse and counts a commit. Registering a
 * server starts a background loop that runs a backup every two minutes. A pass saves a server once
 * it has more than 50 commits or two minutes have passed since its last save. AddDbUser and
 * RemoveDbUser track active threads, and CloseDatabase() waits for them to leave before it closes
 * everything.
 */
namespace DbPersistence.ImpPersistence
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;
    using Db4objects.Db4o;
    using Db4objects.Db4o.Internal;

    public class dbContainerOptFactory
    {
        /// <summary>
        /// 静态的数据访问对象
        /// </summary>
        private static Dictionary<string, dbServerStat> dbServer = new Dictionary<string, dbServerStat>();

        /// <summary>
        /// The outer key is the database name and the inner key is the managed thread id of the
        /// thread that currently owns the container.
        /// </summary>
        private static Dictionary<string, Dictionary<int, dbContainerStat>> dbContainers
            = new Dictionary<string, Dictionary<int, dbContainerStat>>();

        /// <summary>
        /// A thread with no container gets a reused one only when the database already has at least
        /// this many. Below that, it gets null and must open its own.
        /// </summary>
        private static int MaxContainers = 5;

        /// <summary>
        /// 连接缓存同步对象
        /// </summary>
        private static object _synClientObj = new object();

        /// <summary>
        /// 关闭数据库对象
        /// </summary>
        private static object _synCloseObj = new object();

        /// <summary>
        /// Holds one entry per thread that is using the database, guarded by _synDb.
        /// CloseDatabase() waits until the list is empty.
        /// </summary>
        private static List<UserDbStatus> _userDbList = new List<UserDbStatus>();
        private static object _synDb = new object();

        /// <summary>
        /// 这是一个程序退出的标志
        /// </summary>
        private static bool _isWillCloseDb = false;

        /// <summary>
        /// 系统管理服务同步对象
        /// </summary>
        private static object _synserverObj = new object();

        /// <summary>
        ///  自动服务保存数据库备份
        /// </summary>
        private static Thread BackDbServerThread;
        /// <summary>
        /// 每隔五十次更新，进行一次数据备份
        /// </summary>
        private static int MaxCommitCount = 50;
        /// <summary>
        /// True while a backup pass or the final close is running. A second backup pass returns at
        /// once, and CloseDatabase() waits while it is set.
        /// </summary>
        private static bool IsBusy = false;
        /// <summary>
        /// 判断是否已经打开数据库;
        /// </summary>
        /// <param name="DataBaseName"></param>
        /// <returns></returns>
        public static bool HasOpenedServer(string DataBaseName)
        {
            // Read without a lock, so callers that also modify the map hold _synserverObj around
            // it.
            if (dbServer.ContainsKey(DataBaseName)) return true;
            else return false;
        }

        /// <summary>
        /// 获取根据服务对象
        /// </summary>
        /// <param name="DataBaseName"></param>
        /// <returns></returns>
        public static IObjectServer GetDbServer(string DataBaseName)
        {
            if (dbServer.ContainsKey(DataBaseName)) return dbServer[DataBaseName].DbServer;
            else return null;
        }
        /// <summary>
        /// 设置服务对象
        /// </summary>
        /// <param name="DataBaseName"></param>
        /// <param name="dbOpenServer"></param>
        public static void SetDbServer(string DataBaseName, dbServerStat dbOpenServer)
        {
            // The name is checked before locking, so an empty name throws without touching the
            // registry.
            if (dbServer == null) throw new Exception("没有有效的数据库对象!");
            if (string.IsNullOrEmpty(DataBaseName)) throw new Exception("指定要打开的数据库文件名不能为空！");
            lock (_synserverObj)
            {
                // A second registration under the same name replaces the stored server state
                // rather than adding one.
                if (HasOpenedServer(DataBaseName)) { dbServer[DataBaseName] = dbOpenServer; }
                else { dbServer.Add(DataBaseName, dbOpenServer); }

                // The backup thread is created on the first registration and again after a close ended it; it is a
                // background thread so it never keeps the process alive.
                if (BackDbServerThread == null || !BackDbServerThread.IsAlive)
                {
                    BackDbServerThread = new Thread(AutoRunBackDbServerThread); BackDbServerThread.IsBackground = true;
                    BackDbServerThread.Name = "Auto_Save_DbFile";
                }
                // The thread is started only once. Later registrations find it alive and skip this
                // step.
                if (!BackDbServerThread.IsAlive)
                    BackDbServerThread.Start();
            }
        }

        /// <summary>
        /// 获取一个客户端连接对象
        /// </summary>
        /// <param name="DataBaseName"></param>
        /// <returns></returns>
        public static IObjectContainer GetObjectContainer(string DataBaseName)
        {
            if (string.IsNullOrEmpty(DataBaseName))
            {
                throw new Exception("指定要打开的数据库文件名为空!");
            }
            lock (_synClientObj)
            {
                // Null when no container has ever been registered for this database.
                if (!dbContainers.ContainsKey(DataBaseName)) return null;
                // A thread with no entry of its own may take over another thread's container
                // through GetNotAliveContainer.
                if (!dbContainers[DataBaseName].ContainsKey(Thread.CurrentThread.ManagedThreadId))
                    return GetNotAliveContainer(dbContainers[DataBaseName]);
                dbContainerStat dbContainerTemp = dbContainers[DataBaseName][Thread.CurrentThread.ManagedThreadId];
                // A missing or closed container drops the thread's entry and returns null, so the
                // caller reopens one.
                if (dbContainerTemp == null || dbContainerTemp.TheDbContainer == null
                    || dbContainerTemp.TheDbContainer.Ext().IsClosed())
                {
                    dbContainers[DataBaseName].Remove(Thread.CurrentThread.ManagedThreadId);
                    return null;
                }
                // Marking the container alive and stamping the visit time keeps it from being
                // picked for reuse by another thread.
                dbContainerTemp.IsAlive = true;
                dbContainerTemp.LastVisteTime = DateTime.Now;
                dbContainerTemp.CurThreadId = Thread.CurrentThread.ManagedThreadId;
                return dbContainerTemp.TheDbContainer;
            }

        }
        /// <summary>
        /// Registers an open container as the calling thread's container, replacing any it had. A
        /// closed or null container throws.
        /// </summary>
        public static void SetObjectContainer(string DataBaseName, IObjectContainer dbContainer)
        {
            if (string.IsNullOrEmpty(DataBaseName)) throw new Exception("指定的操作数据库名为空！");
            if (dbContainer == null || dbContainer.Ext().IsClosed())
                throw new Exception("没有打开有效的客户端数据连接对象!");

            lock (_synClientObj)
            {
                if (!dbContainers.ContainsKey(DataBaseName))
                    dbContainers.Add(DataBaseName, new Dictionary<int, dbContainerStat>());
                dbContainerStat dbContainerTemp = new dbContainerStat();
                dbContainerTemp.CurThreadId = Thread.CurrentThread.ManagedThreadId;
                dbContainerTemp.IsAlive = true;
                dbContainerTemp.LastVisteTime = DateTime.Now;
                dbContainerTemp.TheDbContainer = dbContainer;
                // Numbered from the current count. For example, a database with two entries gives
                // the new container Id 3.
                dbContainerTemp.Id = dbContainers[DataBaseName].Count + 1;
                if (dbContainers[DataBaseName].ContainsKey(dbContainerTemp.CurThreadId))
                    dbContainers[DataBaseName][dbContainerTemp.CurThreadId] = dbContainerTemp;
                else dbContainers[DataBaseName].Add(Thread.CurrentThread.ManagedThreadId, dbContainerTemp);
            }

        }

        /// <summary>
        /// Picks a container for the calling thread to take over, but only once the pool has
        /// reached MaxContainers.
        /// </summary>
        private static IObjectContainer GetNotAliveContainer(Dictionary<int, dbContainerStat> dictionary)
        {
            if (dictionary == null) return null;
            if (dictionary.Count < MaxContainers) return null;
            dbContainerStat curContainerStat = null;
            // The first container marked not alive is taken at once. If every one is alive, the
            // one with the earliest LastVisteTime wins; of visits at 10:01, 10:00 and 10:03, the
            // 10:00 one is taken.
            foreach (int curKey in dictionary.Keys)
            {
                if (!dictionary[curKey].IsAlive) { curContainerStat = dictionary[curKey]; break; }
                if (curContainerStat == null) curContainerStat = dictionary[curKey];
                else
                    if (curContainerStat.LastVisteTime > dictionary[curKey].LastVisteTime)
                        curContainerStat = dictionary[curKey];
            }
            if (curContainerStat != null)
            {
                // The entry is removed under its old owner's thread id, which equals its
                // dictionary key because entries are always added under CurThreadId.
                dictionary.Remove(curContainerStat.CurThreadId);
                // A closed container is dropped from the pool and null is returned, so the caller
                // opens a fresh one.
                if (curContainerStat.TheDbContainer == null || curContainerStat.TheDbContainer.Ext().IsClosed())
                {
                    return null;
                }
                else
                {
                    // The entry is re-keyed to the calling thread, which now owns the container.
                    curContainerStat.CurThreadId = Thread.CurrentThread.ManagedThreadId;
                    curContainerStat.IsAlive = true;
                    curContainerStat.LastVisteTime = DateTime.Now;
                    dictionary.Add(curContainerStat.CurThreadId, curContainerStat);
                    return curContainerStat.TheDbContainer;
                }
            }
            else return null;
        }
        /// <summary>
        /// Called after a commit or rollback on the calling thread's container. It marks that
        /// container as free for reuse and counts one commit on its server.
        /// </summary>
        public static void SetContainerNotAlive(IObjectContainer dbContainer)
        {
            foreach (string dbName in dbServer.Keys)
            {
                // A server with no registered containers is skipped.
                if (dbContainers.ContainsKey(dbName) && dbContainers[dbName].ContainsKey(Thread.CurrentThread.ManagedThreadId))
                {
                    // Containers are matched by reference to the caller's object. Only the first
                    // database found with a match is updated.
                    if (object.Equals(dbContainers[dbName][Thread.CurrentThread.ManagedThreadId].TheDbContainer, dbContainer))
                    {
                        dbContainers[dbName][Thread.CurrentThread.ManagedThreadId].IsAlive = false;
                        // Each commit raises the server's counter. Above MaxCommitCount this
                        // starts a one-off backup thread.
                        SetDbServerCommit(dbServer[dbName]);
                        SysLogFactory.SysLog("结束提交或回滚", ELogTypes.信息, dbContainers[dbName][Thread.CurrentThread.ManagedThreadId]);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// 关闭某个数据库的所有客户端数据连接
        /// </summary>
        /// <param name="dbName"></param>
        public static void CloseDatabase(string dbName)
        {
            // Closes each open container of the database but leaves the entries in the map.
            // CloseDatabase() clears them afterwards.
            lock (_synCloseObj)
            {
                if (dbContainers.ContainsKey(dbName))
                    foreach (dbContainerStat curContainerStat in dbContainers[dbName].Values)
                    {
                        if (curContainerStat != null && curContainerStat.TheDbContainer != null
                        && !curContainerStat.TheDbContainer.Ext().IsClosed())
                            curContainerStat.TheDbContainer.Close();
                    }
            }
        }


        /// <summary>
        /// True while CloseDatabase() runs; the backup loop ends and a second close returns at once.
        /// </summary>
        public static bool IsWillCloseDb
        {
            get { return dbContainerOptFactory._isWillCloseDb; }
        }

        public static void AddDbUser(bool canBreak)
        {
            lock (_synDb)
            {
                foreach (UserDbStatus curItem in dbContainerOptFactory._userDbList)
                {
                    // A thread is registered only once. A later call keeps the first canBreak
                    // value.
                    if (curItem.ThreadId == Thread.CurrentThread.ManagedThreadId)
                        return;
                }
                dbContainerOptFactory._userDbList.Add(new UserDbStatus(Thread.CurrentThread.ManagedThreadId, canBreak));
            }
        }

        /// <summary>
        /// Removes the calling thread's entry, if any. One RemoveDbUser is enough however many
        /// times AddDbUser was called.
        /// </summary>
        public static void RemoveDbUser()
        {
            lock (_synDb)
            {
                for (int i = dbContainerOptFactory._userDbList.Count - 1; i >= 0; i--)
                {
                    if (dbContainerOptFactory._userDbList[i].ThreadId == Thread.CurrentThread.ManagedThreadId)
                    {
                        dbContainerOptFactory._userDbList.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// CloseDatabase() polls this and waits until it becomes false.
        /// </summary>
        public static bool HasDbUser()
        {
            lock (_synDb)
            {
                return dbContainerOptFactory._userDbList.Count > 0;
            }
        }

        /// <summary>
        /// True when any registered thread was added with canBreak false.
        /// </summary>
        public static bool HasNotCanBreakDbUser()
        {
            lock (_synDb)
            {
                foreach (UserDbStatus curItem in dbContainerOptFactory._userDbList)
                    if (!curItem.CanBreak)
                        return true;
                return false;
            }
        }


        /// <summary>
        /// 关闭整个数据库系统;
        /// </summary>
        public static void CloseDatabase()
        {
            // A close that is already running makes later calls return at once, without waiting
            // for it to finish.
            if (IsWillCloseDb) return;
            // Setting this first ends AutoRunBackDbServerThread after its current sleep, and makes
            // IsWillCloseDb visible to callers.
            _isWillCloseDb = true;
            // Polls every 100 ms until every user thread has called RemoveDbUser and no backup
            // pass is running. This has no timeout.
            while (HasDbUser() || IsBusy) { Thread.Sleep(100); }
            // Kept true until all is closed so that no backup pass touches the servers being closed;
            // a pass that passed its IsBusy check already waits on the lock.
            lock (_synserverObj)
            {
                IsBusy = true;
                foreach (string dbName in dbContainers.Keys)
                {
                    CloseDatabase(dbName);
                }
                // Containers are closed before any server is closed.
                dbContainers.Clear();
                foreach (dbServerStat serverStat in dbServer.Values)
                {
                    if (serverStat != null)
                    {
                        // ServerClose takes _synserverObj again; the lock is re-entrant for the
                        // thread that already holds it.
                        ServerClose(serverStat);
                    }
                }
                dbServer.Clear();
            }
            // The log is closed only after every database is closed.
            SysLogFactory.Close();
            // Both flags are reset, so a later SetDbServer and CloseDatabase() can run again.
            _isWillCloseDb = IsBusy = false;
        }

        private static void ServerClose(dbServerStat server)
        {
            if (server != null)
            {
                lock (_synserverObj)
                {
                    // Pending commits are written to the main file before the server closes.
                    // Afterwards the temp file is deleted.
                    if (server.CommitCount > 0) SaveDbFile(server);
                    if (server.DbServer != null) server.DbServer.Close();
                    File.Delete(Util.dbFilePath(server.DbTemFileName));
                }
            }
        }
        /// <summary>
        /// Forgets the calling thread's entry for this container, without closing the container.
        /// </summary>
        internal static void CleartContainer(IObjectContainer dbContainer)
        {
            foreach (string dbName in dbServer.Keys)
            {
                if (dbContainers.ContainsKey(dbName) && dbContainers[dbName].ContainsKey(Thread.CurrentThread.ManagedThreadId))
                {
                    if (object.Equals(dbContainers[dbName][Thread.CurrentThread.ManagedThreadId].TheDbContainer, dbContainer))
                    {
                        SysLogFactory.SysLog("结束一个连接对象", ELogTypes.信息, dbContainers[dbName][Thread.CurrentThread.ManagedThreadId]);
                        dbContainers[dbName].Remove(Thread.CurrentThread.ManagedThreadId);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// 同步对象
        /// </summary>
        public static object SynServerObj
        {
            get { return _synserverObj; }
        }

        /// <summary>
        /// Returns the registered state when the database is already open. Otherwise it builds a
        /// new state that is not yet registered, so the caller must pass it to SetDbServer.
        /// </summary>
        internal static dbServerStat OpenServer(string dbName)
        {
            if (string.IsNullOrEmpty(dbName)) throw new Exception("数据库文件名为空!");
            lock (_synserverObj)
            {
                if (HasOpenedServer(dbName)) return dbServer[dbName];
                dbServerStat curServerStat = new dbServerStat(dbName);
                // Any leftover temp file is deleted first, so File.Copy, which does not overwrite,
                // can write a fresh copy of the main file.
                if (File.Exists(Util.dbFilePath(curServerStat.DbTemFileName)))
                {
                    File.Delete(Util.dbFilePath(curServerStat.DbTemFileName));
                }
                if (File.Exists(Util.dbFilePath(dbName)))
                {
                    File.Copy(Util.dbFilePath(dbName), Util.dbFilePath(curServerStat.DbTemFileName));
                }
                return curServerStat;
            }
        }

        /// <summary>
        /// Increments under the server lock, but reads the count for the threshold check outside
        /// it.
        /// </summary>
        private static void SetDbServerCommit(dbServerStat dbServerStat)
        {
            if (dbServerStat == null) return;
            lock (_synserverObj) dbServerStat.CommitCount += 1;
            if (dbServerStat.CommitCount > MaxCommitCount)
            {
                // Every commit past the threshold starts another thread, but RunBackDbServerThread
                // returns at once while a pass is running.
                Thread backThread = new Thread(RunBackDbServerThread); backThread.IsBackground = true;
                backThread.Start();
            }
        }

        /// <summary>
        /// Runs one backup pass over every registered server. A server with no commits is skipped.
        /// </summary>
        public static void RunBackDbServerThread()
        {
            // Checked before taking the lock, so an overlapping call returns instead of queueing
            // behind a running pass.
            if (IsBusy) return;
            lock (_synserverObj)
            {
                IsBusy = true;
                try
                {
                    foreach (dbServerStat curDbServerStat in dbServer.Values)
                    {
                        if (curDbServerStat != null)
                        {
                            if (curDbServerStat.CommitCount <= 0) continue;
                            // Saves when commits exceed 50 or two minutes have passed since the
                            // last save. For example, 3 commits made five minutes after the last
                            // save are saved.
                            if (curDbServerStat.CommitCount > MaxCommitCount
                                ||
                                (DateTime.Now - curDbServerStat.LastSaveTime).TotalMinutes >= 2)
                            {
                                // A failed save keeps its commits counted, so the next pass tries
                                // again; thrown on this background thread it would end the process.
                                try { SaveDbFile(curDbServerStat); }
                                catch (IOException ex)
                                {
                                    SysLogFactory.SysLog("备份数据库文件出错", ELogTypes.异常, curDbServerStat.DbFileName, ex);
                                }
                            }
                        }
                    }
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Writes a db4o backup to an intermediate file and copies it over the main database file.
        /// The counter drops only when the intermediate file exists afterwards.
        /// </summary>
        static void SaveDbFile(dbServerStat theDb)
        {
            if (theDb == null) return;
            if (theDb.CommitCount <= 0) return;
            // Commits are captured before the backup runs, so commits made during it stay counted.
            // For example, 53 captured and 2 added in the meantime leaves 2.
            int curCommitCount = theDb.CommitCount;
            if (File.Exists(Util.dbFilePath(theDb.DbBackMidFileName)))
            {
                File.Delete(Util.dbFilePath(theDb.DbBackMidFileName));
            }
            // The server backs up when present; otherwise a directly held container is used, and
            // with neither, nothing is written.
            if (theDb.DbServer != null)
                theDb.DbServer.Ext().Backup(Util.dbFilePath(theDb.DbBackMidFileName));
            else
            {
                if (theDb.dbContainer != null)
                    theDb.dbContainer.Ext().Backup(Util.dbFilePath(theDb.DbBackMidFileName));
            }

            // If no intermediate file exists here, the main file, the counter and LastSaveTime all
            // stay unchanged.
            if (File.Exists(Util.dbFilePath(theDb.DbBackMidFileName)))
            {
                File.Copy(Util.dbFilePath(theDb.DbBackMidFileName)
                    , Util.dbFilePath(theDb.DbFileName), true );
                File.Delete(Util.dbFilePath(theDb.DbBackMidFileName));
                theDb.CommitCount -= curCommitCount;
                theDb.LastSaveTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Sleeps two minutes before each pass, so the first backup runs two minutes after the
        /// thread starts.
        /// </summary>
        public static void AutoRunBackDbServerThread()
        {
            // The close flag is checked only between sleeps. The loop can therefore run one more
            // pass after CloseDatabase() starts.
            while(!IsWillCloseDb)
            {
                Thread.Sleep(new TimeSpan(0,2,0));
                RunBackDbServerThread();
            }
        }
        
    }
}

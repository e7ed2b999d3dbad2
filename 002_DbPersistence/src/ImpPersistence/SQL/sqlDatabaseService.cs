/*
 * Hands out one SQL object database per managed thread from a static, lock-guarded map keyed by
 * thread id. Every OpenDatabase overload ignores its arguments and calls GetObjectContainer. That
 * returns the current thread's container. Failing that, once five or more are registered, it
 * reuses one that reports it is not alive; otherwise it creates and registers a new one.
 * CloseDatabase and Dispose close every registered container under the same lock.
 */
using System;
using System.Collections.Generic;
using System.Threading;
namespace DbPersistence.ImpPersistence.SQL
{
    /// <summary>
    /// 管理所有的数据库操作
    /// </summary>
    public class sqlDatabaseService : IObjectDatabaseService, IDisposable
    {
        private static Dictionary<int, sqlDatabase> dbContainers = new Dictionary<int, sqlDatabase>();
        /// <summary>
        /// Not a hard limit. Below this count a new container is always created, and at or above it
        /// a new one is still created when none is idle.
        /// </summary>
        private static int MaxContainers = 5;
        private static object _synClientObj = new object();

        public sqlDatabaseService()
        { 
        
        }
        #region IDatabaseService 成员
        /// <summary>
        /// 开本地数据库
        /// </summary>
        /// <param name="dbName"></param>
        /// <returns></returns>
        public IObjectDatabase OpenDatabase(string dbName)
        {
          return GetObjectContainer();
        }

        public IObjectDatabase OpenDatabaseLocal(string dbName)
        {
            return GetObjectContainer();
        }

        public IObjectDatabase OpenDatabase(string dbName, int serverPort, string userName, string passWord)
        {
            return GetObjectContainer();
        }

        public void CloseDatabase(string dbName)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// 关闭数据库
        /// </summary>
        public void CloseDatabase()
        {
            lock (_synClientObj)
            {
                if (dbContainers!=null &&dbContainers.Count >0)
                    foreach (sqlDatabase container in dbContainers.Values)
                    {
                        if (container !=null) container.Close();
                    }
            }
        }

        public void BackupDatabase(string backFileName)
        {
            throw new NotImplementedException();
        }

        public void RestoreDatabase(string backFileName)
        {
            throw new NotImplementedException();
        }

        public void DropDatabase(string dbName)
        {
            
        }

        public void ConfigDatabase(Type type, Cascade config)
        {
            
        }

        #endregion
        public static IObjectDatabase GetObjectContainer()
        {
            lock (_synClientObj)
            {
                IObjectDatabase container = null;
                // Example: with three threads registered, a fourth thread finds no entry.
                // GetNotAliveContainer returns null because 3 < 5, so a new sqlDatabase is
                // registered under the fourth thread's id.
                if (!dbContainers.ContainsKey(Thread.CurrentThread.ManagedThreadId))
                   container = GetNotAliveContainer();
                else container = dbContainers[Thread.CurrentThread.ManagedThreadId];

                if (container == null)
                {
                    sqlDatabase sqldb = new sqlDatabase();
                    // SetObjectContainer takes the same lock again. That works because a C# lock
                    // is re-entrant on the same thread.
                    SetObjectContainer(sqldb);
                    container = sqldb;
                }

                return container;
            }
        }

        public static void SetObjectContainer(sqlDatabase dbContainer)
        {
            if (dbContainer == null) throw new Exception("没有打开有效的客户端数据连接对象!");
            lock (_synClientObj)
            {
                // Stamps the calling thread's id on the container and replaces any container
                // already mapped to that thread.
                dbContainer.CurThreadId = Thread.CurrentThread.ManagedThreadId;
                if (dbContainers.ContainsKey(dbContainer.CurThreadId))
                    dbContainers[dbContainer.CurThreadId] = dbContainer;
                else dbContainers.Add(dbContainer.CurThreadId, dbContainer);
            }
        }

        private static IObjectDatabase GetNotAliveContainer()
        {
             // Runs only inside GetObjectContainer's lock. It takes no lock of its own, yet it
             // changes the map.
             if (dbContainers == null || dbContainers.Count < MaxContainers) 
                return null; 
             sqlDatabase idleContainer = null;
             foreach (sqlDatabase container in dbContainers.Values)
             {
                 if (!container.IsAlive) 
                 {
                     idleContainer = container;
                     break;
                 }
             }
             if (idleContainer != null)
             {
                 // The idle container moves from its old thread key to the current thread's key.
                 // The thread whose container was taken will get a different one on its next call.
                 dbContainers.Remove(idleContainer.CurThreadId);
                 idleContainer.CurThreadId = Thread.CurrentThread.ManagedThreadId;
                 dbContainers.Add(idleContainer.CurThreadId, idleContainer);
             }
             return idleContainer;
        }
        #region IDisposable 成员

        public void Dispose()
        {
            CloseDatabase();
        }

        #endregion
    }
}

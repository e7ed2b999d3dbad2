/*
 * Gives the business layer typed reads from the shared object store, and finds the latest matching
 * document saved no later than a given one.
 */
using System;
using System.Collections.Generic;
using DbPersistence;
using DbPersistence.DbObject;

namespace Business
{
    /// <summary>
    /// 业务层读取数据库中保存的对象
    /// </summary>
    internal static class DataPortal
    {
        internal static List<T> Load<T>() where T : class
        {
            return DatabaseManager.dbManager.GetDbcontainer.Load<T>();
        }

        /// <summary>
        /// 最近保存的单据：制单时间不晚于 cur 的单据中最晚的一张（cur 本身除外），没有时返回 null
        /// </summary>
        internal static T GetPrev<T>(T cur, Predicate<T> match) where T : class, IDocument
        {
            // A null cur means no time limit and nothing to exclude.
            DateTime before = cur == null ? DateTime.MaxValue : cur.CreatTime;
            T prev = null;
            foreach (T doc in Load<T>())
            {
                if (doc == cur || doc.CreatTime > before || (match != null && !match(doc)))
                    continue;
                // With >=, ties on creation time go to the one loaded later.
                if (prev == null || doc.CreatTime >= prev.CreatTime)
                    prev = doc;
            }
            return prev;
        }
    }
}

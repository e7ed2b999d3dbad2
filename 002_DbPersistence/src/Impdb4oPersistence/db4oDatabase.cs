/*
 * Wraps a db4o object container behind the program's object store interface. It covers opening a
 * file, saving and deleting objects, SODA queries on fields, native queries with predicates and
 * comparers, lookups by db4o ID or UUID, activation, commit, rollback and backup. Every method
 * works through the single container field. Dispose closes that container and clears the field.
 * DbConditionCollection trees become SODA constraints through GetQuery and the two
 * GetQueryConstraint overloads, and the GetQueryResult, GetQueryCount and GetQueryOneResult
 * overloads run the query that results.
 */
using System;
using System.Collections.Generic;
using Db4objects.Db4o;
using System.Collections;
using Db4objects.Db4o.Query;
using System.IO;
using Db4objects.Db4o.Ext;
using DbPersistence.ImpPersistence;

namespace DbPersistence.Impdb4oPersistence
{
    public class db4oDatabase : IObjectDatabase, IDisposable
    {
        /// <summary>
        /// Set by a constructor and cleared only by Dispose; the status and refresh methods near
        /// the end test it for null.
        /// </summary>
        private IObjectContainer dbService = null;

        public db4oDatabase(string dbfile, bool deleteExists)
        {
            // With deleteExists the existing file is removed first, so OpenFile starts an empty
            // database; otherwise an existing file is reopened with its data.
            if (deleteExists && File.Exists(dbfile))
            {
                File.Delete(dbfile);
            }
            dbService = Db4oFactory.OpenFile(dbfile);
        }
        public db4oDatabase()
        {
            // Opens the main database file under the data directory, which Util.dbFilePath creates
            // if it is missing.
            dbService = Db4oFactory.OpenFile(Util.dbFilePath(Util.YapFileName));
            if (dbService == null)
                throw new Exception("创建数据库 \"" + Util.dbFilePath(Util.YapFileName) + "\"　失败.");
        }

        public db4oDatabase(IObjectContainer container)
        {
            // Wraps a container that is already open; Dispose on this wrapper closes it too.
            dbService = container;
        }

        public void Delete(object item)
        {
            dbService.Delete(item);
            // The delete is logged together with the item.
            SysLogFactory.SysLog("删除数据对象", ELogTypes.信息, item);
        }

        public int Delete<T>() where T : class
        {
            IObjectSet set = dbService.Get(typeof(T));
            // The count is taken before the loop, so the return value is the number of T objects
            // that existed, and each of them is then deleted.
            int retVal = set.Count;
            foreach (object obj in set)
            {
                dbService.Delete(obj);
            }
            return retVal;
        }

        public object Query(Type T, string desc, object cri)
        {
            // Only the first match in result order is returned, or null when nothing matches.
            IQuery query = dbService.Query();
            query.Constrain(T);
            query.Descend(desc).Constrain(cri);
            IObjectSet result = query.Execute();
            if (result.HasNext())
                return result.Next();

            return null;
        }

        public T Query<T>(string desc, object cri) where T : class
        {
            try
            {
                // Any exception from the query is swallowed and becomes null, as does a match that
                // is not a T.
                return Query(typeof(T), desc, cri) as T;
            }
            catch
            {
                return default(T);
            }
        }

        public int Count<T>(string desc, object cri) where T : class
        {
            try
            {
                // Uses the same single-field constraint as Query but returns the full number of
                // matches; any failure reads as 0.
                IQuery query = dbService.Query();
                query.Constrain(typeof(T));
                query.Descend(desc).Constrain(cri);
                IObjectSet result = query.Execute();
                return result.Count;
            }
            catch
            {
                return 0;
            }
        }

        public T Query<T>(string[] fields, object[] condition) where T : class
        {
            try
            {
                // Empty field or value arrays give null rather than running an unconstrained
                // query.
                if (fields.Length <= 0 || condition.Length <= 0)
                    return default(T);

                // Fields and values are paired by index up to the shorter array. For example,
                // three fields with two values constrain only the first two fields, and the third
                // field is ignored.
                int maxIndex = Math.Min(fields.Length, condition.Length);
                IQuery query = dbService.Query();
                query.Constrain(typeof(T));
                for (int i = 0; i < maxIndex; i++)
                {
                    query.Descend(fields[i]).Constrain(condition.GetValue(i));
                }
                IObjectSet result = query.Execute();
                if (result.HasNext())
                    return (T)result.Next();

                return default(T);
            }
            catch
            {
                return default(T);
            }
        }

        public object Query(Type T, string desc, string cri)
        {
            // A string criterion selects this overload. It gives the same first-match-or-null
            // result as the object overload above.
            IQuery query = dbService.Query();
            query.Constrain(T);
            query.Descend(desc).Constrain(cri);
            IObjectSet result = query.Execute();
            if (result.HasNext())
                return result.Next();

            return null;

        }

        public List<T> QueryList<T>(string desc, object cri) where T : class
        {
            // Errors here are not caught and reach the caller. No match gives an empty list, not
            // null.
            List<T> resultList = new List<T>();
            IQuery query = dbService.Query();
            query.Constrain(typeof(T));
            query.Descend(desc).Constrain(cri);
            IObjectSet result = query.Execute();
            while (result.HasNext())
            {
                resultList.Add((T)result.Next());
            }

            return resultList;
        }

        public T Query<T>(string desc, string cri, bool isAsc, bool isGreat) where T : class
        {
            IQuery query = dbService.Query();
            query.Constrain(typeof(T));

            // Both comparisons are strict, so a value equal to cri is never returned.
            if (isGreat)
                query.Descend(desc).Constrain(cri).Greater();
            else
                query.Descend(desc).Constrain(cri).Smaller();

            // Sorting on the same field decides which neighbour comes first. Take stored values
            // "01", "02" and "03" with cri "02". isGreat with isAsc returns "03", the nearest
            // value above. isGreat false with isAsc false returns "01", the nearest value below.
            if (isAsc)
                query.Descend(desc).OrderAscending();
            else
                query.Descend(desc).OrderDescending();

            IObjectSet result = query.Execute();
            if (result.HasNext())
                return (T)result.Next();
            else
                return default(T);
        }


        private IQuery GetQuery(DbConditionCollection queryCondition)
        {
            // Restricts the query to the collection's class type, then attaches the constraint
            // tree built from its conditions.
            IQuery query = GetIQuery();
            query.Constrain(queryCondition.ClassType);
            IConstraint constraint = GetQueryConstraint(query, queryCondition);
            query.Constrain(constraint);
            return query;
        }

        private IConstraint GetQueryConstraint(IQuery query, DbConditionCollection dbCondition)
        {
            IConstraint constraint = null;
            foreach (DbCondition item in dbCondition.ConditionList)
            {
                IConstraint tempConstraint = null;
                // A nested collection is built on the same query node, so its conditions apply to
                // the same object as this level.
                if (item is DbConditionCollection)
                {
                    tempConstraint = GetQueryConstraint(query, item as DbConditionCollection);
                }
                else if (item.Value is DbConditionCollection)
                {
                    // A value that is itself a collection means the field holds a reference. The
                    // query descends into that field, and the inner conditions apply to the
                    // referenced object's fields.
                    tempConstraint = GetQueryConstraint(query.Descend(item.Field), item.Value as DbConditionCollection);
                }
                else if (item.Value is DbCondition)
                {
                    // A single condition given as the value is likewise applied one level down, to
                    // a field of the referenced object.
                    tempConstraint = GetQueryConstraint(query.Descend(item.Field), item.Value as DbCondition);
                }
                else
                {
                    // A plain value constrains the item's own field on the current node.
                    tempConstraint = GetQueryConstraint(query, item);
                }

                // The first condition starts the chain, and each later one is joined to it with
                // this collection's JointType. Mixing AND and OR therefore needs nested
                // collections.
                if (constraint == null)
                    constraint = tempConstraint;
                else
                {
                    switch (dbCondition.JointType)
                    {
                        case EDbConditionJointType.AND:
                            constraint.And(tempConstraint);
                            break;
                        case EDbConditionJointType.OR:
                            constraint.Or(tempConstraint);
                            break;
                    }
                }
            }

            // Sort orders go on the node this collection was built on. They are added in list
            // order, after all of its conditions.
            foreach (SortCondition item in dbCondition.SortConditionList)
            {
                if (item.IsASC)
                    query.Descend(item.Field).OrderAscending();
                else
                    query.Descend(item.Field).OrderDescending();
            }

            // Stays null when ConditionList is empty.
            return constraint;
        }

        private IConstraint GetQueryConstraint(IQuery query, DbCondition dbCondition)
        {
            // A null node yields a null constraint.
            if (query == null)
                return null;
            // Starts as an equality constraint on the field; the switch below turns it into other
            // comparisons.
            IConstraint constraint = query.Descend(dbCondition.Field).Constrain(dbCondition.Value);
            switch (dbCondition.Express)
            {
                case EDbExpressions.包含:
                    constraint = constraint.Contains();
                    break;
                case EDbExpressions.不等于:
                    constraint = constraint.Not();
                    break;
                case EDbExpressions.大于:
                    constraint = constraint.Greater();
                    break;
                case EDbExpressions.大于等于:
                    // Greater().Equal() makes the comparison inclusive, so 大于等于 with 10 also
                    // matches 10; 小于等于 below works the same way.
                    constraint = constraint.Greater().Equal();
                    break;
                case EDbExpressions.等于:
                    break;
                case EDbExpressions.小于:
                    constraint = constraint.Smaller();
                    break;
                case EDbExpressions.小于等于:
                    constraint = constraint.Smaller().Equal();
                    break;
                case EDbExpressions.以此开始:
                    constraint = constraint.StartsWith(false);
                    break;
                // 在其中 and any unlisted operator keep the plain equality constraint, the same as
                // 等于.
                case EDbExpressions.在其中:
                default:
                    break;
            }
            return constraint;
        }

        /// <summary>
        /// 获取查询对象
        /// </summary>
        /// <returns></returns>
        public IQuery GetIQuery()
        {
            // Each call returns a fresh, empty query on the container. Callers add constraints and
            // then pass it to the IQuery overloads below.
            return dbService.Query();
        }

        /// <summary>
        /// 获取查询的结果集
        /// </summary>
        /// <param name="queryCondition"></param>
        /// <returns></returns>
        public List<T> GetQueryResult<T>(DbConditionCollection queryCondition) where T : class
        {
            IQuery query = GetQuery(queryCondition);
            return this.GetQueryResult<T>(query);
        }

        public List<T> GetQueryResult<T>(IQuery query)
        {
            List<T> resultList = new List<T>();
            // Runs the query and casts every match to T, so the query must be constrained to T or
            // a compatible type.
            IObjectSet result = query.Execute();
            while (result.HasNext())
            {
                resultList.Add((T)result.Next());
            }
            return resultList;
        }

        public List<T> GetQueryResult<T>(DbConditionCollection queryCondition, int Count) where T : class
        {
            IQuery query = GetQuery(queryCondition);
            return this.GetQueryResult<T>(query, Count);
        }

        public List<T> GetQueryResult<T>(IQuery query, int Count) where T : class
        {
            List<T> resultList = new List<T>();
            IObjectSet result = query.Execute();
            // HasNext is tested before Count is decremented. Count 2 yields at most two items, and
            // Count 0 or less yields an empty list.
            while (result.HasNext() && Count-- > 0)
            {
                resultList.Add((T)result.Next());
            }
            return resultList;
        }

        public int GetQueryCount(DbConditionCollection queryCondition)
        {
            IQuery query = GetQuery(queryCondition);
            return GetQueryCount(query);
        }

        public int GetQueryCount(IQuery query)
        { 
            IObjectSet result = query.Execute();
            // Counts the matches without copying them into a list.
            return result.Count;
        }

        public T GetQueryOneResult<T>(DbConditionCollection queryCondition) where T : class
        {
            IQuery query = GetQuery(queryCondition);
            return this.GetQueryOneResult<T>(query);
        }

        public T GetQueryOneResult<T>(IQuery query) where T : class
        {
            IObjectSet result = query.Execute();
            if (result.HasNext())
            {
                return (T)result.Next();
            }
            // No match gives default(T), which is null for the class-constrained callers.
            return default(T);
        }

        public List<T> Load<T>() where T : class
        {
            IQuery query = dbService.Query();
            // Every stored object of T, with no further constraint.
            query.Constrain(typeof(T));
            return this.GetQueryResult<T>(query);
        }

        public List<T> Load<T>(T template) where T : class
        {
            // Query by example: the template's non-default field values select the matching
            // objects.
            IObjectSet result = dbService.Get(template);
            List<T> resultList = new List<T>();
            while (result.HasNext())
            {
                resultList.Add((T)result.Next());
            }
            return resultList;
        }

        public List<T> Load<T>(Predicate<T> match) where T : class
        {
            return new List<T>(dbService.Query<T>(match));
        }

        public void Save(Object item)
        {
            try
            {
                // Set stores a new object or updates one the container already knows. A failure is
                // logged with the item and rethrown with the same message, with the original as
                // the inner exception.
                dbService.Set(item);
            }
            catch (Exception ex)
            {
                SysLogFactory.SysLog("保存数据对象出错", ELogTypes.异常, item, ex);

                throw new Exception(ex.Message, ex);
            }
        }

        public void Dispose()
        {
            // After the first call the field is null, so a second call does nothing and IsClose
            // reports true.
            if (dbService != null)
            {
                dbService.Close();
                dbService = null;
            }
        }

        public void Commit()
        {
            try
            {
                SysLogFactory.SysLog("开始提交数据", ELogTypes.信息, null);
                // Commit runs first; the container is reported as not alive only after it
                // succeeds. A failure is logged and rethrown wrapped.
                dbService.Commit();
                dbContainerOptFactory.SetContainerNotAlive(dbService);
            }
            catch (Exception ex)
            {
                SysLogFactory.SysLog("提交数据出错", ELogTypes.异常, ex);

                throw new Exception(ex.Message, ex);
            }
        }

        public void Rollback()
        {
            try
            {
                SysLogFactory.SysLog("开始回滚数据", ELogTypes.信息, null);
                // Uses the same order as Commit: roll back first, then report the container as not
                // alive.
                dbService.Rollback();
                dbContainerOptFactory.SetContainerNotAlive(dbService);
            }
            catch (Exception ex)
            {
                SysLogFactory.SysLog("回滚数据出错", ELogTypes.异常, ex);
                throw new Exception(ex.Message, ex);
            }
        }

        public T Load<T>(IComparer<T> comparer)
        {
            // Sorts every stored T with the comparer and returns the first one, or default(T) when
            // there are none.
            IList<T> resultList = dbService.Query<T>(comparer);
            if (resultList.Count > 0)
                return resultList[0];

            return default(T);

        }

        public List<T> Load<T>(Predicate<T> match, IComparer<T> comparer) where T : class
        {
            return new List<T>(dbService.Query<T>(match, comparer));
        }

        public List<T> SortLoad<T>(IComparer<T> comparer) where T : class
        {
            return new List<T>(dbService.Query<T>(comparer));
        }

        public List<T> Load<T>(Predicate<T> match, int count) where T : class
        {
            // The whole match list is fetched before it is cut. Count 3 with ten matches keeps the
            // first three; count 0 keeps none.
            IList<T> resultList = dbService.Query<T>(match);
            List<T> limitedList = new List<T>();

            foreach (T item in resultList)
            {
                if (count-- <= 0) break;
                limitedList.Add(item);
            }

            return limitedList;
        }

        public List<T> Load<T>(Predicate<T> match, IComparer<T> comparer, int count) where T : class
        {
            // Applies the same cut as the overload above, but after sorting, so it keeps the first
            // count items in comparer order.
            IList<T> resultList = dbService.Query<T>(match, comparer);
            List<T> limitedList = new List<T>();

            foreach (T item in resultList)
            {
                if (count-- <= 0) break;
                limitedList.Add(item);
            }

            return limitedList;
        }

        public T LoadOne<T>(Predicate<T> match) where T : class
        {
            // Returns the first match of the predicate, or default(T). All matches are still
            // fetched to find it.
            IList<T> resultList = dbService.Query<T>(match);
            if (resultList.Count > 0)
                return resultList[0];
            else
                return default(T);
        }

        public int Count<T>(Predicate<T> match) where T : class
        {
            IList<T> resultList = dbService.Query<T>(match);
            return resultList.Count;
        }

        public List<T> Load<T>(Predicate<T> match, IComparer<T> comparer, int starIndex, int count) where T : class
        {
            IList<T> resultList = dbService.Query<T>(match, comparer);
            List<T> pageList = new List<T>();

            // Skips the first starIndex sorted matches, then takes up to count items.
            while (starIndex < resultList.Count)
            {
                // For example, starIndex 10 and count 5 with 12 matches give items 10 and 11. A
                // starIndex past the end gives an empty page.
                if (count-- <= 0) break;
                pageList.Add(resultList[starIndex]);
                starIndex++;
            }

            return pageList;
        }

        public long GetID(Object item)
        {
            if (item == null)
                return -1;

            // A null item gives -1. Otherwise the result is the container's internal ID for the
            // object, which the GetByID overloads accept.
            return dbService.Ext().GetID(item);
        }

        public Db4oUUID GetUUIDs(object item)
        {
            if (item == null) return null;

            // A null item gives null. The UUID comes from the object's stored info and can be
            // passed to GetByUUIDs.
            return dbService.Ext().GetObjectInfo(item).GetUUID();
        }

        public T GetByID<T>(long ids, bool isActivate, int activeateDeep) where T : class
        {
            // IDs of zero or less return null. A found object of another type also becomes null
            // through the as cast.
            if (ids <= 0) return null;

            return GetByID(typeof(T), ids, isActivate, activeateDeep) as T;
        }

        public T GetByID<T>(Type[] TypeList, long ids, bool isActivate, int activeateDeep) where T : class
        {
            return GetByID<T>(ids, isActivate, activeateDeep);
        }

        public object GetByID(Type t, long ids, bool isActivate, int activeateDeep)
        {
            object retObjVal;
            // The type only has to be non-null; the lookup itself uses the ID alone.
            if (ids <= 0) return null;
            if (t == null) return null;
            try
            {
                retObjVal = dbService.Ext().GetByID(ids);

                // With isActivate, the object's fields are loaded down to activeateDeep levels of
                // references before it is returned.
                if (isActivate) dbService.Ext().Activate(retObjVal, activeateDeep);
                return retObjVal;
            }
            catch
            {
                throw;
            }
        }
        public T GetByUUIDs<T>(Db4oUUID uuids, bool isActivate, int activeateDeep) where T : class
        {
            if (uuids == null) return null;

            // As with GetByID<T>, an object that is not a T comes back as null.
            return GetByUUIDs(uuids, isActivate, activeateDeep) as T;
        }

        public object GetByUUIDs(Db4oUUID uuids, bool isActivate, int activeateDeep)
        {
            if (uuids == null) return null;
            object retObjVal;
            try
            {
                retObjVal = dbService.Ext().GetByUUID(uuids);
                if (isActivate) dbService.Ext().Activate(retObjVal, activeateDeep);
                return retObjVal;
            }
            catch
            {
                throw;
            }
        }

        public void Activate(object item, int activeateDeep)
        {
            try
            {
                if (item == null) return;

                // Loads the item's fields to the given depth; a null item returns before any
                // container call.
                dbService.Ext().Activate(item, activeateDeep);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Backups go through the server container for the main file when the target folder exists,
        /// otherwise to a new numbered file in the backup folder; a backup error is thrown to the caller.
        /// </summary>
        public void BackUpDateBase(string backFileName)
        {
            // An empty path is rejected before any file is touched.
            if (string.IsNullOrEmpty(backFileName))
                throw new Exception("备份文件路径为空!");
            // Any file already at the target path is deleted before the backup writes there.
            try
            {
                //备份写入到的新文件名称           
                if (File.Exists(backFileName))
                    File.Delete(backFileName);

                if (Directory.Exists(Path.GetDirectoryName(backFileName)))
                    //调用数据划分文件备份功能; a single open file has no server, so its own container backs up
                    if (dbContainerOptFactory.GetDbServer(Util.YapFileName) == null) dbService.Ext().Backup(backFileName);
                    else dbContainerOptFactory.GetDbServer(Util.YapFileName).Ext().Backup(backFileName);
                else
                    //调用数据划分文件备份功能
                    dbService.Ext().Backup(Util.backDbFilePath(string.Empty));
            }
            catch 
            {
                throw;
            }
        }

        public void RestoreDataBase(string backFileName)
        {
            if (!File.Exists(backFileName))
                throw new Exception("恢复文件不存在!");
        }


        public bool IsClose
        {
            get
            {
                if (dbService == null)
                    return true;
                // A null container counts as closed, as it is after Dispose.
                return dbService.Ext().IsClosed();
            }
        }

        public void BeginTransaction()
        {

        }

        public bool IsActive(object obj)
        {
            // This method and the helpers that follow return false or do nothing once Dispose has
            // cleared the container.
            if (dbService == null)
                return false;
            return dbService.Ext().IsActive(obj);
        }

        public bool IsCached(long ID)
        {
            if (dbService == null)
                return false;
            return dbService.Ext().IsCached(ID);
        }

        public bool IsStored(object obj)
        {
            if (dbService == null)
                return false;
            return dbService.Ext().IsStored(obj);
        }

        public void Refresh(object obj, int depth)
        {
            if (dbService == null)
                return;
            // Reloads obj's fields from the database to the given depth, replacing the values held
            // in memory.
            dbService.Ext().Refresh(obj, depth);
        }

        public void Deactivate(object obj, int depth)
        {
            if (dbService == null)
                return;
            // Releases obj's field values down to depth, so the object must be activated again
            // before those fields are read.
            dbService.Ext().Deactivate(obj, depth);
        }
    }
}

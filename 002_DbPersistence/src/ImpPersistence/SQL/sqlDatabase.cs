/*
 * Maps objects that implement IRelationDataBase onto SQL Server tables named after their CLR type,
 * and keeps one SqlConnection per instance. Query methods build parameterized SQL plus a
 * name-to-value dictionary and pass both to Select. Select fills a DataSet under a static lock,
 * and each row becomes an entity through Activator.CreateInstance and its Load(row, this). Writes
 * go through Operate. Save and Delete start or join a transaction first. While _sqlTrans is set,
 * the connection stays open and every command joins that transaction; without one, each command
 * closes the connection afterwards. Commit, Rollback or Close end the transaction, and the
 * db4o-oriented members return null, empty lists or fixed values.
 */
using System;
using System.Collections.Generic;
using DbPersistence.DbObject;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using Db4objects.Db4o.Query;
using Db4objects.Db4o.Ext;
using Db4objects.Db4o;
namespace DbPersistence.ImpPersistence.SQL
{
    /// <summary>
    /// SQL数据库
    /// </summary>
    public class sqlDatabase : IObjectDatabase, IRelationHelper
    {
        /// <summary>
        /// Static, so this one lock is shared by every sqlDatabase instance. It serializes opening
        /// connections, starting and ending transactions, and running commands across all of them.
        /// </summary>
        private static object _SynObj = new object();
        /// <summary>
        /// Caches the name found by GetDataBaseName. An empty value means it has not been found
        /// yet, so the config is parsed again on the next call.
        /// </summary>
        private string dataBaseName = string.Empty;
        /// <summary>
        /// Created in the constructor but not opened there. BeginTransaction, Operate and
        /// GetDataSet open it on demand when its state is Closed.
        /// </summary>
        private SqlConnection _sqlConn = null;
        /// <summary>
        /// Non-null while a transaction is open. Its presence decides whether commands enlist in it
        /// and whether the connection is left open after each command.
        /// </summary>
        private SqlTransaction _sqlTrans = null;
        /// <summary>
        /// Only the Closed state counts as closed. A missing connection also counts, while states
        /// such as Open or Broken report false.
        /// </summary>
        public bool IsClose
        {
            get
            {
                if ((_sqlConn == null) || (_sqlConn.State == ConnectionState.Closed))
                    return true;
                return false;
            }
        }

        /// <summary>
        /// 开启事务
        /// </summary>
        public void BeginTransaction()
        {           
            //开启SqlConnection事务            
            if (_sqlTrans == null)
            {
                // The check above makes a second call reuse the running transaction, so nested
                // Save or Delete calls share one transaction until Commit, Rollback or Close.
                lock (_SynObj)
                {
                    // The connection opened here stays open for the whole transaction, because
                    // Operate and GetDataSet skip closing it while _sqlTrans is set.
                    if (_sqlConn.State == ConnectionState.Closed)
                        _sqlConn.Open();

                    _sqlTrans = _sqlConn.BeginTransaction();
                }
                
            }            
        }
        /// <summary>
        /// 从数据库中删除对象
        /// </summary>
        /// <param name="item"></param>
        public void Delete(object item)
        {
            // Null items and items that are not IRelationDataBase are ignored without error.
            if (item == null)
                return;
            if (item is IRelationDataBase)
            {
                // The entity deletes itself through this helper, so every statement it issues runs
                // inside the transaction started or joined here. The caller must still call Commit
                // or Rollback.
                BeginTransaction();
                IRelationDataBase entry = item as IRelationDataBase;
                entry.Delete(this);
            }
        }
        /// <summary>
        /// 删除指定类型的所有对象 返回删除总数
        /// </summary>
        /// <typeparam name="T"></typeparam>
        public int Delete<T>() where T : class
        {
            Type theType = typeof(T);
            // Has no WHERE clause, so every row of the table named after T is removed. The result
            // is the affected-row count from ExecuteNonQuery. No transaction is started here, so
            // it only joins one that is already open.
            string sql = string.Format("DELETE FROM {0}", theType.Name);
            return Operate(CommandType.Text, sql, null,false);

        }

        public List<T> QueryList<T>(string desc, object cri) where T : class
        {
            Type theType = typeof(T);
            string sql = string.Format("SELECT * FROM {0} WHERE {1}=@{1}", theType.Name, GetFieldsName(desc));
            Dictionary<string, object> myPar = new Dictionary<string, object>();
            myPar.Add(string.Format("@{0}", GetFieldsName(desc)), GetFieldsVales(cri));
            DataSet ds = Select(CommandType.Text, sql, myPar);
            List<T> targetlist = new List<T>();
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                // T is expected to implement IRelationDataBase and have a parameterless
                // constructor. The true argument lets that constructor be non-public.
                IRelationDataBase entry = Activator.CreateInstance(theType, true) as IRelationDataBase;
                entry.Load(row, this);
                targetlist.Add(entry as T);
            }
            return targetlist;
        }

        /// <summary>
        /// 条件在查找
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="cri">查找条件 与值</param>
        /// <returns></returns>
        public T Query<T>(string desc, string cri, bool isAsc, bool isGreat) where T : class
        {
            // Finds the nearest row strictly above or below cri on one column. For example, desc
            // "Sort", cri "5", isGreat and isAsc true give "SELECT * FROM T WHERE Sort > @Sort
            // ORDER BY Sort", so the first row has the smallest Sort above 5.
            Type theType = typeof(T);
            string sql = string.Format("SELECT * FROM {0}", theType.Name);
            if (isGreat)
                sql = string.Format("{0} WHERE {1} > @{1}", sql, GetFieldsName(desc));
            else
               sql =  string.Format("{0} WHERE {1} < @{1}", sql, GetFieldsName(desc));
            if(isAsc)
                sql = string.Format("{0} ORDER BY {1}", sql, GetFieldsName(desc));
            else
                sql = string.Format("{0} ORDER BY {1} DESC", sql, GetFieldsName(desc));
            Dictionary<string, object> myPar = new Dictionary<string, object>();
            myPar.Add(string.Format("@{0}",GetFieldsName (desc)), GetFieldsVales(cri));
            DataSet ds = Select(CommandType.Text, sql, myPar);
            // Only the first row is loaded. Null is returned when nothing matches.
            if (ds.Tables[0].Rows.Count > 0)
            {
                IRelationDataBase entry = Activator.CreateInstance(theType, true) as IRelationDataBase;
                entry.Load(ds.Tables[0].Rows[0], this);
                return entry as T;
            }
            return null;
        }

        /// <summary>
        /// 条件在查找
        /// </summary>
        /// <param name="cri">查找条件 与值</param>
        /// <returns></returns>
        public object Query(Type theType, string desc, object cri)
        {
            // Single-row equality lookup by runtime type. Query<T> and GetByID both build on it,
            // and the caller gets the first matching row or null.
            string sql = string.Format("SELECT * FROM {0} WHERE {1}=@{1}", theType.Name, GetFieldsName(desc));
            Dictionary<string, object> myPar = new Dictionary<string, object>();
            myPar.Add(string.Format("@{0}", GetFieldsName(desc)), GetFieldsVales(cri));
            DataSet ds = Select(CommandType.Text, sql, myPar);
            if (ds.Tables[0].Rows.Count > 0)
            {
                IRelationDataBase entry = Activator.CreateInstance(theType, true) as IRelationDataBase;
                entry.Load(ds.Tables[0].Rows[0], this);
                return entry;
            }
            return null;
        }
        /// <summary>
        /// 条件在查找
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="cri">查找条件 与值</param>
        /// <returns></returns>
        public T Query<T>(string desc, object cri) where T : class
        {
            return Query(typeof(T), desc, cri) as T;
        }
        /// <summary>
        /// 获取转换字段
        /// </summary>
        /// <param name="desc"></param>
        /// <returns></returns>
        private string GetFieldsName(string desc)
        {
            // Turns a compiler backing-field name such as "<Age>k__BackingField" into "Age". Null,
            // empty and plain names are returned unchanged, as is a name where the marker sits at
            // index 0.
            if (!string.IsNullOrEmpty(desc))
            {
                //struts用时
                if (desc.IndexOf("k__BackingField") > 0)
                    desc = desc.Replace("<", string.Empty).Replace(">", string.Empty).Replace("k__BackingField", string.Empty);
            }
            return desc;
        }

        /// <summary>
        /// Normalizes a value before it becomes a SQL parameter. Null becomes 0, an enum becomes
        /// its number (the unboxing cast expects an int-backed enum), and a related entity becomes
        /// its ID. Anything else passes through.
        /// </summary>
        private object GetFieldsVales(object cri)
        {
            if (cri == null)
                return 0;
            if (cri is Enum)
            {
                return (int)cri;
            }
            //这里是id 应该转换为int类型 但是int有0 所以这里进行处理
            if (cri is IRelationDataBase)
            {
                // Related objects are compared by key, so a foreign-key column can be matched
                // directly against an entity.
                return (cri as IRelationDataBase).ID;
            }
            return cri;
        }

        /// <summary>
        /// 多条件查找
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="fields">查找条件 与值</param>
        /// <returns></returns>
        public T Query<T>(string[] fields, object[] condition) where T : class
        {
            // Every term is ANDed, and parameter names get localPar.Count as a suffix so a
            // repeated field still gets distinct names. For example, fields {"A","B"} with {1,2}
            // give "WHERE (A=@A0) AND (B=@B1)". condition must be at least as long as fields. An
            // empty fields array adds no WHERE and returns the table's first row.
            Type theType = typeof(T);
            string sql = string.Format("SELECT * FROM {0}", theType.Name);
            string fieldstr = string.Empty;
            Dictionary<string, object> localPar = new Dictionary<string, object>();
            for (int index = 0; index < fields.Length; index++)
            {
                if (!string.IsNullOrEmpty(fieldstr))
                    fieldstr = string.Format("{0} AND ", fieldstr);

                fieldstr = string.Format("{0} ({1}=@{1}{2})", fieldstr, GetFieldsName(fields[index]), localPar.Count);
                localPar.Add(string.Format("@{0}{1}", GetFieldsName(fields[index]), localPar.Count), GetFieldsVales(condition[index]));
                
            }
            if (!string.IsNullOrEmpty(fieldstr))
                sql = string.Format("{0} WHERE {1}", sql, fieldstr);
            DataSet ds = Select(CommandType.Text, sql, localPar);
            if (ds.Tables[0].Rows.Count > 0)
            {
                IRelationDataBase entry = Activator.CreateInstance(theType, true) as IRelationDataBase;
                entry.Load(ds.Tables[0].Rows[0], this);
                return entry as T;
            }
            return null;
        }

        /// <summary>
        /// Instances are created from queryCondition.ClassType rather than typeof(T). Each one is
        /// added through "as T", so an instance that is not a T is added as null.
        /// </summary>
        public List<T> GetQueryResult<T>(DbConditionCollection queryCondition) where T : class
        {
            Dictionary<string, object> sqlpar = new Dictionary<string, object>();
            string sql = GetQuerySql(queryCondition, sqlpar, false);
            Type theType = queryCondition.ClassType;
            DataSet ds = Select(CommandType.Text, sql, sqlpar);
            List<T> targetlist = new List<T>();
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                IRelationDataBase entry = Activator.CreateInstance(theType, true) as IRelationDataBase;
                entry.Load(row, this);
                targetlist.Add(entry as T);
            }
            return targetlist;
        }


        /// <summary>
        /// All matching rows are fetched, but only the first Count are turned into entities. For
        /// Count = 2 the checks see 2 and 1, then 0 breaks, giving two items. A Count of zero or
        /// less returns an empty list.
        /// </summary>
        public List<T> GetQueryResult<T>(DbConditionCollection queryCondition, int Count) where T : class
        {
            Dictionary<string, object> sqlpar = new Dictionary<string, object>();
            string sql = GetQuerySql(queryCondition, sqlpar, false);
            Type theType = typeof(T);
            DataSet ds = Select(CommandType.Text, sql, sqlpar);
            List<T> targetlist = new List<T>();
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                if (Count-- <= 0)
                    break;
                IRelationDataBase entry = Activator.CreateInstance(theType, true) as IRelationDataBase;
                entry.Load(row, this);
                targetlist.Add(entry as T);
            }
            return targetlist;
        }

        /// <summary>
        /// The true flag makes GetQuerySql emit "SELECT Count(*) as SumCount" without ORDER BY.
        /// Util.GetInt reads that alias from the first row.
        /// </summary>
        public int GetQueryCount(DbConditionCollection queryCondition)
        {
            Dictionary<string, object> sqlpar = new Dictionary<string, object>();
            string sql = GetQuerySql(queryCondition, sqlpar,true);
            DataSet ds = Select(CommandType.Text, sql, sqlpar);
            if (ds.Tables[0].Rows.Count > 0)
                return Util.GetInt(ds.Tables[0].Rows[0]["SumCount"]);
            return 0;
        }

        /// <summary>
        /// Runs the full query, including ORDER BY, so the sort conditions decide which row comes
        /// back first.
        /// </summary>
        public T GetQueryOneResult<T>(DbConditionCollection queryCondition) where T : class
        {
            Dictionary<string, object> sqlpar = new Dictionary<string, object>();
            string sql = GetQuerySql(queryCondition, sqlpar,false);
            Type theType= typeof(T);
            DataSet ds = Select(CommandType.Text, sql, sqlpar);
            if (ds.Tables[0].Rows.Count > 0)
            {
                IRelationDataBase entry = Activator.CreateInstance(theType, true) as IRelationDataBase;
                entry.Load(ds.Tables[0].Rows[0], this);
                return entry as T;
            }
            return null;
        }

        /// <summary>
        /// Builds a full SELECT when ClassType is set, and only a predicate otherwise, which is how
        /// nested groups are embedded. Every condition becomes a parenthesized term joined by the
        /// group's JointType. All parameters accumulate in the shared sqlpar, and names are
        /// suffixed with its running count, so nested calls never reuse a name.
        /// </summary>
        private string  GetQuerySql(DbConditionCollection dbCondition, Dictionary<string, object> sqlpar, bool OlnyCount)
        {
            string sql = string.Empty;
            // dbCondition.Fields is placed verbatim into the select list.
            if (dbCondition.ClassType!=null)
            {
                //所有字段
                if (OlnyCount)
                    sql =  string.Format("SELECT Count(*) as SumCount FROM {0}", dbCondition.ClassType.Name);
                else
                    sql = string.Format("SELECT {0} FROM {1}", dbCondition.Fields, dbCondition.ClassType.Name);
            }
            //所有子条件
            string addStr = string.Empty;
            foreach (DbCondition item  in dbCondition.ConditionList)
            {
                //条件可能是组合条件
                 string subSql = string.Empty;
                if (item is DbConditionCollection)
                {
                    // A nested group is rendered recursively, and its output becomes one
                    // parenthesized term of this group.
                    subSql = GetQuerySql(item as DbConditionCollection,sqlpar,false);
                }
                else if (item.Value is DbConditionCollection)
                {
                    subSql = GetQuerySql(item.Value as DbConditionCollection, sqlpar,false);
                    // A group used as a value is rendered first. With 在其中 it becomes "Field IN
                    // (subquery)". For any other expression, the rendered text goes to
                    // GetConditionSql as the comparison value.
                    subSql = item.Express == EDbExpressions.在其中 ? string.Format("{0} IN ({1})", GetFieldsName(item.Field), subSql) : GetConditionSql(item.Field, subSql, item.Express, sqlpar);
                }
                else if (item.Value is DbCondition)
                {
                    // The inner condition is rendered to text, and that text is then used as the
                    // value of the outer condition.
                    subSql = GetQuerySql(item.Value as DbCondition,sqlpar);
                    subSql = GetConditionSql(item.Field, subSql, item.Express, sqlpar);
                }
                else
                {
                    // An ordinary field/expression/value condition producing one predicate and one
                    // or more parameters.
                    subSql = GetQuerySql(item, sqlpar);
                }
                //进行拼装
                if (string.IsNullOrEmpty(addStr))
                {
                    // The first term gets no joiner, and continue skips the switch for it.
                    addStr = string.Format("({0})", subSql);
                    continue;
                }
                // Only AND and OR append the term. Any other joint value leaves later terms out of
                // the predicate.
                switch (dbCondition.JointType)
                {
                    case EDbConditionJointType.AND:
                        addStr = string.Format("{0} AND ({1})", addStr, subSql);
                        break;
                    case EDbConditionJointType.OR:
                        addStr = string.Format("{0} OR ({1})", addStr, subSql);
                        break;
                }
               
            }
            // No ClassType means this call is rendering a nested group, so only the predicate is
            // returned.
            if(string.IsNullOrEmpty(sql))
                return addStr;
            // A count with no conditions needs neither WHERE nor ORDER BY.
            if (string.IsNullOrEmpty(addStr) && OlnyCount)
                return sql;
            //是否有排序
            string ordStr = string.Empty;
            // Builds a comma-separated sort list. For example, (A ascending, B descending) yields
            // " A , B DESC", which becomes "ORDER BY A , B DESC".
            foreach (SortCondition sort in dbCondition.SortConditionList)
            {
                if (!string.IsNullOrEmpty(ordStr))
                    ordStr = string.Format("{0},", ordStr);
                //转换字段
                ordStr = string.Format("{0} {1} {2}", ordStr,GetFieldsName(sort.Field), sort.IsASC ? string.Empty : "DESC");

            }
            if (!string.IsNullOrEmpty(ordStr))
                ordStr = string.Format("ORDER BY {0}", ordStr);
           
            // The final shape is "SELECT … FROM T WHERE (…) AND (…) ORDER BY …". WHERE is omitted
            // when there are no terms, and count queries drop the ORDER BY.
            return string.Format("{0} {1} {2}", sql, string.IsNullOrEmpty(addStr) ? string.Empty : "WHERE " + addStr, OlnyCount ? string.Empty : ordStr);
        }


        /// <summary>
        /// A null condition renders as an empty string. Otherwise the result is a single predicate
        /// whose parameters go into sqlpar.
        /// </summary>
        public string GetQuerySql(DbCondition dbCondition, Dictionary<string, object> sqlpar)
        {
            if (dbCondition == null)
                return string.Empty;
            return GetConditionSql(dbCondition.Field, dbCondition.Value, dbCondition.Express, sqlpar);
            
        }

        public string GetConditionSql(string Field,object Value,EDbExpressions express,Dictionary<string, object> sqlpar)
        {
            string matchStr = string.Empty;
            bool IsAdd = true;
            //列 = GetFieldsName(Field) 值 = GetFieldsVales(Value)
            switch (express)
            {
                case EDbExpressions.包含:
                    matchStr = string.Format("{0} LIKE @{0}{1}", GetFieldsName(Field), sqlpar.Count);
                    // Wrapping in % on both sides makes LIKE a substring match. Value becomes a
                    // string, so the later GetFieldsVales call passes it through unchanged.
                    Value = string.Format("%{0}%", GetFieldsVales(Value));
                    break;
                case EDbExpressions.不等于:
                    matchStr = string.Format("{0} <> @{0}{1}", GetFieldsName(Field), sqlpar.Count);
                    break;
                case EDbExpressions.大于:
                    matchStr = string.Format("{0} > @{0}{1}", GetFieldsName(Field), sqlpar.Count);
                    break;
                case EDbExpressions.大于等于:
                    matchStr = string.Format("{0} >= @{0}{1}", GetFieldsName(Field), sqlpar.Count);
                    break;
                case EDbExpressions.等于:
                    matchStr = string.Format("{0} = @{0}{1}", GetFieldsName(Field), sqlpar.Count);
                    break;
                case EDbExpressions.小于:
                    matchStr = string.Format("{0} < @{0}{1}", GetFieldsName(Field), sqlpar.Count);
                    break;
                case EDbExpressions.小于等于:
                    matchStr = string.Format("{0} <= @{0}{1}", GetFieldsName(Field), sqlpar.Count);
                    break;
                case EDbExpressions.以此开始:
                    matchStr = string.Format("{0} LIKE @{0}{1}", GetFieldsName(Field), sqlpar.Count);
                    // Appending % only at the end makes LIKE a prefix match.
                    Value = string.Format("{0}%", GetFieldsVales(Value));
                    break;
                case EDbExpressions.在其中:
                    //值为数组、逗号分隔的字串或单个值 每个值一个参数
                    string inPars = string.Empty;
                    // A string is tested first because a string is also IEnumerable of chars.
                    // Strings are split on commas, other collections are iterated, and a single
                    // value is wrapped. For example, "1,2,3" on Field "Id" with an empty sqlpar
                    // gives "Id IN (@Id0,@Id1,@Id2)".
                    foreach (object one in Value is string ? (Value as string).Split(',') : Value as System.Collections.IEnumerable ?? new object[] { Value })
                    {
                        inPars = string.Format("{0}{1}@{2}{3}", inPars, string.IsNullOrEmpty(inPars) ? string.Empty : ",", GetFieldsName(Field), sqlpar.Count);
                        sqlpar.Add(string.Format("@{0}{1}", GetFieldsName(Field), sqlpar.Count), GetFieldsVales(one));
                    }
                    matchStr = string.Format("{0} IN ({1})", GetFieldsName(Field), inPars);
                    // The IN branch has already added one parameter per element, so the shared add
                    // below is skipped.
                    IsAdd = false;
                    break;
            }
            // Runs for every expression except 在其中, including one without a matching case. In that
            // case the parameter is still added while matchStr stays empty.
            if (IsAdd)
                sqlpar.Add(string.Format("@{0}{1}", GetFieldsName(Field), sqlpar.Count), GetFieldsVales(Value));
            return matchStr;
        }

        /// <summary>
        /// 载入所有对象
        /// </summary>
        /// <returns></returns>
        public List<T> Load<T>() where T : class
        {
            Type theType = typeof(T);
            // Loads every row of the table named after T, without any filter or ordering.
            string sql = string.Format("SELECT * FROM {0}", theType.Name);
            DataSet ds = Select(CommandType.Text, sql);
            List<T> targetlist = new List<T>();
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                IRelationDataBase entry = Activator.CreateInstance(theType,true) as IRelationDataBase;
                entry.Load(row, this);
                targetlist.Add(entry as T);
            }
            return targetlist;
        }

        /// <summary>
        /// 统计某类型的条数
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="desc">字段</param>
        /// <param name="cri">查找条件</param>
        /// <returns></returns>
        public int Count<T>(string desc, object cri) where T : class
        {
            Type theType = typeof(T);
            // Same equality filter as QueryList, but it returns the SumCount value. The result is
            // 0 when the result set has no row.
            string sql = string.Format("SELECT Count(*) as SumCount FROM {0} WHERE {1}=@{1}", theType.Name, GetFieldsName(desc));
            Dictionary<string, object> myPar = new Dictionary<string, object>();
            myPar.Add(string.Format("@{0}", GetFieldsName(desc)), GetFieldsVales(cri));
            DataSet ds = Select(CommandType.Text, sql, myPar);
            if (ds.Tables[0].Rows.Count > 0)
                return Util.GetInt(ds.Tables[0].Rows[0]["SumCount"]);
            return 0;
        }

        /// <summary>
        /// 向数据库中保存对象
        /// </summary>
        /// <param name="item"></param>
        public void Save(object item)
        {
            if (item == null)
                return;
            if (item is IRelationDataBase)
            {
                // Starts or joins the transaction, so all writes the entity makes through this
                // helper commit or roll back together. The caller ends it with Commit or Rollback.
                BeginTransaction();
                IRelationDataBase entry = item as IRelationDataBase;
                entry.Save(this);
            }
        }

        #region ITransaction 成员
        /// <summary>
        /// 提交
        /// </summary>
        public void Commit()
        {
            // Commits, closes the connection and clears _sqlTrans, even when no transaction was
            // open. Afterwards each command again runs on its own and closes the connection
            // itself.
            lock (_SynObj)
            {
                //提交数据
                if (_sqlTrans != null)
                {
                    _sqlTrans.Commit();
                    if (!IsClose)
                        _sqlConn.Close();
                }
                _sqlTrans = null;
            }


        }
        /// <summary>
        /// 回滚
        /// </summary>
        public void Rollback()
        {
            // Mirrors Commit, but discards the transaction's changes. It also closes the
            // connection and clears _sqlTrans.
            lock (_SynObj)
            {
                //回滚国产
                if (_sqlTrans != null)
                {
                    _sqlTrans.Rollback();
                    if (!IsClose)
                        _sqlConn.Close();
                }
                _sqlTrans = null;
            }
        }

        #endregion
        /// <summary>
        /// 备份数据库
        /// </summary>
        /// <param name="backFileName"></param>
        public void BackUpDateBase(string backFileName)
        {
            // Does nothing for an empty file name or while a transaction is open.
            if (string.IsNullOrEmpty(backFileName))
                return;
            if (_sqlTrans == null)
            {
                // The database name from config is placed into the text, while the file path is
                // passed as a parameter.
                string sql = string.Format("BACKUP DATABASE {0} to disk = @backFileName", GetDataBaseName());
                Dictionary<string, object> myPar = new Dictionary<string, object>();
                myPar.Add("@backFileName", backFileName);
                Operate(CommandType.Text, sql, myPar,false);
            }
        }
        /// <summary>
        /// 获取数据库名称
        /// </summary>
        /// <returns></returns>
        private string GetDataBaseName()
        {
            // Parses the SqlConn setting by splitting on ';' and then '='. The first part
            // containing exactly "Initial Catalog" supplies the name, so "Initial Catalog=Shop"
            // yields "Shop". Other spellings are not matched, which leaves the result empty, and
            // an empty result is re-parsed on every call.
            if (string.IsNullOrEmpty(dataBaseName))
            {
                string connStr = ConfigurationManager.AppSettings["SqlConn"];
                if (string.IsNullOrEmpty(connStr))
                    return string.Empty;
                List<string> connParts = new List<string>(connStr.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries));
                foreach (string part in connParts)
                {
                    if (string.IsNullOrEmpty(part))
                        continue;
                    List<string> keyValue = new List<string>(part.Split("=".ToCharArray(), StringSplitOptions.RemoveEmptyEntries));
                    if (keyValue.Contains("Initial Catalog") && keyValue.Count > 1)
                    {
                        dataBaseName = keyValue[1];
                        break;
                    }
                }
            }
            return dataBaseName;
        }
        /// <summary>
        /// 还原数据库
        /// </summary>
        /// <param name="backFileName"></param>
        public void RestoreDataBase(string backFileName)
        { 
        
        }

        #region IQueryMathod 成员
        //把引操作封闭在管理器里 只开放一部分
     /// <summary>
     /// 提取对象的ID
     /// </summary>
     /// <param name="item"></param>
     /// <returns></returns>
        public long GetID(object item)
        {
            // Encodes the type into the ID by adding the type name's hash to the entity ID, and
            // GetByID subtracts it again. For example, ID 5 and hash -1000 give -995, and GetByID
            // computes -995 - (-1000) = 5. Null returns -1 and non-entities return 0.
            if (item == null)
                return -1;
            if (item is IRelationDataBase)
            {
                IRelationDataBase entry = item as IRelationDataBase;
                long result = entry.ID +(long)item.GetType().FullName.GetHashCode();
                // A sum of exactly 0 is moved to long.MinValue so it cannot be confused with the 0
                // returned for non-entities. GetByID maps it back.
                if (result == 0)
                    result = long.MinValue;
                return result;
            }
            else
            {
                return 0;
            }
        }
        /// <summary>
        /// 获取对象唯一id-db40里 为其生成字符串串码 代替规则id
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public Db4oUUID GetUUIDs(object item)
        {
            return null;
        }
        /// <summary>
        /// 查询指定类型 指定id的对象 类型里的那个ID 作为数据的查询规则
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="ids"></param>
        /// <param name="isActivate"></param>
        /// <param name="activeateDeep"></param>
        /// <returns></returns>
        public T GetByID<T>(long ids,bool isActivate, int activeateDeep) where T : class
        {
            return GetByID(typeof(T), ids, isActivate, activeateDeep) as T;
        }
        /// <summary>
        /// 重构 从多态列表 里自动的查询符合 id 条件的对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="TypeList">多态类型列表</param>
        /// <param name="ids"></param>
        /// <param name="isActivate"></param>
        /// <param name="activeateDeep"></param>
        /// <returns></returns>
        public T GetByID<T>(Type[] TypeList,long ids,bool isActivate, int activeateDeep) where T : class
        {
            // Tries each type in order, decoding ids with that type's own hash. The first result
            // that is a T wins. A null or empty list returns null.
            if (TypeList == null || TypeList.Length <= 0)
                return null;
            foreach (Type item in TypeList)
            {
                object tempentry = GetByID(item, ids, isActivate, activeateDeep);
                if (tempentry != null && tempentry is T)
                    return tempentry as T;
            }
            return null;
        }
        public object GetByID(Type t, long ids,  bool isActivate, int activeateDeep)
        {
            if (t == null)
                return null;
            // Undoes the long.MinValue substitution made in GetID.
            if (ids == long.MinValue)
                ids= 0;
            long realid = ids - t.FullName.GetHashCode();
            // A decoded ID of zero or less returns null without querying the database.
            if (realid <= 0)
                return null;
            // The decoded value is narrowed to int and matched against the "id" column.
            return Query(t, "id", (int)realid);
        }
        /// <summary>
        /// 查询指定类型 指定uuid的对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="uuids"></param>
        /// <returns></returns>
        public T GetByUUIDs<T>(Db4oUUID uuids, bool isActivate, int activeateDeep) where T : class
        {
            return null;
        }
        public object GetByUUIDs(Db4oUUID uuids, bool isActivate, int activeateDeep)
        {
            return null;
        }
        /// <summary>
        /// db4o原生查询 SQL数据库没有 与GetUUIDs一样不作回答
        /// </summary>
        public IQuery GetIQuery()
        {
            // Native db4o queries and UUIDs have no counterpart in this store. These members
            // return null, an empty list or zero.
            return null;
        }
        public List<T> GetQueryResult<T>(IQuery query)
        {
            return new List<T>();
        }
        public List<T> GetQueryResult<T>(IQuery query, int Count) where T : class
        {
            return new List<T>();
        }
        public T GetQueryOneResult<T>(IQuery query) where T : class
        {
            return null;
        }
        public int GetQueryCount(IQuery query)
        {
            return 0;
        }
       

        public void Activate(object item, int activeateDeep)
        {

        }
        /// <summary>
        /// No object cache is kept here, so the status checks report true and the activate, refresh
        /// and deactivate calls do nothing.
        /// </summary>
        public bool IsActive(object obj)
        {
            return true;
        }

        public bool IsCached(long ID)
        {
            return true;
        }
        public bool IsStored(object obj)
        {
            return true;
        }
        public void Refresh(object obj, int depth)
        {

        }
        public void Deactivate(object obj, int depth)
        {

        }

        #endregion

        /// <summary>
        /// 执行SQL
        /// </summary>
        public int Operate(CommandType type, string sql, Dictionary<string, object> sqlPar, bool  GetId)
        {
            // Runs a non-query command. When GetId is true it instead returns the identity value
            // created by that statement. On any exception it logs the SQL with its parameters and
            // rethrows. The finally block closes the connection only when no transaction is open.
            try
            {                
                if (GetId)
                    sql = string.Format("{0};SELECT SCOPE_IDENTITY() as id", sql);
                
                SqlCommand myCmd = new SqlCommand(sql, _sqlConn);
                if (sqlPar != null && sqlPar.Count > 0)
                {
                    foreach (string key in sqlPar.Keys)
                    {
                        myCmd.Parameters.Add(new SqlParameter(key, sqlPar[key]));
                    }
                }
                // Opening the connection, joining the transaction and executing all happen under
                // the shared lock, so commands from different instances never overlap.
                lock (_SynObj)
                {
                    myCmd.CommandType = type;
                    if (_sqlConn.State == ConnectionState.Closed)
                        _sqlConn.Open();

                    if (_sqlTrans != null)
                        myCmd.Transaction = _sqlTrans;
                    int result = 0;
                    if (GetId)
                    {
                        SqlDataReader reader = myCmd.ExecuteReader();
                        // Reads the id column of the first row and converts it to int. The result
                        // stays 0 when no row is returned.
                        if (reader.Read())
                        {
                            try
                            {
                                result = Convert.ToInt32(reader["id"]);
                            }
                            catch (Exception ex)
                            {
                                result = 0;
                                throw ex;
                            }
                            finally
                            {
                                reader.Close();
                            }
                        }
                    }
                    else
                        result = myCmd.ExecuteNonQuery();
                    
                    return result;

                }
                
            }
            catch (Exception ex)
            {
                // Flattens the parameters into a log string. For example, @A0 = 1 and @B1 = 2
                // become ",@A0:1,@B1:2".
                string par = string.Empty;
                if (sqlPar != null)
                {
                    foreach (string key in sqlPar.Keys)
                    {
                        par = string.Format("{0},{1}:{2}", par, key, sqlPar[key]);
                    }
                }
                SysLogFactory.SysLog("SQL 错误", ELogTypes.异常, (sql + string.Format("参数:{0}", par)), ex);
                throw ex;
            }
            finally
            {
                // Leaves the connection open while a transaction is active, since closing it would
                // end that transaction.
                if (_sqlTrans == null)
                    _sqlConn.Close();
            }
        }
        /// <summary>
        /// 获取SQLSERVER支持的时间
        /// </summary>
        /// <param name="theTime"></param>
        /// <returns></returns>
        public DateTime GetSQLDateTime(DateTime theTime)
        {
            // Clamps earlier dates to the lower limit of SQL Server's datetime type, so such
            // values can still be stored.
            DateTime sqlTime = new DateTime(1753, 1, 1);
            if (theTime < sqlTime)
                return sqlTime;
            return theTime; 
        }
        /// <summary>
        /// 查询SQL
        /// </summary>
        public DataSet Select(CommandType type, string sql, Dictionary<string, object> sqlPar)
        {
            // Copies every dictionary entry into a SqlParameter under its key. The keys are
            // expected to carry the "@" prefix used in the SQL text.
            SqlCommand myCmd = new SqlCommand(sql, _sqlConn);
            myCmd.CommandType = type;
            if (sqlPar != null && sqlPar.Count > 0)
            {
                foreach (string key in sqlPar.Keys)
                {
                    myCmd.Parameters.Add(new SqlParameter(key, sqlPar[key]));
                }
            }
            return GetDataSet(myCmd);

        }
        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="cmdCom"></param>
        /// <returns></returns>
        private DataSet GetDataSet(SqlCommand cmdCom)
        { 
           try
            {
               lock (_SynObj)
               {
                   // Enlisting is needed because a command on a connection with an open
                   // transaction must join it. CommandTimeout is in seconds, so 7200 allows two
                   // hours.
                   DataSet myDataSet = new DataSet();
                   if (_sqlTrans != null)
                       cmdCom.Transaction = _sqlTrans;
                   
                   cmdCom.CommandTimeout = 7200;
                   SqlDataAdapter myAdapter = new SqlDataAdapter(cmdCom);
                   // Results go into a table named "temp", which callers read as Tables[0].
                   myAdapter.Fill(myDataSet, "temp");
                   return myDataSet;
               }
           }
           catch (Exception ex)
           {
               // Logs the command text, then rethrows with the original stack trace.
               SysLogFactory.SysLog("SQL Debug", ELogTypes.异常, cmdCom.CommandText, ex);
               throw;
           }
           finally
           {
               // Applies the same closing rule as Operate, leaving the connection open only for a
               // live transaction.
               if (_sqlTrans == null)
                   _sqlConn.Close();
           }
        }
        /// <summary>
        /// 无选择条件的查找
        /// </summary>
        /// <param name="type"></param>
        /// <param name="sql"></param>
        /// <returns></returns>
        public DataSet Select(CommandType type, string sql)
        {
            // The overload for SQL that takes no parameters.
            SqlCommand myCmd = new SqlCommand(sql, _sqlConn);
            myCmd.CommandType = type;
            return GetDataSet(myCmd);
        }
        /// <summary>
        /// 持久化对象
        /// </summary>
        /// <returns></returns>
        public IObjectDatabase GetObjectDatabase() { return this; }
        /// <summary>
        /// 执行操作类SQL
        /// </summary>
        /// <param name="sql"></param>
        public int ExecuteInsertSQL(string tableName, string[] fields, object[] values)
        {
            Dictionary<string, object> localPar = new Dictionary<string, object>();
            string sql = GetInsertSQL(tableName, fields, values, localPar);
            // Returns the new row's identity, not a row count, because GetId is true.
            return Operate(CommandType.Text, sql, localPar,true);
        }
        /// <summary>
        /// 执行操作类SQL
        /// </summary>
        /// <param name="sql"></param>
        public int ExecuteUpdateSQL(string tableName, string[] fields, object[] values, string[] whereFields, object[] whereValues)
        {
            Dictionary<string, object> localPar = new Dictionary<string, object>();
            string sql = GetUpdateSQL(tableName, fields, values,whereFields,whereValues, localPar);
            // Returns the number of rows updated.
            return Operate(CommandType.Text, sql, localPar,false);
        }
        /// <summary>
        /// 执行操作类SQL
        /// </summary>
        /// <param name="sql"></param>
        public int ExecuteDeleteSQL(string tableName, string[] fields, object[] values)
        {
            Dictionary<string, object> localPar = new Dictionary<string, object>();
            string sql = GetDeleteSQL(tableName, fields, values, localPar);
            // Returns the number of rows deleted.
            return Operate(CommandType.Text, sql, localPar,false);
        }

        /// <summary>
        /// 执行Insert操作类SQL
        /// </summary>
        /// <param name="sql"></param>
        private string GetInsertSQL(string tableName, string[] fields, object[] values, Dictionary<string, object> sqlParlist)
        {
            // For example, fields {"Name","Age"} give "INSERT INTO T(Name,Age) VALUES(@Name,@Age)"
            // once each trailing comma is cut. Null values are replaced by empty strings in the
            // caller's array. Each field may appear only once, because a duplicate key makes
            // Dictionary.Add throw.
            string baseSQL = string.Format("INSERT INTO {0}(", tableName);
            string middleSQL = "VALUES(";
            for (int index = 0; index < fields.Length; index++)
            {
                baseSQL = string.Format("{0}{1},", baseSQL, GetFieldsName(fields[index]));
                middleSQL = string.Format("{0}@{1},", middleSQL, GetFieldsName(fields[index]));
                //解决保存空处理问题
                if (values[index] == null)
                    values[index] = string.Empty;
                sqlParlist.Add(string.Format("@{0}", GetFieldsName(fields[index])), values[index]);
            }
            baseSQL = baseSQL.Substring(0, baseSQL.Length - 1);
            middleSQL = middleSQL.Substring(0, middleSQL.Length - 1);
            baseSQL = string.Format("{0}) {1})", baseSQL, middleSQL);
            return baseSQL;
        }

        /// <summary>
        /// 执行Update操作类SQL
        /// </summary>
        /// <param name="sql"></param>
        private string GetUpdateSQL(string tableName, string[] fields, object[] values, string[] whereFields, object[] whereValues, Dictionary<string, object> sqlParlist)
        {
            // For example, fields {"Name"} and whereFields {"Id"} give "UPDATE T SET Name=@Name
            // WHERE Id=@Id". SET and WHERE share plain "@Field" names, so a column in both lists
            // makes Dictionary.Add throw. Null where-values are not replaced, and an empty
            // whereFields updates every row.
            string baseSQL = string.Format("UPDATE {0} SET ", tableName);
            for (int index = 0; index < fields.Length; index++)
            {
                baseSQL = string.Format("{0}{1}=@{1},", baseSQL, GetFieldsName(fields[index]));
                //解决保存空处理问题
                if (values[index] == null)
                    values[index] = string.Empty;
                sqlParlist.Add(string.Format("@{0}", GetFieldsName(fields[index])), values[index]);
            }
            baseSQL = baseSQL.Substring(0, baseSQL.Length - 1);
            if (whereFields.Length > 0)
            {
                string whereSQL = string.Empty;
                for (int index = 0; index < whereFields.Length; index++)
                {
                    if (!string.IsNullOrEmpty(whereSQL))
                        whereSQL = string.Format("{0} AND", whereSQL);
                    whereSQL = string.Format("{0} {1}=@{1}", whereSQL, GetFieldsName(whereFields[index]));
                    sqlParlist.Add(string.Format("@{0}", GetFieldsName(whereFields[index])), whereValues[index]);
                }
                baseSQL = string.Format("{0} WHERE {1}", baseSQL, whereSQL);
            }
            return baseSQL;
        }

        /// <summary>
        /// 执行Delete操作类SQL
        /// </summary>
        /// <param name="sql"></param>
        private string GetDeleteSQL(string tableName, string[] fields, object[] values, Dictionary<string, object> sqlParlist)
        {
            // Terms are ANDed as "Field=@Field". An empty fields array leaves out WHERE, so every
            // row of the table is deleted.
            string baseSQL = string.Format("DELETE FROM {0} ", tableName);
            string whereSQL = string.Empty;
            for (int index = 0; index < fields.Length; index++)
            {
                if (!string.IsNullOrEmpty(whereSQL))
                    whereSQL = string.Format("{0} AND", whereSQL);
                whereSQL = string.Format("{0} {1}=@{1}", whereSQL, GetFieldsName(fields[index]));
                if (values[index] == null)
                    values[index] = string.Empty;
                sqlParlist.Add(string.Format("@{0}", GetFieldsName(fields[index])), values[index]);
            }
            if (!string.IsNullOrEmpty(whereSQL))
            {
                baseSQL = string.Format("{0} WHERE {1}", baseSQL, whereSQL);
            }
            return baseSQL;
        }


        /// <summary>
        /// 关闭连接
        /// </summary>
        public void Close()
        {
            //等正在执行的语句结束 再提交未提交的事务
            lock (_SynObj)
            {
                // An open transaction is committed rather than rolled back. The Connection check
                // skips a transaction that has already been completed.
                if (_sqlTrans != null && _sqlTrans.Connection != null)
                {
                    _sqlTrans.Commit();
                }
                _sqlTrans = null;
                if (_sqlConn != null && _sqlConn.State != ConnectionState.Closed)
                    _sqlConn.Close();
            }

        }

        #region IDisposable 成员

        public void Dispose()
        {
            // Delegates to Close, so disposing commits pending work and closes the connection.
            Close();
        }

        #endregion

        #region IQueryMathod 成员


        public bool IsAlive
        {
            // True only while a transaction is open.
            get { return _sqlTrans != null; }
        }

        private int _CurThreadId;
        public int CurThreadId
        {
            get { return _CurThreadId; }
            set { _CurThreadId = value; }
        }

        #endregion

        public sqlDatabase()
        {
            // Requires the SqlConn app setting and throws when it is missing or empty. The
            // connection is created here but only opened on first use.
            string connStr = ConfigurationManager.AppSettings["SqlConn"];
            if (string.IsNullOrEmpty(connStr))
                throw new Exception("无效的数据库连接字串!");
            _sqlConn = new SqlConnection(connStr);
        }
    }
}

using System;
using System.Collections.Generic;
using Db4objects.Db4o;
using Db4objects.Db4o.Query;
using Db4objects.Db4o.Ext;

namespace DbPersistence
{
    /// <summary>
    /// Kinds of database back end the factory can target.
    /// </summary>
    public enum DataBaseType
    {
        db4o,
        Access,
        sql
    }
    ////任何类型数据库操作接口
    public interface DbFactory
    {
        IObjectDatabase CreatSingleDb(string DataBaseName);
        IObjectDatabase CreatLocalServerDb(string DataBaseName);
        IObjectDatabase CreatRemoteServerDb(string DataBaseName);
        void CloseDatabase();
        void BackUpdatabase(string backFileName);
        void RestoreDatabase(string backFileName);

    }

   

       /// <summary>
    /// 指定数据库中对象的搜索类型
    /// </summary>
    public  enum EDbExpressions
    {
        /// <summary>
        /// 表示两个数的关系的大于符号
        /// </summary>
        大于,
        ///<summary>
        /// 表示两个数的关系的小于符号
        /// </summary>
        小于,
        ///<summary>
        /// 表示两个数的关系的等于符号
        /// </summary>
        等于,
        ///<summary>
        /// 表示两个数的关系的大于等于符号
        /// </summary>
        大于等于,
        ///<summary>
        /// 表示两个数的关系的小于等于符号
        /// </summary>
        小于等于,
        ///<summary>
        /// 表示两个数的关系的不等于符号
        /// </summary>
        不等于,
        ///<summary>
        /// 表示字串在数组中的
        /// </summary>
        在其中,
        ///<summary>
        /// 表示两个数的包含关系
        /// </summary>
        包含,
        ///<summary>
        /// 表示两个数的以此开始关系
        /// </summary>
        以此开始
    }
    //多个ODBsearch之间的逻辑运算用于指定两个查询条件是“AND”还是“OR”
    public enum EDbConditionJointType { AND, OR }
    //数据操作
    public  enum ELogTypes
    {
         信息,
        警告,
        异常

    }
    /// <summary>
    /// Values are separate bits, so they can be combined, for example Activate | Update = 5.
    /// </summary>
    [Flags]
    // Flags等同于使用按位或运算符合并个人的枚举
     // 使用单个位标志来定义每一枚举，以便可以使用按位或运算符将多个成员合成很多不同的常量。
      [Serializable]
    public enum Cascade
    {
      Activate = 1,Delete =2,Update =4
    }
    //创建数据库接口
    public interface IObjectDatabase
    {
        bool IsClose { get; }
        void BeginTransaction();
        void Delete(object item);

        /// <summary>
        /// Returns the number of objects of T removed.
        /// </summary>
        int Delete<T>() where T : class;
        object Query(Type T, string desc, object cri);
        List<T> QueryList<T>(string desc, object cri) where T : class;
        /// <summary>
        /// Gets one T ordered by the desc field; isAsc and isGreat pick the direction and
        /// comparison against cri.
        /// </summary>
        T Query<T>(string desc, string cri, bool isAsc, bool isGreat) where T : class;
        T Query<T>(string desc, object cri) where T : class;
        T Query<T>(string[] fields, object[] condition) where T : class;
        /// <summary>
        /// 使用db4o的方法获得其查询
        /// </summary>
        /// <returns></returns>
        IQuery GetIQuery();
        /// <summary>
        /// 直接获得查询结果
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="query"></param>
        /// <returns></returns>
        List<T> GetQueryResult<T>(IQuery query);
        T GetQueryOneResult<T>(IQuery query) where T : class;
        /// <summary>
        /// 直接获得查询从0开到要求的总数size个
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="query"></param>
        /// <param name="Count"></param>
        /// <returns></returns>
        List<T> GetQueryResult<T>(IQuery query, int Count) where T : class;
        /// <summary>
        /// 获取查询条件的总数
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="query"></param>
        /// <returns></returns>
        int GetQueryCount(IQuery query);
        /// <summary>
        /// 用数据库格式获得
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="query"></param>
        /// <returns></returns>
        List<T> GetQueryResult<T>(DbConditionCollection query) where T : class;
        /// <summary>
        /// 用数据库格式获得
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="query"></param>
        /// <param name="Count"></param>
        /// <returns></returns>
        List<T> GetQueryResult<T>(DbConditionCollection query, int Count) where T : class;
        /// <summary>
        /// 用数据库格式获取查询条件的总数
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="query"></param>
        /// <returns></returns>
        int GetQueryCount(DbConditionCollection query);
        T GetQueryOneResult<T>(DbConditionCollection query) where T : class;
        List<T> Load<T>() where T : class;
        int Count<T>(string desc, object cri) where T : class;
        void Save(object item);
        void Commit();
        void Rollback();
        void BackUpDateBase(string backFileName);
        void RestoreDataBase(string backFileName);
        /// <summary>
        /// The id here is the database's internal object id, not the relational ID property.
        /// </summary>
        long GetID(object item);
        Db4oUUID GetUUIDs(object item);
        /// <summary>
        /// activeateDeep limits how many levels of referenced objects get loaded when isActivate is
        /// true.
        /// </summary>
        T GetByID<T>(long ids, bool isActivate, int activeateDeep) where T : class;
        T GetByID<T>(Type[] TypeList,long ids, bool isActivate, int activeateDeep) where T : class;
        object GetByID(Type t, long ids, bool isActivate, int activeateDeep);
        T GetByUUIDs<T>(Db4oUUID uuids, bool isActivate, int activeateDeep) where T : class;
        object GetByUUIDs(Db4oUUID uuids, bool isActivate, int activeateDeep);
        void Activate(object item, int activeateDeep);
        bool IsActive(object obj);
        bool IsCached(long ID);
        bool IsStored(object obj);
        void Refresh(object obj, int depth);
        void Deactivate(object obj, int depth);
    }
    ////系统管理接口
    public interface IObjectDatabaseService
    {
        /// <summary>
        /// 打开数据库
        /// </summary>
        /// <param name="dbName"></param>
        /// <returns></returns>
        IObjectDatabase OpenDatabase(string dbName);

        /// <summary>
        /// 打开本地数据库服务器
        /// </summary>
        /// <param name="dbName"></param>
        /// <returns></returns>
        IObjectDatabase OpenDatabaseLocal(string dbName);
        /// <summary>
        /// 打开数据库服务器
        /// </summary>
        /// <param name="dbName"></param>
        /// <param name="serverPort"></param>
        /// <param name="userName"></param>
        /// <param name="passWord"></param>
        /// <returns></returns>
        IObjectDatabase OpenDatabase(string dbName, int serverPort, string userName, string passWord);
        /// <summary>
        /// 关闭指定打开的数据库
        /// </summary>
        /// <param name="dbName"></param>
        void CloseDatabase(string dbName);
        /// <summary>
        /// 服务器端所有关闭数据库的操作
        /// </summary>
        void CloseDatabase();
        /// <summary>
        /// 备份当前目标数据
        /// </summary>
        /// <param name="backFileName"></param>
        void BackupDatabase(string backFileName);
        void RestoreDatabase(string backFileName);
        /// <summary>
        ///删除目标数据库中的所有对象
        /// </summary>
        /// <param name="dbName"></param>
        void DropDatabase(string dbName);
        /// <summary>
        /// Sets cascading behaviour for a stored type; flags can be combined.
        /// </summary>
        void ConfigDatabase(Type type, Cascade config);
    }

}

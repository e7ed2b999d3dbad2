using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using DbPersistence.DbObject.财务管理;

namespace DbPersistence.DbObject
{
    /// <summary>
    /// 当一个对象映射为关系数据库时的对象名接口
    /// </summary>
    /// <remarks>
    /// 如果该子类作为一个顶层类直接存储数据库第一个未初始化用户上下文进行数据库操作编辑的编辑状态
    /// 以避免程序在逻辑上打乱态的交叉编辑
    /// </remarks>
    public interface IRelationDataBase
    {
        /// <summary>
        /// 获取自身主键唯一ID
        /// 对象数据数据库关系主键ID
        /// </summary>
        int ID { get; }
        /// <summary>
        ///  返回自身是否为新建数据
        /// </summary>
        bool IsNew { get; }
        /// <summary>
        /// 保存自身
        /// </summary>
        /// <param name="DataContion">自身保存到该上下文[读取态]</param>
        void Save(IRelationHelper DataContion);
        /// <summary>
        /// 插入自身
        /// </summary>
        /// <param name="DataContion">插入到该上下文[写入态]</param>
        void Insert(IRelationHelper DataContion);
        /// <summary>
        /// 更新自身
        /// </summary>
        /// <param name="DataContion">更新到该上下文[写入态]</param>
        void Update(IRelationHelper DataContion);
        /// <summary>
        /// 删除自身
        /// </summary>
        /// <param name="DataContion">从该上下文[写入态]删除自身</param>
        void Delete(IRelationHelper DataContion);
        //load 操作必须支持执行用户上下文保护.如果后端数据对象没有被执行上下文赋予
        //则上下文不进行数据替换
        //如有交叉保护上下文状态
        /// <summary>
        /// Takes a row holding the table's columns; a null row leaves the object as it was.
        /// </summary>
        ///  <param name="DataContion">自身载入后,根据该上下文[读取态]</param>
        void Load(DataRow row, IRelationHelper DataContion);
    }
    public interface IRelationHelper
    {
        int Operate(CommandType type, string sql, Dictionary<string, object> sqlPar, bool GetId);
        DateTime GetSQLDateTime(DateTime theTime);
        DataSet Select(CommandType type, string sql, Dictionary<string, object> sqlPar);
        DataSet Select(CommandType type, string sql);
        IObjectDatabase GetObjectDatabase();
        /// <summary>
        /// Returns the new row's id, which callers store as their ID.
        /// </summary>
        int ExecuteInsertSQL(string tableName, string[] fields, object[] values);
        int ExecuteUpdateSQL(string tableName, string[] fields, object[] values, string[] whereFields, object[] whereValues);
        int ExecuteDeleteSQL(string tableName, string[] fields, object[] values);
    }
}

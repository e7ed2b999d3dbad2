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
    public interface IRelationDataBase
    {
        int ID { get; }
        bool IsNew { get; }
        void Save(IRelationHelper DataContion);
        void Insert(IRelationHelper DataContion);
        void Update(IRelationHelper DataContion);
        void Delete(IRelationHelper DataContion);
        /// <summary>
        /// Takes a row holding the table's columns; a null row leaves the object as it was.
        /// </summary>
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

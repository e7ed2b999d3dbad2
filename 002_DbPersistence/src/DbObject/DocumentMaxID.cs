/*
 * Keeps, for each document type, the highest work id issued so far, and moves that record between
 * stores. Save writes a row in a table named after the class. It inserts when no id has been
 * assigned and updates by id otherwise, and Load refills the fields from a row. Replication merges
 * into an object database: it finds the record for the same DocumentType there and raises its
 * WorkId only when this one sorts higher, so the stored maximum never goes down.
 */
using System;
using System.Text;
using System.Data;

namespace DbPersistence.DbObject
{
    /// <summary>
    /// 记录各种单据类型的最大编号
    /// </summary>
    public class DocumentMaxID : IDocument, IReplication, IRelationDataBase
    {
        private int _id = 0;
        /// <summary>
        /// 单据类型
        /// </summary>
        public string DocumentType { get; set; }
        /// <summary>
        /// 最大单据编号
        /// </summary>
        public string WorkId { get; set; }

        public DateTime CreatTime { get; set; }

        public EDocumentStat Stat
        {
            // Fixed value with no setter; the status is neither stored nor loaded.
            get { return EDocumentStat.新开单; }
        }


        #region 接口成员

        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null)
                return null;

            // Looks up the destination record by the backing field of the DocumentType property;
            // when there is none, this object itself is saved.
            DocumentMaxID realobj = destination.Query<DocumentMaxID>("<DocumentType>k__BackingField", DocumentType);
            if (realobj == null)
                realobj = this;
            else
            {
                // The comparison is between strings, not numbers: with stored "B0009" and incoming
                // "B0010" the result is negative, so the stored record takes "B0010".
                if (string.Compare(realobj.WorkId, WorkId) < 0)
                {
                    realobj.WorkId = WorkId;
                }
            }
            destination.Save(realobj);
            return realobj;
        }

        /// <summary>
        /// 认获唯一编号。
        /// </summary>
        public int ID
        {
            get { return _id; }
        }
        /// <summary>
        /// 是否是新的(无论是否保存到数据库中)
        /// </summary>
        public bool IsNew
        {
            // Stays 0 until Insert or Load assigns an id, which is how Save picks Insert for a
            // fresh record.
            get { return ID <= 0; }
        }

        public void Save(IRelationHelper DataContion)
        {
            if (IsNew)
            {
                Insert(DataContion);
            }
            else
            {
                Update(DataContion);
            }
        }
        public void Insert(IRelationHelper DataContion)
        {
            _id = DataContion.ExecuteInsertSQL(this.GetType().Name, new string[] { "DocumentType", "WorkId", "CreatTime", }, new object[] { Util.GetString(DocumentType), Util.GetString(WorkId), DataContion.GetSQLDateTime(CreatTime), });
        }
        public void Update(IRelationHelper DataContion)
        {
            DataContion.ExecuteUpdateSQL(this.GetType().Name, new string[] { "DocumentType", "WorkId", "CreatTime", }, new object[] { Util.GetString(DocumentType), Util.GetString(WorkId), DataContion.GetSQLDateTime(CreatTime), }, new string[] { "id" }, new object[] { ID });
        }
        public void Delete(IRelationHelper DataContion)
        {
            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" }, new object[] { ID });
        }
        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;
            _id = Util.GetInt(row["id"]);
            DocumentType = Util.GetString(row["DocumentType"]);
            WorkId = Util.GetString(row["WorkId"]);
            CreatTime = Util.GetDateTime(row["CreatTime"]);
        }

        #endregion
    }
}

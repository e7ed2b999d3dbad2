/*
 * Holds a single database version string. Replication treats the destination as holding one
 * version record: it returns the first stored record if one exists, and otherwise supplies this
 * object. The relational methods map only the Version field to a column.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;

namespace DbPersistence.DbObject.系统安全
{
    public class DBVersion : IReplication, IRelationDataBase
    {
        private string _Version;

        public string Version
        {
            get { return _Version; }
            set { _Version = value; }
        }

        public IReplication Replication(IObjectDatabase destination)
        {
            // A null or closed destination returns null without querying anything.
            if (destination == null || destination.IsClose) return null;
             

            List<DBVersion> tempDBs = destination.Load<DBVersion>();
            DBVersion result =null;
            // The first stored record wins whatever its value; if the destination holds "2.0" and
            // this object holds "3.0", the "2.0" object is returned.
            if (tempDBs.Count > 0)
                result = tempDBs[0];
            else
            {
                result = this;
                // This object is saved only when the destination is a db4oDatabase. For any other
                // destination it is returned but not stored.
                if (destination is Impdb4oPersistence.db4oDatabase)
                    destination.Save(result);
            }
            return result;
        }


        #region 关系数据库实体必要的方法

        private int _id = 0;
        public int ID { get { return _id; } }
        public bool IsNew { get { return ID <= 0; } }
        public void Save(IRelationHelper DataContion)
        {
            if (this.IsNew)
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
            // Inserts a single column and keeps the returned value as the new ID.
            _id = DataContion.ExecuteInsertSQL(this.GetType().Name,
                  new string[] { "_Version" },
                  new object[] { 
                      Util.GetString(_Version), 
                  });
        }
        public void Update(IRelationHelper DataContion)
        {
            DataContion.ExecuteUpdateSQL(this.GetType().Name,
            new string[] { "_Version" },
            new object[] { Util.GetString(_Version) 
                },
            new string[] { "id" },
            new object[] { this.ID });
        }
        public void Delete(IRelationHelper DataContion)
        {
        }
        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;
            this._id = Util.GetInt(row["id"]);
            _Version = Util.GetString(row["_Version"]);
        }
        #endregion
    }
}

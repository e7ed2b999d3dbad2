/*
 * Maps a car plate record, made of a name and a default flag, to a table named after the class.
 * Save inserts when the object has no database id yet and updates by id otherwise. Replication
 * hands the object to another object database's Save.
 */
using System.Text;
using System.Data;
namespace DbPersistence.DbObject
{
    /// <summary>
    /// 车牌；
    /// </summary>
    public class CarPlate : IReplication
    {
        private string _Name;

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        private bool _IsDef;

        public bool IsDef
        {
            get { return _IsDef; }
            set { _IsDef = value; }
        }
        #region IReplication Members
        /// <summary>
        /// Saves itself to the destination without first looking for an existing copy, then returns
        /// itself. A null destination returns null.
        /// </summary>
        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null) return null;
            //将当前对象保存到目标数据库
            destination.Save(this);
            return this;
        }
        #endregion

        #region IRelationDataBase 成员
        int _id = 0;
        public int ID
        {
            get { return _id; }
        }

        public bool IsNew
        {
            // Zero or negative means the object was never inserted. Insert assigns the id that
            // ExecuteInsertSQL returns, and Load reads it from the row's id column.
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
            // Column names are the private field names, and the name is passed through
            // Util.GetString before it is written.
            _id=DataContion.ExecuteInsertSQL(this.GetType().Name, new string[] {  "_Name", "_IsDef"},
             new object[] {Util.GetString(_Name),_IsDef  });
        }

        public void Update(IRelationHelper DataContion)
        {
            DataContion.ExecuteUpdateSQL(this.GetType().Name, new string[] {  "_Name", "_IsDef" },
              new object[] {Util.GetString(_Name),_IsDef },
              new string[] { "id" }, new object[] { ID });
        }

        public void Delete(IRelationHelper DataContion)
        {
            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" }, new object[] { ID });
        }

        public void Load(System.Data.DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;
            _id = Util.GetInt(row["id"]);
            _Name = Util.GetString(row["_Name"]);
            _IsDef = Util.GetBoolean(row["_IsDef"]);
        }
        #endregion
    }
}

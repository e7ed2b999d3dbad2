/*
 * Maps a car model name to a relational row and back, and copies the object into an object
 * database. Save picks Insert or Update from IsNew. Insert stores the returned key in _id, and
 * Update and Delete then match the row on that id. Load refills the id and name from a DataRow.
 * The table name comes from the runtime type name, so a subclass would address its own table.
 */
using System.Text;
using System.Data;
using Db4objects.Db4o;

namespace DbPersistence.DbObject
{
    /// <summary>
    /// 车型
    /// </summary>
    public class CarName : IReplication, IRelationDataBase
    {
        public int ID
        {
            get { return _id; }
        }

        public bool IsNew
        {
            // Zero or negative means the object was never inserted or loaded; _id starts at 0, so
            // a fresh object counts as new until Insert or Load sets it.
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
            // The value returned by ExecuteInsertSQL becomes the ID, and that is what moves later
            // Save calls onto the Update path.
            _id = DataContion.ExecuteInsertSQL(this.GetType().Name,
                new string[]{

						   "_Name",
		                   },
                new object[] { 
                            Util.GetString(_Name),
		                        }
                );
        }

        public void Update(IRelationHelper DataContion)
        {
            DataContion.ExecuteUpdateSQL(this.GetType().Name,
                new string[]{
						   "_Name",
		                   },
                new object[] { 
                            Util.GetString(_Name),
		                        },
                new string[] { "id" },
                new object[] { ID }
                );
        }

        public void Delete(IRelationHelper DataContion)
        {
            DataContion.ExecuteDeleteSQL(this.GetType().Name,
                new string[] { "id" },
                new object[] { ID }
                );
        }

        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;
            _id = Util.GetInt(row["id"]);
            _Name = Util.GetString(row["_Name"]);
        }

        int _id = 0;
		
        public string  Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        string _Name;
        /// <param name="destination">要复制的数据库</param>
        /// <returns>复制后本地数据库对象的副本</returns>
        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null) return null;
            // Saves this same instance and returns it rather than a separate copy; a null
            // destination yields null.
            destination.Save(this);
            return this;
        }

    }
}

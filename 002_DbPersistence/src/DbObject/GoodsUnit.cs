/*
 * Maps a goods unit, with its GUID, last-change ticks and name, to a relational row and copies it
 * into an object database. Each new instance draws a fresh GUID and the current time in ticks.
 * Insert writes both, while Update rewrites only the ticks and the name. Save branches on IsNew,
 * and Update and Delete find the row by the id that Insert stored or Load read.
 */
using System;
using System.Text;
using System.Data;
using Db4objects.Db4o;

namespace DbPersistence.DbObject
{
    /// <summary>
    /// 单位
    /// </summary>
    public class GoodsUnit : IReplication, IRelationDataBase
    {
        public int ID
        {
            get { return _id; }
        }

        public bool IsNew
        {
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
            // The returned key becomes the ID; the table is named after the runtime type.
            _id = DataContion.ExecuteInsertSQL(this.GetType().Name,
                new string[]{

						   "_GUID",
						   "_LastTicks",
						   "_Name",
		                   },
                new object[] { 
                            Util.GetString(_GUID),
                            _LastTicks ,
                            Util.GetString(_Name),
		                        }
                );
        }

        public void Update(IRelationHelper DataContion)
        {
            // _GUID is left out, so the GUID written at insert time stays in the row; LastTicks is
            // written as currently held, and nothing here refreshes it.
            DataContion.ExecuteUpdateSQL(this.GetType().Name,
                new string[]{
						   "_LastTicks",
						   "_Name",
		                   },
                new object[] { 
                            _LastTicks ,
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
            // Load replaces the GUID and ticks generated at construction with the stored ones.
            _GUID = Util.GetString(row["_GUID"]);
            _LastTicks = Util.GetLong(row["_LastTicks"]);
            _Name = Util.GetString(row["_Name"]);
        }


        int _id = 0;
        public string GUID
        {
            get { return _GUID; }
            set { _GUID = value; }
        }
        private string _GUID = Guid.NewGuid().ToString();

        public long LastTicks
        {
            get { return _LastTicks ; }
            set { _LastTicks  = value; }
        }
        /// <summary>
        /// Ticks are 100-nanosecond units of local time, taken when the object is constructed.
        /// </summary>
        private long _LastTicks  = DateTime.Now.Ticks ;

		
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
            // Saves this instance itself and returns it; a null destination gives null.
            destination.Save(this);
            return this;
        }

    }
}

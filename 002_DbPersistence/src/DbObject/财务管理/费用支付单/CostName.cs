/*
 * Holds one cost name and a flag, kept in the _IsLastMonth field and exposed as IsLastMoneth. It
 * is mapped to a table named after the class through IRelationHelper or copied into another object
 * database, matched by GUID. An ID of 0 or below marks a record not yet inserted, so Save inserts
 * it.
 */
using System;
using System.Data;
using DbPersistence;


namespace DbPersistence.DbObject.财务管理.费用支付单
{
    public class CostName : IReplication,IRelationDataBase
    {
        /// <summary>
        /// Each new instance gets a new GUID; only Insert writes it, and Load reads it back.
        /// </summary>
        private string _GUID = Guid.NewGuid().ToString();
        public string GUID
        {
            get
            {
                return _GUID;
            }
            set
            {
                _GUID = value;
            }
        }

        /// <summary>
        /// Creation time in ticks, stored as it is; nothing here updates it when the name or flag
        /// changes.
        /// </summary>
        private long _LastTicks = DateTime.Now.Ticks;
        public long LastTicks
        {
            get
            {
                return _LastTicks;
            }
            set
            {
                _LastTicks = value;
            }
        }

        private string _Name;
        private bool _IsLastMonth;

		public string Name
		{ 
			get
			{
				return _Name;
			}
			set
			{
				_Name = value;
			}
		}

		public bool IsLastMoneth
		{ 
			get
			{
				return _IsLastMonth;
			}
			set
			{
				_IsLastMonth = value;
			}
		}


        /// <summary>
        /// An existing copy with the same _GUID in the destination is returned unchanged; otherwise
        /// this instance is saved there.
        /// </summary>
        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null)
                return null;

            CostName theCopy = destination.Query<CostName>("_GUID", Util.GetString(GUID));
            if (theCopy == null)
            {
                theCopy = this;
                destination.Save(theCopy);
            }
            return theCopy;
        }

        private int _id = 0;

        public int ID
        {
            get
            {
                return _id;
            }
        }

        public bool IsNew
        {
            get
            {
                return ID <= 0;
            }
        }

        public void Save(IRelationHelper DataContion)
        {
            if (IsNew)
            {
                this.Insert(DataContion);
            }
            else
            {
                this.Update(DataContion);
            }
        }

        public void Insert(IRelationHelper DataContion)
        {
            // Values go to the helper as they are, without the Util.GetString wrapping the other
            // records use. Names and values are paired by position.
            this._id = DataContion.ExecuteInsertSQL(this.GetType().Name,
            new string[]{ 
				"_GUID",
"_LastTicks",
"_Name",
"_IsLastMonth"}
            ,
            new object[]{ 
				this._GUID,
_LastTicks,
_Name,
_IsLastMonth			}
            );
        }

        public void Update(IRelationHelper DataContion)
        {
            DataContion.ExecuteUpdateSQL(this.GetType().Name,
             new string[] { 
"_LastTicks",
"_Name",
"_IsLastMonth"}
            ,
            new object[]{ 
_LastTicks,
_Name,
_IsLastMonth}
            ,
            new string[] { "id" },
            new object[] { this.ID }
            );
        }

        public void Delete(IRelationHelper DataContion)
        {
            DataContion.ExecuteDeleteSQL(this.GetType().Name,
            new string[] { "id" },
            new object[] { this.ID }
            );
        }

        /// <summary>
        /// A null row changes nothing; otherwise id, GUID, ticks, name and flag all come from the
        /// row.
        /// </summary>
        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null)
                return;
            this._id = Util.GetInt(row["id"]);
			this._GUID = Util.GetString(row["_GUID"]);
_LastTicks = Util.GetLong(row["_LastTicks"]);
_Name = Util.GetString(row["_Name"]);
_IsLastMonth = Util.GetBoolean(row["_IsLastMonth"]);
			
        }
    }
}

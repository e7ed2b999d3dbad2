/*
 * Holds one wage payment: pay time, amount, and the GUID and name of whoever entered it. It is
 * mapped to a table named after the class through IRelationHelper or copied into another object
 * database. Records are matched across databases by GUID, and an ID of 0 or below marks one not
 * yet inserted, so Save inserts it.
 */
using System;
using System.Data;
using DbPersistence;


namespace DbPersistence.DbObject.财务管理.工资管理
{
    public class EmployeeWageItem : IReplication,IRelationDataBase
    {
        /// <summary>
        /// Each new instance gets a new GUID. Load overwrites it and Update leaves the column
        /// alone, so a row keeps the GUID it was inserted with.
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
        /// Set to the creation time in ticks (100 ns units) and written as stored; nothing in this
        /// class refreshes it when other values change.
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

        private DateTime _PayTime;
        private decimal _Money;
        private string _EnterGUID;
        private string _EnterName;

		public DateTime PayTime
		{ 
			get
			{
				return _PayTime;
			}
			set
			{
				_PayTime = value;
			}
		}

		public decimal Money
		{ 
			get
			{
				return _Money;
			}
			set
			{
				_Money = value;
			}
		}

		public string EnterGUID
		{ 
			get
			{
				return _EnterGUID;
			}
			set
			{
				_EnterGUID = value;
			}
		}

		public string EnterName
		{ 
			get
			{
				return _EnterName;
			}
			set
			{
				_EnterName = value;
			}
		}


        /// <summary>
        /// An existing copy with the same _GUID is returned unchanged; otherwise this instance is
        /// saved into the destination and returned.
        /// </summary>
        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null)
                return null;

            EmployeeWageItem theCopy = destination.Query<EmployeeWageItem>("_GUID", Util.GetString(GUID));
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
            // PayTime is converted by the helper's GetSQLDateTime before it is written, and Load
            // reads it back with Util.GetDateTime. Names and values are paired by position.
            this._id = DataContion.ExecuteInsertSQL(this.GetType().Name,
            new string[]{ 
				"_GUID",
"_LastTicks",
"_PayTime",
"_Money",
"_EnterGUID",
"_EnterName"}
            ,
            new object[]{ 					
Util.GetString(this._GUID),_LastTicks,DataContion.GetSQLDateTime(_PayTime),_Money,				Util.GetString(_EnterGUID),				Util.GetString(_EnterName)			}
            );
        }

        public void Update(IRelationHelper DataContion)
        {
            // Matches the row on id and rewrites every column except _GUID.
            DataContion.ExecuteUpdateSQL(this.GetType().Name,
             new string[] { 
"_LastTicks",
"_PayTime",
"_Money",
"_EnterGUID",
"_EnterName"}
            ,
            new object[]{ 
_LastTicks,DataContion.GetSQLDateTime(_PayTime),_Money,			Util.GetString(_EnterGUID),			Util.GetString(_EnterName)}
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

        public void Load(DataRow row, IRelationHelper DataContion)
        {
            // A null row leaves the object unchanged.
            if (row == null)
                return;
            this._id = Util.GetInt(row["id"]);
			this._GUID = Util.GetString(row["_GUID"]);
_LastTicks = Util.GetLong(row["_LastTicks"]);
_PayTime = Util.GetDateTime(row["_PayTime"]);
_Money = Util.GetDecimal(row["_Money"]);
_EnterGUID = Util.GetString(row["_EnterGUID"]);
_EnterName = Util.GetString(row["_EnterName"]);
			
        }
    }
}

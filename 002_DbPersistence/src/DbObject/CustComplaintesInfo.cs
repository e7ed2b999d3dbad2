/*
 * Holds one customer complaint record and moves it between its fields and a relational table named
 * after the runtime class. Save picks Insert or Update from the ID. Insert and Update send the
 * same fifteen column names and values in matching positions, and Load reads those columns back by
 * the same names, so renaming a field means changing all three lists. The linked customer is
 * written as its numeric ID and rebuilt by a query on load. Replication copies the customer first,
 * then hands this object to the destination database.
 */
using System;
using System.Text;
using System.Data.Common;

namespace DbPersistence.DbObject
{
	public class CustComplaintesInfo:
        IReplication, IRelationDataBase
        {

        /// <summary>
        /// Row key. It stays 0 until Insert stores the value returned by the insert or Load reads
        /// the id column, and outside the class it can only be read, through ID.
        /// </summary>
        private int _id = 0;

		#region Business Properties and Methods

		/// <summary>
		/// DateTime is a value type, so an unset date is DateTime.MinValue rather than null, and it
		/// is still passed to GetSQLDateTime on save.
		/// </summary>
		private System.DateTime _ComplaintsDate;
		public System.DateTime ComplaintsDate
		{
			get { return _ComplaintsDate; }
			set 
			{  _ComplaintsDate = value; }
		}

        private string _WorkNo;
		public string WorkNo
		{
			get { return _WorkNo; }
			set { _WorkNo = value; }
		}

        private Customer _Cust;
		public Customer Cust
		{
			get { return _Cust; }
			set
			{
				// Compares references, not values: assigning the same instance leaves the field as
				// it is, while any other instance or null replaces it.
				if (!ReferenceEquals(_Cust,value))
				{
					_Cust = value;
				}
			}
		}

		private string _CustName;
		public string CustName
		{
			get { return _CustName; }
			set { _CustName = value; }
		}

		private string _CarNumbers;
		public string CarNumbers
		{
			get { return _CarNumbers; }
			set { _CarNumbers = value; }
		}

		private string _MemberNumber;
		public string MemberNumber
		{
			get { return _MemberNumber; }
			set { _MemberNumber = value; }
		}

		private string _Telephone;
		public string Telephone
		{
			get { return _Telephone; }
			set { _Telephone = value; }
		}

		private string _Mobile;
		public string Mobile
		{
			get { return _Mobile; }
			set { _Mobile = value; }
		}

		private string _QuestContent;
		public string QuestContent
		{
			get { return _QuestContent; }
			set { _QuestContent = value; }
		}

		private string _QuestResion;
		public string QuestResion
		{
			get { return _QuestResion; }
			set { _QuestResion = value; }
		}

		private string _ResolveMethod;
		public string ResolveMethod
		{
			get { return _ResolveMethod; }
			set { _ResolveMethod = value; }
		}

		private string _Precaution;
		public string Precaution
		{
			get { return _Precaution; }
			set { _Precaution = value; }
		}

		private string _DealResult;
		public string DealResult
		{
			get { return _DealResult; }
			set { _DealResult = value; }
		}

		private System.DateTime _DealDate;
		public System.DateTime DealDate
		{
			get { return _DealDate; }
			set { _DealDate = value; }
		}

		private string _DealFlag;
		public string DealFlag
		{
			get { return _DealFlag; }
			set { _DealFlag = value; }
		}

        /// <summary>
        /// Returns null without saving when no destination is given. Otherwise the customer is
        /// replicated first and the object it returns replaces _Cust; the as cast leaves _Cust null
        /// if that object is not a Customer. This same instance is then passed to destination.Save
        /// and returned.
        /// </summary>
        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null) return null;
            if (_Cust != null) _Cust = _Cust.Replication(destination) as Customer;
            destination.Save(this);
            return this;
        }
		#endregion
        #region IRelationDataBase 成员

        public int ID
        {
            get { return _id; }
        }

        #endregion

        #region IRelationDataBase 成员

        public bool IsNew
        {
            // Any ID of zero or below counts as unsaved. A fresh object has 0, so its first Save
            // inserts, and once Insert stores a positive key, later saves update.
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
            // The table name comes from GetType().Name, so a subclass would address a table with
            // its own name. Names and values are paired by position: the third name, _Cust, takes
            // the customer's ID, or 0 when no customer is set. Reordering one array without the
            // other writes values into the wrong columns.
            this._id = DataContion.ExecuteInsertSQL(this.GetType().Name, new string[]{ 
                "_ComplaintsDate",
                "_WorkNo",
                "_Cust",
                "_CustName",
                "_CarNumbers",
                "_MemberNumber",
                "_Telephone",
                "_Mobile",
                "_QuestContent",
                "_QuestResion",
                "_ResolveMethod",
                "_Precaution",
                "_DealResult",
                "_DealDate",
           "_DealFlag"
           },
                new object[]{ 
                DataContion.GetSQLDateTime( this._ComplaintsDate),
                Util.GetString( this._WorkNo),
                (_Cust == null) ? 0 : _Cust.ID,  
                Util.GetString( this._CustName),
                Util.GetString( this._CarNumbers),
                Util.GetString( this._MemberNumber),
                Util.GetString( this._Telephone),
                Util.GetString( this._Mobile),
                Util.GetString( this._QuestContent),
                Util.GetString( this._QuestResion),
                Util.GetString( this._ResolveMethod),
                Util.GetString( this._Precaution),
                Util.GetString( this._DealResult),
                DataContion.GetSQLDateTime( this._DealDate),
           Util.GetString( this._DealFlag)
           });
        }

        public void Update(IRelationHelper DataContion)
        {
            // Writes all fifteen columns again for the row whose id column equals ID. The
            // customer's own row is not saved here; only the ID the customer holds at this moment
            // is stored.
            DataContion.ExecuteUpdateSQL(this.GetType().Name, new string[]{ 
                "_ComplaintsDate",
                "_WorkNo",
                "_Cust",
                "_CustName",
                "_CarNumbers",
                "_MemberNumber",
                "_Telephone",
                "_Mobile",
                "_QuestContent",
                "_QuestResion",
                "_ResolveMethod",
                "_Precaution",
                "_DealResult",
                "_DealDate",
           "_DealFlag"
           },
                new object[]{ 
                DataContion.GetSQLDateTime( this._ComplaintsDate),
                Util.GetString( this._WorkNo),
                (_Cust == null) ? 0 : _Cust.ID,  
                Util.GetString( this._CustName),
                Util.GetString( this._CarNumbers),
                Util.GetString( this._MemberNumber),
                Util.GetString( this._Telephone),
                Util.GetString( this._Mobile),
                Util.GetString( this._QuestContent),
                Util.GetString( this._QuestResion),
                Util.GetString( this._ResolveMethod),
                Util.GetString( this._Precaution),
                Util.GetString( this._DealResult),
                DataContion.GetSQLDateTime( this._DealDate),
           Util.GetString( this._DealFlag)
           },
                new string[] { "id" }, new object[] { ID });
        }

        public void Delete(IRelationHelper DataContion)
        {
            // Removes only this row by id; the linked customer's row is left in place.
            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" }, new object[] { ID });
        }

        /// <summary>
        /// A null row leaves the object unchanged. Column names must match those written by Insert.
        /// The id is read first, so IsNew turns false for any positive stored key.
        /// </summary>
        public void Load(System.Data.DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;
            this._id = Util.GetInt(row["id"]);
            _ComplaintsDate = Util.GetDateTime(row["_ComplaintsDate"]);
            _WorkNo = Util.GetString(row["_WorkNo"]);
            // Resolves the stored customer ID through the global container. A stored 0 is still
            // passed to the query, and what comes back for it depends on Query.
            _Cust = DatabaseManager.dbManager.GetDbcontainer.Query<Customer>("id", Util.GetInt(row["_Cust"]));  
            _CustName = Util.GetString(row["_CustName"]);
            _CarNumbers = Util.GetString(row["_CarNumbers"]);
            _MemberNumber = Util.GetString(row["_MemberNumber"]);
            _Telephone = Util.GetString(row["_Telephone"]);
            _Mobile = Util.GetString(row["_Mobile"]);
            _QuestContent = Util.GetString(row["_QuestContent"]);
            _QuestResion = Util.GetString(row["_QuestResion"]);
            _ResolveMethod = Util.GetString(row["_ResolveMethod"]);
            _Precaution = Util.GetString(row["_Precaution"]);
            _DealResult = Util.GetString(row["_DealResult"]);
            _DealDate = Util.GetDateTime(row["_DealDate"]);
            _DealFlag = Util.GetString(row["_DealFlag"]);
        }

	    #endregion

		
	}
}

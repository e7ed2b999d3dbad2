/*
 * Holds one warehouse record: code, name, managing employee, verify flag and memo. Replication
 * puts it into another object database, matched by name. Save, Insert, Update, Delete and Load map
 * it through IRelationHelper to a table named after the class. Columns carry the field names,
 * including the _WareAmin spelling, and an ID of 0 or below marks a record not yet inserted.
 */
using System;
using System.Data;
using DbPersistence;

using DbPersistence.DbObject.系统安全;


namespace DbPersistence.DbObject
{
    public class Warehouse : IReplication,IRelationDataBase
    {
        /// <summary>
        /// 技术要求：给每个单据分配唯一性的属性，用来判别相同的单据，或更新有差异的单据。
        /// </summary>
        private string _GUID = Guid.NewGuid().ToString();
        /// <summary>
        /// Each new instance gets a fresh GUID. Load replaces it with the stored one and Update
        /// never writes it, so the value stays fixed once inserted.
        /// </summary>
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

        private string _Encoding;
        private string _Name;
        private string _WareAmin;
        private bool _IsHasVerify;
        private string _Memo;

        /// <summary>
        /// 编码
        /// </summary>
		public string Encoding
		{ 
			get
			{
				return _Encoding;
			}
			set
			{
				_Encoding = value;
			}
		}

        /// <summary>
        /// 名称
        /// </summary>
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

        /// <summary>
        /// 管理员工
        /// </summary>
		public string WareAdmin
		{ 
			get
			{
				return _WareAmin;
			}
			set
			{
				_WareAmin = value;
			}
		}

        public bool IsHasVerify
        {
            get
            {
                return _IsHasVerify;
            }
            set
            {
            	_IsHasVerify = value;
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
		public string Memo
		{ 
			get
			{
				return _Memo;
			}
			set
			{
				_Memo = value;
			}
		}    

        /// <summary>
        /// Equal only when both ID and GUID match, so two unsaved instances (ID 0) with different
        /// GUIDs are not equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if(obj == null)
                return false;

            Warehouse other = obj as Warehouse;
            if(other == null)
                return false;
           

            return ID == other.ID && GUID == other.GUID;
        }

        /// <summary>
        /// Matches on the _Name field, not the GUID. A warehouse with the same name in the
        /// destination is returned unchanged, and none of this one's other values are copied. With
        /// no match, this same instance is saved there and returned.
        /// </summary>
        public IReplication Replication(IObjectDatabase destination)
        {
            if ( destination == null )
                return null;

            Warehouse theWarehouse = destination.Query<Warehouse>("_Name",Name);
            if (theWarehouse == null)
            {
                theWarehouse = this;
                destination.Save(theWarehouse);
            }
            return theWarehouse;
        }

        /// <summary>
        /// 数据库里的id
        /// </summary>
        private int _id = 0;

        /// <summary>
        /// There is no setter; only Insert, through the helper's return value, and Load set the ID.
        /// </summary>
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
            // Column names and values are paired by position, so a new column must go at the same
            // index in both arrays.
            this._id = DataContion.ExecuteInsertSQL(this.GetType().Name,
            new string[]{ 
				"_GUID",
				"_Encoding",
				"_Name",
				"_WareAmin",
				"_IsHasVerify",
				"_Memo"
            },
            new object[]{ 					
				Util.GetString(this._GUID),				Util.GetString(_Encoding),				Util.GetString(_Name),				Util.GetString(_WareAmin),
_IsHasVerify,				Util.GetString(_Memo)			}
            );
        }

        public void Update(IRelationHelper DataContion)
        {
            // Writes every column except _GUID and matches the row on id.
            DataContion.ExecuteUpdateSQL(this.GetType().Name,
             new string[] { 
				"_Encoding",
				"_Name",
				"_WareAmin",
				"_IsHasVerify",
				"_Memo"
            },
            new object[]{ 						Util.GetString(_Encoding),				Util.GetString(_Name),				Util.GetString(_WareAmin),
_IsHasVerify,				Util.GetString(_Memo)			} 
            ,
            new string[] { "id" },
            new object[]{ this.ID }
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
        /// A null row leaves the object unchanged; otherwise every field, the id included, is taken
        /// from the row.
        /// </summary>
        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if(row == null)
                return;

            this._id = Util.GetInt(row["id"]);
			this._GUID = Util.GetString(row["_GUID"]);
			_Encoding = Util.GetString(row["_Encoding"]);
			_Name = Util.GetString(row["_Name"]);
			_WareAmin = Util.GetString(row["_WareAmin"]);
			_IsHasVerify = Util.GetBoolean(row["_IsHasVerify"]);
			_Memo = Util.GetString(row["_Memo"]);
						
        }
    }//end Warehouse
}//end namespace 

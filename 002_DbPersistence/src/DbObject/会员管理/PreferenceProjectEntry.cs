/*
 * Holds one priced project preference for a parent member card, stored relationally with the
 * parent's GUID in ParentID. Save inserts while the id is not positive and updates otherwise.
 * Insert silently does nothing when ParentID is empty or no beauty project is set, and Update does
 * nothing without a project. Load resolves the project from its stored id through the shared
 * database container.
 */
namespace DbPersistence.DbObject.会员管理
{
    using DbPersistence.DbObject.收银;
    using System;
    using System.Data;

    public class PreferenceProjectEntry : IRelationDataBase
    {
        /// <summary>
        /// Generated at construction and written only by Insert. The card's GetProjectEntry looks
        /// entries up by this value.
        /// </summary>
        private string _GUID = Guid.NewGuid().ToString();
        private BeautyProject _OwnBeautyProject = null;
        private string _Name = null;
        private decimal _Price = 0M;
        private float _Number = 0f;
        /// <summary>
        /// _Rate and _EndDateTime have no initializer, so they start as 0 and DateTime.MinValue,
        /// and that minimum date is what GetSQLDateTime receives if none is set.
        /// </summary>
        private float _Rate;
        private decimal _Preference = 0M;
        private DateTime _EndDateTime;
        private int _id = 0;

        public int ID
        {
            get
            {
                return this._id;
            }
        }

        public bool IsNew
        {
            get
            {
                return (this.ID <= 0);
            }
        }

        /// <summary>
        /// Set by the owning card to its GUID just before Save, and read back by Load.
        /// </summary>
        public string ParentID { get; set; }

        public BeautyProject OwnBeautyProject
        {
            get
            {
                return this._OwnBeautyProject;
            }
            set
            {
                this._OwnBeautyProject = value;
            }
        }

        public string Name
        {
            get
            {
                return this._Name;
            }
            set
            {
                this._Name = value;
            }
        }

        /// <summary>
        /// Taken from the linked project and empty when there is none. It has no column of its own.
        /// </summary>
        public string Encoding
        {
            get
            {
                if (this._OwnBeautyProject != null)
                {
                    return this._OwnBeautyProject.Encoding;
                }
                return string.Empty;
            }
        }

        public decimal Price
        {
            get
            {
                return this._Price;
            }
            set
            {
                this._Price = value;
            }
        }

        public float Number
        {
            get
            {
                return this._Number;
            }
            set
            {
                this._Number = value;
            }
        }

        public float Rate
        {
            get
            {
                return this._Rate;
            }
            set
            {
                this._Rate = value;
            }
        }

        public decimal Preference
        {
            get
            {
                return this._Preference;
            }
            set
            {
                this._Preference = value;
            }
        }

        public DateTime EndDateTime
        {
            get
            {
                return this._EndDateTime;
            }
            set
            {
                this._EndDateTime = value;
            }
        }

        [EquateField(false)]
        public string GUID
        {
            get
            {
                return this._GUID;
            }
            set
            {
                this._GUID = value;
            }
        }

        /// <summary>
        /// Keyed on id alone. An entry that was never inserted still has ID 0, and the delete runs
        /// with 0.
        /// </summary>
        public void Delete(IRelationHelper DataContion)
        {
            DataContion.ExecuteDeleteSQL(base.GetType().Name, new string[] { "id" }, new object[] { this.ID });
        }

        /// <summary>
        /// When either guard returns early, _id stays 0, so the entry remains new and a later Save
        /// tries Insert again.
        /// </summary>
        public void Insert(IRelationHelper DataContion)
        {
            if (string.IsNullOrEmpty(this.ParentID))
                return;
            if (this._OwnBeautyProject == null)
                return;

            this._id = DataContion.ExecuteInsertSQL(
                base.GetType().Name,
                new String[] { "ParentID", "_GUID", "_OwnBeautyProject", "_Name", "_Price", "_Number", "_Rate", "_Preference", "_EndDateTime" },
                new Object[] { this.ParentID, Util.GetString(this._GUID), (this._OwnBeautyProject == null) ? 0 : this._OwnBeautyProject.ID, Util.GetString(this._Name), this._Price, this._Number, this._Rate, this._Preference, DataContion.GetSQLDateTime(this._EndDateTime) });
        }



        /// <summary>
        /// Returns without change for a null row. The project is re-queried by the stored id, which
        /// is 0 for a row saved without a project reference.
        /// </summary>
        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null)
                return;

            this._id = Util.GetInt(row["id"]);
            this.ParentID = Util.GetString(row["ParentID"]);
            this._GUID = Util.GetString(row["_GUID"]);
            this._OwnBeautyProject = DatabaseManager.dbManager.GetDbcontainer.Query<BeautyProject>("id", Util.GetInt(row["_OwnBeautyProject"]));
            this._Name = Util.GetString(row["_Name"]);
            this._Price = Util.GetDecimal(row["_Price"]);
            this._Number = Util.GetFloat(row["_Number"]);
            this._Rate = Util.GetFloat(row["_Rate"]);
            this._Preference = Util.GetDecimal(row["_Preference"]);
            this._EndDateTime = Util.GetDateTime(row["_EndDateTime"]);
        }

        public void Save(IRelationHelper DataContion)
        {
            if (this.IsNew)
                this.Insert(DataContion);
            else
                this.Update(DataContion);
        }

        /// <summary>
        /// Keyed on id. Neither ParentID nor _GUID is updated, so an existing row stays attached to
        /// the card it was inserted under.
        /// </summary>
        public void Update(IRelationHelper DataContion)
        {
            if (this._OwnBeautyProject == null)
                return;

            DataContion.ExecuteUpdateSQL(
                        base.GetType().Name,
                        new String[] { "_OwnBeautyProject", "_Name", "_Price", "_Number", "_Rate", "_Preference", "_EndDateTime" },
                        new Object[] { (this._OwnBeautyProject == null) ? 0 : this._OwnBeautyProject.ID, Util.GetString(this._Name), this._Price, this._Number, this._Rate, this._Preference, DataContion.GetSQLDateTime(this._EndDateTime) },
                        new String[] { "id" },
                        new Object[] { this.ID });
        }
    }
}

/*
 * Holds one beauty project record that belongs to a ProjectCategory, and maps it field by field to
 * a relational table named after the runtime type. Save chooses Insert or Update by whether ID is
 * still zero or less. Insert keeps the row id returned by the helper, and Load refills every field
 * from a DataRow, resolving the parent category through the shared DatabaseManager container.
 * Replication puts the object into another object database, keyed by GUID, after replicating its
 * parent category. Compare filters projects for searches, and IsOwner checks the category chain.
 */
using System;
using System.Collections.Generic;

using DbPersistence.DbObject.提成管理;

namespace DbPersistence.DbObject
{
    /// <summary>
    /// 美容项目管理.
    /// </summary>
    public class BeautyProject : IParentChild,IDeduct, IArticleOfConsumption, IReplication, IRelationDataBase
    {
        #region Fileds
        /// <summary>
        /// A fresh GUID is made for each new instance. Equals and the Replication lookup use it as
        /// identity, and Load overwrites it with the stored value.
        /// </summary>
        private string _GUID = Guid.NewGuid().ToString();
        /// <summary>
        /// Set to the construction time. Insert and Update write it as it stands, and only the
        /// setter and Load change it afterwards.
        /// </summary>
        private long _LastTicks = DateTime.Now.Ticks;
        /// <summary>
        /// Stays 0 until Insert stores the id returned by ExecuteInsertSQL or Load reads it from
        /// the row. IsNew, Update and Delete all depend on this value.
        /// </summary>
        private int _id = 0;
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
        public long LastTicks
        {
            get
            {
                //乐观并发
                return _LastTicks;
            }
            set
            {
                _LastTicks = value;
            }
        }
        #endregion

        #region property
        private bool _IsExchange;
        public bool IsExchange
        {
            get
            {
                return _IsExchange;
            }
            set
            {
                _IsExchange = value;
            }
        }

        /// <summary>
        /// Kept as an object, but Insert and Update store only its ID, or 0 when it is null. An
        /// unsaved category is therefore written with whatever ID it has at that moment.
        /// </summary>
        private ProjectCategory _ParentCategory;
        public ProjectCategory ParentCategory
        {
            get
            {
                return _ParentCategory;
            }
            set
            {
                _ParentCategory = value;
            }
        }

        private string _Encoding;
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

        private string _Name;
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

        private string _NamePY;
        public string NamePY
        {
            get
            {
                return _NamePY;
            }
            set
            {
                _NamePY = value;
            }
        }

        private float _Number;
        public float Number
        {
            get
            {
                return _Number;
            }
            set
            {
                _Number = value;
            }
        }

        private decimal _Price;
        public decimal Price
        {
            get
            {
                return _Price;
            }
            set
            {
                _Price = value;
            }
        }

        private string _Memo;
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


        private bool _IsDef;
        public bool IsDef
        {
            get
            {
                return _IsDef;
            }
            set
            {
                _IsDef = value;
            }
        }

        /// <summary>
        /// Equality is by GUID alone. A loaded instance and a replicated one with the same GUID are
        /// equal even when their IDs differ, and IsOwner relies on this.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;

            if (obj is BeautyProject)
            {
                BeautyProject dest = obj as BeautyProject;

                return dest.GUID == this.GUID;

            }

            return false;
        }

        private 工单.WorkOrderAlert _ProjectAlert;

        public 工单.WorkOrderAlert ProjectAlert
        {
            get { return _ProjectAlert; }
            set { _ProjectAlert = value; }
        }

        /// <summary>
        /// A case-insensitive filter where each non-empty argument must match and empty ones are
        /// skipped. With isall, both values must be equal. Otherwise namePy may appear anywhere in
        /// NamePY, while encoding must be a prefix of Encoding. Example: NamePY "MRXM", namePy
        /// "rx", isall false gives IndexOf("RX") = 1, so it passes. If both arguments are empty,
        /// flag is never set and the result is false.
        /// </summary>
        public bool Compare(string namePy, string encoding,bool isall)
        {
            bool flag = false;

            if (!string.IsNullOrEmpty(namePy))
            {
                if (isall)
                    flag = NamePY.ToUpper() == namePy.ToUpper();
                else
                    flag = NamePY.ToUpper().IndexOf(namePy.ToUpper()) >= 0;

                // Returning at once keeps a later criterion that passes from overwriting a failed
                // one in flag.
                if (!flag) return false;
            }

            if (!string.IsNullOrEmpty(encoding))
            {
                if (isall)
                    flag = Encoding.ToUpper() == encoding.ToUpper();
                else
                    flag = Encoding.ToUpper().StartsWith(encoding.ToUpper());

                if (!flag) return false;
            }


            return flag;
        }
        #endregion

        #region ===============================================IParentChild 成员

        /// <summary>
        /// Returns false for null and true when the argument equals this project by GUID. Otherwise
        /// it asks the parent category, so the check walks up the category chain. A project without
        /// a category owns only itself.
        /// </summary>
        public bool IsOwner(IParentChild theParentOrChild)
        {
            if (theParentOrChild == null) return false;

            if (this.Equals(theParentOrChild)) return true;

            if (ParentCategory == null) return false;

            return ParentCategory.IsOwner(theParentOrChild);
        }
        #endregion

        #region ==================================================IDeduct 成员

        /// <summary>
        /// Exposed through IDeduct, and the setter may replace the list, even with null. Insert,
        /// Update and Load do not read or write it.
        /// </summary>
        private List<DeductEntry> _DeductList = new List<DeductEntry>();

        public List<DeductEntry> DeductList
        {
            get { return _DeductList; }
            set { _DeductList = value; }
        }

        #endregion

        #region ==================================================IArticleOfConsumption 成员

        private string _OnlyID = string.Empty;

        public string OnlyID
        {
            get { return _OnlyID; }
            set { _OnlyID = value; }
        }

        #endregion


        #region IParentChild 成员
        /// <summary>
        /// Returns the field directly, so it is null when no category is set.
        /// </summary>
        public IParentChild GetIParent()
        {
            return this._ParentCategory;
        }
        #endregion

        #region ==================================================IReplication 成员

        /// <summary>
        /// Looks up the GUID in the destination and returns the match unchanged if there is one.
        /// Otherwise it replicates the parent category first and points ParentCategory at the
        /// result. That changes this source object's own reference before the same instance is
        /// saved into the destination and returned.
        /// </summary>
        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null) return null;

            BeautyProject dest = destination.Query<BeautyProject>("_GUID", Util.GetString(this.GUID));

            if (dest == null)
            {
                if (this.ParentCategory != null)
                    this.ParentCategory = this.ParentCategory.Replication(destination) as ProjectCategory;

                dest = this;
                destination.Save(dest);
            }
            return dest;
        }

        #endregion

        #region ==================================================IRelationDataBase 成员

        public int ID
        {
            get { return this._id; }
        }
        /// <summary>
        /// An ID of zero or less means Insert has not run and Load has not set an id from a row.
        /// </summary>
        public bool IsNew
        {
            get { return this.ID <= 0; }
        }

        public void Save(IRelationHelper DataContion)
        {
            if (this.IsNew)
            {
                this.Insert(DataContion);
            }
            else
            {
                this.Update(DataContion);
            }
        }
        /// <summary>
        /// The table name comes from GetType().Name, so a subclass would write to its own table.
        /// Column names and values pair up by position. A new field needs matching entries here, in
        /// Update and in Load.
        /// </summary>
        public void Insert(IRelationHelper DataContion)
        {
            this._id = DataContion.ExecuteInsertSQL(this.GetType().Name,
                new string[]{
                 "_GUID",
                 "_LastTicks",
                 "_IsExchange",
                 "_ParentCategory",
                 "_Encoding",
                 "_Name",
                 "_NamePY",
                 "_Number",
                 "_Price",
                 "_Memo",
                 "_IsDef",
                 "_OnlyID"
                 },
                new object[]{
                 Util.GetString(this._GUID),
                 this._LastTicks,
                 this._IsExchange,
                 this._ParentCategory==null?0:this._ParentCategory.ID,
                 Util.GetString(this._Encoding),
                 Util.GetString(this._Name),
                 Util.GetString(this._NamePY),
                 this._Number,
                 this._Price,
                 this._Memo,
                 this._IsDef,
                 Util.GetString(this._OnlyID)
                }
                );
        }
        /// <summary>
        /// Uses the same columns as Insert except _GUID, so the stored GUID never changes after the
        /// first insert. The row is matched on id.
        /// </summary>
        public void Update(IRelationHelper DataContion)
        {
            DataContion.ExecuteUpdateSQL(this.GetType().Name,
                new string[]{
                 "_LastTicks",
                 "_IsExchange",
                 "_ParentCategory",
                 "_Encoding",
                 "_Name",
                 "_NamePY",
                 "_Number",
                 "_Price",
                 "_Memo",
                 "_IsDef",
                 "_OnlyID"
                 },
                new object[]{
                 this._LastTicks,
                 this._IsExchange,
                 this._ParentCategory==null?0:this._ParentCategory.ID,
                 Util.GetString(this._Encoding),
                 Util.GetString(this._Name),
                 Util.GetString(this._NamePY),
                 this._Number,
                 this._Price,
                 this._Memo,
                 this._IsDef,
                 Util.GetString(this._OnlyID)
                },
                 new string[] { "id" },
                 new object[] { this.ID }
            );
        }
        /// <summary>
        /// Removes the row whose id equals ID. With ID 0, no row was ever inserted for this
        /// instance.
        /// </summary>
        public void Delete(IRelationHelper DataContion)
        {
            DataContion.ExecuteDeleteSQL(this.GetType().Name,
                 new string[] { "id" },
                 new object[] { this.ID }
            );
        }
        /// <summary>
        /// A null row leaves the object untouched. Otherwise every field, including ID and GUID, is
        /// replaced from the row.
        /// </summary>
        public void Load(System.Data.DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;

            this._id = Util.GetInt(row["id"]);

            this._GUID = Util.GetString(row["_GUID"]);
            this._LastTicks = Util.GetLong(row["_LastTicks"]);
            this._IsExchange = Util.GetBoolean(row["_IsExchange"]);
            // The category is resolved eagerly here through the global container using the stored
            // id, unlike Goods, which loads its category lazily.
            this._ParentCategory
                =
                DatabaseManager.dbManager.GetDbcontainer.Query<ProjectCategory>("id", Util.GetInt(row["_ParentCategory"])
                                                                                );
            this._Encoding = Util.GetString(row["_Encoding"]);
            this._Name = Util.GetString(row["_Name"]);
            this._NamePY = Util.GetString(row["_NamePY"]);
            this._Number = Util.GetFloat(row["_Number"]);
            this._Price = Util.GetDecimal(row["_Price"]);
            this._Memo = Util.GetString(row["_Memo"]);
            this._IsDef = Util.GetBoolean(row["_IsDef"]);
            this._OnlyID = Util.GetString(row["_OnlyID"]);
        }
        #endregion
    }
}

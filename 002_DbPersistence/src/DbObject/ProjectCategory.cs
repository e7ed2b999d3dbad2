/*
 * Represents one node in a tree of project categories, identified by a GUID string and linked
 * upward through ParentCategory. Equality and the ownership check both depend on the GUID, and the
 * ownership check walks from a node up through its ancestors. Replication copies a category into
 * an object database by GUID and replicates the parent chain before saving. The relational methods
 * map each field to a column with the same name and store the parent as its numeric ID. Load
 * rebuilds the parent by querying the shared container for that ID.
 */
using System;
using System.Text;

using System.Data;

namespace DbPersistence.DbObject
{
    public class ProjectCategory : IParentChild, IReplication, IRelationDataBase
    {
        /// <summary>
        /// A new GUID is made for every instance, and Load replaces it with the stored value, so
        /// two instances loaded from the same row compare equal.
        /// </summary>
        private string _GUID = Guid.NewGuid().ToString();
        private ProjectCategory _ParentCategory;
        private string _Encoding;
        private string _Name;
        /// <summary>
        /// Defaults to the time of construction and is replaced by the stored value on Load.
        /// </summary>
        private long _LastTicks = DateTime.Now.Ticks;
        private bool _IsExchange;
        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        private string _OnlyID=string.Empty;

        public string GUID
        {
            get { return this._GUID; }
            set { this._GUID = value; }
        }

        public ProjectCategory ParentCategory
        {
            get { return _ParentCategory; }
            set { _ParentCategory = value; }
        }
        public string Encoding
        {
            get { return _Encoding; }
            set { _Encoding = value; }
        }
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        public long LastTicks
        {
            get { return _LastTicks; }
            set { _LastTicks = value; }
        }
        public bool IsExchange
        {
            get { return _IsExchange; }
            set { _IsExchange = value; }
        }

        public override bool Equals(object obj)
        {
            // Only the GUID decides equality, so two categories with the same GUID but different
            // names or parents are equal.
            if (obj == null || !(obj is ProjectCategory))
                return false;

            ProjectCategory theCategory = obj as ProjectCategory;
            return theCategory.GUID == this.GUID;
        }

        /// <summary>
        /// 是否归属,简单说即父辈包含了子辈
        /// </summary>
        /// <param name="theParentOrChild"></param>
        /// <returns></returns>
        public bool IsOwner(IParentChild theParentOrChild)
        {
            if (theParentOrChild == null)
                return false;

            // Returns true when the argument is this node or one of its ancestors; with chain A <-
            // B <- C, C.IsOwner(A) checks C, then B, then A and returns true, while A.IsOwner(C)
            // returns false.
            if (this.Equals(theParentOrChild))
                return true;

            if (this.ParentCategory == null)
                return false;
            else
                return this.ParentCategory.IsOwner(theParentOrChild);
        }

        public string OnlyID
        {
            get { return _OnlyID; }
            set { _OnlyID = value; }
        }


        public IParentChild GetIParent()
        {
            return _ParentCategory;
        }

        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null)
                return null;

            // An existing copy is found by GUID, not by ID, so the copy's numeric IDs may differ
            // from this object's.
            ProjectCategory result = destination.Query<ProjectCategory>("_GUID", Util.GetString(this.GUID));
            if (result == null) //如果没找到
            {
                // The parent is replicated first so the saved object points at the destination's
                // copy, and this instance's own ParentCategory is replaced by that copy.
                if(ParentCategory !=null)
                    ParentCategory = ParentCategory.Replication(destination) as ProjectCategory;

                // When no copy exists, this same instance is saved rather than a clone.
                result = this;
                destination.Save(result);
             
            }

            return result;
        }

        #region 关系数据库实体必要的方法

        private int _id = 0;
        public int ID { get { return _id; } }
        /// <summary>
        /// ID is set only by Insert or Load, so an object that has never been saved or loaded
        /// counts as new.
        /// </summary>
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
            // The table name is the runtime type name. The parent is written as its ID, or 0 when
            // there is none, so save the parent first or its ID will still be 0.
            _id = DataContion.ExecuteInsertSQL(this.GetType().Name,
                  new string[] { "_GUID", "_ParentCategory", "_Encoding"
                      , "_Name" 
                        , "_LastTicks","_IsExchange","_OnlyID"
                  },
                  new object[] { Util.GetString(this.GUID), 
                      this._ParentCategory == null ? 0 : this._ParentCategory.ID, 
                      Util.GetString(_Encoding), 
                      Util.GetString(_Name) ,
                        _LastTicks,_IsExchange,Util.GetString(_OnlyID)
                  });
        }
        public void Update(IRelationHelper DataContion)
        {
            // Every column except _GUID is rewritten, and the row is matched on id.
            DataContion.ExecuteUpdateSQL(this.GetType().Name,
            new string[] { "_ParentCategory", "_Encoding"
                      , "_Name" 
                        , "_LastTicks","_IsExchange","_OnlyID"
            },
            new object[] { this._ParentCategory == null ? 0 : this._ParentCategory.ID, 
                      Util.GetString(_Encoding), 
                      Util.GetString(_Name) ,
                        _LastTicks,_IsExchange,Util.GetString(_OnlyID)
                },
            new string[] { "id" },
            new object[] { this.ID });
          
        }
        public void Delete(IRelationHelper DataContion)
        {
            // Deletes only this row by id, so rows of child categories that store this id are left
            // as they are.
            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" }, new object[] { this.ID });
        }
        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;
            this._id = Util.GetInt(row["id"]);
            this._GUID = Util.GetString(row["_GUID"]);
            // The stored parent id is resolved through the shared container, so that container
            // must be available while rows are loaded.
            _ParentCategory = DatabaseManager.dbManager.GetDbcontainer.Query<ProjectCategory>("id", Util.GetInt(row["_ParentCategory"]));
            _Encoding = Util.GetString(row["_Encoding"]);
            _Name = Util.GetString(row["_Name"]);
            _LastTicks = Util.GetLong(row["_LastTicks"]);
            _IsExchange = Util.GetBoolean(row["_IsExchange"]);
            _OnlyID = Util.GetString(row["_OnlyID"]);
        }
        #endregion
    }
}

/*
 * Represents a goods category that is kept in two stores: an object database reached through
 * DatabaseManager.dbManager and IObjectDatabase, and a relational table written through
 * IRelationHelper with one column per field. Categories form a tree through a parent link. That
 * link is held both as an object and as a numeric ID, and the ID is what the table stores and what
 * the getter uses to reload the parent. Equals and replication identify a category by its GUID,
 * while the relational ID only decides whether Save inserts or updates.
 */
#region

using System;
using Db4objects.Db4o;

#endregion


namespace DbPersistence.DbObject
{
    /// <summary>
    /// 商品类别
    /// </summary>
    public class GoodsCategory : IParentChild, IReplication, IRelationDataBase
    {
        /// <summary>
        /// A fresh GUID for each instance. Load overwrites it with the stored one, so an object
        /// read back keeps the identity it was saved with.
        /// </summary>
        private string _GUID = Guid.NewGuid().ToString();
        private long _LastTicks = DateTime.Now.Ticks;

        public string GUID
        {
            get { return _GUID; }
            set { _GUID = value; }
        }

        public long LastTicks
        {
            get { return _LastTicks; }
            set { _LastTicks = value; }
        }


        #region IParentChild ... 成员

        /// <summary>
        /// Relational key of the parent, where 0 means no parent. The setter keeps it in step with
        /// _ParentCategory, and Load fills it without fetching the object.
        /// </summary>
        private int _ParentCategoryID = 0;
        private GoodsCategory _ParentCategory;
        private string _OnlyID = string.Empty;
        private string _Encoding;
        private string _Name;

        public GoodsCategory ParentCategory
        {
            get
            {
                // Lazy load: after Load only the ID is known, so the first read fetches the parent
                // by id from the object container and caches it. With ID 0 the parent stays null.
                if (_ParentCategory == null && _ParentCategoryID != 0)
                    _ParentCategory =
                        DatabaseManager.dbManager.GetDbcontainer.Query<GoodsCategory>("id", _ParentCategoryID);
                return _ParentCategory;
            }
            set
            {
                // The ID is copied when the parent is assigned, so a parent that is still new (ID
                // 0) is recorded as no parent. Save the parent first so its ID is positive.
                _ParentCategory = value;
                if (_ParentCategory != null)
                    _ParentCategoryID = _ParentCategory.ID;
                else
                    _ParentCategoryID = 0;
            }
        }

        public string OnlyID
        {
            get { return _OnlyID; }
            set { _OnlyID = value; }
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

        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is GoodsCategory))
                return false;
            GoodsCategory otherObj = obj as GoodsCategory;
            // Only GUIDs are compared, so two instances loaded separately from the same row count
            // as equal.
            return otherObj.GUID == GUID;
        }

        /// <summary>
        /// 在上级里的位置查找
        /// </summary>
        /// <param name="theParentOrChild"></param>
        /// <returns></returns>
        public bool IsOwner(IParentChild theParentOrChild)
        {
            // Walks up the parent chain and returns true if the argument is this category or any
            // ancestor. Example: with A the parent of B, B.IsOwner(A) fails the equality test and
            // then calls A.IsOwner(A), which returns true.
            if (Equals(theParentOrChild))
                return true;
            // The walk gives false at a category with no parent, or at once when the argument is
            // not a GoodsCategory.
            if (ParentCategory == null || !(theParentOrChild is GoodsCategory))
                return false;
            return ParentCategory.IsOwner(theParentOrChild);
        }

        public IParentChild GetIParent()
        {
            return ParentCategory;
        }

        #endregion

        #region IReplication Members

        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null)
                return null;
            // If the destination already holds an object with this GUID, that object is returned
            // as is, and this object's current values are not copied onto it.
            GoodsCategory theReplication = destination.Query<GoodsCategory>("_GUID", Util.GetString(GUID));
            if (theReplication == null)
            {
                // The parent is replicated first, recursively up the chain, and the reference is
                // swapped for the destination's object. This way the saved category points into
                // the destination.
                if (ParentCategory != null)
                    ParentCategory = ParentCategory.Replication(destination) as GoodsCategory;
                // This instance itself is saved into the destination, not a clone, so the caller's
                // object now holds the replaced parent.
                theReplication = this;
                destination.Save(theReplication);
            }
            return theReplication;
        }

        #endregion

        #region IRelationDataBase Members

        private int _id=0;

        public int ID
        {
            get { return _id; }
        }

        public bool IsNew
        {
            get { return (ID <= 0); }
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="DataContion"></param>
        public void Save(IRelationHelper DataContion)
        {
            // The choice rests on ID alone: 0 or below inserts, and any other value updates the
            // row with that id.
            if (IsNew)
                Insert(DataContion);
            else
                Update(DataContion);
        }

        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="DataContion"></param>
        public void Insert(IRelationHelper DataContion)
        {
            // Column names and values are matched by position, and the parent goes in as its ID
            // under _ParentCategory. The returned value becomes ID, so once it is positive, later
            // Save calls update instead of inserting again.
            _id = DataContion.ExecuteInsertSQL(GetType().Name,
                                                new[] {"_GUID", "_LastTicks", "_ParentCategory", "_OnlyID", "_Encoding", "_Name"},
                                                new object[]
                                                    {
                                                        Util.GetString(_GUID), _LastTicks, _ParentCategoryID,
                                                        Util.GetString(_OnlyID), Util.GetString(_Encoding),
                                                        Util.GetString(_Name)
                                                    });
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="DataContion"></param>
        public void Update(IRelationHelper DataContion)
        {
            // The GUID is not written, so a row keeps the GUID it was inserted with.
            DataContion.ExecuteUpdateSQL(GetType().Name, new[] {"_LastTicks", "_ParentCategory", "_OnlyID", "_Encoding", "_Name"},
                                          new object[]
                                              {
                                                  _LastTicks, _ParentCategoryID, Util.GetString(_OnlyID),
                                                  Util.GetString(_Encoding), Util.GetString(_Name)
                                              }, new[] {"id"}, new object[] {ID});
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="DataContion"></param>
        public void Delete(IRelationHelper DataContion)
        {
            DataContion.ExecuteDeleteSQL(GetType().Name, new[] { "id" }, new object[] { ID });
        }

        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="row"></param>
        /// <param name="DataContion"></param>
        public void Load(System.Data.DataRow row, IRelationHelper DataContion)
        {
            if (row == null)
                return;
            _id = Util.GetInt(row["id"]);
            _GUID = Util.GetString(row["_GUID"]);
            _LastTicks = Util.GetLong(row["_LastTicks"]);
            // Only the parent's ID is read here. The ParentCategory getter fetches the parent
            // object on first access.
            _ParentCategoryID = Util.GetInt(row["_ParentCategory"]);
            _OnlyID = Util.GetString(row["_OnlyID"]);
            _Encoding = Util.GetString(row["_Encoding"]);
            _Name = Util.GetString(row["_Name"]);
        }

        #endregion
    }
}

/*
 * Models a member category as one node in a chain of parents, with a default member level and
 * lists of goods and project price preferences, and maps it to a table by hand. Save picks Insert
 * or Update depending on whether ID is still zero. Both write the category row first and then save
 * each project entry with ParentID set to the category's GUID, which is also the key Load uses to
 * query the entries back. The parent and the default level are stored as their integer IDs, with 0
 * meaning none, so they need a real ID before this row is written. Replication pushes the category
 * and everything it refers to into another object database, then saves it there.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;

namespace DbPersistence.DbObject.会员管理
{
    /// <summary>
    /// 会员分类
    /// </summary>
    public class MemberCategory : IParentChild, IReplication, IRelationDataBase
    {
        public MemberCategory()
        {

        }
        /// <summary>
        /// 所属单据ID
        /// </summary>
        private string _GUID = System.Guid.NewGuid().ToString();
        /// <summary>
        /// 修改变化标志[长整型ID]
        /// </summary>
        private long _LastTicks = System.DateTime.Now.Ticks;
        private bool _IsExchange = false;
        private MemberCategory _ParentCategory;
        private EMemberCategory _OwnCategory;

        /// <summary>
        /// Holds OwnCategory as its integer value, which is what the _NewOwnCategory column writes
        /// and reads.
        /// </summary>
        private int _NewOwnCategory;
        /// <summary>
        /// 只允许定义在这级 默认会员卡类型【替换：赠送卡，员工卡，打折卡，储值卡，累计消费卡，积分卡、折扣卡】
        /// </summary>
        private bool _OlnyDefine;
        private string _Name;
        /// <summary>
        /// 新卡默认级别
        /// </summary>
        private MemberLevel _DefLevel;
        private string _Memo;

        /// <summary>
        /// 商品优惠特价表 本级需使用的[级别优惠]
        /// </summary>
        private List<PreferenceGoodsEntry> _PreferenceGoodsList = new List<PreferenceGoodsEntry>();

        /// <summary>
        /// 项目优惠特价表 [级别优惠]
        /// </summary>
        private List<PreferenceProjectEntry> _PreferenceProjectList = new List<PreferenceProjectEntry>();
        #region 属性区域
        /// <summary>
        /// 所属单据ID
        /// </summary>
        public string GUID
        {
            get
            {
                // Each new instance starts with a fresh GUID. Replication uses it to find an
                // existing copy, and it is the key that child project rows point at.
                return this._GUID;
            }
            set
            {
                this._GUID = value;
            }
        }
        /// <summary>
        /// 修改变化标志[长整型ID]
        /// </summary>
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
        /// <summary>
        /// 是否会员卡兑换
        /// </summary>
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
        /// Changing the parent also changes what IsOwner walks through and which ID Insert and
        /// Update write as _ParentCategory.
        /// </summary>
        public MemberCategory ParentCategory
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

        public EMemberCategory OldOwnCategory
        {
            get
            {
                return _OwnCategory;
            }
        }

        public EMemberCategory OwnCategory
        {
            get
            {
                // Enum.ToObject does not validate the number, so a stored integer that matches no
                // EMemberCategory member comes back as that bare value instead of failing.
                return (EMemberCategory)System.Enum.ToObject(typeof(EMemberCategory), this._NewOwnCategory);
            }
            set
            {
                this._NewOwnCategory = (int)value;
            }
        }
        /// <summary>
        /// 只允许定义在这级 默认会员卡类型【替换：赠送卡，员工卡，打折卡，储值卡，累计消费卡，积分卡、折扣卡】
        /// </summary>
        public bool OlnyDefine
        {
            get
            {
                return _OlnyDefine;
            }
            set
            {
                _OlnyDefine = value;
            }
        }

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
        /// 新卡默认级别
        /// </summary>
        public MemberLevel DefLevel
        {
            get
            {
                return _DefLevel;
            }
            set
            {
                _DefLevel = value;
            }
        }
        /// <summary>
        /// 商品优惠特价表 本级需使用的[级别优惠]
        /// </summary>
        public List<PreferenceGoodsEntry> PreferenceGoodsList
        {
            get
            {
                return _PreferenceGoodsList;
            }
            set
            {
                _PreferenceGoodsList = value;
            }
        }
        /// <summary>
        /// 项目优惠特价表  [级别优惠]
        /// </summary>
        public List<PreferenceProjectEntry> PreferenceProjectList
        {
            get
            {
                return _PreferenceProjectList;
            }
            set
            {
                _PreferenceProjectList = value;
            }
        }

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
        #endregion

        /// <summary>
        /// 判断是否为下级
        /// </summary>
        public bool IsOwner(IParentChild theParentOrChild)
        {
            // Walks up the parent chain from this category. The result is true when the argument
            // is this category or any of its ancestors. The comparison uses Equals, which this
            // class does not override, so it is by reference. Example: with C under B under A,
            // C.IsOwner(A) checks C, then B, then A, and returns true. A.IsOwner(C) stops at A's
            // null parent and returns false. The chain has to end in a null parent for the
            // recursion to stop.
            if (theParentOrChild == null)
                return false;
            else if (this.Equals(theParentOrChild))
                return true;
            else if (this.ParentCategory == null)
                return false;
            else
                return this.ParentCategory.IsOwner(theParentOrChild);
        }

        public string OnlyID
        {
            get
            {
                // OnlyID is required by the interface but is not supported here: reading or
                // writing it throws NotSupportedException.
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public IParentChild GetIParent()
        {
            // Returns the parent field as it is, so a top-level category yields null.
            return _ParentCategory;
        }

        /// <summary>
        /// 复制资料后，会员卡分类也复制
        /// 复制方法  [无设计]
        /// </summary>
        /// <param name="destination"></param>
        /// <returns></returns>
        public IReplication Replication(IObjectDatabase destination)
        {
            #region 目标数据库是否有这地址库
            // A null destination gives null, and nothing is copied.
            if (destination == null)
                return null;
            #endregion

            // The GUID is the identity across databases. If an object with the same _GUID already
            // exists there, it is returned unchanged and none of the steps below run.
            MemberCategory theCopy = destination.Query<MemberCategory>("_GUID", Util.GetString(this.GUID));


            if (theCopy == null)
            {
                // References are replicated before this category is saved, so they point at
                // objects that exist in the destination. The replicated parent replicates its own
                // parent in turn, up to the top of the chain.
                if (this.ParentCategory != null)
                    this.ParentCategory = (this.ParentCategory.Replication(destination)) as MemberCategory;

                if (this.DefLevel != null)
                    this.DefLevel = (this.DefLevel.Replication(destination)) as MemberLevel;

                if (this.PreferenceGoodsList != null)
                    foreach (PreferenceGoodsEntry item in this.PreferenceGoodsList)
                    {
                        // Goods entries without goods are left untouched. An entry's warehouse is
                        // replicated only when its goods are.
                        if (item != null && item.OwnGoods != null)
                        {
                            item.OwnGoods = (item.OwnGoods.Replication(destination)) as Goods;
                            if (item.TheWarehouse != null)
                                item.TheWarehouse = (item.TheWarehouse.Replication(destination)) as Warehouse;
                        }
                    }
                // The loop runs from the end so that RemoveAt does not shift entries not yet
                // visited. Example: with three entries, if the one at index 1 is removed, index 0
                // is still checked next.
                if (this.PreferenceProjectList != null)
                    for (int i = this.PreferenceProjectList.Count - 1; i >= 0; i--)
                    {
                        var item = this.PreferenceProjectList[i];
                        if (item != null)
                        {
                            // An entry with a project replicates it. An entry without one looks
                            // for a project with the same Name already in the destination.
                            if (item.OwnBeautyProject != null)
                                item.OwnBeautyProject = (item.OwnBeautyProject.Replication(destination)) as BeautyProject;
                            else
                                item.OwnBeautyProject = destination.Query<BeautyProject>("_Name", Util.GetString(item.Name));
                        }
                        // Entries that are null, or still have no project after that lookup, are
                        // dropped from this category's own list.
                        if (item == null || item.OwnBeautyProject == null)
                        {
                            this.PreferenceProjectList.RemoveAt(i);
                        }
                    }
                // No separate copy is made. This instance, with its references swapped for the
                // destination's objects, is saved there and returned, so the caller's object
                // changes as well.
                theCopy = this;
                destination.Save(theCopy);
            }
            return theCopy;
        }

        // 主键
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
                // An ID of 0 or less means no row has been inserted yet. Insert sets the ID from
                // the value the helper returns.
                return this.ID <= 0;
            }
        }
        public void Save(IRelationHelper DataContion)
        {
            if (this.IsNew)
                this.Insert(DataContion);
            else
                this.Update(DataContion);
        }
        public void Insert(IRelationHelper DataContion)
        {
            // Column names and values are matched by position, so the two arrays must stay
            // aligned. A parent that has not been saved yet also has ID 0, so it would load back
            // as a top-level category. Only project entries are written as child rows here; the
            // goods preference list is not part of this write.
            this._id = DataContion.ExecuteInsertSQL(this.GetType().Name,
            new string[] 
            {
                "_GUID", "_LastTicks", "_IsExchange", "_ParentCategory", "_NewOwnCategory", "_OlnyDefine", "_Name", "_DefLevel", "_Memo"
            }, 
            new object[] 
            { Util.GetString(this._GUID), this._LastTicks, this._IsExchange, this._ParentCategory == null ? 0 : this._ParentCategory.ID, 
                this._NewOwnCategory, this._OlnyDefine, Util.GetString(this._Name), 
                this._DefLevel == null ? 0 : this._DefLevel.ID, Util.GetString(this._Memo) });

            // Entries are tied to the category by its GUID string, not by the integer ID, to match
            // the ParentID query in Load.
            foreach (PreferenceProjectEntry item in this.PreferenceProjectList)
            {
                item.ParentID = this.GUID;
                item.Save(DataContion);
            }
        }
        public void Update(IRelationHelper DataContion)
        {
            // _GUID is left out of the update columns, so the key that child rows point at stays
            // fixed after insert.
            DataContion.ExecuteUpdateSQL(this.GetType().Name,
            new string[] 
            {
                "_LastTicks", "_IsExchange", "_ParentCategory", "_NewOwnCategory", "_OlnyDefine", "_Name", "_DefLevel", "_Memo"
            }, 
            new object[] 
            { 
                this._LastTicks, this._IsExchange, this._ParentCategory == null ? 0 : this._ParentCategory.ID, 
                this._NewOwnCategory, this._OlnyDefine, Util.GetString(this._Name), 
                this._DefLevel == null ? 0 : this._DefLevel.ID, Util.GetString(this._Memo) }, new string[] { "id" }, new object[] { this.ID });

            // Uses the same ParentID key, the GUID, that the entries are saved under just below.
            Util.DeleteRemoved<PreferenceProjectEntry>(DataContion, "ParentID", this.GUID, this.PreferenceProjectList);
            foreach (PreferenceProjectEntry item in this.PreferenceProjectList)
            {
                item.ParentID = this.GUID;
                item.Save(DataContion);
            }
        }
        public void Delete(IRelationHelper DataContion)
        {
            // Child rows are deleted before the category's own row.
            foreach (PreferenceProjectEntry item in this.PreferenceProjectList)
                item.Delete(DataContion);
            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" }, new object[] { this.ID });
        }
        public void Load(DataRow row, IRelationHelper DataContion)
        {
            // A null row leaves the object as it was, with its generated GUID and ID 0.
            if (row == null)
                return;
            this._id = Util.GetInt(row["id"]);
            this._GUID = Util.GetString(row["_GUID"]);
            this._LastTicks = Util.GetLong(row["_LastTicks"]);
            this._IsExchange = Util.GetBoolean(row["_IsExchange"]);
            // Parent and default level are resolved from the object database by the stored ids; a
            // parent id of 0 is a top-level category and queries nothing.
            if (Util.GetInt(row["_ParentCategory"]) != 0)
                this._ParentCategory = DatabaseManager.dbManager.GetDbcontainer.Query<MemberCategory>("id", Util.GetInt(row["_ParentCategory"]));
            // The raw integer is kept; OwnCategory converts it on read.
            this._NewOwnCategory = Util.GetInt(row["_NewOwnCategory"]);
            this._OlnyDefine = Util.GetBoolean(row["_OlnyDefine"]);
            this._Name = Util.GetString(row["_Name"]);
            // Unlike the parent, the default level is queried even when its stored id is 0. Both
            // are resolved through the shared DatabaseManager container, not the DataContion
            // passed in.
            this._DefLevel =     DatabaseManager.dbManager.GetDbcontainer.Query<MemberLevel>("id", Util.GetInt(row["_DefLevel"]));
            this._Memo = Util.GetString(row["_Memo"]);
            // Entries are queried by the GUID assigned above, so this must come after the _GUID
            // line. The goods preference list is not loaded and keeps its initial empty list.
            this.PreferenceProjectList = DatabaseManager.dbManager.GetDbcontainer.QueryList<PreferenceProjectEntry>
                ("ParentID", this.GUID);
        }
    }

}

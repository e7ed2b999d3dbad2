/*
 * Records a member-card issuing document with its card, settlement account and a list of
 * preference-project entries. Insert, Update and Delete write the document row to a table named
 * after the class and then cascade to the entries. The entries are linked through their ParentID
 * to the document's WorkId, not to its numeric id. Load reads the row and then pulls the card, the
 * account and the entries from the shared container. Replication remaps every referenced object
 * into another object database, drops entries it cannot resolve, and saves the document there.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections.Generic;
using DbPersistence.DbObject.会员管理;
using DbPersistence.DbObject.财务管理;

namespace DbPersistence.DbObject.会员管理.会员管理单据
{
    /// <summary>
    /// 发卡，添加会员卡
    /// </summary>
    public class MemberCardAdd : IDocument, IReplication, IRelationDataBase
    {
        private string _WorkId;
        /// <summary>
        /// 单据编号
        /// </summary>
        public string WorkId
        {
            get { return _WorkId; }
            set { _WorkId = value; }
        }
        private DateTime _CreatTime;
        /// <summary>
        /// 开单时间
        /// </summary>
        public DateTime CreatTime
        {
            get { return _CreatTime; }
            set { _CreatTime = value; }
        }
        private string _OptPerson;
        /// <summary>
        /// 操作人员
        /// </summary>
        public string OptPerson
        {
            get { return _OptPerson; }
            set { _OptPerson = value; }
        }

        private string _MemberNumber;
        /// <summary>
        /// 会员编号
        /// </summary>
        public string MemberNumber
        {
            get { return _MemberNumber; }
            set { _MemberNumber = value; }
        }

        private MemberCard _TheMemberCard;
        /// <summary>
        /// 会员卡
        /// </summary>
        public MemberCard TheMemberCard
        {
            get { return _TheMemberCard; }
            set { _TheMemberCard = value; }
        }

        private decimal _Money = new decimal(0);
        /// <summary>
        /// 存入余额
        /// </summary>
        public decimal Money
        {
            get { return _Money; }
            set { _Money = value; }
        }

        private decimal _GiveMoney = new decimal(0);
        /// <summary>
        /// 赠送金额
        /// </summary>
        public decimal GiveMoney
        {
            get { return _GiveMoney; }
            set { _GiveMoney = value; }
        }

        /// <summary>
        /// Kept as a plain int and converted in the property. Enum.ToObject accepts ints with no
        /// named member, so an unknown value loaded from the row comes back as an unnamed
        /// EDocumentStat rather than failing.
        /// </summary>
        private int _Stat;
        /// <summary>
        /// 状态
        /// </summary>
        public EDocumentStat Stat
        {
            get { return (EDocumentStat)Enum.ToObject(typeof(EDocumentStat), _Stat); }
            set { _Stat = ((int)value); }
        }
        private string _Memo;
        /// <summary>
        /// 备注
        /// </summary>
        public string Memo
        {
            get { return _Memo; }
            set { _Memo = value; }
        }

        /// <summary>
        /// Defaults to the cash-settlement member. It is written as its int value and cast back in
        /// Load.
        /// </summary>
        private EPaySettleType _SettleType = EPaySettleType.现金结算;
        /// <summary>
        /// 结算方式
        /// </summary>
        public EPaySettleType SettleType
        {
            get { return _SettleType; }
            set { _SettleType = value; }
        }

        private IAccount _SettleAccount;
        /// <summary>
        /// 结算账户
        /// </summary>
        public IAccount SettleAccount
        {
            get { return _SettleAccount; }
            set { _SettleAccount = value; }
        }

        private decimal _AdvanceMoney;
        /// <summary>
        /// 预收款（定金）
        /// 这部分金额可能会放到预收账户
        /// </summary>
        public decimal AdvanceMoney
        {
            get { return _AdvanceMoney; }
            set { _AdvanceMoney = value; }
        }

        /// <summary>
        /// The Insert, Update and Delete loops iterate this list without a null check, so it must
        /// hold a list, possibly empty, whenever those methods run.
        /// </summary>
        private List<PreferenceProjectEntry> _PreferenceProjectList = new List<PreferenceProjectEntry>();
        /// <summary>
        /// 获取或设置优惠项目集合
        /// </summary>
        public List<PreferenceProjectEntry> PreferenceProjectList
        {
            get { return _PreferenceProjectList; }
            set { _PreferenceProjectList = value; }
        }

        #region IReplication 成员

        /// <summary>
        /// Works in place: each reference is replaced by its counterpart in destination, then this
        /// same instance is saved there and returned. Afterwards the caller's object points at
        /// destination's objects.
        /// </summary>
        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null) return null;

            // Card and account are swapped for whatever their own Replication returns. A result of
            // another type becomes null through the as cast.
            if (TheMemberCard != null)
                TheMemberCard = TheMemberCard.Replication(destination) as MemberCard;
            if (SettleAccount != null)
                SettleAccount = SettleAccount.Replication(destination) as IAccount;

            // The loop runs backwards so that RemoveAt(i) only shifts items already visited.
            // Example: with three entries where index 1 cannot be resolved, i goes 2, then 1,
            // which is removed and moves the old item 2 to index 1, then 0; no entry is skipped.
            if (PreferenceProjectList != null)
                for (int i = PreferenceProjectList.Count - 1; i >= 0; i--)
                {
                    PreferenceProjectEntry item = PreferenceProjectList[i];
                    if (item != null)
                    {
                        // An entry that already has a project gets it replicated. One without a
                        // project is matched by name against destination's BeautyProject objects
                        // on the _Name field.
                        if (item.OwnBeautyProject != null)
                            item.OwnBeautyProject = item.OwnBeautyProject.Replication( destination) as BeautyProject;
                        else
                            item.OwnBeautyProject = destination.Query<BeautyProject>("_Name", Util.GetString(item.Name));
                    }
                    // Null entries, and entries whose project could not be found either way, are
                    // removed before the document is saved.
                    if (item == null || item.OwnBeautyProject == null)
                    {
                        PreferenceProjectList.RemoveAt(i);
                    }
                }

            // Saving happens only after every reference has been remapped, so the ids written are
            // those of destination's objects.
            destination.Save(this);
            return this;
        }
        #endregion

        #region IRelationDataBase
        private int _id = 0;//关系数据库的主键值
        ////关系数据库主键ID
        public int ID
        {
            get { return _id; }
        }

        //数据对象是新创建，还是已经从数据库中载入
        public bool IsNew
        {
            get
            {
                return ID <= 0;
            }
        }
        /// <summary>
        /// 存储数据
        /// </summary>
        /// <param name="DataContion">数据操作对象，有传递它的为了使用同一数据库连接</param>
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
        /// <summary>
        /// 插入新数据，不管主键是否有值，都执行 插入操作
        /// </summary>
        /// <param name="DataContion">数据操作对象，有传递它的为了使用同一数据库连接</param>
        public void Insert(IRelationHelper DataContion)
        {
            // References are written as ids, with 0 for null. The time goes through
            // DataContion.GetSQLDateTime and SettleType as its int value. The two arrays line up
            // by position.
            _id = DataContion.ExecuteInsertSQL(this.GetType().Name,
                                    new string[]{
                                    "_WorkId"
                                    ,"_CreatTime"
                                    ,"_OptPerson"

                                    ,"_MemberNumber"
                                    ,"_TheMemberCard"
                                    ,"_Money"
                                    ,"_GiveMoney"

                                    , "_Stat"
                                    ,"_Memo"

                                    ,"_SettleType"
                                    ,"_SettleAccount"
                                    ,"_AdvanceMoney"
				                    },
                                    new object[] {
                                    Util.GetString(_WorkId)
                                    ,DataContion.GetSQLDateTime(CreatTime)
                                    ,Util.GetString( _OptPerson)
                                    
                                    ,Util.GetString( _MemberNumber)
                                    ,(_TheMemberCard==null)?(0):(_TheMemberCard.ID)
                                    ,_Money
                                    ,_GiveMoney
                                    
                                    ,_Stat
                                    ,Util.GetString( _Memo)

                                    ,(int)_SettleType
                                    ,(_SettleAccount==null)?(0):(_SettleAccount.ID)
                                    ,_AdvanceMoney

		                            });
            // Entries are saved after the document row, each stamped with WorkId as ParentID. Load
            // finds them again by WorkId, so WorkId must be set before the first save.
            foreach (PreferenceProjectEntry item in PreferenceProjectList)
            {
                item.ParentID = WorkId;
                item.Save(DataContion);
            }
        }
        /// <summary>
        /// 修改数据
        /// </summary>
        /// <param name="DataContion">数据操作对象，有传递它的为了使用同一数据库连接</param>
        public void Update(IRelationHelper DataContion)
        {
            // Rewrites the same columns as Insert, WorkId included, on the row whose id column
            // equals ID.
            DataContion.ExecuteUpdateSQL(this.GetType().Name,
                                    new string[]{
                                    "_WorkId"
                                    ,"_CreatTime"
                                    ,"_OptPerson"

                                    ,"_MemberNumber"
                                    ,"_TheMemberCard"
                                    ,"_Money"
                                    ,"_GiveMoney"

                                    , "_Stat"
                                    ,"_Memo"

                                    ,"_SettleType"
                                    ,"_SettleAccount"
                                    ,"_AdvanceMoney"
				                    },
                                    new object[] {
                                    Util.GetString(_WorkId)
                                    ,DataContion.GetSQLDateTime(CreatTime)
                                    ,Util.GetString( _OptPerson)
                                    
                                    ,Util.GetString( _MemberNumber)
                                    ,(_TheMemberCard==null)?(0):(_TheMemberCard.ID)
                                    ,_Money
                                    ,_GiveMoney
                                    
                                    ,_Stat
                                    ,Util.GetString( _Memo)

                                    ,(int)_SettleType
                                    ,(_SettleAccount==null)?(0):(_SettleAccount.ID)
                                    ,_AdvanceMoney
		                            },
                                    new string[]{ "id" },
                                    new object[] { ID });
            // An entry dropped from the list is deleted before the others are saved.
            Util.DeleteRemoved<PreferenceProjectEntry>(DataContion, "ParentID", WorkId, PreferenceProjectList);
            // Each remaining entry is stamped with WorkId again and saved through its own Save on
            // the same DataContion.
            foreach (PreferenceProjectEntry item in PreferenceProjectList)
            {
                item.ParentID = WorkId;
                item.Save(DataContion);
            }
        }
        /// <summary>
        /// 从数据库中删除那条数据
        /// 根据数据库主键执行删除
        /// </summary>
        /// <param name="DataContion">数据操作对象，有传递它的为了使用同一数据库连接</param>
        public void Delete(IRelationHelper DataContion)
        {
            // Entries still in the list are deleted before the document row, all on the same
            // DataContion.
            foreach (PreferenceProjectEntry item in PreferenceProjectList)
            {
                item.Delete(DataContion);
            }
            DataContion.ExecuteDeleteSQL(this.GetType().Name
                                    , new string[] { "id" }
                                    , new object[] { ID });
        }
        /// <summary>
        /// 为对象装载值
        /// </summary>
        /// <param name="row">数据库中对应的一条数据</param>
        /// <param name="DataContion">数据操作对象，有传递它的为了使用同一数据库连接</param>
        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;

            // WorkId has to be read before the entry query at the end, because that query looks
            // entries up by it.
            _id = Util.GetInt(row["id"]);
            _WorkId = Util.GetString(row["_WorkId"]);
            _CreatTime = Util.GetDateTime(row["_CreatTime"]);
            _OptPerson = Util.GetString(row["_OptPerson"]);

            _MemberNumber = Util.GetString(row["_MemberNumber"]);
            // Card and account come from the shared container, not from DataContion. The account
            // is queried as the concrete Account type and held as IAccount.
            _TheMemberCard = DatabaseManager.dbManager.GetDbcontainer.Query<MemberCard>(
                "id", Util.GetInt(row["_TheMemberCard"]));
            _Money = Util.GetDecimal(row["_Money"]);
            _GiveMoney = Util.GetDecimal(row["_GiveMoney"]);

            _Stat = Util.GetInt(row["_Stat"]);
            _Memo = Util.GetString(row["_Memo"]);

            _SettleType = (EPaySettleType)Util.GetInt(row["_SettleType"]);
            _SettleAccount = DatabaseManager.dbManager.GetDbcontainer.Query<
                Account>(
                "id", Util.GetInt(row["_SettleAccount"]));
            _AdvanceMoney = Util.GetDecimal(row["_AdvanceMoney"]);

            // Replaces the list object itself, so another holder of the previous list no longer
            // sees this document's entries.
            PreferenceProjectList = DatabaseManager.dbManager.GetDbcontainer.QueryList<
                PreferenceProjectEntry>("ParentID", WorkId);
        }
        #endregion
    }
}

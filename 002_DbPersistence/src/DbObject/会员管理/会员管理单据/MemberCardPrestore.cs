/*
 * Holds a member card prepayment document and moves it between two stores. Replication copies it
 * into another IObjectDatabase after first replacing its card, settlement account and preference
 * entries with copies in that destination. Save, Insert, Update, Delete and Load map it to a
 * relational table named after the class through IRelationHelper. Child PreferenceProjectEntry
 * rows are linked by ParentID set to WorkId, so WorkId must be set before Insert or Update. Load
 * resolves the card, account and child lines through DatabaseManager.dbManager.GetDbcontainer
 * rather than through the helper passed in.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using DbPersistence.DbObject.财务管理;
namespace DbPersistence.DbObject.会员管理.会员管理单据
{
    //会员管理-会员办卡缴费单
    //_WorkId*:String 工单号
    //_CreatTime-dbcol:DateTime 开单时间
    //_OptPerson:String 经手人
    //_MemberNumber:String 会员号
    //_TheMemberCard-system:DataBaseObject@MemberCard 会员卡
    //_Money-system:decimal 消费金额
    //_GiveMoney:decimal 赠送金额
    //_Stat:int 工单状态枚举=IDocument.EDocumentStat
    //_Memo:String 备注
    //_SettleType:EPaySettleType 结算类型枚举
    //_SettleAccount-system:财务管理.IAccount 结算账户
    //_AdvanceMoney:decimal 预收金额
    public class MemberCardPrestore : IDocument
    {
        private string _WorkId;


        public string WorkId
        {
            get { return _WorkId; }
            set { _WorkId = value; }
        }
        private DateTime _CreatTime;


        public DateTime CreatTime
        {
            get { return _CreatTime; }
            set { _CreatTime = value; }
        }
        private string _OptPerson;


        public string OptPerson
        {
            get { return _OptPerson; }
            set { _OptPerson = value; }
        }


        private string _MemberNumber;


        public string MemberNumber
        {
            get { return _MemberNumber; }
            set { _MemberNumber = value; }
        }
        /// <summary>
        /// Starts as a new MemberCard rather than null, so the property is non-null until it is
        /// reassigned or Load replaces it with a query result.
        /// </summary>
        private MemberCard _TheMemberCard=new MemberCard();


        public MemberCard TheMemberCard
        {
            get { return _TheMemberCard; }
            set { _TheMemberCard = value; }
        }
        private decimal _Money = 0.0M;


        public decimal Money
        {
            get { return _Money; }
            set { _Money = value; }
        }
        private decimal _GiveMoney = 0.0M;


        public decimal GiveMoney
        {
            get { return _GiveMoney; }
            set { _GiveMoney = value; }
        }
        /// <summary>
        /// Insert, Update and Delete iterate this list with no null check, so it must not be set to
        /// null before they run.
        /// </summary>
        private List<PreferenceProjectEntry> _PreferenceProjectList = new List<PreferenceProjectEntry>();


        public List<PreferenceProjectEntry> PreferenceProjectList
        {
            get { return _PreferenceProjectList; }
            set { _PreferenceProjectList = value; }
        }
        //工单状态枚举=IDocument.EDocumentStat
        private int _Stat;
        /// <summary>
        /// The status is kept as a raw int and converted with Enum.ToObject, so any stored int
        /// passes through unchecked. For example, _Stat 1 reads back as 已挂单, the second
        /// EDocumentStat member.
        /// </summary>
        public EDocumentStat Stat
        {
            get { return (EDocumentStat)Enum.ToObject(typeof(EDocumentStat), _Stat); }
            set { _Stat = ((int)value); }
        }
        private string _Memo;


        public string Memo
        {
            get { return _Memo; }
            set { _Memo = value; }
        }
        //结算类型枚举
        private EPaySettleType _SettleType = EPaySettleType.现金结算;


        public EPaySettleType SettleType
        {
            get { return _SettleType; }
            set { _SettleType = value; }
        }

        //结算账户
        private IAccount _SettleAccount;


        /// <summary>
        /// Insert and Update store only this account's ID, or 0 when it is null. Load reads it back
        /// as an Account.
        /// </summary>
        public IAccount SettleAccount
        {
            get { return _SettleAccount; }
            set { _SettleAccount = value; }
        }
        private decimal _AdvanceMoney;
        public decimal AdvanceMoney
        {
            get { return _AdvanceMoney; }
            set { _AdvanceMoney = value; }
        }
        #region 接口 DbPersistence.DbObject.IReplication 成员   复制该类的所有关联对象与该类本身
        /// <summary>
        /// 复制到目标数据库中
        /// </summary>
        /// <param name="destination"></param>
        /// <returns></returns>
        public IReplication Replication(IObjectDatabase destination)
        {
            // A null destination returns null at once and leaves every reference unchanged.
            if (destination == null) return null;
            // Each reference is replaced in place by its copy. The `as` cast yields null if
            // Replication returns some other type.
            if (TheMemberCard != null) TheMemberCard = TheMemberCard.Replication(destination) as MemberCard;
            if (SettleAccount != null) SettleAccount = SettleAccount.Replication(destination) as IAccount;
            // The loop runs backwards so that RemoveAt(i) shifts only entries already visited. For
            // example, with 3 entries, removing index 2 still leaves indexes 1 and 0 to visit.
            if (PreferenceProjectList != null)
                for (int i = PreferenceProjectList.Count - 1; i >= 0; i--)
                {
                    var item = PreferenceProjectList[i];
                    if (item != null)
                    {
                        // An entry without a project reference is matched by name against the
                        // destination's stored BeautyProject objects on the _Name field.
                        if (item.OwnBeautyProject != null) item.OwnBeautyProject = item.OwnBeautyProject.Replication(destination) as BeautyProject;
                        else item.OwnBeautyProject = destination.Query<BeautyProject>("_Name", Util.GetString(item.Name));
                    }
                    // An entry is dropped when it is null or when neither replication nor the name
                    // lookup produced a project.
                    if (item == null || item.OwnBeautyProject == null)
                    {
                        PreferenceProjectList.RemoveAt(i);
                    }
                }
            // The document is saved only after its references point at destination objects. The
            // same instance is returned, now modified, not a separate clone.
            destination.Save(this);
            return this;
        }
        #endregion
        #region 接口DbPersistence.DbObject.IRelationDataBase成员
        private int _id = 0;
        public int ID { get { return _id; } }


        /// <summary>
        /// _id changes only in Insert and Load, so a document built in code counts as new until one
        /// of them runs.
        /// </summary>
        public bool IsNew { get { return this.ID <= 0; } }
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
            // The field array and value array are matched by position, so both must change
            // together. References are stored as their ID, or 0 when null, and the settlement type
            // as its int. The returned key becomes _id.
            _id = DataContion.ExecuteInsertSQL(this.GetType().Name, new string[] { "_WorkId", "_CreatTime", "_OptPerson", "_MemberNumber", "_TheMemberCard", "_Money", "_GiveMoney", "_Stat", "_Memo", "_SettleType", "_SettleAccount", "_AdvanceMoney" }, new object[] { Util.GetString(_WorkId), DataContion.GetSQLDateTime(CreatTime), Util.GetString(_OptPerson), Util.GetString(_MemberNumber), _TheMemberCard == null ? 0 : _TheMemberCard.ID, _Money, _GiveMoney, _Stat, Util.GetString(_Memo), (int)_SettleType, _SettleAccount == null ? 0 : _SettleAccount.ID, _AdvanceMoney });
            // Children are saved only after the parent row exists, each tagged with the current
            // WorkId.
            foreach (var item in PreferenceProjectList)
            {
                item.ParentID = this.WorkId;
                item.Save(DataContion);
            }
        }
        public void Update(IRelationHelper DataContion)
        {
            // Update rewrites every column, including WorkId, deletes the stored lines no longer in
            // the list, and then saves each child, which inserts new lines and updates existing ones.
            DataContion.ExecuteUpdateSQL(this.GetType().Name, new string[] { "_WorkId", "_CreatTime", "_OptPerson", "_MemberNumber", "_TheMemberCard", "_Money", "_GiveMoney", "_Stat", "_Memo", "_SettleType", "_SettleAccount", "_AdvanceMoney" }, new object[] { Util.GetString(_WorkId), DataContion.GetSQLDateTime(CreatTime), Util.GetString(_OptPerson), Util.GetString(_MemberNumber), _TheMemberCard == null ? 0 : _TheMemberCard.ID, _Money, _GiveMoney, _Stat, Util.GetString(_Memo), (int)_SettleType, _SettleAccount == null ? 0 : _SettleAccount.ID, _AdvanceMoney }, new string[] { "id" }, new object[] { ID });
            // Stored children are matched on ParentID equal to the current WorkId, before the
            // remaining children are saved.
            Util.DeleteRemoved<PreferenceProjectEntry>(DataContion, "ParentID", this.WorkId, PreferenceProjectList);
            foreach (var item in PreferenceProjectList)
            {
                item.ParentID = this.WorkId;
                item.Save(DataContion);
            }
        }
        /// <summary>
        /// Only the children currently in the list are deleted, and they are deleted before the
        /// parent row is removed by id.
        /// </summary>
        public void Delete(IRelationHelper DataContion)
        {
            foreach (var item in PreferenceProjectList)
            {
                item.Delete(DataContion);
            }
            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" }, new object[] { ID });
        }
        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;
            _id = Util.GetInt(row["id"]);
            _WorkId = Util.GetString(row["_WorkId"]);
            _CreatTime = Util.GetDateTime(row["_CreatTime"]);
            _OptPerson = Util.GetString(row["_OptPerson"]);
            _MemberNumber = Util.GetString(row["_MemberNumber"]);
            // The card and account are looked up by their stored id in the global container, not
            // through DataContion.
            _TheMemberCard = DatabaseManager.dbManager.GetDbcontainer.Query<MemberCard>("id", Util.GetInt(row["_TheMemberCard"]));
            _Money = Util.GetDecimal(row["_Money"]);
            _GiveMoney = Util.GetDecimal(row["_GiveMoney"]);
            _Stat = Util.GetInt(row["_Stat"]);
            _Memo = Util.GetString(row["_Memo"]);
            // This reverses the (int) cast used in Insert. For example, 1 reads back as 银行结算.
            _SettleType = (EPaySettleType)Util.GetInt(row["_SettleType"]);
            _SettleAccount = DatabaseManager.dbManager.GetDbcontainer.Query<Account>("id", Util.GetInt(row["_SettleAccount"]));
            _AdvanceMoney = Util.GetDecimal(row["_AdvanceMoney"]);
            // This must run after _WorkId is read, because the children are fetched by that value.
            // The loaded list replaces the current one.
            this.PreferenceProjectList = DatabaseManager.dbManager.GetDbcontainer.QueryList<PreferenceProjectEntry>("ParentID", this.WorkId);
        }

        #endregion


    }
}

/*
 * Holds a car wash work order: header data, an optional member card, a customer of any ICustomer
 * class, a settlement account, and two child lists of project entries and goods sale entries,
 * stored in a table named after the class. Child rows are linked through the order's WorkId
 * string. That value is stamped as OwnWorkId on every save and used again to load and prune the
 * children. Because the customer can be any class, its type name is saved next to its id and
 * resolved by reflection on load. Replication copies an order into another object database only if
 * no order with the same WorkId is already there.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using DbPersistence;
using DbPersistence.DbObject.财务管理;
using DbPersistence.DbObject.会员管理;

namespace DbPersistence.DbObject
{
    /// <summary>
    /// 洗车工单类
    /// </summary>
    public class WorkOrder : IDocument,
        IReplication,
        IRelationDataBase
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

        private DateTime _SettleTime;

        public DateTime SettleTime
        {
            get { return _SettleTime; }
            set { _SettleTime = value; }
        }

        private string _MemberCardNo = string.Empty;
        public string MemberCardNo
        {
            get { return _MemberCardNo; }
            set { _MemberCardNo = value; }
        }

        private DbPersistence.DbObject.会员管理.MemberCard _theMemberCard = null;
        public DbPersistence.DbObject.会员管理.MemberCard TheMemberCard
        {
            get { return _theMemberCard; }
            set { _theMemberCard = value; }
        }

        /// <summary>
        /// Full type name of the current Customer. Only the Customer setter and Load write it, and
        /// Load uses it to rebuild the customer with the right class.
        /// </summary>
        private string _CustomerClassType = string.Empty;

        private ICustomer _Customer;// 客户
        public ICustomer Customer
        {
            get { return _Customer; }
            // Assigning through the property keeps the type name in step with the value. Load
            // writes _Customer directly and keeps the name as read from the row.
            set {
                _Customer = value;
                if (value != null)
                    _CustomerClassType = value.GetType().FullName;
                else
                    _CustomerClassType = string.Empty;
            }
        }

        string _CustomerName = string.Empty;
        public string CustomerName
        {
            // The live customer's name wins over the stored text. While a Customer is set,
            // assigning CustomerName changes only the backing field: Insert and Update still write
            // that field, but this getter does not return it.
            get
            {
                if (this.Customer != null)
                    return this.Customer.CustomerName;

                return _CustomerName;
            }
            set { _CustomerName = value; }
        }

        private string _CurCarInfo = string.Empty;
        public string CurCarInfo
        {
            get { return _CurCarInfo; }
            set { _CurCarInfo = value; }
        }

        /// <summary>
        /// Both child lists start empty, so saving a new order with no lines loops over nothing.
        /// </summary>
        private List<WorkOrderProjectEntry> _ProjectList = new List<WorkOrderProjectEntry>();

        public List<WorkOrderProjectEntry> ProjectList
        {
            get { return _ProjectList; }
            set { _ProjectList = value; }
        }
        private List<GoodsSaleEntry> _GoodsList = new List<GoodsSaleEntry>();

        public List<GoodsSaleEntry> GoodsList
        {
            get { return _GoodsList; }
            set { _GoodsList = value; }
        }


        private string _OptPersion;
        public string OptPersion
        {
            get { return _OptPersion; }
            set { _OptPersion = value; }
        }
        private string _Memo;// string
        public string Memo
        {
            get { return _Memo; }
            set { _Memo = value; }
        }
        private int _NewStat;// int
        public EDocumentStat Stat
        {
            get { return (EDocumentStat)Enum.ToObject(typeof(EDocumentStat), _NewStat); }
            set { _NewStat = (int)value; }
        }

        /// <summary>
        /// Construction status, kept as a raw int like _NewStat.
        /// </summary>
        private int _NewConStructStat;// 施工状态
        public EConstructionStat ConStructStat
        {
            get { return (EConstructionStat)Enum.ToObject(typeof(EConstructionStat), _NewConStructStat); }
            set { _NewConStructStat = (int)value; }
        }
        private string _QCResult;

        public string QCResult
        {
            get { return _QCResult; }
            set { _QCResult = value; }
        }
        private string _ApprovalResult;

        public string ApprovalResult
        {
            get { return _ApprovalResult; }
            set { _ApprovalResult = value; }
        }

        private bool _ApprovalStat;

        public bool ApprovalStat
        {
            get { return _ApprovalStat; }
            set { _ApprovalStat = value; }
        }
        /// <summary>
        /// The settlement type is kept as an int for the _NewSettleType column.
        /// </summary>
        private int _NewSettleType;

        public EPaySettleType SettleType
        {
            get { return (EPaySettleType)Enum.ToObject(typeof(EPaySettleType), _NewSettleType); }
            set { _NewSettleType = (int)value; }
        }

        private DbPersistence.DbObject.财务管理.IAccount _SettleAccount;

        public DbPersistence.DbObject.财务管理.IAccount SettleAccount
        {
            get { return _SettleAccount; }
            set { _SettleAccount = value; }
        }

        private decimal _TotaleProj;

        public decimal TotaleProj
        {
            get { return _TotaleProj; }
            set { _TotaleProj = value; }
        }
        private decimal _TotaleStuff;

        public decimal TotaleStuff
        {
            get { return _TotaleStuff; }
            set { _TotaleStuff = value; }
        }


        /// <summary>
        /// Computed on each read and never stored: the sum of BuyMoney across GoodsList, or 0 when
        /// the list is null or empty. With entries of 10 and 15.5 it returns 25.5.
        /// </summary>
        public decimal TotaleGoodsCosts
        {
            get
            {
                decimal total = 0;
                if (_GoodsList != null)
                {
                    foreach (GoodsSaleEntry v in _GoodsList)
                    {
                        total += v.BuyMoney;
                    }
                }
                return total;
            }
        }


        /// <summary>
        /// Stored and persisted on its own; it takes no part in TotaleMoney.
        /// </summary>
        private decimal _AdvanceMoney = 0;
        public decimal AdvanceMoney
        {
            get { return _AdvanceMoney; }
            set { _AdvanceMoney = value; }
        }

       

        /// <summary>
        /// Derived only from the two stored totals, not from the lists. With TotaleProj 120 and
        /// TotaleStuff 30 it returns 150.
        /// </summary>
        public decimal TotaleMoney// 总计金额 = 工程费用 + 配件费用
        {
            get { return _TotaleProj + _TotaleStuff; }
        }

        /// <summary>
        /// 是否是结算工单
        /// </summary>
        /// <returns></returns>
        public bool IsSettWork()
        {
            // Any status other than 已挂单 counts as a settlement order, so IsSettWork and IsSaveWork
            // always return opposite values.
            return Stat != EDocumentStat.已挂单;
        }

        public bool IsSaveWork()
        {
            return Stat == EDocumentStat.已挂单;
        }

      


        /// <summary>
        /// If destination already holds an order with the same WorkId, that order is returned and
        /// this instance is left untouched. Otherwise the member card, customer and settlement
        /// account are swapped for their replicas, and each child entry replicates itself. This
        /// instance is then saved into destination and returned. A null destination returns null.
        /// </summary>
        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null)
            {
                return null;
            }
            // WorkId is the only duplicate check, so two different orders that share a WorkId are
            // replicated only once.
            WorkOrder one = destination.Query<WorkOrder>("_WorkId",Util.GetString(this.WorkId));
            if (one == null)
            {
                if (this.TheMemberCard != null)
                {
                    this.TheMemberCard = this.TheMemberCard.Replication(destination) as DbPersistence.DbObject.会员管理.MemberCard;
                }
                if (this.Customer != null)
                {
                    this.Customer = this.Customer.Replication(destination) as ICustomer;
                    // Climbs OwnParentCustomer to the root of the customer chain, and the order's
                    // stored name becomes the root's Name. For a customer A whose parent B has no
                    // parent, CustomerName is set to B.Name.
                    ICustomer topCustomer = this.Customer;
                    while (topCustomer != null && topCustomer.OwnParentCustomer != null)
                    {
                        topCustomer = topCustomer.OwnParentCustomer;
                    }
                    if (topCustomer != null)
                        this.CustomerName = topCustomer.Name;
                }
                if (this.SettleAccount != null)
                {
                    this.SettleAccount = this.SettleAccount.Replication(destination) as DbPersistence.DbObject.财务管理.IAccount;
                }
                if (this.ProjectList != null)
                {
                    foreach (var v in this.ProjectList)
                    {
                        if (v != null)
                        {
                            // The entries' return values are not used; each entry replaces its own
                            // references.
                            v.Replication(destination);
                        }
                    }
                }
                if (this.GoodsList != null)
                {
                    foreach (var v in this.GoodsList)
                    {
                        if (v != null)
                        {
                            v.Replication(destination);
                        }
                    }
                }
                one = this;
                // Saving after the references are swapped makes the stored order point to objects
                // in destination.
                destination.Save(one);
            }
            return one;
        }

        #region IRelationDataBase 成员 生成数据库表数据与对象互相转化 的相关代码

        public int ID
        {
            get
            {
                return _id;
            }
        }


        /// <summary>
        /// 0 until Insert or Load sets it.
        /// </summary>
        private int _id = 0;
        public bool IsNew
        {
            get { return this.ID <= 0; }
        }

        /// <summary>
        /// Chooses by IsNew, so an order loaded from a row with a positive id always updates.
        /// </summary>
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
            // References are stored as ids, with 0 for null. The customer's class name goes into
            // _CustomerClassType beside its id so Load can find the right type. The value returned
            // by ExecuteInsertSQL becomes the new id.
            this._id = DataContion.ExecuteInsertSQL(this.GetType().Name,
                new string[]
                {
                    "_WorkId",
                    "_CreatTime",
                    "_SettleTime",
                    "_MemberCardNo",
                    "_theMemberCard",
                    "_CustomerClassType",
                    "_Customer",
                    "_CustomerName",
                    "_CurCarInfo",
                    "_OptPersion",
                    "_Memo",
                    "_NewStat",
                    "_NewConStructStat",
                    "_QCResult",
                    "_ApprovalResult",
                    "_ApprovalStat",
                    "_NewSettleType",
                    "_SettleAccount",
                    "_TotaleProj",
                    "_TotaleStuff",
                    "_AdvanceMoney",
                },
                new object[]
                {
                    Util.GetString(this._WorkId),
                    DataContion.GetSQLDateTime(this._CreatTime),
                    DataContion.GetSQLDateTime(this._SettleTime),
                    Util.GetString(this._MemberCardNo),
                    this._theMemberCard == null ? 0 : this._theMemberCard.ID,
                    Util.GetString(this._CustomerClassType),
                    this._Customer == null ? 0 : this._Customer.ID,
                    Util.GetString(this._CustomerName),
                    Util.GetString(this._CurCarInfo),
                    Util.GetString(this._OptPersion),
                    Util.GetString(this._Memo),
                    this._NewStat,
                    this._NewConStructStat,
                    Util.GetString(this._QCResult),
                    Util.GetString(this._ApprovalResult),
                    this._ApprovalStat,
                    this._NewSettleType,
                    this._SettleAccount == null ? 0 : this._SettleAccount.ID,
                    this._TotaleProj,
                    this._TotaleStuff,
                    this._AdvanceMoney
                });

            // Children are linked by WorkId rather than the numeric id, so each entry is stamped
            // with the current WorkId before it is saved.
            foreach (WorkOrderProjectEntry v in this.ProjectList)
            {
                v.OwnWorkId = this.WorkId;
                v.Save(DataContion);
            }

            foreach (GoodsSaleEntry v in this.GoodsList)
            {
                v.OwnWorkId = this.WorkId;
                v.Save(DataContion);
            }
        }

        /// <summary>
        /// Writes the same columns as Insert, matched on id, including the current WorkId.
        /// </summary>
        public void Update(IRelationHelper DataContion)
        {
            DataContion.ExecuteUpdateSQL(this.GetType().Name,
                new string[]
                {
                    "_WorkId",
                    "_CreatTime",
                     "_SettleTime",
                    "_MemberCardNo",
                    "_theMemberCard",
                     "_CustomerClassType",
                     "_Customer",
                     "_CustomerName",
                     "_CurCarInfo",
                     "_OptPersion",
                     "_Memo",
                     "_NewStat",
                     "_NewConStructStat",
                     "_QCResult",
                     "_ApprovalResult",
                     "_ApprovalStat",
                     "_NewSettleType",
                     "_SettleAccount",
                     "_TotaleProj",
                     "_TotaleStuff",
                     "_AdvanceMoney",
                },
                new object[]
                {
                    Util.GetString(this._WorkId),
                    DataContion.GetSQLDateTime(this._CreatTime),
                    DataContion.GetSQLDateTime(this._SettleTime),
                    Util.GetString(this._MemberCardNo),
                    this._theMemberCard == null ? 0 : this._theMemberCard.ID,
                    Util.GetString(this._CustomerClassType),
                    this._Customer == null ? 0 : this._Customer.ID,
                    Util.GetString(this._CustomerName),
                    Util.GetString(this._CurCarInfo),
                    Util.GetString(this._OptPersion),
                    Util.GetString(this._Memo),
                    this._NewStat,
                    this._NewConStructStat,
                    Util.GetString(this._QCResult),
                    Util.GetString(this._ApprovalResult),
                    this._ApprovalStat,
                    this._NewSettleType,
                    this._SettleAccount == null ? 0 : this._SettleAccount.ID,
                    this._TotaleProj,
                    this._TotaleStuff,
                    this._AdvanceMoney,
                }
                , new string[] { "id" },
                new object[] { this.ID });

            // Removes stored project and goods entries whose OwnWorkId matches but that are no
            // longer in the lists, before saving the rest. Matching is by the current WorkId, so
            // rows stored under an earlier WorkId are not matched here.
            Util.DeleteRemoved<WorkOrderProjectEntry>(DataContion, "OwnWorkId", this.WorkId, this.ProjectList);
            Util.DeleteRemoved<GoodsSaleEntry>(DataContion, "OwnWorkId", this.WorkId, this.GoodsList);
            foreach (WorkOrderProjectEntry v in this.ProjectList)
            {
                v.OwnWorkId = this.WorkId;
                v.Save(DataContion);
            }

            foreach (GoodsSaleEntry v in this.GoodsList)
            {
                v.OwnWorkId = this.WorkId;
                v.Save(DataContion);
            }
        }

        public void Delete(IRelationHelper DataContion)
        {
            // Every child in both lists is deleted before the header row is removed by id.
            foreach (WorkOrderProjectEntry v in this.ProjectList)
            {
                v.Delete(DataContion);
            }

            foreach (GoodsSaleEntry v in this.GoodsList)
            {
                v.Delete(DataContion);
            }

            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" }, new object[] { this.ID });

        }

        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null)
                return;
            // References below are looked up through the shared DatabaseManager container rather
            // than the DataContion argument.
            this._id = Util.GetInt(row["id"]);
            this._WorkId = Util.GetString(row["_WorkId"]);
            this._CreatTime = Util.GetDateTime(row["_CreatTime"]);
            this._SettleTime = Util.GetDateTime(row["_SettleTime"]);
            this._MemberCardNo = Util.GetString(row["_MemberCardNo"]);
            this._theMemberCard = DatabaseManager.dbManager.GetDbcontainer.Query<DbPersistence.DbObject.会员管理.MemberCard>("id", Util.GetInt(row["_theMemberCard"]));
            _CustomerClassType = Util.GetString(row["_CustomerClassType"]);
            if ( ! string.IsNullOrEmpty(_CustomerClassType) )
            {
                // This overload ignores case and returns null instead of throwing. For a name
                // without an assembly it searches only the calling assembly and mscorlib. If the
                // name is empty or does not resolve, _Customer keeps its current value.
                Type t = Type.GetType(_CustomerClassType, false, true);
                if( t != null )
                {
                    _Customer = DatabaseManager.dbManager.GetDbcontainer.Query(t, "id", Util.GetInt(row["_Customer"])) as ICustomer;
                }
            }
            // Read as stored; the getter still reports the live customer's name when one was found
            // above.
            this._CustomerName = Util.GetString(row["_CustomerName"]);
            this._CurCarInfo = Util.GetString(row["_CurCarInfo"]);
            this._OptPersion = Util.GetString(row["_OptPersion"]);
            this._Memo = Util.GetString(row["_Memo"]);
            this._NewStat = Util.GetInt(row["_NewStat"]);
            this._NewConStructStat = Util.GetInt(row["_NewConStructStat"]);
            this._QCResult = Util.GetString(row["_QCResult"]);
            this._ApprovalResult = Util.GetString(row["_ApprovalResult"]);
            this._ApprovalStat = Util.GetBoolean(row["_ApprovalStat"]);
            this._NewSettleType = Util.GetInt(row["_NewSettleType"]);
            // Only the id is stored, so the settlement account is always rebuilt as an Account,
            // whatever IAccount class was saved.
            this._SettleAccount = DatabaseManager.dbManager.GetDbcontainer.Query<DbPersistence.DbObject.财务管理.Account>("id", Util.GetInt(row["_SettleAccount"]));
            this._TotaleProj = Util.GetDecimal(row["_TotaleProj"]);
            this._TotaleStuff = Util.GetDecimal(row["_TotaleStuff"]);
            this._AdvanceMoney = Util.GetDecimal(row["_AdvanceMoney"]);
            // Children are fetched by the WorkId just read, matching how Insert and Update stamp
            // OwnWorkId.
            this._ProjectList = DatabaseManager.dbManager.GetDbcontainer.QueryList<WorkOrderProjectEntry>("OwnWorkId", this.WorkId);
            this._GoodsList = DatabaseManager.dbManager.GetDbcontainer.QueryList<GoodsSaleEntry>("OwnWorkId", this.WorkId);

        }
        #endregion


    }
}

/*
 * Holds one customer points-redemption document: a header with member card, customer, status, memo
 * and point total, plus two detail lists, one of redeemed items and one of redeemed goods. Save
 * sends an object with no database id yet to Insert and any other object to Update. Both write the
 * header row first and then save every detail line with OwnIntegralID set to the header id, so
 * lines always follow their header. Delete removes the lines before the header. Load rebuilds the
 * header from a DataRow and then re-queries the card, the customer and both line lists by id.
 * Replication points the references at their copies in the destination object database and then
 * stores this document there.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Data;


namespace DbPersistence.DbObject.客户管理.积分兑换
{
    /// <summary>
    /// 客户积分兑换
    /// </summary>
    [Serializable]
    public class CustomerIntegralUser : IDocument, IReplication, IRelationDataBase
    {

        /// <summary>
        /// 记录号
        /// </summary>
        public string WorkId
        {
            get { return _WorkId; }
            set { _WorkId = value; }
        }

        /// <summary>
        /// 日期
        /// </summary>
        public DateTime CreatTime
        {
            get { return _CreatTime; }
            set { _CreatTime = value; }
        }

        /// <summary>
        /// 操作人
        /// </summary>
        public string OptPerson
        {
            get { return _OptPerson; }
            set { _OptPerson = value; }
        }

        /// <summary>
        /// 会员卡
        /// </summary>
        public DbPersistence.DbObject.会员管理.MemberCard TheMemberCard
        {
            get { return _TheMemberCard; }
            set { _TheMemberCard = value; }
        }

        /// <summary>
        /// 会员卡号
        /// </summary>
        public string MemberCardNo
        {
            get { return _MemberCardNo; }
            set { _MemberCardNo = value; }
        }


        /// <summary>
        /// 购买客户
        /// </summary>
        public ICustomer Customer
        {
            get { return _Customer; }
            set { _Customer = value; }
        }

        /// <summary>
        /// 客户名
        /// </summary>
        public string CustomerName
        {
            get { return _CustomerName; }
            set { _CustomerName = value; }
        }

        /// <summary>
        /// 单据状态
        /// </summary>
        public EDocumentStat Stat
        {
            // The status is kept as a plain int, and the getter turns it back with Enum.ToObject,
            // so any stored number comes back as an enum value without an error, even one that
            // matches no EDocumentStat member.
            get { return (EDocumentStat)Enum.ToObject(typeof(EDocumentStat), _Stat); }
            set { _Stat = (int)value; }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo
        {
            get { return _Memo; }
            set { _Memo = value; }
        }

        /// <summary>
        /// 积分合计
        /// </summary>
        public long TatalIntegral
        {
            get { return _TatalIntegral; }
            set { _TatalIntegral = value; }
        }

        /// <summary>
        /// 项目明细
        /// </summary>
        public List<CustomerIntegralUserEntry> TheUserEntryList
        {
            get { return _TheUserEntryList; }
            // Insert, Update and Delete iterate this list without a null check, so it must stay
            // non-null; the field starts as an empty list and the setter stores whatever it is
            // given.
            set {
                    _TheUserEntryList = value;
                }
        }

        /// <summary>
        /// 产品明细
        /// </summary>
        public List<CustomerIntegralUserGoodsEntry> TheUserGoodsEntryList
        {
            get { return _TheUserGoodsEntryList; }
            // The same rule as for the item list applies here: keep this list non-null before
            // saving or deleting.
            set { 
                    _TheUserGoodsEntryList = value;
                }
        }

        #region IReplication ...
        /// <summary>
        /// Returns this same instance, not a copy, after its references have been swapped for their
        /// replicas; a null destination returns null and changes nothing.
        /// </summary>
        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null) return null;

            // Each reference is replaced by what its own Replication returns; because of the as
            // cast, a result of another type leaves the property null.
            if (TheMemberCard != null) TheMemberCard = TheMemberCard.Replication(destination) as DbPersistence.DbObject.会员管理.MemberCard;

            if (this.Customer != null) this.Customer = this.Customer.Replication(destination) as ICustomer;

            if (TheUserEntryList != null)
            {
                foreach (var item in TheUserEntryList)
                {
                    // Null entries are skipped. For each other line, only its referenced item is
                    // replaced, and for goods lines also the warehouse; the line objects
                    // themselves stay in the list.
                    if (item == null) continue;

                    if (item.IntergralItem != null) item.IntergralItem = item.IntergralItem.Replication(destination) as IArticleOfConsumption;
                }
            }

            if (TheUserGoodsEntryList != null)
            {
                foreach (var item in TheUserGoodsEntryList)
                {
                    if (item == null) continue;

                    if (item.IntergralItem != null) item.IntergralItem = item.IntergralItem.Replication(destination) as IArticleOfConsumption;

                    if (item.TheWarehouse != null) item.TheWarehouse = item.TheWarehouse.Replication(destination) as Warehouse;
                }
            }

            // Saving comes after all references are swapped, so the stored document points at the
            // destination's copies.
            destination.Save(this);

            return this;
        }
        #endregion

        #region IRelationDataBase ...

        /// <summary>
        /// 会员卡号
        /// </summary>
        private string _MemberCardNo = string.Empty;

        /// <summary>
        /// 积分合计
        /// </summary>
        private long _TatalIntegral = 0;

        /// <summary>
        /// 兑换项目明细
        /// </summary>
        private List<CustomerIntegralUserEntry> _TheUserEntryList = new List<CustomerIntegralUserEntry>();

        /// <summary>
        /// 兑换产品类型明细
        /// </summary>
        private List<CustomerIntegralUserGoodsEntry> _TheUserGoodsEntryList = new List<CustomerIntegralUserGoodsEntry>();


        /// <summary>
        /// 主对象ID
        /// </summary>
        public int ID
        {
            get { return _id; }
        }
        private int _id = 0;

        /// <summary>
        /// 是否是新对象
        /// </summary>
        public bool IsNew
        {
            // ID is set only by Insert, from the value ExecuteInsertSQL returns, and by Load; a
            // fresh object has 0 and so counts as new.
            get { return ID <= 0; }
        }

        /// <summary>
        /// 保存
        /// </summary>
        public void Save(IRelationHelper DataContion)
        {
            // Example: a new document has ID 0, so the first Save inserts; if the insert returns
            // 15, ID becomes 15 and the next Save updates row 15 instead of adding another.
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
            // Column names and values are matched by position, so both arrays must keep the same
            // order and length, eleven each. A null card is written as 0, and a null customer as 0
            // with an empty type name. The customer takes two columns, its ID and its full type
            // name, which Load needs in order to query the right ICustomer type back.
            _id = DataContion.ExecuteInsertSQL(this.GetType().Name,
                                               new string[]{
                                    "_WorkId",
                                    "_CreatTime",
                                    "_OptPerson",
                                    "_TheMemberCard",
                                    "_MemberCardNo",
                                    "_Customer",
                                    "_CustomerClassType",
                                    "_CustomerName",
                                    "_Stat",
                                    "_Memo",
                                    "_TatalIntegral"
                                                   },
                                                new object[] {
                                   Util.GetString(_WorkId),
                                   DataContion.GetSQLDateTime(_CreatTime),
                                   Util.GetString(_OptPerson),
                                   _TheMemberCard == null?0:_TheMemberCard.ID,
                                       Util.GetString(_MemberCardNo),
                                   _Customer == null?0:_Customer.ID,
                                   _Customer == null?string.Empty:_Customer.GetType().FullName,
                                   Util.GetString(_CustomerName),
                                   _Stat,
                                   Util.GetString(_Memo),
                                   _TatalIntegral
                                }
                                        );


            // Lines are saved only after the header insert, because they need the header id just
            // returned as their OwnIntegralID.
            foreach (var item in TheUserEntryList)
            {
                item.OwnIntegralID = ID;

                item.Save(DataContion);
            }

            foreach (var item in TheUserGoodsEntryList)
            {
                item.OwnIntegralID = ID;

                item.Save(DataContion);
            }
        }
        public void Update(IRelationHelper DataContion)
        {
            // Writes the same eleven columns in the same order as Insert to the row whose id
            // equals ID; the trailing comma in the name array is legal C# and adds no column.
            DataContion.ExecuteUpdateSQL(this.GetType().Name, 
            new string[]{
                                    "_WorkId",
                                    "_CreatTime",
                                    "_OptPerson",
                                    "_TheMemberCard",
                                    "_MemberCardNo",
                                    "_Customer",
                                    "_CustomerClassType",
                                    "_CustomerName",
                                    "_Stat",
                                    "_Memo",
                                    "_TatalIntegral",
                                 },
             new object[]{
                                   Util.GetString(_WorkId),
                                   DataContion.GetSQLDateTime(_CreatTime),
                                   Util.GetString(_OptPerson),
                                   _TheMemberCard == null?0:_TheMemberCard.ID,
                                       Util.GetString(_MemberCardNo),
                                   _Customer == null?0:_Customer.ID,
                                   _Customer == null?string.Empty:_Customer.GetType().FullName,
                                   Util.GetString(_CustomerName),
                                   _Stat,
                                   Util.GetString(_Memo),
                                   _TatalIntegral
             },
             new string[]{"id"},
             new object[]{ID });


            // Each line is saved again with the current ID; lines removed from the lists are
            // deleted from the table first.
            Util.DeleteRemoved<CustomerIntegralUserEntry>(DataContion, "OwnIntegralID", ID, TheUserEntryList);
            Util.DeleteRemoved<CustomerIntegralUserGoodsEntry>(DataContion, "OwnIntegralID", ID, TheUserGoodsEntryList);
            // Setting OwnIntegralID again before each Save also attaches lines that were added to
            // the lists after the document was loaded.
            foreach (var item in TheUserEntryList)
            {
                item.OwnIntegralID = ID;

                item.Save(DataContion);
            }

            foreach (var item in TheUserGoodsEntryList)
            {
                item.OwnIntegralID = ID;

                item.Save(DataContion);
            }

        }
        public void Delete(IRelationHelper DataContion)
        {
            // Lines go first and the header row last, each line through its own Delete; only lines
            // still held in the lists are removed this way.
            foreach (var item in TheUserEntryList)
            {
                item.Delete(DataContion);
            }

            foreach (var item in TheUserGoodsEntryList)
            {
                item.Delete(DataContion);
            }

            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" }, new object[] { ID });
        }
        public void Load(DataRow row, IRelationHelper DataContion)
        {
            // A null row leaves the object unchanged, so it keeps ID 0 and still counts as new.
            if (row == null) return;

            // _id is set before the line lists are queried, because both queries filter on
            // OwnIntegralID equal to ID.
            this._id = Util.GetInt(row["id"]);
            _WorkId = Util.GetString(row["_WorkId"]);
            _CreatTime = Util.GetDateTime(row["_CreatTime"]);
            _OptPerson = Util.GetString(row["_OptPerson"]);
            // Related objects are fetched from the shared DatabaseManager container, not through
            // the DataContion argument, using the ids that Insert or Update stored.
            _TheMemberCard = DatabaseManager.dbManager.GetDbcontainer.Query<DbPersistence.DbObject.会员管理.MemberCard>("id", Util.GetInt(row["_TheMemberCard"]));
            _MemberCardNo = Util.GetString(row["_MemberCardNo"]);
            // The customer is queried as the ICustomer type whose name was stored with it; a row
            // written before that name was stored reads it as Customer, as it always did.
            Type customerType = Type.GetType(Util.GetString(row["_CustomerClassType"]), false, true) ?? typeof(Customer);
            // The query result is cast with as, so an object that is not an ICustomer leaves
            // _Customer null.
            _Customer = DatabaseManager.dbManager.GetDbcontainer.Query(customerType, "id", Util.GetInt(row["_Customer"])) as ICustomer;
            _CustomerName = Util.GetString(row["_CustomerName"]);
            // The status is read back as the raw int; the Stat getter converts it.
            _Stat = Util.GetInt(row["_Stat"]);
            _Memo = Util.GetString(row["_Memo"]);
            _TatalIntegral = Util.GetLong(row["_TatalIntegral"]);
            // Both lists are replaced with fresh query results, so any lines the object held
            // before Load are dropped from it.
            TheUserEntryList = DatabaseManager.dbManager.GetDbcontainer.QueryList<CustomerIntegralUserEntry>("OwnIntegralID", ID);
            TheUserGoodsEntryList = DatabaseManager.dbManager.GetDbcontainer.QueryList<CustomerIntegralUserGoodsEntry>("OwnIntegralID", ID);
        }
        #endregion

        #region 属性列表 ...
        #region 处理明细 ...
        /// <summary>
        /// 会员卡
        /// </summary>
        private DbPersistence.DbObject.会员管理.MemberCard _TheMemberCard;

        /// <summary>
        /// 买卡客户
        /// </summary>
        private DbPersistence.DbObject.ICustomer _Customer;

        /// <summary>
        /// 客户名称
        /// </summary>
        private string _CustomerName;

        /// <summary>
        /// 兑换日记帐
        /// </summary>
        private string _WorkId;
        #endregion

        #region 基本属性 ...
        /// <summary>
        /// 实施日期
        /// </summary>
        private DateTime _CreatTime;

        /// <summary>
        /// 操作员
        /// </summary>
        private string _OptPerson;

        /// <summary>
        /// 状态枚举
        /// </summary>
        private int _Stat = 0;

        /// <summary>
        /// 备注
        /// </summary>
        private string _Memo;
        #endregion
        #endregion
    }
}

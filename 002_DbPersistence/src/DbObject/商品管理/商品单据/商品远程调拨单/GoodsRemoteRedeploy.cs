/*
 * Stores a remote goods transfer between warehouses and enterprises, plus its line rows.
 * GoodsRemoteRedeployInfo is a flat line row tied to its parent by the string in OwnParentLog.
 * GoodsRemoteRedeploy holds the header fields and a list of entries tied to it by its integer ID.
 * Save picks Insert or Update depending on whether ID is still zero. Insert writes the header
 * first so the returned ID can be stamped on each entry; Update rewrites the header, then re-saves
 * the entries; Load reads the header and queries the entries back by ID. Replication moves the
 * entries' goods and warehouses into another database before saving the document there.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;

namespace DbPersistence.DbObject.商品管理.商品单据.商品远程调拨单
{
    /// <summary>
    /// 商品远程调拨单 - 商品条目信息 (GoodsRemoteRedeployInfo 表对应实体类)
    /// </summary>
    public class GoodsRemoteRedeployInfo : IRelationDataBase
    {
        // 默认构造函数
        public GoodsRemoteRedeployInfo()
        {

        }

        /// <summary>
        /// 所属主单据
        /// </summary>
        private string _OwnParentLog;
        /// <summary>
        /// 所属商品
        /// </summary>
        private string _OwnGoods;
        /// <summary>
        /// 商品进价
        /// </summary>
        private decimal _BuyMoney = decimal.Zero;
        /// <summary>
        /// 商品数量
        /// </summary>
        private float _Number = 0;

        /// <summary>
        /// Carries the parent document's key as a string. An empty value stops Insert from writing
        /// the line.
        /// </summary>
        public string OwnParentLog { get => _OwnParentLog; set => _OwnParentLog = value; }
        /// <summary>
        /// The goods are held as a string key, not an object, so nothing here replicates or looks
        /// them up.
        /// </summary>
        public string OwnGoods { get => _OwnGoods; set => _OwnGoods = value; }
        public decimal BuyMoney { get => _BuyMoney; set => _BuyMoney = value; }
        public float Number { get => _Number; set => _Number = value; }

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
                // An ID of 0 or less means no row exists yet. Insert sets the ID from the helper's
                // return value.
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
            // A line without a parent key is not written. _id stays 0, so the line remains new and
            // a later Save tries Insert again.
            if (string.IsNullOrEmpty(OwnParentLog))
                return;
            // Column names and values are matched by position, so the two arrays must stay
            // aligned.
            this._id = DataContion.ExecuteInsertSQL(this.GetType().Name,
                new string[] 
                { 
                    "OwnParentLog", "OwnGoods", "BuyMoney", "Number" 
                }, 
                new object[] 
                { 
                    Util.GetString(OwnParentLog), Util.GetString(OwnGoods), BuyMoney, Number 
                });
        }
        public void Update(IRelationHelper DataContion)
        {
            // OwnParentLog is not among the update columns, so Update cannot move a saved line to
            // another parent.
            DataContion.ExecuteUpdateSQL(this.GetType().Name,
                new string[] 
                { 
                    "OwnGoods", "BuyMoney", "Number" 
                }, 
                new object[] 
                { 
                    Util.GetString(OwnGoods), BuyMoney, Number 
                }, new string[] { "id" }, new object[] { this.ID });
        }
        public void Delete(IRelationHelper DataContion)
        {
            // Removes only this line's own row.
            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" }, new object[] { this.ID });
        }
        public void Load(DataRow row, IRelationHelper DataContion)
        {
            // A null row leaves the line unchanged.
            if (row == null)
                return;
            this._id = Util.GetInt(row["id"]);
            OwnParentLog = Util.GetString(row["OwnParentLog"]);
            OwnGoods = Util.GetString(row["OwnGoods"]);
            BuyMoney = Util.GetDecimal(row["BuyMoney"]);
            Number = Util.GetFloat(row["Number"]);
        }
    }
    /// <summary>
    /// 商品远程调拨单
    /// </summary>
    public class GoodsRemoteRedeploy : IDocument, IReplication, IRelationDataBase
    {
        public GoodsRemoteRedeploy()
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
        /// <summary>
        /// 本单据工单处理ID
        /// </summary>
        private string _WorkId;
        /// <summary>
        /// 标记工单处理ID
        /// </summary>
        private string _MarkWorkId;
        /// <summary>
        /// 创建时间
        /// </summary>
        private DateTime _CreatTime;
        /// <summary>
        /// 经办人
        /// </summary>
        private string _OptPerson;
        /// <summary>
        /// 单据状态
        /// </summary>
        private int _Stat;

        /// <summary>
        /// 客户端请求开单
        /// </summary>
        private bool _IsRequest = false;
        /// <summary>
        /// 单独加工费用
        /// </summary>
        private decimal _OtherMoney = decimal.Zero;

        /// <summary>
        /// 调出仓库
        /// </summary>
        private string _OriginalityWarehouse = string.Empty;
        /// <summary>
        /// 调出仓库名称
        /// </summary>
        private string _OriginalityWarehouseName;

        /// <summary>
        /// 调入仓库
        /// </summary>
        private string _TargetWarehouse = string.Empty;
        /// <summary>
        /// 调入仓库名称
        /// </summary>
        private string _TargetWarehouseName;

        /// <summary>
        /// 原厂 [调出企业]
        /// </summary>
        private string _OriginalityEnterpriseID = string.Empty;
        /// <summary>
        /// 原厂名称
        /// </summary>
        private string _OriginalityEnterpriseName;


        /// <summary>
        /// 调入 [转达企业]
        /// </summary>
        private string _TargetEnterpriseID = string.Empty;
        /// <summary>
        /// 调入企业名称
        /// </summary>
        private string _TargetEnterpriseName;

        /// <summary>
        /// 转达ID
        /// </summary>
        private string _MakeScriptEnterpriseID = string.Empty;
        /// <summary>
        /// 转达名称
        /// </summary>
        private string _MakeScriptEnterpriseName;
        /// <summary>
        /// 备注
        /// </summary>
        private string _Memo;

        /// <summary>
        /// 调拨单列表
        /// </summary>
        private List<GoodsRemoteRedeployEntry> _theGoodsEntryList = new List<GoodsRemoteRedeployEntry>();

        #region 属性区域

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
                return _LastTicks;
            }
            set
            {
                _LastTicks = value;
            }
        }

        public string WorkId { get => _WorkId; set => _WorkId = value; }
        public string MarkWorkId { get => _MarkWorkId; set => _MarkWorkId = value; }
        public DateTime CreatTime { get => _CreatTime; set => _CreatTime = value; }
        public string OptPerson { get => _OptPerson; set => _OptPerson = value; }
        /// <summary>
        /// The state is kept as the int written to and read from the _Stat column. Enum.ToObject
        /// does not validate it, so an undefined number comes back as that value.
        /// </summary>
        public EDocumentStat Stat
        {
            get
            {
                return (EDocumentStat)System.Enum.ToObject(typeof(EDocumentStat), this._Stat);
            }
            set
            {
                this._Stat = (int)value;
            }
        }
        public bool IsRequest { get => _IsRequest; set => _IsRequest = value; }

        public decimal OtherMoney { get => _OtherMoney; set => _OtherMoney = value; }

        /// <summary>
        /// Warehouses and enterprises are stored as string IDs next to their names. Each name is
        /// its own column, and nothing in this class keeps it in step with the ID.
        /// </summary>
        public string OriginalityWarehouse { get => _OriginalityWarehouse; set => _OriginalityWarehouse = value; }
        public string OriginalityWarehouseName { get => _OriginalityWarehouseName; set => _OriginalityWarehouseName = value; }
        public string TargetWarehouse { get => _TargetWarehouse; set => _TargetWarehouse = value; }
        public string TargetWarehouseName { get => _TargetWarehouseName; set => _TargetWarehouseName = value; }

        public string OriginalityEnterpriseID { get => _OriginalityEnterpriseID; set => _OriginalityEnterpriseID = value; }
        public string OriginalityEnterpriseName { get => _OriginalityEnterpriseName; set => _OriginalityEnterpriseName = value; }
        public string TargetEnterpriseID { get => _TargetEnterpriseID; set => _TargetEnterpriseID = value; }
        public string TargetEnterpriseName { get => _TargetEnterpriseName; set => _TargetEnterpriseName = value; }
        public string MakeScriptEnterpriseID { get => _MakeScriptEnterpriseID; set => _MakeScriptEnterpriseID = value; }
        public string MakeScriptEnterpriseName { get => _MakeScriptEnterpriseName; set => _MakeScriptEnterpriseName = value; }
        public string Memo { get => _Memo; set => _Memo = value; }
        /// <summary>
        /// The list must be non-null for Insert, Update and Delete, which iterate it directly. Only
        /// Replication checks for null.
        /// </summary>
        public List<GoodsRemoteRedeployEntry> TheGoodsEntryList { get => _theGoodsEntryList; set => _theGoodsEntryList = value; }
        #endregion

        /// <summary>
        /// 复制方法  复制条目中的商品和仓库后保存本单据
        /// </summary>
        /// <param name="destination"></param>
        /// <returns></returns>
        public IReplication Replication(IObjectDatabase destination)
        {
            #region 目标数据库是否有这地址库
            // A null destination gives null, and nothing is saved.
            if (destination == null)
                return null;
            #endregion

            // Nothing is checked for an existing copy in the destination. Every call replicates
            // the entries' references and saves this document there again.
            if (this.TheGoodsEntryList != null)
                foreach (GoodsRemoteRedeployEntry item in this.TheGoodsEntryList)
                {
                    // Null entries are skipped here but stay in the list.
                    if (item == null)
                        continue;

                    // Goods and warehouse are replicated independently, each only when set. The
                    // entry's references are replaced with the objects that come back.
                    if (item.OwnGoods != null)
                        item.OwnGoods = item.OwnGoods.Replication(destination) as Goods;

                    if (item.TheWarehouse != null)
                        item.TheWarehouse = item.TheWarehouse.Replication(destination) as Warehouse;
                }

            // This instance itself is saved and returned, so the caller's entries now point at the
            // destination's goods and warehouses.
            destination.Save(this);
            return this;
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
                // An ID of 0 or less means the header has not been inserted yet.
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
            // _id must be set here before the entries are saved, because each entry takes this.ID
            // as its ParentID; without it they would be saved under 0. The creation time is
            // converted by the helper's GetSQLDateTime before it is bound.
            this._id = DataContion.ExecuteInsertSQL(this.GetType().Name,
            new string[] 
            {
                "_GUID", "_LastTicks", "WorkId", "MarkWorkId", "_CreatTime", "OptPerson", "_Stat", "IsRequest", "OtherMoney", 
                "_OriginalityWarehouse",  "OriginalityWarehouseName", "_TargetWarehouse",  "TargetWarehouseName",
                "_OriginalityEnterpriseID", "OriginalityEnterpriseName", "_TargetEnterpriseID", 
                "TargetEnterpriseName", "_MakeScriptEnterpriseID",  "MakeScriptEnterpriseName", 
                "Memo" 
            },
            new object[] 
            {   Util.GetString(this._GUID), this._LastTicks, Util.GetString(this.WorkId), Util.GetString(this.MarkWorkId), DataContion.GetSQLDateTime(this._CreatTime), 
                Util.GetString(this.OptPerson), this._Stat, this.IsRequest, this.OtherMoney,
                Util.GetString(this._OriginalityWarehouse), Util.GetString(this.OriginalityWarehouseName), Util.GetString(this._TargetWarehouse),  Util.GetString(this.TargetWarehouseName), 
                Util.GetString(this._OriginalityEnterpriseID), Util.GetString(this.OriginalityEnterpriseName), Util.GetString(this._TargetEnterpriseID), 
                 Util.GetString(this.TargetEnterpriseName), Util.GetString(this._MakeScriptEnterpriseID), Util.GetString(this.MakeScriptEnterpriseName), 
                Util.GetString(this.Memo)
            });

            foreach (GoodsRemoteRedeployEntry item in this.TheGoodsEntryList)
            {
                // ParentID is the header's integer ID, the same key Load uses to query the entries
                // back.
                item.ParentID = this.ID;
                item.Save(DataContion);
            }
        }
        public void Update(IRelationHelper DataContion)
        {
            // _GUID is not among the update columns, so it keeps the value written by Insert.
            DataContion.ExecuteUpdateSQL(this.GetType().Name,
            new string[] 
            {
                "_LastTicks", "WorkId", "MarkWorkId", "_CreatTime", "OptPerson", "_Stat", "IsRequest", "OtherMoney", 
                "_OriginalityWarehouse",  "OriginalityWarehouseName", "_TargetWarehouse",  "TargetWarehouseName",
                "_OriginalityEnterpriseID", "OriginalityEnterpriseName", "_TargetEnterpriseID", 
                "TargetEnterpriseName", "_MakeScriptEnterpriseID",  "MakeScriptEnterpriseName", 
                "Memo" 
            },
            new object[] 
            {   this._LastTicks, Util.GetString(this.WorkId), Util.GetString(this.MarkWorkId), DataContion.GetSQLDateTime(this._CreatTime), 
                Util.GetString(this.OptPerson), this._Stat, this.IsRequest, this.OtherMoney,
                Util.GetString(this._OriginalityWarehouse), Util.GetString(this.OriginalityWarehouseName), Util.GetString(this._TargetWarehouse),  Util.GetString(this.TargetWarehouseName), 
                Util.GetString(this._OriginalityEnterpriseID), Util.GetString(this.OriginalityEnterpriseName), Util.GetString(this._TargetEnterpriseID), 
                 Util.GetString(this.TargetEnterpriseName), Util.GetString(this._MakeScriptEnterpriseID), Util.GetString(this.MakeScriptEnterpriseName), 
                Util.GetString(this.Memo)
            }, new string[] { "id" }, new object[] { this.ID });

            // Each entry is re-parented and saved on every update; entries removed from the list
            // are deleted first.
            Util.DeleteRemoved<GoodsRemoteRedeployEntry>(DataContion, "ParentID", this.ID, this.TheGoodsEntryList);
            foreach (GoodsRemoteRedeployEntry item in this.TheGoodsEntryList)
            {
                item.ParentID = this.ID;
                item.Save(DataContion);
            }
        }
        public void Delete(IRelationHelper DataContion)
        {
            // Entries are deleted, each through its own Delete, before the header row.
            foreach (GoodsRemoteRedeployEntry item in this.TheGoodsEntryList)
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
            this.WorkId = Util.GetString(row["WorkId"]);
            this.MarkWorkId = Util.GetString(row["MarkWorkId"]);
            // The creation time is read back through Util.GetDateTime after being written with the
            // helper's GetSQLDateTime.
            this._CreatTime = Util.GetDateTime(row["_CreatTime"]);
            this.OptPerson = Util.GetString(row["OptPerson"]);
            // The raw int is kept; Stat converts it on read.
            this._Stat = Util.GetInt(row["_Stat"]);
            this.IsRequest = Util.GetBoolean(row["IsRequest"]);
            this.OtherMoney = Util.GetDecimal(row["OtherMoney"]);
            this._OriginalityWarehouse = Util.GetString(row["_OriginalityWarehouse"]);
            this.OriginalityWarehouseName = Util.GetString(row["OriginalityWarehouseName"]);
            this._TargetWarehouse = Util.GetString(row["_TargetWarehouse"]);
            this.TargetWarehouseName = Util.GetString(row["TargetWarehouseName"]);
            this._OriginalityEnterpriseID = Util.GetString(row["_OriginalityEnterpriseID"]);
            this.OriginalityEnterpriseName = Util.GetString(row["OriginalityEnterpriseName"]);
            this._TargetEnterpriseID = Util.GetString(row["_TargetEnterpriseID"]);
            this.TargetEnterpriseName = Util.GetString(row["TargetEnterpriseName"]);
            this._MakeScriptEnterpriseID = Util.GetString(row["_MakeScriptEnterpriseID"]);
            this.MakeScriptEnterpriseName = Util.GetString(row["MakeScriptEnterpriseName"]);
            this.Memo = Util.GetString(row["Memo"]);

            // Entries are queried through the shared DatabaseManager container, not the
            // DataContion passed in. They are keyed by the id read at the start of Load, so that
            // assignment must come first.
            this.TheGoodsEntryList = DatabaseManager.dbManager.GetDbcontainer.QueryList<GoodsRemoteRedeployEntry>("ParentID", this.ID);
        }
    }

}

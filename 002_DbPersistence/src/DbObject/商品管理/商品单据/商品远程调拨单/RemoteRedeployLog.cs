/*
 * Records one step of a remote goods transfer and maps it to a table named after the class. The
 * record covers who acted, at which warehouse, between which enterprises, in which state, and the
 * goods lines involved. Each goods line is tied to its log by the log's GUID, stored in the line's
 * OwnParentLog, not by the numeric id. Insert and Update write the log row and then save each
 * line, and Delete removes the row and then the lines in the list. Load reads the row and then
 * fetches the lines by that GUID.
 */
using System;

namespace DbPersistence.DbObject.商品管理.商品单据.商品远程调拨单
{
    /// <summary>
    /// 远程调拨的日志记录
    /// 发货方在进行发货的时候写日志，收货方再收货后生成日志
    /// </summary>
    public class RemoteRedeployLog : IReplication,IRelationDataBase
    {
        #region IReplication Members
        /// <summary>
        /// A new GUID is generated for each instance and written only by Insert. Load overwrites it
        /// from the stored row, which keeps the link to the saved goods lines.
        /// </summary>
        private string _GUID = System.Guid.NewGuid().ToString();
        public string GUID
        {
            get { return this._GUID; }
            set { this._GUID = value; }
        }
        /// <summary>
        /// Set to the current local time's ticks when the instance is created; Load replaces it
        /// with the stored value.
        /// </summary>
        private Int64 _LastTicks = DateTime.Now.Ticks;
        public Int64 LastTicks
        {
            get { return _LastTicks; }
            set { _LastTicks = value; }
        }
        /// <summary>
        /// Also generated fresh for each instance; unlike _GUID, it is rewritten by Update.
        /// </summary>
        private string _WorkGUID = System.Guid.NewGuid().ToString();
        #endregion
        #region 指令单份号
        private string _WorkId;
        public string WorkId
        {
            get { return _WorkId; }
            set { _WorkId = value; }
        }
        public string WorkGUID
        {
            get { return _WorkGUID; }
            set { _WorkGUID = value; }
        }
        #endregion
        private DateTime _CreatTime;
        public DateTime CreatTime
        {
            get { return _CreatTime; }
            set { _CreatTime = value; }
        }
        private string _EventInfo;
        public string EventInfo
        {
            get { return _EventInfo; }
            set { _EventInfo = value; }
        }
        private string _OptName;
        public string OptName
        {
            get { return _OptName; }
            set { _OptName = value; }
        }

        /// <summary>
        /// The ID fields default to empty strings, while the matching name fields start as null;
        /// all of them pass through Util.GetString before being written.
        /// </summary>
        private string _OptWarehouseID = string.Empty;
        public string OptWarehouseID
        {
            get { return _OptWarehouseID; }
            set { _OptWarehouseID = value; }
        }
        private string _OptWarehouseName;
        public string OptWarehouseName
        {
            get { return _OptWarehouseName; }
            set { _OptWarehouseName = value; }
        }
        private string _OriginalityEnterpriseID = string.Empty;
        public string OriginalityEnterpriseID
        {
            get { return _OriginalityEnterpriseID; }
            set { _OriginalityEnterpriseID = value; }
        }
        private string _OriginalityEnterpriseName;//原始单位

        public string OriginalityEnterpriseName
        {
            get { return _OriginalityEnterpriseName; }
            set { _OriginalityEnterpriseName = value; }
        }
        private string _TargetEnterpriseID = string.Empty;
        public string TargetEnterpriseID
        {
            get { return _TargetEnterpriseID; }
            set { _TargetEnterpriseID = value; }
        }
        private string _TargetEnterpriseName;//目标单位

        public string TargetEnterpriseName
        {
            get { return _TargetEnterpriseName; }
            set { _TargetEnterpriseName = value; }
        }
        private string _MakeEnterpriseID = string.Empty;
        public string MakeEnterpriseID
        {
            get { return _MakeEnterpriseID; }
            set { _MakeEnterpriseID = value; }
        }
        private string _MakeEnterpriseName;//操作单位
        public string MakeEnterpriseName
        {
            get { return _MakeEnterpriseName; }
            set { _MakeEnterpriseName = value; }
        }

        /// <summary>
        /// Stored as its integer value in the LogCurStat column and cast back in Load, so the
        /// enum's numeric values must stay stable for existing rows.
        /// </summary>
        private ERedeployMovingStat _LogCurStat;

        public ERedeployMovingStat LogCurStat
        {
            get { return _LogCurStat; }
            set { _LogCurStat = value; }
        }
        /// <summary>
        /// May be null, in which case Insert, Update and Delete skip the goods lines entirely.
        /// </summary>
        private System.Collections.Generic.List<GoodsRemoteRedeployInfo> _GoodsInfoList;

        public System.Collections.Generic.List<GoodsRemoteRedeployInfo> GoodsInfoList
        {
            get { return _GoodsInfoList; }
            set { _GoodsInfoList = value; }
        }

        #region IReplication Members

        /// <summary>
        /// Returns null for a missing destination. Otherwise it saves this same instance there and
        /// returns it, with no lookup for an existing copy.
        /// </summary>
        public DbPersistence.DbObject.IReplication Replication(DbPersistence.IObjectDatabase destination)
        {
            if (destination == null)
                return null;

            destination.Save(this);

            return this;
        }

        #endregion
        #region IRelationDataBase Members
        /// <summary>
        /// Numeric key: 0 until Insert stores ExecuteInsertSQL's result or Load reads the id
        /// column; ID &lt;= 0 means unsaved.
        /// </summary>
        private int _id = 0;
        public int ID
        {
            get { return _id; }
        }
        public bool IsNew
        {
            get { return ID <= 0; }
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
        public void Insert(IRelationHelper DataContion)
        {
            // Column names mix underscored and plain forms, such as _GUID next to WorkId. Update
            // and Load use the same spellings, and names and values are matched by position.
            this._id = DataContion.ExecuteInsertSQL(this.GetType().Name
                , new string[]{
                        "_GUID", "_LastTicks", "WorkId"
                        , "_WorkGUID", "CreatTime", "EventInfo"
                        , "OptName", "OptWarehouseID", "OptWarehouseName"
                        , "_OriginalityEnterpriseID", "OriginalityEnterpriseName", "_TargetEnterpriseID"
                        , "TargetEnterpriseName", "_MakeEnterpriseID", "MakeEnterpriseName"
                        , "LogCurStat"
                }, new object[]{
                        Util.GetString(this._GUID), this._LastTicks, Util.GetString(this.WorkId)
                        ,Util.GetString(this._WorkGUID), DataContion.GetSQLDateTime(this.CreatTime), Util.GetString(this.EventInfo)
                        ,Util.GetString(this.OptName), Util.GetString(this.OptWarehouseID), Util.GetString(this.OptWarehouseName)
                        ,Util.GetString(this._OriginalityEnterpriseID), Util.GetString(this.OriginalityEnterpriseName), Util.GetString(this._TargetEnterpriseID)
                        ,Util.GetString(this.TargetEnterpriseName), Util.GetString(this._MakeEnterpriseID), Util.GetString(this.MakeEnterpriseName)
                        ,(int)this.LogCurStat
                }
                );
            // Each line is stamped with this log's GUID before its own Save, which inserts or
            // updates it; Load later queries on this stamp.
            if (this.GoodsInfoList != null)
            {
                foreach (GoodsRemoteRedeployInfo g in this.GoodsInfoList)
                {
                    g.OwnParentLog = this.GUID;

                    g.Save(DataContion);
                }
            }
        }
        public void Update(IRelationHelper DataContion)
        {
            // Same columns as Insert minus _GUID, so the GUID that ties the lines to this log
            // never changes once inserted.
            DataContion.ExecuteUpdateSQL(this.GetType().Name
                , new string[]{
                        "_LastTicks", "WorkId"
                        , "_WorkGUID", "CreatTime", "EventInfo"
                        , "OptName", "OptWarehouseID", "OptWarehouseName"
                        , "_OriginalityEnterpriseID", "OriginalityEnterpriseName", "_TargetEnterpriseID"
                        , "TargetEnterpriseName", "_MakeEnterpriseID", "MakeEnterpriseName"
                        , "LogCurStat"
                }
                , new object[]{
                        this._LastTicks, Util.GetString(this.WorkId)
                        ,Util.GetString(this._WorkGUID), DataContion.GetSQLDateTime(this.CreatTime), Util.GetString(this.EventInfo)
                        ,Util.GetString(this.OptName), Util.GetString(this.OptWarehouseID), Util.GetString(this.OptWarehouseName)
                        ,Util.GetString(this._OriginalityEnterpriseID), Util.GetString(this.OriginalityEnterpriseName), Util.GetString(this._TargetEnterpriseID)
                        ,Util.GetString(this.TargetEnterpriseName), Util.GetString(this._MakeEnterpriseID), Util.GetString(this.MakeEnterpriseName)
                        ,(int)this.LogCurStat
                }
                , new string[]{
                        "id"
                }, new object[]{
                        this.ID
                }
            );
            // Lines are saved again on every update. Save inserts lines that are new and updates
            // the rest, and each one is restamped with the parent GUID; stored lines no longer in
            // the list are deleted.
            if (this.GoodsInfoList != null)
            {
                Util.DeleteRemoved<GoodsRemoteRedeployInfo>(DataContion, "OwnParentLog", this.GUID, this.GoodsInfoList);
                foreach (GoodsRemoteRedeployInfo g in this.GoodsInfoList)
                {
                    g.OwnParentLog = this.GUID;
                    g.Save(DataContion);
                }
            }
        }
        public void Delete(IRelationHelper DataContion)
        {
            // The log row goes first, then every line currently in GoodsInfoList; stored lines
            // that are not in the list are not deleted here.
            DataContion.ExecuteDeleteSQL(this.GetType().Name
                    , new string[] { "id" }
                    , new object[] { this.ID }
            );
            if (this.GoodsInfoList != null)
            {
                foreach (GoodsRemoteRedeployInfo g in this.GoodsInfoList)
                {
                    g.Delete(DataContion);
                }
            }
        }
        public void Load(System.Data.DataRow row, IRelationHelper DataContion)
        {
            if (row == null)
                return;

            this._id = Util.GetInt(row["id"]);
            // The GUID must be read before the goods query at the end, which looks up lines whose
            // OwnParentLog equals it.
            this._GUID = Util.GetString(row["_GUID"]);
            this._LastTicks = Util.GetLong(row["_LastTicks"]);
            this.WorkId = Util.GetString(row["WorkId"]);
            this._WorkGUID = Util.GetString(row["_WorkGUID"]);
            this.CreatTime = Util.GetDateTime(row["CreatTime"]);
            this.EventInfo = Util.GetString(row["EventInfo"]);
            this.OptName = Util.GetString(row["OptName"]);
            this.OptWarehouseID = Util.GetString(row["OptWarehouseID"]);
            this.OptWarehouseName = Util.GetString(row["OptWarehouseName"]);
            this._OriginalityEnterpriseID = Util.GetString(row["_OriginalityEnterpriseID"]);
            this.OriginalityEnterpriseName = Util.GetString(row["OriginalityEnterpriseName"]);
            this._TargetEnterpriseID = Util.GetString(row["_TargetEnterpriseID"]);
            this.TargetEnterpriseName = Util.GetString(row["TargetEnterpriseName"]);
            this._MakeEnterpriseID = Util.GetString(row["_MakeEnterpriseID"]);
            this.MakeEnterpriseName = Util.GetString(row["MakeEnterpriseName"]);
            // An integer with no matching member still casts, giving an unnamed
            // ERedeployMovingStat value.
            this.LogCurStat = (ERedeployMovingStat)Util.GetInt(row["LogCurStat"]);
            // The lines come from the global container, not from DataContion, queried by
            // OwnParentLog equal to this log's GUID.
            this.GoodsInfoList = DatabaseManager.dbManager.GetDbcontainer.QueryList<GoodsRemoteRedeployInfo>("OwnParentLog", this.GUID);
        }
        #endregion
    }
}

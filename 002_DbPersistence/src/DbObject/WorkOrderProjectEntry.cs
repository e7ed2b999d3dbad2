/*
 * Records one project line of a work order, with price, quantity, discount, preferential amount,
 * executor names and an audit flag. Persistence goes to a table named after the class, keyed by an
 * auto id. The owning beauty project and report item are stored as row ids and turned back into
 * objects through the global DatabaseManager container: the project on Load, the report item
 * lazily on first read. Deduction data comes from the owning beauty project through the
 * IProjectDeduct members. Replication copies dependencies into a destination database before
 * saving the entry itself.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DbPersistence.DbObject.提成管理;
namespace DbPersistence.DbObject
{
    /// <summary>
    /// 工单项目表;
    /// </summary>
    public class WorkOrderProjectEntry : IProjectDeduct
    {
        private string _GUID = Guid.NewGuid().ToString();
        private string _OldWorkId;
        /// <summary>
        /// 美容师自身所属的工单GUID
        /// </summary>
        public string OwnWorkId { get => _OldWorkId; set => _OldWorkId = value; }

        /// <summary>
        /// 全球唯一标识符
        /// </summary>
        public string GUID
        {
            get { return _GUID; }
            set { _GUID = value; }
        }
        /// <summary>
        /// 等是归属的工单
        /// </summary>
        private BeautyProject _OwnBeautyProject;

        public BeautyProject OwnBeautyProject
        {
            get { return _OwnBeautyProject; }
            set { _OwnBeautyProject = value; }
        }
        /// <summary>
        /// 项目的ID
        /// </summary>
        private int _ReportItemID = 0;

        /// <summary>
        /// 报表项目
        /// </summary>
        private DbPersistence.DbObject.报表.ReportItem _ReportItem;
        /// <summary>
        /// 报表项目
        /// </summary>
        public DbPersistence.DbObject.报表.ReportItem TheReportItem
        {
            get
            {
                // Lazy load: when no object is cached but an id is known, the first access queries
                // the item by id from the shared DatabaseManager container and caches it. With id
                // 0 the property stays null.
                if (_ReportItem == null && _ReportItemID >0)
                    _ReportItem = DatabaseManager.dbManager.GetDbcontainer.Query<DbPersistence.DbObject.报表.ReportItem>
                    ("id", _ReportItemID);
                return _ReportItem;
            }
            // Keeps _ReportItemID in step with the object, and sets it to 0 for null, since Insert
            // and Update write only the id.
            set { _ReportItem = value;
            if (value != null)
                _ReportItemID = value.ID;
            else
                _ReportItemID = 0;
            }
        }
        /// <summary>
        /// 项目名称
        /// </summary>
        private string _Name;

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        /// <summary>
        /// 项目当时单价
        /// </summary>
        private decimal _Price;

        public decimal Price
        {
            get { return _Price; }
            set { _Price = value; }
        }
        /// <summary>
        /// 项目数量
        /// </summary>
        private float _Number;

        public float Number
        {
            get { return _Number; }
            set { _Number = value; }
        }
        /// <summary>
        /// 折扣
        /// </summary>
        private float _Rate;

        public float Rate
        {
            get { return _Rate; }
            set { _Rate = value; }
        }
        /// <summary>
        /// 优惠
        /// </summary>
        private decimal _Preference;

        public decimal Preference
        {
            get { return _Preference; }
            set { _Preference = value; }
        }
        /// <summary>
        /// 执行人姓名集合,不需要直接访问他;
        /// </summary>
        private string _DeductEmpNameList;

        public string DeductEmpNameList
        {
            get { return _DeductEmpNameList; }
            set { _DeductEmpNameList = value; }
        }

        /// <summary>
        /// 审查通过
        /// </summary>
        private bool _IsAuditOk = false;

        public bool IsAuditOk
        {
            get { return _IsAuditOk; }
            set { _IsAuditOk = value; }
        }
        #region  IProjectDeduct 接口可扩展
        //内部项目提成信息
        private List<ProjectDeductEntry> _DeductEntryList = new List<ProjectDeductEntry>();

        public List<ProjectDeductEntry> DeductEntryList
        {
            get { return _DeductEntryList; }
            set { _DeductEntryList = value; }
        }

        public List<DeductEntry> DeductList
        {
            get
            {
                // The entry stores no deductions of its own. They come from the owning beauty
                // project, and the property is null when there is none.
                if (OwnBeautyProject != null)
                    return OwnBeautyProject.DeductList;
                else return null;
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public IArticleOfConsumption OwnProject
        {
            get { return OwnBeautyProject; }
        }

        public bool IsGoodsDeduct
        {
            // This entry counts as a project deduction, not a goods deduction.
            get { return false; }
        }
#endregion

        #region IReplication Members
        //不采用复制机制
        internal WorkOrderProjectEntry Replication(IObjectDatabase destination)
        {
            // With no destination the entry itself is returned. Otherwise, if the destination
            // already holds an entry with the same GUID, that one is returned and nothing is
            // saved.
            if (destination == null) return this;
            WorkOrderProjectEntry theReplication = destination.Query<WorkOrderProjectEntry>("_GUID", Util.GetString(this.GUID));
            if (theReplication == null)
            {
                // An entry whose GUID was cleared gets a new one before saving, so later lookups
                // by _GUID can find the copy.
                if (string.IsNullOrEmpty(this._GUID))
                    this._GUID = Guid.NewGuid().ToString();
                //处理这个物件所依赖的物件
                if (this.OwnBeautyProject != null)
                    this.OwnBeautyProject = this.OwnBeautyProject.Replication(destination) as BeautyProject;
                // Reading TheReportItem here may trigger the lazy load from the shared container.
                // Dependencies are copied first so that Insert writes their destination IDs.
                if (this.TheReportItem != null)
                    this.TheReportItem = this.TheReportItem.Replication(destination) as DbPersistence.DbObject.报表.ReportItem;

                //将当前对象保存到目标数据库
                destination.Save(this);
                theReplication = this;
            }
            return theReplication;
        }
        #endregion
        #region IRelationDataBase 成员

        int _id = 0;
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
        /// 如果有内部数据关系必须先进行数据存储;
        /// </summary>
        /// <param name="DataContion"></param>
        public void Insert(IRelationHelper DataContion)
        {
            // Without an owning work id nothing is written and _id stays 0. The entry remains
            // IsNew, so a later Save tries Insert again.
            if (string.IsNullOrEmpty(OwnWorkId))
                return;
            _id = DataContion.ExecuteInsertSQL(this.GetType().Name, new string[] { "OwnWorkId","_GUID", "_OwnBeautyProject", "_ReportItem",
                "_Name", "_Price", "_Number", "_Rate", "_Preference", "_DeductEmpNameList", "_IsAuditOk" },
                new object[] {Util.GetString(OwnWorkId), Util.GetString(_GUID),
                 _OwnBeautyProject == null?0:_OwnBeautyProject.ID,_ReportItemID,Util.GetString(_Name),_Price,_Number,
                _Rate,_Preference,Util.GetString(_DeductEmpNameList),_IsAuditOk });
        }

        public void Update(IRelationHelper DataContion)
        {
            // As in the other persisted classes, the GUID column is left out, so an entry keeps
            // the GUID it was inserted with.
            DataContion.ExecuteUpdateSQL(this.GetType().Name, new string[] {  "OwnWorkId","_OwnBeautyProject", "_ReportItem",
                "_Name", "_Price", "_Number", "_Rate", "_Preference", "_DeductEmpNameList", "_IsAuditOk" },
                new object[] { Util.GetString(OwnWorkId),_OwnBeautyProject == null?0:_OwnBeautyProject.ID,
                 _ReportItemID,Util.GetString(_Name),_Price,_Number,_Rate,_Preference,Util.GetString(_DeductEmpNameList),
                _IsAuditOk },
                new string[] { "id" }, new object[] { ID });
        }

        public void Delete(IRelationHelper DataContion)
        {
            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" }, new object[] { ID });
        }

        public void Load(System.Data.DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;
            _id = Util.GetInt(row["id"]);
            OwnWorkId=Util.GetString(row["OwnWorkId"]);
            _GUID = Util.GetString(row["_GUID"]);
            // The beauty project is resolved at once by id from the shared container, whereas the
            // report item below is only remembered by id.
            _OwnBeautyProject =DatabaseManager.dbManager.GetDbcontainer.Query<BeautyProject>("id",Util.GetInt(row["_OwnBeautyProject"]));
            _ReportItemID =Util.GetInt(row["_ReportItem"]);
            // Clearing the cached item makes the next TheReportItem read query for the id just
            // loaded instead of returning an earlier object.
            _ReportItem = null;
            _Name =Util.GetString(row["_Name"]);
            _Price = Util.GetDecimal(row["_Price"]);
            // Number and Rate are held as float and Price and Preference as decimal, each read
            // through the matching Util getter.
            _Number = Util.GetFloat(row["_Number"]);
            _Rate =Util.GetFloat(row["_Rate"]);
            _Preference =Util.GetDecimal(row["_Preference"]);
            _DeductEmpNameList =Util.GetString(row["_DeductEmpNameList"]);
            _IsAuditOk = Util.GetBoolean(row["_IsAuditOk"]);
        }
        #endregion
    }
}

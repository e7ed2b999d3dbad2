/*
 * Links a customer name to a work order and stores the pair as one row keyed by id, with the order
 * kept only as its integer id. Load reads that id into a private field and leaves TheTalkWorkOrder
 * null. A loaded link that is saved again therefore writes the same order id back, unless a
 * WorkOrder is assigned first.
 */
using System.Text;
using System.Data;
using System.Data.SqlClient;


namespace DbPersistence.DbObject.工单
{
    /// <summary>
    /// 与客户归属工单的过渡类
    /// </summary>
    public class TalkWorkOrder
    {
        #region 属性列表 ...
        /// <summary>
        /// 客户的名称
        /// </summary>
        public string CustomerName
        {
            get { return _CustomerName; }
            set { _CustomerName = value; }
        }
        private string _CustomerName;

        /// <summary>
        /// 工单
        /// </summary>
        public WorkOrder TheTalkWorkOrder
        {
            get { return _TheTalkWorkOrder; }
            set { _TheTalkWorkOrder = value; }
        }
        private WorkOrder _TheTalkWorkOrder = null;
        #endregion

        #region IRelationDataBase ...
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
            // ID comes only from Insert or Load; 0 means there is no row yet, so Save inserts.
            get { return ID <= 0; }
        }

        /// <summary>
        /// 保存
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
            // Writes TheTalkWorkOrder.ID, or the stored order id while the order is not loaded.
            _id = DataContion.ExecuteInsertSQL(this.GetType().Name,
                                               new string[]{
                                    "CustomerName",
                                    "TheTalkWorkOrder"
                                },
                                                new object[] {
                                   Util.GetString(CustomerName),
                                   _TheTalkWorkOrder == null ? _TheTalkWorkOrderID : _TheTalkWorkOrder.ID
                                }
                                        );
        }
        public void Update(IRelationHelper DataContion)
        {
            // Example: a row loaded with TheTalkWorkOrder 42 and no order assigned is updated with
            // 42 again. After an order whose ID is 57 is assigned, 57 is written, while
            // _TheTalkWorkOrderID still holds 42.
            DataContion.ExecuteUpdateSQL(this.GetType().Name, 
            new string[]{
                                    "CustomerName",
                                    "TheTalkWorkOrder"
                                 },
             new object[]{
                                   Util.GetString(CustomerName),
                                   _TheTalkWorkOrder == null ? _TheTalkWorkOrderID : _TheTalkWorkOrder.ID
             },
             new string[]{"id"},
             new object[]{ID });

        }
        public void Delete(IRelationHelper DataContion)
        {
            // Only the link row is removed; the work order it names is left alone.
            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" }, new object[] { ID });
        }
        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;

            this._id = Util.GetInt(row["id"]);
            CustomerName = Util.GetString(row["CustomerName"]);
            _TheTalkWorkOrderID = Util.GetInt(row["TheTalkWorkOrder"]);
        }
        #endregion

        /// <summary>
        /// Order id as read by Load, and written by Insert and Update while TheTalkWorkOrder is null;
        /// defaults to 0 for a new link.
        /// </summary>
        private int _TheTalkWorkOrderID = 0;

    }
}

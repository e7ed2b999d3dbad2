using DbPersistence;

namespace DbPersistence.DbObject
{
    /// <summary>
    /// 表示一个数据库对象的状态
    /// </summary>
    public enum EDocumentStat
    {
        /// <summary>
        /// 表示已经结算的数据库对象
        /// </summary>
        已结算,
        /// <summary>
        /// 表示已经挂单的数据库对象
        /// </summary>
        已挂单,
        /// <summary>
        /// 表示已经作废的数据库对象
        /// </summary>
        已作废,
        /// <summary>
        /// 表示现在开单的数据库对象
        /// </summary>
        新开单,
        /// <summary>
        /// 表示已经挂账的数据库对象
        /// </summary>
        已挂帐,
        /// <summary>
        /// 表示等待确认发货的数据库对象
        /// </summary>
        等待确认发货,
        /// <summary>
        /// 表示等待确认收货的数据库对象
        /// </summary>
        等待确认收货,
        /// <summary>
        /// 表示已经申请作废的数据库对象
        /// </summary>
        单据作废申请,
        /// <summary>
        /// Values are stored as their int position, so new members must go at the end to keep old
        /// records valid.
        /// </summary>
        收货店作废成功,
        等待出库审核,
        流转中,
        已删除
    }
}

namespace DbPersistence.DbObject
{
    /// <summary>
    /// 表示一个数据库对象的状态
    /// </summary>
    public enum EConstructionStat
    {
        /// <summary>
        /// 指示数据库中的对象等待施工状态
        /// </summary>
        等待施工,
        ///<summary>
        /// 指示数据库中的对象施工完成状态
        /// </summary>
        施工完成,
        ///<summary>
        /// 指示数据库中的对象施工质检状态
        /// </summary>
        施工质检,
        ///<summary>
        /// 指示数据库中的对象财务结算状态
        /// </summary>
        财务结算
    }
}

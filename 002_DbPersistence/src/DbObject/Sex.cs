namespace DbPersistence.DbObject
{
    /// <summary>
    /// Values are fixed explicitly so stored numbers stay stable.
    /// </summary>
    public enum Sex
    {
        ///<summary>
        /// 属性 = 值 ,属性性别中文注释===0
        /// </summary>
        男 = 0,
        ///<summary>
        /// 属性 = 值 ,属性性别中文注释===1
        /// </summary>
        女 = 1
    }
}

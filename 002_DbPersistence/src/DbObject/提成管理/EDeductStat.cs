/*
 * Commission record states: editable, settled, or held.
 */
namespace DbPersistence.DbObject.提成管理
{
    public enum EDeductStat
    {
        可编辑,
        已结算,
        已挂单
    }
}

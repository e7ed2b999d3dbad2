/*
 * Commission calculation: fixed amount, percentage of price, or percentage of profit.
 */
namespace DbPersistence.DbObject.提成管理
{
    public enum EDeductType
    {
        固定提成额,
        按售价百分比,
        按利润百分比
    }
}

/*
 * Reminder comparisons: in advance of, below, or above a threshold.
 */
namespace DbPersistence.DbObject.客户管理.提醒
{
    public enum EExpressions
    {
        提前,
        低于,
        高于
    }
}

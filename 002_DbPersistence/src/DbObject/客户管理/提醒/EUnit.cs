/*
 * Reminder units: days, yuan, or item count.
 */
namespace DbPersistence.DbObject.客户管理.提醒
{
    public enum EUnit
    {
        天,
        元,
        个
    }
}

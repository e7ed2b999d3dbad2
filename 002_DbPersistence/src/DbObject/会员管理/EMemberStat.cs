/*
 * Member card status: active (0) or deactivated (1).
 */
namespace DbPersistence.DbObject.会员管理
{
    public enum EMemberStat
    {
        有效会员卡,
        停用会员卡
    }
}

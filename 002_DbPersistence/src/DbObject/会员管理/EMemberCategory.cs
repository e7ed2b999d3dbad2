/*
 * Member kinds: stored-value card members or members without stored value.
 */
namespace DbPersistence.DbObject.会员管理
{
    public enum EMemberCategory
    {
        储值卡会员,
        非储值卡会员
    }
}

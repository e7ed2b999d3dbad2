/*
 * Finance account state: normal (0) or deactivated (1).
 */
namespace DbPersistence.DbObject.财务管理
{
    public enum EAccountStat
    {
        正常帐户,
        停用帐户
    }
}

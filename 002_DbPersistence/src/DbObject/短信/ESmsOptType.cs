/*
 * SMS account operations: create, cancel, update, top up, change password.
 */
namespace DbPersistence.DbObject.短信
{
    public enum ESmsOptType
    {
        帐户创建,
        帐户注销,
        帐户更新,
        帐户充值,
        帐户改密
    }
}

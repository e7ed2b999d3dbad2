/*
 * Finance account kind: cash account (0) or bank account (1).
 */
namespace DbPersistence.DbObject.财务管理
{
    public enum EAccountType
    {
        现金帐户,
        银行帐户
    }
}

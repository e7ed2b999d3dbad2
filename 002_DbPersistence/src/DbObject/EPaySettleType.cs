/*
 * Settlement methods: cash, bank, member card or on account.
 */
namespace DbPersistence.DbObject
{
    public enum EPaySettleType
    {
        现金结算,
        银行结算,
        会员结算,
        挂帐结算
    }
}

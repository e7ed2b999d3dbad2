/*
 * Lists the kinds of business documents used to classify statement entries. They cover work
 * orders, purchases and returns, receipts and payments, account and member-card changes, staff
 * loans and pay, SMS top-ups, and goods stocktaking, transfers and sales. Members take the default
 * values 0, 1, 2 and so on.
 */
namespace DbPersistence.DbObject
{
    /// <summary>
    /// 表示继承IDocument接口的数据库对象的类型，用于对帐单的业务分类
    /// </summary>
    public enum EDocumentType
    {
        业务工单,
        /// <summary>
        /// 采购
        /// </summary>
        商品采购单,
        /// <summary>
        /// 退货
        /// </summary>
        商品采购退货单,
        收款结算单,
        付款支付单,
        帐户新建,
        帐户停用,
        帐户转帐,
        帐户冲正,
        会员办理,
        会员续费,
        会员换卡,
        会员卡停用,
        会员卡过期停用,
        会员卡删除,
        费用支付单,
        员工借款单,
        员工还款单,
        短信帐户注册,
        短信充值,
        员工工资发放,
        /// <summary>
        /// 盘点
        /// </summary>
        商品期初盘点,
        商品内部领用,
        商品盘点盈亏, 
        商品调拔,
        商品销售,
        商品远程调拨,
        商品销售退货单,
        会员积分服务兑换单,
        会员积分商品兑换单,
        会员续费作废,
        会员金额赠送,
        会员金额赠送退回
    }
}

/*
 * States of a remote goods transfer: opened, ship and receive decisions, and voiding.
 */
namespace DbPersistence.DbObject.商品管理.商品单据.商品远程调拨单
{
    public enum ERedeployMovingStat
    {
        开单,
        同意发货,
        拒绝发货,
        同意收货,
        拒绝收货,
        申请作废,
        收货店拒绝作废,
        发货店拒绝作废,
        发货店同意作废,
        收货店同意作废
    }
}

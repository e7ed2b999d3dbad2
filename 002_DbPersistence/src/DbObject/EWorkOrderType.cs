/*
 * Work order output kinds, including a value for no printing.
 */
namespace DbPersistence.DbObject
{
    public enum EWorkOrderType
    {
         消费单,
         派工单,
         工单小票,
         不打印
    }
}

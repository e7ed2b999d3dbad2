/*
 * A customer in a parent-child hierarchy, replicable and relationally stored, with name, mobile,
 * parent customer, a settable parent level ID, receivable and payable money, and accounts.
 */
namespace DbPersistence.DbObject
{
    public interface ICustomer : IParentChild, IReplication, IRelationDataBase
    {
        string CustomerName { get; }
        string Mobile { get; }
        ICustomer OwnParentCustomer { get; }
        string ParentLeveID { get; set; }
        decimal ReceivableMoney { get; set; }
        decimal PayableMoney { get; set; }
        decimal Accounts { get; }
        
    }
}

/*
 * A replicable, relationally stored finance account exposing type, GUID, name and money.
 */
namespace DbPersistence.DbObject.财务管理
{
    public interface IAccount : IReplication, IRelationDataBase
    {
        EAccountType AccountType { get; }
        string GUID { get; }
        string Name { get; }

        decimal Money { get; }
    }
}

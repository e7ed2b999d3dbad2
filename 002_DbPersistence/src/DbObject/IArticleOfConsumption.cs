/*
 * A consumable item, replicable and relationally stored, exposing GUID and Name.
 */
namespace DbPersistence.DbObject
{
    public interface IArticleOfConsumption:IReplication, IRelationDataBase
    {
        string GUID { get; }
        string Name { get; }
        
    }
}

namespace DbPersistence.DbObject
{
    /// <summary>
    /// Copies an object and what it references into another database.
    /// </summary>
    public interface IReplication : IRelationDataBase
    {
        IReplication Replication(IObjectDatabase destination);
    }
}

namespace DbPersistence.DbObject
{
    /// <summary>
    /// A node in a parent and child tree of records.
    /// </summary>
    public interface IParentChild : IReplication, IRelationDataBase
    {
        bool IsOwner(IParentChild theParentOrChild);
        string GUID { get; set; }
        IParentChild GetIParent();
        string Name { get; }
        string OnlyID { get; set; }

        long LastTicks { get; set; }

    }
}

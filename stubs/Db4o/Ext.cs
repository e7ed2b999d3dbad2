// Stands in for db4o (Db4objects.Db4o.Ext): IDs, UUIDs, activation state and backups.
namespace Db4objects.Db4o.Ext
{
    public interface IExtObjectContainer : IObjectContainer
    {
        long GetID(object obj);
        IObjectInfo GetObjectInfo(object obj);
        object GetByID(long id);
        object GetByUUID(Db4oUUID uuid);
        void Activate(object obj, int depth);
        void Deactivate(object obj, int depth);
        void Refresh(object obj, int depth);
        void Backup(string path);
        bool IsClosed();
        bool IsActive(object obj);
        bool IsCached(long id);
        bool IsStored(object obj);
    }

    public interface IExtObjectServer : IObjectServer
    {
        void Backup(string path);
    }

    public interface IObjectInfo
    {
        Db4oUUID GetUUID();
    }

    /// <summary>A store-wide unique object identity: the object's number in its store plus the store's signature.</summary>
    public class Db4oUUID
    {
        internal readonly long LongPart;
        internal readonly byte[] Signature;

        internal Db4oUUID(long longPart, byte[] signature)
        {
            LongPart = longPart;
            Signature = signature;
        }
    }
}

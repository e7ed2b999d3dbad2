// Stands in for db4o (Db4objects.Db4o.Internal): a container (one transaction on a store) and a server that hands out containers.
using System;
using System.Collections.Generic;
using System.Linq;
using Db4objects.Db4o.Ext;
using Db4objects.Db4o.Query;

namespace Db4objects.Db4o.Internal
{
    internal sealed class Container : IExtObjectContainer
    {
        readonly Store store;
        bool closed;
        /// <summary>What this container stored (records taken at Set) and deleted since its last commit.</summary>
        internal readonly Dictionary<long, Record> Pending = new Dictionary<long, Record>();
        internal readonly HashSet<long> Deleted = new HashSet<long>();

        internal Container(Store store)
        {
            this.store = store;
            lock (store) store.Containers.Add(this);
        }

        internal Store Store { get { return store; } }

        internal void CheckOpen()
        {
            if (closed) throw new InvalidOperationException("db4o: the database is closed.");
        }

        /// <summary>Closing commits what is pending, as db4o does.</summary>
        public bool Close()
        {
            lock (store)
            {
                if (closed) return true;
                store.Commit(this);
                closed = true;
                store.Containers.Remove(this);
            }
            store.Release();
            return true;
        }

        public void Commit()
        {
            lock (store) { CheckOpen(); store.Commit(this); }
        }

        public void Rollback()
        {
            lock (store) { CheckOpen(); store.Rollback(this); }
        }

        public void Delete(object obj)
        {
            if (obj == null) return;
            lock (store) { CheckOpen(); store.Delete(this, obj); }
        }

        /// <summary>Query by example: a Type gives all its objects, null all objects, an object those of its class whose fields equal its set fields.</summary>
        public IObjectSet Get(object template)
        {
            QueryImpl q = new QueryImpl(this);
            if (template != null) q.Constrain(template);
            return q.Execute();
        }

        public void Set(object obj)
        {
            if (obj == null) return;
            lock (store) { CheckOpen(); store.Set(this, obj); }
        }

        public IQuery Query()
        {
            lock (store) { CheckOpen(); }
            return new QueryImpl(this);
        }

        public IList<T> Query<T>(Predicate<T> match)
        {
            return Query(match, null);
        }

        public IList<T> Query<T>(IComparer<T> comparer)
        {
            return Query(null, comparer);
        }

        /// <summary>Native query: every object of T (subclasses included) that match accepts, in stored order or sorted by comparer.</summary>
        public IList<T> Query<T>(Predicate<T> match, IComparer<T> comparer)
        {
            lock (store)
            {
                CheckOpen();
                IEnumerable<T> items = store.Extent(this).OfType<T>();
                if (match != null) items = items.Where(x => match(x));
                if (comparer != null) items = items.OrderBy(x => x, comparer);
                return items.ToList();
            }
        }

        public IExtObjectContainer Ext()
        {
            return this;
        }

        public long GetID(object obj)
        {
            lock (store)
            {
                CheckOpen();
                long id = store.IdOf(obj);
                return id != 0 && store.Visible(this, id) ? id : 0;
            }
        }

        public IObjectInfo GetObjectInfo(object obj)
        {
            long id = GetID(obj);
            return id == 0 ? null : new ObjectInfo(new Db4oUUID(id, store.Signature));
        }

        public object GetByID(long id)
        {
            lock (store)
            {
                CheckOpen();
                return store.Visible(this, id) ? store.Live(id) : null;
            }
        }

        /// <summary>A UUID is the object's ID in the store whose signature it carries.</summary>
        public object GetByUUID(Db4oUUID uuid)
        {
            if (uuid == null || !uuid.Signature.SequenceEqual(store.Signature)) return null;
            return GetByID(uuid.LongPart);
        }

        public void Activate(object obj, int depth)
        {
            if (obj == null) return;
            lock (store) { CheckOpen(); store.Activate(this, obj, depth, false); }
        }

        public void Deactivate(object obj, int depth)
        {
            if (obj == null) return;
            lock (store) { CheckOpen(); store.Deactivate(this, obj, depth); }
        }

        /// <summary>Reloads the fields from what is stored, dropping changes made to the object since.</summary>
        public void Refresh(object obj, int depth)
        {
            if (obj == null) return;
            lock (store) { CheckOpen(); store.Activate(this, obj, depth, true); }
        }

        /// <summary>Writes the committed state to path; a closed container still writes the state it last committed.</summary>
        public void Backup(string path)
        {
            store.Write(path);
        }

        public bool IsClosed()
        {
            return closed;
        }

        public bool IsActive(object obj)
        {
            lock (store) return store.IdOf(obj) != 0 && !store.IsInactive(obj);
        }

        public bool IsCached(long id)
        {
            lock (store) return store.IsCached(id);
        }

        public bool IsStored(object obj)
        {
            return GetID(obj) != 0;
        }
    }

    internal sealed class ObjectInfo : IObjectInfo
    {
        readonly Db4oUUID uuid;

        internal ObjectInfo(Db4oUUID uuid)
        {
            this.uuid = uuid;
        }

        public Db4oUUID GetUUID()
        {
            return uuid;
        }
    }

    /// <summary>A server on a store: its clients are containers on the same objects in this process, each with its own transaction.</summary>
    internal sealed class Server : IExtObjectServer
    {
        readonly Store store;
        readonly Dictionary<string, string> users = new Dictionary<string, string>();
        readonly List<Container> clients = new List<Container>();
        bool closed;

        internal Server(Store store)
        {
            this.store = store;
        }

        public IObjectContainer OpenClient()
        {
            lock (clients)
            {
                if (closed) throw new InvalidOperationException("db4o: the server is closed.");
                store.AddUser();
                Container c = new Container(store);
                clients.Add(c);
                return c;
            }
        }

        public void GrantAccess(string userName, string password)
        {
            lock (users) users[userName] = password;
        }

        /// <summary>Closes the clients still open (each commits, as Close does), then the store.</summary>
        public bool Close()
        {
            lock (clients)
            {
                if (closed) return true;
                closed = true;
                foreach (Container c in clients) c.Close();
                clients.Clear();
            }
            store.Release();
            return true;
        }

        public IExtObjectServer Ext()
        {
            return this;
        }

        public void Backup(string path)
        {
            store.Write(path);
        }
    }
}

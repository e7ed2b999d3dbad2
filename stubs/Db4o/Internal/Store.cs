// Stands in for db4o (Db4objects.Db4o.Internal): the store behind containers and servers. The committed objects
// of a file live in memory as records and as the objects made from them; every commit rewrites the file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace Db4objects.Db4o.Internal
{
    /// <summary>
    /// Keeps one in-memory store per full file path, shared by every container opened on it and
    /// counted through Acquire, AddUser and Release. Each stored object gets a long ID. The
    /// committed map holds the last committed record of each object, and live and ids map IDs and
    /// objects both ways by reference. A container's Pending and Deleted hold its uncommitted
    /// changes, so Visible and RecordOf show a container its own changes over the committed ones.
    /// Set and Delete walk references, Commit merges one container's changes and rewrites the file,
    /// and Rollback restores committed fields. Deactivated objects wait in inactive until
    /// activation refills them from their record.
    /// </summary>
    internal sealed class Store
    {
        const string Magic = "db4o stand-in store";
        const int Version = 1;
        static readonly Dictionary<string, Store> open = new Dictionary<string, Store>();

        internal readonly string FilePath;
        int users;
        byte[] signature;
        long nextId = 1;
        readonly Dictionary<long, Record> committed = new Dictionary<long, Record>();
        readonly Dictionary<long, object> live = new Dictionary<long, object>();
        readonly Dictionary<object, long> ids = new Dictionary<object, long>(RefEq.Instance);
        readonly HashSet<object> inactive = new HashSet<object>(RefEq.Instance);
        readonly List<Container> containers = new List<Container>();

        Store(string path)
        {
            FilePath = path;
        }

        /// <summary>The store of a file: the one already open in this process, or a new one read from the file (created when missing).</summary>
        internal static Store Acquire(string path)
        {
            string full = Path.GetFullPath(path);
            lock (open)
            {
                Store s;
                if (!open.TryGetValue(full, out s))
                {
                    s = new Store(full);
                    s.Load();
                    open[full] = s;
                }
                s.users++;
                return s;
            }
        }

        internal void AddUser()
        {
            lock (open) users++;
        }

        internal void Release()
        {
            lock (open)
            {
                if (--users == 0 && open.ContainsKey(FilePath) && open[FilePath] == this) open.Remove(FilePath);
            }
        }

        internal byte[] Signature { get { return signature; } }

        internal List<Container> Containers { get { return containers; } }

        static Configuration Config { get { return Db4oFactory.Config; } }

        void Load()
        {
            // Every record is read, instantiated without a constructor and filled as soon as the
            // file is first opened, so all stored objects stay in memory while the store is open;
            // db4o instead reads objects from its file as queries and activation ask for them.
            if (File.Exists(FilePath) && new FileInfo(FilePath).Length > 0)
            {
                foreach (Record rec in ReadFile(FilePath, out signature, out nextId))
                    committed[rec.Id] = rec;
                foreach (Record rec in committed.Values)
                {
                    Type t = Reflect.ResolveType(rec.TypeName);
                    if (t == null)
                    {
                        Config.Diagnose("Class " + rec.TypeName + " not found: its objects stay in " + FilePath + " but are not loaded.");
                        continue;
                    }
                    object obj = FormatterServices.GetUninitializedObject(t);
                    live[rec.Id] = obj;
                    ids[obj] = rec.Id;
                }
                foreach (KeyValuePair<long, object> e in live)
                    Populate(e.Value, committed[e.Key]);
            }
            else
            {
                signature = Guid.NewGuid().ToByteArray();
                Write(FilePath);
            }
        }

        internal static List<Record> ReadFile(string path, out byte[] signature, out long nextId)
        {
            using (BinaryReader r = new BinaryReader(File.OpenRead(path), Encoding.UTF8))
            {
                // Only files written by this stub pass this header check; a file written by db4o
                // itself is rejected with an IOException.
                if (r.ReadString() != Magic || r.ReadInt32() != Version)
                    throw new IOException("db4o: " + path + " is not a store file.");
                signature = r.ReadBytes(16);
                nextId = r.ReadInt64();
                int n = r.ReadInt32();
                List<Record> list = new List<Record>(n);
                for (int i = 0; i < n; i++)
                {
                    Record rec = new Record();
                    rec.Id = r.ReadInt64();
                    rec.TypeName = r.ReadString();
                    rec.Data = r.ReadBytes(r.ReadInt32());
                    list.Add(rec);
                }
                return list;
            }
        }

        /// <summary>Writes beside the file first and then puts that in its place, so a failed write leaves the old file.</summary>
        internal static void WriteFile(string path, byte[] signature, long nextId, IEnumerable<Record> records)
        {
            string temp = path + ".new";
            using (BinaryWriter w = new BinaryWriter(File.Create(temp), Encoding.UTF8))
            {
                List<Record> list = records.OrderBy(x => x.Id).ToList();
                w.Write(Magic);
                w.Write(Version);
                w.Write(signature);
                w.Write(nextId);
                w.Write(list.Count);
                foreach (Record rec in list)
                {
                    w.Write(rec.Id);
                    w.Write(rec.TypeName);
                    w.Write(rec.Data.Length);
                    w.Write(rec.Data);
                }
            }
            if (File.Exists(path)) File.Delete(path);
            File.Move(temp, path);
        }

        /// <summary>Writes the committed state, to the store's own file or to a backup.</summary>
        internal void Write(string path)
        {
            lock (this) WriteFile(path, signature, nextId, committed.Values);
        }

        internal long IdOf(object obj)
        {
            long id;
            return obj != null && ids.TryGetValue(obj, out id) ? id : 0;
        }

        internal bool Visible(Container c, long id)
        {
            return live.ContainsKey(id) && (committed.ContainsKey(id) || c.Pending.ContainsKey(id)) && !c.Deleted.Contains(id);
        }

        internal object Live(long id)
        {
            object o;
            return live.TryGetValue(id, out o) ? o : null;
        }

        internal bool IsCached(long id)
        {
            return live.ContainsKey(id);
        }

        internal bool IsInactive(object obj)
        {
            return inactive.Contains(obj);
        }

        Record RecordOf(Container c, long id)
        {
            Record rec;
            if (c != null && c.Pending.TryGetValue(id, out rec)) return rec;
            return committed.TryGetValue(id, out rec) ? rec : null;
        }

        bool PendingElsewhere(Container c, long id)
        {
            foreach (Container other in containers)
                if (other != c && other.Pending.ContainsKey(id)) return true;
            return false;
        }

        void Populate(object obj, Record rec)
        {
            new RecordReader(rec.Data, Live).ReadFields(obj);
        }

        void Forget(long id)
        {
            object obj;
            if (!live.TryGetValue(id, out obj)) return;
            live.Remove(id);
            ids.Remove(obj);
            inactive.Remove(obj);
        }

        /// <summary>The objects c sees, in the order they were first stored, activated.</summary>
        internal List<object> Extent(Container c)
        {
            List<object> result = new List<object>();
            foreach (long id in live.Keys.OrderBy(x => x))
            {
                if (!Visible(c, id)) continue;
                object obj = live[id];
                EnsureActive(c, obj);
                result.Add(obj);
            }
            return result;
        }

        internal void EnsureActive(Container c, object obj)
        {
            if (!inactive.Contains(obj)) return;
            Record rec = RecordOf(c, IdOf(obj));
            if (rec != null) Populate(obj, rec);
            inactive.Remove(obj);
        }

        /// <summary>
        /// Stores obj for c: its fields are taken now, objects it refers to that c does not hold yet are stored with it;
        /// ones already stored are rewritten too only when the class cascades on update. A deactivated object is left as stored.
        /// </summary>
        internal void Set(Container c, object obj)
        {
            if (Reflect.IsInline(obj.GetType()) || obj is Delegate)
            {
                if (Config.NotStorableThrows) throw new InvalidOperationException("db4o: a " + obj.GetType().FullName + " cannot be stored by itself.");
                return;
            }
            Queue<object> queue = new Queue<object>();
            HashSet<object> queued = new HashSet<object>(RefEq.Instance);
            queue.Enqueue(obj);
            queued.Add(obj);
            while (queue.Count > 0)
            {
                object o = queue.Dequeue();
                if (inactive.Contains(o)) continue;
                long id = EnsureId(o);
                bool cascade = Config.CascadesOnUpdate(o.GetType());
                Record rec = new Record();
                rec.Id = id;
                rec.TypeName = Reflect.Name(o.GetType());
                rec.Data = new RecordWriter(r =>
                {
                    long rid = EnsureId(r);
                    if ((cascade || !Visible(c, rid)) && queued.Add(r)) queue.Enqueue(r);
                    return rid;
                }, Config.NotStorableThrows).WriteObject(o);
                c.Pending[id] = rec;
                c.Deleted.Remove(id);
            }
        }

        long EnsureId(object o)
        {
            long id;
            if (ids.TryGetValue(o, out id)) return id;
            id = nextId++;
            ids[o] = id;
            live[id] = o;
            return id;
        }

        /// <summary>Deletes obj for c, and what it refers to when its class cascades on delete.</summary>
        internal void Delete(Container c, object obj)
        {
            Stack<object> stack = new Stack<object>();
            HashSet<object> seen = new HashSet<object>(RefEq.Instance);
            stack.Push(obj);
            seen.Add(obj);
            while (stack.Count > 0)
            {
                object o = stack.Pop();
                long id = IdOf(o);
                if (id == 0 || !Visible(c, id)) continue;
                EnsureActive(c, o);
                c.Deleted.Add(id);
                c.Pending.Remove(id);
                if (Config.CascadesOnDelete(o.GetType()))
                    foreach (object r in Reflect.MemberRefs(o))
                        if (seen.Add(r)) stack.Push(r);
            }
        }

        /// <summary>Makes c's stored and deleted objects those of everyone, and writes the file.</summary>
        internal void Commit(Container c)
        {
            if (c.Pending.Count == 0 && c.Deleted.Count == 0) return;
            foreach (KeyValuePair<long, Record> e in c.Pending)
                committed[e.Key] = e.Value;
            foreach (long id in c.Deleted)
            {
                committed.Remove(id);
                if (!PendingElsewhere(c, id)) Forget(id);
            }
            c.Pending.Clear();
            c.Deleted.Clear();
            // Each commit writes every committed record to a new file and puts it in place of the
            // old one, where db4o writes only the changed objects into its file.
            Write(FilePath);
        }

        /// <summary>Drops what c stored or deleted since its last commit; objects it changed get their committed fields back.</summary>
        internal void Rollback(Container c)
        {
            foreach (KeyValuePair<long, Record> e in c.Pending)
            {
                Record rec;
                if (committed.TryGetValue(e.Key, out rec))
                {
                    object obj = Live(e.Key);
                    if (obj != null && !PendingElsewhere(c, e.Key))
                    {
                        Populate(obj, rec);
                        inactive.Remove(obj);
                    }
                }
                else if (!PendingElsewhere(c, e.Key)) Forget(e.Key);
            }
            c.Pending.Clear();
            c.Deleted.Clear();
        }

        /// <summary>Activating fills a deactivated object's fields again from its record, and goes depth levels down its references.</summary>
        internal void Activate(Container c, object obj, int depth, bool refresh)
        {
            HashSet<object> seen = new HashSet<object>(RefEq.Instance);
            Queue<KeyValuePair<object, int>> queue = new Queue<KeyValuePair<object, int>>();
            queue.Enqueue(new KeyValuePair<object, int>(obj, depth));
            while (queue.Count > 0)
            {
                KeyValuePair<object, int> e = queue.Dequeue();
                object o = e.Key;
                long id = IdOf(o);
                if (e.Value <= 0 || id == 0 || !seen.Add(o)) continue;
                if (refresh || inactive.Contains(o))
                {
                    Record rec = RecordOf(c, id);
                    if (rec != null) Populate(o, rec);
                    inactive.Remove(o);
                }
                if (e.Value > 1)
                    foreach (object r in Reflect.MemberRefs(o))
                        queue.Enqueue(new KeyValuePair<object, int>(r, e.Value - 1));
            }
        }

        /// <summary>Deactivating sets a stored object's fields to their defaults until it is activated again, depth levels down its references.</summary>
        internal void Deactivate(Container c, object obj, int depth)
        {
            HashSet<object> seen = new HashSet<object>(RefEq.Instance);
            Queue<KeyValuePair<object, int>> queue = new Queue<KeyValuePair<object, int>>();
            queue.Enqueue(new KeyValuePair<object, int>(obj, depth));
            while (queue.Count > 0)
            {
                KeyValuePair<object, int> e = queue.Dequeue();
                object o = e.Key;
                if (e.Value <= 0 || IdOf(o) == 0 || !seen.Add(o) || inactive.Contains(o)) continue;
                if (e.Value > 1)
                    foreach (object r in Reflect.MemberRefs(o))
                        queue.Enqueue(new KeyValuePair<object, int>(r, e.Value - 1));
                foreach (var f in Reflect.Fields(o.GetType()))
                    f.SetValue(o, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                inactive.Add(o);
            }
        }
    }
}

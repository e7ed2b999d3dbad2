// Stands in for db4o (Db4objects.Db4o.Internal): query graphs (SODA), their constraints, and result sets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Db4objects.Db4o.Query;

namespace Db4objects.Db4o.Internal
{
    /// <summary>What one query holds: the constraints all results must meet, and the sort orders in the order they were given.</summary>
    internal sealed class QueryRoot
    {
        internal readonly Container Container;
        internal readonly List<Constraint> Constraints = new List<Constraint>();
        internal readonly List<KeyValuePair<string[], bool>> Orders = new List<KeyValuePair<string[], bool>>();
        readonly HashSet<string> reported = new HashSet<string>();

        internal QueryRoot(Container container)
        {
            Container = container;
        }

        static Constraint Top(Constraint c)
        {
            while (c.Join != null) c = c.Join;
            return c;
        }

        /// <summary>Joins the two constraint trees that a and b belong to, in place of both.</summary>
        internal IConstraint Combine(Constraint a, IConstraint with, bool or)
        {
            Constraint b = with as Constraint;
            if (b == null) return a;
            Constraint ta = Top(a), tb = Top(b);
            if (ta == tb) return ta;
            JoinConstraint j = new JoinConstraint(this, ta, tb, or);
            ta.Join = tb.Join = j;
            Constraints.Remove(ta);
            Constraints.Remove(tb);
            Constraints.Add(j);
            return j;
        }

        /// <summary>The values at the end of path from obj; arrays and collections on the way are looked into element by element.</summary>
        internal List<object> Resolve(object obj, string[] path)
        {
            List<object> current = new List<object> { obj };
            foreach (string name in path)
            {
                List<object> next = new List<object>();
                foreach (object o in current)
                {
                    if (o == null) continue;
                    IEnumerable items = Reflect.IsCollection(o) ? (IEnumerable)o : new[] { o };
                    foreach (object item in items)
                    {
                        if (item == null || Reflect.IsSimple(item)) continue;
                        FieldInfo f = Reflect.FindField(item.GetType(), name);
                        if (f == null)
                        {
                            string key = item.GetType().FullName + "." + name;
                            if (reported.Add(key))
                                Db4oFactory.Config.Diagnose("Query descends into field '" + name + "', which class " + item.GetType().FullName + " does not have.");
                            continue;
                        }
                        Container.Store.EnsureActive(Container, item);
                        next.Add(f.GetValue(item));
                    }
                }
                current = next;
            }
            return current;
        }

        internal IObjectSet Execute()
        {
            Store store = Container.Store;
            lock (store)
            {
                Container.CheckOpen();
                // Each query is evaluated at once over every object this container can see, as in
                // db4o's immediate mode; db4o's lazy and snapshot modes, which the configuration
                // accepts, have no effect here.
                List<object> found = store.Extent(Container).Where(o => Constraints.All(c => c.Matches(o))).ToList();
                if (Orders.Count > 0)
                {
                    List<object[]> keys = found.Select(o => Orders.Select(p => Resolve(o, p.Key).FirstOrDefault(v => !Reflect.IsCollection(v))).ToArray()).ToList();
                    List<int> index = Enumerable.Range(0, found.Count).ToList();
                    index.Sort((x, y) =>
                    {
                        for (int i = 0; i < Orders.Count; i++)
                        {
                            int r = CompareKeys(keys[x][i], keys[y][i]);
                            if (r != 0) return Orders[i].Value ? r : -r;
                        }
                        return x.CompareTo(y);
                    });
                    found = index.Select(i => found[i]).ToList();
                }
                return new ObjectSet(found);
            }
        }

        static int CompareKeys(object a, object b)
        {
            if (a == null || b == null) return a == null ? (b == null ? 0 : -1) : 1;
            int r;
            return Reflect.TryCompare(a, b, out r) ? r : 0;
        }

        /// <summary>A value in a stored object equals an expected value: simple values by value, stored objects by identity, other objects as examples.</summary>
        internal bool ValueEquals(object actual, object expected)
        {
            if (expected == null || actual == null) return expected == null && actual == null;
            if (ReferenceEquals(actual, expected)) return true;
            if (Reflect.IsSimple(expected) || Reflect.IsSimple(actual)) return Reflect.SimpleEquals(actual, expected);
            if (Container.Store.IdOf(expected) != 0) return false;
            return MatchesExample(expected, actual, new HashSet<object>(RefEq.Instance));
        }

        /// <summary>Query by example: obj is of the example's class and each field of the example that is not null, zero, false or empty is met.</summary>
        internal bool MatchesExample(object example, object obj, HashSet<object> seen)
        {
            if (obj == null || !example.GetType().IsInstanceOfType(obj)) return false;
            if (!seen.Add(example)) return true;
            Container.Store.EnsureActive(Container, obj);
            foreach (FieldInfo f in Reflect.Fields(example.GetType()))
            {
                object want = f.GetValue(example);
                if (want == null) continue;
                if (want.GetType().IsValueType && want.Equals(Activator.CreateInstance(want.GetType()))) continue;
                object have = f.GetValue(obj);
                if (Reflect.IsCollection(want))
                {
                    if (!Reflect.IsCollection(have)) return false;
                    foreach (object w in (IEnumerable)want)
                        if (!((IEnumerable)have).Cast<object>().Any(h => ValueEquals(h, w))) return false;
                }
                else if (Reflect.IsSimple(want) || Container.Store.IdOf(want) != 0 || want.GetType().IsValueType)
                {
                    if (!ReferenceEquals(want, have) && !(Reflect.IsSimple(want) ? Reflect.SimpleEquals(have, want) : Equals(want, have))) return false;
                }
                else if (!MatchesExample(want, have, seen)) return false;
            }
            return true;
        }
    }

    internal sealed class QueryImpl : IQuery
    {
        readonly QueryRoot root;
        readonly string[] path;
        readonly Dictionary<string, QueryImpl> children = new Dictionary<string, QueryImpl>();

        internal QueryImpl(Container container)
        {
            root = new QueryRoot(container);
            path = new string[0];
        }

        QueryImpl(QueryRoot root, string[] path)
        {
            this.root = root;
            this.path = path;
        }

        /// <summary>
        /// On the query itself: a Type keeps objects of that class, another object is an example to match; null adds nothing.
        /// On a descended field: the value the field must have (null included), which the returned constraint can turn into
        /// greater, smaller, contains... A constraint passed back is already part of the query.
        /// </summary>
        public IConstraint Constrain(object constraint)
        {
            if (constraint is IConstraint) return (IConstraint)constraint;
            if (constraint == null && path.Length == 0) return null;
            ValueConstraint c = new ValueConstraint(root, path, constraint);
            root.Constraints.Add(c);
            return c;
        }

        public IQuery Descend(string fieldName)
        {
            QueryImpl child;
            if (!children.TryGetValue(fieldName, out child))
                children[fieldName] = child = new QueryImpl(root, path.Concat(new[] { fieldName }).ToArray());
            return child;
        }

        public IObjectSet Execute()
        {
            return root.Execute();
        }

        public IQuery OrderAscending()
        {
            return Order(true);
        }

        public IQuery OrderDescending()
        {
            return Order(false);
        }

        IQuery Order(bool ascending)
        {
            root.Orders.RemoveAll(o => o.Key.SequenceEqual(path));
            root.Orders.Add(new KeyValuePair<string[], bool>(path, ascending));
            return this;
        }
    }

    internal abstract class Constraint : IConstraint
    {
        protected readonly QueryRoot Root;
        internal JoinConstraint Join;
        protected bool Negated;

        protected Constraint(QueryRoot root)
        {
            Root = root;
        }

        internal abstract bool Matches(object candidate);

        public virtual IConstraint Greater() { return this; }
        public virtual IConstraint Smaller() { return this; }
        public virtual IConstraint Equal() { return this; }
        public virtual IConstraint Contains() { return this; }
        public virtual IConstraint StartsWith(bool caseSensitive) { return this; }

        public IConstraint Not()
        {
            Negated = true;
            return this;
        }

        public IConstraint And(IConstraint with)
        {
            return Root.Combine(this, with, false);
        }

        public IConstraint Or(IConstraint with)
        {
            return Root.Combine(this, with, true);
        }
    }

    internal sealed class JoinConstraint : Constraint
    {
        readonly Constraint left, right;
        readonly bool or;

        internal JoinConstraint(QueryRoot root, Constraint left, Constraint right, bool or) : base(root)
        {
            this.left = left;
            this.right = right;
            this.or = or;
        }

        internal override bool Matches(object candidate)
        {
            bool r = or ? left.Matches(candidate) || right.Matches(candidate) : left.Matches(candidate) && right.Matches(candidate);
            return r != Negated;
        }
    }

    /// <summary>A condition on the value at the end of a field path; with Greater or Smaller, Equal also admits equal values.</summary>
    internal sealed class ValueConstraint : Constraint
    {
        readonly string[] path;
        readonly object value;
        bool greater, smaller, equal, contains, startsWith, caseSensitive;

        internal ValueConstraint(QueryRoot root, string[] path, object value) : base(root)
        {
            this.path = path;
            this.value = value;
        }

        public override IConstraint Greater() { greater = true; return this; }
        public override IConstraint Smaller() { smaller = true; return this; }
        public override IConstraint Equal() { equal = true; return this; }
        public override IConstraint Contains() { contains = true; return this; }

        public override IConstraint StartsWith(bool caseSensitive)
        {
            startsWith = true;
            this.caseSensitive = caseSensitive;
            return this;
        }

        internal override bool Matches(object candidate)
        {
            bool r = Root.Resolve(candidate, path).Any(Test);
            return r != Negated;
        }

        bool Test(object v)
        {
            if (value is Type) return v != null && ((Type)value).IsInstanceOfType(v);
            if (path.Length == 0) return Root.MatchesExample(value, v, new HashSet<object>(RefEq.Instance));
            if (contains)
            {
                if (v is string) return value != null && ((string)v).IndexOf(value.ToString(), StringComparison.Ordinal) >= 0;
                return Reflect.IsCollection(v) && ((IEnumerable)v).Cast<object>().Any(e => Root.ValueEquals(e, value));
            }
            if (startsWith)
                return v is string && value != null && ((string)v).StartsWith(value.ToString(), caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
            if (Reflect.IsCollection(v) && !Reflect.IsCollection(value))
                return ((IEnumerable)v).Cast<object>().Any(TestOne);
            return TestOne(v);
        }

        bool TestOne(object v)
        {
            if (greater || smaller)
            {
                int r;
                if (!Reflect.TryCompare(v, value, out r)) return false;
                return (greater && r > 0) || (smaller && r < 0) || (equal && r == 0);
            }
            if (Reflect.IsCollection(value) && !Reflect.IsCollection(v))
                return ((IEnumerable)value).Cast<object>().Any(e => Root.ValueEquals(v, e));
            return Root.ValueEquals(v, value);
        }
    }

    /// <summary>The results of a query, taken when it ran.</summary>
    internal sealed class ObjectSet : IObjectSet
    {
        readonly List<object> items;
        int next;

        internal ObjectSet(List<object> items)
        {
            this.items = items;
        }

        public int Count { get { return items.Count; } }

        public bool HasNext()
        {
            return next < items.Count;
        }

        public object Next()
        {
            return next < items.Count ? items[next++] : null;
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}

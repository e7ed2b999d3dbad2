// Stands in for db4o (Db4objects.Db4o.Internal): reflection over stored classes, and how values compare in queries.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Db4objects.Db4o.Internal
{
    /// <summary>
    /// Reflection helpers for the store. Field lists per type are cached under a lock and skip
    /// [NonSerialized] and delegate fields. Types are looked up by assembly-qualified name,
    /// matching assemblies by simple name, so the version is ignored. Values are sorted into inline
    /// values and objects with IDs, and Refs walks the objects with IDs reachable through arrays,
    /// framework collections and structs. RefEq makes sets and maps compare by reference rather
    /// than by an object's own Equals or GetHashCode. TryCompare and SimpleEquals order values for
    /// queries across numeric types, enums given as names and convertible values; TryCoerce
    /// converts values read back when a field's type has changed.
    /// </summary>
    internal sealed class RefEq : IEqualityComparer<object>
    {
        internal static readonly RefEq Instance = new RefEq();
        bool IEqualityComparer<object>.Equals(object x, object y) { return ReferenceEquals(x, y); }
        int IEqualityComparer<object>.GetHashCode(object obj) { return RuntimeHelpers.GetHashCode(obj); }
    }

    internal static class Reflect
    {
        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        /// <summary>Every stored instance field of t, most derived class first; delegates (events) and [NonSerialized] fields are not stored.</summary>
        internal static FieldInfo[] Fields(Type t)
        {
            lock (fields)
            {
                FieldInfo[] result;
                if (fields.TryGetValue(t, out result)) return result;
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type c = t; c != null && c != typeof(object); c = c.BaseType)
                {
                    foreach (FieldInfo f in c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                        list.Add(f);
                    }
                }
                fields[t] = result = list.ToArray();
                return result;
            }
        }

        internal static FieldInfo FindField(Type t, string name)
        {
            foreach (FieldInfo f in Fields(t))
                if (f.Name == name) return f;
            return null;
        }

        internal static string Name(Type t)
        {
            return t.AssemblyQualifiedName;
        }

        /// <summary>Finds a stored type again by its name, taking the loaded (or loadable) assembly of the same simple name whatever its version.</summary>
        internal static Type ResolveType(string name)
        {
            lock (types)
            {
                Type t;
                if (types.TryGetValue(name, out t)) return t;
                t = Type.GetType(name, an =>
                {
                    foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                        if (a.GetName().Name == an.Name) return a;
                    try { return Assembly.Load(an.Name); } catch { return null; }
                }, null, false);
                types[name] = t;
                return t;
            }
        }

        /// <summary>Collections of the framework itself are kept inside the record of the object that holds them.</summary>
        internal static bool IsFrameworkCollection(Type t)
        {
            if (t.Assembly != typeof(object).Assembly && t.Assembly != typeof(Uri).Assembly) return false;
            if (!typeof(IList).IsAssignableFrom(t) && !typeof(IDictionary).IsAssignableFrom(t)) return false;
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        /// <summary>Values stored inside a record rather than as objects with IDs of their own.</summary>
        internal static bool IsInline(Type t)
        {
            return t.IsValueType || t == typeof(string) || t.IsArray || typeof(Type).IsAssignableFrom(t) || IsFrameworkCollection(t);
        }

        internal static bool IsSimple(object v)
        {
            if (v == null) return false;
            Type t = v.GetType();
            return t.IsPrimitive || t.IsEnum || v is string || v is decimal || v is DateTime || v is TimeSpan || v is Guid;
        }

        internal static bool IsCollection(object v)
        {
            return v is IEnumerable && !(v is string) && (v.GetType().IsArray || IsFrameworkCollection(v.GetType()));
        }

        /// <summary>The objects with IDs that v refers to: itself if it is one, or those inside its arrays, collections and structs.</summary>
        internal static IEnumerable<object> Refs(object v)
        {
            if (v == null || IsSimple(v) || v is Type) yield break;
            if (v is IDictionary)
            {
                foreach (DictionaryEntry e in (IDictionary)v)
                {
                    foreach (object r in Refs(e.Key)) yield return r;
                    foreach (object r in Refs(e.Value)) yield return r;
                }
            }
            else if (IsCollection(v))
            {
                foreach (object e in (IEnumerable)v)
                    foreach (object r in Refs(e)) yield return r;
            }
            else if (v.GetType().IsValueType)
            {
                foreach (FieldInfo f in Fields(v.GetType()))
                    foreach (object r in Refs(f.GetValue(v))) yield return r;
            }
            else yield return v;
        }

        /// <summary>The objects with IDs held in the fields of obj.</summary>
        internal static IEnumerable<object> MemberRefs(object obj)
        {
            foreach (FieldInfo f in Fields(obj.GetType()))
                foreach (object r in Refs(f.GetValue(obj))) yield return r;
        }

        static bool IsNumeric(object v)
        {
            if (v is Enum) return true;
            TypeCode c = Type.GetTypeCode(v.GetType());
            return c >= TypeCode.SByte && c <= TypeCode.Decimal;
        }

        /// <summary>Orders two values as a query does: numbers and enums by value whatever their types, strings ordinally, other values after converting the second to the first one's type.</summary>
        internal static bool TryCompare(object a, object b, out int result)
        {
            result = 0;
            if (a == null || b == null) return false;
            try
            {
                if (a is Enum && b is string) b = Enum.Parse(a.GetType(), (string)b, true);
                if (b is Enum && a is string) a = Enum.Parse(b.GetType(), (string)a, true);
                if (a is string && b is string) { result = Math.Sign(string.CompareOrdinal((string)a, (string)b)); return true; }
                if (IsNumeric(a) && IsNumeric(b))
                {
                    if (a is double || a is float || b is double || b is float)
                        result = Convert.ToDouble(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(b, CultureInfo.InvariantCulture));
                    else
                        result = Convert.ToDecimal(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(b, CultureInfo.InvariantCulture));
                    return true;
                }
                if (a.GetType() != b.GetType())
                {
                    if (IsNumeric(a) && b is string) a = Convert.ToString(a, CultureInfo.InvariantCulture);
                    else if (a is IConvertible && b is IConvertible) b = Convert.ChangeType(b, a.GetType(), CultureInfo.InvariantCulture);
                    else return false;
                    if (a is string && b is string) { result = Math.Sign(string.CompareOrdinal((string)a, (string)b)); return true; }
                }
                IComparable c = a as IComparable;
                if (c == null) return false;
                result = Math.Sign(c.CompareTo(b));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        internal static bool SimpleEquals(object a, object b)
        {
            if (a == null || b == null) return a == null && b == null;
            int r;
            if (TryCompare(a, b, out r)) return r == 0;
            return a.Equals(b);
        }

        /// <summary>Converts a value read back from a file to the type of the field that takes it, when the field's type changed since.</summary>
        internal static bool TryCoerce(object v, Type target, out object result)
        {
            result = v;
            if (v == null) return !target.IsValueType || Nullable.GetUnderlyingType(target) != null;
            if (target.IsInstanceOfType(v)) return true;
            Type t = Nullable.GetUnderlyingType(target) ?? target;
            if (t.IsInstanceOfType(v)) return true;
            try
            {
                if (t.IsEnum)
                {
                    result = v is string ? Enum.Parse(t, (string)v) : Enum.ToObject(t, Convert.ChangeType(v, Enum.GetUnderlyingType(t), CultureInfo.InvariantCulture));
                    return true;
                }
                if (v is IConvertible && typeof(IConvertible).IsAssignableFrom(t))
                {
                    result = Convert.ChangeType(v is Enum ? Convert.ToInt64(v) : v, t, CultureInfo.InvariantCulture);
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }
    }
}

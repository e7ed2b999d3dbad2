// Stands in for db4o (Db4objects.Db4o.Internal): the binary form of one stored object's fields.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;

namespace Db4objects.Db4o.Internal
{
    /// <summary>One stored object as it is in the file: its ID, its class and its fields.</summary>
    internal sealed class Record
    {
        internal long Id;
        internal string TypeName;
        internal byte[] Data;
    }

    /// <summary>
    /// The tags and the byte layout built on them belong to this stub. A file written here is not
    /// in the db4o file format, and a db4o database file cannot be read back by RecordReader.
    /// </summary>
    internal static class Tag
    {
        internal const byte Null = 0, Bool = 1, Char = 2, SByte = 3, Byte = 4, Int16 = 5, UInt16 = 6, Int32 = 7, UInt32 = 8,
            Int64 = 9, UInt64 = 10, Single = 11, Double = 12, Decimal = 13, DateTime = 14, String = 15, Enum = 16,
            TimeSpan = 17, Guid = 18, Type = 19, Array = 20, List = 21, Dictionary = 22, Struct = 23, Ref = 24;
    }

    /// <summary>Writes the fields of an object; objects it refers to are written as IDs handed out by refId.</summary>
    internal sealed class RecordWriter
    {
        readonly Func<object, long> refId;
        readonly bool throwOnNotStorable;
        readonly BinaryWriter w;
        readonly MemoryStream ms = new MemoryStream();

        internal RecordWriter(Func<object, long> refId, bool throwOnNotStorable)
        {
            this.refId = refId;
            this.throwOnNotStorable = throwOnNotStorable;
            w = new BinaryWriter(ms, Encoding.UTF8);
        }

        internal byte[] WriteObject(object obj)
        {
            WriteFields(obj);
            w.Flush();
            return ms.ToArray();
        }

        void WriteFields(object obj)
        {
            FieldInfo[] fields = Reflect.Fields(obj.GetType());
            w.Write(fields.Length);
            foreach (FieldInfo f in fields)
            {
                w.Write(f.Name);
                Write(f.GetValue(obj), obj.GetType().FullName + "." + f.Name);
            }
        }

        void NotStorable(object v, string where)
        {
            if (throwOnNotStorable)
                throw new InvalidOperationException("db4o: " + v.GetType().FullName + " in " + where + " cannot be stored.");
            w.Write(Tag.Null);
        }

        void Write(object v, string where)
        {
            if (v == null) { w.Write(Tag.Null); return; }
            Type t = v.GetType();
            if (t.IsEnum)
            {
                w.Write(Tag.Enum); w.Write(Reflect.Name(t));
                Write(Convert.ChangeType(v, Enum.GetUnderlyingType(t)), where);
                return;
            }
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.Boolean: w.Write(Tag.Bool); w.Write((bool)v); return;
                case TypeCode.Char: w.Write(Tag.Char); w.Write((ushort)(char)v); return;
                case TypeCode.SByte: w.Write(Tag.SByte); w.Write((sbyte)v); return;
                case TypeCode.Byte: w.Write(Tag.Byte); w.Write((byte)v); return;
                case TypeCode.Int16: w.Write(Tag.Int16); w.Write((short)v); return;
                case TypeCode.UInt16: w.Write(Tag.UInt16); w.Write((ushort)v); return;
                case TypeCode.Int32: w.Write(Tag.Int32); w.Write((int)v); return;
                case TypeCode.UInt32: w.Write(Tag.UInt32); w.Write((uint)v); return;
                case TypeCode.Int64: w.Write(Tag.Int64); w.Write((long)v); return;
                case TypeCode.UInt64: w.Write(Tag.UInt64); w.Write((ulong)v); return;
                case TypeCode.Single: w.Write(Tag.Single); w.Write((float)v); return;
                case TypeCode.Double: w.Write(Tag.Double); w.Write((double)v); return;
                case TypeCode.Decimal: w.Write(Tag.Decimal); w.Write((decimal)v); return;
                case TypeCode.DateTime: w.Write(Tag.DateTime); w.Write(((DateTime)v).ToBinary()); return;
                case TypeCode.String: w.Write(Tag.String); w.Write((string)v); return;
            }
            if (v is TimeSpan) { w.Write(Tag.TimeSpan); w.Write(((TimeSpan)v).Ticks); return; }
            if (v is Guid) { w.Write(Tag.Guid); w.Write(((Guid)v).ToByteArray()); return; }
            if (v is Type) { w.Write(Tag.Type); w.Write(Reflect.Name((Type)v)); return; }
            if (t.IsArray)
            {
                if (t.GetArrayRank() != 1) { NotStorable(v, where); return; }
                Array a = (Array)v;
                w.Write(Tag.Array); w.Write(Reflect.Name(t.GetElementType())); w.Write(a.Length);
                foreach (object e in a) Write(e, where);
                return;
            }
            if (Reflect.IsFrameworkCollection(t))
            {
                IDictionary d = v as IDictionary;
                if (d != null)
                {
                    w.Write(Tag.Dictionary); w.Write(Reflect.Name(t)); w.Write(d.Count);
                    foreach (DictionaryEntry e in d) { Write(e.Key, where); Write(e.Value, where); }
                    return;
                }
                IList l = (IList)v;
                w.Write(Tag.List); w.Write(Reflect.Name(t)); w.Write(l.Count);
                foreach (object e in l) Write(e, where);
                return;
            }
            if (t.IsValueType)
            {
                if (t == typeof(IntPtr) || t == typeof(UIntPtr)) { NotStorable(v, where); return; }
                w.Write(Tag.Struct); w.Write(Reflect.Name(t));
                WriteFields(v);
                return;
            }
            if (v is Delegate || t.IsCOMObject) { NotStorable(v, where); return; }
            w.Write(Tag.Ref); w.Write(refId(v));
        }
    }

    /// <summary>Reads fields written by RecordWriter back into an object; IDs are turned into objects by resolve.</summary>
    internal sealed class RecordReader
    {
        readonly Func<long, object> resolve;
        readonly BinaryReader r;

        internal RecordReader(byte[] data, Func<long, object> resolve)
        {
            this.resolve = resolve;
            r = new BinaryReader(new MemoryStream(data), Encoding.UTF8);
        }

        /// <summary>Fields are matched by name, most derived class first; a field the class no longer has is skipped, a new one keeps its value.</summary>
        internal void ReadFields(object target)
        {
            FieldInfo[] fields = target == null ? new FieldInfo[0] : Reflect.Fields(target.GetType());
            bool[] taken = new bool[fields.Length];
            int n = r.ReadInt32();
            for (int i = 0; i < n; i++)
            {
                string name = r.ReadString();
                object v = Read();
                for (int k = 0; k < fields.Length; k++)
                {
                    if (taken[k] || fields[k].Name != name) continue;
                    taken[k] = true;
                    object value;
                    if (Reflect.TryCoerce(v, fields[k].FieldType, out value)) fields[k].SetValue(target, value);
                    break;
                }
            }
        }

        object Read()
        {
            byte tag = r.ReadByte();
            switch (tag)
            {
                case Tag.Null: return null;
                case Tag.Bool: return r.ReadBoolean();
                case Tag.Char: return (char)r.ReadUInt16();
                case Tag.SByte: return r.ReadSByte();
                case Tag.Byte: return r.ReadByte();
                case Tag.Int16: return r.ReadInt16();
                case Tag.UInt16: return r.ReadUInt16();
                case Tag.Int32: return r.ReadInt32();
                case Tag.UInt32: return r.ReadUInt32();
                case Tag.Int64: return r.ReadInt64();
                case Tag.UInt64: return r.ReadUInt64();
                case Tag.Single: return r.ReadSingle();
                case Tag.Double: return r.ReadDouble();
                case Tag.Decimal: return r.ReadDecimal();
                case Tag.DateTime: return DateTime.FromBinary(r.ReadInt64());
                case Tag.String: return r.ReadString();
                case Tag.TimeSpan: return new TimeSpan(r.ReadInt64());
                case Tag.Guid: return new Guid(r.ReadBytes(16));
                case Tag.Type: return Reflect.ResolveType(r.ReadString());
                case Tag.Ref: return resolve(r.ReadInt64());
                case Tag.Enum:
                    {
                        Type t = Reflect.ResolveType(r.ReadString());
                        object u = Read();
                        return t != null && t.IsEnum ? Enum.ToObject(t, u) : u;
                    }
                case Tag.Array:
                    {
                        Type et = Reflect.ResolveType(r.ReadString()) ?? typeof(object);
                        int n = r.ReadInt32();
                        Array a = Array.CreateInstance(et, n);
                        for (int i = 0; i < n; i++)
                        {
                            object v = Read(), value;
                            if (Reflect.TryCoerce(v, et, out value)) a.SetValue(value, i);
                        }
                        return a;
                    }
                case Tag.List:
                    {
                        Type t = Reflect.ResolveType(r.ReadString());
                        IList l = t == null ? new ArrayList() : (IList)Activator.CreateInstance(t, true);
                        int n = r.ReadInt32();
                        for (int i = 0; i < n; i++)
                        {
                            object v = Read();
                            try { l.Add(v); } catch (ArgumentException) { }
                        }
                        return l;
                    }
                case Tag.Dictionary:
                    {
                        Type t = Reflect.ResolveType(r.ReadString());
                        IDictionary d = t == null ? new Hashtable() : (IDictionary)Activator.CreateInstance(t, true);
                        int n = r.ReadInt32();
                        for (int i = 0; i < n; i++)
                        {
                            object k = Read(), v = Read();
                            try { if (k != null) d[k] = v; } catch (ArgumentException) { }
                        }
                        return d;
                    }
                case Tag.Struct:
                    {
                        Type t = Reflect.ResolveType(r.ReadString());
                        object s = t == null ? null : FormatterServices.GetUninitializedObject(t);
                        ReadFields(s);
                        return s;
                    }
                default:
                    throw new IOException("db4o: unknown value tag " + tag + " in the store file.");
            }
        }
    }
}

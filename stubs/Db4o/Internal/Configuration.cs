// Stands in for db4o (Db4objects.Db4o.Internal): the global configuration. Settings that change nothing in this
// store (it holds no file lock, keeps no indexes, always gives UUIDs, runs native queries as they are) are accepted and ignored.
using System;
using System.Collections.Generic;
using Db4objects.Db4o.Config;
using Db4objects.Db4o.Diagnostic;

namespace Db4objects.Db4o.Internal
{
    internal sealed class Configuration : IConfiguration, IQueryConfiguration, IDiagnosticConfiguration
    {
        internal bool NotStorableThrows;
        readonly List<IDiagnosticListener> listeners = new List<IDiagnosticListener>();
        readonly Dictionary<Type, ClassConfig> classes = new Dictionary<Type, ClassConfig>();

        public void DetectSchemaChanges(bool flag) { }
        public void OptimizeNativeQueries(bool flag) { }
        public void LockDatabaseFile(bool flag) { }
        public void EvaluationMode(QueryEvaluationMode mode) { }
        public void GenerateUUIDs(int setting) { }
        public void GenerateVersionNumbers(int setting) { }

        /// <summary>With true, storing a value that cannot be stored (a pointer, a delegate, a multi-dimensional array) throws instead of storing null.</summary>
        public void ExceptionsOnNotStorable(bool flag)
        {
            NotStorableThrows = flag;
        }

        public IQueryConfiguration Queries()
        {
            return this;
        }

        public IDiagnosticConfiguration Diagnostic()
        {
            return this;
        }

        public void AddListener(IDiagnosticListener listener)
        {
            lock (listeners) listeners.Add(listener);
        }

        internal void Diagnose(string message)
        {
            IDiagnosticListener[] all;
            lock (listeners) all = listeners.ToArray();
            foreach (IDiagnosticListener l in all) l.OnDiagnostic(message);
        }

        public IObjectClass ObjectClass(object clazz)
        {
            Type t = clazz as Type ?? clazz.GetType();
            lock (classes)
            {
                ClassConfig c;
                if (!classes.TryGetValue(t, out c)) classes[t] = c = new ClassConfig(this, t);
                return c;
            }
        }

        /// <summary>A class cascades when it or one of its base classes was configured to.</summary>
        internal bool CascadesOnDelete(Type t)
        {
            return Cascades(t, c => c.OnDelete);
        }

        internal bool CascadesOnUpdate(Type t)
        {
            return Cascades(t, c => c.OnUpdate);
        }

        bool Cascades(Type t, Func<ClassConfig, bool> flag)
        {
            lock (classes)
            {
                for (; t != null; t = t.BaseType)
                {
                    ClassConfig c;
                    if (classes.TryGetValue(t, out c) && flag(c)) return true;
                }
                return false;
            }
        }
    }

    internal sealed class ClassConfig : IObjectClass, IObjectField
    {
        readonly Configuration config;
        readonly Type type;
        internal bool OnDelete, OnUpdate;
        string field;

        internal ClassConfig(Configuration config, Type type)
        {
            this.config = config;
            this.type = type;
        }

        /// <summary>Every object is active from the moment it is loaded, so activation needs no cascade.</summary>
        public void CascadeOnActivate(bool flag) { }

        public void CascadeOnDelete(bool flag)
        {
            OnDelete = flag;
        }

        public void CascadeOnUpdate(bool flag)
        {
            OnUpdate = flag;
        }

        public IObjectField ObjectField(string fieldName)
        {
            field = fieldName;
            return this;
        }

        /// <summary>Queries scan every object, so an index changes nothing; naming a field the class lacks is reported.</summary>
        public void Indexed(bool flag)
        {
            if (Reflect.FindField(type, field) == null)
                config.Diagnose("Indexed field '" + field + "' does not exist in class " + type.FullName + ".");
        }
    }
}

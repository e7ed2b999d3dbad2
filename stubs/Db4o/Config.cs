// Stands in for db4o (Db4objects.Db4o.Config): the global configuration chain.
using Db4objects.Db4o.Diagnostic;

namespace Db4objects.Db4o.Config
{
    public interface IConfiguration
    {
        void DetectSchemaChanges(bool flag);
        void OptimizeNativeQueries(bool flag);
        void ExceptionsOnNotStorable(bool flag);
        void LockDatabaseFile(bool flag);
        IQueryConfiguration Queries();
        IDiagnosticConfiguration Diagnostic();
        IObjectClass ObjectClass(object clazz);
        void GenerateUUIDs(int setting);
        void GenerateVersionNumbers(int setting);
    }

    public interface IQueryConfiguration
    {
        void EvaluationMode(QueryEvaluationMode mode);
    }

    public enum QueryEvaluationMode
    {
        /// <summary>
        /// Only LAZY is defined in this stub, whereas db4o also offers immediate and snapshot
        /// evaluation.
        /// </summary>
        LAZY
    }

    public interface IObjectClass
    {
        IObjectField ObjectField(string fieldName);
        void CascadeOnActivate(bool flag);
        void CascadeOnDelete(bool flag);
        void CascadeOnUpdate(bool flag);
    }

    public interface IObjectField
    {
        void Indexed(bool flag);
    }
}

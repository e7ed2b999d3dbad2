// Stands in for db4o (Db4objects.Db4o.Diagnostic): diagnostic messages and the listener that traces them.
using System.Diagnostics;

namespace Db4objects.Db4o.Diagnostic
{
    public interface IDiagnosticConfiguration
    {
        void AddListener(IDiagnosticListener listener);
    }

    public interface IDiagnosticListener
    {
        void OnDiagnostic(string message);
    }

    public class DiagnosticToTrace : IDiagnosticListener
    {
        public void OnDiagnostic(string message)
        {
            Trace.WriteLine(message, "db4o");
        }
    }
}

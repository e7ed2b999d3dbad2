using System;
using DbPersistence;
using print;

namespace PrintExample
{
    /// <summary>
    /// Opens the store named in App.config and has PrintModelSet build one shop document from it:
    /// the document type is the first argument (消费单 when none is given), a preview by default,
    /// a straight print with "print" as the second argument.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            string type = args.Length > 0 ? args[0] : PrintModelSet.GetPrintOrder()[0];
            bool isPrint = args.Length > 1 && args[1] == "print";
            if (PrintModelSet.SelectModelContent(type) == null)
            {
                Console.WriteLine("document types: " + string.Join(" ", PrintModelSet.GetPrintOrder()));
                return;
            }
            PrintModelSet.Print(type, null, isPrint);
            DatabaseManager.dbManager.CloseDatabase();
        }
    }
}

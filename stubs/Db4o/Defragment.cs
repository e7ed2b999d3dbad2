// Stands in for db4o (Db4objects.Db4o.Defragment): rewriting a store file compactly.
using System.Collections.Generic;
using System.IO;
using Db4objects.Db4o.Internal;

namespace Db4objects.Db4o.Defragment
{
    public static class Defragment
    {
        /// <summary>Moves the store in path to backupPath (path + ".backup" when none is given), and writes its objects into a new file at path.</summary>
        public static void Defrag(string path, string backupPath)
        {
            if (string.IsNullOrEmpty(backupPath)) backupPath = path + ".backup";
            if (File.Exists(backupPath)) throw new IOException("db4o: the backup file " + backupPath + " exists already.");
            File.Move(path, backupPath);
            byte[] signature;
            long nextId;
            List<Record> records = Store.ReadFile(backupPath, out signature, out nextId);
            Store.WriteFile(path, signature, nextId, records);
        }
    }
}

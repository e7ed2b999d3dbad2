// Stands in for db4o (Db4objects.Db4o.Defragment): rewriting a store file compactly.
using System;

namespace Db4objects.Db4o.Defragment
{
    public static class Defragment
    {
        public static void Defrag(string path, string backupPath) { throw new NotImplementedException(); }
    }
}

// Stands in for db4o (Db4objects.Db4o): the factory that opens stores, servers and the global configuration.
using System;
using System.Collections;
using System.Collections.Generic;
using Db4objects.Db4o.Config;
using Db4objects.Db4o.Ext;
using Db4objects.Db4o.Query;

namespace Db4objects.Db4o
{
    public static class Db4oFactory
    {
        public static IObjectContainer OpenFile(string path) { throw new NotImplementedException(); }

        public static IObjectServer OpenServer(string path, int port) { throw new NotImplementedException(); }

        public static IConfiguration Configure() { throw new NotImplementedException(); }
    }

    public interface IObjectContainer
    {
        bool Close();
        void Commit();
        void Rollback();
        void Delete(object obj);
        IObjectSet Get(object template);
        void Set(object obj);
        IQuery Query();
        IList<T> Query<T>(Predicate<T> match);
        IList<T> Query<T>(IComparer<T> comparer);
        IList<T> Query<T>(Predicate<T> match, IComparer<T> comparer);
        IExtObjectContainer Ext();
    }

    public interface IObjectServer
    {
        IObjectContainer OpenClient();
        void GrantAccess(string userName, string password);
        bool Close();
        IExtObjectServer Ext();
    }

    public interface IObjectSet : IEnumerable
    {
        int Count { get; }
        bool HasNext();
        object Next();
    }
}

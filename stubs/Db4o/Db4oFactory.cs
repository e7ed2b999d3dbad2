// Stands in for db4o (Db4objects.Db4o): the factory that opens stores, servers and the global configuration.
using System;
using System.Collections;
using System.Collections.Generic;
using Db4objects.Db4o.Config;
using Db4objects.Db4o.Ext;
using Db4objects.Db4o.Internal;
using Db4objects.Db4o.Query;

namespace Db4objects.Db4o
{
    public static class Db4oFactory
    {
        static readonly Configuration config = new Configuration();

        internal static Configuration Config { get { return config; } }

        /// <summary>A container on the store in path, created when missing; opening a file open already in this process shares its store.</summary>
        public static IObjectContainer OpenFile(string path)
        {
            return new Container(Store.Acquire(path));
        }

        /// <summary>A server on the store in path. Its clients are opened in this process, so no port is listened on.</summary>
        public static IObjectServer OpenServer(string path, int port)
        {
            return new Server(Store.Acquire(path));
        }

        public static IConfiguration Configure()
        {
            return config;
        }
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

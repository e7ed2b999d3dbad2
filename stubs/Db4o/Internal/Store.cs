// Stands in for db4o (Db4objects.Db4o.Internal): the store engine behind containers and servers.
namespace Db4objects.Db4o.Internal
{
    internal class Store
    {
    }
}

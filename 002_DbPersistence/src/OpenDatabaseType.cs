/*
 * Ways to open a database: single (0), local server (1), remote server (2).
 */
namespace DbPersistence
{
    public enum OpenDatabaseType
    {
        single = 0,
        localServer = 1,
        remoteServer = 2
    }
}

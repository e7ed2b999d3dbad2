/*
 * The common read-only shape of a business document: work number, creation time and status.
 */
using System;
using DbPersistence.DbObject.财务管理;

namespace DbPersistence.DbObject
{
    public interface IDocument : IReplication, IRelationDataBase
    {
        string WorkId { get; }
        DateTime CreatTime { get; }
        EDocumentStat Stat { get; }
       
    }
}

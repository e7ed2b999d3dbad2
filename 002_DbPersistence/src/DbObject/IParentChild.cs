/*
 * A node in a parent-child tree that is replicable and relationally stored. It has a settable GUID
 * and OnlyID, a Name, a settable LastTicks value, GetIParent, and an IsOwner test against another
 * node.
 */
namespace DbPersistence.DbObject
{
    public interface IParentChild : IReplication, IRelationDataBase
    {
        bool IsOwner(IParentChild theParentOrChild);
        string GUID { get; set; }
        /// <summary>
        /// 返回自身类型,在必要时执行数据提升。且确保没有子项目的情况下返回null
        /// <remarks>
        /// 该函数执行时可能触发数据水平扩充
        /// </remarks>
        /// </summary>
        /// <returns></returns>
        IParentChild GetIParent();
        string Name { get; }
        /// <summary>
        /// ID唯一标识
        /// </summary>
        string OnlyID { get; set; }

        long LastTicks { get; set; }

    }
}

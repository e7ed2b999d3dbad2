/*
 * Adds to IRelationDataBase a Replication method that copies an object into a destination
 * IObjectDatabase. MemberCardPrestore implements it by replicating its references before saving
 * itself.
 */
namespace DbPersistence.DbObject
{
    public interface IReplication : IRelationDataBase
    {
        /// <summary>
        /// 克隆一个自身对象返回给
        /// </summary>
        /// <param name="destination">表示一个目标保存的数据库,非IObjectDatabase相关的源数据库,避免死锁</param>
        /// <returns>如果为空,表示该对象依赖源对象某个对象反复,必须先对它的依赖对象做克隆并替代,替代的规则是都一致的;然后方能保存</returns>
        IReplication Replication(IObjectDatabase destination);
    }
}

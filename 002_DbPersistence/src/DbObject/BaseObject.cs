using System.Data;
namespace DbPersistence.DbObject
{
    /// <summary>
    /// 树形类型
    /// </summary>
    public interface IParentChild: IRelationDataBase
    {
        /// <summary>
        /// ID唯一标识
        /// </summary>
        string OnlyID { get;set;}
        /// <summary>
        /// 返回自身类型,在必要时执行数据提升。且确保没有子项目的情况下返回null
        /// <remarks>
        /// 该函数执行时可能触发数据水平扩充
        /// </remarks>
        /// </summary>
        /// <returns></returns>
        IParentChild GetIParent();
        /// <summary>
        ///  返回一个新的克隆对象并特殊处理重复项
        /// </summary>
        /// <param name="destination"></param>
        /// <returns></returns>
        IReplication Replication(IObjectDatabase destination);
    }

    /// <summary>
    /// 支持对象持久化接口
    /// 持久化行为层次:用户上下文编辑,说明:如果初始化上下文内部数据,进行的持久化策略
    /// session
    /// </summary>
    /// <remarks>
    /// 如果该子类作为一个顶层类直接存储数据库第一个未初始化用户上下文进行数据库操作编辑的编辑状态
    /// 以避免程序在逻辑上打乱态的交叉编辑
    /// </remarks>
    public  interface  IRelationDataBase
    {
        /// <summary>
        /// 获取自身主键唯一ID
        /// 对象数据数据库关系主键ID
        /// </summary>
        int ID { get;  }
        /// <summary>
        ///  返回自身是否为新建数据
        /// </summary>
        bool IsNew { get;  }
        //load 操作必须支持执行用户上下文保护.如果后端数据对象没有被执行上下文赋予
        //则上下文不进行数据替换
        //如有交叉保护上下文状态
        /// <summary>
        /// 建立映射
        /// </summary>
        /// <param name="Row"></param>
        ///  <param name="DataContion">自身载入后,根据该上下文[读取态]</param>
        void Load(System.Data.DataRow Row, IRelationHelper DataContion);
        /// <summary>
        /// 保存自身
        /// </summary>
        /// <param name="DataContion">自身保存到该上下文[读取态]</param>
        void Save(IRelationHelper DataContion);
        /// <summary>
        /// 插入自身
        /// </summary>
        /// <param name="DataContion">插入到该上下文[写入态]</param>
       void Insert(IRelationHelper DataContion);
        /// <summary>
        /// 更新自身
        /// </summary>
        /// <param name="DataContion">更新到该上下文[写入态]</param>
        void Update(IRelationHelper DataContion);
        /// <summary>
        /// 删除自身
        /// </summary>
        /// <param name="DataContion">从该上下文[写入态]删除自身</param>
        void Delete(IRelationHelper DataContion);
    }

    /// <summary>
    /// 支持复制持久化对象接口
    /// </summary>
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

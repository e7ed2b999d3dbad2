/*
 * Holds the status of one db4o object container connection: its number, the thread using it, the
 * container itself, a liveness flag and the last access time.
 */
using System;

namespace DbPersistence.ImpPersistence
{
    using Db4objects.Db4o;
    /// <summary>
    /// 数据库访问连接状态
    /// </summary>
    public class dbContainerStat
    {
        /// <summary>
        /// 当前线程序号
        /// </summary>
        public int CurThreadId { get; set; }
        /// <summary>
        /// 标识号
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 链接
        /// </summary>
        public IObjectContainer TheDbContainer { get; set; }
        public bool IsAlive { get; set; }
        public DateTime LastVisteTime { get; set; }

        public override string ToString()
        {
            // Formats the number, thread ID and last access time into one readable Chinese line.
            return string.Format("数据库连接对象,序号：{0} 线程号：{1} ,最后访问时间:{2}",
                this.Id, this.CurThreadId, this.LastVisteTime);
        }
    }
}

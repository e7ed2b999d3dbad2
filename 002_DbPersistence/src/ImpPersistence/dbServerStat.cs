using System;

namespace DbPersistence.ImpPersistence
{
    using Db4objects.Db4o;
    /// <summary>
    /// 状态
    /// </summary>
    public class dbServerStat
    {
        /// <summary>
        /// 数据库文件
        /// </summary>
        public string DbFileName { get; set; }
        /// <summary>
        /// 数据库临时文件
        /// </summary>
        public string DbTemFileName { get; set; }
        /// <summary>
        /// 理论提交次数
        /// </summary>
        public int CommitCount { get; set; }
        /// <summary>
        /// 最后保存时间
        /// </summary>
        public DateTime LastSaveTime { get; set; }
        /// <summary>
        /// 数据库服务器
        /// </summary>
        public IObjectServer DbServer { get; set; }
        /// <summary>
        /// 备份文件
        /// </summary>
        public string DbBackMidFileName { get; set; }
        /// <summary>
        /// 数据库容器
        /// </summary>
        public IObjectContainer dbContainer { get; set; }
        /// <summary>
        /// The file name must not be null, because its hash code is taken.
        /// </summary>
        public dbServerStat(string dbfileName)
        {
            DbFileName = dbfileName;
            // Temporary and backup names are built from the file name's hash code, so different
            // database files get different names. The .NET Framework string hash is not guaranteed
            // to be the same on every platform or runtime.
            DbTemFileName = string.Format("~{0}.tem", DbFileName.GetHashCode());
            DbBackMidFileName = string.Format("~{0}.bak", DbFileName.GetHashCode());
        }
    }
}

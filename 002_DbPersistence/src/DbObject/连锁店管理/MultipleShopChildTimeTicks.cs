/*
 * Holds a branch shop's time-calibration ticks together with the server address and port, each
 * with a default and plain get/set access.
 */
using System;

namespace DbPersistence.DbObject.连锁店管理
{
    /// <summary>
    /// MultipleChain 分店的时间校准
    /// </summary>
    public class MultipleShopChildTimeTicks
    {
        /// <summary>
        /// 服务器端的基准时间的Ticks
        /// </summary>
        private long _LastTicks = DateTime.Now.Ticks;

        public long LastTicks
        {
            get { return _LastTicks; }
            set { _LastTicks = value; }
        }

        private string _MultipleShopServerIP = string.Empty;

        public string MultipleShopServerIP
        {
            get { return _MultipleShopServerIP; }
            set { _MultipleShopServerIP = value; }
        }
        /// <summary>
        /// Defaults to 8070 until assigned.
        /// </summary>
        private int _MultipleShopServerPost = 8070;

        public int MultipleShopServerPost
        {
            get { return _MultipleShopServerPost; }
            set { _MultipleShopServerPost = value; }
        }
    }
}

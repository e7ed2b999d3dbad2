/*
 * Keeps a GUID, a child Enterprise and a last-change timestamp in ticks, which starts as the
 * creation time. It has plain properties and no logic.
 */
namespace DbPersistence.DbObject.连锁店管理
{
    using System;
    using 公司管理;
    public class MultipleShopServerTimeTicks
    {
        /// <summary>
        /// Holds the current time in ticks at construction, until a caller sets it.
        /// </summary>
        private long _LastTicks = DateTime.Now.Ticks;
        private string _GUID;
        private Enterprise _ChildEnterprise;

        public string GUID
        {
            get { return this._GUID; }
            set { this._GUID = value; }
        }

        public long LastTicks
        {
            get { return _LastTicks; }
            set { _LastTicks = value; }
        }

        public Enterprise ChildEnterprise
        {
            get { return _ChildEnterprise; }
            set { _ChildEnterprise = value; }
        }
    }
}

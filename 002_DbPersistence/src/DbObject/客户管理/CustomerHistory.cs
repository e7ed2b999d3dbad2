/*
 * Holds one customer history entry: when it was created, the consumption document it records, and
 * links to the previous and next entries, so entries can form a doubly linked chain. Setting
 * NextHistoryDocument on one entry does not set PrevHistoryDocument on the other; each side is
 * assigned separately.
 */
using System;

namespace DbPersistence.DbObject.客户管理
{
    public class CustomerHistory
    {
        private DateTime _CreatTime;
        /// <summary>
        /// 生成时间
        /// </summary>
        public DateTime CreatTime
        {
            get { return _CreatTime; }
            set { _CreatTime = value; }
        }

        private IDocument _ConsumeDocument;
        /// <summary>
        /// 消费单据
        /// </summary>
        public IDocument ConsumeDocument
        {
            get { return _ConsumeDocument; }
            set { _ConsumeDocument = value; }
        }

        private CustomerHistory _PrevHistoryDocument;
        /// <summary>
        /// 上一张历史单据
        /// </summary>
        public CustomerHistory PrevHistoryDocument
        {
            get { return _PrevHistoryDocument; }
            set { _PrevHistoryDocument = value; }
        }

        private CustomerHistory _NextHistoryDocument;
        /// <summary>
        /// 下一张历史单据
        /// </summary>
        public CustomerHistory NextHistoryDocument
        {
            get { return _NextHistoryDocument; }
            set { _NextHistoryDocument = value; }
        }
    }
}

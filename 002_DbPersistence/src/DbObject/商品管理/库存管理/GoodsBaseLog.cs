/*
 * Plain holder for one stock movement line: warehouse, date, goods, document work id, purchase
 * cost and count. It has no persistence or replication members of its own.
 */
using System;

namespace DbPersistence.DbObject.商品管理.库存管理
{
    public class GoodsBaseLog
    {
        public GoodsBaseLog()
        {
        }

        private Warehouse _StockWare;
        //仓库
        public Warehouse StockWare
        {
            get { return _StockWare; }
            set { _StockWare = value; }
        }
        private DateTime _CreatDate;
        //日期
        public DateTime CreatDate
        {
            get { return _CreatDate; }
            set { _CreatDate = value; }
        }
        private Goods _OwnGoods;
        //商品
        public Goods OwnGoods
        {
            get { return _OwnGoods; }
            set { _OwnGoods = value; }
        }

        private string _TheWorkId;
        //单据编号
        public string TheWorkId
        {
            get { return _TheWorkId; }
            set { _TheWorkId = value; }
        }

        /// <summary>
        /// Unit cost; GoodsProfitLog carries the same fields and multiplies this by the count for
        /// its total.
        /// </summary>
        private decimal _BuyMoney;
        //进价成本
        public decimal BuyMoney
        {
            get { return _BuyMoney; }
            set { _BuyMoney = value; }
        }
        /// <summary>
        /// Count is a Single, so fractional quantities fit, with float precision.
        /// </summary>
        private Single _Number;
        //个数
        public Single Number
        {
            get { return _Number; }
            set { _Number = value; }
        }
    }
}

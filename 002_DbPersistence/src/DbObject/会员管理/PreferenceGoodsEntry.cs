/*
 * Carries one goods line for a member preference as plain get/set properties: goods, warehouse,
 * name, purchase price, unit price, quantity, discount rate, voucher amount and end date. It
 * implements no persistence interface and has no behaviour of its own, so storing, loading and
 * checking these values is left to the code that uses it.
 */
using System;

namespace DbPersistence.DbObject.会员管理
{
    /// <summary>
    /// 会员优惠管理相关商品
    /// </summary>
    public class PreferenceGoodsEntry
    {
        #region 公共变量，成员，接口，事件，抽象类

        private Goods _OwnGoods = null;
        /// <summary>
        /// 所属商品
        /// </summary>
        public Goods OwnGoods
        {
            get { return _OwnGoods; }
            set { _OwnGoods = value; }
        }

        private Warehouse _TheWarehouse = null;
        /// <summary>
        /// 所属仓库
        /// </summary>
        public Warehouse TheWarehouse
        {
            get { return _TheWarehouse; }
            set { _TheWarehouse = value; }
        }

        private string _Name;

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private decimal _BuyMoney = 0;
        /// <summary>
        /// 进货价
        /// </summary>
        public decimal BuyMoney
        {
            get { return _BuyMoney; }
            set { _BuyMoney = value; }
        }

        private decimal _Price = 0;
        /// <summary>
        /// 单价
        /// </summary>
        public decimal Price
        {
            get { return _Price; }
            set { _Price = value; }
        }

        /// <summary>
        /// Quantity starts at 1 rather than 0 for a newly created line.
        /// </summary>
        private float _Number = 1;
        /// <summary>
        /// 数量
        /// </summary>
        public float Number
        {
            get { return _Number; }
            set { _Number = value; }
        }
        /// <summary>
        /// The discount rate likewise starts at 1 until it is set.
        /// </summary>
        private float _Rate = 1;
        /// <summary>
        /// 折扣
        /// </summary>
        public float Rate
        {
            get { return _Rate; }
            set { _Rate = value; }
        }

        private decimal _Preference = 0;
        /// <summary>
        /// 赠劵
        /// </summary>
        public decimal Preference
        {
            get { return _Preference; }
            set { _Preference = value; }
        }

        /// <summary>
        /// If it is never set, the end date keeps the struct default, DateTime.MinValue.
        /// </summary>
        private DateTime _EndDateTime;
        /// <summary>
        /// 截止日期
        /// </summary>
        public DateTime EndDateTime
        {
            get { return _EndDateTime; }
            set { _EndDateTime = value; }
        }
        #endregion
    }
}

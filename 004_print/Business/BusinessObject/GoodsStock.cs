/*
 * Wraps stored purchase-receipt and material-requisition records, and their line entries, in
 * business objects. Each wrapper keeps a reference to one Db object and reads or writes its fields
 * directly, so a setter changes that same Db object. New documents are built in memory with their
 * creation time stamped. The previous saved document is fetched through DataPortal.GetPrev and
 * wrapped, or null is returned. Entry lists are rebuilt from the Db list on every property read.
 * Entries substitute an empty Db.Goods when no goods is linked, so goods-derived fields never
 * dereference null.
 */
using System;
using System.Collections.Generic;
using Db = DbPersistence.DbObject;

namespace Business.BusinessObject
{
    /// <summary>
    /// 采购入库单
    /// </summary>
    public class GoodsStock
    {
        /// <summary>
        /// The wrapped record, held by reference: edits made through this wrapper and through the
        /// Db object act on the same object.
        /// </summary>
        internal readonly Db.GoodsStock Data;

        internal GoodsStock(Db.GoodsStock data)
        {
            Data = data;
        }

        public static GoodsStock NewGoodsStock()
        {
            Db.GoodsStock data = new Db.GoodsStock();
            // Stamps the local time at creation; the record is only built in memory here, not
            // saved.
            data.CreatTime = DateTime.Now;
            return new GoodsStock(data);
        }

        /// <summary>
        /// 此单之前最近保存的采购入库单，没有时返回 null
        /// </summary>
        public static GoodsStock getPrevGoodsStock(GoodsStock cur)
        {
            // cur must be non-null because its Data is read; the null second argument passes no
            // filter, unlike the warehouse predicate used for stocktakes.
            Db.GoodsStock data = DataPortal.GetPrev(cur.Data, null);
            return data == null ? null : new GoodsStock(data);
        }

        public string WorkId { get { return Data.WorkId; } set { Data.WorkId = value; } }

        public string OptPerson { get { return Data.OptPerson; } set { Data.OptPerson = value; } }

        public EPaySettleType SettleType
        {
            // Converts by underlying value, so both enums must keep the same member order; a
            // stored value outside the business enum still converts, to an unnamed value.
            get { return (EPaySettleType)Data.SettleType; }
            set { Data.SettleType = (Db.EPaySettleType)value; }
        }

        public string Memo { get { return Data.Memo; } }

        public decimal TotalMoney { get { return Data.TotaleMoney; } }

        public string CustomerName { get { return Data.CustomerName; } }

        public decimal AdvanceMoney { get { return Data.AdvanceMoney; } }

        public string AgentPerson { get { return Data.AgentPerson; } }

        public DateTime CreatTime { get { return Data.CreatTime; } }

        /// <summary>
        /// Builds a fresh wrapper list on each read, so adding or removing items in it does not
        /// change Data.GoodsList.
        /// </summary>
        public GoodsEntryList TheGoodsEntryList { get { return new GoodsEntryList(Data.GoodsList); } }
    }

    public class GoodsEntryList : List<GoodsEntry>
    {
        internal GoodsEntryList(List<Db.GoodsEntry> list)
        {
            foreach (Db.GoodsEntry e in list)
                Add(new GoodsEntry(e));
        }
    }

    /// <summary>
    /// 采购入库分录
    /// </summary>
    public class GoodsEntry
    {
        internal readonly Db.GoodsEntry Data;

        internal GoodsEntry(Db.GoodsEntry data)
        {
            Data = data;
        }

        /// <summary>
        /// Falls back to a new, empty Db.Goods when the entry has no linked goods, so Encoding,
        /// BarCode and Unit return that empty object's values instead of throwing.
        /// </summary>
        private Db.Goods Goods { get { return Data.OwnGoods ?? new Db.Goods(); } }

        /// <summary>
        /// Warehouse.Of likewise substitutes an empty warehouse for a missing one.
        /// </summary>
        public Warehouse TheWarehouse { get { return Warehouse.Of(Data.TheWarehouse); } }

        public string Encoding { get { return Goods.Encoding; } }

        public string BarCode { get { return Goods.BarCode; } }

        public string Name { get { return Data.Name; } }

        public string Unit { get { return Goods.Unit; } }

        public float Number { get { return Data.Number; } }

        public decimal Preference { get { return Data.Preference; } }

        /// <summary>
        /// Unit amount times quantity, with the float quantity converted to decimal first; for
        /// example Preference 12.50 and Number 3 give 37.50.
        /// </summary>
        public decimal Total { get { return Data.Preference * (decimal)Data.Number; } }
    }

    /// <summary>
    /// 材料领用单
    /// </summary>
    public class GoodsInner
    {
        internal readonly Db.GoodsInner Data;

        internal GoodsInner(Db.GoodsInner data)
        {
            Data = data;
        }

        public static GoodsInner NewGoodsInner()
        {
            Db.GoodsInner data = new Db.GoodsInner();
            // Same creation pattern as NewGoodsStock: local time stamped and nothing saved.
            data.CreatTime = DateTime.Now;
            return new GoodsInner(data);
        }

        public static GoodsInner getPrevGoodsInner(GoodsInner cur)
        {
            // cur must be non-null; as with purchase receipts, no filter is passed.
            Db.GoodsInner data = DataPortal.GetPrev(cur.Data, null);
            return data == null ? null : new GoodsInner(data);
        }

        public string WorkId { get { return Data.WorkId; } set { Data.WorkId = value; } }

        public string Memo { get { return Data.Memo; } }

        public DateTime CreatTime { get { return Data.CreatTime; } }

        public string OptPerson { get { return Data.OptPerson; } }

        /// <summary>
        /// Rebuilt on every read, like the purchase receipt's entry list.
        /// </summary>
        public GoodsInnerEntryList TheGoodsEntryList { get { return new GoodsInnerEntryList(Data.GoodsList); } }
    }

    public class GoodsInnerEntryList : List<GoodsInnerEntry>
    {
        internal GoodsInnerEntryList(List<Db.GoodsInnerEntry> list)
        {
            foreach (Db.GoodsInnerEntry e in list)
                Add(new GoodsInnerEntry(e));
        }
    }

    /// <summary>
    /// 材料领用分录
    /// </summary>
    public class GoodsInnerEntry
    {
        internal readonly Db.GoodsInnerEntry Data;

        internal GoodsInnerEntry(Db.GoodsInnerEntry data)
        {
            Data = data;
        }

        /// <summary>
        /// Same empty-goods fallback as GoodsEntry; requisition entries expose no price, total or
        /// warehouse.
        /// </summary>
        private Db.Goods Goods { get { return Data.OwnGoods ?? new Db.Goods(); } }

        public string Encoding { get { return Goods.Encoding; } }

        public string BarCode { get { return Goods.BarCode; } }

        public string Name { get { return Data.Name; } }

        public string Unit { get { return Goods.Unit; } }

        public float Number { get { return Data.Number; } }
    }
}

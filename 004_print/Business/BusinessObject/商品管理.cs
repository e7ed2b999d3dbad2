/*
 * Wraps six kinds of stored goods documents, each in its own namespace, together with their line
 * entries. The six are purchase returns, sales returns, opening stocktakes, warehouse transfers,
 * stock profit-and-loss counts and transfers between enterprises. Each document wrapper holds one
 * Db record, stamps CreatTime with local time when a new record is built, and rebuilds its entry
 * list from the Db list on each read. Four of them call DataPortal.GetPrev to fetch an earlier
 * saved record. Entries replace missing linked goods, warehouse or log records with new empty Db
 * objects. Return entries take their goods, warehouse and unit price from the linked stock or sale
 * log, and the stocktake lookup filters saved records by the warehouse's database ID.
 */
using System;
using System.Collections.Generic;
using Db = DbPersistence.DbObject;
using DbRedeploy = DbPersistence.DbObject.商品管理.商品单据.商品调拨单;
using DbRemote = DbPersistence.DbObject.商品管理.商品单据.商品远程调拨单;

namespace Business.BusinessObject.商品管理.采购退货单
{
    /// <summary>
    /// 采购退货单
    /// </summary>
    public class GoodsStockReturn
    {
        internal readonly Db.GoodsStockReturn Data;

        internal GoodsStockReturn(Db.GoodsStockReturn data)
        {
            Data = data;
        }

        public static GoodsStockReturn NewGoodsStockReturn()
        {
            Db.GoodsStockReturn data = new Db.GoodsStockReturn();
            data.CreatTime = DateTime.Now;
            return new GoodsStockReturn(data);
        }

        public static GoodsStockReturn getPrevGoodsStockReturn(GoodsStockReturn cur)
        {
            // cur must be non-null because its Data is read; the null second argument applies no
            // filter, unlike the warehouse predicate in GetGoodsStocktake.
            Db.GoodsStockReturn data = DataPortal.GetPrev(cur.Data, null);
            return data == null ? null : new GoodsStockReturn(data);
        }

        public string WorkId { get { return Data.WorkId; } set { Data.WorkId = value; } }

        public string OptPerson { get { return Data.OptPerson; } set { Data.OptPerson = value; } }

        public EPaySettleType SettleType
        {
            // Converted by underlying value between the business and Db enums, so their member
            // order must agree.
            get { return (EPaySettleType)Data.SettleType; }
            set { Data.SettleType = (Db.EPaySettleType)value; }
        }

        public string Memo { get { return Data.Memo; } }

        public decimal GoodsMoney { get { return Data.TotaleMoney; } }

        public string CustomerName { get { return Data.CustomerName; } }

        public decimal AdvanceMoney { get { return Data.AdvanceMoney; } }

        public DateTime CreatTime { get { return Data.CreatTime; } }

        /// <summary>
        /// A new wrapper list on every read; changes to it are not written back.
        /// </summary>
        public GoodsStockReturnEntryList TheGoodsEntryList { get { return new GoodsStockReturnEntryList(Data.GoodsList); } }
    }

    public class GoodsStockReturnEntryList : List<GoodsStockReturnEntry>
    {
        internal GoodsStockReturnEntryList(List<Db.GoodsStockReturnEntry> list)
        {
            foreach (Db.GoodsStockReturnEntry e in list)
                Add(new GoodsStockReturnEntry(e));
        }
    }

    /// <summary>
    /// 采购退货分录，仓库、商品与进价取自所退的采购记录
    /// </summary>
    public class GoodsStockReturnEntry
    {
        internal readonly Db.GoodsStockReturnEntry Data;

        internal GoodsStockReturnEntry(Db.GoodsStockReturnEntry data)
        {
            Data = data;
        }

        /// <summary>
        /// The stock log this return refers to, or an empty log when none is linked; goods,
        /// warehouse and price are all read from it.
        /// </summary>
        private Db.GoodsStockLog Log { get { return Data.StockLog ?? new Db.GoodsStockLog(); } }

        /// <summary>
        /// Falls back twice: a missing log gives an empty log, and a log without goods gives an
        /// empty goods.
        /// </summary>
        private Db.Goods Goods { get { return Log.OwnGoods ?? new Db.Goods(); } }

        public Warehouse stockWarehouse { get { return Warehouse.Of(Log.StockWare); } }

        public string Encoding { get { return Goods.Encoding; } }

        public string BarCode { get { return Goods.BarCode; } }

        /// <summary>
        /// Name and Number come from the return entry itself, unlike the fields read from the log.
        /// </summary>
        public string Name { get { return Data.Name; } }

        public string Unit { get { return Goods.Unit; } }

        public float Number { get { return Data.Number; } }

        /// <summary>
        /// The unit price recorded on the stock log, not a price stored on the return entry.
        /// </summary>
        public decimal StockPreference { get { return Log.Money; } }

        /// <summary>
        /// For example, a logged price of 5.50 and Number 4 give 22.00; with no log linked, the
        /// empty log's Money is used.
        /// </summary>
        public decimal Total { get { return StockPreference * (decimal)Data.Number; } }
    }
}

namespace Business.BusinessObject.商品管理.销售退货单
{
    /// <summary>
    /// 销售退货单
    /// </summary>
    public class GoodsSaleReturn
    {
        internal readonly Db.GoodsSaleReturn Data;

        /// <summary>
        /// Public constructor, so code outside the assembly can wrap an existing Db sales return.
        /// </summary>
        public GoodsSaleReturn(Db.GoodsSaleReturn data)
        {
            Data = data;
        }

        public static GoodsSaleReturn NewGoodsSaleReturn()
        {
            Db.GoodsSaleReturn data = new Db.GoodsSaleReturn();
            data.CreatTime = DateTime.Now;
            return new GoodsSaleReturn(data);
        }

        /// <summary>
        /// 有退货商品的单据才有效
        /// </summary>
        public bool IsValid { get { return Data.GoodsList.Count > 0; } }

        /// <summary>
        /// Setters here and below write straight into the wrapped Db record.
        /// </summary>
        public string WorkId { get { return Data.WorkId; } set { Data.WorkId = value; } }

        public string OptPerson { get { return Data.OptPerson; } set { Data.OptPerson = value; } }

        public EPaySettleType SettleType
        {
            get { return (EPaySettleType)Data.SettleType; }
            // Same by-value enum conversion as the purchase return.
            set { Data.SettleType = (Db.EPaySettleType)value; }
        }

        public string Memo { get { return Data.Memo; } }

        /// <summary>
        /// Returned as the Db interface without a business wrapper, so callers act directly on the
        /// record's customer object.
        /// </summary>
        public Db.ICustomer Customer { get { return Data.Customer; } }

        public decimal GoodsMoney { get { return Data.TotaleMoney; } }

        public decimal AdvanceMoney { get { return Data.AdvanceMoney; } }

        public DateTime CreatTime { get { return Data.CreatTime; } }

        /// <summary>
        /// Rebuilt on every read, so IsValid and this list both reflect the current Db list.
        /// </summary>
        public GoodsSaleReturnEntryList TheGoodsEntryList { get { return new GoodsSaleReturnEntryList(Data.GoodsList); } }
    }

    public class GoodsSaleReturnEntryList : List<GoodsSaleReturnEntry>
    {
        internal GoodsSaleReturnEntryList(List<Db.GoodsSaleReturnEntry> list)
        {
            foreach (Db.GoodsSaleReturnEntry e in list)
                Add(new GoodsSaleReturnEntry(e));
        }
    }

    /// <summary>
    /// 销售退货分录，仓库、商品与实售价取自所退的销售记录
    /// </summary>
    public class GoodsSaleReturnEntry
    {
        internal readonly Db.GoodsSaleReturnEntry Data;

        internal GoodsSaleReturnEntry(Db.GoodsSaleReturnEntry data)
        {
            Data = data;
        }

        /// <summary>
        /// Same fallback chain as the purchase return entry, but through the sale log.
        /// </summary>
        private Db.GoodsSaleLog Log { get { return Data.SaleLog ?? new Db.GoodsSaleLog(); } }

        private Db.Goods Goods { get { return Log.OwnGoods ?? new Db.Goods(); } }

        public Warehouse stockWarehouse { get { return Warehouse.Of(Log.StockWare); } }

        public string Encoding { get { return Goods.Encoding; } }

        public string BarCode { get { return Goods.BarCode; } }

        public string Name { get { return Data.Name; } }

        public string Unit { get { return Goods.Unit; } }

        /// <summary>
        /// Unit price taken from the sale log, or from the empty log when none is linked.
        /// </summary>
        public decimal SalePreference { get { return Log.Money; } }

        public float Number { get { return Data.Number; } }

        /// <summary>
        /// For example, SalePreference 30 and Number 1.5 give 45.0; the float Number is converted
        /// to decimal before multiplying.
        /// </summary>
        public decimal Total { get { return SalePreference * (decimal)Data.Number; } }
    }
}

namespace Business.BusinessObject.商品管理.商品期初盘点
{
    /// <summary>
    /// 商品期初盘点（期初库存）
    /// </summary>
    public class GoodsStocktake
    {
        internal readonly Db.GoodsStocktake Data;

        internal GoodsStocktake(Db.GoodsStocktake data)
        {
            Data = data;
        }

        /// <summary>
        /// 该仓库最近保存的期初盘点，没有时为该仓库的新盘点单
        /// </summary>
        public static GoodsStocktake GetGoodsStocktake(Warehouse theWarehouse)
        {
            // Gets the database container so warehouses can be compared by stored ID rather than
            // by object reference.
            DbPersistence.IObjectDatabase db = DbPersistence.DatabaseManager.dbManager.GetDbcontainer;
            // theWarehouse must be non-null because its Data is read.
            long warehouseId = db.GetID(theWarehouse.Data);
            // Keeps only stocktakes whose warehouse has the same database ID, so a different
            // in-memory instance of the same stored warehouse still matches.
            Db.GoodsStocktake data = DataPortal.GetPrev<Db.GoodsStocktake>(null, d => db.GetID(d.TheWarehouse) == warehouseId);
            // If no saved stocktake is found for this warehouse, a new one is built in memory,
            // bound to the warehouse and time-stamped, but not saved here.
            if (data == null)
            {
                data = new Db.GoodsStocktake();
                data.TheWarehouse = theWarehouse.Data;
                data.CreatTime = DateTime.Now;
            }
            return new GoodsStocktake(data);
        }

        public string Memo { get { return Data.Memo; } }

        public string WorkId { get { return Data.WorkId; } }

        public DateTime CreatTime { get { return Data.CreatTime; } }

        /// <summary>
        /// An empty warehouse is substituted when none is linked.
        /// </summary>
        public Warehouse TheWarehouse { get { return Warehouse.Of(Data.TheWarehouse); } }

        public decimal TotaleMoney { get { return Data.TotaleMoney; } }

        public string OptPerson { get { return Data.OptPerson; } }

        /// <summary>
        /// Rebuilt on every read, so changes to the returned list are not written back.
        /// </summary>
        public GoodsStocktakeEntryList TheGoodsEntryList { get { return new GoodsStocktakeEntryList(Data.GoodsList); } }
    }

    public class GoodsStocktakeEntryList : List<GoodsStocktakeEntry>
    {
        internal GoodsStocktakeEntryList(List<Db.GoodsStocktakeEntry> list)
        {
            foreach (Db.GoodsStocktakeEntry e in list)
                Add(new GoodsStocktakeEntry(e));
        }
    }

    /// <summary>
    /// 期初盘点分录
    /// </summary>
    public class GoodsStocktakeEntry
    {
        internal readonly Db.GoodsStocktakeEntry Data;

        internal GoodsStocktakeEntry(Db.GoodsStocktakeEntry data)
        {
            Data = data;
        }

        /// <summary>
        /// Empty-goods fallback so the display fields can be read when no goods is linked.
        /// </summary>
        private Db.Goods Goods { get { return Data.OwnGoods ?? new Db.Goods(); } }

        public string Encoding { get { return Goods.Encoding; } }

        public string BarCode { get { return Goods.BarCode; } }

        public string Name { get { return Data.Name; } }

        public string Unit { get { return Goods.Unit; } }

        public float Number { get { return Data.Number; } }

        public decimal BuyMoney { get { return Data.BuyMoney; } }

        /// <summary>
        /// Purchase price times counted quantity; for example BuyMoney 8 and Number 10 give 80.
        /// </summary>
        public decimal Total { get { return Data.BuyMoney * (decimal)Data.Number; } }
    }
}

namespace Business.BusinessObject.商品管理.商品调拨单
{
    /// <summary>
    /// 商品调拨单
    /// </summary>
    public class GoodsRedeploy
    {
        internal readonly DbRedeploy.GoodsRedeploy Data;

        internal GoodsRedeploy(DbRedeploy.GoodsRedeploy data)
        {
            Data = data;
        }

        public static GoodsRedeploy NewGoodsRedeploy()
        {
            DbRedeploy.GoodsRedeploy data = new DbRedeploy.GoodsRedeploy();
            data.CreatTime = DateTime.Now;
            return new GoodsRedeploy(data);
        }

        public static GoodsRedeploy getPrevGoodsRedeploy(GoodsRedeploy cur)
        {
            // cur must be non-null; as for the other documents, no filter is passed.
            DbRedeploy.GoodsRedeploy data = DataPortal.GetPrev(cur.Data, null);
            return data == null ? null : new GoodsRedeploy(data);
        }

        public string WorkId { get { return Data.WorkId; } set { Data.WorkId = value; } }

        public Warehouse OriginalityWarehouse
        {
            get { return Warehouse.Of(Data.OriginalityWarehouse); }
            // value must be non-null; its Db warehouse is stored by reference, whereas the getter
            // tolerates a missing warehouse.
            set { Data.OriginalityWarehouse = value.Data; }
        }

        public Warehouse TargetWarehouse
        {
            get { return Warehouse.Of(Data.TargetWarehouse); }
            // Same contract as OriginalityWarehouse: a null-tolerant getter and a setter that
            // needs a non-null value.
            set { Data.TargetWarehouse = value.Data; }
        }

        public string Memo { get { return Data.Memo; } }

        public DateTime CreatTime { get { return Data.CreatTime; } }

        public string OptPerson { get { return Data.OptPerson; } }

        /// <summary>
        /// Built from the Db list named TheGoodsEntryList rather than GoodsList, and rebuilt on
        /// every read.
        /// </summary>
        public GoodsRedeployEntryList TheGoodsEntryList { get { return new GoodsRedeployEntryList(Data.TheGoodsEntryList); } }
    }

    public class GoodsRedeployEntryList : List<GoodsRedeployEntry>
    {
        internal GoodsRedeployEntryList(List<DbRedeploy.GoodsRedeployEntry> list)
        {
            foreach (DbRedeploy.GoodsRedeployEntry e in list)
                Add(new GoodsRedeployEntry(e));
        }
    }

    /// <summary>
    /// 调拨分录
    /// </summary>
    public class GoodsRedeployEntry
    {
        internal readonly DbRedeploy.GoodsRedeployEntry Data;

        internal GoodsRedeployEntry(DbRedeploy.GoodsRedeployEntry data)
        {
            Data = data;
        }

        /// <summary>
        /// Empty-goods fallback, as in the other entries.
        /// </summary>
        private Db.Goods Goods { get { return Data.OwnGoods ?? new Db.Goods(); } }

        public string Encoding { get { return Goods.Encoding; } }

        public string BarCode { get { return Goods.BarCode; } }

        public string Name { get { return Data.Name; } }

        public string Unit { get { return Goods.Unit; } }

        public float Number { get { return Data.Number; } }
    }
}

namespace Business.BusinessObject.商品管理.商品库存盘点盈亏
{
    /// <summary>
    /// 商品库存盘点盈亏（商品损溢）
    /// </summary>
    public class GoodsProfitAndLoss
    {
        internal readonly Db.GoodsProfitAndLoss Data;

        internal GoodsProfitAndLoss(Db.GoodsProfitAndLoss data)
        {
            Data = data;
        }

        public static GoodsProfitAndLoss NewGoodsProfitAndLoss(Warehouse theWarehouse)
        {
            Db.GoodsProfitAndLoss data = new Db.GoodsProfitAndLoss();
            // theWarehouse must be non-null; the record is bound to its Db warehouse when it is
            // created.
            data.TheWarehouse = theWarehouse.Data;
            data.CreatTime = DateTime.Now;
            return new GoodsProfitAndLoss(data);
        }

        public static GoodsProfitAndLoss getPrevGoodsProfitAndLoss(GoodsProfitAndLoss cur)
        {
            // cur must be non-null; no warehouse predicate is passed, unlike the stocktake lookup.
            Db.GoodsProfitAndLoss data = DataPortal.GetPrev(cur.Data, null);
            return data == null ? null : new GoodsProfitAndLoss(data);
        }

        public string Memo { get { return Data.Memo; } }

        public string WorkId { get { return Data.WorkId; } }

        /// <summary>
        /// Empty warehouse when none is linked.
        /// </summary>
        public Warehouse TheWarehouse { get { return Warehouse.Of(Data.TheWarehouse); } }

        public DateTime CreatTime { get { return Data.CreatTime; } }

        public string OptPerson { get { return Data.OptPerson; } }

        public GoodsProfitAndLossEntryList TheGoodsEntryList { get { return new GoodsProfitAndLossEntryList(Data.GoodsList); } }
    }

    public class GoodsProfitAndLossEntryList : List<GoodsProfitAndLossEntry>
    {
        internal GoodsProfitAndLossEntryList(List<Db.GoodsProfitAndLossEntry> list)
        {
            foreach (Db.GoodsProfitAndLossEntry e in list)
                Add(new GoodsProfitAndLossEntry(e));
        }
    }

    /// <summary>
    /// 盘点盈亏分录
    /// </summary>
    public class GoodsProfitAndLossEntry
    {
        internal readonly Db.GoodsProfitAndLossEntry Data;

        internal GoodsProfitAndLossEntry(Db.GoodsProfitAndLossEntry data)
        {
            Data = data;
        }

        /// <summary>
        /// Empty-goods fallback when no goods is linked.
        /// </summary>
        private Db.Goods Goods { get { return Data.OwnGoods ?? new Db.Goods(); } }

        public string Encoding { get { return Goods.Encoding; } }

        public string BarCode { get { return Goods.BarCode; } }

        public string Name { get { return Data.Name; } }

        public string Unit { get { return Goods.Unit; } }

        public float Number { get { return Data.Number; } }

        /// <summary>
        /// Number and TakeNumber are both passed through unchanged; no difference between them is
        /// computed here.
        /// </summary>
        public float TakeNumber { get { return Data.TakeNumber; } }
    }
}

namespace Business.BusinessObject.商品管理.商品远程调拨单
{
    /// <summary>
    /// 商品远程调拨单（店间调拨）
    /// </summary>
    public class GoodsRemoteRedeploy
    {
        internal readonly DbRemote.GoodsRemoteRedeploy Data;

        /// <summary>
        /// Public constructor, so code outside the assembly can wrap an existing Db record.
        /// </summary>
        public GoodsRemoteRedeploy(DbRemote.GoodsRemoteRedeploy data)
        {
            Data = data;
        }

        public static GoodsRemoteRedeploy NewGoodsRemoteRedeploy()
        {
            DbRemote.GoodsRemoteRedeploy data = new DbRemote.GoodsRemoteRedeploy();
            data.CreatTime = DateTime.Now;
            return new GoodsRemoteRedeploy(data);
        }

        public string WorkId { get { return Data.WorkId; } set { Data.WorkId = value; } }

        public string Memo { get { return Data.Memo; } }

        public DateTime CreatTime { get { return Data.CreatTime; } }

        /// <summary>
        /// Enterprises are identified here only by name strings, not by warehouse objects as in
        /// GoodsRedeploy.
        /// </summary>
        public string OriginalityEnterpriseName { get { return Data.OriginalityEnterpriseName; } }

        public string TargetEnterpriseName { get { return Data.TargetEnterpriseName; } }

        public string OptPerson { get { return Data.OptPerson; } }

        /// <summary>
        /// A fresh wrapper list on each read, built from the Db TheGoodsEntryList.
        /// </summary>
        public GoodsRemoteRedeployEntryList TheGoodsEntryList { get { return new GoodsRemoteRedeployEntryList(Data.TheGoodsEntryList); } }
    }

    public class GoodsRemoteRedeployEntryList : List<GoodsRemoteRedeployEntry>
    {
        internal GoodsRemoteRedeployEntryList(List<DbRemote.GoodsRemoteRedeployEntry> list)
        {
            foreach (DbRemote.GoodsRemoteRedeployEntry e in list)
                Add(new GoodsRemoteRedeployEntry(e));
        }
    }

    /// <summary>
    /// 远程调拨分录
    /// </summary>
    public class GoodsRemoteRedeployEntry
    {
        internal readonly DbRemote.GoodsRemoteRedeployEntry Data;

        internal GoodsRemoteRedeployEntry(DbRemote.GoodsRemoteRedeployEntry data)
        {
            Data = data;
        }

        /// <summary>
        /// Empty-goods fallback when no goods is linked, so Encoding, BarCode and Unit never
        /// dereference null.
        /// </summary>
        private Db.Goods Goods { get { return Data.OwnGoods ?? new Db.Goods(); } }

        public string Encoding { get { return Goods.Encoding; } }

        public string BarCode { get { return Goods.BarCode; } }

        public string Name { get { return Data.Name; } }

        public string Unit { get { return Goods.Unit; } }

        public float Number { get { return Data.Number; } }
    }
}

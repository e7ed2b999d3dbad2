/*
 * Aggregates the stock of one goods item across warehouses. Its per-warehouse entries are loaded
 * lazily by goods id from the shared database container. Money and Number sum those entries, and
 * the warehouse lookups return one entry's figures or a price-level count. CollectStock copies the
 * totals into the GoodsStockCollect snapshot, and Replication re-points the entries at a given
 * goods item and at the destination copies of their warehouses. OwnGoodsID must be set before any
 * read, or the entry list stays empty.
 */
using System;
using System.Collections.Generic;

namespace DbPersistence.DbObject.商品管理.库存管理
{
    /// <summary>
    /// 库存
    /// </summary>
    public class GoodsStorage
    {
        int _OwnGoodsID = 0;
        /// <summary>
        /// 所属商品ID
        /// </summary>
        public int OwnGoodsID
        {
            get { return _OwnGoodsID; }
            set { _OwnGoodsID = value; }
        }

        /// <summary>
        /// Snapshot of the totals; it is refreshed only by CollectStock.
        /// </summary>
        GoodsStockCollect _GoodsStockcollects = new GoodsStockCollect();
        /// <summary>
        /// 库存统计
        /// </summary>
        public GoodsStockCollect GoodsStockcollects
        {
            get { return _GoodsStockcollects; }
            set { _GoodsStockcollects = value; }
        }
        /// <summary>
        /// 金额
        /// </summary>
        public decimal Money
        {
            get
            {
                decimal total = 0;
                // Reading the list through the property may trigger the lazy load; null entries
                // are skipped.
                foreach (var entry in StorageEntryList)
                {
                    if (entry != null)
                        total += entry.TotalBuyMoney;
                }
                return total;
            }
        }
        /// <summary>
        /// 数量
        /// </summary>
        public float Number
        {
            get
            {
                float total = 0;
                // An exception while summing reaches the caller; no partial total is returned.
                try
                {
                    if (StorageEntryList != null)
                    {
                        foreach (var entry in StorageEntryList)
                        {
                            if (entry != null)
                                total += entry.TotalNumber;
                        }
                    }
                    return total;
                }
                catch
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Entries per warehouse for this goods item, each carrying its own totals and price table.
        /// </summary>
        List<GoodsStorageEntry> _StorageEntryList = new List<GoodsStorageEntry>();

        public List<GoodsStorageEntry> StorageEntryList
        {
            get
            {
                // The query runs whenever the list is null or empty and a goods id is set, so a
                // goods item with no entries is queried again on every read.
                if ((_StorageEntryList == null || _StorageEntryList.Count <= 0) && this.OwnGoodsID > 0)
                    _StorageEntryList = DatabaseManager.dbManager.GetDbcontainer.QueryList<GoodsStorageEntry>("_GoodsId", this.OwnGoodsID);
                return _StorageEntryList;
            }
            set { _StorageEntryList = value; }
        }

        internal float GetGoodsStockNumber(Warehouse theWarehouse)
        {
            // A null warehouse asks for the total across all warehouses.
            if (theWarehouse == null) return this.Number;
            if (StorageEntryList != null)
            {
                foreach (var entry in StorageEntryList)
                {
                    // The first entry whose warehouse equals the argument wins; no match gives 0.
                    if (entry != null && entry.TheWarehouse != null && entry.TheWarehouse.Equals(theWarehouse))
                        return entry.TotalNumber;
                }
            }
            return 0;
        }

        internal decimal GetGoodsStockMoney(Warehouse theWarehouse)
        {
            // Like GetGoodsStockNumber, but sums cost money, with null meaning all warehouses.
            if (theWarehouse == null) return this.Money;
            if (StorageEntryList != null)
            {
                foreach (var entry in StorageEntryList)
                {
                    if (entry != null && entry.TheWarehouse != null && entry.TheWarehouse.Equals(theWarehouse))
                        return entry.TotalBuyMoney;
                }
            }
            return 0;
        }
        /// <summary>
        /// 通过仓库查找到仓库的进仓库记录
        /// </summary>
        public GoodsStorageEntry getEntryByWarehouse(Warehouse ownWarehouse)
        {
            if (ownWarehouse == null) return null;
            if (this.StorageEntryList != null)
            {
                foreach (var entry in StorageEntryList)
                {
                    // Compares with the argument's Equals, so an entry without a warehouse simply
                    // fails to match.
                    if (entry != null && ownWarehouse.Equals(entry.TheWarehouse))
                        return entry;
                }
            }
            return null;
        }
        /// <summary>
        /// 通过仓库及价格查询当前商品在当前仓库的数量
        /// </summary>
        public float getWarehouseNumber(Warehouse theWarehouse, decimal buyMoney)
        {
            GoodsStorageEntry theEntry;
            // Unlike GetGoodsStockNumber, a null warehouse gives 0 here rather than the overall
            // total.
            if (theWarehouse == null) return 0;
            theEntry = this.getEntryByWarehouse(theWarehouse);
            if (theEntry != null)
            {
                // Narrows from the warehouse entry to the quantity held at one purchase price.
                GoodsStorageTableOfPrice theStorage = theEntry.GetStorageTableOfPrice(buyMoney);
                if (theStorage != null) return theStorage.Number;
            }
            return 0;
        }
        /// <summary>
        /// 归集数据
        /// </summary>
        public void CollectStock()
        {
            if (this._GoodsStockcollects != null)
            {
                // Each total is written only if it differs from the snapshot, and LastTicks is
                // stamped only when something changed. For example, if money moves from 100 to 120
                // while the number is unchanged, Money is updated and LastTicks is stamped; with
                // no change, LastTicks keeps its old value.
                bool changed = false;
                decimal money = this.Money;
                if (this._GoodsStockcollects.Money != money)
                {
                    this._GoodsStockcollects.Money = money;
                    changed = true;
                }
                float number = this.Number;
                if (this._GoodsStockcollects.Number != number)
                {
                    this._GoodsStockcollects.Number = number;
                    changed = true;
                }
                if (changed) this._GoodsStockcollects.LastTicks = DateTime.Now.Ticks;
            }
        }

        internal void Replication(IObjectDatabase destination, Goods theGoods)
        {
            // Entries are updated in memory only; nothing is saved here.
            if (theGoods == null) return;
            if (this.GoodsStockcollects != null)
            {
                this.GoodsStockcollects.OwnGoods = theGoods;
            }
            if (this.StorageEntryList != null)
            {
                foreach (var item in this.StorageEntryList)
                {
                    if (item == null) continue;
                    // Each entry is re-linked to the id of the goods item passed in, and its
                    // warehouse is replaced by the destination copy.
                    item.GoodsId = theGoods.ID;
                    if (item.TheWarehouse != null)
                        item.TheWarehouse = item.TheWarehouse.Replication(destination) as Warehouse;
                    // Leaves every entry with a non-null price list.
                    if (item.TableOfPriceList == null || item.TableOfPriceList.Count <= 0) item.TableOfPriceList = new List<GoodsStorageTableOfPrice>();
                }
            }
        }
    }
}

/*
 * Wraps stored work orders, with their service-project and goods-sale entries, plus warehouses,
 * the warehouse list and customers, as business objects over Db records. Each wrapper holds one Db
 * object and reads through to it. List properties convert the Db lists anew on every read with
 * ConvertAll. Missing linked objects (project, goods, warehouse, car) are replaced by freshly
 * created empty Db objects, so callers can read their fields without null checks. The business
 * EPaySettleType enum is converted to and from the Db enum by underlying value, so both must list
 * their members in the same order.
 */
using System;
using System.Collections.Generic;
using Business.BusinessObject.提成;
using Db = DbPersistence.DbObject;

namespace Business.BusinessObject
{
    /// <summary>
    /// 结算方式（与数据库中的结算类型按顺序对应）
    /// </summary>
    public enum EPaySettleType
    {
        /// <summary>
        /// Values run from 0 to 3 in declaration order; inserting or reordering members changes
        /// which stored settle type each one maps to.
        /// </summary>
        现金,
        银行,
        预付卡,
        挂帐
    }

    /// <summary>
    /// 工单
    /// </summary>
    public class WorkOrder
    {
        internal readonly Db.WorkOrder Data;

        internal WorkOrder(Db.WorkOrder data)
        {
            Data = data;
        }

        /// <summary>
        /// 最近保存的工单，没有时返回 null
        /// </summary>
        public static WorkOrder GetLastWorkOrder()
        {
            // The type argument is written out because it cannot be inferred from a null first
            // argument; a null result is passed on as null.
            Db.WorkOrder data = DataPortal.GetPrev<Db.WorkOrder>(null, null);
            return data == null ? null : new WorkOrder(data);
        }

        public string WorkId { get { return Data.WorkId; } }

        public string Memo { get { return Data.Memo; } }

        public string CustomerName { get { return Data.CustomerName; } }

        /// <summary>
        /// 工单的车辆，客户不是车辆时为空车辆
        /// </summary>
        public Db.Car CustomerCar { get { return Data.Customer as Db.Car ?? new Db.Car(); } }

        public List<WorkOrderProjectEntry> ProjectList
        {
            // ConvertAll returns a new list on each read, so changes to it are not written back to
            // Data.ProjectList.
            get { return Data.ProjectList.ConvertAll(e => new WorkOrderProjectEntry(e)); }
        }

        public List<GoodsSaleEntry> GoodsList
        {
            get { return Data.GoodsList.ConvertAll(e => new GoodsSaleEntry(e)); }
        }
    }

    /// <summary>
    /// 工单服务项目分录
    /// </summary>
    public class WorkOrderProjectEntry
    {
        internal readonly Db.WorkOrderProjectEntry Data;

        internal WorkOrderProjectEntry(Db.WorkOrderProjectEntry data)
        {
            Data = data;
        }

        /// <summary>
        /// Goes through GetOwnEntry, so a missing project yields the empty project's Encoding
        /// rather than an exception.
        /// </summary>
        public string Encoding { get { return GetOwnEntry().Encoding; } }

        public string Name { get { return Data.Name; } }

        public float Number { get { return Data.Number; } }

        /// <summary>
        /// 施工人员提成分录
        /// </summary>
        public List<EmployeeDeductEntry> TheEmployeeDeductEntryList
        {
            // A new wrapper list per read, as with ProjectList.
            get { return Data.DeductEntryList.ConvertAll(e => new EmployeeDeductEntry(e)); }
        }

        /// <summary>
        /// 所属服务项目
        /// </summary>
        public Db.BeautyProject GetOwnEntry()
        {
            // When no project is linked, each call returns a different new instance, so two
            // results cannot be compared by reference.
            return Data.OwnBeautyProject ?? new Db.BeautyProject();
        }
    }

    /// <summary>
    /// 工单商品销售分录
    /// </summary>
    public class GoodsSaleEntry
    {
        internal readonly Db.GoodsSaleEntry Data;

        internal GoodsSaleEntry(Db.GoodsSaleEntry data)
        {
            Data = data;
        }

        /// <summary>
        /// Empty-goods fallback so Encoding and Unit can be read when no goods is linked.
        /// </summary>
        private Db.Goods Goods { get { return Data.OwnGoods ?? new Db.Goods(); } }

        public string Encoding { get { return Goods.Encoding; } }

        public string Name { get { return Data.Name; } }

        public string Unit { get { return Goods.Unit; } }

        public float Number { get { return Data.Number; } }

        public Warehouse TheWarehouse { get { return Warehouse.Of(Data.TheWarehouse); } }
    }

    /// <summary>
    /// 仓库
    /// </summary>
    public class Warehouse
    {
        internal readonly Db.Warehouse Data;

        internal Warehouse(Db.Warehouse data)
        {
            Data = data;
        }

        /// <summary>
        /// Null-tolerant factory used by entry properties: a null Db warehouse becomes a new empty
        /// one, so Name can be read from it without a check.
        /// </summary>
        internal static Warehouse Of(Db.Warehouse data)
        {
            return new Warehouse(data ?? new Db.Warehouse());
        }

        public static Warehouse NewWarehouse()
        {
            return new Warehouse(new Db.Warehouse());
        }

        public string Name { get { return Data.Name; } }

        public override string ToString()
        {
            // Text-based displays of a Warehouse therefore show its Name, which is whatever the Db
            // object holds, possibly null.
            return Name;
        }
    }

    /// <summary>
    /// 仓库列表
    /// </summary>
    public class WarehouseList : List<Warehouse>
    {
        public static WarehouseList GetWarehouseList()
        {
            WarehouseList list = new WarehouseList();
            // Keeps the order in which DataPortal.Load yields warehouses; GetDefaultWarehouse
            // depends on that order.
            foreach (Db.Warehouse w in DataPortal.Load<Db.Warehouse>())
                list.Add(new Warehouse(w));
            return list;
        }

        /// <summary>
        /// 默认仓库：最先保存的仓库，没有仓库时为新仓库
        /// </summary>
        public Warehouse GetDefaultWarehouse()
        {
            // When the list is empty, a new unsaved warehouse is returned, and each call creates a
            // different one.
            return Count > 0 ? this[0] : Warehouse.NewWarehouse();
        }
    }

    /// <summary>
    /// 客户
    /// </summary>
    public class Customer
    {
        internal readonly Db.Customer Data;

        internal Customer(Db.Customer data)
        {
            Data = data;
        }

        public static Customer NewCustomer(string name)
        {
            Db.Customer data = new Db.Customer();
            // Only the name is set, and the customer is built in memory, not saved here.
            data.Name = name;
            return new Customer(data);
        }
    }
}

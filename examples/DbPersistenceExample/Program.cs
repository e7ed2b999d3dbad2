/*
 * Reads its arguments as kind-and-value pairs and saves one object per pair. It commits them once,
 * then prints every stored customer, warehouse and work order, including ones from earlier runs.
 * Finally it backs up the store and closes it.
 */
using System;
using DbPersistence;
using DbPersistence.DbObject;

namespace DbPersistenceExample
{
    /// <summary>
    /// Saves what its arguments name into the store under data/, lists what is stored, and backs it up under backup/.
    /// Arguments: customer NAME | warehouse NAME | workorder WORKID (a work order with one project and one goods entry).
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            IObjectDatabase db = DatabaseManager.dbManager.GetDbcontainer;
            // The i + 1 test drops a trailing argument with no value; e.g. five arguments still
            // give two pairs.
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "customer":
                        db.Save(new Customer { Name = args[i + 1] });
                        break;
                    case "warehouse":
                        db.Save(new Warehouse { Name = args[i + 1] });
                        break;
                    case "workorder":
                        // The totals are set by hand to match the two entries' prices, 80 and 45.
                        WorkOrder order = new WorkOrder { WorkId = args[i + 1], CreatTime = DateTime.Now, TotaleProj = 80, TotaleStuff = 45 };
                        order.ProjectList.Add(new WorkOrderProjectEntry { Name = "洗车", Price = 80, Number = 1 });
                        order.GoodsList.Add(new GoodsSaleEntry { Name = "机油", Price = 45, Number = 1 });
                        db.Save(order);
                        break;
                    // An unknown kind is reported and skipped, and the loop moves on to the next
                    // pair.
                    default:
                        Console.WriteLine("unknown kind: " + args[i]);
                        break;
                }
            }
            // The listing below runs after this single commit, reading back from the store.
            db.Commit();

            foreach (Customer c in db.Load<Customer>())
                Console.WriteLine("customer  " + c.Name);
            foreach (Warehouse w in db.Load<Warehouse>())
                Console.WriteLine("warehouse " + w.Name);
            foreach (WorkOrder o in db.Load<WorkOrder>())
                Console.WriteLine("workorder {0}  projects {1}  goods {2}  total {3}", o.WorkId, o.ProjectList.Count, o.GoodsList.Count, o.TotaleMoney);

            // Attached before BackupDatabase runs, so any backup notification it raises is
            // printed.
            DatabaseManager.OnDataBaseBackupHadle += file => Console.WriteLine("backup    " + file);
            Util.GetLastBackNumber();
            DatabaseManager.dbManager.BackupDatabase(Util.backDbFilePath(string.Empty));
            DatabaseManager.dbManager.CloseDatabase();
        }
    }
}

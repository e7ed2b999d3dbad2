/*
 * Integration tests for the db4o-backed persistence layer, run against the process-wide
 * DatabaseManager. Most tests start with Open, which closes whatever the manager holds, clears its
 * private instance field, forces the open type and points it at a new folder under a per-run temp
 * root. Reopen then closes the container and asks for it again, so reads after it see only what
 * was committed to disk. The tests cover open types, the separate report store, field and
 * condition queries, ids and UUIDs, backup and restore, backup naming, defragmenting, replication
 * into another file, and some entity arithmetic that needs no database. All of them share the
 * manager's static state, so they run in the collection that turns off parallel runs.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using Db4objects.Db4o.Ext;
using Db4objects.Db4o.Query;
using DbPersistence;
using DbPersistence.DbObject;
using DbPersistence.DbObject.会员管理;
using DbPersistence.DbObject.商品管理.库存管理;
using DbPersistence.DbObject.财务管理;
using DbPersistence.Impdb4oPersistence;
using DbPersistence.ImpPersistence;
using Xunit;

namespace Tests
{
    /// <summary>DatabaseManager is a process-wide singleton that reads appSettings once: its tests run one at a time.</summary>
    [CollectionDefinition("Database", DisableParallelization = true)]
    public class DatabaseCollection { }

    [Collection("Database")]
    public class DbPersistenceTests
    {
        /// <summary>
        /// Every data folder these tests create sits under this one root, which has a new GUID each
        /// run, so leftovers from earlier runs are never reopened.
        /// </summary>
        static readonly string Root = Path.Combine(Path.GetTempPath(), "dbpersist-tests", Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Backup and log paths are checked against the application base directory, not the temp
        /// root.
        /// </summary>
        static readonly string BaseDir = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// Each call gives a folder name that has not been used, so a test starts on an empty store
        /// unless it passes a folder in.
        /// </summary>
        static string NewDir() => Path.Combine(Root, Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Closes what the manager holds, gives a new manager the open type (appSettings are read once, and Mono
        /// keeps them for the process) and points it at a new data folder.
        /// </summary>
        internal static IObjectDatabase Open(string openType = "localServer", string dir = null)
        {
            // The old manager is closed first because after the next line it can no longer be
            // reached through dbManager, and its open files would stay held.
            DatabaseManager.dbManager.CloseDatabase();
            typeof(DatabaseManager).GetField("_inst", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // The open type is written straight into the private field because appSettings are
            // read only once. Enum.Parse throws for any name that OpenDatabaseType does not
            // define.
            typeof(DatabaseManager).GetField("openType", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(DatabaseManager.dbManager, Enum.Parse(typeof(OpenDatabaseType), openType));
            DatabaseManager.dbManager.ReOpenDatabase(dir ?? NewDir());
            return DatabaseManager.dbManager.GetDbcontainer;
        }

        static IObjectDatabase Reopen()
        {
            // The tests rely on GetDbcontainer opening the same folder again after the close, so
            // the objects found afterwards were read back from the file.
            DatabaseManager.dbManager.CloseDatabase();
            return DatabaseManager.dbManager.GetDbcontainer;
        }

        static WorkOrder Order(string workId, decimal proj, string memo)
        {
            // TotaleStuff is fixed at 5 and only the id, project total and memo vary. The
            // condition tests below depend on those three fields.
            return new WorkOrder { WorkId = workId, TotaleProj = proj, TotaleStuff = 5, Memo = memo, CreatTime = DateTime.Now };
        }

        [Theory]
        [InlineData("single")]
        [InlineData("localServer")]
        [InlineData("remoteServer")]
        public void EachOpenTypeKeepsWhatIsSavedAcrossAClose(string openType)
        {
            IObjectDatabase db = Open(openType);
            db.Save(new Customer { Name = "张三" });
            db.Commit();
            db = Reopen();

            Assert.Equal("张三", db.Query<Customer>("_Name", "张三").Name);
            // For every open type the main store file must exist where Util.dbFilePath puts it.
            Assert.True(File.Exists(Util.dbFilePath(Util.YapFileName)));
            if (openType == "remoteServer")
            {
                // Only the remote type is checked against the configured server values. The port
                // is compared as text because appSettings hold strings.
                Assert.Equal(ConfigurationManager.AppSettings["serverPort"], Util.dbServerPort.ToString());
                Assert.Equal(ConfigurationManager.AppSettings["userName"], Util.userName);
                Assert.Equal(ConfigurationManager.AppSettings["passWord"], Util.passWord);
            }
        }

        [Fact]
        public void ReportStoreIsSeparateAndReopenMovesToAnotherFolder()
        {
            string first = NewDir(), second = NewDir();
            IObjectDatabase db = Open("localServer", first);
            IObjectDatabase report = DatabaseManager.dbManager.GetOtherDbcontainer;
            report.Save(new Warehouse { Name = "报表库" });
            report.Commit();
            db.Save(new Warehouse { Name = "一号库" });
            db.Commit();
            // Single() would throw if the report store's warehouse had leaked into the main store.
            Assert.Equal("一号库", db.Load<Warehouse>().Single().Name);

            // Moving to a new folder gives both containers empty stores, and the files left in the
            // first folder keep its data for the move back.
            DatabaseManager.dbManager.ReOpenDatabase(second);
            Assert.Empty(DatabaseManager.dbManager.GetDbcontainer.Load<Warehouse>());
            Assert.Empty(DatabaseManager.dbManager.GetOtherDbcontainer.Load<Warehouse>());
            Assert.True(File.Exists(Path.Combine(first, Util.OtherYapFileName)));

            DatabaseManager.dbManager.ReOpenDatabase(first);
            Assert.Equal("一号库", DatabaseManager.dbManager.GetDbcontainer.Load<Warehouse>().Single().Name);
            Assert.Equal("报表库", DatabaseManager.dbManager.GetOtherDbcontainer.Load<Warehouse>().Single().Name);
        }

        [Fact]
        public void SavedObjectsAreFoundAfterAReopenAndDeletesNeedACommit()
        {
            IObjectDatabase db = Open();
            db.Save(new Warehouse { Name = "一号库", Encoding = "W1", WareAdmin = "王" });
            db.Save(new Warehouse { Name = "二号库", Encoding = "W2", WareAdmin = "王" });
            db.Save(new Warehouse { Name = "三号库", Encoding = "W3", WareAdmin = "李" });
            db.Commit();
            db = Reopen();

            Assert.Equal("二号库", db.Query<Warehouse>("_Name", "二号库").Name);
            // A lookup that matches nothing returns null rather than throwing.
            Assert.Null(db.Query<Warehouse>("_Name", "四号库"));
            // With the boolean flags, the lookup no longer needs an exact match. From W1, the
            // flags (true, true) are expected to give W2 and (false, true) to give W3, and from W3
            // the flags (false, false) are expected to give W2.
            Assert.Equal("二号库", db.Query<Warehouse>("_Encoding", "W1", true, true).Name);
            Assert.Equal("三号库", db.Query<Warehouse>("_Encoding", "W1", false, true).Name);
            Assert.Equal("二号库", db.Query<Warehouse>("_Encoding", "W3", false, false).Name);
            Assert.Equal("三号库", db.Query<Warehouse>(new[] { "_WareAmin", "_Encoding" }, new object[] { "李", "W3" }).Name);
            Assert.Null(db.Query<Warehouse>(new[] { "_WareAmin", "_Encoding" }, new object[] { "李", "W1" }));
            Assert.Equal(new[] { "一号库", "二号库" }, db.QueryList<Warehouse>("_WareAmin", "王").Select(w => w.Name).OrderBy(n => n));
            Assert.Equal(2, db.Count<Warehouse>("_WareAmin", "王"));
            Assert.Equal(3, db.Load<Warehouse>().Count);

            // A delete is undone by Rollback, so the count is still 3. Only the second delete,
            // once committed, survives the reopen.
            db.Delete(db.Query<Warehouse>("_Name", "一号库"));
            db.Rollback();
            Assert.Equal(3, db.Load<Warehouse>().Count);
            db.Delete(db.Query<Warehouse>("_Name", "一号库"));
            db.Commit();
            db = Reopen();
            Assert.Equal(2, db.Load<Warehouse>().Count);

            // With no condition, Delete removes every warehouse of the type and returns how many
            // it removed, here the two that remain.
            Assert.Equal(2, db.Delete<Warehouse>());
            db.Commit();
            Assert.Empty(Reopen().Load<Warehouse>());
        }

        [Fact]
        public void ConditionQueriesFilterSortAndCount()
        {
            IObjectDatabase db = Open();
            db.Save(Order("W1", 10m, "洗车"));
            db.Save(Order("W2", 20m, "打蜡"));
            db.Save(Order("W3", 30m, "洗车打蜡"));
            db.Save(Order("W4", 40m, "保养"));
            db.Commit();
            db = Reopen();

            Func<DbCondition[], DbConditionCollection> q = cs =>
            {
                DbConditionCollection c = new DbConditionCollection(typeof(WorkOrder));
                c.ConditionList.AddRange(cs);
                return c;
            };
            // Ids are sorted and joined, so the assertions do not depend on the order in which the
            // store returns matches.
            Func<DbConditionCollection, string> ids = c => string.Join(",", db.GetQueryResult<WorkOrder>(c).Select(o => o.WorkId).OrderBy(s => s));
            Func<string, object, EDbExpressions, string> one = (f, v, e) => ids(q(new[] { new DbCondition(f, v, e) }));

            // With project totals 10, 20, 30 and 40 and a bound of 20, the five comparison
            // expressions are expected to pick W3,W4 / W1 / W2 / W2,W3,W4 / W1,W2.
            Assert.Equal("W3,W4", one("_TotaleProj", 20m, EDbExpressions.大于));
            Assert.Equal("W1", one("_TotaleProj", 20m, EDbExpressions.小于));
            Assert.Equal("W2", one("_TotaleProj", 20m, EDbExpressions.等于));
            Assert.Equal("W2,W3,W4", one("_TotaleProj", 20m, EDbExpressions.大于等于));
            Assert.Equal("W1,W2", one("_TotaleProj", 20m, EDbExpressions.小于等于));
            Assert.Equal("W1,W3,W4", one("_Memo", "打蜡", EDbExpressions.不等于));
            // This expression takes an array of values and matches any of them.
            Assert.Equal("W1,W4", one("_WorkId", new[] { "W1", "W4" }, EDbExpressions.在其中));
            // The text expressions match inside the memo: 打蜡 appears in W2 and W3, and 洗 starts W1
            // (洗车) and W3 (洗车打蜡).
            Assert.Equal("W2,W3", one("_Memo", "打蜡", EDbExpressions.包含));
            Assert.Equal("W1,W3", one("_Memo", "洗", EDbExpressions.以此开始));

            // Conditions in one collection combine so that both must hold: over 20 and containing
            // 打蜡 leaves only W3, because W4's memo is 保养.
            DbConditionCollection both = q(new[] { new DbCondition("_TotaleProj", 20m, EDbExpressions.大于), new DbCondition("_Memo", "打蜡", EDbExpressions.包含) });
            Assert.Equal("W3", ids(both));
            // A DbConditionCollection goes into the list as a DbCondition, so groups nest. Setting
            // JointType to OR makes W1 or the nested W3 enough.
            DbConditionCollection either = q(new DbCondition[] { new DbCondition("_WorkId", "W1"), both });
            either.JointType = EDbConditionJointType.OR;
            Assert.Equal("W1,W3", ids(either));

            DbConditionCollection sorted = q(new[] { new DbCondition("_TotaleProj", 15m, EDbExpressions.大于) });
            // A false flag sorts descending. Over 15 matches W2, W3 and W4, so the count is 3.
            // Taking 2 gives W4 and W3, and the single result is W4.
            sorted.SortConditionList.Add(new SortCondition("_TotaleProj", false));
            Assert.Equal(3, db.GetQueryCount(sorted));
            Assert.Equal(new[] { "W4", "W3" }, db.GetQueryResult<WorkOrder>(sorted, 2).Select(o => o.WorkId));
            Assert.Equal("W4", db.GetQueryOneResult<WorkOrder>(sorted).WorkId);

            // A raw db4o SODA query goes through the same result and count methods. Over 25 in
            // ascending order gives W3 then W4.
            IQuery raw = db.GetIQuery();
            raw.Constrain(typeof(WorkOrder));
            raw.Descend("_TotaleProj").Constrain(25m).Greater();
            raw.Descend("_TotaleProj").OrderAscending();
            Assert.Equal(new[] { "W3", "W4" }, db.GetQueryResult<WorkOrder>(raw).Select(o => o.WorkId));
            Assert.Equal(2, db.GetQueryCount(raw));
        }

        [Fact]
        public void ObjectsAreFoundByTheirIdAndByTheirUuidAfterAReopen()
        {
            IObjectDatabase db = Open();
            Customer customer = new Customer { Name = "王五" };
            db.Save(customer);
            db.Commit();

            // The id is read after the commit and must be positive. A null object gives -1.
            long id = db.GetID(customer);
            Assert.True(id > 0);
            Assert.Equal(-1, db.GetID(null));
            // In the same session, lookup by id hands back the very instance that was saved, also
            // when a list of candidate types is given. Id 0 finds nothing.
            Assert.Same(customer, db.GetByID<Customer>(id, true, 1));
            Assert.Same(customer, db.GetByID<Customer>(new[] { typeof(Company), typeof(Customer) }, id, true, 1));
            Assert.Null(db.GetByID<Customer>(0, true, 1));

            // The UUID is taken before the reopen and still finds the customer from the file
            // afterwards.
            Db4oUUID uuid = db.GetUUIDs(customer);
            db = Reopen();
            Assert.Equal("王五", db.GetByUUIDs<Customer>(uuid, true, 1).Name);
        }

        [Theory]
        [InlineData("single")]
        [InlineData("localServer")]
        public void BackupRaisesItsEventAndRestoreBringsTheSavedStateBack(string openType)
        {
            IObjectDatabase db = Open(openType);
            DatabaseManager.dbManager.GetOtherDbcontainer.Load<Warehouse>();
            db.Save(new Warehouse { Name = "备份前" });
            db.Commit();

            string file = Util.backDbFilePath(openType + "-restore-test.yap");
            // Deleting first means the File.Exists check below can only pass if this backup wrote
            // the file. File.Delete does nothing when the file is missing.
            File.Delete(file);
            string raised = null;
            // The handler is removed in the finally because the event is static and would
            // otherwise still fire in later tests.
            DatabaseManager.OnDataBaseBackup handler = f => raised = f;
            DatabaseManager.OnDataBaseBackupHadle += handler;
            try { DatabaseManager.dbManager.BackupDatabase(file); }
            finally { DatabaseManager.OnDataBaseBackupHadle -= handler; }
            Assert.Equal(file, raised);
            Assert.True(File.Exists(file));

            db.Save(new Warehouse { Name = "备份后" });
            db.Commit();
            Assert.Equal(2, db.Load<Warehouse>().Count);
            // The restore goes back to the one warehouse saved before the backup, dropping the one
            // added after it.
            DatabaseManager.dbManager.RestoreDatabase(file);
            Assert.Equal("备份前", DatabaseManager.dbManager.GetDbcontainer.Load<Warehouse>().Single().Name);
            Assert.Empty(DatabaseManager.dbManager.GetOtherDbcontainer.Load<Warehouse>());
        }

        [Fact]
        public void BackupOntoAFolderThrows()
        {
            Open();
            string dir = NewDir();
            Directory.CreateDirectory(dir);
            // A backup target that is an existing folder makes BackupDatabase throw.
            Assert.ThrowsAny<Exception>(() => DatabaseManager.dbManager.BackupDatabase(dir));
        }

        [Fact]
        public void AFailedBackgroundSaveKeepsItsCommitsForTheNextSave()
        {
            IObjectDatabase db = Open();
            // A folder is put where the background save writes its intermediate backup file, so
            // that save cannot create the file there.
            string backup = Util.dbFilePath(new dbServerStat(Util.YapFileName).DbBackMidFileName);
            Directory.CreateDirectory(backup);
            db.Save(new Customer { Name = "李四" });
            db.Commit();
            dbContainerOptFactory.RunBackDbServerThread();
            // The folder is removed after the background run, so the reopen that follows works on
            // the normal files. The committed customer must still be there.
            Directory.Delete(backup);

            Assert.Equal("李四", Reopen().Query<Customer>("_Name", "李四").Name);
        }

        [Fact]
        public void NumberedBackupNamesWrapAfter199AndOldDatedFoldersGo()
        {
            // The settings class is reached by reflection, so the test can set the stored backup
            // counter to 199.
            Type settingsType = typeof(Util).Assembly.GetType("DbPersistence.Properties.Settings");
            object settings = settingsType.GetProperty("Default").GetValue(null);
            PropertyInfo last = settingsType.GetProperty("LastBackNumber");
            last.SetValue(settings, 199);
            Util.GetLastBackNumber();

            // The first name uses 199 and the next one wraps to 0.
            Assert.Equal(Path.Combine(BaseDir, "backup", "199_" + Util.YapFileName), Util.backDbFilePath(""));
            Assert.Equal("0_" + Util.YapFileName, Path.GetFileName(Util.backDbFilePath("")));
            // Reload drops the unsaved value and reads the stored one. The stored number is
            // expected to be 1, the one after the 0 just handed out.
            settingsType.GetMethod("Reload").Invoke(settings, null);
            Assert.Equal(1, last.GetValue(settings));

            // Dated backup folders are named yyyy-MM-dd under backup, counted back from today.
            Func<int, string> dated = days => Path.Combine(BaseDir, "backup", DateTime.Today.AddDays(-days).ToString("yyyy-MM-dd"));
            foreach (int days in new[] { 30, 31, 33 })
                Directory.CreateDirectory(dated(days));
            // With 30 as the limit, the folders that are 30 and 31 days old are expected to go and
            // the one 33 days old to stay. The test deletes that one itself.
            Util.DeleteOldBackDbDirectory(30);
            Assert.False(Directory.Exists(dated(30)));
            Assert.False(Directory.Exists(dated(31)));
            Assert.True(Directory.Exists(dated(33)));
            Directory.Delete(dated(33));
        }

        [Fact]
        public void DefragmentKeepsTheDataAndTheOldFileInBackup()
        {
            IObjectDatabase db = Open();
            db.Save(new Warehouse { Name = "一号库" });
            db.Save(new Warehouse { Name = "二号库" });
            db.Commit();
            // The deleted warehouse leaves unused space in the file for the defragment to drop.
            db.Delete(db.Query<Warehouse>("_Name", "一号库"));
            db.Commit();
            // The database is closed before the defragment, and the old copy in backup is deleted
            // so that File.Exists proves the defragment wrote it.
            DatabaseManager.dbManager.CloseDatabase();
            string old = Util.backDbFilePath(Util.YapFileName);
            File.Delete(old);

            DatabaseManager.DefragmentDataBase();

            Assert.True(File.Exists(old));
            Assert.Equal("二号库", DatabaseManager.dbManager.GetDbcontainer.Load<Warehouse>().Single().Name);
        }

        [Fact]
        public void ReplicationCopiesAWorkOrderWithWhatItReferencesOncePerWorkId()
        {
            Customer owner = new Customer { Name = "赵六" };
            Car car = new Car { CarPrefix = "粤A", CarNumber = "12345", OwnCustomer = owner };
            WorkOrder order = Order("R1", 100m, "洗车");
            order.Customer = car;
            order.TheMemberCard = new MemberCard { MemberNubmer = "M001", OwnCustomer = owner };
            order.SettleAccount = new Account { Name = "现金" };
            order.ProjectList.Add(new WorkOrderProjectEntry { Name = "洗车", Price = 100m, Number = 1 });
            order.GoodsList.Add(new GoodsSaleEntry { Name = "机油", Price = 5m, Number = 1 });
            IObjectDatabase db = Open();
            db.Save(order);
            db.Commit();

            string file = Path.Combine(NewDir(), "copy.yap");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            db4oDatabase destination = new db4oDatabase(file, true);
            // Replication returns the object it copied.
            Assert.Same(order, order.Replication(destination));
            // A second order with the same WorkId returns the first order instead, so the
            // destination ends up with one R1.
            Assert.Same(order, Order("R1", 1m, "重复").Replication(destination));
            destination.Commit();
            destination.Dispose();

            destination = new db4oDatabase(file, false);
            // The car's name joins its prefix and number. A query on _CustomerName for the owner's
            // name still finds the order.
            Assert.Equal("粤A12345", destination.QueryList<WorkOrder>("_WorkId", "R1").Single().CustomerName);
            Assert.Single(destination.QueryList<WorkOrder>("_CustomerName", "赵六"));
            // The copied car keeps its owner's OnlyID as its parent id. The owner, shared by the
            // car and the card, is stored once.
            Assert.Equal(owner.OnlyID, destination.Load<Car>().Single().ParentLeveID);
            Assert.Single(destination.Load<Customer>());
            Assert.Equal("M001", destination.Load<MemberCard>().Single().MemberNubmer);
            Assert.Equal("现金", destination.Load<Account>().Single().Name);
            Assert.Equal("洗车", destination.Load<WorkOrderProjectEntry>().Single().Name);
            Assert.Equal("机油", destination.Load<GoodsSaleEntry>().Single().Name);
            destination.Dispose();
        }

        [Fact]
        public void ReplicationCopiesEachEntryOfAPaymentAndACardWhoseGoodsHasNoWarehouse()
        {
            MemberCard card = new MemberCard { MemberNubmer = "M002" };
            card.PreferenceGoodsList.Add(new PreferenceGoodsEntry { OwnGoods = new Goods { Name = "机油" } });
            Open();
            string file = Path.Combine(NewDir(), "copy.yap");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            db4oDatabase destination = new db4oDatabase(file, true);
            card.Replication(destination);
            // Payment entries with the same WorkId are both copied, unlike work orders: 2 entries
            // for FK1.
            new PaymentOrderEntry { WorkId = "FK1", PayMoney = 1 }.Replication(destination);
            new PaymentOrderEntry { WorkId = "FK1", PayMoney = 2 }.Replication(destination);
            destination.Commit();
            Assert.Equal("机油", destination.Load<Goods>().Single().Name);
            Assert.Equal(2, destination.QueryList<PaymentOrderEntry>("_WorkId", "FK1").Count);
            destination.Dispose();
        }

        [Fact]
        public void StorageMoneyActivatesItsBatches()
        {
            IObjectDatabase db = Open();
            GoodsStorageEntry entry = new GoodsStorageEntry();
            entry.TableOfPriceList.Add(new GoodsStorageTableOfPrice { Money = 2.5m, Number = 4 });
            db.Save(entry);
            db.Commit();
            // The price batch is deactivated to depth 1, yet TotalBuyMoney still comes out as 2.5
            // × 4 = 10.
            db.Deactivate(entry.TableOfPriceList[0], 1);
            Assert.Equal(10m, entry.TotalBuyMoney);
        }

        [Fact]
        public void SysLogAppendsToLogsSyslogsLog()
        {
            // Root is unique to this run, so finding it in the log shows that this call wrote the
            // line.
            SysLogFactory.SysLog("单元测试日志", ELogTypes.警告, "日志内容-" + Root);
            string text;
            // FileShare.ReadWrite lets the log be read while the logger may still have it open for
            // writing.
            using (FileStream fs = new FileStream(Path.Combine(BaseDir, "logs", "syslogs.log"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                text = new StreamReader(fs).ReadToEnd();
            Assert.Contains("日志标题:【单元测试日志】", text);
            Assert.Contains("日志内容-" + Root, text);
        }

        [Fact]
        public void WorkOrderTotalsAndSettleState()
        {
            WorkOrder order = Order("T1", 80m, "洗车");
            order.TotaleStuff = 45m;
            order.GoodsList.Add(new GoodsSaleEntry { BuyMoney = 20m });
            order.GoodsList.Add(new GoodsSaleEntry { BuyMoney = 7.5m });
            // The total is 80 project plus 45 stuff, which is 125. The goods cost is 20 + 7.5,
            // which is 27.5.
            Assert.Equal(125m, order.TotaleMoney);
            Assert.Equal(27.5m, order.TotaleGoodsCosts);

            order.Stat = EDocumentStat.已挂单;
            Assert.True(order.IsSaveWork());
            Assert.False(order.IsSettWork());
            // Any stat other than 已挂单 makes the order count as settled rather than saved. The
            // first such enum value stands in for all of them.
            order.Stat = (EDocumentStat)Enum.GetValues(typeof(EDocumentStat)).Cast<int>().First(v => v != (int)EDocumentStat.已挂单);
            Assert.True(order.IsSettWork());
            Assert.False(order.IsSaveWork());

            order.CustomerName = "散客";
            Assert.Equal("散客", order.CustomerName);
            // Once a customer is set, the name comes from that customer and not from the text set
            // before.
            order.Customer = new Customer { Name = "张三" };
            Assert.Equal("张三", order.CustomerName);
        }

        [Fact]
        public void GoodsStockIsCountedPerWarehouse()
        {
            Open();
            Warehouse main = new Warehouse { Name = "主库" }, side = new Warehouse { Name = "副库" };
            GoodsStorageEntry entry = new GoodsStorageEntry { TheWarehouse = main };
            entry.TableOfPriceList.Add(new GoodsStorageTableOfPrice { Money = 40, Number = 20 });
            Goods oil = new Goods { Name = "机油", TheStorage = new GoodsStorage { StorageEntryList = { entry } } };
            // Stock counts only entries for the given warehouse: 20 in main, 0 in side. Compare
            // with that warehouse is expected to give true for main and false for side.
            Assert.Equal(20f, oil.StockNumber(main));
            Assert.Equal(0f, oil.StockNumber(side));
            Assert.True(oil.Compare(null, null, null, true, main));
            Assert.False(oil.Compare(null, null, null, true, side));
        }

        [Fact]
        public void CustomerAndCarParentLinks()
        {
            Company company = new Company();
            Customer customer = new Customer { Name = "张三", OwnCorporation = company };
            Car car = new Car { CarPrefix = "粤B", CarNumber = "88888", OwnCustomer = customer };

            Assert.Equal("粤B88888", car.CustomerName);
            Assert.True(car.Contains(customer));
            Assert.True(car.IsOwnOrContains(customer));
        }

        [Fact]
        public void DbVersionStartsAt10AndIsStoredOnce()
        {
            Open();
            // The second call returns the same version, and the reopened store still holds a
            // single DBVersion record, so the version is stored only once.
            Assert.Equal("1.0", DatabaseManager.dbManager.GetDbVersion());
            Assert.Equal("1.0", DatabaseManager.dbManager.GetDbVersion());
            Assert.Single(Reopen().Load<DbPersistence.DbObject.系统安全.DBVersion>());
        }
    }
}

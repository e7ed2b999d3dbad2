/*
 * Tests the object store backed by SQL Server, plus an Access store at the end. The fixture starts
 * SqlServer.exe under mono on port 14330 with a new catalog and the schema script, unless
 * something already listens there. For each test, Use writes dbType and SqlConn into the exe
 * config, clears Mono's cached configuration and DatabaseManager's singleton, then asks the
 * manager for a new store. The tests save, query, delete, commit and roll back through
 * IObjectDatabase. They cover condition collections, lists of lines dropped on update, version and
 * update scripts, and backup. All of this is one catalog per run, so later tests see earlier
 * tests' rows.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using DbPersistence;
using DbPersistence.DbObject;
using DbPersistence.DbObject.会员管理;
using DbPersistence.DbObject.会员管理.会员管理单据;
using DbPersistence.DbObject.商品管理.库存管理;
using DbPersistence.DbObject.客户管理.积分兑换;
using DbPersistence.DbObject.提成管理;
using DbPersistence.DbObject.系统安全;
using DbPersistence.DbObject.财务管理.付款单;
using DbPersistence.DbObject.财务管理.工资管理;
using DbPersistence.DbObject.财务管理.收款单;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in (stubs/SqlServer) unless one already listens on the port, and
    /// gives each run a fresh database.
    /// </summary>
    public class SqlServerFixture : IDisposable
    {
        /// <summary>
        /// Ticks in the catalog name give every run a database of its own; the port must match the
        /// one Listening probes.
        /// </summary>
        public readonly string Conn = string.Format("Data Source=127.0.0.1,14330;Initial Catalog=CarCare{0};User ID=sa;Password=sa", DateTime.Now.Ticks);
        /// <summary>
        /// Stays null when a server was already listening, so Dispose kills only a process this
        /// fixture started.
        /// </summary>
        readonly Process server;
        /// <summary>
        /// Read before any Set changes the config, so Dispose can put the original value back; null
        /// means the key was absent.
        /// </summary>
        readonly string dbType = ConfigurationManager.AppSettings["dbType"];

        public SqlServerFixture()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // An already running server is used as it is: SqlServer.exe is not started with this
            // Conn and schema.
            if (Listening()) return;
            // Arguments are the executable, the connection string and the schema script, each
            // quoted, with the test folder as working directory.
            server = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" \"{1}\" \"{2}\"",
                Path.Combine(dir, "SqlServer.exe"), Conn, Path.Combine(dir, "Schema.sql"))) { UseShellExecute = false, WorkingDirectory = dir });
            // Waits at most 100 × 100 ms, about 10 seconds. If the port never opens, the
            // constructor still returns and the tests fail at their first query.
            for (int i = 0; i < 100 && !Listening(); i++) Thread.Sleep(100);
        }

        static bool Listening()
        {
            // TcpClient connects in its constructor; a refused connection throws SocketException
            // and means no server. Other exceptions propagate.
            try { new TcpClient("127.0.0.1", 14330).Close(); return true; }
            catch (SocketException) { return false; }
        }

        /// <summary>
        /// DatabaseManager reads appSettings once: save them to the config file and make it start
        /// anew. The update script thread is marked as run so that only the test of it runs it.
        /// </summary>
        public IObjectDatabase Use(string dbType)
        {
            // Every step of Set is needed before this call, or the manager would keep its old
            // store type and connection.
            Set(dbType);
            return DatabaseManager.dbManager.GetDbcontainer;
        }

        void Set(string dbType)
        {
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // Removed first so the key ends up with only the new value; a null dbType leaves it
            // removed.
            config.AppSettings.Settings.Remove("dbType");
            if (dbType != null) config.AppSettings.Settings.Add("dbType", dbType);
            config.AppSettings.Settings.Remove("SqlConn");
            config.AppSettings.Settings.Add("SqlConn", Conn);
            config.Save();
            // Refreshing alone is not enough under Mono, hence the field cleared next.
            ConfigurationManager.RefreshSection("appSettings");
            // Mono's RefreshSection keeps the file it loaded: drop it so that the saved one is read.
            object system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static)?.GetValue(null);
            system?.GetType().GetField("cfg", BindingFlags.NonPublic | BindingFlags.Instance)?.SetValue(system, null);
            // Clearing _inst makes dbManager build a new manager, which reads the saved settings.
            typeof(DatabaseManager).GetField("_inst", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(DatabaseManager).GetField("_isBeginUpdateDataBase", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
        }

        public void Dispose()
        {
            // Restores the original dbType, still pointing SqlConn at this run's catalog, so later
            // tests do not inherit "sql" or "Access".
            Set(dbType);
            // Waits for the exit so the port is free before another run starts a server.
            if (server != null) { server.Kill(); server.WaitForExit(); }
        }
    }

    /// <summary>
    /// Tests within the "Database" collection run one at a time, which they need, since they all
    /// reset the one DatabaseManager.
    /// </summary>
    [Collection("Database")]
    public class SqlServerTests : IClassFixture<SqlServerFixture>
    {
        readonly SqlServerFixture fx;
        readonly IObjectDatabase db;

        /// <summary>
        /// The fixture is shared by the class, so the catalog and its rows persist from test to
        /// test: tests use names and numbers of their own, or delete a table first.
        /// </summary>
        public SqlServerTests(SqlServerFixture fx)
        {
            this.fx = fx;
            db = fx.Use("sql");
        }

        /// <summary>
        /// Number 1 is what the compound query below matches with its _Number condition.
        /// </summary>
        static BeautyProject Project(string name, decimal price)
        {
            return new BeautyProject { Name = name, Price = price, Number = 1 };
        }

        [Fact]
        public void SaveInsertsThenUpdatesById()
        {
            GoodsUnit unit = new GoodsUnit { Name = "瓶" };
            db.Save(unit);
            db.Commit();
            // A committed object is no longer new, so the next Save must update it.
            Assert.False(unit.IsNew);
            unit.Name = "箱";
            db.Save(unit);
            db.Commit();
            // Loaded by ID: if the second Save had inserted, the old row would still carry "瓶".
            GoodsUnit back = db.Query<GoodsUnit>("id", unit.ID);
            Assert.Equal("箱", back.Name);
            // The renamed unit left no row under its old name, so the save was an update.
            Assert.Equal(0, db.Count<GoodsUnit>("_Name", "瓶"));
        }

        [Fact]
        public void LoadsByField()
        {
            db.Save(new CarPlate { Name = "京" });
            db.Save(new CarPlate { Name = "沪", IsDef = true });
            db.Save(new CarPlate { Name = "沪" });
            db.Commit();
            // Both 沪 plates match, default or not.
            Assert.Equal(2, db.QueryList<CarPlate>("_Name", "沪").Count);
            // Field names pair with values by position: the name and the default flag together
            // pick out the one default plate.
            Assert.True(db.Query<CarPlate>(new[] { "_Name", "_IsDef" }, new object[] { "沪", true }).IsDef);
            Assert.Equal("京", db.Query<CarPlate>("_Name", "京").Name);
            Assert.Equal(2, db.Count<CarPlate>("_Name", "沪"));
        }

        [Fact]
        public void LoadsByConditionCollection()
        {
            // Prices 10, 20 and 30; every condition below is traced against these three.
            foreach (BeautyProject p in new[] { Project("洗车", 10), Project("打蜡", 20), Project("精洗车", 30) }) db.Save(p);
            db.Commit();
            // A string value filters on _Name, anything else on _Price, always sorted by ascending
            // price.
            Func<EDbExpressions, object, string> names = (ex, v) =>
            {
                DbConditionCollection q = new DbConditionCollection(typeof(BeautyProject));
                q.ConditionList.Add(new DbCondition(v is string ? "_Name" : "_Price", v, ex));
                q.SortConditionList.Add(new SortCondition("_Price"));
                return string.Join(",", db.GetQueryResult<BeautyProject>(q).Select(p => p.Name));
            };
            Assert.Equal("精洗车", names(EDbExpressions.大于, 20m));
            Assert.Equal("洗车", names(EDbExpressions.小于, 20m));
            Assert.Equal("打蜡", names(EDbExpressions.等于, 20m));
            Assert.Equal("打蜡,精洗车", names(EDbExpressions.大于等于, 20m));
            Assert.Equal("洗车,打蜡", names(EDbExpressions.小于等于, 20m));
            Assert.Equal("洗车,精洗车", names(EDbExpressions.不等于, 20m));
            // 包含 matches anywhere in the name: 洗车 and 精洗车, not 打蜡.
            Assert.Equal("洗车,精洗车", names(EDbExpressions.包含, "洗车"));
            // 以此开始 matches only at the start, so 精洗车 drops out.
            Assert.Equal("洗车", names(EDbExpressions.以此开始, "洗"));
            DbConditionCollection inList = new DbConditionCollection(typeof(BeautyProject));
            // 在其中 takes a comma-separated string; 10 and 30 give two matches.
            inList.ConditionList.Add(new DbCondition("_Price", "10,30", EDbExpressions.在其中));
            Assert.Equal(2, db.GetQueryCount(inList));
            // An array of values gives the same count as the string form.
            inList.ConditionList[0].Value = new[] { 10m, 30m };
            Assert.Equal(2, db.GetQueryCount(inList));
            // An item containing an apostrophe still leaves a working query, with only 洗车
            // matching.
            Assert.Equal("洗车", names(EDbExpressions.在其中, "洗车,Joe's"));
            DbConditionCollection all = new DbConditionCollection(typeof(BeautyProject));
            // A SortCondition built with false sorts descending, as the 30, 20, 10 result shows.
            all.SortConditionList.Add(new SortCondition("_Price", false));
            Assert.Equal("精洗车,打蜡,洗车", string.Join(",", db.GetQueryResult<BeautyProject>(all).Select(p => p.Name)));

            // (price > 25 OR name = 洗车) AND number = 1, by price descending, the first one.
            DbConditionCollection either = new DbConditionCollection { JointType = EDbConditionJointType.OR };
            either.ConditionList.Add(new DbCondition("_Price", 25m, EDbExpressions.大于));
            either.ConditionList.Add(new DbCondition("_Name", "洗车"));
            DbConditionCollection q2 = new DbConditionCollection(typeof(BeautyProject));
            // Inside the outer collection the group is joined with the _Number condition by AND;
            // all three projects have Number 1, so the count stays 2.
            q2.ConditionList.Add(either);
            q2.ConditionList.Add(new DbCondition("_Number", 1));
            q2.SortConditionList.Add(new SortCondition("_Price", false));
            Assert.Equal(2, db.GetQueryCount(q2));
            // The second argument caps the result at one row, the first by descending price.
            Assert.Equal("精洗车", db.GetQueryResult<BeautyProject>(q2, 1).Single().Name);
            Assert.Equal("精洗车", db.GetQueryOneResult<BeautyProject>(q2).Name);
            // The nearest above or below a value, by the order asked for.
            Assert.Equal("打蜡", db.Query<BeautyProject>("_Price", "15", true, true).Name);
            Assert.Equal("精洗车", db.Query<BeautyProject>("_Price", "15", false, true).Name);
            Assert.Equal("打蜡", db.Query<BeautyProject>("_Price", "25", false, false).Name);
        }

        [Fact]
        public void DeletesOneAndAll()
        {
            CarName a = new CarName { Name = "桑塔纳" }, b = new CarName { Name = "捷达" };
            db.Save(a);
            db.Save(b);
            db.Commit();
            // Deleting needs a commit like saving does before Load sees it.
            db.Delete(a);
            db.Commit();
            Assert.Equal(new[] { "捷达" }, db.Load<CarName>().Select(c => c.Name));
            // Deleting by type returns the number of rows removed, here the one left, and Load
            // sees it at once.
            Assert.Equal(1, db.Delete<CarName>());
            Assert.Empty(db.Load<CarName>());
        }

        [Fact]
        public void CommitsAndRollsBack()
        {
            db.Save(new Post { Name = "撤回" });
            // The rollback drops the first save, which was never committed; only the committed
            // post remains.
            db.Rollback();
            db.Save(new Post { Name = "留下" });
            db.Commit();
            Assert.Equal(new[] { "留下" }, db.Load<Post>().Select(p => p.Name));
        }

        [Fact]
        public void WorkOrderKeepsItsEntries()
        {
            BeautyProject wash = Project("洗车", 10);
            db.Save(wash);
            DbPersistence.DbObject.会员管理.MemberCard card = new DbPersistence.DbObject.会员管理.MemberCard { MemberNubmer = "M001" };
            db.Save(card);
            // The time has whole seconds, which must survive the round trip unchanged.
            WorkOrder order = new WorkOrder { WorkId = "W001", CreatTime = new DateTime(2020, 5, 6, 7, 8, 9), TotaleProj = 10, TheMemberCard = card };
            order.ProjectList.Add(new WorkOrderProjectEntry { OwnBeautyProject = wash, Price = 10, Number = 1 });
            // A sale line with no goods: its float Number must still load back as 2.
            order.GoodsList.Add(new GoodsSaleEntry { Price = 5, Number = 2 });
            db.Save(order);
            db.Commit();
            // A query by WorkId brings back the entries and the linked project and card.
            WorkOrder back = db.Query<WorkOrder>("_WorkId", "W001");
            Assert.Equal(new DateTime(2020, 5, 6, 7, 8, 9), back.CreatTime);
            Assert.Equal(10m, back.TotaleProj);
            Assert.Equal("洗车", back.ProjectList.Single().OwnBeautyProject.Name);
            Assert.Equal(2f, back.GoodsList.Single().Number);
            Assert.Equal("M001", back.TheMemberCard.MemberNubmer);
            db.Save(new GoodsStockReturn { WorkId = "TH001", CustomerName = "油品公司" });
            db.Commit();
            Assert.Equal("油品公司", db.Query<GoodsStockReturn>("_WorkId", "TH001").CustomerName);
            db.Save(new GoodsStock { WorkId = "CG001", AgentPerson = "赵六" });
            db.Save(new DbPersistence.DbObject.报表.ReportItem { WorkId = "BB001", TheMemberCard = card });
            DbPersistence.DbObject.工单.TalkWorkOrder talk = new DbPersistence.DbObject.工单.TalkWorkOrder { TheTalkWorkOrder = order };
            // Saved through the store's relation helper, so the store must also implement
            // IRelationHelper or the cast throws.
            talk.Save((IRelationHelper)db);
            db.Commit();
            Assert.Equal("赵六", db.Query<GoodsStock>("_WorkId", "CG001").AgentPerson);
            // Saving a loaded report item again must keep its member card link.
            db.Save(db.Query<DbPersistence.DbObject.报表.ReportItem>("_WorkId", "BB001"));
            db.Commit();
            Assert.Equal("M001", db.Query<DbPersistence.DbObject.报表.ReportItem>("_WorkId", "BB001").TheMemberCard.MemberNubmer);
            // Counted by the link field, named without the underscore prefix, against the work
            // order's ID.
            Assert.Equal(1, db.Count<DbPersistence.DbObject.工单.TalkWorkOrder>("TheTalkWorkOrder", order.ID));
        }

        [Fact]
        public void DocumentsDropTheEntriesRemovedFromThem()
        {
            GoodsSaleReturn back = new GoodsSaleReturn { WorkId = "XT001", GoodsList = { new GoodsSaleReturnEntry { Name = "机油" }, new GoodsSaleReturnEntry { Name = "蜡" } } };
            WorkOrder order = new WorkOrder { WorkId = "W002", GoodsList = { new GoodsSaleEntry { Name = "机油" }, new GoodsSaleEntry { Name = "蜡" } } };
            db.Save(back);
            db.Save(order);
            db.Commit();
            back = db.Query<GoodsSaleReturn>("_WorkId", "XT001");
            order = db.Query<WorkOrder>("_WorkId", "W002");
            // Removing the first line of each loaded document and saving must delete its row, not
            // just leave it out of the list.
            back.GoodsList.RemoveAt(0);
            order.GoodsList.RemoveAt(0);
            db.Save(back);
            db.Save(order);
            db.Commit();
            Assert.Equal(new[] { "蜡" }, db.Query<GoodsSaleReturn>("_WorkId", "XT001").GoodsList.Select(e => e.Name));
            Assert.Equal(new[] { "蜡" }, db.Query<WorkOrder>("_WorkId", "W002").GoodsList.Select(e => e.Name));
        }

        [Fact]
        public void GoodsFindsItsCategoryAfterALoad()
        {
            GoodsCategory oils = new GoodsCategory { Name = "油品" };
            db.Save(oils);
            db.Save(new Goods { Name = "机油", ParentCategory = oils });
            db.Commit();
            // The parent category is found again from the loaded goods, not from the object saved.
            Assert.Equal("油品", ((GoodsCategory)db.Query<Goods>("_Name", "机油").GetIParent()).Name);
        }

        [Fact]
        public void CloseCommitsWhatWasSavedWithoutCommit()
        {
            db.Save(new CarPlate { Name = "粤" });
            // Close runs on a worker thread with a 10-second limit, so a hang fails the test
            // instead of blocking the run. Closing must also commit the unsaved plate.
            Assert.True(System.Threading.Tasks.Task.Run(() => DatabaseManager.dbManager.CloseDatabase()).Wait(10000));
            // The same store object answers after the close and finds the plate.
            Assert.Equal("粤", db.Query<CarPlate>("_Name", "粤").Name);
        }

        /// <summary>Saves doc, loads it back by field, changes and saves that copy, and loads it again.</summary>
        T Resave<T>(T doc, string field, object value, Action<T> change) where T : class
        {
            // Loading back by field gives a copy whose list changes go through the update path,
            // unlike the object first saved.
            db.Save(doc);
            db.Commit();
            T back = db.Query<T>(field, value);
            change(back);
            db.Save(back);
            db.Commit();
            return db.Query<T>(field, value);
        }

        [Fact]
        public void UpdatesDeleteTheLinesTakenOffADocument()
        {
            PaymentOrderSettle pay = new PaymentOrderSettle { WorkId = "FK001" };
            pay.GoodsList.AddRange(new[] { new PaymentOrderSettleEntry { PaymentMoney = 1 }, new PaymentOrderSettleEntry { PaymentMoney = 2 } });
            // The line kept is the one with 2, so the deletion hit the right row.
            Assert.Equal(2m, Resave(pay, "_WorkId", "FK001", p => p.GoodsList.RemoveAt(0)).GoodsList.Single().PaymentMoney);

            PaymentReceiving receipt = new PaymentReceiving { WorkId = "SK001" };
            receipt.GoodsList.AddRange(new[] { new PaymentReceivingEntry { PaymentMoney = 1 }, new PaymentReceivingEntry { PaymentMoney = 2 } });
            Assert.Equal(2m, Resave(receipt, "_WorkId", "SK001", r => r.GoodsList.RemoveAt(0)).GoodsList.Single().PaymentMoney);

            BeautyProject wash = Project("洗车", 10), wax = Project("打蜡", 20);
            db.Save(wash);
            db.Save(wax);
            MemberCardAdd add = new MemberCardAdd { WorkId = "HY001" };
            add.PreferenceProjectList.AddRange(new[] { new PreferenceProjectEntry { OwnBeautyProject = wash }, new PreferenceProjectEntry { OwnBeautyProject = wax } });
            Assert.Equal("打蜡", Resave(add, "_WorkId", "HY001", a => a.PreferenceProjectList.RemoveAt(0)).PreferenceProjectList.Single().OwnBeautyProject.Name);
            MemberCardPrestore prestore = new MemberCardPrestore { WorkId = "CZ001" };
            prestore.PreferenceProjectList.AddRange(new[] { new PreferenceProjectEntry { OwnBeautyProject = wash }, new PreferenceProjectEntry { OwnBeautyProject = wax } });
            Assert.Single(Resave(prestore, "_WorkId", "CZ001", a => a.PreferenceProjectList.RemoveAt(0)).PreferenceProjectList);
            MemberCard card = new MemberCard { MemberNubmer = "M009" };
            card.PreferenceProjectList.AddRange(new[] { new PreferenceProjectEntry { OwnBeautyProject = wash }, new PreferenceProjectEntry { OwnBeautyProject = wax } });
            Assert.Single(Resave(card, "_MemberNubmer", "M009", c => c.PreferenceProjectList.RemoveAt(0)).PreferenceProjectList);
            MemberCategory category = new MemberCategory { Name = "金卡" };
            category.PreferenceProjectList.AddRange(new[] { new PreferenceProjectEntry { OwnBeautyProject = wash }, new PreferenceProjectEntry { OwnBeautyProject = wax } });
            Assert.Single(Resave(category, "_Name", "金卡", c => c.PreferenceProjectList.RemoveAt(0)).PreferenceProjectList);

            GoodsStocktake take = new GoodsStocktake { WorkId = "PD001" };
            take.GoodsList.AddRange(new[] { new GoodsStocktakeEntry(), new GoodsStocktakeEntry() });
            Assert.Single(Resave(take, "_WorkId", "PD001", t => t.GoodsList.RemoveAt(0)).GoodsList);
            GoodsProfitAndLoss loss = new GoodsProfitAndLoss { WorkId = "SY001" };
            loss.GoodsList.AddRange(new[] { new GoodsProfitAndLossEntry(), new GoodsProfitAndLossEntry() });
            Assert.Single(Resave(loss, "_WorkId", "SY001", l => l.GoodsList.RemoveAt(0)).GoodsList);
            EmployeeWage wage = new EmployeeWage { Guid = "GZ009" };
            wage.TheWageEntryList.AddRange(new[] { new EmployeeWageEntry(), new EmployeeWageEntry() });
            // Wages are keyed by FGuid, not by a WorkId.
            Assert.Single(Resave(wage, "FGuid", "GZ009", w => w.TheWageEntryList.RemoveAt(0)).TheWageEntryList);

            GoodsStorageEntry stock = new GoodsStorageEntry { GoodsId = 77 };
            stock.TableOfPriceList.AddRange(new[] { new GoodsStorageTableOfPrice { Money = 1, Number = 1 }, new GoodsStorageTableOfPrice { Money = 2, Number = 1 } });
            // The key is passed as a long, 77L, to match the GoodsId field.
            stock = Resave(stock, "_GoodsId", 77L, e => e.TableOfPriceList.RemoveAt(0));
            Assert.Equal(2m, stock.TableOfPriceList.Single().Money);
            // Cleared and deleted, the entry must take all its price rows with it; the table is
            // empty afterwards, which also needs no other test to leave such rows.
            stock.ClearStorage();
            db.Delete(stock);
            db.Commit();
            Assert.Empty(db.Load<GoodsStorageTableOfPrice>());
        }

        [Fact]
        public void LoadReadsBackWhatSaveWrites()
        {
            EmployeeWageEntry line = new EmployeeWageEntry();
            line.WageColumns.Add(new EmployeeWageColumnEntry { Money = 3000 });
            db.Save(new EmployeeWage { Guid = "GZ001", PayStaff = "出纳", TheWageEntryList = { line } });
            db.Save(new WageColumn { ColumnName = "底薪", SortNo = 1.5 });
            BeautyProject wash = Project("洗车", 10);
            db.Save(wash);
            // The deduct entry points to the project, which must load back as the same object by
            // GUID.
            db.Save(new ProjectDeductEntry { WorkId = "TC001", deductArticle = wash, DeductSubEntryName = "技师" });
            Company company = new Company { Name = "油品公司" };
            db.Save(company);
            // The customer is a Company, and must load back with that type, not just its base.
            db.Save(new CustomerIntegralUser { WorkId = "JF001", Customer = company });
            db.Commit();
            Assert.Equal("出纳", db.Query<EmployeeWage>("FGuid", "GZ001").PayStaff);
            Assert.Equal(3000m, db.Query<EmployeeWage>("FGuid", "GZ001").TheWageEntryList.Single().WageColumns.Single().Money);
            Assert.Equal(1.5, db.Query<WageColumn>("FColumnName", "底薪").SortNo);
            ProjectDeductEntry deduct = db.Query<ProjectDeductEntry>("_WorkId", "TC001");
            Assert.Equal("技师", deduct.DeductSubEntryName);
            Assert.Equal(wash.GUID, deduct.deductArticle.GUID);
            Assert.Equal("油品公司", Assert.IsType<Company>(db.Query<CustomerIntegralUser>("_WorkId", "JF001").Customer).Name);
        }

        [Fact]
        public void GetDbVersionStoresTheFirstVersion()
        {
            // With every version row gone, GetDbVersion must write 1.0 and report it.
            db.Delete<DBVersion>();
            Assert.Equal("1.0", DatabaseManager.dbManager.GetDbVersion());
            Assert.Equal("1.0", db.Load<DBVersion>().Single().Version);
        }

        [Fact]
        public void RunsNewerUpdateScripts()
        {
            db.Delete<DBVersion>();
            // Scripts are "version;statements" and each ends at '#', whether or not a newline
            // follows. Version 0.9 does not run, since only versions newer than the store's run,
            // and that is 1.0 here. Version 2.0 inserts and sets the version. Version 3.0 fails on
            // the missing table.
            File.WriteAllText(Util.UpdateDataFilePath(),
                "0.9;INSERT INTO Warehouse(_Name) VALUES('旧库')#\r\n" +
                "2.0;INSERT INTO Warehouse(_Name) VALUES('新库');UPDATE DBVersion SET _Version='2.0'#" +
                "3.0;INSERT INTO Warehouse(_Name) VALUES('半');INSERT INTO NoSuchTable(_Name) VALUES('x')#");
            // The fixture marks the update thread as already run; clearing the flag lets this call
            // run it again.
            typeof(DatabaseManager).GetField("_isBeginUpdateDataBase", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            // The asserts follow at once, so the update work is done before this call returns.
            DatabaseManager.dbManager.RunAutoUpdateDatabaseThread();
            // Removed so that no other manager finds and runs these scripts.
            File.Delete(Util.UpdateDataFilePath());
            // A script that fails is rolled back as a whole.
            Assert.Equal(new[] { "新库" }, db.Load<Warehouse>().Select(w => w.Name));
            // The failed 3.0 script changed nothing, its first insert included, so the version
            // stays 2.0.
            Assert.Equal("2.0", DatabaseManager.dbManager.GetDbVersion());
        }

        [Fact]
        public void BacksUpToTheGivenFile()
        {
            // A GUID in the name keeps each backup file separate in the temp folder.
            string file = Path.Combine(Path.GetTempPath(), "carcare-backup-" + Guid.NewGuid() + ".bak");
            string told = null;
            // The handler records the path the backup event reports, which must be the one asked
            // for.
            DatabaseManager.OnDataBaseBackup handler = f => told = f;
            DatabaseManager.OnDataBaseBackupHadle += handler;
            DatabaseManager.dbManager.BackupDatabase(file);
            DatabaseManager.OnDataBaseBackupHadle -= handler;
            Assert.True(new FileInfo(file).Length > 0);
            Assert.Equal(file, told);
            File.Delete(file);
        }

        [Fact]
        public void AccessOpensAWorkingStore()
        {
            // The next test's constructor switches back to "sql", and Dispose restores the
            // config's own type.
            IObjectDatabase access = fx.Use("Access");
            Assert.Equal(DataBaseType.Access, DatabaseManager.dbManager.DbType);
            access.Save(new CarCategory { Name = "轿车" });
            access.Commit();
            Assert.Equal("轿车", access.Query<CarCategory>("_Name", "轿车").Name);
        }
    }
}

/*
 * Checks printed shop documents. Each test gets its own instance: the constructor rewrites the
 * report settings and seeds a freshly opened object store, and Dispose deletes the settings files
 * and closes the store. A test may swap a type's template through UseTemplate, runs
 * PrintModelSet.Print inside Printed, which answers every dialog with OK, then looks for expected
 * fragments in the PDF text with whitespace removed. Passing no document prints the latest stored
 * one. Passing a document prints that one. Passing neither, with false, prints the sample preview.
 * The "Printer" collection keeps these tests from running alongside one another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;
using Business.BusinessObject.会员.会员管理单据;
using Business.BusinessObject.商品管理.商品远程调拨单;
using Business.BusinessObject.财务.付款单;
using Business.BusinessObject.财务.收款单;
using DbPersistence;
using DbPersistence.DbObject;
using DbPersistence.DbObject.会员管理;
using DbPersistence.DbObject.公司管理;
using DbPersistence.DbObject.提成管理;
using DbPersistence.DbObject.财务管理;
using print;
using Xunit;
using DbDocs = DbPersistence.DbObject.会员管理.会员管理单据;
using DbPay = DbPersistence.DbObject.财务管理.付款单;
using DbReceive = DbPersistence.DbObject.财务管理.收款单;
using DbRedeploy = DbPersistence.DbObject.商品管理.商品单据.商品调拨单;
using DbRemote = DbPersistence.DbObject.商品管理.商品单据.商品远程调拨单;
using SaleReturn = Business.BusinessObject.商品管理.销售退货单.GoodsSaleReturn;

namespace Tests
{
    /// <summary>
    /// PrintModelSet builds each shop document from a store filled here and the ReportSettings.xml that
    /// ships with 004_print, and prints it to the cups-pdf stand-in; the PDF's text is checked.
    /// </summary>
    [Collection("Printer")]
    public class PrintTests : IDisposable
    {
        /// <summary>
        /// Where PrintModelSet reads its settings: beside the program, here the test host. It asks
        /// File.Exists for StartupPath + "\\ReportSettings.xml" and has ReadXml read that name as a URI,
        /// where '\\' is '/': under Mono on Linux those are two files, on Windows one.
        /// </summary>
        static readonly string[] Settings = { Application.StartupPath + "\\ReportSettings.xml", Path.Combine(Application.StartupPath, "ReportSettings.xml") };
        /// <summary>The ReportSettings.xml that ships with 004_print, copied beside the tests.</summary>
        static readonly string shipped = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ReportSettings.xml"));
        /// <summary>
        /// Taken once, so every seeded CreatTime is an offset from the same instant. GD-002, one
        /// hour back, is therefore always later than GD-001, two hours back, and the stock
        /// documents keep a fixed order between test runs.
        /// </summary>
        static readonly DateTime Now = DateTime.Now;

        /// <summary>
        /// xUnit builds a new instance for every test, so each test starts from the shipped
        /// templates and a full store, whatever the previous test changed.
        /// </summary>
        public PrintTests()
        {
            // Resets any template an earlier test chose through UseTemplate, and puts back a table
            // an earlier test removed.
            WriteSettings(Shipped());
            // DatabaseManager is one per process and the "Database" tests reconfigure it: start from
            // a new one (db4o, as App.config says), on a new data folder
            Seed(DbPersistenceTests.Open());
        }

        /// <summary>
        /// Deleting the settings and closing the store lets the next constructor start from
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            // File.Delete does not throw for a missing file, so on Windows, where both entries
            // name one file, the second delete is harmless.
            foreach (string file in Settings)
                File.Delete(file);
            // Closes whichever store is open, including the empty one the message test reopens.
            DatabaseManager.dbManager.CloseDatabase();
        }

        /// <summary>
        /// Static and shared by every document, so each print shows the same code, barcode and unit
        /// ("G001", "690001", "瓶") that the expectations look for.
        /// </summary>
        static Goods Oil = new Goods { Encoding = "G001", Name = "机油", BarCode = "690001", Unit = "瓶" };
        /// <summary>
        /// Both warehouses are referenced by the stocktakes and the transfer; the seed also saves
        /// Side on its own at the end.
        /// </summary>
        static Warehouse Main = new Warehouse { Encoding = "W1", Name = "主仓库" }, Side = new Warehouse { Encoding = "W2", Name = "副仓库" };
        /// <summary>
        /// Its code "P01" and its memo "精洗" both appear in the dispatch templates, the memo right
        /// after the project name.
        /// </summary>
        static BeautyProject WashProject = new BeautyProject { Encoding = "P01", Name = "洗车", Memo = "精洗" };
        static Customer Zhang = new Customer { Name = "张三", Mobile = "13800000000" };
        /// <summary>
        /// Money 500 is what the templates show as the current card balance. Its wash entry of 5
        /// times is the "剩余5次" in the receipt template.
        /// </summary>
        static MemberCard Card = new MemberCard
        {
            MemberNubmer = "M001", Money = 500, TheCategory = new MemberCategory { Name = "金卡" }, Level = new MemberLevel { Name = "一级" },
            OwnCustomer = Zhang, EndValid = new DateTime(2027, 12, 31), PreferenceProjectList = { Wash(5) },
        };

        /// <summary>
        /// 30 a time at rate 0.8 gives 24 a time. Wash(5) is 150 before and 120 after the discount,
        /// and Wash(3) is 90 and 72, as the membership expectations read.
        /// </summary>
        static PreferenceProjectEntry Wash(float times) => new PreferenceProjectEntry { OwnBeautyProject = WashProject, Name = "洗车", Price = 30, Number = times, Rate = 0.8f, Preference = 24 };

        /// <summary>The shop, two work orders (GD-002 the later), the payment of GD-002, a later stocktake of the side warehouse and one document of each other kind.</summary>
        static void Seed(IObjectDatabase db)
        {
            var car = new Car { CarNumbers = "京A12345", CarName = "桑塔纳", OwnCustomer = Zhang };
            // Two washes at 24 each make 48, the ProjMoney of the payment. With the oil at 50 that
            // is 98 in total, 12 below the 60 list price. With 80 paid, 18 remains unpaid, which
            // is what the general consumption template expects.
            var project = new WorkOrderProjectEntry { OwnBeautyProject = WashProject, Name = "洗车", Price = 30, Number = 2, Rate = 0.8f, Preference = 24 };
            // The deducting employee is printed after the project name and memo in the dispatch
            // template one row.
            project.DeductEntryList.Add(new ProjectDeductEntry { DeductEmployee = new Employee { Name = "王五" } });
            // One bottle at 50 from the main warehouse; rate 1 means no discount, so its
            // preference equals its price.
            var oil = new GoodsSaleEntry { OwnGoods = Oil, TheWarehouse = Main, Name = "机油", Price = 50, Number = 1, Rate = 1, Preference = 50 };
            // The enterprise supplies the shop name that prefixes every title, and the address and
            // phones in the headers. CG-001 and CG-002 differ in time so that the later CG-002 is
            // the one printed. QC-002, on the side warehouse, is newer than QC-001, yet the
            // stocktake print expects QC-001.
            var items = new object[]
            {
                new Enterprise { Name = "车美店", Address = "北京路1号", Telephone = "010-1234", FaxPhone = "010-5678" },
                new WorkOrder { WorkId = "GD-001", CreatTime = Now.AddHours(-2), Customer = car },
                new WorkOrder
                {
                    WorkId = "GD-002", CreatTime = Now.AddHours(-1), Customer = car, MemberCardNo = "M001", TheMemberCard = Card,
                    SettleType = EPaySettleType.会员结算, OptPersion = "李四", CurCarInfo = "车况良好", Memo = "工单备注",
                    ProjectList = { project }, GoodsList = { oil },
                },
                new PaymentEntry { WorkId = "GD-002", ProjMoney = 48, GoodsMoney = 50, PayMoney = 80 },
                new GoodsStock { WorkId = "CG-001", CreatTime = Now.AddDays(-2) },
                new GoodsStock
                {
                    WorkId = "CG-002", CreatTime = Now.AddDays(-1), CustomerName = "油品公司", TotaleMoney = 400, AgentPerson = "赵六",
                    GoodsList = { new GoodsEntry { OwnGoods = Oil, TheWarehouse = Main, Name = "机油", Number = 10, Preference = 40 } },
                },
                new GoodsStockReturn
                {
                    WorkId = "TH-001", CreatTime = Now.AddDays(-1), CustomerName = "油品公司", TotaleMoney = 80,
                    GoodsList = { new GoodsStockReturnEntry { StockLog = new GoodsStockLog { StockWare = Main, OwnGoods = Oil, Money = 40 }, Name = "机油", Number = 2 } },
                },
                new GoodsStocktake
                {
                    WorkId = "QC-001", TheWarehouse = Main, CreatTime = Now.AddDays(-3), TotaleMoney = 800,
                    GoodsList = { new GoodsStocktakeEntry { OwnGoods = Oil, Name = "机油", Number = 20, BuyMoney = 40 } },
                },
                new GoodsStocktake { WorkId = "QC-002", TheWarehouse = Side, CreatTime = Now.AddDays(-2), TotaleMoney = 450 },
                new DbRedeploy.GoodsRedeploy
                {
                    WorkId = "DB-001", CreatTime = Now.AddDays(-1), OriginalityWarehouse = Main, TargetWarehouse = Side,
                    TheGoodsEntryList = { new DbRedeploy.GoodsRedeployEntry { OwnGoods = Oil, Name = "机油", Number = 3 } },
                },
                new GoodsInner { WorkId = "LY-001", CreatTime = Now.AddDays(-1), OptPerson = "孙七", GoodsList = { new GoodsInnerEntry { OwnGoods = Oil, Name = "机油", Number = 1 } } },
                new GoodsProfitAndLoss
                {
                    WorkId = "SY-001", CreatTime = Now.AddDays(-1), TheWarehouse = Main,
                    GoodsList = { new GoodsProfitAndLossEntry { OwnGoods = Oil, Name = "机油", Number = 20, TakeNumber = 18 } },
                },
                Side,
            };
            // Items are saved one by one and committed once after the loop.
            foreach (var item in items)
                db.Save(item);
            db.Commit();
        }

        /// <summary>The page text of what print printed, without spaces.</summary>
        static string Printed(Action print) => Regex.Replace(string.Join("\f", PrintedPdf.Of(print).Pages), "\\s", "");

        /// <summary>
        /// Each fragment is only looked for, not placed: order and position are not checked.
        /// Fragments must be written without spaces, because Printed strips all whitespace. A
        /// failure shows the whole page text.
        /// </summary>
        static void AssertPrinted(string text, params string[] expected)
        {
            foreach (var e in expected)
                Assert.True(text.Contains(e), "expected \"" + e + "\" in:\n" + text);
        }

        /// <summary>Makes template the one ReportSettings.xml names for the type, or removes the type's table.</summary>
        void UseTemplate(string type, string template)
        {
            // Starts from the shipped settings each time, so calls do not stack: a second
            // UseTemplate undoes the first.
            var xml = Shipped();
            var table = xml.Root.Element(type);
            // A null template deletes the type's whole table, which is how the missing-template
            // message is reached.
            if (template == null)
                table.Remove();
            else
                table.Element("ReportName").Value = type + "|" + template + "|14|谢谢惠顾|0|24";
            WriteSettings(xml);
        }

        /// <summary>
        /// The shipped settings with a 6 cm right margin: Mono prints hundredths of an inch as points,
        /// so only the left 72% of a page's drawing lands on the A4 sheet.
        /// </summary>
        static XDocument Shipped()
        {
            // Parsed anew from the text on each call, so edits to one document never reach
            // another.
            var xml = XDocument.Parse(shipped);
            // Every child of the root must have a MarginRight element: for one without it Element
            // returns null and setting Value throws.
            foreach (var margin in xml.Root.Elements().Select(table => table.Element("MarginRight")))
                margin.Value = "6";
            return xml;
        }

        static void WriteSettings(XDocument xml)
        {
            // Both paths are written, so the existence check and the URI read each find the same
            // settings.
            foreach (string file in Settings)
                xml.Save(file);
        }

        [Fact]
        public void PrintOrderAndTemplatesOfEachType()
        {
            // The order lists 15 document types, each checked below against its table.
            string[] order = PrintModelSet.GetPrintOrder();
            Assert.Equal(15, order.Length);
            Assert.Equal(new[] { "消费单通用模板", "消费模板一", "消费模板二", "消费模板三", "广元泰杰消费单" }, PrintModelSet.SelectModelContent("消费单"));
            Assert.Equal(new[] { "派工单通用模板", "模板一", "派工单小票模板" }, PrintModelSet.SelectModelContent("派工单"));
            Assert.Equal(new[] { "会员续费模板", "会员续费小票" }, PrintModelSet.SelectModelContent("会员续费"));
            // every type has its templates, and the shipped settings name the first of them
            var xml = XDocument.Parse(shipped);
            // Every type in the order must have a table with a ReportName, or Element returns null
            // and the test throws.
            foreach (string type in order)
                Assert.Equal(PrintModelSet.SelectModelContent(type)[0], xml.Root.Element(type).Element("ReportName").Value.Split('|')[1]);
            // An unknown type yields null, not an empty array.
            Assert.Null(PrintModelSet.SelectModelContent("报价单"));
        }

        /// <summary>The work-order documents print the latest saved work order (GD-002, not GD-001) in each template.</summary>
        [Theory]
        [InlineData("消费单", "消费单通用模板", new[] { "车美店消费单", "单号:GD-002", "车牌号:京A12345", "会员类型:金卡", "会员卡号:M001", "原卡金额:580", "现卡金额:500", "客户:张三", "洗车", "预付卡", "机油", "本页小计：￥98", "地址:北京路1号", "折扣金额:￥12", "未付金额:￥18", "已付金额:￥80", "合计金额：￥98", "工单备注谢谢惠顾" })]
        [InlineData("消费单", "消费模板一", new[] { "车美店消费单", "单号:GD-002", "客户姓名:张三", "洗车", "48", "机油", "玖拾捌元", "电话:010-1234" })]
        [InlineData("消费单", "消费模板二", new[] { "车美店消费单", "客户名称:京A12345", "联系人:张三", "车名:桑塔纳", "联系电话:13800000000", "卡余额:500", "北京路1号", "电话:010-1234", "传真:010-5678" })]
        [InlineData("消费单", "消费模板三", new[] { "车美店消费单", "单号:GD-002", "原卡余额:580", "客户电话:138", "洗车", "机油" })]
        [InlineData("消费单", "广元泰杰消费单", new[] { "车美店消费单", "车牌名称:桑塔纳", "客户电话:138", "开户名:", "洗车", "机油" })]
        [InlineData("派工单", "派工单通用模板", new[] { "车美店派工单", "单号:GD-002", "客户:张三", "P01", "洗车", "G001", "机油", "瓶", "主仓库", "操作员:李四", "车况检查:车况良好" })]
        [InlineData("派工单", "模板一", new[] { "车美店派工单", "车型:桑塔纳", "行驶里程数:", "燃油:", "施工人", "洗车精洗王五灯光检验", "机油内饰检验", "音响检验" })]
        [InlineData("派工单", "派工单小票模板", new[] { "车美店派工单", "京A12345", "M001", "GD-002", "P01", "洗车", "G001", "机油", "车况良好" })]
        [InlineData("工单小票", "工单小票通用模板", new[] { "车美店", "GD-002", "京A12345", "M001", "洗车", "48", "机油", "50", "110" })]
        [InlineData("工单小票", "模板一", new[] { "车美店", "单号:GD-002", "会员:M001", "卡金额:500", "洗车", "机油", "洗车:剩余5次" })]
        public void WorkOrderDocumentsInEachTemplate(string type, string template, string[] expected)
        {
            // Only the named type's table is changed; the rest keep their shipped first templates.
            UseTemplate(type, template);
            // No document and true: the latest stored work order is printed, GD-002 rather than
            // GD-001.
            AssertPrinted(Printed(() => PrintModelSet.Print(type, null, true)), expected);
        }

        /// <summary>The stock documents print the latest saved one of their kind (the default warehouse's stocktake).</summary>
        [Theory]
        [InlineData("采购入库单", new[] { "车美店商品采购单", "单据编号:CG-002", "商品总金额:400", "结算方式:现金", "供货商:油品公司", "主仓库", "G001", "690001", "机油", "瓶", "10", "400", "经办人:赵六" })]
        [InlineData("采购退货单", new[] { "车美店采购退货单", "单据编号:TH-001", "商品总金额:80", "主仓库", "G001", "机油", "2", "40", "80" })]
        [InlineData("期初库存", new[] { "车美店期初库单", "单据编号:QC-001", "库房名:主仓库", "总金额:800", "G001", "机油", "20", "40", "800" })]
        [InlineData("商品调拨", new[] { "车美店调拨单", "单据编号:DB-001", "调出仓库:主仓库", "调入仓库:副仓库", "G001", "机油", "3" })]
        [InlineData("材料领用", new[] { "车美店材料领用单", "单据编号:LY-001", "G001", "机油", "开单人:孙七" })]
        [InlineData("商品损溢", new[] { "车美店商品损溢单", "单据编号:SY-001", "盘点库仓:主仓库", "G001", "机油", "20", "18" })]
        public void StoredStockDocuments(string type, string[] expected)
        {
            // No UseTemplate here, so each type prints with the template the shipped settings
            // name.
            AssertPrinted(Printed(() => PrintModelSet.Print(type, null, true)), expected);
        }

        /// <summary>
        /// 400 owed, 5 taken off as preference, 395 paid, which the template shows as 应付总金额:400 and
        /// 实付总金额:395.
        /// </summary>
        static PaymentOrderSettle Payable() => new PaymentOrderSettle(new DbPay.PaymentOrderSettle
        {
            WorkId = "FK-001", CustomerName = "油品公司", TotaleMoney = 395, PreftotaleMoney = 5, OptPerson = "钱八",
            GoodsList = { new DbPay.PaymentOrderSettleEntry { OwnPayment = new PaymentOrderEntry { WorkId = "CG-002", TheCustomer = Zhang, GoodsMoney = 400 }, PaymentMoney = 395, PreferenMoney = 5 } },
        });

        /// <summary>
        /// 18 is the part of GD-002 left unpaid (98 − 80); the template prints 98 as the total
        /// receivable.
        /// </summary>
        static PaymentReceiving Receivable() => new PaymentReceiving(new DbReceive.PaymentReceiving
        {
            WorkId = "SK-001", TotaleMoney = 18, OptPerson = "钱八",
            GoodsList = { new DbReceive.PaymentReceivingEntry { OwnPayment = new PaymentEntry { WorkId = "GD-002", TheCustomer = Zhang, ProjMoney = 48, GoodsMoney = 50, PayMoney = 80 }, PaymentMoney = 18 } },
        });

        /// <summary>
        /// Five washes, which the add templates show as 150 and 120.
        /// </summary>
        static DbDocs.MemberCardAdd CardAdd() => new DbDocs.MemberCardAdd { WorkId = "HY-001", MemberNumber = "M001", TheMemberCard = Card, Money = 500, CreatTime = Now, PreferenceProjectList = { Wash(5) } };

        /// <summary>
        /// Three washes, which the renewal templates show as 90 and 72.
        /// </summary>
        static DbDocs.MemberCardPrestore CardPrestore() => new DbDocs.MemberCardPrestore { WorkId = "XF-001", TheMemberCard = Card, Money = 200, CreatTime = Now, PreferenceProjectList = { Wash(3) } };

        /// <summary>Documents handed to Print, and with none a sample preview (printed from the preview).</summary>
        public static IEnumerable<object[]> Passed() => new[]
        {
            new object[] { "应付帐款", null, (Func<object>)Payable, new[] { "车美店付款单", "单据编号:FK-001", "应付总金额:400", "实付总金额:395", "张三", "CG-002", "395", "小计", "操作员:钱八" } },
            new object[] { "应付帐款", null, null, new[] { "车美店付款单", "单据编号:GB-2009-04-13", "示例供应商", "FK-200810-0001", "2000" } },
            new object[] { "应收帐款", null, (Func<object>)Receivable, new[] { "车美店收款结算单", "单据编号:SK-001", "应收总金额:98", "实收总金额:18", "张三", "GD-002", "18" } },
            new object[] { "应收帐款", null, null, new[] { "车美店收款结算单", "单据编号:GB-2009-04-13" } },
            new object[] { "会员办理", "会员办理模板", (Func<object>)(() => new MemberCardAdd(CardAdd())), new[] { "车美店会员办理凭证", "会员编号:M001", "会员卡:金卡", "会员级别:一级", "卡终止期:" + new DateTime(2027, 12, 31).ToShortDateString(), "持卡客户:张三", "客户电话:13800000000", "P01", "洗车", "150", "120" } },
            new object[] { "会员办理", "会员办理小票", (Func<object>)(() => new MemberCardAdd(CardAdd())), new[] { "车美店会员办理凭证", "会员编号:M001", "会员级别:一级", "持卡客户:张三", "洗车", "120", "应付金额：￥120" } },
            new object[] { "会员续费", "会员续费模板", (Func<object>)(() => new MemberCardPrestore(CardPrestore())), new[] { "车美店会员续费凭证", "会员编号:M001", "会员卡:金卡", "持卡客户:张三", "洗车", "90", "72" } },
            new object[] { "会员续费", "会员续费小票", (Func<object>)(() => new MemberCardPrestore(CardPrestore())), new[] { "车美店会员续费凭证", "会员编号:M001", "洗车", "72", "原价金额：￥90" } },
            new object[] { "会员续费", null, null, new[] { "车美店会员续费凭证", "会员编号:11111", "会员卡:储值卡" } },
            new object[] { "远程商品调拨", null, (Func<object>)(() => new GoodsRemoteRedeploy(new DbRemote.GoodsRemoteRedeploy
                { WorkId = "YC-001", OriginalityEnterpriseName = "总店", TargetEnterpriseName = "分店", OptPerson = "周九", TheGoodsEntryList = { new DbRemote.GoodsRemoteRedeployEntry { OwnGoods = Oil, Name = "机油", Number = 4 } } })),
                new[] { "车美店商品远程调拨单", "单据编号:YC-001", "调出店名:总店", "调入店名:分店", "G001", "机油", "4", "操作员:周九" } },
            new object[] { "销售退货单", null, (Func<object>)(() => new SaleReturn(new GoodsSaleReturn
                { WorkId = "XT-001", Customer = Zhang, TotaleMoney = 90, GoodsList = { new GoodsSaleReturnEntry { SaleLog = new GoodsSaleLog { StockWare = Main, OwnGoods = Oil, Money = 45 }, Name = "机油", Number = 2 } } })),
                new[] { "车美店销售退货单", "单据编号:XT-001", "商品总金额:90", "退货客户:张三", "主仓库", "G001", "690001", "机油", "瓶", "45", "2", "90" } },
            new object[] { "销售退货单", null, null, new[] { "车美店销售退货单", "单据编号:GB-2009-04-13", "结算方式:现金", "成品仓库", "座垫", "300.5" } },
        };

        /// <summary>
        /// The null-document rows pass false, which brings up the sample preview; the expected text
        /// there comes from that sample, not from the seed.
        /// </summary>
        [Theory]
        [MemberData(nameof(Passed))]
        public void PassedDocumentsAndSamplePreviews(string type, string template, Func<object> document, string[] expected)
        {
            // A null template keeps the shipped first template of the type.
            if (template != null)
                UseTemplate(type, template);
            // The document factory runs inside the print action, so each row builds its own
            // business object.
            AssertPrinted(Printed(() => PrintModelSet.Print(type, document == null ? null : document(), document != null)), expected);
        }

        /// <summary>
        /// Each call must open exactly one dialog, the message shown; a preview opening as well
        /// would add its title to the list.
        /// </summary>
        [Fact]
        public void MissingTableTemplateNotDefaultAndNothingToPrintEndAtTheirMessage()
        {
            // With the 消费单 table gone, printing stops at the request to set a template.
            UseTemplate("消费单", null);
            Assert.Equal(new[] { "请先设置打印消费单模板！" }, Dialogs.Answer(() => PrintModelSet.Print("消费单", null, true), DialogResult.OK));
            // A template other than the first stops the preview and asks for it to be made
            // default.
            UseTemplate("采购入库单", "采购入库单模板二");
            Assert.Equal(new[] { "将模板设为默认模板，即可预览！" }, Dialogs.Answer(() => PrintModelSet.Print("采购入库单", null, true), DialogResult.OK));
            // No sales return is stored, so even the shipped template has nothing to print.
            Assert.Equal(new[] { "没有要打印的销售退货单" }, Dialogs.Answer(() => PrintModelSet.Print("销售退货单", null, true), DialogResult.OK));
            // Opens an empty store in a new temp folder named by a GUID, so no work order exists;
            // Dispose closes this one.
            DatabaseManager.dbManager.ReOpenDatabase(Path.Combine(Path.GetTempPath(), "print-tests", Guid.NewGuid().ToString("N")));
            Assert.Equal(new[] { "没有要打印的工单" }, Dialogs.Answer(() => PrintModelSet.Print("派工单", null, true), DialogResult.OK));
        }
    }
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using PrintModel;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each layout and ticket printed to the cups-pdf stand-in and read back from the PDF. Places
    /// are checked against the page's own left margin and width as the header cells print them,
    /// so the checks hold whatever scale the text comes out at.
    /// </summary>
    [Collection("Printer")]
    public class PrintModelTests
    {
        static readonly string[] Heads = { "项目", "数量", "单价", "金额", "优惠", "实收", "技师", "备注" };
        static readonly int[] Percents = { 20, 8, 10, 12, 10, 12, 12, 16 };
        static string[] Cells(int n) => new[] { "R" + n, "" + n, "" + 2 * n, "" + 3 * n, "" + n % 3, "" + 10 * n, "技" + n, "注" + n };

        /// <summary>A document of the given layout with rows R1..R12, more than one page holds.</summary>
        static PrintSet Set(ModelType model) => new PrintSet
        {
            ModelTypes = model, PaperWidth = 21, PaperHeight = 22, LeftMargin = 1, RightMargin = 6, TopMargin = 1, BottonMargin = 4,
            CompanyName = "车美店", PrintHeader = new[] { "单号:A1", "日期:D1", "客户:C1" }, PrintHeaderColWidth = new[] { 30, 40, 30 }, PrintHeaderRowCount = 3,
            PrintTableHeader = Heads.Select((h, i) => new TableHeader { TableHeaderContext = h, Percent = Percents[i] }).ToList(),
            PrintContext = Enumerable.Range(1, 12).Select(n => string.Join("|", Cells(n))).ToList(),
            IsCol = 5, IsTableButtom = true, TableButtomHeader = new[] { "合计", "1050.5", "收款:赵", "已付" },
            ButtomHeader = new[] { "制单:甲", "审核:乙", "签字:丙" }, ButtonsColWidth = new[] { 50, 30, 20 }, ButtonsCount = 3,
            PrintRemark = true, Remark = "谢谢惠顾", Title = new[] { "车辆", "保养", "维修", "其他" },
            CompanyAddress = "地址:北路", CompanyTel = "电话:110", CompanyFax = "传真:120",
        };

        /// <summary>Asserts the line starting with cells[0] holds exactly these cells, each centred inside
        /// the span [from, to] of the cumulative percents given for it.</summary>
        static void AssertLine(PrintedPdf pdf, int page, double left, double width, string[] cells, Func<int, (int from, int to)> span)
        {
            var line = pdf.Line(pdf.Find(cells[0], page));
            Assert.Equal(cells, line.Select(w => w.Text).ToArray());
            for (int i = 0; i < cells.Length; i++)
            {
                var (from, to) = span(i);
                Assert.InRange(line[i].Mid, left + width * from / 100, left + width * to / 100);
            }
        }

        static (int, int) Column(int i) => (Percents.Take(i).Sum(), Percents.Take(i + 1).Sum());

        /// <summary>
        /// What every layout prints: on each page the title, the header cells at their
        /// PrintHeaderColWidth offsets, the table headers and rows in their Percent columns, the rows
        /// carried on in order, the remark and the bottom cells at their ButtonsColWidth offsets.
        /// Returns the rows of each page and the margin's left edge and width as printed.
        /// </summary>
        static (List<int>[] rows, double left, double width) AssertLayout(PrintedPdf pdf)
        {
            Assert.True(pdf.Pages.Length >= 2, "rows should go on to a second page:\n" + string.Join("\f", pdf.Pages));
            double left = 0, width = 0;
            var rows = new List<int>[pdf.Pages.Length];
            for (int page = 1; page <= pdf.Pages.Length; page++)
            {
                pdf.Find("车美店", page);
                var a = pdf.Find("单号:A1", page);
                var b = pdf.Find("日期:D1", page);
                var c = pdf.Find("客户:C1", page);
                left = a.X;
                width = (b.X - left) / 0.3;
                Assert.InRange(c.X - left - 0.7 * width, -2, 2);
                Assert.Equal(new[] { a, b, c }, pdf.Line(a));
                AssertLine(pdf, page, left, width, Heads, Column);
                rows[page - 1] = pdf.Words.Where(w => w.Page == page && w.Text.StartsWith("R")).OrderBy(w => w.Y).Select(w => int.Parse(w.Text.Substring(1))).ToList();
                foreach (int n in rows[page - 1])
                    AssertLine(pdf, page, left, width, Cells(n), Column);
                pdf.Find("谢谢惠顾", page);
                var signs = new[] { "制单:甲", "审核:乙", "签字:丙" }.Select(s => pdf.Find(s, page)).ToList();
                for (int i = 0; i < 3; i++)
                    Assert.InRange(signs[i].X - left - width * new[] { 0, 50, 80 }[i] / 100, -2, 2);
            }
            Assert.Equal(Enumerable.Range(1, 12), rows.SelectMany(r => r));
            return (rows, left, width);
        }

        /// <summary>Layouts one and five: under each page's rows, 本页小计 sums that page's IsCol cells.</summary>
        static void AssertPageSubtotals(PrintedPdf pdf, List<int>[] rows)
        {
            for (int page = 1; page <= rows.Length; page++)
                pdf.Find("本页小计：￥" + rows[page - 1].Sum(n => 10 * n), page);
        }

        static PrintedPdf Print(PrintSet set) => PrintedPdf.Of(() => new PrintModel.PrintModel(set, true));

        /// <summary>Print rows whose count fails past 200 reads: a job that asks for pages without end
        /// (each page reads the count) fails instead of hanging the run.</summary>
        class Rows : List<string>, IList<string>, ICollection<string>
        {
            int reads;
            public Rows(IEnumerable<string> rows) : base(rows) { }
            public new int Count => ++reads > 200 ? throw new InvalidOperationException("the print job does not end") : base.Count;
        }

        [Fact]
        public void PreviewPrintsOnOkAndNotOnCancel()
        {
            Assert.False(PrintedPdf.PrintsOnCancel(() => new PrintModel.PrintModel(Set(ModelType.model0ne), false)));
            var pdf = PrintedPdf.Of(() => new PrintModel.PrintModel(Set(ModelType.model0ne), false));
            AssertPageSubtotals(pdf, AssertLayout(pdf).rows);
        }

        [Fact]
        public void LayoutOnePrintsAtOnceWithLogoPageSubtotalsAndBand()
        {
            var set = Set(ModelType.model0ne);
            set.PrintContext.Insert(3, ""); set.PrintContext.Insert(8, "另|1"); // a blank and a short line print and add nothing
            set.LogoImage = new Bitmap(40, 10);
            using (var g = Graphics.FromImage(set.LogoImage)) g.Clear(Color.Red);
            var pdf = Print(set);
            var (rows, left, width) = AssertLayout(pdf);
            AssertPageSubtotals(pdf, rows);
            Assert.Contains("image", PrintedPdf.Run("pdfimages", "-list " + pdf.File));
            // TableButtomHeader shares the band's lower strip in equal parts
            AssertLine(pdf, 1, left, width, set.TableButtomHeader, i => (25 * i, 25 * i + 25));
        }

        /// <summary>Layouts two and six: the band's four cells sit under column 0, columns 1-2, 3 and 4.</summary>
        static void AssertBand(PrintedPdf pdf, double left, double width, string[] cells)
        {
            for (int page = 1; page <= pdf.Pages.Length; page++)
                AssertLine(pdf, page, left, width, cells, i => new[] { (0, 20), (20, 38), (38, 50), (50, 60) }[i]);
        }

        [Fact]
        public void LayoutTwoPrintsBandCellsUnderTheirColumns()
        {
            var pdf = Print(Set(ModelType.modelTwo));
            var (_, left, width) = AssertLayout(pdf);
            AssertBand(pdf, left, width, new[] { "合计", "1050.5", "收款:赵", "已付" });
        }

        [Theory]
        [InlineData("1050.5", "壹仟零伍拾元伍角")]
        [InlineData("105000", "壹拾万零伍仟元")]
        [InlineData("1000500", "壹佰万零伍佰元")]
        public void LayoutThreePrintsTheAmountInChineseCapitals(string number, string capitals)
        {
            var set = Set(ModelType.modelTre);
            set.TableButtomHeader[1] = number;
            var pdf = Print(set);
            var (_, left, width) = AssertLayout(pdf);
            var amount = pdf.Find(capitals, 1);
            Assert.Equal(new[] { "合计", capitals, "收款:赵", "已付" }, pdf.Line(amount).Select(w => w.Text));
            Assert.InRange(amount.X, left + width * 0.2, left + width * 0.38);
        }

        [Fact]
        public void LayoutFourSumsColumnsThreeToFiveOnEachPage()
        {
            var set = Set(ModelType.modelFour);
            set.PrintContext.Insert(3, ""); set.PrintContext.Insert(8, "另|1"); // a blank and a short line print and add nothing
            var pdf = Print(set);
            var (rows, left, width) = AssertLayout(pdf);
            for (int page = 1; page <= rows.Length; page++)
            {
                var r = rows[page - 1];
                AssertLine(pdf, page, left, width, new[] { "小计：", "" + r.Sum(n => 3 * n), "" + r.Sum(n => n % 3), "" + r.Sum(n => 10 * n) },
                    i => i == 0 ? (20, 38) : Column(i + 2));
            }
        }

        [Theory]
        [InlineData(ModelType.model0ne)]
        [InlineData(ModelType.modelTwo)]
        [InlineData(ModelType.modelTre)]
        [InlineData(ModelType.modelFour)]
        [InlineData(ModelType.modelFive)]
        [InlineData(ModelType.modelSix)]
        public void EachPageTakesARowWhenTheHeaderAndSignaturesLeaveNoRoom(ModelType model)
        {
            var set = Set(model);
            set.PaperHeight = 12;
            set.PrintContext = new Rows(set.PrintContext.Take(3));
            var pdf = Print(set);
            Assert.Equal(3, pdf.Pages.Length);
            for (int n = 1; n <= 3; n++) pdf.Find("R" + n, n);
        }

        [Fact]
        public void LayoutFivePrintsAddressTelFaxAndPageSubtotals()
        {
            var set = Set(ModelType.modelFive);
            set.PrintContext.Insert(3, ""); set.PrintContext.Insert(8, "另|1"); // a blank and a short line print and add nothing
            var pdf = Print(set);
            AssertPageSubtotals(pdf, AssertLayout(pdf).rows);
            foreach (var s in new[] { "地址:北路", "电话:110", "传真:120" }) pdf.Find(s, 1);
        }

        [Fact]
        public void LayoutSixPrintsTitleGroupsAboveTheHeaders()
        {
            var pdf = Print(Set(ModelType.modelSix));
            var (_, left, width) = AssertLayout(pdf);
            AssertBand(pdf, left, width, new[] { "合计", "1050.5", "收款:赵", "已付" });
            // groups: columns 0-2 (Title[0] and 燃油: in its last 0.3), 3-4, 5-6 and 7
            AssertLine(pdf, 1, left, width, new[] { "车辆", "燃油:", "保养", "维修", "其他" },
                i => new[] { (0, 27), (26, 38), (38, 60), (60, 84), (84, 100) }[i]);
            Assert.True(pdf.Find("车辆", 1).Y < pdf.Find("项目", 1).Y);
        }

        /// <summary>A ticket's header fields print two to a row, the second at 55% of the width; the
        /// table's columns start at their Percent offsets.</summary>
        static void AssertTicket(PrintedPdf pdf, string[][] header, string[] heads, int[] percents, string[][] rows)
        {
            pdf.Find("车美店");
            var first = pdf.Find(header[0][0]);
            double left = first.X, width = (pdf.Find(header[0][1]).X - left) / 0.55;
            foreach (var line in header.Concat(new[] { heads }).Concat(rows))
            {
                var words = pdf.Line(pdf.Find(line[0]));
                Assert.Equal(line, words.Select(w => w.Text).ToArray());
                for (int i = 0; i < line.Length; i++)
                    Assert.InRange(words[i].X - left - width * (header.Contains(line) ? 55 * i : percents.Take(i).Sum()) / 100, -2, 2);
            }
        }

        static PrintSet TicketSet() => new PrintSet { PaperWidth = 18, PaperHeight = 30, LeftMargin = 0, RightMargin = 5, Remark = "谢谢&再见" }; // 0: the default margin

        [Fact]
        public void SmallTicketPrintsHeaderItemsAndPayableSum()
        {
            var head = new SmallTicketModelHeader { CompanyName = "车美店", OderNumber = "T1", Operates = "张", CarCardsNumber = "京A1", Members = "金卡", Money = 500 };
            var pdf = PrintedPdf.Of(() => new SmallTicketPrintModel(new List<string> { "精洗|1|80|80", "", "打蜡|2|75|150", "" }, head, TicketSet(), true, 260)); // blank lines print nothing
            AssertTicket(pdf, new[] { new[] { "单号:T1", DateTime.Now.ToShortDateString() }, new[] { "客户姓名:张" }, new[] { "车牌号:京A1" }, new[] { "会员:金卡", "卡金额:500" } },
                new[] { "项目/商品", "数量", "单价", "小计" }, new[] { 42, 15, 15, 20 }, new[] { new[] { "精洗", "1", "80", "80" }, new[] { "打蜡", "2", "75", "150" } });
            var paid = pdf.Find("应付金额：￥230");
            Assert.True(pdf.Find("原价金额：￥260").Y < paid.Y && paid.Y < pdf.Find("谢谢").Y && pdf.Find("谢谢").Y < pdf.Find("再见").Y);
        }

        [Fact]
        public void DispatchTicketPrintsAfterPreviewWithItemsAndCarInfo()
        {
            var head = new DisSmallTicketModelHeader { CompanyName = "车美店", OderNumber = "P1", CarCardsNumber = "京A1", CarName = "朗逸", Members = "金卡", Money = 500, Operates = "张", CustomerMobile = "138" };
            var pdf = PrintedPdf.Of(() => new SmallTicketPrintModel(new List<string> { "01|精洗|次|3", "02|打蜡|次|4" }, head, TicketSet(), false, "外观良好"));
            AssertTicket(pdf, new[] { new[] { "单号:P1", DateTime.Now.ToShortDateString() }, new[] { "车号:京A1", "车名:朗逸" }, new[] { "会员:金卡", "卡金额:500" }, new[] { "客户姓名:张" }, new[] { "联系电话:138" } },
                new[] { "编号", "项目/商品", "单位", "数量" }, new[] { 15, 42, 15, 20 }, new[] { new[] { "01", "精洗", "次", "3" }, new[] { "02", "打蜡", "次", "4" } });
            Assert.True(pdf.Find("车辆检查：外观良好").Y < pdf.Find("客户签字：").Y);
        }

        [Fact]
        public void DispatchTicketPassesOverBlankLines()
        {
            var pdf = PrintedPdf.Of(() => new SmallTicketPrintModel(new Rows(new[] { "01|精洗|次|3", "", "02|打蜡|次|4", "" }), new DisSmallTicketModelHeader { CompanyName = "车美店" }, TicketSet(), true, "外观良好"));
            Assert.True(pdf.Find("精洗").Y < pdf.Find("打蜡").Y && pdf.Find("打蜡").Y < pdf.Find("车辆检查：外观良好").Y);
        }

        [Fact]
        public void TicketsTakeARowAPageWhenTheHeaderLeavesNoRoom()
        {
            var set = TicketSet();
            set.PaperHeight = 10; set.BottonMargin = 3;
            var pdf = PrintedPdf.Of(() => new SmallTicketPrintModel(new Rows(new[] { "精洗|1|80|80", "打蜡|2|75|150" }), new SmallTicketModelHeader { CompanyName = "车美店" }, set, true, 260));
            Assert.Equal(2, pdf.Pages.Length);
            pdf.Find("精洗", 1); pdf.Find("打蜡", 2);
            pdf = PrintedPdf.Of(() => new SmallTicketPrintModel(new Rows(new[] { "01|精洗|次|3", "02|打蜡|次|4" }), new DisSmallTicketModelHeader { CompanyName = "车美店" }, set, true, "外观良好"));
            Assert.Equal(2, pdf.Pages.Length);
            pdf.Find("精洗", 1); pdf.Find("打蜡", 2);
        }
    }
}

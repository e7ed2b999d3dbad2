/*
 * Fills one PrintSet with fixed sample data and passes it to PrintModel. The data covers the shop
 * name, header fields, an eight-column table with percentage widths, three pipe-separated rows, a
 * footer and a remark. The first argument chooses between preview and print. The second names a
 * ModelType layout or one of the two small-ticket forms. Those forms reuse the same set with a
 * smaller page and shorter rows.
 */
using System;
using System.Collections.Generic;
using PrintModel;

namespace PrintModelExample
{
    /// <summary>
    /// Fills a PrintSet and hands it to PrintModel: a preview with no argument, a straight print
    /// with "print". A second argument picks the layout (model0ne ... modelSix), or "ticket" /
    /// "dispatch" for the two small tickets.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            bool browse = args.Length > 0 && args[0] == "print";
            string layout = args.Length > 1 ? args[1] : "model0ne";
            PrintSet set = new PrintSet();
            set.PaperWidth = 21;
            set.PaperHeight = 29.7f;
            set.CompanyName = "示例汽车美容店";
            set.PrintHeader = new string[] { "单号:XS0001", "日期:2026-12-13", "客户:张三", "车牌:京A12345" };
            set.PrintTableHeader = new List<TableHeader>();
            string[] heads = { "项目", "数量", "单价", "金额", "优惠", "实收", "技师", "备注" };
            // One width per heading; the eight percentages add up to 100.
            int[] percents = { 20, 8, 10, 12, 10, 12, 12, 16 };
            for (int i = 0; i < heads.Length; i++)
                set.PrintTableHeader.Add(new TableHeader { TableHeaderContext = heads[i], Percent = percents[i] });
            // Each row holds the eight columns separated by '|', with an empty last field where
            // there is no remark.
            set.PrintContext = new List<string> { "精洗|1|80|80|0|80|李师傅|", "打蜡|1|150|150|20|130|王师傅|送", "机油更换|2|65.5|131|0|131|李师傅|" };
            set.IsCol = 5;
            set.IsTableButtom = true;
            set.TableButtomHeader = new string[] { "合计", "341", "收款:赵六", "已付清" };
            set.Title = new string[] { "车辆", "保养", "维修", "其他" };
            set.ButtomHeader = new string[] { "制单:赵六", "审核:钱七", "客户签字:", "" };
            set.PrintRemark = true;
            set.Remark = "谢谢惠顾";
            if (layout == "ticket" || layout == "dispatch")
            {
                set.PaperWidth = 8;
                set.PaperHeight = 20;
                // Ticket rows keep only the first four fields.
                set.PrintContext = new List<string> { "精洗|1|80|80", "打蜡|1|150|150" };
                if (layout == "ticket")
                    new SmallTicketPrintModel(set.PrintContext, new SmallTicketModelHeader { CompanyName = set.CompanyName, OderNumber = "XS0001", Operates = "张三", CarCardsNumber = "京A12345", Members = "金卡", Money = 500 }, set, browse, 230);
                else
                    new SmallTicketPrintModel(new List<string> { "1|精洗|次|1", "2|打蜡|次|1" }, new DisSmallTicketModelHeader { CompanyName = set.CompanyName, OderNumber = "PG0001", CarCardsNumber = "京A12345", CarName = "大众朗逸", CustomerMobile = "13800000000" }, set, browse, "外观良好");
                // Returns so the full-page layout below is not also produced.
                return;
            }
            // Enum.Parse matches case-sensitively and throws ArgumentException for a name that is
            // not a ModelType member, such as a mistyped layout.
            set.ModelTypes = (ModelType)Enum.Parse(typeof(ModelType), layout);
            new PrintModel.PrintModel(set, browse);
        }
    }
}

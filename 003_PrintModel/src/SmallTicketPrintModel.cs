/*
 * Fills a PrintSet for a ticket from a header object and the body rows, then passes it to a
 * printer class that prints during its own constructor. The first constructor builds eight header
 * strings and four columns at 42/15/15/20 percent, then prints with SmallTicketPrint. The second
 * takes a DisSmallTicketModelHeader, builds nine header strings and a different column order, and
 * hands off to DisSmallTicketPrint. Both constructors change the passed PrintSet in place and
 * overwrite its IsCol and RowSpacing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;

namespace PrintModel
{
    public class SmallTicketPrintModel
    {
        #region
        public SmallTicketPrintModel(IList<string> printcontext, SmallTicketModelHeader smallTicket,
            PrintSet printSet, bool browse,float sumTotal)
        {


            printSet.CompanyName = smallTicket.CompanyName;
            // The font is regular weight, sized in pixels from the header's CompanyFontSize, which
            // reads as 12 when unset.
            printSet.CompanyFont = new Font("黑体", smallTicket.CompanyFontSize, FontStyle.Regular, GraphicsUnit.Pixel);

            printSet.PrintContext = printcontext;

            // The strings pair into rows of two, so each empty entry leaves the right cell of its
            // row blank. The date uses the current culture's short date format.
            printSet.PrintHeader = new string[] { "单号:" + smallTicket.OderNumber, System.DateTime.Now.ToShortDateString(),
            "客户姓名:"+smallTicket.Operates , "" , "车牌号:"+smallTicket.CarCardsNumber , "" , "会员:"+smallTicket.Members ,
            "卡金额:"+smallTicket.Money};


            TableHeader header1 = new TableHeader();
            header1.Percent = 42;
            header1.TableHeaderContext = "项目/商品";
            TableHeader header2 = new TableHeader();
            header2.Percent = 15;
            header2.TableHeaderContext = "数量";
            TableHeader header3 = new TableHeader();
            header3.Percent = 15;
            header3.TableHeaderContext = "单价";
            TableHeader header4 = new TableHeader();
            header4.Percent = 20;
            header4.TableHeaderContext = "小计";
            IList<TableHeader> header = new List<TableHeader>();
            header.Add(header1);
            header.Add(header2);
            header.Add(header3);
            header.Add(header4);
            printSet.PrintTableHeader = header;
            // The fourth cell of each row, the last column here, is summed as the payable amount.
            printSet.IsCol = 3;
            printSet.RowSpacing = 15;
            // SmallTicketPrint prints or previews inside its constructor, so the ticket is
            // finished when this line returns.
            SmallTicketPrint print = new SmallTicketPrint(printSet, browse,sumTotal);
        }

        public SmallTicketPrintModel(IList<string> printcontext, DisSmallTicketModelHeader smallTicket,
            PrintSet printSet, bool browse, string carInfo)
        {
            printSet.CompanyName = smallTicket.CompanyName;
            printSet.CompanyFont = new Font("黑体", smallTicket.CompanyFontSize, FontStyle.Regular, GraphicsUnit.Pixel);

            printSet.PrintContext = printcontext;
            // Nine strings give five header rows, and the last row holds only one entry.
            printSet.PrintHeader = new string[] { "单号:" + smallTicket.OderNumber, System.DateTime.Now.ToShortDateString(),
            "车号:"+smallTicket.CarCardsNumber ,  "车名:"+smallTicket.CarName,"会员:"+smallTicket.Members ,"卡金额:"+smallTicket.Money,
                    "客户姓名:"+smallTicket.Operates,"","联系电话:"+smallTicket.CustomerMobile};
            TableHeader header1 = new TableHeader();
            header1.Percent = 15;
            header1.TableHeaderContext = "编号";
            TableHeader header2 = new TableHeader();
            header2.Percent = 42;
            header2.TableHeaderContext = "项目/商品";
            TableHeader header3 = new TableHeader();
            header3.Percent = 15;
            header3.TableHeaderContext = "单位";//单位
            TableHeader header4 = new TableHeader();
            header4.Percent = 20;
            header4.TableHeaderContext = "数量";
            IList<TableHeader> header = new List<TableHeader>();
            header.Add(header1);
            header.Add(header2);
            header.Add(header3);
            header.Add(header4);
            printSet.PrintTableHeader = header;
            printSet.IsCol = 3;
            printSet.RowSpacing = 15;
            DisSmallTicketPrint print = new DisSmallTicketPrint(printSet, browse, carInfo);
        }
        #endregion
    }
}

/*
 * Prints a ticket laid out from a PrintSet: the constructor either prints at once or shows a
 * preview and prints on OK. Each page runs pd_PrintPage, which draws the company name with a
 * double underline, the header strings in two columns and the column headers at percent offsets.
 * It then draws body rows until the page's computed row space runs out. After the last non-blank
 * row it draws the amount lines, optional cord lines and remarks. The field count persists across
 * pages as the next row to draw, and the preview resets it in BeginPrint so the real print starts
 * again at row zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Drawing;


namespace PrintModel
{
    public class SmallTicketPrint
    {
        /// <summary>
        /// InitializeComponents or InitializePreview creates these. ppd and psd exist only in the
        /// preview path, which disposes all three after the dialog closes.
        /// </summary>
        private PrintDocument pd;
        private PrintPreviewDialog ppd;
        private PageSetupDialog psd;
        /// <summary>
        /// In the preview path, pd takes this dialog's PrinterSettings object.
        /// </summary>
        private PrintDialog pdcontext = new PrintDialog();
        private PrintSet _printset = null;
        /// <summary>
        /// Index into PrintContext of the next row to draw; it is kept between PrintPage calls so
        /// each page continues where the last one stopped.
        /// </summary>
        private int count = 0;
        private int pagecol = 0;
        /// <summary>
        /// Printed as given on the original-amount line; it is not computed here.
        /// </summary>
        private float _sumTotal = 0;
        /// <summary>
        /// When browse is true, the ticket prints at once with no dialog. When it is false, a modal
        /// preview opens and the ticket prints only if the preview returns OK. All printing
        /// finishes inside this constructor.
        /// </summary>
        public SmallTicketPrint(PrintSet printset, bool browse,float sumTotal)
        {
            _printset = printset;
            _sumTotal = sumTotal;
            if (browse)
            {
                InitializeComponents();
                pd.Print();
            }
            else
            {
                InitializePreview();
                if (ppd.ShowDialog() == DialogResult.OK)
                {
                    pd.PrintController = new StandardPrintController(); // Mono's preview leaves its own controller on the document
                    pd.Print();
                }
                ppd.Dispose(); psd.Dispose(); pd.Dispose();
            }
        }

        /// <summary>
        /// PrintSet already holds hundredths of an inch, the unit PaperSize and Margins use, so
        /// values pass through with only a truncating cast.
        /// </summary>
        public void InitializeComponents()
        {
            pd = new PrintDocument();
            PaperSize sizes = new PaperSize();//设置纸张大小
            sizes.Width = (int)_printset.PaperWidth;
            sizes.Height = (int)_printset.PaperHeight;

            //注册打印事件
            pd.PrintPage += new PrintPageEventHandler(pd_PrintPage);
            pd.PrinterSettings.PrinterName = _printset.PrintName;    //选定打印机名称
            pd.DefaultPageSettings.Margins.Right = (int)_printset.RightMargin;//设置边界
            pd.DefaultPageSettings.Margins.Left = (int)_printset.LeftMargin;
            pd.DefaultPageSettings.Margins.Top = (int)_printset.TopMargin;
            pd.DefaultPageSettings.Margins.Bottom = (int)_printset.BottonMargin;
            pd.DefaultPageSettings.PaperSize = sizes;
            pd.DefaultPageSettings.Landscape = _printset.PrintOrientation;
        }

        /// <summary>
        /// Paper size, margins, printer name and orientation are set through psd, which is attached
        /// to pd first; the preview dialog then renders pd.
        /// </summary>
        public void InitializePreview()
        {
            pd = new PrintDocument();
            pd.BeginPrint += delegate { count = pagecol = 0; }; // the preview runs the pages first: each run starts at the first row
            psd = new PageSetupDialog();
            ppd = new PrintPreviewDialog();

            pdcontext.Document = pd;
            pd.PrinterSettings = pdcontext.PrinterSettings;
            pd.PrintPage += new PrintPageEventHandler(pd_PrintPage);
            psd.Document = pd;
            PaperSize sizes = new PaperSize();
            sizes.Width = (int)_printset.PaperWidth;
            sizes.Height = (int)_printset.PaperHeight;
            psd.PageSettings.PaperSize = sizes;
            psd.PrinterSettings.DefaultPageSettings.PaperSize = sizes;
            psd.PageSettings.Margins.Left = (int)_printset.LeftMargin;
            psd.PrinterSettings.PrinterName = _printset.PrintName;
            psd.PageSettings.Margins.Right = (int)_printset.RightMargin;
            psd.PageSettings.Margins.Top = (int)_printset.TopMargin;
            psd.PageSettings.Margins.Bottom = (int)_printset.BottonMargin;
            psd.PageSettings.Landscape = _printset.PrintOrientation;
            ppd.AutoScrollMargin = new Size(0, 0);
            ppd.AutoScrollMinSize = new Size(0, 0);
            ppd.ClientSize = new Size(500, 400);
            ppd.Document = pd;
            ppd.Enabled = true;
            ppd.Name = "ppd";
            ppd.Visible = false;
        }

        /// <summary>
        /// Runs once per page. Every page redraws the company name, header strings and column
        /// headers, then draws body rows starting at count.
        /// </summary>
        private void pd_PrintPage(object sender, PrintPageEventArgs e)
        {
            //*********************************
            //初始化字体格式　
            Font font = _printset.CompanyFont;     //公司名称使用的字体
            Font contentFont = _printset.ContentFont; //正文使用的字体
            Font headerFont = _printset.TableHearderFont;  //列表头使用的字体
            //*********************************

            //*********************************
            //初始化公司名称位置
            SizeF size = e.Graphics.MeasureString(_printset.CompanyName, font);
            float textWidth = size.Width;     //公司名称宽度
            int i = 0;
            // Centres the name within the margin width. For example, with a width of 300 and text
            // 120 wide, x is 90 + LeftMargin + 5.
            e.Graphics.DrawString(_printset.CompanyName, font, Brushes.Black, (e.MarginBounds.Width - textWidth) / 2 + _printset.LeftMargin + 5, _printset.TopMargin, StringFormat.GenericTypographic);
            Pen rule = new Pen(Brushes.Black, 1.5f);
            // Two rules, 2 and 4 units below the name's line height, form a double underline as
            // wide as the text.
            e.Graphics.DrawLine(rule, (e.MarginBounds.Width - textWidth) / 2 + _printset.LeftMargin, _printset.TopMargin + font.GetHeight(e.Graphics) + 2, (e.MarginBounds.Width - textWidth) / 2 + _printset.LeftMargin + textWidth, _printset.TopMargin + font.GetHeight(e.Graphics) + 2);//下划线
            e.Graphics.DrawLine(rule, (e.MarginBounds.Width - textWidth) / 2 + _printset.LeftMargin, _printset.TopMargin + font.GetHeight(e.Graphics) + 4, (e.MarginBounds.Width - textWidth) / 2 + _printset.LeftMargin + textWidth, _printset.TopMargin + font.GetHeight(e.Graphics) + 4);//下划线
            rule.Dispose();
            //*********************************

            //********************************
            //打印标题头
            int headerRow = 0;
            // headerRow is Length / 2 rounded up: 8 strings give 4 rows and 9 give 5.
            if (_printset.PrintHeader.Length % 2 == 0)
            {
                headerRow = _printset.PrintHeader.Length / 2;
            }
            else
            {
                headerRow = _printset.PrintHeader.Length / 2 + 1;
            }

            int printHeaderIndex = 0;
            for (int printrow = 0; printrow < headerRow; printrow++)
            {
                for (int printcol = 0; printcol < 2; printcol++)
                {
                    // Skips the missing right cell of the last row when the string count is odd.
                    if (printHeaderIndex >= _printset.PrintHeader.Length)
                    {
                        continue;
                    }

                    // The right column starts at 55% of the margin width. Each row sits one
                    // content line lower, below the company line plus 10 units.
                    e.Graphics.DrawString(_printset.PrintHeader[printHeaderIndex], contentFont, Brushes.Black, +e.MarginBounds.Width * 0.55f * printcol + _printset.LeftMargin, _printset.TopMargin + (printrow + 1) * contentFont.GetHeight(e.Graphics)
                       + 10 + font.GetHeight(e.Graphics), StringFormat.GenericTypographic);
                    printHeaderIndex++;
                }
            }
            //********************************

            //******************************
            //初始化列头

            float left = _printset.LeftMargin;
            // top sits one content line below the header rows plus 15 units. The band from top to
            // top + RowSpacing holds the column headers, and body rows start one RowSpacing lower.
            float top = (e.MarginBounds.Top + (headerRow + 1) * contentFont.GetHeight(e.Graphics)
                    + 15 + font.GetHeight(e.Graphics));

            IList<TableHeader> tableHeaders = _printset.PrintTableHeader;
            for (int len = 0; len < tableHeaders.Count; len++)
            {
                float widthp = 0;
                if (len == 0)
                {
                    // (RowSpacing − font height) / 2 centres the text vertically within its row
                    // band.
                    e.Graphics.DrawString(tableHeaders[len].TableHeaderContext, headerFont, Brushes.Black, left, top + (_printset.RowSpacing - headerFont.GetHeight(e.Graphics)) / 2,
                       StringFormat.GenericTypographic);
                }
                else
                {
                    // A column's x offset is the sum of the earlier columns' Percent, as a
                    // fraction of the margin width. For example, with 42, 15 and 15 the third
                    // column starts at 57% and the fourth at 72%.
                    for (int index = 0; index < len; index++)
                    {
                        widthp += (tableHeaders[index].Percent) / 100f;
                    }

                    e.Graphics.DrawString(tableHeaders[len].TableHeaderContext, headerFont, Brushes.Black, left + e.MarginBounds.Width * widthp,
                       top + (_printset.RowSpacing - headerFont.GetHeight(e.Graphics)) / 2f,
                       StringFormat.GenericTypographic);
                }
            }
            //******************************


            //******************************
            //初始化备注行数
            float pageRows = 0f;
            // Stays null when there is no remark, which later skips the remark rule and lines.
            string[] remarks = null;
            //如果有备注
            if (!string.IsNullOrEmpty(_printset.Remark))
            {


                if (_printset.Remark.IndexOf('&') != -1)
                {
                    remarks = _printset.Remark.Split('&');
                    // pageRows is how many item rows fit, in RowSpacing units, after reserving space
                    // for each remark line plus 10 units per line. The result is fractional, and
                    // the loop condition i < pageRows admits the partial row.
                    pageRows = (e.MarginBounds.Height - (top + _printset.BottonMargin + 20) - (remarks.Length * _printset.RowSpacing) - (remarks.Length * 10)) / _printset.RowSpacing;
                }
                else
                {
                    remarks = new string[1];
                    remarks[0] = _printset.Remark;
                    // Example with margin height 500, top 100, bottom margin 35 and RowSpacing 15:
                    // (500 − 180 − 15) / 15 ≈ 20.3, so rows 0 to 20 fit.
                    pageRows = (e.MarginBounds.Height - (top + _printset.BottonMargin + 20 + _printset.RowSpacing + 10) - _printset.RowSpacing) / _printset.RowSpacing;
                }
            }
            else
            {
                // With the same numbers and no remark: (500 − 155 − 15) / 15 = 22, so rows 0 to 21
                // fit.
                pageRows = (e.MarginBounds.Height - (top + _printset.BottonMargin + 20) - _printset.RowSpacing) / _printset.RowSpacing;
            }

            //******************************
            
            while ((i < pageRows || i == 0) && count < _printset.PrintContext.Count)
            {
                // Empty rows advance count but not i, so they take no vertical space.
                if (_printset.PrintContext[count] != "")//去掉空行
                {
                    string[] context = _printset.PrintContext[count].Split('|');
                    for (int index = 0; index < context.Length; index++)
                    {
                        float widthp = 0;
                        if (index == 0)
                        {
                            // The cells of row i sit at top + (i + 1) × RowSpacing, centred in
                            // their band like the column headers.
                            e.Graphics.DrawString(context[index], contentFont, Brushes.Black, left, top + (_printset.RowSpacing - contentFont.GetHeight(e.Graphics)) / 2f + i * (_printset.RowSpacing) + _printset.RowSpacing,
                                StringFormat.GenericTypographic);
                        }
                        else
                        {
                            for (int indexs = 0; indexs < index; indexs++)
                            {
                                widthp += (tableHeaders[indexs].Percent) / 100f;
                            }

                            e.Graphics.DrawString(context[index], contentFont, Brushes.Black, left + e.MarginBounds.Width * widthp,
                                top + (_printset.RowSpacing - contentFont.GetHeight(e.Graphics)) / 2f + i * (_printset.RowSpacing) + _printset.RowSpacing,
                                StringFormat.GenericTypographic);
                        }
                    }

                    //*************************
                    //画线条
                    // After the last line that is not blank.
                    if (_printset.PrintContext.Skip(count + 1).All(l => l == ""))
                    {
                        // The sum covers every row in PrintContext, not only the rows on this
                        // page.
                        float payable = 0f;
                        for (int index = 0; index < _printset.PrintContext.Count; index++)
                        {
                            string[] pro = _printset.PrintContext[index].Split('|');
                            // The payable amount is the sum of column IsCol across all lines.
                            // float.Parse throws on an empty or non-numeric field; a blank or short
                            // line adds nothing.
                            payable += pro.Length > _printset.IsCol ? float.Parse(pro[_printset.IsCol]) : 0;

                            pagecol += 1;
                        }

                        // The rule sits 10 units below the band after the last row. The two amount
                        // lines follow one RowSpacing apart, starting 13 units below that band.
                        e.Graphics.DrawLine(Pens.Black, _printset.LeftMargin, top + (i + 1) * _printset.RowSpacing +
                            _printset.RowSpacing + 10, _printset.LeftMargin + e.MarginBounds.Width, top + (i + 1) * _printset.RowSpacing + _printset.RowSpacing + 10);
                        // _sumTotal and payable print with default float formatting, so 12.5
                        // prints as 12.5 and 30 as 30.
                        e.Graphics.DrawString("原价金额：￥" + _sumTotal, contentFont, Brushes.Black, left, top + (_printset.RowSpacing - contentFont.GetHeight(e.Graphics)) / 2 + (i + 1) * _printset.RowSpacing + _printset.RowSpacing + 13,
                                StringFormat.GenericTypographic);
                        e.Graphics.DrawString("应付金额：￥" + payable, contentFont, Brushes.Black, left, top + (_printset.RowSpacing - contentFont.GetHeight(e.Graphics)) / 2 + (i + 2) * _printset.RowSpacing + _printset.RowSpacing + 13,
                                StringFormat.GenericTypographic);

                        // Counts the CordCount lines drawn so the remark block can be pushed below
                        // them.
                        int cfcord = 0;//绘制服务明细记录数

                        if (_printset.PrintCord)
                        {
                            // Draws a rule under the two amount lines, above the cord lines.
                            e.Graphics.DrawLine(Pens.Black, _printset.LeftMargin, top + (_printset.RowSpacing - contentFont.GetHeight(e.Graphics)) / 2f + i * (_printset.RowSpacing) + _printset.RowSpacing + 24 + 2 * (_printset.RowSpacing), _printset.LeftMargin + e.MarginBounds.Width, top + (_printset.RowSpacing - contentFont.GetHeight(e.Graphics)) / 2f + i * (_printset.RowSpacing) + _printset.RowSpacing + 24 + 2 * (_printset.RowSpacing));
                            for (int index = 0; index < _printset.CordCount.Length; index++)
                            {
                                e.Graphics.DrawString(_printset.CordCount[index], contentFont, Brushes.Black, left, top + (_printset.RowSpacing - contentFont.GetHeight(e.Graphics)) / 2 + (i +2 ) * _printset.RowSpacing + _printset.RowSpacing + 27 +index * _printset.RowSpacing,
                                    StringFormat.GenericTypographic);
                                cfcord++;
                            }
                        }
                       
                        if (remarks != null)
                        {
                            // Advancing i past the two amount lines and any cord lines places the
                            // remark rule and lines below them.
                            i = i + 2 + cfcord;

                            e.Graphics.DrawLine(Pens.Black, _printset.LeftMargin, top + (_printset.RowSpacing - contentFont.GetHeight(e.Graphics)) / 2f + i * (_printset.RowSpacing) + _printset.RowSpacing + 4 + 2 * (_printset.RowSpacing), _printset.LeftMargin + e.MarginBounds.Width, top + (_printset.RowSpacing - contentFont.GetHeight(e.Graphics)) / 2f + i * (_printset.RowSpacing) + _printset.RowSpacing + 4 + 2 * (_printset.RowSpacing));
                            for (int index = 0; index < remarks.Length; index++)
                            {
                                e.Graphics.DrawString(remarks[index], contentFont, Brushes.Black, left, top + (_printset.RowSpacing - contentFont.GetHeight(e.Graphics)) / 2 + (i) * _printset.RowSpacing + _printset.RowSpacing + 20 + (index + 1) * _printset.RowSpacing,
                                StringFormat.GenericTypographic);
                            }
                        }
                    }
                    //*************************
                    count++;
                    i++;
                }
                else
                {
                    count++;
                }
            }

            // Any unread row, blank or not, requests another page.
            if (_printset.PrintContext.Count > count)
            {
                e.HasMorePages = true;
            }
            else
            {
                e.HasMorePages = false;
            }
        }

    }
}

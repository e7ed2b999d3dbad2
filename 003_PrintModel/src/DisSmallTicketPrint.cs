/*
 * Prints a ticket made from a PrintSet through System.Drawing.Printing, either straight to the
 * named printer or after a preview dialog, and all of it runs inside the constructor. Both paths
 * configure a PrintDocument from the PrintSet's paper size, margins and orientation, then hand
 * each page to pd_PrintPage. That handler draws the company name, the two-column header block, the
 * column headings and as many '|'-separated content rows as fit. After the last row that is not
 * empty it also draws the closing block. The count field carries the next row across PrintPage
 * calls, and HasMorePages asks for another page while rows remain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Drawing;

namespace PrintModel
{
    #region

    /// <summary>
    /// 报表打印样式
    /// </summary>
    public enum ModelType
    {
        model0ne=0,
        modelTwo=1,
        modelTre=2,
        modelFour=3,
        modelFive=4,
        modelSix = 5,
        /// <summary>
        /// The Chinese-named members are aliases with the same numeric values as the members they
        /// equal, so 小票 and modelTre are both 2 and match the same switch case; modelTwo has no
        /// alias.
        /// </summary>
        模板 = model0ne,
        小票 = modelTre,
        结算 = modelFour,
        小计 = modelFive,
        详细 = modelSix
    }
    #endregion

    /// <summary>
    /// The constructor does all the work and leaves no print job pending, so each print or preview
    /// needs a new instance.
    /// </summary>
    public class DisSmallTicketPrint
    {

        PrintDocument pd;                 //表述一个打印作业
        PrintPreviewDialog ppd;           //预览打印时调用   
        PageSetupDialog psd;              //设置打印页面时调用
        PrintDialog pdcontext = new PrintDialog();       //调用打印机
        PrintSet _printset = null;
        /// <summary>
        /// Index into PrintContext of the next row to draw; it persists between PrintPage calls so
        /// each page continues where the last one stopped.
        /// </summary>
        int count = 0;
        int pagecol = 0;
        private string _carInfo = string.Empty;
        public DisSmallTicketPrint(PrintSet printset,bool browse,string carInfo)
        {
            _printset = printset;
            _carInfo = carInfo;
            // When browse is true the document is printed at once with no dialog, and only
            // InitializeComponents runs, so psd and ppd stay null.
            if (browse)
            {
                InitializeComponents();
                pd.Print();        //开始打印 
            }
            else
            {
                InitializePreview();
                // Cancelling the preview closes it without printing; the pages it rendered are not
                // kept.
                if (ppd.ShowDialog() == DialogResult.OK)
                    { pd.PrintController = new StandardPrintController(); pd.Print(); } // Mono's preview leaves its own controller on the document
                ppd.Dispose(); psd.Dispose(); pd.Dispose();
            }
        }
        /// <summary>
        /// 打印
        /// </summary>
        public void InitializeComponents()
        {
            pd = new PrintDocument();
            PaperSize paperSize = new PaperSize();
            // PaperSize width and height are in hundredths of an inch, and the int casts drop any
            // fraction of the PrintSet values.
            paperSize.Width = (int)_printset.PaperWidth;
            paperSize.Height = (int)_printset.PaperHeight;
            pd.PrintPage += new PrintPageEventHandler(pd_PrintPage);//加载PrintPage事件
            

            // Margins here, like the paper size, are in hundredths of an inch and are also
            // truncated to whole units.
            pd.PrinterSettings.PrinterName = _printset.PrintName;
            pd.DefaultPageSettings.Margins.Right = (int)_printset.RightMargin;
            pd.DefaultPageSettings.Margins.Left = (int)_printset.LeftMargin;
            pd.DefaultPageSettings.Margins.Top = (int)_printset.TopMargin;
            pd.DefaultPageSettings.Margins.Bottom = (int)_printset.BottonMargin;
            pd.DefaultPageSettings.PaperSize = paperSize;
            pd.DefaultPageSettings.Landscape = _printset.PrintOrientation;
        }
        /// <summary>
        /// 预览
        /// </summary>
        public void InitializePreview()
        {
            #region 初始化组件
            pd = new PrintDocument();
            pd.BeginPrint += delegate { count = pagecol = 0; }; // the preview runs the pages first: each run starts at the first row
            psd = new PageSetupDialog();
            ppd = new PrintPreviewDialog();
            #endregion
            // pdcontext and pd end up sharing one PrinterSettings object, so the printer name set
            // through psd below applies to the document as well.
            pdcontext.Document = pd;
            pd.PrinterSettings = pdcontext.PrinterSettings;
            //加载PrintPage事件
            pd.PrintPage += new PrintPageEventHandler(pd_PrintPage);

            psd.Document = pd;

            PaperSize paperSize = new PaperSize();
            paperSize.Width = (int)_printset.PaperWidth;
            paperSize.Height = (int)_printset.PaperHeight;

            // Because psd.Document is pd, psd.PageSettings is the document's default page
            // settings, so these assignments configure the document that is previewed and printed.
            psd.PageSettings.PaperSize = paperSize;
            psd.PrinterSettings.DefaultPageSettings.PaperSize = paperSize;
            psd.PageSettings.Margins.Left = (int)_printset.LeftMargin;
            psd.PrinterSettings.PrinterName = _printset.PrintName;
            psd.PageSettings.Margins.Right = (int)_printset.RightMargin;
            psd.PageSettings.Margins.Top = (int)_printset.TopMargin;
            psd.PageSettings.Margins.Bottom = (int)_printset.BottonMargin;
            psd.PageSettings.Landscape = _printset.PrintOrientation;
            #region
            ppd.AutoScrollMargin = new System.Drawing.Size(0, 0);
            ppd.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            // Initial preview window size of 500 by 400 pixels; the dialog is shown modally by the
            // constructor.
            ppd.ClientSize = new System.Drawing.Size(500, 400);
            ppd.Document = pd;
            ppd.Enabled = true;
            ppd.Name = "ppd";
            ppd.Visible = false;
           #endregion 
        }

        private void pd_PrintPage(object sender, PrintPageEventArgs e)
        {
            // The fonts belong to the PrintSet and are only borrowed here, so they are not
            // disposed.
            Font cfont = _printset.CompanyFont;
            Font contentFont = _printset.ContentFont;
            Font tablehearderFont = _printset.TableHearderFont;

            #region 打印单位名称
            SizeF _size = e.Graphics.MeasureString(_printset.CompanyName, cfont);
            float _stringWidth = _size.Width;
            int index = 0;
            // Centres the name in the margin area: with MarginBounds.Width 700 and a name 300
            // wide, x is 200 + LeftMargin + 5.
            e.Graphics.DrawString(_printset.CompanyName, cfont,
                 System.Drawing.Brushes.Black,
                 (e.MarginBounds.Width - _stringWidth) / 2 + _printset.LeftMargin + 5f, _printset.TopMargin, StringFormat.GenericTypographic);
            //绘线
            Pen rule = new Pen(Brushes.Black, 1.5f);
            // Two rules, 2 and 4 units below the name's line height, form a double underline
            // spanning the measured text width without the 5-unit shift.
            e.Graphics.DrawLine(rule, (e.MarginBounds.Width - _stringWidth) / 2 + _printset.LeftMargin, _printset.TopMargin + cfont.GetHeight(e.Graphics) + 2f,
                (e.MarginBounds.Width - _stringWidth) / 2 + _printset.LeftMargin + _stringWidth, _printset.TopMargin + cfont.GetHeight(e.Graphics) + 2f);

            e.Graphics.DrawLine(rule, (e.MarginBounds.Width - _stringWidth) / 2 + _printset.LeftMargin, _printset.TopMargin + cfont.GetHeight(e.Graphics) + 4f,
            (e.MarginBounds.Width - _stringWidth) / 2 + _printset.LeftMargin + _stringWidth, _printset.TopMargin + cfont.GetHeight(e.Graphics) + 4f);
            rule.Dispose();
            #endregion

            #region 打印表头
            int _rows = 0;
            // Header entries print two per line, so the line count rounds up: 5 entries give 5 / 2
            // + 1 = 3 lines, 4 entries give 2.
            if (_printset.PrintHeader.Length % 2 == 0)
            {
                _rows = _printset.PrintHeader.Length / 2;
            }
            else
            {
                _rows = _printset.PrintHeader.Length / 2 + 1;
            }
            //根据打印单位名称的字体大小确定标题内容的起始位置
            int i = 0;
            for (int j = 0; j < _rows; j++)
            {
                for (int num = 0; num < 2; num++)
                {//检测下标越界
                    if (i < _printset.PrintHeader.Length)
                    {
                        // Entry i goes left at LeftMargin when num is 0 and at 55% of the margin
                        // width from LeftMargin when num is 1; line j sits j+1 content lines below
                        // the company name plus 10 units.
                        e.Graphics.DrawString(_printset.PrintHeader[i], contentFont, System.Drawing.Brushes.Black,
                            e.MarginBounds.Width * 0.55f * num + _printset.LeftMargin,
                            (_printset.TopMargin + (j + 1) * contentFont.GetHeight(e.Graphics) + 10f + cfont.GetHeight(e.Graphics)),
                            StringFormat.GenericTypographic);
                        i++;
                    }
                    
                }
            }
            #endregion
            #region 打印表格头
            //根据纸张的大小确定标题内容的起始位置
            float lleft = _printset.LeftMargin;
            // The headings row starts one content line below the last header line plus a 15-unit
            // gap; this ltop is the base for every later vertical position on the page.
            float ltop = ((e.MarginBounds.Top) + (_rows + 1) * contentFont.GetHeight(e.Graphics) + 15f + cfont.GetHeight(e.Graphics));
            IList<TableHeader> th = _printset.PrintTableHeader;
            for (int col = 0; col < th.Count; col++)
            {
                float colOffset = 0;
                if (col == 0)
                {
                    // Text is centred vertically in a row of height RowSpacing by adding half the
                    // difference between RowSpacing and the font height.
                    e.Graphics.DrawString(th[col].TableHeaderContext, tablehearderFont, System.Drawing.Brushes.Black, lleft, ltop + (_printset.RowSpacing - tablehearderFont.GetHeight(e.Graphics)) / 2, StringFormat.GenericTypographic);
                }
                //根据每列的宽度确定单元格的开始打印起始位置colOffset
                else
                {
                    // A column's x offset is the sum of Percent / 100 over all earlier columns,
                    // taken as a fraction of the margin width.
                    for (int k = 0; k < col; k++)
                    {
                        colOffset = colOffset + th[k].Percent / 100;
                    }
                    e.Graphics.DrawString(th[col].TableHeaderContext, tablehearderFont, System.Drawing.Brushes.Black,lleft + e.MarginBounds.Width * (colOffset), ltop + (_printset.RowSpacing - tablehearderFont.GetHeight(e.Graphics)) / 2, StringFormat.GenericTypographic);
                }
            }
            #endregion
            #region 打印表格体
            //打印初始行数的计算
           
            float _countRows = 0;
            string[] strFoot = null;
            // Remark holds the footer; '&' splits it into several lines, and each footer line
            // takes room that the row budget gives up.
            if (!string.IsNullOrEmpty(_printset.Remark))
            {
                if (_printset.Remark.IndexOf('&') != -1)
                {
                    strFoot = _printset.Remark.Split('&');
                    // Example: margin height 1000, ltop 200, bottom margin 50, RowSpacing 25 and
                    // two footer lines give (1000 - 270 - 50 - 20) / 25 = 26.4, so rows with index
                    // 0 to 26 fit.
                    _countRows = (e.MarginBounds.Height - ((ltop + _printset.BottonMargin + 20f)) - (strFoot.Length * _printset.RowSpacing) - strFoot.Length * 10) / (_printset.RowSpacing);
                }
                else
                {
                    strFoot = new string[1];
                    strFoot[0] = _printset.Remark;
                    _countRows = (e.MarginBounds.Height - ((ltop + +_printset.BottonMargin + 20f + _printset.RowSpacing + 10f)) - _printset.RowSpacing) / (_printset.RowSpacing);
                }
            }
            else
            {
                // Without a remark one row's height is still held back: (1000 - 270 - 25) / 25 =
                // 28.2 allows 29 rows for the same page.
                _countRows = (e.MarginBounds.Height - ((ltop + _printset.BottonMargin + 20f)) - (_printset.RowSpacing)) / (_printset.RowSpacing);
            }
            // Paging works through shared state: count persists across PrintPage calls and marks
            // the next content row; index restarts at 0 each page. A page ends when index reaches
            // _countRows (after at least one row) or the content runs out.
            while ((index < _countRows || index == 0) && count < _printset.PrintContext.Count)
            {
                // An empty content string is skipped: count advances, index does not.
                if (_printset.PrintContext[count] != "")
                {
                    // Field j is placed at the summed widths of headings 0 to j-1, so those
                    // headings must exist for every field in the row.
                    string[] sContext = _printset.PrintContext[count].Split('|');//取出一行表格的内容集 ；                  
                    for (int j = 0; j < sContext.Length; j++)
                    {
                        float nWidth = 0;
                        if (j == 0)
                        {
                            // Rows begin one RowSpacing below ltop, under the headings, and step
                            // down by RowSpacing per drawn row.
                            e.Graphics.DrawString(sContext[j], contentFont,
                                System.Drawing.Brushes.Black, lleft, ltop + (_printset.RowSpacing - contentFont.GetHeight(e.Graphics)) / 2
                                + index * _printset.RowSpacing + _printset.RowSpacing, StringFormat.GenericTypographic);
                        }
                        else
                        {
                            for (int k = 0; k < j; k++)
                            {
                                nWidth = nWidth + th[k].Percent / 100;
                            }
                            e.Graphics.DrawString(sContext[j], contentFont,
                               System.Drawing.Brushes.Black, lleft + e.MarginBounds.Width * nWidth, ltop + (_printset.RowSpacing - contentFont.GetHeight(e.Graphics)) / 2
                               + index * _printset.RowSpacing + _printset.RowSpacing, StringFormat.GenericTypographic);
                        }
                    }
                    // Everything below the items is drawn only after the last content row that is not
                    // empty, so it lands on whichever page that row reaches. It is not counted in
                    // _countRows and can overflow the bottom of the page.
                    if (_printset.PrintContext.Skip(count + 1).All(l => l == ""))
                    {
                        
                            //添加statement行 
                            float _statement = 0;
                            // A row's IsCol field must parse as a float, or float.Parse throws
                            // and the print job stops. _statement and pagecol are only accumulated
                            // here and never drawn.
                            for (int j = 0; j < _printset.PrintContext.Count; j++)
                            {
                                // Every row is scanned here, including rows on earlier pages, so
                                // the total covers the whole content each time.
                                string[] _sstatement = _printset.PrintContext[j].Split('|');
                                 // IsCol is a zero-based index into the '|'-split fields; an empty
                                 // or shorter row adds nothing.
                                 _statement = _statement + (_sstatement.Length > _printset.IsCol ? float.Parse(_sstatement[_printset.IsCol]) : 0);
                                 // pagecol grows by the full row count on each pass, and it is
                                 // reset only by the BeginPrint handler added for preview.
                                 pagecol++;
                            }
                            
                            
                            
                            // A full-width rule goes one row below the last item, then the
                            // vehicle-check line with _carInfo and the customer-signature line
                            // under it.
                            e.Graphics.DrawLine(Pens.Black, _printset.LeftMargin,
                                ltop + (index + 1) * _printset.RowSpacing + _printset.RowSpacing + 10f, _printset.LeftMargin + e.MarginBounds.Width,
                                ltop + (index + 1) * _printset.RowSpacing + _printset.RowSpacing + 10f);
                            e.Graphics.DrawString("车辆检查：" + _carInfo, contentFont,
                                        System.Drawing.Brushes.Black, lleft, ltop + (_printset.RowSpacing - contentFont.GetHeight(e.Graphics)) / 2
                                        + (index + 1) * _printset.RowSpacing + _printset.RowSpacing + 13f, StringFormat.GenericTypographic);
                            e.Graphics.DrawString("客户签字：", contentFont,
                                        System.Drawing.Brushes.Black, lleft, ltop + (_printset.RowSpacing - contentFont.GetHeight(e.Graphics)) / 2
                                        + (index + 2) * _printset.RowSpacing + _printset.RowSpacing + 13f, StringFormat.GenericTypographic);

                            int paintCordCount = 0;
                            // When PrintCord is set, another rule is drawn and each CordCount
                            // entry gets its own line below the signature line; paintCordCount
                            // records how many.
                            if (_printset.PrintCord)
                            {
                                e.Graphics.DrawLine(Pens.Black, _printset.LeftMargin,
                                 ltop + (_printset.RowSpacing - contentFont.GetHeight(e.Graphics)) / 2 + index * _printset.RowSpacing + _printset.RowSpacing + 24f + (2) * _printset.RowSpacing, _printset.LeftMargin + e.MarginBounds.Width,
                                 ltop + (_printset.RowSpacing - contentFont.GetHeight(e.Graphics)) / 2 + index * _printset.RowSpacing + _printset.RowSpacing + 24f + (2) * _printset.RowSpacing);

                                for (int j = 0; j < _printset.CordCount.Length; j++)
                                {
                                    e.Graphics.DrawString(_printset.CordCount[j], contentFont,
                                        System.Drawing.Brushes.Black, lleft, ltop + (_printset.RowSpacing - contentFont.GetHeight(e.Graphics)) / 2
                                        + (index + 2) * _printset.RowSpacing + _printset.RowSpacing + 27f + j * _printset.RowSpacing, StringFormat.GenericTypographic);
                                    paintCordCount++;
                                }
                            }

                            if (strFoot != null)
                            {
                                // index is moved past the signature and cord lines so the remark
                                // rule and footer lines are drawn below them; the later index++
                                // then has no effect on this page.
                                index = index + 2 + paintCordCount;

                                //补线
                                e.Graphics.DrawLine(Pens.Black, _printset.LeftMargin,
                                ltop + (_printset.RowSpacing - contentFont.GetHeight(e.Graphics)) / 2 + index * _printset.RowSpacing + _printset.RowSpacing + 4f + 2 * _printset.RowSpacing, _printset.LeftMargin + e.MarginBounds.Width,
                                ltop + (_printset.RowSpacing - contentFont.GetHeight(e.Graphics)) / 2 + index * _printset.RowSpacing + _printset.RowSpacing + 4f + 2 * _printset.RowSpacing);
                                //添加尾注
                                for (int j = 0; j < strFoot.Length; j++)
                                {
                                    // Footer line j is drawn (j + 1) rows below the remark rule
                                    // plus a 20-unit gap.
                                    e.Graphics.DrawString(strFoot[j], contentFont,
                                        System.Drawing.Brushes.Black, lleft, ltop + (_printset.RowSpacing - contentFont.GetHeight(e.Graphics)) / 2
                                        + index * _printset.RowSpacing + _printset.RowSpacing + 20f + (j + 1) * _printset.RowSpacing, StringFormat.GenericTypographic);
                                }
                            }
                        
                    }
                    // index advances only for drawn rows, so empty rows take no space on the page.
                    count++;
                    index++;
                }
                else count++;
            }

            #endregion
            #region 判断是否有打印页
            // The next page call continues from count, since count is not reset between pages.
            if (_printset.PrintContext.Count > count)
            {
                e.HasMorePages = true;
            }
            else
            {
                e.HasMorePages = false;
            }
            #endregion
        }
    }
}

/*
 * Prints a paginated, table-style form from a PrintSet, either straight to the printer or through
 * a print preview that the user must confirm. The constructor sets up a PrintDocument, a page
 * setup dialog and a preview dialog. It binds one of six page-drawing handlers according to
 * ModelTypes and then starts the job. Each handler draws a company header, a grid of header fields
 * and a table with column titles. It then fills the table with as many pipe-separated PrintContext
 * lines as fit, adds optional total and remark bands and signature rows, and sets HasMorePages.
 * The fields count, pagecol and pageNonPayment are row cursors that persist between PrintPage
 * calls and are reset on BeginPrint, so each page continues where the previous one stopped.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace PrintModel
{

    /// <summary>
    /// The only public member is the constructor, so creating an instance runs the whole print or
    /// preview job.
    /// </summary>
    public class PrintModel
    {
        /// <summary>
        /// The PrintPage event of this document is bound to exactly one template handler, and the
        /// HasMorePages value that handler sets drives the page loop.
        /// </summary>
        private PrintDocument pd;
        /// <summary>
        /// Only this dialog's PrinterSettings object is used. It is handed to pd, so both refer to
        /// the same printer settings.
        /// </summary>
        private PrintDialog pdcontext = new PrintDialog();
        private PrintPreviewDialog ppd;
        private PageSetupDialog psd;

        /// <summary>
        /// Every handler reads the job description from here: fonts, margins, header and footer
        /// texts, column percentages and the data lines in PrintContext.
        /// </summary>
        private PrintSet _printset = null;

        /// <summary>
        /// Index of the next PrintContext line to print. Handlers write this.count because each
        /// declares a local count for header rows. During a job it only grows, by one per row slot,
        /// and empty lines count too.
        /// </summary>
        int count = 0;//单页记数

        /// <summary>
        /// Row cursor used only by the fourth template's subtotal. On pages that draw the total
        /// band it advances by the same number of lines as count, so after each such page it points
        /// at the same line.
        /// </summary>
        int pageNonPayment = 0;//计算未缴费的页码

        /// <summary>
        /// Plays the same role as pageNonPayment for the single-column subtotal of the first and
        /// fifth templates.
        /// </summary>
        int pagecol = 0;//付款返款的页码

        /// <summary>
        /// With browse true the document goes straight to the printer and no dialog appears.
        /// Otherwise the preview dialog is shown, and the document is printed only if that dialog
        /// returns OK.
        /// </summary>
        public PrintModel(PrintSet printset, bool browse)
        {
            // _printset must be assigned before InitializeComponents runs, because that method
            // reads ModelTypes, paper size, margins and printer name from it.
            _printset = printset;
            InitializeComponents();
            if (browse)
            {
                pd.Print();
            }
            else
            {
                // Printing happens only on DialogResult.OK. Closing the preview any other way
                // prints nothing.
                if (ppd.ShowDialog() == DialogResult.OK)
                {
                    pd.PrintController = new StandardPrintController(); // Mono's preview leaves its own controller on the document
                    pd.Print();
                }
            }
        }

        /// <summary>
        /// Creates the document and the three dialogs and binds one page handler. It then writes
        /// the PrintSet paper size, margins, printer and orientation onto the document through the
        /// page setup dialog's settings objects.
        /// </summary>
        void InitializeComponents()
        {
            psd = new PageSetupDialog();
            pd = new PrintDocument();
            pd.BeginPrint += delegate { count = pageNonPayment = pagecol = 0; }; // the preview runs the pages first: each run starts at the first row
            ppd = new PrintPreviewDialog();

            // After this assignment pd and pdcontext hold one PrinterSettings object, so the
            // printer name set later through psd lands on it as well.
            pd.PrinterSettings = pdcontext.PrinterSettings;
            #region 模板选择
            // The template is chosen by comparing against each ModelType value in turn. If
            // ModelTypes matches none of the six, no PrintPage handler is attached and every page
            // prints blank.
            if (_printset.ModelTypes == ModelType.model0ne)
            {
                pd.PrintPage += new PrintPageEventHandler(pd_PrintPage);
            }
            else if (_printset.ModelTypes == ModelType.modelTwo)
            {
                pd.PrintPage += new PrintPageEventHandler(pd_PrintPageTwo);
            }
            else if (_printset.ModelTypes == ModelType.modelTre)
            {
                pd.PrintPage += new PrintPageEventHandler(pd_PrintPageTre);
            }
            else if (_printset.ModelTypes == ModelType.modelFour)
            {
                pd.PrintPage += new PrintPageEventHandler(pd_PrintPageFour);
            }
            else if (_printset.ModelTypes == ModelType.modelFive)
            {
                pd.PrintPage += new PrintPageEventHandler(pd_PrintPageFive);
            }
            else if (_printset.ModelTypes == ModelType.modelSix)
            {
                pd.PrintPage += new PrintPageEventHandler(pd_PrintPageSix);
            }

            #endregion

            // Assigning psd.Document makes psd.PageSettings the document's DefaultPageSettings and
            // psd.PrinterSettings the document's PrinterSettings. That is why the writes below
            // reach pd, and they must come after this assignment.
            pdcontext.Document = pd;
            psd.Document = pd;

            // PaperSize dimensions and margins are in hundredths of an inch. The casts drop any
            // fractional part of the PrintSet values, so 826.9 becomes 826.
            PaperSize ps = new PaperSize();
            ps.Width = (int)_printset.PaperWidth;
            ps.Height = (int)_printset.PaperHeight;
            psd.PageSettings.PaperSize = ps;
            psd.PrinterSettings.DefaultPageSettings.PaperSize = ps;
            psd.PageSettings.Margins.Left = (int)_printset.LeftMargin;
            psd.PrinterSettings.PrinterName = _printset.PrintName;
            psd.PageSettings.Margins.Right = (int)_printset.RightMargin;
            psd.PageSettings.Margins.Top = (int)_printset.TopMargin;
            psd.PageSettings.Margins.Bottom = (int)_printset.BottonMargin;
            // PrintOrientation true selects landscape, and e.MarginBounds in the handlers then
            // describes the rotated page.
            psd.PageSettings.Landscape = _printset.PrintOrientation;

            ppd.AutoScrollMargin = new System.Drawing.Size(0, 0);
            ppd.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            // The preview window opens at 500 by 400 client pixels, and the document attached
            // below is the one it renders page by page.
            ppd.ClientSize = new System.Drawing.Size(500, 400);
            ppd.Document = this.pd;
            ppd.Enabled = true;
            ppd.Name = "ppd";
            ppd.Visible = false;

        }


        #region 模板一

        /// <summary>
        /// Template one: optional logo, company name with a double rule, header fields, column
        /// table, an optional 60-high band with a page subtotal of column IsCol above equal-width
        /// footer cells, an optional remark box and signature rows. It is called once per page,
        /// continues from this.count, and sets HasMorePages from the lines that remain.
        /// </summary>
        void pd_PrintPage(object sender, PrintPageEventArgs e)
        {

            // Fonts are read from PrintSet on every page. headerFont draws column titles and the
            // subtotal, companyFont the name, and contentFont everything else.
            Font companyFont = _printset.CompanyFont;
            Font contentFont = _printset.ContentFont;
            Font headerFont = _printset.TableHearderFont;

            // nameWidth is the measured width of the company name. It is used both to centre the
            // name and to set the length of the rules under it.
            SizeF sf = e.Graphics.MeasureString(_printset.CompanyName, companyFont);
            float nameWidth = sf.Width;

            // i counts the row slots used on this page. It positions each row and tells the
            // subtotal loop how many lines to re-read.
            int i = 0;

            #region Header

            // With a logo, the name and its rules are centred over the combined width of name and
            // logo, then moved right by the logo width so they clear the image at the left margin.
            if (_printset.LogoImage != null)
            {

                // The logo sits at the left margin, one company-font line below TopMargin, scaled
                // to 116 by 25.
                e.Graphics.DrawImage(_printset.LogoImage, _printset.LeftMargin, _printset.TopMargin + companyFont.GetHeight(e.Graphics), 116, 25);

                e.Graphics.DrawString(_printset.CompanyName, companyFont, Brushes.Black, (e.MarginBounds.Width - (nameWidth + _printset.LogoImage.PhysicalDimension.Width)) / 2 + _printset.LeftMargin + sf.Width / 24 + _printset.LogoImage.PhysicalDimension.Width, _printset.TopMargin + companyFont.GetHeight(e.Graphics), StringFormat.GenericTypographic);


                // Two rules with a pen width of 3 are drawn, one at two company-font heights below
                // TopMargin and one 5 below that. Both span exactly the measured name width.
                e.Graphics.DrawLine(new Pen(Brushes.Black, 3), (e.MarginBounds.Width - (nameWidth + _printset.LogoImage.PhysicalDimension.Width)) / 2 + _printset.LeftMargin + _printset.LogoImage.PhysicalDimension.Width, _printset.TopMargin + 2 * companyFont.GetHeight(e.Graphics), (e.MarginBounds.Width - (nameWidth + _printset.LogoImage.PhysicalDimension.Width)) / 2 + _printset.LeftMargin + _printset.LogoImage.PhysicalDimension.Width + nameWidth, _printset.TopMargin + 2 * companyFont.GetHeight(e.Graphics));

                e.Graphics.DrawLine(new Pen(Brushes.Black, 3), (e.MarginBounds.Width - (nameWidth + _printset.LogoImage.PhysicalDimension.Width)) / 2 + _printset.LeftMargin + _printset.LogoImage.PhysicalDimension.Width, _printset.TopMargin + 2 * companyFont.GetHeight(e.Graphics) + 5, (e.MarginBounds.Width - (nameWidth + _printset.LogoImage.PhysicalDimension.Width)) / 2 + _printset.LeftMargin + _printset.LogoImage.PhysicalDimension.Width + nameWidth, _printset.TopMargin + 2 * companyFont.GetHeight(e.Graphics) + 5);

            }
            else
            {
                // Without a logo the name is centred in the margin width. For a 700-wide area and
                // a 200-wide name it starts at LeftMargin + 250, plus the sf.Width / 24 shift.
                e.Graphics.DrawString(_printset.CompanyName, companyFont, Brushes.Black, (e.MarginBounds.Width - nameWidth) / 2 + _printset.LeftMargin + sf.Width / 24, _printset.TopMargin + companyFont.GetHeight(e.Graphics), StringFormat.GenericTypographic);
                e.Graphics.DrawLine(new Pen(Brushes.Black, 3), (e.MarginBounds.Width - nameWidth) / 2 + _printset.LeftMargin, _printset.TopMargin + 2 * companyFont.GetHeight(e.Graphics), (e.MarginBounds.Width - nameWidth) / 2 + _printset.LeftMargin + nameWidth, _printset.TopMargin + 2 * companyFont.GetHeight(e.Graphics));
                e.Graphics.DrawLine(new Pen(Brushes.Black, 3), (e.MarginBounds.Width - nameWidth) / 2 + _printset.LeftMargin, _printset.TopMargin + 2 * companyFont.GetHeight(e.Graphics) + 5, (e.MarginBounds.Width - nameWidth) / 2 + _printset.LeftMargin + nameWidth, _printset.TopMargin + 2 * companyFont.GetHeight(e.Graphics) + 5);
            }

            // This local count, distinct from the field, is the number of header-field rows:
            // PrintHeader.Length divided by PrintHeaderRowCount, rounded up. For 7 fields at 3 per
            // row it is 3. PrintHeaderRowCount must not be zero, or the modulo throws
            // DivideByZeroException.
            int count = 0;
            if (_printset.PrintHeader.Length % _printset.PrintHeaderRowCount == 0)
            {
                count = _printset.PrintHeader.Length / _printset.PrintHeaderRowCount;
            }
            else
            {
                count = _printset.PrintHeader.Length / _printset.PrintHeaderRowCount + 1;
            }
            int j = 0;
            // Fields fill rows from left to right. j runs across the whole PrintHeader array, so
            // the last row may be short; 7 fields at 3 per row leave a single field in row three.
            for (int n = 0; n < count; n++)
            {
                for (int headerCol = 0; headerCol < _printset.PrintHeaderRowCount && j < _printset.PrintHeader.Length; headerCol++)
                {

                    float jl = 0;
                    // jl sums the PrintHeaderColWidth percentages of the earlier columns, giving
                    // this field's left edge as a fraction of the margin width. Widths 30 and 40
                    // put the third column at 0.70. PrintHeaderColWidth needs at least
                    // PrintHeaderRowCount - 1 entries.
                    for (int s = 0; s < headerCol; s++)
                    {
                        jl += _printset.PrintHeaderColWidth[s] / 100f;
                    }

                    // Row n sits (n + 1) content lines plus two company lines below
                    // MarginBounds.Top, which clears the name and its rules.
                    e.Graphics.DrawString(_printset.PrintHeader[j], contentFont, Brushes.Black, e.MarginBounds.Width * jl + _printset.LeftMargin, e.MarginBounds.Top + (n + 1) * contentFont.GetHeight(e.Graphics) + 2 * companyFont.GetHeight(e.Graphics), StringFormat.GenericTypographic);
                    j++;
                }
            }
            #endregion

            #region Table
            //头部的左上角
            float cur_x = _printset.LeftMargin;
            // The table starts one content line below the last header row, because header rows use
            // (n + 1) for n up to count - 1. Every row, rule and band below is placed relative to
            // this point.
            float cur_y = e.MarginBounds.Top + (count + 1) * contentFont.GetHeight(e.Graphics) + 2 * companyFont.GetHeight(e.Graphics);

            //头部
            e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x, cur_y, cur_x + e.MarginBounds.Width, cur_y);
            // These lines outline the column-title row, which is RowSpacing tall. The right and
            // bottom edges are offset by half a unit.
            e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x, cur_y, cur_x, cur_y + _printset.RowSpacing);
            e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x + e.MarginBounds.Width - 0.5f, cur_y, cur_x + e.MarginBounds.Width, cur_y + _printset.RowSpacing);
            e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x, cur_y + _printset.RowSpacing - 0.5f, cur_x + e.MarginBounds.Width, cur_y + _printset.RowSpacing);

            // Each TableHeader supplies a title and a Percent of the margin width. The same
            // percentages place every data cell, vertical rule and band cell further down.
            IList<TableHeader> tableHeads = _printset.PrintTableHeader;

            for (int r = 0; r < tableHeads.Count; r++)
            {
                float jl = 0;
                float tableHeaderStringlen = 0;
                if (r == 0)
                {
                    // Titles are centred in their column. With a 700 margin width, Percent 20 and
                    // a 40-wide title, the offset is (140 - 40) / 2 = 50. A title wider than its
                    // column gets a negative offset and starts left of the column edge.
                    tableHeaderStringlen = (e.MarginBounds.Width * (tableHeads[r].Percent / 100) - e.Graphics.MeasureString(tableHeads[r].TableHeaderContext, headerFont).Width) / 2;
                    e.Graphics.DrawString(tableHeads[r].TableHeaderContext, headerFont, Brushes.Black, cur_x + tableHeaderStringlen, cur_y + ((_printset.RowSpacing - headerFont.GetHeight(e.Graphics)) / 2), StringFormat.GenericTypographic);
                }
                else
                {
                    tableHeaderStringlen = (e.MarginBounds.Width * (tableHeads[r].Percent / 100) - e.Graphics.MeasureString(tableHeads[r].TableHeaderContext, headerFont).Width) / 2;
                    // For later columns the left edge is the sum of the earlier Percent values
                    // over 100, and the centring offset is added on top of it.
                    for (int s = 0; s < r; s++)
                    {
                        jl += tableHeads[s].Percent / 100;
                    }
                    e.Graphics.DrawString(tableHeads[r].TableHeaderContext, headerFont, Brushes.Black, cur_x + tableHeaderStringlen + e.MarginBounds.Width * jl, cur_y + ((_printset.RowSpacing - headerFont.GetHeight(e.Graphics)) / 2), StringFormat.GenericTypographic);
                }
            }

            #endregion


            #region 底部签字信息

            // Buttoncount is the number of signature rows: ButtomHeader.Length divided by
            // ButtonsCount, rounded up. ButtonsCount must not be zero.
            int Buttoncount = 0;

            if (_printset.ButtomHeader.Length % _printset.ButtonsCount == 0)
            {
                Buttoncount = _printset.ButtomHeader.Length / _printset.ButtonsCount;
            }
            else
            {
                Buttoncount = _printset.ButtomHeader.Length / _printset.ButtonsCount + 1;
            }

            float rownumber = 0;

            if (_printset.IsTableButtom)
            {
                // rownumber is how many RowSpacing rows fit into MarginBounds.Height after
                // subtracting cur_y, a reserve (100 with the total band, 40 without), BottonMargin
                // and the signature rows. With Height 900, cur_y 150, BottonMargin 50, two
                // signature rows and RowSpacing 25, that gives (900 - 350) / 25 = 22. Because
                // rownumber is a float, a value of 22.4 allows a 23rd slot.
                rownumber = (e.MarginBounds.Height - (cur_y + 100 + _printset.BottonMargin + Buttoncount * _printset.RowSpacing)) / _printset.RowSpacing;
            }
            else
            {
                rownumber = (e.MarginBounds.Height - (cur_y + 40 + _printset.BottonMargin + Buttoncount * _printset.RowSpacing)) / _printset.RowSpacing;
            }


            // Stops at the page limit or at the end of the data, whichever comes first. If
            // rownumber is zero or negative, the page still takes one row, so the job ends.
            while ((i < rownumber || i == 0) && this.count < _printset.PrintContext.Count)
            {
                // An empty line still takes a row slot and advances both cursors. It leaves a
                // blank row with no separator drawn above it.
                if (_printset.PrintContext[this.count] != "")
                {
                    // Cells are split on '|'. Each cell index must also exist in PrintTableHeader,
                    // which supplies that cell's position.
                    string[] con = this._printset.PrintContext[this.count].Split('|');
                    // The top edge of row i lies at cur_y + (i + 1) * RowSpacing. The first row
                    // reuses the bottom edge of the title row instead.
                    if (i != 0)
                    {
                        e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x, cur_y + _printset.RowSpacing + i * _printset.RowSpacing, cur_x + e.MarginBounds.Width, cur_y + _printset.RowSpacing + i * _printset.RowSpacing);
                    }

                    float tableHeaderStringlen = 0;
                    for (int cell = 0; cell < con.Length; cell++)
                    {
                        float jl = 0;
                        if (cell == 0)
                        {
                            // Column 0 is left-aligned 3 units in rather than centred, and like
                            // every cell it is centred vertically in its row.
                            e.Graphics.DrawString(con[cell], contentFont, Brushes.Black, cur_x + 3, cur_y + (((_printset.RowSpacing - contentFont.GetHeight(e.Graphics)) / 2) + i * _printset.RowSpacing + _printset.RowSpacing), StringFormat.GenericTypographic);

                        }
                        else
                        {
                            // All other cells are centred in their column the same way as the
                            // titles, using the measured width of the content text.
                            tableHeaderStringlen = (e.MarginBounds.Width * (tableHeads[cell].Percent / 100) - e.Graphics.MeasureString(con[cell], contentFont).Width) / 2;
                            for (int s = 0; s < cell; s++)
                            {
                                jl += tableHeads[s].Percent / 100;
                            }
                            e.Graphics.DrawString(con[cell], contentFont, Brushes.Black, cur_x + tableHeaderStringlen + e.MarginBounds.Width * jl, cur_y + (((_printset.RowSpacing - contentFont.GetHeight(e.Graphics)) / 2) + i * _printset.RowSpacing + _printset.RowSpacing), StringFormat.GenericTypographic);

                        }
                    }

                }
                // Both cursors advance even for empty lines, so rownumber limits slots, not
                // printed rows.
                this.count++;
                i++;
            }

            // When no band or remark box follows, a bottom edge closes the table under the last
            // slot. Otherwise the top edge of the next box does that job.
            if (!_printset.IsTableButtom && !_printset.PrintRemark)
            {
                e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x, cur_y + _printset.RowSpacing + i * _printset.RowSpacing, cur_x + e.MarginBounds.Width, cur_y + _printset.RowSpacing + i * _printset.RowSpacing);
            }


            // One vertical rule is drawn at each column's left edge. It runs from the top of the
            // title row down through all i slots, (i + 1) rows in total.
            for (int t = 0; t < tableHeads.Count; t++)
            {
                float jl = 0;
                for (int s = 0; s < t; s++)
                {
                    jl += tableHeads[s].Percent / 100;
                }

                e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x + e.MarginBounds.Width * jl, cur_y, cur_x + e.MarginBounds.Width * jl, cur_y + i * _printset.RowSpacing + _printset.RowSpacing);
            }
            // The right border is drawn at the full margin width, whatever the Percent values add
            // up to.
            e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x + e.MarginBounds.Width, cur_y, cur_x + e.MarginBounds.Width, cur_y + i * _printset.RowSpacing + _printset.RowSpacing);

            if (_printset.IsTableButtom) //判断底部是否有合计
            {
                // The total band is 60 high and split at 30. The subtotal goes in the upper half
                // and the TableButtomHeader cells in the lower half.
                e.Graphics.DrawRectangle(new Pen(Brushes.Black), cur_x, cur_y + _printset.RowSpacing + i * _printset.RowSpacing, e.MarginBounds.Width, 60);
                e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x, cur_y + _printset.RowSpacing + i * _printset.RowSpacing + 30, cur_x + e.MarginBounds.Width, cur_y + _printset.RowSpacing + i * _printset.RowSpacing + 30);

                float sumPrice = 0;

                // Re-reads the i lines just consumed and sums the IsCol cell of each. This depends
                // on pagecol trailing count by exactly i. float.Parse uses the current culture and
                // throws on a non-numeric cell; an empty or short line adds nothing.
                for (int q = 0; q < i; q++)
                {
                    string[] str = _printset.PrintContext[pagecol].Split('|');
                    sumPrice += str.Length > _printset.IsCol ? float.Parse(str[_printset.IsCol]) : 0;
                    pagecol++;
                }
                // The subtotal text is right-aligned with 10 units of padding, measured from the
                // same string so the width matches. sumPrice is formatted by float.ToString under
                // the current culture.
                e.Graphics.DrawString("本页小计：￥" + sumPrice, headerFont, Brushes.Black, cur_x + (e.MarginBounds.Width - e.Graphics.MeasureString("本页小计：￥" + sumPrice, headerFont).Width - 10), cur_y + (30 - headerFont.GetHeight(e.Graphics)) / 2 + i * _printset.RowSpacing + _printset.RowSpacing, StringFormat.GenericTypographic);
                // The lower half is divided into equal cells by integer division of the margin
                // width, so 700 over 3 entries gives cells starting at 0, 233 and 466. An empty
                // TableButtomHeader draws no cells and performs no division.
                for (int w = 0; w < _printset.TableButtomHeader.Length; w++)
                {
                    e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x + e.MarginBounds.Width / _printset.TableButtomHeader.Length * w, cur_y + i * _printset.RowSpacing + 30 + _printset.RowSpacing, cur_x + e.MarginBounds.Width / _printset.TableButtomHeader.Length * w, cur_y + i * _printset.RowSpacing + 60 + _printset.RowSpacing);
                    e.Graphics.DrawString(_printset.TableButtomHeader[w], contentFont, Brushes.Black, cur_x + 10 + e.MarginBounds.Width / _printset.TableButtomHeader.Length * w, cur_y + (30 - contentFont.GetHeight(e.Graphics)) / 2 + i * _printset.RowSpacing + 30 + _printset.RowSpacing, StringFormat.GenericTypographic);
                }

                //备注
                if (_printset.PrintRemark)
                {
                    // The remark box sits directly below the 60-high band and is 40 high.
                    e.Graphics.DrawRectangle(new Pen(Brushes.Black), cur_x, cur_y + _printset.RowSpacing + (i * _printset.RowSpacing + 60), e.MarginBounds.Width, 40);
                    e.Graphics.DrawString(_printset.Remark, contentFont, Brushes.Black, cur_x + 10, cur_y + _printset.RowSpacing + ((i * _printset.RowSpacing + 60) + (40 - contentFont.GetHeight(e.Graphics)) / 2), StringFormat.GenericTypographic);
                }

            }
            else
            {
                if (_printset.PrintRemark)//底部无合计，有备注
                {
                    // Without the band, the remark box takes its place directly under the last
                    // slot.
                    e.Graphics.DrawRectangle(new Pen(Brushes.Black), cur_x, cur_y + _printset.RowSpacing + i * _printset.RowSpacing, e.MarginBounds.Width, 40);
                    e.Graphics.DrawString(_printset.Remark, contentFont, Brushes.Black, cur_x + 10, cur_y + _printset.RowSpacing + (i * _printset.RowSpacing + (40 - contentFont.GetHeight(e.Graphics)) / 2), StringFormat.GenericTypographic);
                }
            }


            // sl walks through ButtomHeader across all signature rows, so a short last row simply
            // stops early.
            int sl = 0;
            if (_printset.IsTableButtom)//底部有合计
            {
                for (int x = 0; x < Buttoncount; x++)//底部行号
                {
                    for (int y = 0; y < _printset.ButtonsCount && sl < _printset.ButtomHeader.Length; y++)//每行的列号
                    {
                        float jl = 0;
                        for (int s = 0; s < y; s++)
                        {
                            jl += _printset.ButtonsColWidth[s] / 100f;
                        }

                        // Signature row x sits x further rows plus an offset below the table's
                        // bottom edge. The offset is 60 for the band plus 40 for the remark plus
                        // 5, which gives 105, or 60 plus 5, which gives 65, without the remark.
                        if (_printset.PrintRemark)
                        {
                            e.Graphics.DrawString(_printset.ButtomHeader[sl], contentFont, Brushes.Black, e.MarginBounds.Width * jl + _printset.LeftMargin, cur_y + i * _printset.RowSpacing + _printset.RowSpacing * (x + 1) + 105, StringFormat.GenericTypographic);
                        }
                        else
                        {
                            e.Graphics.DrawString(_printset.ButtomHeader[sl], contentFont, Brushes.Black, e.MarginBounds.Width * jl + _printset.LeftMargin, cur_y + i * _printset.RowSpacing + _printset.RowSpacing * (x + 1) + 65, StringFormat.GenericTypographic);
                        }
                        sl++;
                    }
                }
            }
            else  //底部无合计
            {
                for (int x = 0; x < Buttoncount; x++)//底部行号
                {
                    for (int y = 0; y < _printset.ButtonsCount && sl < _printset.ButtomHeader.Length; y++)//每行的列号
                    {
                        float jl = 0;
                        for (int s = 0; s < y; s++)
                        {
                            jl += _printset.ButtonsColWidth[s] / 100f;
                        }
                        if (_printset.PrintRemark)
                        {
                            // Without the band the offsets are 40 for the remark plus 5, which
                            // gives 45, or just 5 when there is no remark either.
                            e.Graphics.DrawString(_printset.ButtomHeader[sl], contentFont, Brushes.Black, e.MarginBounds.Width * jl + _printset.LeftMargin, cur_y + i * _printset.RowSpacing + _printset.RowSpacing * (x + 1) + 45, StringFormat.GenericTypographic);
                        }
                        else
                        {
                            e.Graphics.DrawString(_printset.ButtomHeader[sl], contentFont, Brushes.Black, e.MarginBounds.Width * jl + _printset.LeftMargin, cur_y + i * _printset.RowSpacing + _printset.RowSpacing * (x + 1) + 5, StringFormat.GenericTypographic);
                        }
                        sl++;
                    }
                }
            }

            // More pages are requested while unread lines remain. The print loop then calls this
            // handler again, and it picks up this.count where this page stopped.
            if (_printset.PrintContext.Count > this.count)
            {
                e.HasMorePages = true;
            }
            else
            {
                e.HasMorePages = false;
            }
            #endregion

        }

        #endregion


        #region 模板三

        /// <summary>
        /// Template three: the name and double rule without a logo, then the same header fields,
        /// table and paging as template one. Its total band is a single 40-high row split into four
        /// cells along column boundaries. The second cell shows TableButtomHeader[1] rewritten by
        /// Conversion.
        /// </summary>
        void pd_PrintPageTre(object sender, PrintPageEventArgs e)
        {

            Font companyFont = _printset.CompanyFont;
            Font contentFont = _printset.ContentFont;
            Font headerFont = _printset.TableHearderFont;

            SizeF sf = e.Graphics.MeasureString(_printset.CompanyName, companyFont);
            float nameWidth = sf.Width;

            int i = 0;
            #region Header


            // The name is centred in the margin width with a fixed shift of 10, while the rules
            // span the measured name width without that shift.
            e.Graphics.DrawString(_printset.CompanyName, companyFont, Brushes.Black, (e.MarginBounds.Width - nameWidth) / 2 + _printset.LeftMargin + 10, _printset.TopMargin + companyFont.GetHeight(e.Graphics), StringFormat.GenericTypographic);
            e.Graphics.DrawLine(new Pen(Brushes.Black, 3), (e.MarginBounds.Width - nameWidth) / 2 + _printset.LeftMargin, _printset.TopMargin + 2 * companyFont.GetHeight(e.Graphics), (e.MarginBounds.Width - nameWidth) / 2 + _printset.LeftMargin + nameWidth, _printset.TopMargin + 2 * companyFont.GetHeight(e.Graphics));
            e.Graphics.DrawLine(new Pen(Brushes.Black, 3), (e.MarginBounds.Width - nameWidth) / 2 + _printset.LeftMargin, _printset.TopMargin + 2 * companyFont.GetHeight(e.Graphics) + 5, (e.MarginBounds.Width - nameWidth) / 2 + _printset.LeftMargin + nameWidth, _printset.TopMargin + 2 * companyFont.GetHeight(e.Graphics) + 5);



            int count = 0;
            if (_printset.PrintHeader.Length % _printset.PrintHeaderRowCount == 0)
            {
                count = _printset.PrintHeader.Length / _printset.PrintHeaderRowCount;
            }
            else
            {
                count = _printset.PrintHeader.Length / _printset.PrintHeaderRowCount + 1;
            }
            int j = 0;
            for (int n = 0; n < count; n++)
            {
                for (int headerCol = 0; headerCol < _printset.PrintHeaderRowCount && j < _printset.PrintHeader.Length; headerCol++)
                {

                    float jl = 0;
                    for (int s = 0; s < headerCol; s++)
                    {
                        jl += _printset.PrintHeaderColWidth[s] / 100f;
                    }

                    // Header rows start 35 units plus one company line below MarginBounds.Top,
                    // where template one uses two company lines.
                    e.Graphics.DrawString(_printset.PrintHeader[j], contentFont, Brushes.Black, e.MarginBounds.Width * jl + _printset.LeftMargin, e.MarginBounds.Top + (n + 1) * contentFont.GetHeight(e.Graphics) + 35 + companyFont.GetHeight(e.Graphics), StringFormat.GenericTypographic);
                    j++;
                }
            }
            #endregion

            #region Table
            //头部的左上角
            float cur_x = _printset.LeftMargin;
            // The table starts one content line below the last header row, using the same 35-unit
            // offset.
            float cur_y = e.MarginBounds.Top + (count + 1) * contentFont.GetHeight(e.Graphics) + 35 + companyFont.GetHeight(e.Graphics);

            //头部
            e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x, cur_y, cur_x + e.MarginBounds.Width, cur_y);
            e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x, cur_y, cur_x, cur_y + _printset.RowSpacing);
            e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x + e.MarginBounds.Width - 0.5f, cur_y, cur_x + e.MarginBounds.Width, cur_y + _printset.RowSpacing);
            e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x, cur_y + _printset.RowSpacing - 0.5f, cur_x + e.MarginBounds.Width, cur_y + _printset.RowSpacing);

            IList<TableHeader> tableHeads = _printset.PrintTableHeader;

            for (int r = 0; r < tableHeads.Count; r++)
            {
                float jl = 0;
                float tableHeaderStringlen = 0;
                if (r == 0)
                {
                    tableHeaderStringlen = (e.MarginBounds.Width * (tableHeads[r].Percent / 100) - e.Graphics.MeasureString(tableHeads[r].TableHeaderContext, headerFont).Width) / 2;
                    e.Graphics.DrawString(tableHeads[r].TableHeaderContext, headerFont, Brushes.Black, cur_x + tableHeaderStringlen, cur_y + ((_printset.RowSpacing - headerFont.GetHeight(e.Graphics)) / 2), StringFormat.GenericTypographic);
                }
                else
                {
                    tableHeaderStringlen = (e.MarginBounds.Width * (tableHeads[r].Percent / 100) - e.Graphics.MeasureString(tableHeads[r].TableHeaderContext, headerFont).Width) / 2;
                    for (int s = 0; s < r; s++)
                    {
                        jl += tableHeads[s].Percent / 100;
                    }
                    e.Graphics.DrawString(tableHeads[r].TableHeaderContext, headerFont, Brushes.Black, cur_x + tableHeaderStringlen + e.MarginBounds.Width * jl, cur_y + ((_printset.RowSpacing - headerFont.GetHeight(e.Graphics)) / 2), StringFormat.GenericTypographic);
                }
            }

            #endregion



            #region 底部签字信息

            int Buttoncount = 0;

            if (_printset.ButtomHeader.Length % _printset.ButtonsCount == 0)
            {
                Buttoncount = _printset.ButtomHeader.Length / _printset.ButtonsCount;
            }
            else
            {
                Buttoncount = _printset.ButtomHeader.Length / _printset.ButtonsCount + 1;
            }

            float rownumber = 0;

            if (_printset.IsTableButtom)
            {
                // Rows are fitted as in template one: whatever fits between cur_y and
                // MarginBounds.Height after the band reserve, BottonMargin and the signature rows.
                rownumber = (e.MarginBounds.Height - (cur_y + 100 + _printset.BottonMargin + Buttoncount * _printset.RowSpacing)) / _printset.RowSpacing;
            }
            else
            {
                rownumber = (e.MarginBounds.Height - (cur_y + 40 + _printset.BottonMargin + Buttoncount * _printset.RowSpacing)) / _printset.RowSpacing;
            }


            // Lines are taken until rownumber slots are used or PrintContext runs out, and the i
            // == 0 clause makes every page advance by at least one line.
            while ((i < rownumber || i == 0) && this.count < _printset.PrintContext.Count)
            {
                if (_printset.PrintContext[this.count] != "")
                {
                    string[] con = this._printset.PrintContext[this.count].Split('|');
                    if (i != 0)
                    {
                        e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x, cur_y + _printset.RowSpacing + i * _printset.RowSpacing, cur_x + e.MarginBounds.Width, cur_y + _printset.RowSpacing + i * _printset.RowSpacing);
                    }

                    float tableHeaderStringlen = 0;
                    for (int cell = 0; cell < con.Length; cell++)
                    {
                        float jl = 0;
                        if (cell == 0)
                        {
                            // In this template column 0 is centred like the other columns.
                            tableHeaderStringlen = (e.MarginBounds.Width * (tableHeads[cell].Percent / 100) - e.Graphics.MeasureString(con[cell], contentFont).Width) / 2;
                            e.Graphics.DrawString(con[cell], contentFont, Brushes.Black, cur_x + tableHeaderStringlen, cur_y + (((_printset.RowSpacing - contentFont.GetHeight(e.Graphics)) / 2) + i * _printset.RowSpacing + _printset.RowSpacing), StringFormat.GenericTypographic);
                        }
                        else
                        {
                            tableHeaderStringlen = (e.MarginBounds.Width * (tableHeads[cell].Percent / 100) - e.Graphics.MeasureString(con[cell], contentFont).Width) / 2;
                            for (int s = 0; s < cell; s++)
                            {
                                jl += tableHeads[s].Percent / 100;
                            }
                            e.Graphics.DrawString(con[cell], contentFont, Brushes.Black, cur_x + tableHeaderStringlen + e.MarginBounds.Width * jl, cur_y + (((_printset.RowSpacing - contentFont.GetHeight(e.Graphics)) / 2) + i * _printset.RowSpacing + _printset.RowSpacing), StringFormat.GenericTypographic);
                        }
                    }

                }
                this.count++;
                i++;
            }

            // The closing bottom edge is drawn only when nothing is stacked below the table.
            if (!_printset.IsTableButtom && !_printset.PrintRemark)
            {
                e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x, cur_y + _printset.RowSpacing + i * _printset.RowSpacing, cur_x + e.MarginBounds.Width, cur_y + _printset.RowSpacing + i * _printset.RowSpacing);
            }  //首尾行号


            for (int t = 0; t < tableHeads.Count; t++)
            {
                float jl = 0;
                for (int s = 0; s < t; s++)
                {
                    jl += tableHeads[s].Percent / 100;
                }

                e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x + e.MarginBounds.Width * jl, cur_y, cur_x + e.MarginBounds.Width * jl, cur_y + i * _printset.RowSpacing + _printset.RowSpacing);
            }
            e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x + e.MarginBounds.Width, cur_y, cur_x + e.MarginBounds.Width, cur_y + i * _printset.RowSpacing + _printset.RowSpacing);

            if (_printset.IsTableButtom) //判断底部是否有合计
            {
                // The band is a single 40-point strip, split at the end of column 0, after columns
                // 0-2 (col2End) and after column 3 (col3End). Signature offsets of 65 and 105 were
                // sized for a 60-point band, so here they leave a 20-point gap.
                e.Graphics.DrawRectangle(new Pen(Brushes.Black), cur_x, cur_y + _printset.RowSpacing + i * _printset.RowSpacing, e.MarginBounds.Width, 40); 
                // The first inner rule sits at the end of column 0. This band reads
                // PrintTableHeader entries 0 to 4 and TableButtomHeader entries 0 to 3, so both
                // must exist.
                e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x + e.MarginBounds.Width * (_printset.PrintTableHeader[0].Percent / 100), cur_y + _printset.RowSpacing + i * _printset.RowSpacing, cur_x + e.MarginBounds.Width * (_printset.PrintTableHeader[0].Percent / 100), cur_y + _printset.RowSpacing + i * _printset.RowSpacing + 40);
                float col2End = (tableHeads[2].Percent + tableHeads[1].Percent + tableHeads[0].Percent) / 100;
                e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x + e.MarginBounds.Width * col2End, cur_y + _printset.RowSpacing + i * _printset.RowSpacing, cur_x + e.MarginBounds.Width * col2End, cur_y + _printset.RowSpacing + i * _printset.RowSpacing + 40);
                float col3End = (tableHeads[3].Percent) / 100 + col2End;
                e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x + e.MarginBounds.Width * col3End, cur_y + _printset.RowSpacing + i * _printset.RowSpacing, cur_x + e.MarginBounds.Width * col3End, cur_y + _printset.RowSpacing + i * _printset.RowSpacing + 40);
                // band0X centres TableButtomHeader[0] within column 0.
                float band0X = (e.MarginBounds.Width * (tableHeads[0].Percent / 100) - e.Graphics.MeasureString(_printset.TableButtomHeader[0], contentFont).Width) / 2;
                // The second cell's text is left-aligned 10 units after the end of column 0, in
                // the cell that spans columns 1 and 2, rather than centred.
                float band1X = e.MarginBounds.Width * (tableHeads[0].Percent / 100) + 10;
                // band2X and band3X centre the third and fourth texts in columns 3 and 4, measured
                // from col2End and col3End.
                float band2X = (e.MarginBounds.Width * (tableHeads[3].Percent / 100) - e.Graphics.MeasureString(_printset.TableButtomHeader[2], contentFont).Width) / 2 + e.MarginBounds.Width * col2End;
                float band3X = (e.MarginBounds.Width * (tableHeads[4].Percent / 100) - e.Graphics.MeasureString(_printset.TableButtomHeader[3], contentFont).Width) / 2 + e.MarginBounds.Width * col3End;

                e.Graphics.DrawString(_printset.TableButtomHeader[0], contentFont, Brushes.Black, cur_x + band0X, cur_y + _printset.RowSpacing + i * _printset.RowSpacing + (40 - contentFont.GetHeight(e.Graphics)) / 2, StringFormat.GenericTypographic);
                // TableButtomHeader[1] must be a plain digit string with an optional '.' part,
                // because Conversion parses every character and throws on anything else.
                e.Graphics.DrawString(Conversion(_printset.TableButtomHeader[1]), contentFont, Brushes.Black, cur_x + band1X, cur_y + _printset.RowSpacing + i * _printset.RowSpacing + (40 - contentFont.GetHeight(e.Graphics)) / 2, StringFormat.GenericTypographic);
                e.Graphics.DrawString(_printset.TableButtomHeader[2], contentFont, Brushes.Black, cur_x + band2X, cur_y + _printset.RowSpacing + i * _printset.RowSpacing + (40 - contentFont.GetHeight(e.Graphics)) / 2, StringFormat.GenericTypographic);
                e.Graphics.DrawString(_printset.TableButtomHeader[3], contentFont, Brushes.Black, cur_x + band3X, cur_y + _printset.RowSpacing + i * _printset.RowSpacing + (40 - contentFont.GetHeight(e.Graphics)) / 2, StringFormat.GenericTypographic);
                //备注
                if (_printset.PrintRemark)
                {
                    // With the 40-high band, the remark box starts 40 units below the last slot.
                    e.Graphics.DrawRectangle(new Pen(Brushes.Black), cur_x, cur_y + _printset.RowSpacing + (i * _printset.RowSpacing + 40), e.MarginBounds.Width, 40);
                    e.Graphics.DrawString(_printset.Remark, contentFont, Brushes.Black, cur_x + 10, cur_y + _printset.RowSpacing + ((i * _printset.RowSpacing + 40) + (40 - contentFont.GetHeight(e.Graphics)) / 2), StringFormat.GenericTypographic);
                }
            }
            else
            {
                if (_printset.PrintRemark)//底部无合计，有备注
                {
                    e.Graphics.DrawRectangle(new Pen(Brushes.Black), cur_x, cur_y + _printset.RowSpacing + i * _printset.RowSpacing, e.MarginBounds.Width, 40);
                    e.Graphics.DrawString(_printset.Remark, contentFont, Brushes.Black, cur_x + 10, cur_y + _printset.RowSpacing + (i * _printset.RowSpacing + (40 - contentFont.GetHeight(e.Graphics)) / 2), StringFormat.GenericTypographic);
                }
            }


            // sl indexes ButtomHeader across the signature rows here too.
            int sl = 0;
            if (_printset.IsTableButtom)//底部有合计
            {
                for (int x = 0; x < Buttoncount; x++)//底部行号
                {
                    for (int y = 0; y < _printset.ButtonsCount && sl < _printset.ButtomHeader.Length; y++)//每行的列号
                    {
                        float jl = 0;
                        for (int s = 0; s < y; s++)
                        {
                            jl += _printset.ButtonsColWidth[s] / 100f;
                        }

                        if (_printset.PrintRemark)
                        {
                            e.Graphics.DrawString(_printset.ButtomHeader[sl], contentFont, Brushes.Black, e.MarginBounds.Width * jl + _printset.LeftMargin, cur_y + i * _printset.RowSpacing + _printset.RowSpacing * (x + 1) + 105, StringFormat.GenericTypographic);
                        }
                        else
                        {
                            e.Graphics.DrawString(_printset.ButtomHeader[sl], contentFont, Brushes.Black, e.MarginBounds.Width * jl + _printset.LeftMargin, cur_y + i * _printset.RowSpacing + _printset.RowSpacing * (x + 1) + 65, StringFormat.GenericTypographic);
                        }
                        sl++;
                    }
                }
            }
            else  //底部无合计
            {
                for (int x = 0; x < Buttoncount; x++)//底部行号
                {
                    for (int y = 0; y < _printset.ButtonsCount && sl < _printset.ButtomHeader.Length; y++)//每行的列号
                    {
                        float jl = 0;
                        for (int s = 0; s < y; s++)
                        {
                            jl += _printset.ButtonsColWidth[s] / 100f;
                        }
                        if (_printset.PrintRemark)
                        {
                            e.Graphics.DrawString(_printset.ButtomHeader[sl], contentFont, Brushes.Black, e.MarginBounds.Width * jl + _printset.LeftMargin, cur_y + i * _printset.RowSpacing + _printset.RowSpacing * (x + 1) + 45, StringFormat.GenericTypographic);
                        }
                        else
                        {
                            e.Graphics.DrawString(_printset.ButtomHeader[sl], contentFont, Brushes.Black, e.MarginBounds.Width * jl + _printset.LeftMargin, cur_y + i * _printset.RowSpacing + _printset.RowSpacing * (x + 1) + 5, StringFormat.GenericTypographic);
                        }
                        sl++;
                    }
                }
            }

            // The page ends with the same remaining-lines test as the other templates.
            if (_printset.PrintContext.Count > this.count)
            {
                e.HasMorePages = true;
            }
            else
            {
                e.HasMorePages = false;
            }
            #endregion

        }

        #endregion


        #region 模板二

        /// <summary>
        /// Template two: the same header, table and paging as template three. Its 40-high total
        /// band is split by column boundaries into four cells, and all four texts are centred, the
        /// second one across columns 1 and 2 together.
        /// </summary>
        void pd_PrintPageTwo(object sender, PrintPageEventArgs e)
        {

            Font companyFont = _printset.CompanyFont;
            Font contentFont = _printset.ContentFont;
            Font headerFont = _printset.TableHearderFont;

            SizeF sf = e.Graphics.MeasureString(_printset.CompanyName, companyFont);
            float nameWidth = sf.Width;

            int i = 0;
            #region Header


            // This template has no logo option. The name is centred with a fixed shift of 10.
            e.Graphics.DrawString(_printset.CompanyName, companyFont, Brushes.Black, (e.MarginBounds.Width - nameWidth) / 2 + _printset.LeftMargin + 10, _printset.TopMargin + companyFont.GetHeight(e.Graphics), StringFormat.GenericTypographic);
            e.Graphics.DrawLine(new Pen(Brushes.Black, 3), (e.MarginBounds.Width - nameWidth) / 2 + _printset.LeftMargin, _printset.TopMargin + 2 * companyFont.GetHeight(e.Graphics), (e.MarginBounds.Width - nameWidth) / 2 + _printset.LeftMargin + nameWidth, _printset.TopMargin + 2 * companyFont.GetHeight(e.Graphics));
            e.Graphics.DrawLine(new Pen(Brushes.Black, 3), (e.MarginBounds.Width - nameWidth) / 2 + _printset.LeftMargin, _printset.TopMargin + 2 * companyFont.GetHeight(e.Graphics) + 5, (e.MarginBounds.Width - nameWidth) / 2 + _printset.LeftMargin + nameWidth, _printset.TopMargin + 2 * companyFont.GetHeight(e.Graphics) + 5);



            int count = 0;
            if (_printset.PrintHeader.Length % _printset.PrintHeaderRowCount == 0)
            {
                count = _printset.PrintHeader.Length / _printset.PrintHeaderRowCount;
            }
            else
            {
                count = _printset.PrintHeader.Length / _printset.PrintHeaderRowCount + 1;
            }
            int j = 0;
            for (int n = 0; n < count; n++)
            {
                for (int headerCol = 0; headerCol < _printset.PrintHeaderRowCount && j < _printset.PrintHeader.Length; headerCol++)
                {

                    float jl = 0;
                    for (int s = 0; s < headerCol; s++)
                    {
                        jl += _printset.PrintHeaderColWidth[s] / 100f;
                    }

                    // Header rows use the same 35-unit offset as template three.
                    e.Graphics.DrawString(_printset.PrintHeader[j], contentFont, Brushes.Black, e.MarginBounds.Width * jl + _printset.LeftMargin, e.MarginBounds.Top + (n + 1) * contentFont.GetHeight(e.Graphics) + 35 + companyFont.GetHeight(e.Graphics), StringFormat.GenericTypographic);
                    j++;
                }
            }
            #endregion

            #region Table
            //头部的左上角
            float cur_x = _printset.LeftMargin;
            float cur_y = e.MarginBounds.Top + (count + 1) * contentFont.GetHeight(e.Graphics) + 35 + companyFont.GetHeight(e.Graphics);

            //头部
            e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x, cur_y, cur_x + e.MarginBounds.Width, cur_y);
            e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x, cur_y, cur_x, cur_y + _printset.RowSpacing);
            e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x + e.MarginBounds.Width - 0.5f, cur_y, cur_x + e.MarginBounds.Width, cur_y + _printset.RowSpacing);
            e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x, cur_y + _printset.RowSpacing - 0.5f, cur_x + e.MarginBounds.Width, cur_y + _printset.RowSpacing);

            IList<TableHeader> tableHeads = _printset.PrintTableHeader;

            for (int r = 0; r < tableHeads.Count; r++)
            {
                float jl = 0;
                float tableHeaderStringlen = 0;
                if (r == 0)
                {
                    tableHeaderStringlen = (e.MarginBounds.Width * (tableHeads[r].Percent / 100) - e.Graphics.MeasureString(tableHeads[r].TableHeaderContext, headerFont).Width) / 2;
                    e.Graphics.DrawString(tableHeads[r].TableHeaderContext, headerFont, Brushes.Black, cur_x + tableHeaderStringlen, cur_y + ((_printset.RowSpacing - headerFont.GetHeight(e.Graphics)) / 2), StringFormat.GenericTypographic);
                }
                else
                {
                    tableHeaderStringlen = (e.MarginBounds.Width * (tableHeads[r].Percent / 100) - e.Graphics.MeasureString(tableHeads[r].TableHeaderContext, headerFont).Width) / 2;
                    for (int s = 0; s < r; s++)
                    {
                        jl += tableHeads[s].Percent / 100;
                    }
                    e.Graphics.DrawString(tableHeads[r].TableHeaderContext, headerFont, Brushes.Black, cur_x + tableHeaderStringlen + e.MarginBounds.Width * jl, cur_y + ((_printset.RowSpacing - headerFont.GetHeight(e.Graphics)) / 2), StringFormat.GenericTypographic);
                }
            }

            #endregion



            #region 底部签字信息

            int Buttoncount = 0;

            if (_printset.ButtomHeader.Length % _printset.ButtonsCount == 0)
            {
                Buttoncount = _printset.ButtomHeader.Length / _printset.ButtonsCount;
            }
            else
            {
                Buttoncount = _printset.ButtomHeader.Length / _printset.ButtonsCount + 1;
            }

            float rownumber = 0;

            if (_printset.IsTableButtom)
            {
                rownumber = (e.MarginBounds.Height - (cur_y + 100 + _printset.BottonMargin + Buttoncount * _printset.RowSpacing)) / _printset.RowSpacing;
            }
            else
            {
                rownumber = (e.MarginBounds.Height - (cur_y + 40 + _printset.BottonMargin + Buttoncount * _printset.RowSpacing)) / _printset.RowSpacing;
            }


            while ((i < rownumber || i == 0) && this.count < _printset.PrintContext.Count)
            {
                if (_printset.PrintContext[this.count] != "")
                {
                    string[] con = this._printset.PrintContext[this.count].Split('|');
                    if (i != 0)
                    {
                        e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x, cur_y + _printset.RowSpacing + i * _printset.RowSpacing, cur_x + e.MarginBounds.Width, cur_y + _printset.RowSpacing + i * _printset.RowSpacing);
                    }

                    float tableHeaderStringlen = 0;
                    for (int cell = 0; cell < con.Length; cell++)
                    {
                        float jl = 0;
                        if (cell == 0)
                        {
                            // Every cell, column 0 included, is centred in its column.
                            tableHeaderStringlen = (e.MarginBounds.Width * (tableHeads[cell].Percent / 100) - e.Graphics.MeasureString(con[cell], contentFont).Width) / 2;
                            e.Graphics.DrawString(con[cell], contentFont, Brushes.Black, cur_x + tableHeaderStringlen, cur_y + (((_printset.RowSpacing - contentFont.GetHeight(e.Graphics)) / 2) + i * _printset.RowSpacing + _printset.RowSpacing), StringFormat.GenericTypographic);
                        }
                        else
                        {
                            tableHeaderStringlen = (e.MarginBounds.Width * (tableHeads[cell].Percent / 100) - e.Graphics.MeasureString(con[cell], contentFont).Width) / 2;
                            for (int s = 0; s < cell; s++)
                            {
                                jl += tableHeads[s].Percent / 100;
                            }
                            e.Graphics.DrawString(con[cell], contentFont, Brushes.Black, cur_x + tableHeaderStringlen + e.MarginBounds.Width * jl, cur_y + (((_printset.RowSpacing - contentFont.GetHeight(e.Graphics)) / 2) + i * _printset.RowSpacing + _printset.RowSpacing), StringFormat.GenericTypographic);
                        }
                    }

                }
                this.count++;
                i++;
            }

            if (!_printset.IsTableButtom && !_printset.PrintRemark)
            {
                e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x, cur_y + _printset.RowSpacing + i * _printset.RowSpacing, cur_x + e.MarginBounds.Width, cur_y + _printset.RowSpacing + i * _printset.RowSpacing);
            }  //首尾行号


            for (int t = 0; t < tableHeads.Count; t++)
            {
                float jl = 0;
                for (int s = 0; s < t; s++)
                {
                    jl += tableHeads[s].Percent / 100;
                }

                // The vertical rules run down through the title row and this page's i slots, as in
                // the other templates.
                e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x + e.MarginBounds.Width * jl, cur_y, cur_x + e.MarginBounds.Width * jl, cur_y + i * _printset.RowSpacing + _printset.RowSpacing);
            }
            e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x + e.MarginBounds.Width, cur_y, cur_x + e.MarginBounds.Width, cur_y + i * _printset.RowSpacing + _printset.RowSpacing);

            if (_printset.IsTableButtom) //判断底部是否有合计
            {
                // A 40-high band lies directly under the last slot, with inner rules at the ends
                // of column 0, column 2 and column 3.
                e.Graphics.DrawRectangle(new Pen(Brushes.Black), cur_x, cur_y + _printset.RowSpacing + i * _printset.RowSpacing, e.MarginBounds.Width, 40);
                e.Graphics.DrawLine(new Pen(Brushes.Black),cur_x+e.MarginBounds.Width*(_printset.PrintTableHeader[0].Percent/100),cur_y + _printset.RowSpacing + i * _printset.RowSpacing,cur_x+e.MarginBounds.Width*(_printset.PrintTableHeader[0].Percent/100),cur_y+_printset.RowSpacing+i*_printset.RowSpacing+40);
                // col2End and col3End are the fractional x positions of the band's inner rules. For
                // example, Percent values 10, 20, 20 and 15 give col2End = 0.50 and col3End = 0.65.
                float col2End = (tableHeads[2].Percent + tableHeads[1].Percent + tableHeads[0].Percent) / 100;
                e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x + e.MarginBounds.Width * col2End, cur_y + _printset.RowSpacing + i * _printset.RowSpacing, cur_x + e.MarginBounds.Width * col2End, cur_y + _printset.RowSpacing + i * _printset.RowSpacing + 40);
                float col3End = (tableHeads[3].Percent) / 100 + col2End;
                e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x + e.MarginBounds.Width * col3End, cur_y + _printset.RowSpacing + i * _printset.RowSpacing, cur_x + e.MarginBounds.Width * col3End, cur_y + _printset.RowSpacing + i * _printset.RowSpacing + 40);
                float band0X = (e.MarginBounds.Width * (tableHeads[0].Percent / 100) - e.Graphics.MeasureString(_printset.TableButtomHeader[0], contentFont).Width) / 2;
                // band1X centres TableButtomHeader[1] across columns 1 and 2 together. With a 700
                // width and Percent values 10, 20 and 20, the span is 280 wide and starts at 70,
                // so a 60-wide text starts at 70 + 110 = 180.
                float band1X = (e.MarginBounds.Width * ((tableHeads[1].Percent + tableHeads[2].Percent) / 100) - e.Graphics.MeasureString(_printset.TableButtomHeader[1], contentFont).Width) / 2 + e.MarginBounds.Width * (tableHeads[0].Percent / 100);
                float band2X = (e.MarginBounds.Width * (tableHeads[3].Percent / 100) - e.Graphics.MeasureString(_printset.TableButtomHeader[2], contentFont).Width) / 2 + e.MarginBounds.Width * col2End;
                float band3X = (e.MarginBounds.Width * (tableHeads[4].Percent / 100) - e.Graphics.MeasureString(_printset.TableButtomHeader[3], contentFont).Width) / 2 + e.MarginBounds.Width * col3End;

                e.Graphics.DrawString(_printset.TableButtomHeader[0], contentFont, Brushes.Black, cur_x + band0X, cur_y + _printset.RowSpacing + i * _printset.RowSpacing + (40 - contentFont.GetHeight(e.Graphics)) / 2, StringFormat.GenericTypographic);
                // All four band texts are drawn exactly as given, with no conversion.
                e.Graphics.DrawString(_printset.TableButtomHeader[1], contentFont, Brushes.Black, cur_x + band1X, cur_y + _printset.RowSpacing + i * _printset.RowSpacing + (40 - contentFont.GetHeight(e.Graphics)) / 2, StringFormat.GenericTypographic);
                e.Graphics.DrawString(_printset.TableButtomHeader[2], contentFont, Brushes.Black, cur_x + band2X, cur_y + _printset.RowSpacing + i * _printset.RowSpacing + (40 - contentFont.GetHeight(e.Graphics)) / 2, StringFormat.GenericTypographic);
                e.Graphics.DrawString(_printset.TableButtomHeader[3], contentFont, Brushes.Black, cur_x + band3X, cur_y + _printset.RowSpacing + i * _printset.RowSpacing + (40 - contentFont.GetHeight(e.Graphics)) / 2, StringFormat.GenericTypographic);
                //备注
                if (_printset.PrintRemark)
                {
                    // The remark box follows 40 below the last slot, directly under the band.
                    e.Graphics.DrawRectangle(new Pen(Brushes.Black), cur_x, cur_y + _printset.RowSpacing + (i * _printset.RowSpacing + 40), e.MarginBounds.Width, 40);
                    e.Graphics.DrawString(_printset.Remark, contentFont, Brushes.Black, cur_x + 10, cur_y + _printset.RowSpacing + ((i * _printset.RowSpacing + 40) + (40 - contentFont.GetHeight(e.Graphics)) / 2), StringFormat.GenericTypographic);
                }
            }
            else
            {
                if (_printset.PrintRemark)//底部无合计，有备注
                {
                    e.Graphics.DrawRectangle(new Pen(Brushes.Black), cur_x, cur_y + _printset.RowSpacing + i * _printset.RowSpacing, e.MarginBounds.Width, 40);
                    e.Graphics.DrawString(_printset.Remark, contentFont, Brushes.Black, cur_x + 10, cur_y + _printset.RowSpacing + (i * _printset.RowSpacing + (40 - contentFont.GetHeight(e.Graphics)) / 2), StringFormat.GenericTypographic);
                }
            }


            int sl = 0;
            if (_printset.IsTableButtom)//底部有合计
            {
                for (int x = 0; x < Buttoncount; x++)//底部行号
                {
                    for (int y = 0; y < _printset.ButtonsCount && sl < _printset.ButtomHeader.Length; y++)//每行的列号
                    {
                        float jl = 0;
                        for (int s = 0; s < y; s++)
                        {
                            jl += _printset.ButtonsColWidth[s] / 100f;
                        }

                        if (_printset.PrintRemark)
                        {
                            // With this 40-high band, signature row 0 starts 25 units below the
                            // band's bottom edge, or 25 below the remark box when the 105 offset
                            // applies. That is 20 more than in template one.
                            e.Graphics.DrawString(_printset.ButtomHeader[sl], contentFont, Brushes.Black, e.MarginBounds.Width * jl + _printset.LeftMargin, cur_y + i * _printset.RowSpacing + _printset.RowSpacing * (x + 1) + 105, StringFormat.GenericTypographic);
                        }
                        else
                        {
                            e.Graphics.DrawString(_printset.ButtomHeader[sl], contentFont, Brushes.Black, e.MarginBounds.Width * jl + _printset.LeftMargin, cur_y + i * _printset.RowSpacing + _printset.RowSpacing * (x + 1) + 65, StringFormat.GenericTypographic);
                        }
                        sl++;
                    }
                }
            }
            else  //底部无合计
            {
                for (int x = 0; x < Buttoncount; x++)//底部行号
                {
                    for (int y = 0; y < _printset.ButtonsCount && sl < _printset.ButtomHeader.Length; y++)//每行的列号
                    {
                        float jl = 0;
                        for (int s = 0; s < y; s++)
                        {
                            jl += _printset.ButtonsColWidth[s] / 100f;
                        }
                        if (_printset.PrintRemark)
                        {
                            e.Graphics.DrawString(_printset.ButtomHeader[sl], contentFont, Brushes.Black, e.MarginBounds.Width * jl + _printset.LeftMargin, cur_y + i * _printset.RowSpacing + _printset.RowSpacing * (x + 1) + 45, StringFormat.GenericTypographic);
                        }
                        else
                        {
                            e.Graphics.DrawString(_printset.ButtomHeader[sl], contentFont, Brushes.Black, e.MarginBounds.Width * jl + _printset.LeftMargin, cur_y + i * _printset.RowSpacing + _printset.RowSpacing * (x + 1) + 5, StringFormat.GenericTypographic);
                        }
                        sl++;
                    }
                }
            }

            // Lines still unread mean another page, and the handler is called again for it.
            if (_printset.PrintContext.Count > this.count)
            {
                e.HasMorePages = true;
            }
            else
            {
                e.HasMorePages = false;
            }
            #endregion

        }

        #endregion


        #region 模板四

        /// <summary>
        /// Template four: a header with an optional logo, header fields and a table as in template
        /// two. Its 40-high total band has five cells: a 小计： label over columns 1 and 2, and
        /// per-page sums of data columns 3, 4 and 5 under their own columns. The sums use the
        /// pageNonPayment cursor.
        /// </summary>
        void pd_PrintPageFour(object sender, PrintPageEventArgs e)
        {

            Font companyFont = _printset.CompanyFont;
            Font contentFont = _printset.ContentFont;
            Font headerFont = _printset.TableHearderFont;

            SizeF sf = e.Graphics.MeasureString(_printset.CompanyName, companyFont);
            float nameWidth = sf.Width;

            int i = 0;
            #region Header

            // The name and rules are centred over the name plus the logo width and then moved past
            // the logo. Only the text gets the extra shift of 10.
            if (_printset.LogoImage != null)
            {

                e.Graphics.DrawImage(_printset.LogoImage, _printset.LeftMargin, _printset.TopMargin + companyFont.GetHeight(e.Graphics), 116, 25);

                e.Graphics.DrawString(_printset.CompanyName, companyFont, Brushes.Black, (e.MarginBounds.Width - (nameWidth + _printset.LogoImage.PhysicalDimension.Width)) / 2 + _printset.LeftMargin + 10 + _printset.LogoImage.PhysicalDimension.Width, _printset.TopMargin + companyFont.GetHeight(e.Graphics), StringFormat.GenericTypographic);


                e.Graphics.DrawLine(new Pen(Brushes.Black, 3), (e.MarginBounds.Width - (nameWidth + _printset.LogoImage.PhysicalDimension.Width)) / 2 + _printset.LeftMargin + _printset.LogoImage.PhysicalDimension.Width, _printset.TopMargin + 2 * companyFont.GetHeight(e.Graphics), (e.MarginBounds.Width - (nameWidth + _printset.LogoImage.PhysicalDimension.Width)) / 2 + _printset.LeftMargin + _printset.LogoImage.PhysicalDimension.Width + nameWidth, _printset.TopMargin + 2 * companyFont.GetHeight(e.Graphics));

                e.Graphics.DrawLine(new Pen(Brushes.Black, 3), (e.MarginBounds.Width - (nameWidth + _printset.LogoImage.PhysicalDimension.Width)) / 2 + _printset.LeftMargin + _printset.LogoImage.PhysicalDimension.Width, _printset.TopMargin + 2 * companyFont.GetHeight(e.Graphics) + 5, (e.MarginBounds.Width - (nameWidth + _printset.LogoImage.PhysicalDimension.Width)) / 2 + _printset.LeftMargin + _printset.LogoImage.PhysicalDimension.Width + nameWidth, _printset.TopMargin + 2 * companyFont.GetHeight(e.Graphics) + 5);

            }
            else
            {
                e.Graphics.DrawString(_printset.CompanyName, companyFont, Brushes.Black, (e.MarginBounds.Width - nameWidth) / 2 + _printset.LeftMargin + 10, _printset.TopMargin + companyFont.GetHeight(e.Graphics), StringFormat.GenericTypographic);
                e.Graphics.DrawLine(new Pen(Brushes.Black, 3), (e.MarginBounds.Width - nameWidth) / 2 + _printset.LeftMargin, _printset.TopMargin + 2 * companyFont.GetHeight(e.Graphics), (e.MarginBounds.Width - nameWidth) / 2 + _printset.LeftMargin + nameWidth, _printset.TopMargin + 2 * companyFont.GetHeight(e.Graphics));
                e.Graphics.DrawLine(new Pen(Brushes.Black, 3), (e.MarginBounds.Width - nameWidth) / 2 + _printset.LeftMargin, _printset.TopMargin + 2 * companyFont.GetHeight(e.Graphics) + 5, (e.MarginBounds.Width - nameWidth) / 2 + _printset.LeftMargin + nameWidth, _printset.TopMargin + 2 * companyFont.GetHeight(e.Graphics) + 5);
            }

            // The number of header rows is rounded up exactly as in template one.
            int count = 0;
            if (_printset.PrintHeader.Length % _printset.PrintHeaderRowCount == 0)
            {
                count = _printset.PrintHeader.Length / _printset.PrintHeaderRowCount;
            }
            else
            {
                count = _printset.PrintHeader.Length / _printset.PrintHeaderRowCount + 1;
            }
            int j = 0;
            for (int n = 0; n < count; n++)
            {
                for (int headerCol = 0; headerCol < _printset.PrintHeaderRowCount && j < _printset.PrintHeader.Length; headerCol++)
                {

                    float jl = 0;
                    for (int s = 0; s < headerCol; s++)
                    {
                        jl += _printset.PrintHeaderColWidth[s] / 100f;
                    }

                    e.Graphics.DrawString(_printset.PrintHeader[j], contentFont, Brushes.Black, e.MarginBounds.Width * jl + _printset.LeftMargin, e.MarginBounds.Top + (n + 1) * contentFont.GetHeight(e.Graphics) + 35 + companyFont.GetHeight(e.Graphics), StringFormat.GenericTypographic);
                    j++;
                }
            }
            #endregion

            #region Table
            //头部的左上角
            float cur_x = _printset.LeftMargin;
            // The table's top follows the last header row with the 35-unit offset.
            float cur_y = e.MarginBounds.Top + (count + 1) * contentFont.GetHeight(e.Graphics) + 35 + companyFont.GetHeight(e.Graphics);

            //头部
            e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x, cur_y, cur_x + e.MarginBounds.Width, cur_y);
            e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x, cur_y, cur_x, cur_y + _printset.RowSpacing);
            e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x + e.MarginBounds.Width - 0.5f, cur_y, cur_x + e.MarginBounds.Width, cur_y + _printset.RowSpacing);
            e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x, cur_y + _printset.RowSpacing - 0.5f, cur_x + e.MarginBounds.Width, cur_y + _printset.RowSpacing);

            IList<TableHeader> tableHeads = _printset.PrintTableHeader;

            for (int r = 0; r < tableHeads.Count; r++)
            {
                float jl = 0;
                float tableHeaderStringlen = 0;
                if (r == 0)
                {
                    tableHeaderStringlen = (e.MarginBounds.Width * (tableHeads[r].Percent / 100) - e.Graphics.MeasureString(tableHeads[r].TableHeaderContext, headerFont).Width) / 2;
                    e.Graphics.DrawString(tableHeads[r].TableHeaderContext, headerFont, Brushes.Black, cur_x + tableHeaderStringlen, cur_y + ((_printset.RowSpacing - headerFont.GetHeight(e.Graphics)) / 2), StringFormat.GenericTypographic);
                }
                else
                {
                    tableHeaderStringlen = (e.MarginBounds.Width * (tableHeads[r].Percent / 100) - e.Graphics.MeasureString(tableHeads[r].TableHeaderContext, headerFont).Width) / 2;
                    for (int s = 0; s < r; s++)
                    {
                        jl += tableHeads[s].Percent / 100;
                    }
                    e.Graphics.DrawString(tableHeads[r].TableHeaderContext, headerFont, Brushes.Black, cur_x + tableHeaderStringlen + e.MarginBounds.Width * jl, cur_y + ((_printset.RowSpacing - headerFont.GetHeight(e.Graphics)) / 2), StringFormat.GenericTypographic);
                }
            }

            #endregion


            #region 底部签字信息

            int Buttoncount = 0;

            if (_printset.ButtomHeader.Length % _printset.ButtonsCount == 0)
            {
                Buttoncount = _printset.ButtomHeader.Length / _printset.ButtonsCount;
            }
            else
            {
                Buttoncount = _printset.ButtomHeader.Length / _printset.ButtonsCount + 1;
            }

            float rownumber = 0;

            if (_printset.IsTableButtom)
            {
                rownumber = (e.MarginBounds.Height - (cur_y + 100 + _printset.BottonMargin + Buttoncount * _printset.RowSpacing)) / _printset.RowSpacing;
            }
            else
            {
                rownumber = (e.MarginBounds.Height - (cur_y + 40 + _printset.BottonMargin + Buttoncount * _printset.RowSpacing)) / _printset.RowSpacing;
            }


            // Lines are taken until rownumber slots are used or the data runs out, and at least
            // one line is taken per page.
            while ((i < rownumber || i == 0) && this.count < _printset.PrintContext.Count)
            {
                if (_printset.PrintContext[this.count] != "")
                {
                    string[] con = this._printset.PrintContext[this.count].Split('|');
                    if (i != 0)
                    {
                        e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x, cur_y + _printset.RowSpacing + i * _printset.RowSpacing, cur_x + e.MarginBounds.Width, cur_y + _printset.RowSpacing + i * _printset.RowSpacing);
                    }

                    float tableHeaderStringlen = 0;
                    for (int cell = 0; cell < con.Length; cell++)
                    {
                        float jl = 0;
                        if (cell == 0)
                        {
                            // Column 0 is centred like the other columns.
                            tableHeaderStringlen = (e.MarginBounds.Width * (tableHeads[cell].Percent / 100) - e.Graphics.MeasureString(con[cell], contentFont).Width) / 2;
                            e.Graphics.DrawString(con[cell], contentFont, Brushes.Black, cur_x + tableHeaderStringlen, cur_y + (((_printset.RowSpacing - contentFont.GetHeight(e.Graphics)) / 2) + i * _printset.RowSpacing + _printset.RowSpacing), StringFormat.GenericTypographic);
                        }
                        else
                        {
                            tableHeaderStringlen = (e.MarginBounds.Width * (tableHeads[cell].Percent / 100) - e.Graphics.MeasureString(con[cell], contentFont).Width) / 2;
                            for (int s = 0; s < cell; s++)
                            {
                                jl += tableHeads[s].Percent / 100;
                            }
                            e.Graphics.DrawString(con[cell], contentFont, Brushes.Black, cur_x + tableHeaderStringlen + e.MarginBounds.Width * jl, cur_y + (((_printset.RowSpacing - contentFont.GetHeight(e.Graphics)) / 2) + i * _printset.RowSpacing + _printset.RowSpacing), StringFormat.GenericTypographic);
                        }
                    }

                }
                this.count++;
                i++;
            }

            if (!_printset.IsTableButtom && !_printset.PrintRemark)
            {
                e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x, cur_y + _printset.RowSpacing + i * _printset.RowSpacing, cur_x + e.MarginBounds.Width, cur_y + _printset.RowSpacing + i * _printset.RowSpacing);
            }  //首尾行号


            for (int t = 0; t < tableHeads.Count; t++)
            {
                float jl = 0;
                for (int s = 0; s < t; s++)
                {
                    jl += tableHeads[s].Percent / 100;
                }

                e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x + e.MarginBounds.Width * jl, cur_y, cur_x + e.MarginBounds.Width * jl, cur_y + i * _printset.RowSpacing + _printset.RowSpacing);
            }
            e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x + e.MarginBounds.Width, cur_y, cur_x + e.MarginBounds.Width, cur_y + i * _printset.RowSpacing + _printset.RowSpacing);

            if (_printset.IsTableButtom) //判断底部是否有合计
            {
                // The band reads PrintTableHeader entries 0 to 5, because the sum cells are placed
                // in columns 3, 4 and 5.
                e.Graphics.DrawRectangle(new Pen(Brushes.Black), cur_x, cur_y + _printset.RowSpacing + i * _printset.RowSpacing, e.MarginBounds.Width, 40);
                e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x + e.MarginBounds.Width * (_printset.PrintTableHeader[0].Percent / 100), cur_y + _printset.RowSpacing + i * _printset.RowSpacing, cur_x + e.MarginBounds.Width * (_printset.PrintTableHeader[0].Percent / 100), cur_y + _printset.RowSpacing + i * _printset.RowSpacing + 40);
                float col2End = (tableHeads[2].Percent + tableHeads[1].Percent + tableHeads[0].Percent) / 100;
                e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x + e.MarginBounds.Width * col2End, cur_y + _printset.RowSpacing + i * _printset.RowSpacing, cur_x + e.MarginBounds.Width * col2End, cur_y + _printset.RowSpacing + i * _printset.RowSpacing + 40);
                float col3End = (tableHeads[3].Percent) / 100 + col2End;
                e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x + e.MarginBounds.Width * col3End, cur_y + _printset.RowSpacing + i * _printset.RowSpacing, cur_x + e.MarginBounds.Width * col3End, cur_y + _printset.RowSpacing + i * _printset.RowSpacing + 40);
                // col4End adds a fourth inner rule after column 4, so the band has five cells.
                float col4End = (tableHeads[4].Percent) / 100 + col3End;
                e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x + e.MarginBounds.Width * col4End, cur_y + _printset.RowSpacing + i * _printset.RowSpacing, cur_x + e.MarginBounds.Width * col4End, cur_y + _printset.RowSpacing + i * _printset.RowSpacing + 40);
                // These hold the totals for data columns 3, 4 and 5. Each is printed with
                // float.ToString under the current culture.
                float sum3=0;
                float sum4 = 0;
                float sum5 = 0;
                // Sums the three amount columns over the i lines this page consumed, using the
                // pageNonPayment cursor. An empty or short line adds nothing for its missing cells.
                for (int q = 0; q < i; q++)
                {
                    string[] str = _printset.PrintContext[pageNonPayment].Split('|');  
                    // float.Parse uses the current culture and throws on a non-numeric cell. For
                    // example, lines 'a|b|c|10|2.5|1' and 'd|e|f|5|0.5' give sum3 15, sum4 3 and
                    // sum5 1.
                    sum3 += str.Length > 3 ? float.Parse(str[3]) : 0;
                    sum4 += str.Length > 4 ? float.Parse(str[4]) : 0;
                    sum5 += str.Length > 5 ? float.Parse(str[5]) : 0;
                    pageNonPayment++;
                }


                // labelX centres the label across columns 1 and 2, measured from the end of column
                // 0. The cell under column 0 stays empty.
                float labelX = (e.MarginBounds.Width * ((tableHeads[1].Percent + tableHeads[2].Percent) / 100) - e.Graphics.MeasureString("小计：", contentFont).Width) / 2 + e.MarginBounds.Width * (tableHeads[0].Percent / 100);
                // Each sum is centred in its own column, starting from col2End, col3End and
                // col4End respectively.
                float sum3X = (e.MarginBounds.Width * (tableHeads[3].Percent / 100) - e.Graphics.MeasureString(sum3.ToString(), contentFont).Width) / 2 + e.MarginBounds.Width * col2End;
                float sum4X = (e.MarginBounds.Width * (tableHeads[4].Percent / 100) - e.Graphics.MeasureString(sum4.ToString(), contentFont).Width) / 2 + e.MarginBounds.Width * col3End;
                float sum5X = (e.MarginBounds.Width * (tableHeads[5].Percent / 100) - e.Graphics.MeasureString(sum5.ToString(), contentFont).Width) / 2 + e.MarginBounds.Width * col4End;

                e.Graphics.DrawString("小计：", contentFont, Brushes.Black, cur_x + labelX, cur_y + _printset.RowSpacing + i * _printset.RowSpacing + (40 - contentFont.GetHeight(e.Graphics)) / 2, StringFormat.GenericTypographic);
                e.Graphics.DrawString(sum3.ToString(), contentFont, Brushes.Black, cur_x + sum3X, cur_y + _printset.RowSpacing + i * _printset.RowSpacing + (40 - contentFont.GetHeight(e.Graphics)) / 2, StringFormat.GenericTypographic);
                e.Graphics.DrawString(sum4.ToString(), contentFont, Brushes.Black, cur_x + sum4X, cur_y + _printset.RowSpacing + i * _printset.RowSpacing + (40 - contentFont.GetHeight(e.Graphics)) / 2, StringFormat.GenericTypographic);
                e.Graphics.DrawString(sum5.ToString(), contentFont, Brushes.Black, cur_x + sum5X, cur_y + _printset.RowSpacing + i * _printset.RowSpacing + (40 - contentFont.GetHeight(e.Graphics)) / 2, StringFormat.GenericTypographic);
                //备注
                if (_printset.PrintRemark)
                {
                    // The remark box follows directly below the 40-high band.
                    e.Graphics.DrawRectangle(new Pen(Brushes.Black), cur_x, cur_y + _printset.RowSpacing + (i * _printset.RowSpacing + 40), e.MarginBounds.Width, 40);
                    e.Graphics.DrawString(_printset.Remark, contentFont, Brushes.Black, cur_x + 10, cur_y + _printset.RowSpacing + ((i * _printset.RowSpacing + 40) + (40 - contentFont.GetHeight(e.Graphics)) / 2), StringFormat.GenericTypographic);
                }
            }
            else
            {
                if (_printset.PrintRemark)//底部无合计，有备注
                {
                    e.Graphics.DrawRectangle(new Pen(Brushes.Black), cur_x, cur_y + _printset.RowSpacing + i * _printset.RowSpacing, e.MarginBounds.Width, 40);
                    e.Graphics.DrawString(_printset.Remark, contentFont, Brushes.Black, cur_x + 10, cur_y + _printset.RowSpacing + (i * _printset.RowSpacing + (40 - contentFont.GetHeight(e.Graphics)) / 2), StringFormat.GenericTypographic);
                }
            }


            int sl = 0;
            if (_printset.IsTableButtom)//底部有合计
            {
                for (int x = 0; x < Buttoncount; x++)//底部行号
                {
                    for (int y = 0; y < _printset.ButtonsCount && sl < _printset.ButtomHeader.Length; y++)//每行的列号
                    {
                        float jl = 0;
                        for (int s = 0; s < y; s++)
                        {
                            jl += _printset.ButtonsColWidth[s] / 100f;
                        }
                        if (_printset.PrintRemark)
                        {
                            // Signature rows use the same 105 and 65 offsets as the other
                            // templates.
                            e.Graphics.DrawString(_printset.ButtomHeader[sl], contentFont, Brushes.Black, e.MarginBounds.Width * jl + _printset.LeftMargin, cur_y + i * _printset.RowSpacing + _printset.RowSpacing * (x + 1) + 105, StringFormat.GenericTypographic);
                        }
                        else
                        {
                            e.Graphics.DrawString(_printset.ButtomHeader[sl], contentFont, Brushes.Black, e.MarginBounds.Width * jl + _printset.LeftMargin, cur_y + i * _printset.RowSpacing + _printset.RowSpacing * (x + 1) + 65, StringFormat.GenericTypographic);
                        }
                        sl++;
                    }
                }
            }
            else  //底部无合计
            {
                for (int x = 0; x < Buttoncount; x++)//底部行号
                {
                    for (int y = 0; y < _printset.ButtonsCount && sl < _printset.ButtomHeader.Length; y++)//每行的列号
                    {
                        float jl = 0;
                        for (int s = 0; s < y; s++)
                        {
                            jl += _printset.ButtonsColWidth[s] / 100f;
                        }

                        if (_printset.PrintRemark)
                        {
                            e.Graphics.DrawString(_printset.ButtomHeader[sl], contentFont, Brushes.Black, e.MarginBounds.Width * jl + _printset.LeftMargin, cur_y + i * _printset.RowSpacing + _printset.RowSpacing * (x + 1) + 45, StringFormat.GenericTypographic);
                        }
                        else
                        {
                            e.Graphics.DrawString(_printset.ButtomHeader[sl], contentFont, Brushes.Black, e.MarginBounds.Width * jl + _printset.LeftMargin, cur_y + i * _printset.RowSpacing + _printset.RowSpacing * (x + 1) + 5, StringFormat.GenericTypographic);
                        }
                        sl++;
                    }
                }
            }

            // The page ends when no unread PrintContext line remains.
            if (_printset.PrintContext.Count > this.count)
            {
                e.HasMorePages = true;
            }
            else
            {
                e.HasMorePages = false;
            }
            #endregion

        }

        #endregion


        #region 模板五

        /// <summary>
        /// Template five: a letterhead with name, address, telephone and fax over a full-width
        /// rule. Below it come the header fields, the table and a 60-high band with a single-column
        /// page subtotal as in template one, using the pagecol cursor.
        /// </summary>
        void pd_PrintPageFive(object sender, PrintPageEventArgs e)
        {
            Font companyFont = _printset.CompanyFont;
            Font contentFont = _printset.ContentFont;
            Font headerFont = _printset.TableHearderFont;

            SizeF sf = e.Graphics.MeasureString(_printset.CompanyName, companyFont);
            float nameWidth = sf.Width;

            int i = 0;
            #region Header

            // The name is centred with a fixed shift of 10 and has no rules beneath it.
            e.Graphics.DrawString(_printset.CompanyName, companyFont, Brushes.Black, (e.MarginBounds.Width - nameWidth) / 2 + _printset.LeftMargin + 10, _printset.TopMargin + companyFont.GetHeight(e.Graphics), StringFormat.GenericTypographic);
            // The address line starts at the left margin, 15 units below two company lines.
            e.Graphics.DrawString(_printset.CompanyAddress, contentFont, Brushes.Black, _printset.LeftMargin, _printset.TopMargin + 2 * companyFont.GetHeight(e.Graphics) + 15, StringFormat.GenericTypographic);
            // The telephone and fax lines are placed at x = 0.9 times the margin width, with no
            // LeftMargin added. The telephone sits 3 units above the two-company-line mark, and
            // the fax sits level with the address.
            e.Graphics.DrawString(_printset.CompanyTel, contentFont, Brushes.Black, e.MarginBounds.Width * 0.9f, _printset.TopMargin + 2 * companyFont.GetHeight(e.Graphics) - 3, StringFormat.GenericTypographic);
            e.Graphics.DrawString(_printset.CompanyFax, contentFont, Brushes.Black, e.MarginBounds.Width * 0.9f, _printset.TopMargin + 2 * companyFont.GetHeight(e.Graphics) + 15, StringFormat.GenericTypographic);
            // A single full-width rule with a pen width of 3 runs one content line below the
            // address and fax row.
            e.Graphics.DrawLine(new Pen(Brushes.Black, 3), _printset.LeftMargin, _printset.TopMargin + 2 * companyFont.GetHeight(e.Graphics) + 15 + contentFont.GetHeight(e.Graphics), e.MarginBounds.Width + _printset.LeftMargin, _printset.TopMargin + 2 * companyFont.GetHeight(e.Graphics) + 15 + contentFont.GetHeight(e.Graphics));

            int count = 0;
            if (_printset.PrintHeader.Length % _printset.PrintHeaderRowCount == 0)
            {
                count = _printset.PrintHeader.Length / _printset.PrintHeaderRowCount;
            }
            else
            {
                count = _printset.PrintHeader.Length / _printset.PrintHeaderRowCount + 1;
            }
            int j = 0;
            for (int n = 0; n < count; n++)
            {
                for (int headerCol = 0; headerCol < _printset.PrintHeaderRowCount && j < _printset.PrintHeader.Length; headerCol++)
                {
                    float jl = 0;
                    for (int s = 0; s < headerCol; s++)
                    {
                        jl += _printset.PrintHeaderColWidth[s] / 100f;
                    }

                    // Header rows are pushed down 55 units to clear the letterhead.
                    e.Graphics.DrawString(_printset.PrintHeader[j], contentFont, Brushes.Black, e.MarginBounds.Width * jl + _printset.LeftMargin, e.MarginBounds.Top + (n + 1) * contentFont.GetHeight(e.Graphics) + 55 + companyFont.GetHeight(e.Graphics), StringFormat.GenericTypographic);
                    j++;
                }
            }
            #endregion

            #region Table
            //头部的左上角
            float cur_x = _printset.LeftMargin;
            // The table starts with a 60-unit offset, 5 more than the header rows use, which
            // leaves extra space above the title row.
            float cur_y = e.MarginBounds.Top + (count + 1) * contentFont.GetHeight(e.Graphics) + 60 + companyFont.GetHeight(e.Graphics);

            //头部
            e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x, cur_y, cur_x + e.MarginBounds.Width, cur_y);
            e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x, cur_y, cur_x, cur_y + _printset.RowSpacing);
            e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x + e.MarginBounds.Width - 0.5f, cur_y, cur_x + e.MarginBounds.Width, cur_y + _printset.RowSpacing);
            e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x, cur_y + _printset.RowSpacing - 0.5f, cur_x + e.MarginBounds.Width, cur_y + _printset.RowSpacing);

            IList<TableHeader> tableHeads = _printset.PrintTableHeader;

            for (int r = 0; r < tableHeads.Count; r++)
            {
                float jl = 0;
                float tableHeaderStringlen = 0;
                if (r == 0)
                {
                    tableHeaderStringlen = (e.MarginBounds.Width * (tableHeads[r].Percent / 100) - e.Graphics.MeasureString(tableHeads[r].TableHeaderContext, headerFont).Width) / 2;
                    e.Graphics.DrawString(tableHeads[r].TableHeaderContext, headerFont, Brushes.Black, cur_x + tableHeaderStringlen, cur_y + ((_printset.RowSpacing - headerFont.GetHeight(e.Graphics)) / 2), StringFormat.GenericTypographic);
                }
                else
                {
                    tableHeaderStringlen = (e.MarginBounds.Width * (tableHeads[r].Percent / 100) - e.Graphics.MeasureString(tableHeads[r].TableHeaderContext, headerFont).Width) / 2;
                    for (int s = 0; s < r; s++)
                    {
                        jl += tableHeads[s].Percent / 100;
                    }
                    e.Graphics.DrawString(tableHeads[r].TableHeaderContext, headerFont, Brushes.Black, cur_x + tableHeaderStringlen + e.MarginBounds.Width * jl, cur_y + ((_printset.RowSpacing - headerFont.GetHeight(e.Graphics)) / 2), StringFormat.GenericTypographic);
                }
            }

            #endregion

            #region 底部签字信息

            int Buttoncount = 0;

            if (_printset.ButtomHeader.Length % _printset.ButtonsCount == 0)
            {
                Buttoncount = _printset.ButtomHeader.Length / _printset.ButtonsCount;
            }
            else
            {
                Buttoncount = _printset.ButtomHeader.Length / _printset.ButtonsCount + 1;
            }

            float rownumber = 0;

            if (_printset.IsTableButtom)
            {
                rownumber = (e.MarginBounds.Height - (cur_y + 100 + _printset.BottonMargin + Buttoncount * _printset.RowSpacing)) / _printset.RowSpacing;
            }
            else
            {
                rownumber = (e.MarginBounds.Height - (cur_y + 40 + _printset.BottonMargin + Buttoncount * _printset.RowSpacing)) / _printset.RowSpacing;
            }


            // Lines are taken until the page is full or the data runs out, with at least one per
            // page.
            while ((i < rownumber || i == 0) && this.count < _printset.PrintContext.Count)
            {
                if (_printset.PrintContext[this.count] != "")
                {
                    string[] con = this._printset.PrintContext[this.count].Split('|');
                    if (i != 0)
                    {
                        e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x, cur_y + _printset.RowSpacing + i * _printset.RowSpacing, cur_x + e.MarginBounds.Width, cur_y + _printset.RowSpacing + i * _printset.RowSpacing);
                    }

                    float tableHeaderStringlen = 0;
                    for (int cell = 0; cell < con.Length; cell++)
                    {
                        float jl = 0;
                        if (cell == 0)
                        {
                            // Column 0 is left-aligned 2 units in, and the other cells are
                            // centred.
                            e.Graphics.DrawString(con[cell], contentFont, Brushes.Black, cur_x + 2, cur_y + (((_printset.RowSpacing - contentFont.GetHeight(e.Graphics)) / 2) + i * _printset.RowSpacing + _printset.RowSpacing), StringFormat.GenericTypographic);

                        }
                        else
                        {
                            tableHeaderStringlen = (e.MarginBounds.Width * (tableHeads[cell].Percent / 100) - e.Graphics.MeasureString(con[cell], contentFont).Width) / 2;
                            for (int s = 0; s < cell; s++)
                            {
                                jl += tableHeads[s].Percent / 100;
                            }
                            e.Graphics.DrawString(con[cell], contentFont, Brushes.Black, cur_x  + tableHeaderStringlen + e.MarginBounds.Width * jl, cur_y + (((_printset.RowSpacing - contentFont.GetHeight(e.Graphics)) / 2) + i * _printset.RowSpacing + _printset.RowSpacing), StringFormat.GenericTypographic);

                        }
                    }

                }
                this.count++;
                i++;
            }

            if (!_printset.IsTableButtom && !_printset.PrintRemark)
            {
                e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x, cur_y + _printset.RowSpacing + i * _printset.RowSpacing, cur_x + e.MarginBounds.Width, cur_y + _printset.RowSpacing + i * _printset.RowSpacing);
            }  //首尾行号


            for (int t = 0; t < tableHeads.Count; t++)
            {
                float jl = 0;
                for (int s = 0; s < t; s++)
                {
                    jl += tableHeads[s].Percent / 100;
                }

                e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x + e.MarginBounds.Width * jl, cur_y, cur_x + e.MarginBounds.Width * jl, cur_y + i * _printset.RowSpacing + _printset.RowSpacing);
            }
            e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x + e.MarginBounds.Width, cur_y, cur_x + e.MarginBounds.Width, cur_y + i * _printset.RowSpacing + _printset.RowSpacing);

            if (_printset.IsTableButtom) //判断底部是否有合计
            {
                // A 60-high band split at 30, as in template one: the page subtotal on top and
                // equal cells below.
                e.Graphics.DrawRectangle(new Pen(Brushes.Black), cur_x, cur_y + _printset.RowSpacing + i * _printset.RowSpacing, e.MarginBounds.Width, 60);
                e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x, cur_y + _printset.RowSpacing + i * _printset.RowSpacing + 30, cur_x + e.MarginBounds.Width, cur_y + _printset.RowSpacing + i * _printset.RowSpacing + 30);

                float sumPrice = 0;

                // Sums cell IsCol of the i lines just consumed. With IsCol 2, lines 'x|y|3.5' and
                // 'z|w|2' add up to 5.5, and a line with fewer than three cells adds nothing.
                for (int q = 0; q < i; q++)
                {
                    string[] str = _printset.PrintContext[pagecol].Split('|');
                    sumPrice += str.Length > _printset.IsCol ? float.Parse(str[_printset.IsCol]) : 0;
                    pagecol++;
                }
                // The subtotal text is right-aligned inside the band with a margin of 10.
                e.Graphics.DrawString("本页小计：￥" + sumPrice, headerFont, Brushes.Black, cur_x + (e.MarginBounds.Width - e.Graphics.MeasureString("本页小计：￥" + sumPrice, headerFont).Width - 10), cur_y + (30 - headerFont.GetHeight(e.Graphics)) / 2 + i * _printset.RowSpacing + _printset.RowSpacing, StringFormat.GenericTypographic);
                for (int w = 0; w < _printset.TableButtomHeader.Length; w++)
                {
                    // Cell starts in the lower half are multiples of the integer
                    // MarginBounds.Width / TableButtomHeader.Length.
                    e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x + e.MarginBounds.Width / _printset.TableButtomHeader.Length * w, cur_y + i * _printset.RowSpacing + 30 + _printset.RowSpacing, cur_x + e.MarginBounds.Width / _printset.TableButtomHeader.Length * w, cur_y + i * _printset.RowSpacing + 60 + _printset.RowSpacing);
                    e.Graphics.DrawString(_printset.TableButtomHeader[w], contentFont, Brushes.Black, cur_x + 10 + e.MarginBounds.Width / _printset.TableButtomHeader.Length * w, cur_y + (30 - contentFont.GetHeight(e.Graphics)) / 2 + i * _printset.RowSpacing + 30 + _printset.RowSpacing, StringFormat.GenericTypographic);
                }

                //备注
                if (_printset.PrintRemark)
                {
                    e.Graphics.DrawRectangle(new Pen(Brushes.Black), cur_x, cur_y + _printset.RowSpacing + (i * _printset.RowSpacing + 60), e.MarginBounds.Width, 40);
                    e.Graphics.DrawString(_printset.Remark, contentFont, Brushes.Black, cur_x + 10, cur_y + _printset.RowSpacing + ((i * _printset.RowSpacing + 60) + (40 - contentFont.GetHeight(e.Graphics)) / 2), StringFormat.GenericTypographic);
                }
            }
            else
            {
                if (_printset.PrintRemark)//底部无合计，有备注
                {
                    e.Graphics.DrawRectangle(new Pen(Brushes.Black), cur_x, cur_y + _printset.RowSpacing + i * _printset.RowSpacing, e.MarginBounds.Width, 40);
                    e.Graphics.DrawString(_printset.Remark, contentFont, Brushes.Black, cur_x + 10, cur_y + _printset.RowSpacing + (i * _printset.RowSpacing + (40 - contentFont.GetHeight(e.Graphics)) / 2), StringFormat.GenericTypographic);
                }
            }


            int sl = 0;
            if (_printset.IsTableButtom)//底部有合计
            {
                for (int x = 0; x < Buttoncount; x++)//底部行号
                {
                    for (int y = 0; y < _printset.ButtonsCount && sl < _printset.ButtomHeader.Length; y++)//每行的列号
                    {
                        float jl = 0;
                        for (int s = 0; s < y; s++)
                        {
                            jl += _printset.ButtonsColWidth[s] / 100f;
                        }

                        if (_printset.PrintRemark)
                        {
                            // Signature offsets match template one, whose band is also 60 high.
                            e.Graphics.DrawString(_printset.ButtomHeader[sl], contentFont, Brushes.Black, e.MarginBounds.Width * jl + _printset.LeftMargin, cur_y + i * _printset.RowSpacing + _printset.RowSpacing * (x + 1) + 105, StringFormat.GenericTypographic);
                        }
                        else
                        {
                            e.Graphics.DrawString(_printset.ButtomHeader[sl], contentFont, Brushes.Black, e.MarginBounds.Width * jl + _printset.LeftMargin, cur_y + i * _printset.RowSpacing + _printset.RowSpacing * (x + 1) + 65, StringFormat.GenericTypographic);
                        }
                        sl++;
                    }
                }
            }
            else  //底部无合计
            {
                for (int x = 0; x < Buttoncount; x++)//底部行号
                {
                    for (int y = 0; y < _printset.ButtonsCount && sl < _printset.ButtomHeader.Length; y++)//每行的列号
                    {
                        float jl = 0;
                        for (int s = 0; s < y; s++)
                        {
                            jl += _printset.ButtonsColWidth[s] / 100f;
                        }
                        if (_printset.PrintRemark)
                        {
                            e.Graphics.DrawString(_printset.ButtomHeader[sl], contentFont, Brushes.Black, e.MarginBounds.Width * jl + _printset.LeftMargin, cur_y + i * _printset.RowSpacing + _printset.RowSpacing * (x + 1) + 45, StringFormat.GenericTypographic);
                        }
                        else
                        {
                            e.Graphics.DrawString(_printset.ButtomHeader[sl], contentFont, Brushes.Black, e.MarginBounds.Width * jl + _printset.LeftMargin, cur_y + i * _printset.RowSpacing + _printset.RowSpacing * (x + 1) + 5, StringFormat.GenericTypographic);
                        }
                        sl++;
                    }
                }
            }

            // More pages are requested while lines remain.
            if (_printset.PrintContext.Count > this.count)
            {
                e.HasMorePages = true;
            }
            else
            {
                e.HasMorePages = false;
            }
            #endregion

        }

        #endregion


        /// <summary>
        /// 数字转换为大写
        /// </summary>
        /// <param name="sumtotal"></param>
        /// <returns></returns>
        string Conversion(string sumtotal)
        {
            //单位
            string[] danwei = { "角", "分", "元", "拾", "佰", "仟", "万", "拾", "佰", "仟", "亿" };
            //数字
            string[] number = { "零", "壹", "贰", "叁", "肆", "伍", "陆", "柒", "捌", "玖" };
            // Builds the result by concatenation: the integer digits with place units from danwei,
            // then up to two fraction digits as 角 and 分. For example, '1205.50' gives 壹仟贰佰零伍元伍角.
            string big = string.Empty;
            // Only the first two '.'-separated parts are used, and a string without '.' is treated
            // as a whole number.
            string[] str = sumtotal.Split('.');
            char[] charnumber = str[0].ToCharArray();
            // digitsLeft counts down from the integer length and is consulted only to detect the 万
            // position, where five digits remain.
            int digitsLeft = str[0].Length;
            for (int i = 0; i < charnumber.Length; i++)
            {
                // Every character must be a decimal digit. A sign, separator or space makes
                // int.Parse throw FormatException.
                int j = int.Parse(charnumber[i].ToString());
                if (!((i == charnumber.Length)))
                {
                    if (j == 0)
                    {

                        if (!(i == (charnumber.Length - 1)))
                        {


                            // A zero followed by a non-zero digit writes 零 once. A zero followed
                            // by another zero writes nothing; a zero in the 万 place (digitsLeft == 5)
                            // writes 万 first either way.
                            if (int.Parse(charnumber[i + 1].ToString()) != 0)
                            {

                                big = big + (digitsLeft == 5 ? "万" : "") + number[j];
                            }

                            else
                            {

                                // digitsLeft is the number of digits still to go, including this one.
                                if (digitsLeft == 5)
                                {

                                    big = big + "万";

                                }

                                // continue skips both the 元 check and the shared decrement, so the
                                // decrement is done here instead. For '100' the middle zero writes
                                // nothing and the last zero writes 元, giving 壹佰元.
                                digitsLeft--; continue;
                            }
                        }
                    }
                    else
                    {
                        // A non-zero digit takes the unit danwei[Length + 1 - i]. The last digit
                        // maps to index 2 (元), the one before it to 拾, and so on up to 亿 at index
                        // 10, so the integer part may have at most nine digits.
                        big = big + number[j] + danwei[charnumber.Length + 1 - i];
                    }

                }
                // A trailing zero still closes the integer part with 元, so '120' gives 壹佰贰拾元.
                if (i == charnumber.Length - 1 && j == 0)
                {
                    big = big + "元";
                }
                digitsLeft--;
            }
            // Fraction digits index danwei directly, so the first is 角 and the second 分. A zero
            // before a non-zero digit writes 零, so '12.05' gives 壹拾贰元零伍分.
            if (str.Length > 1)
            {
                char[] fractionDigits = str[1].ToCharArray();
                for (int j = 0; j < fractionDigits.Length; j++)
                {
                    int n = int.Parse(fractionDigits[j].ToString());
                    if (!((j == fractionDigits.Length)))
                    {
                        if (n == 0)
                        {
                            if (!(j == (fractionDigits.Length - 1)))
                            {
                                if (int.Parse(fractionDigits[j + 1].ToString()) != 0)
                                {

                                    big = big + number[n];
                                }

                                else
                                {
                                    // A zero followed by another zero writes nothing, and a final
                                    // zero writes nothing either, so '3.00' ends at 叁元.
                                    continue;

                                }
                            }
                        }
                        else
                        {

                            // A third or later fraction digit would read danwei[2] onward (元, 拾
                            // and so on), so the input must carry at most two decimals.
                            big = big + number[n] + danwei[j];
                        }

                    }
                }

            }
            // An empty input string returns an empty string.
            return big;
        }

        #region 模板六

        /// <summary>
        /// Template six: a header like template four's and a band like template two's. Above the
        /// column-title row sits a 30-high group strip that spans column groups with the four Title
        /// texts and a 燃油: label. The last column's title and each line's last cell are
        /// left-aligned 10 units in, and signature cells switch to bold fonts.
        /// </summary>
        void pd_PrintPageSix(object sender, PrintPageEventArgs e)
        {

            Font companyFont = _printset.CompanyFont;
            Font contentFont = _printset.ContentFont;
            Font headerFont = _printset.TableHearderFont;

            SizeF sf = e.Graphics.MeasureString(_printset.CompanyName, companyFont);
            float nameWidth = sf.Width;

            int i = 0;
            #region Header


            // The logo layout is the same as in template four.
            if (_printset.LogoImage != null)
            {

                e.Graphics.DrawImage(_printset.LogoImage, _printset.LeftMargin, _printset.TopMargin + companyFont.GetHeight(e.Graphics), 116, 25);

                e.Graphics.DrawString(_printset.CompanyName, companyFont, Brushes.Black, (e.MarginBounds.Width - (nameWidth + _printset.LogoImage.PhysicalDimension.Width)) / 2 + _printset.LeftMargin + 10 + _printset.LogoImage.PhysicalDimension.Width, _printset.TopMargin + companyFont.GetHeight(e.Graphics), StringFormat.GenericTypographic);
                e.Graphics.DrawLine(new Pen(Brushes.Black, 3), (e.MarginBounds.Width - (nameWidth + _printset.LogoImage.PhysicalDimension.Width)) / 2 + _printset.LeftMargin + _printset.LogoImage.PhysicalDimension.Width, _printset.TopMargin + 2 * companyFont.GetHeight(e.Graphics), (e.MarginBounds.Width - (nameWidth + _printset.LogoImage.PhysicalDimension.Width)) / 2 + _printset.LeftMargin + _printset.LogoImage.PhysicalDimension.Width + nameWidth, _printset.TopMargin + 2 * companyFont.GetHeight(e.Graphics));
                e.Graphics.DrawLine(new Pen(Brushes.Black, 3), (e.MarginBounds.Width - (nameWidth + _printset.LogoImage.PhysicalDimension.Width)) / 2 + _printset.LeftMargin + _printset.LogoImage.PhysicalDimension.Width, _printset.TopMargin + 2 * companyFont.GetHeight(e.Graphics) + 5, (e.MarginBounds.Width - (nameWidth + _printset.LogoImage.PhysicalDimension.Width)) / 2 + _printset.LeftMargin + _printset.LogoImage.PhysicalDimension.Width + nameWidth, _printset.TopMargin + 2 * companyFont.GetHeight(e.Graphics) + 5);

            }
            else
            {
                e.Graphics.DrawString(_printset.CompanyName, companyFont, Brushes.Black, (e.MarginBounds.Width - nameWidth) / 2 + _printset.LeftMargin + 10, _printset.TopMargin + companyFont.GetHeight(e.Graphics), StringFormat.GenericTypographic);
                e.Graphics.DrawLine(new Pen(Brushes.Black, 3), (e.MarginBounds.Width - nameWidth) / 2 + _printset.LeftMargin, _printset.TopMargin + 2 * companyFont.GetHeight(e.Graphics), (e.MarginBounds.Width - nameWidth) / 2 + _printset.LeftMargin + nameWidth, _printset.TopMargin + 2 * companyFont.GetHeight(e.Graphics));
                e.Graphics.DrawLine(new Pen(Brushes.Black, 3), (e.MarginBounds.Width - nameWidth) / 2 + _printset.LeftMargin, _printset.TopMargin + 2 * companyFont.GetHeight(e.Graphics) + 5, (e.MarginBounds.Width - nameWidth) / 2 + _printset.LeftMargin + nameWidth, _printset.TopMargin + 2 * companyFont.GetHeight(e.Graphics) + 5);
            }

            int count = 0;
            if (_printset.PrintHeader.Length % _printset.PrintHeaderRowCount == 0)
            {
                count = _printset.PrintHeader.Length / _printset.PrintHeaderRowCount;
            }
            else
            {
                count = _printset.PrintHeader.Length / _printset.PrintHeaderRowCount + 1;
            }
            int j = 0;
            for (int n = 0; n < count; n++)
            {
                for (int headerCol = 0; headerCol < _printset.PrintHeaderRowCount && j < _printset.PrintHeader.Length; headerCol++)
                {

                    float jl = 0;
                    for (int s = 0; s < headerCol; s++)
                    {
                        jl += _printset.PrintHeaderColWidth[s] / 100f;
                    }

                    e.Graphics.DrawString(_printset.PrintHeader[j], contentFont, Brushes.Black, e.MarginBounds.Width * jl + _printset.LeftMargin, e.MarginBounds.Top + (n + 1) * contentFont.GetHeight(e.Graphics) + 35 + companyFont.GetHeight(e.Graphics), StringFormat.GenericTypographic);
                    j++;
                }
            }
            #endregion

            #region Table
            //头部的左上角
            float cur_x = _printset.LeftMargin;
            // Here cur_y is the top of the group strip. It is moved down 30 once the strip has
            // been drawn.
            float cur_y = e.MarginBounds.Top + (count + 1) * contentFont.GetHeight(e.Graphics) + 35 + companyFont.GetHeight(e.Graphics);

            IList<TableHeader> tableHeads = _printset.PrintTableHeader;
            // tableHead accumulates the fraction of the width covered by the groups drawn so far,
            // and each group's right rule is drawn there.
            float tableHead = 0;    //表头宽度变量
            // tableMax is the index of the last column already consumed by a group, and each later
            // case continues from tableMax + 1.
            int tableMax = 0;       //衡量标准

            //头部
            e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x, cur_y, cur_x + e.MarginBounds.Width, cur_y);

            // Five passes draw the strip: a left edge, then groups covering columns 0-2, 3-4, 5-6
            // and 7. PrintTableHeader therefore needs at least eight entries and Title at least
            // four.
            for (int r = 0; r < 5; r++)
            {
                float jl = 0;
                switch (r)
                {
                    case 0:
                        e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x, cur_y, cur_x, cur_y + 30);
                        break;
                    case 1:
                        // Group one spans columns 0 to 2. With Percent values 10, 10 and 10, jl
                        // becomes 0.30 and tableMax ends at 2.
                        for (int s = 0; s < 3; s++)
                        {
                            jl += tableHeads[s].Percent / 100;
                            tableMax=s;
                        }
                        e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x + e.MarginBounds.Width * jl, cur_y, cur_x + e.MarginBounds.Width * jl, cur_y + 30);
                        // Inside group one, a rule at 70 percent of its width splits it. 燃油:
                        // starts 10 after that rule and Title[0] sits 10 in from the left edge.
                        // With jl 0.30 and a 700 width the rule is at 147.
                        e.Graphics.DrawString("燃油:", headerFont, Brushes.Black, cur_x + e.MarginBounds.Width * jl * 0.7f + 10, cur_y + ((30 - headerFont.GetHeight(e.Graphics)) / 2), StringFormat.GenericTypographic);
                        e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x + e.MarginBounds.Width * jl * 0.7f, cur_y, cur_x + e.MarginBounds.Width * jl * 0.7f, cur_y + 30);
                        e.Graphics.DrawString(_printset.Title[r - 1], headerFont, Brushes.Black, cur_x + 10, cur_y + ((30 - headerFont.GetHeight(e.Graphics)) / 2), StringFormat.GenericTypographic);
                        tableHead += jl; 
                        break;
                    case 2:
                        // Group two adds the next two columns after tableMax, columns 3 and 4, and
                        // its right rule is drawn at the running total tableHead.
                        for (int s = 1; s < 3; s++)
                        {
                            jl += tableHeads[tableMax + 1].Percent /100;
                            tableMax++;
                        }
                        tableHead +=jl;
                        e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x + e.MarginBounds.Width * tableHead, cur_y, cur_x + e.MarginBounds.Width * tableHead, cur_y + 30);
                        // The title is centred in the group's span, which starts at tableHead - jl
                        // and is jl wide.
                        e.Graphics.DrawString(_printset.Title[r-1], headerFont, Brushes.Black, cur_x + e.MarginBounds.Width * (tableHead - jl) + (e.MarginBounds.Width * jl - e.Graphics.MeasureString(_printset.Title[r-1], headerFont).Width) / 2, cur_y + ((30 - headerFont.GetHeight(e.Graphics)) / 2), StringFormat.GenericTypographic);
                        break;
                    case 3:
                        for (int s = 1; s < 3; s++)
                        {
                            jl += tableHeads[tableMax + 1].Percent / 100;
                            tableMax++;
                        }
                        tableHead += jl;
                        e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x + e.MarginBounds.Width * tableHead, cur_y, cur_x + e.MarginBounds.Width * tableHead, cur_y + 30);
                        e.Graphics.DrawString(_printset.Title[r-1], headerFont, Brushes.Black, cur_x+e.MarginBounds.Width*(tableHead-jl)+(e.MarginBounds.Width*jl-e.Graphics.MeasureString(_printset.Title[r-1],headerFont).Width)/2 ,cur_y+((30-headerFont.GetHeight(e.Graphics))/2),StringFormat.GenericTypographic);
                        break;
                    case 4:
                         // The last group is the single column 7, with its title left-aligned 10
                         // in. Its right rule lands at the sum of columns 0 to 7.
                         jl += tableHeads[tableMax + 1].Percent / 100;
                        tableHead += jl;
                         e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x + e.MarginBounds.Width * tableHead, cur_y, cur_x + e.MarginBounds.Width * tableHead, cur_y + 30);
                         e.Graphics.DrawString(_printset.Title[r-1], headerFont, Brushes.Black, cur_x + e.MarginBounds.Width * (tableHead-jl) + 10, cur_y + ((30 - headerFont.GetHeight(e.Graphics)) / 2), StringFormat.GenericTypographic);
                        break;
                }
            }
            // The column-title row starts 30 lower. Its top line also closes the group strip,
            // which has no bottom edge of its own.
            cur_y = e.MarginBounds.Top + (count + 1) * contentFont.GetHeight(e.Graphics) + 35 + companyFont.GetHeight(e.Graphics) + 30;
            //头部
            e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x, cur_y, cur_x + e.MarginBounds.Width, cur_y);
            e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x, cur_y, cur_x, cur_y + _printset.RowSpacing);
            e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x + e.MarginBounds.Width - 0.5f, cur_y, cur_x + e.MarginBounds.Width, cur_y + _printset.RowSpacing);
            e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x, cur_y + _printset.RowSpacing - 0.5f, cur_x + e.MarginBounds.Width, cur_y + _printset.RowSpacing);


            for (int r = 0; r < tableHeads.Count; r++)
            {
                float tableHeaderStringlen = 0;
                float jl = 0;
                if (r == 0)
                {
                    tableHeaderStringlen = (e.MarginBounds.Width * (tableHeads[r].Percent / 100) - e.Graphics.MeasureString(tableHeads[r].TableHeaderContext, headerFont).Width) / 2;
                    e.Graphics.DrawString(tableHeads[r].TableHeaderContext, headerFont, Brushes.Black, cur_x + tableHeaderStringlen, cur_y + ((_printset.RowSpacing - headerFont.GetHeight(e.Graphics)) / 2), StringFormat.GenericTypographic);
                }
                else
                {
                    tableHeaderStringlen = (e.MarginBounds.Width * (tableHeads[r].Percent / 100) - e.Graphics.MeasureString(tableHeads[r].TableHeaderContext, headerFont).Width) / 2;
                    for (int s = 0; s < r; s++)
                    {
                        jl += tableHeads[s].Percent / 100;
                    }
                    // The last column's title is left-aligned 10 in instead of centred.
                    if(r==tableHeads.Count-1)
                    {
                        e.Graphics.DrawString(tableHeads[r].TableHeaderContext, headerFont, Brushes.Black, cur_x + e.MarginBounds.Width * jl +10, cur_y + ((_printset.RowSpacing - headerFont.GetHeight(e.Graphics)) / 2), StringFormat.GenericTypographic);
                    }
                    else
                    {
                        e.Graphics.DrawString(tableHeads[r].TableHeaderContext, headerFont, Brushes.Black, cur_x + tableHeaderStringlen + e.MarginBounds.Width * jl, cur_y + ((_printset.RowSpacing - headerFont.GetHeight(e.Graphics)) / 2), StringFormat.GenericTypographic);
                    }
                }
            }

            #endregion

            #region 底部签字信息

            int Buttoncount = 0;

            if (_printset.ButtomHeader.Length % _printset.ButtonsCount == 0)
            {
                Buttoncount = _printset.ButtomHeader.Length / _printset.ButtonsCount;
            }
            else
            {
                Buttoncount = _printset.ButtomHeader.Length / _printset.ButtonsCount + 1;
            }

            float rownumber = 0;

            if (_printset.IsTableButtom)
            {
                // Row fit is measured from the shifted cur_y, so the strip's 30 units reduce the
                // number of rows per page.
                rownumber = (e.MarginBounds.Height - (cur_y + 100 + _printset.BottonMargin + Buttoncount * _printset.RowSpacing)) / _printset.RowSpacing;
            }
            else
            {
                rownumber = (e.MarginBounds.Height - (cur_y + 40 + _printset.BottonMargin + Buttoncount * _printset.RowSpacing)) / _printset.RowSpacing;
            }


            while ((i < rownumber || i == 0) && this.count < _printset.PrintContext.Count)
            {
                if (_printset.PrintContext[this.count] != "")
                {
                    string[] con = this._printset.PrintContext[this.count].Split('|');
                    if (i != 0)
                    {
                        e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x, cur_y + _printset.RowSpacing + i * _printset.RowSpacing, cur_x + e.MarginBounds.Width, cur_y + _printset.RowSpacing + i * _printset.RowSpacing);
                    }

                    float tableHeaderStringlen = 0;
                    for (int cell = 0; cell < con.Length; cell++)
                    {
                        float jl = 0;
                        if (cell == 0)
                        {
                            // Column 0 is left-aligned 10 in.
                            e.Graphics.DrawString(con[cell], contentFont, Brushes.Black, cur_x + 10, cur_y + (((_printset.RowSpacing - contentFont.GetHeight(e.Graphics)) / 2) + i * _printset.RowSpacing + _printset.RowSpacing), StringFormat.GenericTypographic);

                        }
                        else
                        {
                            tableHeaderStringlen = (e.MarginBounds.Width * (tableHeads[cell].Percent / 100) - e.Graphics.MeasureString(con[cell], contentFont).Width) / 2;
                            for (int s = 0; s < cell; s++)
                            {
                                jl += tableHeads[s].Percent / 100;
                            }
                            // The last cell of each line, judged by that line's own cell count, is
                            // left-aligned 10 in from its column edge. Cells between the first and
                            // the last are centred.
                            if (cell==con.Length-1)
                            {
                                e.Graphics.DrawString(con[cell], contentFont, Brushes.Black, cur_x + 10 + e.MarginBounds.Width * jl, cur_y + (((_printset.RowSpacing - contentFont.GetHeight(e.Graphics)) / 2) + i * _printset.RowSpacing + _printset.RowSpacing), StringFormat.GenericTypographic);
                            }
                            else
                            {
                                e.Graphics.DrawString(con[cell], contentFont, Brushes.Black, cur_x + tableHeaderStringlen + e.MarginBounds.Width * jl, cur_y + (((_printset.RowSpacing - contentFont.GetHeight(e.Graphics)) / 2) + i * _printset.RowSpacing + _printset.RowSpacing), StringFormat.GenericTypographic);
                            }
                        }
                    }

                }
                this.count++;
                i++;
            }

            if (!_printset.IsTableButtom && !_printset.PrintRemark)
            {
                e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x, cur_y + _printset.RowSpacing + i * _printset.RowSpacing, cur_x + e.MarginBounds.Width, cur_y + _printset.RowSpacing + i * _printset.RowSpacing);
            }  //首尾行号


            for (int t = 0; t < tableHeads.Count; t++)
            {
                float jl = 0;
                for (int s = 0; s < t; s++)
                {
                    jl += tableHeads[s].Percent / 100;
                }

                e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x + e.MarginBounds.Width * jl, cur_y, cur_x + e.MarginBounds.Width * jl, cur_y + i * _printset.RowSpacing + _printset.RowSpacing);
            }
            e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x + e.MarginBounds.Width, cur_y, cur_x + e.MarginBounds.Width, cur_y + i * _printset.RowSpacing + _printset.RowSpacing);

            if (_printset.IsTableButtom) //判断底部是否有合计
            {
                // The same four-cell, 40-high band as template two, with all texts centred.
                e.Graphics.DrawRectangle(new Pen(Brushes.Black), cur_x, cur_y + _printset.RowSpacing + i * _printset.RowSpacing, e.MarginBounds.Width, 40);
                e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x + e.MarginBounds.Width * (_printset.PrintTableHeader[0].Percent / 100), cur_y + _printset.RowSpacing + i * _printset.RowSpacing, cur_x + e.MarginBounds.Width * (_printset.PrintTableHeader[0].Percent / 100), cur_y + _printset.RowSpacing + i * _printset.RowSpacing + 40);
                float col2End = (tableHeads[2].Percent + tableHeads[1].Percent + tableHeads[0].Percent) / 100;
                e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x + e.MarginBounds.Width * col2End, cur_y + _printset.RowSpacing + i * _printset.RowSpacing, cur_x + e.MarginBounds.Width * col2End, cur_y + _printset.RowSpacing + i * _printset.RowSpacing + 40);
                float col3End = (tableHeads[3].Percent) / 100 + col2End;
                e.Graphics.DrawLine(new Pen(Brushes.Black), cur_x + e.MarginBounds.Width * col3End, cur_y + _printset.RowSpacing + i * _printset.RowSpacing, cur_x + e.MarginBounds.Width * col3End, cur_y + _printset.RowSpacing + i * _printset.RowSpacing + 40);

                float band0X = (e.MarginBounds.Width * (tableHeads[0].Percent / 100) - e.Graphics.MeasureString(_printset.TableButtomHeader[0], contentFont).Width) / 2;
                float band1X = (e.MarginBounds.Width * ((tableHeads[1].Percent + tableHeads[2].Percent) / 100) - e.Graphics.MeasureString(_printset.TableButtomHeader[1], contentFont).Width) / 2 + e.MarginBounds.Width * (tableHeads[0].Percent / 100);
                float band2X = (e.MarginBounds.Width * (tableHeads[3].Percent / 100) - e.Graphics.MeasureString(_printset.TableButtomHeader[2], contentFont).Width) / 2 + e.MarginBounds.Width * col2End;
                float band3X = (e.MarginBounds.Width * (tableHeads[4].Percent / 100) - e.Graphics.MeasureString(_printset.TableButtomHeader[3], contentFont).Width) / 2 + e.MarginBounds.Width * col3End;
                

                e.Graphics.DrawString(_printset.TableButtomHeader[0], contentFont, Brushes.Black, cur_x + band0X, cur_y + _printset.RowSpacing + i * _printset.RowSpacing + (40 - contentFont.GetHeight(e.Graphics)) / 2, StringFormat.GenericTypographic);
                e.Graphics.DrawString(_printset.TableButtomHeader[1], contentFont, Brushes.Black, cur_x + band1X, cur_y + _printset.RowSpacing + i * _printset.RowSpacing + (40 - contentFont.GetHeight(e.Graphics)) / 2, StringFormat.GenericTypographic);
                e.Graphics.DrawString(_printset.TableButtomHeader[2], contentFont, Brushes.Black, cur_x + band2X, cur_y + _printset.RowSpacing + i * _printset.RowSpacing + (40 - contentFont.GetHeight(e.Graphics)) / 2, StringFormat.GenericTypographic);
                e.Graphics.DrawString(_printset.TableButtomHeader[3], contentFont, Brushes.Black, cur_x + band3X, cur_y + _printset.RowSpacing + i * _printset.RowSpacing + (40 - contentFont.GetHeight(e.Graphics)) / 2, StringFormat.GenericTypographic);

                //备注
                if (_printset.PrintRemark)
                {
                    e.Graphics.DrawRectangle(new Pen(Brushes.Black), cur_x, cur_y + _printset.RowSpacing + (i * _printset.RowSpacing + 40), e.MarginBounds.Width, 40);
                    e.Graphics.DrawString(_printset.Remark, contentFont, Brushes.Black, cur_x + 10, cur_y + _printset.RowSpacing + ((i * _printset.RowSpacing + 40) + (40 - contentFont.GetHeight(e.Graphics)) / 2), StringFormat.GenericTypographic);
                }
            }
            else
            {
                if (_printset.PrintRemark)//底部无合计，有备注
                {
                    e.Graphics.DrawRectangle(new Pen(Brushes.Black), cur_x, cur_y + _printset.RowSpacing + i * _printset.RowSpacing, e.MarginBounds.Width, 40);
                    e.Graphics.DrawString(_printset.Remark, contentFont, Brushes.Black, cur_x + 10, cur_y + _printset.RowSpacing + (i * _printset.RowSpacing + (40 - contentFont.GetHeight(e.Graphics)) / 2), StringFormat.GenericTypographic);
                }
            }


            int sl = 0;
            if (_printset.IsTableButtom)//底部有合计
            {
                for (int x = 0; x < Buttoncount; x++)//底部行号
                {
                    for (int y = 0; y < _printset.ButtonsCount && sl < _printset.ButtomHeader.Length; y++)//每行的列号
                    {
                        float jl = 0;
                        for (int s = 0; s < y; s++)
                        {
                            jl += _printset.ButtonsColWidth[s] / 100f;
                        }
                        // contentFont carries over between cells. Signature line 1 always uses bold
                        // 12-point 宋体. On other lines, column 1 is made bold from whatever
                        // contentFont was left by the previous cell, and every other column goes back to
                        // ContentFont. The order of these branches therefore decides each cell's
                        // font.
                        if (x == 1)
                        {
                            contentFont = new Font("宋体", 12, FontStyle.Bold);
                        }
                        else if (y == 1)
                        {
                            contentFont = new Font(contentFont.FontFamily, contentFont.SizeInPoints, FontStyle.Bold);
                        }
                        else
                        {
                            contentFont = _printset.ContentFont;
                        }

                        if (_printset.PrintRemark)
                        {
                            e.Graphics.DrawString(_printset.ButtomHeader[sl], contentFont, Brushes.Black, e.MarginBounds.Width * jl + _printset.LeftMargin, cur_y + i * _printset.RowSpacing + _printset.RowSpacing * (x + 1) + 105, StringFormat.GenericTypographic);
                        }
                        else
                        {
                            e.Graphics.DrawString(_printset.ButtomHeader[sl], contentFont, Brushes.Black, e.MarginBounds.Width * jl + _printset.LeftMargin, cur_y + i * _printset.RowSpacing + _printset.RowSpacing * (x + 1) + 65, StringFormat.GenericTypographic);
                        }
                        sl++;
                    }
                }
            }
            else  //底部无合计
            {
                for (int x = 0; x < Buttoncount; x++)//底部行号
                {
                    for (int y = 0; y < _printset.ButtonsCount && sl < _printset.ButtomHeader.Length; y++)//每行的列号
                    {
                        float jl = 0;
                        for (int s = 0; s < y; s++)
                        {
                            jl += _printset.ButtonsColWidth[s] / 100f;
                        }
                        // The font rule is as above. With ButtonsCount 3, row 0 draws column 1 in
                        // bold and columns 0 and 2 in ContentFont, while every cell of row 1 uses
                        // the bold 12-point 宋体.
                        if (x == 1)
                        {
                            contentFont = new Font("宋体", 12, FontStyle.Bold);
                        }
                        else if (y == 1)
                        {
                            contentFont = new Font(contentFont.FontFamily, contentFont.SizeInPoints, FontStyle.Bold);
                        }
                        else
                        {
                            contentFont = _printset.ContentFont;
                        }
                        if (_printset.PrintRemark)
                        {
                            e.Graphics.DrawString(_printset.ButtomHeader[sl], contentFont, Brushes.Black, e.MarginBounds.Width * jl + _printset.LeftMargin, cur_y + i * _printset.RowSpacing + _printset.RowSpacing * (x + 1) + 45, StringFormat.GenericTypographic);
                        }
                        else
                        {
                            e.Graphics.DrawString(_printset.ButtomHeader[sl], contentFont, Brushes.Black, e.MarginBounds.Width * jl + _printset.LeftMargin, cur_y + i * _printset.RowSpacing + _printset.RowSpacing * (x + 1) + 5, StringFormat.GenericTypographic);
                        }
                        sl++;
                    }
                }
            }

            // The page ends as in the other templates, and the next call redraws the strip and
            // titles before continuing from count.
            if (_printset.PrintContext.Count > this.count)
            {
                e.HasMorePages = true;
            }
            else
            {
                e.HasMorePages = false;
            }
            #endregion

        }
        #endregion
    }

}

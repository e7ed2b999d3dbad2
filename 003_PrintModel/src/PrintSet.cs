/*
 * Holds every setting a ticket printout needs: paper size and margins, fonts, header strings,
 * column definitions, body rows, remarks and amount labels. Margin and paper setters take
 * centimetres and store hundredths of an inch, which SmallTicketPrint passes to PrintDocument page
 * settings with only a truncating cast. Many getters return a default when the backing field is
 * null, empty or zero, so a null or zero set through the setter reads back as that default. Array
 * and font defaults are built anew on each read, so changes made to a returned default are not
 * kept.
 */
using System.Collections.Generic;
using System.Drawing;

namespace PrintModel
{
    public class PrintSet
    {
        /// <summary>
        /// Margins in hundredths of an inch; 0 means unset and reads as 35.
        /// </summary>
        private float _topmargin;
        private float _bottonmargin;
        private float _leftmargin;
        private float _rightmargin;
        /// <summary>
        /// Paper size in whole hundredths of an inch; there is no default, so unset reads as 0.
        /// </summary>
        private float _paperwidth;
        private float _paperheight;
        private int _pageRowCount;
        /// <summary>
        /// Body rows; SmallTicketPrint splits each on '|' into cells and skips empty strings.
        /// </summary>
        private IList<string> _printContext;
        /// <summary>
        /// Header strings, which SmallTicketPrint draws two per row.
        /// </summary>
        private string[] _printheader;
        private IList<TableHeader> _printtableheader;
        private string _notmoney;
        private string _harvestmoney;
        private string[] _buttomheader;
        private Font _companyFont;
        private Font _contentFont;
        private Font _tableHearderFont;


        private string _companyName;


        private bool _isTableButtom;
        private string[] _tablebuttomheader;
        /// <summary>
        /// Zero-based cell index that SmallTicketPrint sums over every row to get the payable
        /// amount.
        /// </summary>
        private int _isCol;
        /// <summary>
        /// Height of one table row; 0 means unset and reads as 25.
        /// </summary>
        private float _rowSpacing;

         private string _printName;
        public string PrintName
        {
            // A null or empty name falls back to the PrinterName of a newly created
            // PrinterSettings, which is looked up again on each read.
            get { return string.IsNullOrEmpty(_printName) ? new System.Drawing.Printing.PrinterSettings().PrinterName : _printName; }
            set { _printName = value; }
        }
        private string _remark;
        /// <summary>
        /// SmallTicketPrint copies this to the Landscape page setting, so true prints landscape.
        /// </summary>
        public bool PrintOrientation { get; set; }

        private string[] _cordCount;
        /// <summary>
        /// Lines drawn under the totals when PrintCord is true; SmallTicketPrint reads their Length
        /// in that case, so this must be set whenever PrintCord is true.
        /// </summary>
        public string[] CordCount
        {
            get { return _cordCount; }
            set { _cordCount = value; }
        }

        private bool _printCord;
        public bool PrintCord
        {
            get { return _printCord; }
            set { _printCord = value; }
        }



        private string[] _title;
        public string[] Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public Image LogoImage { get; set; }
        private int[] _printHeaderColWidth;
        /// <summary>
        /// While unset, each read returns a new array of four 25s, so writing into the returned
        /// array stores nothing.
        /// </summary>
        public int[] PrintHeaderColWidth
        {
            get
            {
                if (_printHeaderColWidth == null)
                {
                    return new int[] { 25, 25, 25, 25 };
                }
                return _printHeaderColWidth;
            }
            set { _printHeaderColWidth = value; }
        }
        private int _printHeaderRowCount;
        /// <summary>
        /// 0 means unset and reads as 4; setting 0 restores that default.
        /// </summary>
        public int PrintHeaderRowCount
        {
            get
            {
                if (_printHeaderRowCount == 0)
                {
                    return 4;
                }
                return _printHeaderRowCount;
            }
            set { _printHeaderRowCount = value; }
        }
        public ModelType ModelTypes { get; set; }
        public bool PrintRemark { get; set; }
        /// <summary>
        /// SmallTicketPrint splits this on '&amp;' into separate lines printed below the totals; an
        /// empty value means no remark block.
        /// </summary>
        public string Remark
        {
            get
            {
                if (string.IsNullOrEmpty(_remark))
                    return "";
                return _remark;
            }
            set { _remark = value; }
        }
        /// <summary>
        /// Follows the same default rule as PrintHeaderColWidth.
        /// </summary>
        public int[] ButtonsColWidth
        {
            get
            {
                if (_buttonsColWidth == null)
                {
                    return new int[] { 25, 25, 25, 25 };
                }
                return _buttonsColWidth;
            }
            set { _buttonsColWidth = value; }
        }
        private int[] _buttonsColWidth;
        private int _buttonsCount;
        public int ButtonsCount
        {
            get
            {
                if (_buttonsCount == 0)
                {
                    return 4;
                }
                return _buttonsCount;
            }
            set { _buttonsCount = value; }
        }
        private string _companyAddress;
        /// <summary>
        /// Null or empty reads as "", and CompanyTel and CompanyFax follow the same rule.
        /// </summary>
        public string CompanyAddress
        {
            get
            {
                if (string.IsNullOrEmpty(_companyAddress))
                    return "";
                return _companyAddress;
            }
            set { _companyAddress = value; }
        }
        private string _companyTel;
        public string CompanyTel
        {
            get
            {
                if (string.IsNullOrEmpty(_companyTel))
                    return "";
                return _companyTel;
            }
            set { _companyTel = value; }
        }
        private string _companyFax;
        public string CompanyFax
        {
            get
            {
                if (string.IsNullOrEmpty(_companyFax))
                    return "";
                return _companyFax;
            }
            set { _companyFax = value; }
        }

        /// <summary>
        /// Only null is replaced, with a one-element array whose element is null; an empty array
        /// set here is returned unchanged, unlike ButtomHeader.
        /// </summary>
        public string[] TableButtomHeader
        {
            get
            {
                if (_tablebuttomheader == null)
                {
                    return new string[1];
                }
                return _tablebuttomheader;
            }
            set { _tablebuttomheader = value; }
        }



        


        


        /// <summary>
        /// Null or empty reads as "0.00", as does Notmoney.
        /// </summary>
        public string Harvestmoney
        {
            get
            {
                if (string.IsNullOrEmpty(_harvestmoney))
                {
                    return "0.00";
                }

                return _harvestmoney;
            }
            set
            {
                _harvestmoney = value;
            }
        }

        /// <summary>
        /// Null or zero-length reads as a one-element array holding null, so Length is never 0.
        /// </summary>
        public string[] ButtomHeader
        {
            get
            {
                if (_buttomheader == null || _buttomheader.Length == 0)
                {
                    return new string[1];
                }

                return _buttomheader;
            }
            set
            {
                _buttomheader = value;
            }
        }

        public bool IsTableButtom
        {
            get
            {
                return _isTableButtom;
            }
            set
            {
                _isTableButtom = value;
            }
        }
        /// <summary>
        /// SmallTicketPrintModel sets 15, and SmallTicketPrint places every table row and total
        /// line in multiples of this value.
        /// </summary>
        public float RowSpacing
        {
            get
            {
                if (_rowSpacing == 0)
                {
                    return 25;
                }

                return _rowSpacing;
            }
            set
            {
                _rowSpacing = value;
            }
        }
        /// <summary>
        /// No default: unset is 0, which selects the first cell.
        /// </summary>
        public int IsCol
        {
            get
            {
                return _isCol;
            }
            set
            {
                _isCol = value;
            }
        }

        public string Notmoney
        {
            get
            {
                if (string.IsNullOrEmpty(_notmoney))
                {
                    return "0.00";
                }

                return _notmoney;
            }
            set
            {
                _notmoney = value;
            }
        }
        /// <summary>
        /// No default; SmallTicketPrint reads Count, so this must be set before printing.
        /// </summary>
        public IList<string> PrintContext
        {
            get
            {
                return _printContext;
            }
            set
            {
                _printContext = value;
            }
        }
        /// <summary>
        /// Null or empty reads as one null element, which SmallTicketPrint lays out as a single
        /// header row.
        /// </summary>
        public string[] PrintHeader
        {
            get
            {
                if (_printheader == null || _printheader.Length == 0)
                {
                    return new string[1];
                }

                return _printheader;
            }
            set
            {
                _printheader = value;
            }
        }
        /// <summary>
        /// No default; SmallTicketPrint indexes this list for every column offset, so it must be
        /// set before printing.
        /// </summary>
        public IList<TableHeader> PrintTableHeader
        {
            get
            {
                return _printtableheader;
            }
            set
            {
                _printtableheader = value;
            }
        }

        /// <summary>
        /// Only null is replaced with ""; an empty name is kept as it is.
        /// </summary>
        public string CompanyName
        {
            get
            {
                if (_companyName == null)
                    return "";
                return _companyName;
            }
            set { _companyName = value; }
        }
        /// <summary>
        /// Defaults to 30 and is read only by the CompanyFont getter while no font is set.
        /// </summary>
        public float _companyFontSize = 30f;
        public float CompanyFontSize
        {
            get { return _companyFontSize; }
            set { _companyFontSize = value; }
        }
        /// <summary>
        /// While unset, each read builds a new bold font of CompanyFontSize pixels, so a later
        /// change to CompanyFontSize shows up in later reads.
        /// </summary>
        public Font CompanyFont
        {
            get
            {
                if (_companyFont == null)
                {
                    return new Font("黑体", CompanyFontSize, FontStyle.Bold, GraphicsUnit.Pixel);
                }
                return _companyFont;
            }
            set { _companyFont = value; }
        }
        /// <summary>
        /// While unset, each read builds a new 18-pixel regular font; TableHearderFont does the
        /// same.
        /// </summary>
        public Font ContentFont
        {
            get
            {
                if (_contentFont == null)
                {
                    return new Font("宋体", 18, FontStyle.Regular, GraphicsUnit.Pixel);
                }
                return _contentFont;
            }
            set { _contentFont = value; }
        }
        public Font TableHearderFont
        {

            get
            {
                if (_tableHearderFont == null)
                {
                    return new Font("黑体", 18, FontStyle.Regular, GraphicsUnit.Pixel);
                }
                return _tableHearderFont;
            }
            set { _tableHearderFont = value; }
        }
        /// <summary>
        /// Setters take centimetres and store hundredths of an inch, for example 1 cm becomes 1 /
        /// 2.54 × 100 ≈ 39.4. Unset or set to 0, a margin is 35 hundredths of an inch.
        /// </summary>
        public float TopMargin
        {
            get
            {
                if (_topmargin == 0)
                {
                    return 35;
                }

                return _topmargin;
            }
            set
            {
                if (value == 0)
                {
                    value = 35 / 100f * 2.54f; // the getter's 35 hundredths of an inch, in centimetres
                }

                _topmargin = value / 2.54f * 100f;
            }
        }
        /// <summary>
        /// Converts like TopMargin: 2 cm stores 2 / 2.54 × 100 ≈ 78.7, and 0 stores about 35.
        /// </summary>
        public float BottonMargin
        {
            get
            {
                if (_bottonmargin == 0)
                {
                    return 35;
                }

                return _bottonmargin;
            }
            set
            {
                if (value == 0)
                {
                    value = 35 / 100f * 2.54f;
                }

                _bottonmargin = value / 2.54f * 100f;
            }
        }
        public float LeftMargin
        {
            get
            {
                if (_leftmargin == 0)
                {
                    return 35;
                }

                return _leftmargin;
            }
            set
            {
                if (value == 0)
                {
                    value = 35 / 100f * 2.54f;
                }

                _leftmargin = value / 2.54f * 100f;
            }
        }
        public float RightMargin
        {
            get
            {
                if (_rightmargin == 0)
                {
                    return 35;
                }

                return _rightmargin;
            }
            set
            {
                if (value == 0)
                {
                    value = 35 / 100f * 2.54f;
                }

                _rightmargin = value / 2.54f * 100f;
            }
        }
        /// <summary>
        /// The setter converts centimetres to hundredths of an inch in double precision and
        /// truncates. For example, 8 cm gives 314.96, which is stored as 314. Unset reads as 0.
        /// </summary>
        public float PaperWidth
        {
            get
            {
                return _paperwidth;
            }
            set
            {
                value = (int)(value / 2.54 * 100); 
                _paperwidth = value;
               
            }
        }
        public float PaperHeight
        {
            get
            {
                return _paperheight;
            }
            set
            {
                // For example, 20 cm gives 787.4, which is stored as 787.
                value = (int)(value / 2.54 * 100);
                _paperheight = value;
            }
        }
        /// <summary>
        /// The getter and the setter both turn 0 into 10, so the value read is never 0; negative
        /// values are kept.
        /// </summary>
        public int PageRowCount
        {
            get
            {
                if (_pageRowCount == 0)
                {
                    return 10;//没有设定则默认10行
                }

                return _pageRowCount;
            }
            set
            {
                if (value == 0)
                {
                    value = 10;
                }
                _pageRowCount = value;
            }
        }
    }
}

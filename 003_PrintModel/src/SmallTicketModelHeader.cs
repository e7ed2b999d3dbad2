/*
 * Carries the values printed at the top of a ticket: company name and its font size, order number,
 * operator name, car card number, member and card money. String getters turn null or empty into
 * "", and an unset font size reads as 12, so SmallTicketPrintModel can join every value into
 * header strings without null checks. DisSmallTicketModelHeader adds a car name and a customer
 * mobile under the same empty-string rule.
 */
namespace PrintModel
{
    public class SmallTicketModelHeader
    {
        private string _companyName;
        private string _oderNumber;
        private string _operates;
        private string _carCardsNumber;
        private string _members;
        private float _money;
        private int _companyFontSize;

        /// <summary>
        /// SmallTicketPrintModel uses this as the company font's pixel size; 0 gives 12.
        /// </summary>
        public int CompanyFontSize
        {
            get
            {
                if (_companyFontSize == 0)
                    return 12;
                else
                    return _companyFontSize;
            }
            set { _companyFontSize = value; }
        }
        public string CompanyName
        {
            get
            {
                if (string.IsNullOrEmpty(_companyName))
                    return "";
                else
                    return _companyName;
            }
            set { _companyName = value; }
        }

        public string OderNumber
        {
            get
            {
                if (string.IsNullOrEmpty(_oderNumber))
                    return "";
                else
                    return _oderNumber;
            }
            set { _oderNumber = value; }
        }

        public string Operates
        {
            get
            {
                if (string.IsNullOrEmpty(_operates))
                    return "";
                else
                    return _operates;
            }
            set { _operates = value; }
        }

        public string CarCardsNumber
        {
            get
            {
                if (string.IsNullOrEmpty(_carCardsNumber))
                    return "";
                else
                    return _carCardsNumber;
            }
            set { _carCardsNumber = value; }
        }

        public string Members
        {
            get
            {
                if (string.IsNullOrEmpty(_members))
                    return "";
                else
                    return _members;
            }
            set { _members = value; }
        }

        /// <summary>
        /// Returns the stored value, so unset reads as 0. SmallTicketPrintModel appends it to a
        /// header string with default float formatting.
        /// </summary>
        public float Money
        {
            get
            {
                if (_money == 0)
                    return 0;
                else
                    return _money;
            }
            set { _money = value; }
        }
    }


    /// <summary>
    /// The second SmallTicketPrintModel constructor takes this type and adds both of its fields to
    /// the header strings.
    /// </summary>
    public class DisSmallTicketModelHeader : SmallTicketModelHeader
    {
        private string _CarName = string.Empty;
        public string CarName
        {
            get
            {
                if (string.IsNullOrEmpty(_CarName))
                    return string.Empty;
                else
                    return _CarName;
            }
            set { _CarName = value; }
        }

        private string _CustomerMobile = string.Empty;
        public string CustomerMobile
        {
            get
            {
                if (string.IsNullOrEmpty(_CustomerMobile))
                    return string.Empty;
                else
                    return _CustomerMobile;
            }
            set { _CustomerMobile = value; }
        }
    }
}

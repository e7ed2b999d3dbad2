/*
 * Describes one table column: its header text and Percent, the share of the margin width that
 * SmallTicketPrint adds to the x offset of every later column.
 */
namespace PrintModel
{
    public class TableHeader
    {
        private float _percent;
        public float Percent
        {
            get
            {
                return _percent;
            }
            set
            {
                _percent = value;
            }
        }


        private string _tableheadercontext;
        public string TableHeaderContext
        {
            get
            {
                return _tableheadercontext;
            }
            set
            {
                _tableheadercontext = value;
            }
        }
    }
}

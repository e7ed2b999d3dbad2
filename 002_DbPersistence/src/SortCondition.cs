/*
 * Names one field to sort by and whether the order is ascending.
 */
namespace DbPersistence
{
    public class SortCondition
    {
        private string _Field;
        public string Field
        {
            get { return _Field; }
            set { _Field = value; }
        }
        private bool _IsASC;
        public bool IsASC
        {
            get { return _IsASC; }
            set { _IsASC = value; }
        }

        /// <summary>
        /// Field is kept as given, with no check for null or empty.
        /// </summary>
        public SortCondition(string field, bool isasc)
        {
            this.Field = field;
            this.IsASC = isasc;
        }
        /// <summary>
        /// Without a direction argument the sort defaults to ascending.
        /// </summary>
        public SortCondition(string field)
        {
            this.Field = field;
            this.IsASC = true;
        }
    }
}

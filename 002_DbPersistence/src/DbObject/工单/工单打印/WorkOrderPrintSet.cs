/*
 * Holds a work-order print setting: a work-order type, a print number and a memo. It has plain
 * get/set properties and no persistence code.
 */
namespace DbPersistence.DbObject.工单.工单打印
{
using 公司管理;
    public class WorkOrderPrintSet
    {
        private EWorkOrderType _PrintType;

        public EWorkOrderType PrintType
        {
            get { return _PrintType; }
            set { _PrintType = value; }
        }
        private int _PrintNumber;

        public int PrintNumber
        {
            get { return _PrintNumber; }
            set { _PrintNumber = value; }
        }

        private string _PrintMemo;

        public string PrintMemo
        {
            get { return _PrintMemo; }
            set { _PrintMemo = value; }
        }

    }
}

/*
 * Describes a query as data: DbCondition pairs a field name with a value and a comparison, and
 * DbConditionCollection, itself a condition, adds the target type, the selected fields, a joint
 * type and lists of further conditions and sort orders. The parameterised constructors chain to
 * the parameterless one, so the default fields and AND joining are set first and then overridden.
 */
using System;
using System.Collections.Generic;

namespace DbPersistence
{
    public class DbCondition
    {
        public string Field { get => _Field; set => _Field = value; }
        public object Value { get => _Value; set => _Value = value; }
        public EDbExpressions Express { get => _Express; set => _Express = value; }
        public DbCondition()
        {
        }

        public DbCondition(string field, object value, EDbExpressions expre)
        {
            this.Field = field;
            this.Value = value;
            this.Express = expre;
        }
        public DbCondition(string field, object value)
        {
            this.Field = field;
            this.Value = value;
            // Without an explicit expression the comparison defaults to 等于.
            this.Express = EDbExpressions.等于;
        }

        private string _Field;
        private object _Value;
        private EDbExpressions _Express;
    }

    public class DbConditionCollection : DbCondition
    {
        public Type ClassType { get => _ClassType; set => _ClassType = value; }
        public string Fields { get => _Fields; set => _Fields = value; }
        /// <summary>
        /// The list has no setter: callers add to the instance created with the object, which
        /// starts empty, and the same holds for SortConditionList.
        /// </summary>
        public List<DbCondition> ConditionList
        {
            get
            {
                return _ConditionList;
            }
        }
        public List<SortCondition> SortConditionList
        {
            get
            {
                return _SortConditionList;
            }
        }
        public EDbConditionJointType JointType { get => _JointType; set => _JointType = value; }
        private List<DbCondition> _ConditionList = new List<DbCondition>();
        private List<SortCondition> _SortConditionList = new List<SortCondition>();

        public DbConditionCollection()
        {
            this.Fields = "*";
            this.JointType = EDbConditionJointType.AND;
        }

        public DbConditionCollection(Type classType, string fields) : this()
        {
            this.ClassType = classType;
            // This runs after this(), so the given fields replace the default "*".
            this.Fields = fields;
        }

        public DbConditionCollection(Type classType) : this()
        {
            this.ClassType = classType;
        }

        private Type _ClassType;
        private string _Fields;
        private EDbConditionJointType _JointType;
    }
}

// Stands in for the marker attributes of the GAS object library (GAS.Object, GAS.Object.TIr),
// which no package registry serves; 002's entity classes only apply them, so only the
// constructors they call are here.
using System;

namespace GAS.Object
{
    /// <summary>Marks a class as stored in the named table.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class GasTableAttribute : Attribute
    {
        public GasTableAttribute(string tableName, bool isView) { }
    }

    /// <summary>Marks whether a property is mapped to a column.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class GasMappingAttribute : Attribute
    {
        public GasMappingAttribute(bool isMapping) { }
    }
}

namespace GAS.Object.TIr
{
    /// <summary>Gives a property its display name.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class IRPropertyAttribute : Attribute
    {
        public IRPropertyAttribute(string caption) { }
    }

    /// <summary>Gives a business-logic method its display name.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class IRBusinessLogicMethodAttribute : Attribute
    {
        public IRBusinessLogicMethodAttribute(string caption) { }
    }
}

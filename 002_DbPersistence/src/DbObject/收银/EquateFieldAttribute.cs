using System;

namespace DbPersistence.DbObject.收银
{
    /// <summary>
    /// Marks whether a property takes part when two records are compared as equal.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class EquateFieldAttribute : Attribute
    {
        public EquateFieldAttribute(bool isEquate) { }
    }
}

// Stands in for db4o (Db4objects.Db4o.Query): query graphs and their constraints.
namespace Db4objects.Db4o.Query
{
    /// <summary>
    /// Query and constraint interfaces, carrying fewer members than db4o's own.
    /// </summary>
    public interface IQuery
    {
        IConstraint Constrain(object constraint);
        IQuery Descend(string fieldName);
        IObjectSet Execute();
        IQuery OrderAscending();
        IQuery OrderDescending();
    }

    public interface IConstraint
    {
        IConstraint Greater();
        IConstraint Smaller();
        IConstraint Equal();
        IConstraint Contains();
        IConstraint StartsWith(bool caseSensitive);
        IConstraint Not();
        IConstraint And(IConstraint with);
        IConstraint Or(IConstraint with);
    }
}

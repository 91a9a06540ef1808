/*
 * Job attribute whose value is comparable and shown under a column header name.
 */
namespace Selratia.Domain.Interfaces.Domain;

public interface IJobAttribute : IAttribute<IComparable>
{
    string ColumnHeaderName { get;  }
}

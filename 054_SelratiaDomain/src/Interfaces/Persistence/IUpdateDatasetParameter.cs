namespace Selratia.Domain.Interfaces.Persistence;

/// <summary>
/// Parameter for the set of queries to be executed during an update
/// data set operation.
/// </summary>
public interface IUpdateDatasetParameter
{
   /// <summary>
   /// The query to execute for 'Insert' changes.
   /// </summary>
   IUpdateDatasetQuery? Insert { get; }
   /// <summary>
   /// The query to execute for 'Update' changes.
   /// </summary>
   IUpdateDatasetQuery? Update { get; }
   /// <summary>
   /// The query to execute for 'Delete' changes.
   /// </summary>
   IUpdateDatasetQuery? Delete { get; }
   /// <summary>
   /// The name of the table these queries apply to.
   /// </summary>
   string TableName { get; }
}

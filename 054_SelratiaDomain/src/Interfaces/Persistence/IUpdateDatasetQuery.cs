namespace Selratia.Domain.Interfaces.Persistence;

/// <summary>
/// Query to use for an update operation.
/// </summary>
public interface IUpdateDatasetQuery
{
   /// <summary>
   /// The name of the stored procedure to call.
   /// </summary>
   string StoredProcedureName { get; }
   /// <summary>
   /// The source columns to use as parameters to the stored procedure in
   /// the same order as the parameters of the stored procedure.
   /// </summary>
   string[] SourceColumns { get; }
}

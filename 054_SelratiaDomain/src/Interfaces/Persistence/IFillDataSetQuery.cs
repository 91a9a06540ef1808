namespace Selratia.Domain.Interfaces.Persistence;

/// <summary>
/// Query for a fill operation.
/// </summary>
public interface IFillDataSetQuery
{
   /// <summary>
   /// The table names to use for the data adapter in the same order as
   /// the fields from the query.
   /// </summary>
   string[] TableNames { get; }

   /// <summary>
   /// The stored procedure query to be executed in the fill operation.
   /// </summary>
   IQuery StoredProcedureQuery { get; }
}

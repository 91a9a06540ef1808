namespace Selratia.Domain.Interfaces.Persistence;

/// <summary>
/// Query object used at the ADO.Net (Concrete, Provider-specific) level, representing database commands to clients.
/// </summary>
public interface IQuery
{
   /// <summary>
   /// Name of the stored procedure being called.
   /// </summary>
   string StoredProcedureName { get; }

   /// <summary>
   /// Multiply the time out default 30 seconds by this value.
   /// </summary>
   int? TimeoutMultiplier { get; }

   /// <summary>
   /// Parameters referenced by this stored procedure.
   /// </summary>
   IQueryParameter[] Parameters { get; }
}

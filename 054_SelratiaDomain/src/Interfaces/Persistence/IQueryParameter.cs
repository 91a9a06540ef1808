namespace Selratia.Domain.Interfaces.Persistence;

/// <summary>
/// Parameter to directly be used by a stored procedure call.
/// </summary>
public interface IQueryParameter
{
   /// <summary>
   /// Name of the Parameter this value belongs to.
   /// </summary>
   string Name { get; }

   /// <summary>
   /// Value for this parameter.
   /// </summary>
   object? Value { get; }
}

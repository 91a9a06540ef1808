namespace Selratia.Domain.Interfaces.Persistence;

/// <summary>
/// Provides demo database for colibri.
/// </summary>
public interface IDemoDatabaseProvider
{
   /// <summary>
   /// Stream of demo database.
   /// </summary>
   Stream DemoData { get; }
}

namespace Selratia.Domain.Interfaces.Persistence;

/// <summary>
/// Provides functionality for optimistic locking.
/// </summary>
public interface ITimeStamp
{
   /// <summary>
   /// Timestamp attribute which is column in a Microsoft SQL Server database table. 
   /// This column is automatically changed on update in the database.
   /// </summary>
   byte[]? TimeStamp { get; set; }
}

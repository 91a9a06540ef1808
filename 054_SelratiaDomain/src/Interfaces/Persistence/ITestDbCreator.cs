namespace Selratia.Domain.Interfaces.Persistence;

/// <summary>
/// Service that creates a test database if required.
/// </summary>
public interface ITestDbCreator
{
   /// <summary>
   /// Creates the test database if required.
   /// </summary>
   Task CreateTestDatabaseIfRequiredAsync( CancellationToken cancellationToken );
}

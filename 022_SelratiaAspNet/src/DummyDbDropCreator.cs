/*
 * Provides an IDbDropCreator that touches no database: the existence and compatibility checks
 * report false, and create, delete, restore and seed return without doing any work.
 */
using System.IO;
using System.Threading.Tasks;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Tuples;

namespace Selratia.AspNet {
  public class DummyDbDropCreator : IDbDropCreator {

    /// <summary>
    /// Exists stays false even after Create, so code that creates and then checks existence sees
    /// the database as missing.
    /// </summary>
    public bool Exists() { return false; }
    public bool Exists(IReadonlyColibriDbConnection colibriDbConnection) { return false; }
    public void Delete() { }
    public void Delete(IReadonlyColibriDbConnection colibriDbConnection) { }
    /// <summary>
    /// Reports incompatibility with the model for any connection, including null.
    /// </summary>
    public bool IsCompatibleWithModel() { return false; }
    public bool IsCompatibleWithModel(IReadonlyColibriDbConnection colibriDbConnection) { return false; }

    public void Create(bool forceOverwrite = false, bool fillInitialData = false, DbProviderType dbProviderType = null, DboSchemaVersionInfo dboSchemaVersionInfo = null) { }
    public void Create(bool forceOverwrite, bool fillInitialData, DbProviderType dbProviderType, IReadonlyColibriDbConnection colibriDbConnectio, DboSchemaVersionInfo dboSchemaVersionInfon) { }
    /// <summary>
    /// Returns an already completed task, so awaiting it finishes at once and raises nothing.
    /// </summary>
    public Task CreateAsync(bool forceOverwrite, bool fillInitialData, DbProviderType dbProviderType, IReadonlyColibriDbConnection colibriDbConnection, DboSchemaVersionInfo dboSchemaVersionInfo)  {
      return Task.CompletedTask;
    }

    /// <summary>
    /// The stream is neither read nor disposed; the caller keeps ownership of it.
    /// </summary>
    public void Restore(Stream dataToRestore, DbProviderType dbProviderType = null) { }
    public void Seed(bool fillInitialData, DboSchemaVersionInfo dboSchemaVersionInfo) { }
    public void Seed(bool fillInitialData, IReadonlyColibriDbConnection colibriDbConnection, DboSchemaVersionInfo dboSchemaVersionInfo) { }

  }
}

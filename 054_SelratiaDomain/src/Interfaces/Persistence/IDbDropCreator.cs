using Selratia.Domain.Constants;
using Selratia.Domain.Tuples;

namespace Selratia.Domain.Interfaces.Persistence;

/// <summary>
/// Drops, Creates and seeds a database in the specified Server. 
/// </summary>
public interface IDbDropCreator
{
   /// <summary>
   /// Global save method to mark a existing database. May be changed if base logic needs to be modified. 
   /// This ensures, that the Database for a scenario exists. If not the Database will be created empty.
   /// </summary>
   /// <returns>True if exists.</returns>
   bool Exists();

   /// <summary>
   /// Global save method to mark an existing database. May be changed if base logic needs to be modified. 
   /// This ensures, that the Database for a scenario exists. If not the Database will be created empty.
   /// </summary>
   /// <returns>True if the database exists.</returns>
   bool Exists( IReadonlyColibriDbConnection colibriDbConnection );

   /// <summary>
   /// Global save method to Delete a database. May be changed if base logic needs to be modified. 
   /// This ensures, that the Database for a scenario will be deleted if not in use.
   /// </summary>
   void Delete();

   /// <summary>
   /// Global save method to Delete a database. May be changed if base logic needs to be modified. 
   /// This ensures, that the Database for a scenario will be deleted if not in use.
   /// </summary>
   void Delete( IReadonlyColibriDbConnection colibriDbConnection );

   /// <summary>
   /// Indicates whether the underling model is identical to the schema version of this instance
   /// </summary>
   bool IsCompatibleWithModel();
   
   /// <summary>
   /// Indicates whether the underling model is identical to the schema version of this instance
   /// </summary>
   bool IsCompatibleWithModel( IReadonlyColibriDbConnection colibriDbConnection );

   /// <summary>
   /// Global save method to create a database. May be changed if base logic needs to be modified.
   /// This ensures, that the new Database for a scenario will be created and fill with initial data for that 
   /// specific scenario.
   /// </summary>
   /// <param name="forceOverwrite">Overwrite existing filestore database.</param>
   /// <param name="fillInitialData">True if initial data should be created.</param>
   /// <param name="dbProviderType">The supported provider type.</param>
   void Create( bool forceOverwrite = false,
                bool fillInitialData = false,
                DbProviderType? dbProviderType = null,
                DboSchemaVersionInfo? dboSchemaVersionInfoFromBackup = default );

   /// <summary>
   /// Global save method to create a database. May be changed if base logic needs to be modified.
   /// This ensures, that the new Database for a scenario will be created and fill with initial data for that 
   /// specific scenario.
   /// </summary>
   /// <param name="forceOverwrite">Overwrite existing filestore database.</param>
   /// <param name="fillInitialData">True if initial data should be created.</param>
   /// <param name="dbProviderType">The supported provider type.</param>
   /// <param name="colibriDbConnection">Colibri DB Connection.</param>
   void Create( bool forceOverwrite,
                bool fillInitialData,
                DbProviderType? dbProviderType,
                IReadonlyColibriDbConnection? colibriDbConnection,
                DboSchemaVersionInfo? dboSchemaVersionInfoFromBackup );

   /// <summary>
   /// Global save method to create a database. May be changed if base logic needs to be modified.
   /// This ensures, that the new Database for a scenario will be created and fill with initial data for that 
   /// specific scenario.
   /// </summary>
   /// <param name="forceOverwrite">Overwrite existing filestore database.</param>
   /// <param name="fillInitialData">True if initial data should be created.</param>
   /// <param name="dbProviderType">The supported provider type.</param>
   /// <param name="colibriDbConnection">Colibri DB Connection.</param>
   Task CreateAsync( bool forceOverwrite,
                     bool fillInitialData,
                     DbProviderType? dbProviderType,
                     IReadonlyColibriDbConnection? colibriDbConnection,
                     DboSchemaVersionInfo? dboSchemaVersionInfoFromBackup );

   /// <summary>
   /// Global save method to restores a database. May be changed if base logic needs to be modified.
   /// This ensures, that the restored Database for a scenario will overwrite the existing one.
   /// </summary>
   /// <param name="dataToRestore">Stream of the backup.</param>
   /// <param name="dbProviderType">The supported provider type.</param>
   void Restore( Stream dataToRestore, DbProviderType? dbProviderType = null );

   /// <summary>
   /// Seeds with behaviors if the already created database.
   /// </summary>
   /// <param name="fillInitialData">If true, then the initial data is filled..</param>
   void Seed( bool fillInitialData, DboSchemaVersionInfo? dboSchemaVersionInfoFromBackup );

   
   /// <summary>
   /// Seeds with behaviors if the already created database.
   /// </summary>
   /// <param name="fillInitialData">If true, then the initial data is filled..</param>
   /// <param name="colibriDbConnection">Database Connection wich will be used.</param>
   void Seed( bool fillInitialData, IReadonlyColibriDbConnection colibriDbConnection, DboSchemaVersionInfo? dboSchemaVersionInfoFromBackup );
}

namespace Selratia.Database;

/// <summary>
/// What ctrlDatabaseCreatorStarter runs for: a new database (ctrlDatabaseCreator) or the upgrade of
/// an existing one (UpgradeDatabase). Only the closing message differs.
/// </summary>
public enum DatabaseCreatorStarterMode
{
    Creation,
    Update
}

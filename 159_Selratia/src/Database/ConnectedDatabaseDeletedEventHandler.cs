namespace Selratia.Database;

/// <summary>
/// Raised by ctrlDatabaseAdministration after it deleted the database the program is connected to.
/// </summary>
public delegate void ConnectedDatabaseDeletedEventHandler();

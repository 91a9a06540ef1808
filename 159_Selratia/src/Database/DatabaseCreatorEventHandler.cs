using System;

namespace Selratia.Database;

/// <summary>
/// Start, end and cancel notifications of ctrlDatabaseCreatorStarter, ctrlDatabaseCreator and
/// CreateDatabaseForm. The raisers pass no data (often null sender and null args).
/// </summary>
public delegate void DatabaseCreatorEventHandler(object? sender, EventArgs e);

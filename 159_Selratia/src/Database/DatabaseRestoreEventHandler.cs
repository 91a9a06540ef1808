using System;

namespace Selratia.Database;

/// <summary>
/// End notifications of ctrlDatabaseRestore. The control raises them with null sender and null args.
/// </summary>
public delegate void DatabaseRestoreEventHandler(object? sender, EventArgs e);

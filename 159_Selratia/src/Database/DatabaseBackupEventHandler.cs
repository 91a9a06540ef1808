using System;

namespace Selratia.Database;

/// <summary>
/// Start and end notifications of ctrlDatabaseBackup. The control raises them with null sender and
/// null args.
/// </summary>
public delegate void DatabaseBackupEventHandler(object? sender, EventArgs e);

/*
 * Backs up a SQL Server database to a bacpac file, or restores one from it, based on command-line
 * options. The options are read first and checked; if any is missing or wrong, the tool prints
 * usage or an error and exits with code 1. It then switches to invariant culture and prints the
 * target server and database. Next it opens the file and hands it, with a new connection, to
 * BackupWorker.
 */
using System.Data.Common;
using System.Globalization;
using Selratia.Framework.SqlServer;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Configuration;

var configurationBuilder = new ConfigurationBuilder()
    .AddCommandLine(args);

IConfigurationRoot configuration = configurationBuilder.Build();

// AddCommandLine maps arguments such as "--connection value" to these keys, and a missing key
// reads as null.
string? connectionString = configuration["connection"];
string? file = configuration["file"];
string? mode = configuration["mode"];

if (connectionString is null || file is null || mode is null)
{
    Console.Error.WriteLine("Usage: restore-bacpac --connection <connection-string> --file <bacpac-file> --mode <Backup|Restore> [--timeout <seconds>]");
    Console.Error.WriteLine();
    Console.Error.WriteLine("  --connection    SQL Server connection string");
    Console.Error.WriteLine("  --file          Path to the .bacpac file (destination for Backup, source for Restore)");
    Console.Error.WriteLine("  --mode          Operation mode: 'Backup' or 'Restore'");

    Environment.Exit(1);
    return;
}

// The mode matches regardless of case, so "backup" and "RESTORE" are both accepted.
bool isBackup = string.Equals(mode, "Backup", StringComparison.OrdinalIgnoreCase);
bool isRestore = string.Equals(mode, "Restore", StringComparison.OrdinalIgnoreCase);

if (!isBackup && !isRestore)
{
    Console.Error.WriteLine($"Unknown mode '{mode}'. --mode must be 'Backup' or 'Restore'.");
    Environment.Exit(1);
    return;
}

// Only a restore needs the file to exist already, because a backup creates the file.
if (isRestore && !File.Exists(file))
{
    Console.Error.WriteLine($"File not found: {file}");
    Environment.Exit(1);
    return;
}

Console.WriteLine("Starting ...");

CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

SqlConnectionStringBuilder creds = new(connectionString);
// Only the user ID is printed, never the password.
var authenticationInfo = creds.IntegratedSecurity ? "Integrated Security=True" : $"User Id={creds.UserID}";
Console.WriteLine($"{mode}: Server={creds.DataSource}; Database={creds.InitialCatalog}; {authenticationInfo} ...");
Console.WriteLine($"File: '{file}'");

try
{
    // FileMode.Create overwrites any existing backup file, while a restore opens the file
    // read-only and lets other readers share it.
    using (FileStream fileStream = isBackup
        ? new(file, FileMode.Create)
        : new(file, FileMode.Open, FileAccess.Read, FileShare.Read))
    {
        // With CancellationToken.None, the backup or restore runs until it finishes or throws.
        CancellationToken cancellationToken = CancellationToken.None;

        using SqlConnection connection = new(connectionString);

        if (isBackup)
        {
            BackupWorker.ExecuteBackup(connection, fileStream, cancellationToken);
        }
        else
        {
            BackupWorker.ExecuteRestore(connection, fileStream, cancellationToken);
        }
    }

    Console.WriteLine("Done.");
}
catch (Exception ex)
{
    // Any failure, including one from BackupWorker, prints the full exception and exits with code
    // 1.
    Console.Error.WriteLine(ex.ToString());
    Environment.Exit(1);
}

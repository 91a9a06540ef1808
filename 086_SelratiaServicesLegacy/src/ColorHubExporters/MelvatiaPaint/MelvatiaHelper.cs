using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Threading.Tasks;
using System.Threading;
using Selratia.Domain.Interfaces.Services.ColorHubExporters;
using Selratia.Framework.Time;

namespace Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint;

/// <summary>
/// All database commands issued through this class share one semaphore, so commands from any caller
/// run strictly one at a time across the process.
/// </summary>
public static class MelvatiaHelper
{
    /// <summary>
    /// A count of 1 makes the semaphore a mutual-exclusion lock; raising it would let commands on
    /// the same connection overlap.
    /// </summary>
    private const int SemaphoreSlimCount = 1;

    private static readonly SemaphoreSlim DbAccessSemaphore = new(SemaphoreSlimCount, SemaphoreSlimCount);
    
    /// <summary>
    /// Null or empty input yields an empty string, never null. A value longer than size is cut to
    /// its first size characters, e.g. "ABCDEFG" with size 4 gives "ABCD"; shorter values come back
    /// unchanged.
    /// </summary>
    public static string TrimValueToSize(string value, int size)
    {
        if (string.IsNullOrEmpty(value))
            return "";

        return value.Length <= size 
            ? value 
            : value.Remove(size);
    }
    
    /// <summary>
    /// Execute a NonQuery command asynchronously. The command is retried up to <paramref name="maxRepetitions"/> times.
    /// </summary>
    /// <param name="connection">The DI database connection that the command will be executed on.</param>
    /// <param name="writeMode">Modus for writing files. If set to <c>WriteMode.DryRun</c> this method returns immediately</param>
    /// <param name="commandText">The text of the sql command to be executed.</param>
    /// <param name="cT">Cancellation token to cancel looping commands during runtime.</param>
    /// <inheritdoc cref="DbCommand"/>
    public static async Task ExecuteNonQueryCommandAsync(DbConnection connection, WriteMode writeMode, string commandText, CancellationToken cT, int maxRepetitions = 100)
    {
        // In DiffOnly mode nothing is written and the semaphore is never taken.
        if (writeMode == WriteMode.DryRun)
            return;

        // Tracks whether the semaphore was actually acquired, so the finally block releases only
        // what this call took; a cancelled wait must not release.
        var waitSuccess = false;

        try
        {
            waitSuccess = await DbAccessSemaphore.WaitAsync(Timeout.Infinite, cT).ConfigureAwait(false);

            // The command is created inside the lock and reused for every retry.
            using var command = connection.CreateCommand();
            command.Connection = connection;
            command.CommandText = commandText;

            // Each failed attempt waits 100 ms, so the default of 100 repetitions keeps the lock
            // for about 10 seconds of waiting plus execution time. When every attempt fails, or
            // cancellation ends the retries after a failure, the last database error is rethrown.
            for (var i = 0; i < maxRepetitions; i++)
                try
                {
                    // Only DbException is retried; any other exception leaves the loop at once and
                    // propagates after the finally block releases the semaphore.
                    await command.ExecuteNonQueryAsync(cT).ConfigureAwait(false);
                    return;
                }
                catch (DbException ex)
                {
                    var errorMessage = ex.Message;
                    var stacktrace = ex.StackTrace;
                    Console.WriteLine($"Error message: '{errorMessage}', \nCommandText: '{commandText}', \nStacktrace: '{stacktrace}'");
                    if (i == maxRepetitions - 1)
                        throw;
                    // The wait uses the token, so cancellation during the pause may end the call
                    // with a cancellation exception instead of reaching the check below.
                    await SleepService.WaitAsync(TimeSpan.FromMilliseconds(100), cT).ConfigureAwait(false);
                    if (cT.IsCancellationRequested)
                        throw;
                }
        }
        finally
        {
            if (waitSuccess)
                DbAccessSemaphore.Release();
        }
    }

    /// <summary>
    /// Execute a command reader asynchronously. The command is retried up to <paramref name="maxRepetitions"/> times.
    /// </summary>
    /// <param name="connection">The DI database connection that the command will be executed on.</param>
    /// <param name="commandText">
    /// The command text of the sql command to be executed.<br/>
    /// The query should not be malformed, e.g. the following is not allowed: "SELECT * FROM mydb WHERE indexMat = '-unimortal';"<br/>
    /// PostgreSql does not except single @ characters in the command text.
    /// </param>
    /// <param name="cT">Cancellation token to cancel looping commands during runtime.</param>
    /// <returns>Table that holds the result of the executed command</returns>
    /// <inheritdoc cref="DbCommand"/>
    public static async Task<ICollection<object[]>> ExecuteCommandReaderAsync(DbConnection connection, string commandText, CancellationToken cT, int maxRepetitions = 100)
    {
        // Unlike the non-query method, the command is created before the lock is taken and is not
        // disposed here.
        var command = connection.CreateCommand();
        command.Connection = connection;
        command.CommandText = commandText;

        // Only rows from the attempt that completes are kept in this list. An empty list is
        // returned when the query yields no rows; when every attempt fails the last error is rethrown.
        ICollection<object[]> data = new List<object[]>();

        var waitSuccess = false;

        try
        {
            waitSuccess = await DbAccessSemaphore.WaitAsync(Timeout.Infinite, cT).ConfigureAwait(false);

            for (var i = 0; i < maxRepetitions; i++)
                try
                {
                    // Every query, whatever it is, goes through the shared lock, so a read never
                    // overlaps a write made through this class.
                    using (var dataReader = await command.ExecuteReaderAsync(cT).ConfigureAwait(false))
                    {
                        // A null reader counts as a used-up attempt and triggers a retry without
                        // any delay.
                        if (dataReader == null)
                            continue;

                        data.Clear();
                        // ReSharper disable once PossiblyMistakenUseOfParamsMethod
                        while (await dataReader.ReadAsync(cT).ConfigureAwait(false))
                        {
                            // Each row holds one object per column in reader order; database nulls
                            // arrive as DBNull.Value, not null.
                            var row = new Object[dataReader.FieldCount];
                            dataReader.GetValues(row);
                            data.Add(row);
                        }
                    }

                    // Stops retrying after one full successful read.
                    break;
                }
                catch (DbException)
                {
                    // This blocks the thread for 100 ms while the semaphore is held, and
                    // cancellation is only seen after the sleep ends.
                    if (i == maxRepetitions - 1)
                        throw;
                    Thread.Sleep(100);
                    if (cT.IsCancellationRequested)
                        throw;
                }
        }
        finally
        {
            if (waitSuccess)
                DbAccessSemaphore.Release();
        }

        return data;
    }
}

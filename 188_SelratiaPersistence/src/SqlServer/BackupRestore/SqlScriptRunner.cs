/*
 * Executes SQL against SQL Server through Microsoft.Data.SqlClient, either as a batch of non-query
 * commands or as a single scalar query. Overloads taking an IReadonlyColibriDbConnection open
 * their own connection from the normal or privileged connection string and dispose it when done.
 * Overloads taking a SqlConnection run on a connection the caller has already opened, with an
 * optional transaction. Every command is built by CreateSqlCommand, which sets the timeout and
 * turns FormattableString arguments into @p parameters. Failures are logged and rethrown
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Framework.Interfaces;
using Microsoft.Data.SqlClient;

namespace Selratia.Persistence.SqlServer.BackupRestore
{
    public class SqlScriptRunner : ISqlScriptRunner
    {
        private SqlTimeoutProvider sqlTimeoutProvider;
        private IColibriLogger logger;

        public SqlScriptRunner(
            SqlTimeoutProvider sqlTimeoutProvider,
            IColibriLogger logger)
        {
            this.sqlTimeoutProvider = sqlTimeoutProvider;
            this.logger = logger;
        }

        public async Task ExecuteScriptsAsync(
            IReadonlyColibriDbConnection dbConnection,
            bool priviledged,
            IReadOnlyCollection<string> commands,
            int? timeOutFactor,
            IProgress<Domain.ProgressInformation> progress,
            CancellationToken ct = default)
        {
            // The connection lives only for this batch; no transaction is passed, so each command
            // commits on its own.
            using (var connection = new SqlConnection(priviledged ? dbConnection.ConnectionStringPrivileged : dbConnection.ConnectionString))
            {
                await connection.OpenAsync(ct).ConfigureAwait(false);
                await ExecuteScriptsAsync(
                    connection,
                    commands,
                    null,
                    timeOutFactor,
                    progress,
                    ct).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Yields null when the scalar is null, DBNull or any boxed type other than int; a bigint
        /// result, for instance, also comes back null.
        /// </summary>
        public async Task<int?> ExecuteScriptWithIntResultAsync(
            IReadonlyColibriDbConnection dbConnection,
            bool privileged,
            FormattableString command,
            int? timeOutFactor,
            CancellationToken ct = default)
        {
            try
            {
                using (var connection = new SqlConnection(privileged ? dbConnection.ConnectionStringPrivileged : dbConnection.ConnectionString))
                {
                    await connection.OpenAsync(ct).ConfigureAwait(false);
                    // The arguments of the FormattableString are sent as parameters and not
                    // formatted into the SQL text.
                    var result = await CreateSqlCommand(
                        connection: connection,
                        trans: null,
                        timeOutFactor: timeOutFactor,
                        cmd: command).ExecuteScalarAsync(ct);
                    logger.DebugFormat("Result '{0}' of script '{1}'", result, command);
                    return result as int?;
                }
            }
            catch (Exception e)
            {
                logger.ErrorFormat("Error executing '{0}', '{1}'", command, e);
                throw;
            }
        }

        public async Task<TResult?> ExecuteScriptWithResultAsValueAsync<TResult>(
            IReadonlyColibriDbConnection dbConnection,
            bool privileged,
            FormattableString command,
            int? timeOutFactor,
            CancellationToken ct = default)
            where TResult : struct
        {
            // The as-cast does not convert: DBNull, null or a different boxed type all give null,
            // so a long result read as int is null.
            return await ExecuteScriptWithResultInternalAsync(dbConnection, privileged, command, timeOutFactor, ct).ConfigureAwait(false) as TResult?;
        }

        public async Task<TResult> ExecuteScriptWithResultAsTypeAsync<TResult>(
            IReadonlyColibriDbConnection dbConnection,
            bool privileged,
            FormattableString command,
            int? timeOutFactor,
            CancellationToken ct = default)
            where TResult : class
        {
            // Same as-cast for reference types: a result of any other type gives null rather than
            // an exception.
            return await ExecuteScriptWithResultInternalAsync(dbConnection, privileged, command, timeOutFactor, ct).ConfigureAwait(false) as TResult;
        }

        /// <summary>
        /// Shared by the two generic methods. It returns the raw ExecuteScalarAsync value, which is
        /// DBNull.Value for a SQL NULL in the first cell and null when no row comes back.
        /// </summary>
        private async Task<object> ExecuteScriptWithResultInternalAsync(
            IReadonlyColibriDbConnection dbConnection,
            bool privileged,
            FormattableString command,
            int? timeOutFactor,
            CancellationToken ct = default)
        {
            try
            {
                using (var connection = new SqlConnection(privileged ? dbConnection.ConnectionStringPrivileged : dbConnection.ConnectionString))
                {
                    await connection.OpenAsync(ct).ConfigureAwait(false);
                    var result = await CreateSqlCommand(
                        connection: connection,
                        trans: null,
                        timeOutFactor: timeOutFactor,
                        cmd: command).ExecuteScalarAsync(ct).ConfigureAwait(false);
                    logger.DebugFormat("Result '{0}' of script '{1}'", result, command);
                    return result;
                }
            }
            catch (Exception e)
            {
                logger.ErrorFormat("Error executing '{0}', '{1}'", command, e);
                throw;
            }
        }

        public async Task ExecuteScriptsAsync(
            SqlConnection con,
            IReadOnlyCollection<string> arrComm,
            SqlTransaction trans,
            int? timeOutFactor,
            IProgress<Domain.ProgressInformation> progress,
            CancellationToken ct = default)
        {
            // An empty collection reports no progress and runs nothing.
            var progressCounter = 0;
            var progressTotal = arrComm.Count;
            foreach (var cmd in arrComm)
            {
                // Reported before each command runs, as the share of commands started. With 4
                // commands the reports are 25, 50, 75 and 100, so 100 arrives before the last
                // command finishes. With 3 commands they are 33, 67 and 100.
                var progressInPercent = Convert.ToInt32((++progressCounter * 1d / progressTotal) * 100);
                progress?.Report(new Domain.ProgressInformation(progressInPercent));
                try
                {
                    await CreateSqlCommand(
                            connection: con,
                            trans: trans,
                            timeOutFactor: timeOutFactor,
                            cmd: cmd)
                        .ExecuteNonQueryAsync(ct);
                }
                catch (Exception e)
                {
                    // Only the failing command's text is logged; commands that already ran stay
                    // applied unless the caller rolls back its transaction.
                    logger.Error($"FillInitData failed on line {cmd}", e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Synchronous counterpart with no progress or cancellation; runs the commands in
        /// enumeration order and stops at the first failure.
        /// </summary>
        public void ExecuteScripts(
            SqlConnection con,
            IEnumerable<string> arrComm,
            SqlTransaction trans,
            int? timeOutFactor)
        {
            foreach (var cmd in arrComm)
            {
                try
                {
                    CreateSqlCommand(con, trans, timeOutFactor, cmd).
                        ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    logger.Error($"FillInitData failed on line {cmd}", e);
                    throw;
                }
            }
        }

        /// <summary>
        /// The timeout in seconds is the factor times the configured base. With no factor the
        /// factor is DefaultTimeout (60), so a configured SqlTimeout of 60 gives 3600 seconds,
        /// while a factor of 2 gives 120.
        /// </summary>
        private SqlCommand CreateSqlCommand(SqlConnection connection, SqlTransaction trans, int? timeOutFactor, string cmd) =>
            new SqlCommand(cmd, connection, trans)
            {
                CommandTimeout = timeOutFactor.GetValueOrDefault(SqlTimeoutProvider.DefaultTimeout) *
                                 sqlTimeoutProvider.SqlTimeout
            };

        private SqlCommand CreateSqlCommand(SqlConnection connection, SqlTransaction trans, int? timeOutFactor, FormattableString cmd)
        {
            // Each placeholder {i} in the format is replaced by the name @pi. For example, $"...
            // WHERE Id = {id}" becomes "... WHERE Id = @p0", with @p0 bound to id.
            var names = new object[cmd.ArgumentCount];
            var parameters = new SqlParameter[cmd.ArgumentCount];
            for (var i = 0; i < cmd.ArgumentCount; i++)
            {
                names[i] = "@p" + i;
                // A null argument is sent as DBNull.Value, because a SqlParameter whose value is
                // null counts as not supplied.
                parameters[i] = new SqlParameter("@p" + i, cmd.GetArgument(i) ?? DBNull.Value);
            }

            var sqlCommand = CreateSqlCommand(connection, trans, timeOutFactor, string.Format(cmd.Format, names));
            sqlCommand.Parameters.AddRange(parameters);
            return sqlCommand;
        }
    }
}

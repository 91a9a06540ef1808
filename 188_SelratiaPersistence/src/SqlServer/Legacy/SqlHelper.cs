/*
 * Runs SQL Server commands through ADO.NET. It executes stored procedures or text and returns
 * affected-row counts, scalars or rows as object arrays, fills DataSets with timeout and pooling
 * retries, and writes a DataSet table back through a SqlDataAdapter. Public entry points usually
 * take a connection string, create a short-lived SqlConnection and hand it to a private overload.
 * That overload calls PrepareCommand, which opens the connection only if it is closed and reports
 * through mustCloseConnection whether the caller must close it again. Timeouts come from
 * GetTimeoutValue, which scales a default by the query's multiplier. Two static counters number
 * the timing log lines, and the static ConnectionString is the fallback when a non-pooled
 * connection is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Framework.Architecture;
using Microsoft.Data.SqlClient;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Framework.Interfaces;

namespace Selratia.Persistence.SqlServer.Legacy
{
    /// <summary>
    /// The SqlHelper object contains static methods to perform the various types of database access.
    /// Also provides a nice collection of utility functions in the form of static methods.
    /// </summary>
    public static class SqlHelper
    {
        /// <summary>
        /// Seconds. The string-and-stored-procedure FillDataset overload passes this constant
        /// directly, so assigning DefaultTimeout does not change its timeout.
        /// </summary>
        private const int Timeout = 60; // operation timeout
        public static int DefaultTimeout = Timeout;
        /// <summary>
        /// Incremented with a plain ++ once per entry into the core FillDataset engine (recursive
        /// retries included) and once per UpdateDataset call that reaches the adapter. The values
        /// only label the debug timing lines.
        /// </summary>
        private static int readCallCounter;
        private static int writeCallCounter;

        /// <summary>
        /// Backing field of ConnectionString. Within this class it is read only in the fallback
        /// branch of GetConnectionPoolingDisabled.
        /// </summary>
        private static string connectionString;

        /// <summary>
        /// Lazily resolves the logger from Selratia's ServiceLocator.
        /// If ServiceLocator isn't configured (e.g. in tests), returns null
        /// and logging is skipped — the application keeps working.
        /// </summary>
        private static IColibriLogger Log =>
            ServiceLocator.ObjectFactory?.CreateLogger(typeof(SqlHelper));

        /// <summary>
        /// Creates a new <see cref="SqlConnection"/> for the given connection string.
        /// </summary>
        /// <param name="aConnectionString">A valid connection string for a <see cref="SqlConnection"/></param>
        /// <returns>a new, unopened connection</returns>
        public static SqlConnection GetConnection(string aConnectionString)
        {
            // The connection is returned unopened. Opening and disposing it is left to the caller.
            Check.ArgumentStringIsNotNullOrEmpty(aConnectionString, "aConnectionString", nameof(GetConnection));
            return new SqlConnection(aConnectionString);
        }

        #region Overrides for Entity Framework

        /// <summary>
        /// Execute multiple non-query commands on a specific command transaction.
        /// </summary>
        /// <param name="aConnectionString">A valid connection string for a <see cref="SqlConnection"/></param>
        /// <param name="queries">A list with queries to execute</param>
        /// <param name="defaultTimeout">default timeout in seconds</param>
        public static void ExecuteNonQueries(string aConnectionString, IList<IQuery> queries, int defaultTimeout)
        {
            // Both arguments are checked before any connection exists, so invalid input never
            // opens one.
            Check.ArgumentStringIsNotNullOrEmpty(aConnectionString, "aConnectionString", nameof(ExecuteNonQueries));
            Check.ArgumentListIsNotNullOrEmpty(queries, "queries", nameof(ExecuteNonQueries));

            // One connection serves every query in the list. No SqlTransaction is attached, and if
            // a query throws, the remaining ones are not run and the using block disposes the
            // connection.
            using (SqlConnection connection = new SqlConnection(aConnectionString))
            {
                Check.ArgumentNullCheck(connection, "connection", "ExecuteNonQueries");
                // The connection was just created and is therefore closed, so this opens it and
                // returns true.
                bool mustCloseConnection = OpenConnectionIfNeeded(connection);

                foreach (IQuery query in queries)
                {
                    // The null check runs per item, so queries earlier in the list have already
                    // executed when a later null entry is rejected.
                    Check.ArgumentNullCheck(query, "query", "ExecuteNonQueries");
                    Check.ArgumentStringIsNotNullOrEmpty(query.StoredProcedureName, "Parameters",
                        "ExecuteNonQueries");

                    using (SqlCommand cmd = new SqlCommand())
                    {
                        PrepareCommand(cmd, connection, null,
                            CommandType.StoredProcedure, query.StoredProcedureName, query.Parameters,
                            GetTimeoutValue(query, defaultTimeout), out _);

                        cmd.ExecuteNonQuery();
                        // Detaches the SqlParameter objects from the command before the next query
                        // builds its own set.
                        cmd.Parameters.Clear();
                    }
                }

                // Closes the connection explicitly after the last query. The surrounding using
                // would also dispose it if any query had thrown.
                if (mustCloseConnection)
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Execute a Non-Query command against the database for an overridden stored procedure.
        /// </summary>
        /// <param name="aConnectionString">A valid connection string for a SqlConnection</param>
        /// <param name="query">the <see cref="IQuery"/> to execute</param>
        /// <param name="defaultTimeout">default timeout in seconds</param>
        /// <returns>affected rows</returns>
        public static int ExecuteNonQuery(string aConnectionString, IQuery query, int defaultTimeout)
        {
            Check.ArgumentNullCheck(query, "query", nameof(ExecuteNonQuery));
            // The procedure name becomes the command text, so it is checked here rather than
            // failing later in PrepareCommand with a less specific argument name.
            Check.ArgumentStringIsNotNullOrEmpty(query.StoredProcedureName, "Parameters", "ExecuteNonQuery");

            // Example of the timeout: defaultTimeout 30 with TimeoutMultiplier 4 gives a command
            // timeout of 120 seconds. With no multiplier it stays at 30.
            return ExecuteNonQuery(aConnectionString, CommandType.StoredProcedure, query.StoredProcedureName,
                GetTimeoutValue(query, defaultTimeout), query.Parameters);
        }

        /// <summary>
        /// Execute a Non-Query command. Creates and opens a connection, then closes it after use.
        /// </summary>
        /// <param name="aConnectionString">A valid connection string for a <see cref="SqlConnection"/></param>
        /// <param name="commandType">the <see cref="CommandType"/> (stored procedure, text, etc.)</param>
        /// <param name="commandText">
        /// Stored procedure name or T-SQL text (e.g., "Select * from Products where ProductID = @ProductID")
        /// </param>
        /// <param name="timeout">timeout in seconds</param>
        /// <param name="commandParameters">Array of <see cref="IQueryParameter"/> used to execute the command text</param>
        /// <returns>An int representing the number of rows affected.</returns>
        public static int ExecuteNonQuery(string aConnectionString, CommandType commandType,
            string commandText, int timeout, params IQueryParameter[] commandParameters)
        {
            Check.ArgumentStringIsNotNullOrEmpty(aConnectionString, "aConnectionString", nameof(ExecuteNonQuery));

            // The new connection starts closed, so the private overload opens it and also closes
            // it. The using disposes it even if execution throws.
            using (SqlConnection connection = new SqlConnection(aConnectionString))
            {
                return ExecuteNonQuery(connection, commandType, commandText, timeout, commandParameters);
            }
        }

        /// <summary>
        /// Execute a Non-Query command using an existing connection.
        /// </summary>
        private static int ExecuteNonQuery(SqlConnection connection, CommandType commandType,
            string commandText, int timeout, params IQueryParameter[] commandParameters)
        {
            // Accepts a connection in any state. PrepareCommand opens it only if needed.
            Check.ArgumentNullCheck(connection, "connection", "ExecuteNonQuery");

            using (SqlCommand cmd = new SqlCommand())
            {
                PrepareCommand(cmd, connection, null, commandType, commandText, commandParameters, timeout, out var mustCloseConnection);

                // The count is what SQL Server reports. A procedure running with SET NOCOUNT ON
                // yields -1.
                int val = cmd.ExecuteNonQuery();

                cmd.Parameters.Clear();

                // A connection the caller had already opened is left open; only one opened by
                // PrepareCommand is closed.
                if (mustCloseConnection)
                {
                    connection.Close();
                }

                return val;
            }
        }

        /// <summary>
        /// Execute a reader command as a stored procedure, return the first row of the result.
        /// </summary>
        public static object[] ExecuteReaderOneRow(string aConnectionString, IQuery query, int defaultTimeout)
        {
            Check.ArgumentNullCheck(query, "query", nameof(ExecuteReaderOneRow));
            Check.ArgumentStringIsNotNullOrEmpty(query.StoredProcedureName, "Parameters",
                "ExecuteReaderOneRow");

            // Same shape as ExecuteNonQuery: the stored procedure name is the command text and the
            // timeout is scaled by the query's multiplier.
            return ExecuteReaderOneRow(aConnectionString, query.StoredProcedureName, CommandType.StoredProcedure,
                GetTimeoutValue(query, defaultTimeout), CommandBehavior.Default, query.Parameters);
        }

        /// <summary>
        /// Execute a reader command on the database, return the first row of the result.
        /// The DataReader is closed after method execution.
        /// </summary>
        public static object[] ExecuteReaderOneRow(string aConnectionString, string commandText,
            CommandType commandType, int timeout, CommandBehavior commandBehaviour, params IQueryParameter[] parameterValues)
        {
            object[] firstRow;
            using (SqlConnection connection = new SqlConnection(aConnectionString))
            {
                // Unlike the ExecuteNonQuery path, this opens the connection and configures the
                // command inline instead of using PrepareCommand.
                connection.Open();

                using (SqlCommand command = new SqlCommand(commandText, connection))
                {
                    command.CommandType = commandType;
                    command.CommandTimeout = timeout;

                    // A null or empty parameter array skips AttachParameters, so a parameterless
                    // procedure gets no parameters at all.
                    if (parameterValues != null && parameterValues.Length != 0)
                    {
                        AttachParameters(command, parameterValues);
                    }

                    var reader = command.ExecuteReader(commandBehaviour);

                    // The array is sized from the column count before any row is read. When no row
                    // comes back the caller gets an array of nulls of that length, not null; for
                    // example 3 columns and 0 rows gives [null, null, null].
                    firstRow = new object[reader.FieldCount];

                    if (reader.Read())
                    {
                        for (int i = 0; i < firstRow.Length; i++)
                        {
                            // DBNull is mapped to null, so callers only need null checks.
                            firstRow[i] = reader[i] == DBNull.Value ? null : reader[i];
                        }
                    }

                    // Only the first row is read. Any further rows or result sets are left unread
                    // when the connection is closed here.
                    connection.Close();
                }
            }

            return firstRow;
        }

        /// <summary>
        /// Execute a reader command on "Select" query, return a object array for every row in the result.
        /// The DataReader is closed after method execution.
        /// </summary>
        public static object[][] ExecuteReader(string aConnectionString, IQuery query, int defaultTimeout)
        {
            Check.ArgumentNullCheck(query, "query", nameof(ExecuteReader));
            Check.ArgumentStringIsNotNullOrEmpty(query.StoredProcedureName, "Parameters",
                "ExecuteReader");

            // Delegates with CommandBehavior.Default, the procedure name as command text and the
            // scaled timeout.
            return ExecuteReader(aConnectionString, query.StoredProcedureName, CommandType.StoredProcedure, GetTimeoutValue(query, defaultTimeout), CommandBehavior.Default, query.Parameters);
        }

        /// <summary>
        /// Execute a reader command on the database.
        /// The DataReader is closed after method execution.
        /// </summary>
        public static object[][] ExecuteReader(string aConnectionString, string commandText,
            CommandType commandType, int timeout, CommandBehavior commandBehaviour, params IQueryParameter[] parameterValues)
        {
            using (SqlConnection connection = new SqlConnection(aConnectionString))
            {
                connection.Open();

                using (SqlCommand command = new SqlCommand(commandText, connection))
                {
                    command.CommandType = commandType;
                    command.CommandTimeout = timeout;

                    // Same rule as ExecuteReaderOneRow: parameters are attached only when at least
                    // one is supplied.
                    if (parameterValues != null && parameterValues.Length != 0)
                    {
                        AttachParameters(command, parameterValues);
                    }

                    var reader = command.ExecuteReader(commandBehaviour);

                    // Rows are collected in a list and returned as an array. An empty result set
                    // yields an empty outer array, not null.
                    var result = new List<object[]>();
                    while (reader.Read())
                    {
                        // A fresh array per row, so each returned row is independent. Values are
                        // copied with DBNull mapped to null as in ExecuteReaderOneRow.
                        var row = new object[reader.FieldCount];

                        for (int i = 0; i < row.Length; i++)
                        {
                            row[i] = reader[i] == DBNull.Value ? null : reader[i];
                        }

                        result.Add(row);
                    }

                    connection.Close();

                    // The return happens inside both using blocks, so the command and connection
                    // are disposed after the array has been built.
                    return result.ToArray();
                }
            }
        }

        /// <summary>
        /// Execute an open SqlCommand, get the first column of the first row of the resultset.
        /// </summary>
        private static object ExecuteScalar(string aConnectionString, string commandText,
            CommandType commandType, int timeout, params IQueryParameter[] commandParameters)
        {
            Check.ArgumentStringIsNotNullOrEmpty(aConnectionString, "aConnectionString", nameof(ExecuteScalar));

            using (SqlConnection connection = new SqlConnection(aConnectionString))
            {
                // The new connection is closed, so the private overload opens it through
                // PrepareCommand and closes it again.
                return ExecuteScalar(connection, commandType, commandText, timeout, commandParameters);
            }
        }

        /// <summary>
        /// Execute an open SqlCommand, get the first column of the first row of the resultset.
        /// </summary>
        private static object ExecuteScalar(SqlConnection connection, CommandType commandType, string commandText,
            int timeout, params IQueryParameter[] commandParameters)
        {
            Check.ArgumentNullCheck(connection, "connection", "ExecuteScalar");

            using (SqlCommand cmd = new SqlCommand())
            {
                // PrepareCommand opens the connection if needed and attaches the parameters,
                // turning null input values into DBNull.
                PrepareCommand(cmd, connection, null, commandType, commandText, commandParameters, timeout, out var mustCloseConnection);

                // SqlCommand.ExecuteScalar returns null when the result set has no rows, and
                // DBNull.Value when the first cell holds SQL NULL.
                var val = cmd.ExecuteScalar();

                cmd.Parameters.Clear();

                if (mustCloseConnection)
                {
                    connection.Close();
                }

                return val;
            }
        }

        /// <summary>
        /// Checks the Selratia User against a password.
        /// </summary>
        public static bool CheckSelratiaUser(string aConnectionString, string userId, string password, int defaultTimeoutInSeconds)
        {
            // Both values must be non-blank before the database is queried.
            Check.ArgumentStringIsNotNullOrWhiteSpace(userId, "userId", nameof(CheckSelratiaUser));
            Check.ArgumentStringIsNotNullOrWhiteSpace(password, "password", nameof(CheckSelratiaUser));

            var dbPassword = GetDbPassword(aConnectionString, userId, defaultTimeoutInSeconds);
            // The result is true only when the supplied password is non-empty and equals the
            // stored value under string.Equals (ordinal, case-sensitive). An unknown user makes
            // dbPassword null, so the comparison is false.
            return !string.IsNullOrEmpty(password) && password.Equals(dbPassword);
        }

        private static string GetDbPassword(string aConnectionString, string userId, int defaultTimeoutInSeconds)
        {
            // Returns an empty string without touching the database for a null or empty user id.
            if (string.IsNullOrEmpty(userId))
            {
                return String.Empty;
            }

            // The user id is passed as the @userID parameter rather than concatenated into the SQL
            // text.
            var obj = ExecuteScalar(aConnectionString, "SELECT Password FROM SelratiaUser WHERE Name=@userID", CommandType.Text,
                defaultTimeoutInSeconds, new QueryParameter("@userID", userId));

            // The cast yields null when no row matched the name.
            return (string)obj;
        }

        #endregion Overrides for Entity Framework

        #region Private Fill Methods

        /// <summary>
        /// Fill dataset with owner input data.
        /// </summary>
        public static void FillDataset(string aConnectionString, IFillDataSetParameters parameters,
            int defaultTimeout)
        {
            Check.ArgumentStringIsNotNullOrEmpty(aConnectionString, "aConnectionString", nameof(FillDataset));
            Check.ArgumentNullCheck(parameters, "parameters", nameof(FillDataset));
            // Rejects a missing or empty query list before a connection is created.
            Check.ArgumentListIsNotNullOrEmpty(parameters.Queries, "Queries", nameof(FillDataset));

            // One connection object serves all queries. The core engine opens it and closes it
            // again for each query, because it is closed on every entry.
            using (SqlConnection connection = new SqlConnection(aConnectionString))
            {
                lock (connection)
                {
                    foreach (var query in parameters.Queries)
                    {
                        // Every query writes into the same target DataSet, each with its own
                        // table-name mapping. Later queries can therefore add rows to tables
                        // filled by earlier ones.
                        FillDataset(connection, parameters.Target, query.TableNames, defaultTimeout, query.StoredProcedureQuery);
                    }
                }
            }
        }

        /// <summary>
        /// This method fills the dataset with a stored procedure.
        /// </summary>
        public static void FillDataset(string aConnectionString, string storedProcedureName,
            DataSet dsToFill, string[] tableNames, params IQueryParameter[] parameterValues)
        {
            Check.ArgumentStringIsNotNullOrEmpty(aConnectionString, "aConnectionString", nameof(FillDataset));

            using (SqlConnection connection = new SqlConnection(aConnectionString))
            {
                // Passes the constant Timeout of 60 seconds, since this overload has no timeout
                // argument.
                FillDataset(connection, storedProcedureName, dsToFill, tableNames, Timeout, parameterValues);
            }
        }

        /// <summary>
        /// Fill a DataSet, based on an query.
        /// </summary>
        private static void FillDataset(SqlConnection connection, DataSet dsToFill,
            string[] tableNames, int defaultTimeout, IQuery query)
        {
            Check.ArgumentNullCheck(query, "query", nameof(FillDataset));

            // usePooling is true, so the core engine may make one further attempt on a non-pooled
            // connection if the fill fails.
            FillDataset(connection, null, CommandType.StoredProcedure, query.StoredProcedureName, dsToFill, tableNames, GetTimeoutValue(query, defaultTimeout), true, query.Parameters);
        }

        /// <summary>
        /// This method fills the dataset with a stored procedure.
        /// </summary>
        private static void FillDataset(SqlConnection connection, string storedProcedureName,
            DataSet dsToFill, string[] tableNames, int timeout, params IQueryParameter[] parameterValues)
        {
            // A stored procedure with no transaction. usePooling is true, as in the IQuery
            // overload.
            FillDataset(connection, null, CommandType.StoredProcedure, storedProcedureName, dsToFill, tableNames, timeout, true, parameterValues);
        }

        /// <summary>
        /// Core Fill engine.
        /// </summary>
        private static void FillDataset(SqlConnection connection, SqlTransaction transaction, CommandType commandType,
            string commandText, DataSet dataSet, string[] tableNames, int timeout, bool usePooling, params IQueryParameter[] commandParameters)
        {
            Check.ArgumentNullCheck(connection, "connection", "FillDataset");
            Check.ArgumentStringIsNotNullOrEmpty(commandText, "commandText", "FillDataset");
            Check.ArgumentNullCheck(dataSet, "dataSet", "FillDataset");

            // Incremented on every entry, including the recursive non-pooled retry, so a retried
            // fill logs its own number.
            readCallCounter++;

            object o;

            // Disable constraints / read-only flags on all tables
            foreach (object t in dataSet.Tables)
            {
                // BeginLoadData suspends notifications, index maintenance and constraints on every
                // table while rows load. EndLoadData further down turns them back on.
                o = t;
                ((DataTable)o).BeginLoadData();
            }

            // 2 objects are created: DataAdapter & SqlCommand.
            Stopwatch sw = new Stopwatch();
            // The timing covers command preparation, the fill and any retries, including a
            // recursive non-pooled attempt.
            sw.Start();
            using (SqlCommand command = new SqlCommand())
            {
                // Opens the connection if it is closed. The resulting flag decides the final Close
                // at the end of the method.
                PrepareCommand(command, connection, transaction, commandType, commandText, commandParameters, timeout, out var mustCloseConnection);
                using (SqlDataAdapter da = new SqlDataAdapter(command))
                {
                    da.UpdateBatchSize = 0;

                    // SqlDataAdapter names successive result sets Table, Table1, Table2 and so on.
                    // This loop maps them in order to the caller's names; for example {"Orders",
                    // "Lines"} maps Table to Orders and Table1 to Lines. Without names the results
                    // land in tables called Table, Table1 and so on.
                    if (tableNames != null && tableNames.Length != 0)
                    {
                        string tableName = "Table";
                        for (int index = 0; index < tableNames.Length; index++)
                        {
                            // A null or empty name throws before Fill runs, so nothing is loaded
                            // for this command.
                            if (string.IsNullOrEmpty(tableNames[index]))
                            {
                                throw new ArgumentException(
                                    "The tableNames parameter must contain a list of tables, a value was provided as null or empty string.",
                                    "tableNames");
                            }
                            da.TableMappings.Add(tableName, tableNames[index]);
                            // Computes the source name for the next index after the current
                            // mapping is added: index 0 maps "Table", then the name becomes
                            // "Table1" for index 1.
                            tableName = "Table" + (index + 1).ToString();
                        }
                    }

                    try
                    {
                        da.Fill(dataSet);
                    }
                    catch (SqlException ex)
                    {
                        // SqlException number -2 is the client-side command timeout. The same
                        // adapter and command get one more attempt after a 20 ms pause.
                        if (ex.Number == -2) // a timeout occured.
                        {
                            // try once more.
                            try
                            {
                                Log?.Info("SQL Timeout occured on " + commandText + " ==> Retrying!");
                                System.Threading.Thread.Sleep(20);
                                da.Fill(dataSet);
                            }
                            // second try didn't work either.
                            catch (SqlException ex2)
                            {
                                // The second attempt failed too. The command's parameters are
                                // cleared because the recursive call builds its own command and
                                // parameters from commandParameters.
                                Log?.Info("SQL Exception (" + ex2.Message + ") occured on " + commandText + " ==> Retrying without connection pooling!");
                                command.Parameters.Clear();

                                // The recursive call passes usePooling false, so at most one
                                // non-pooled attempt is made. Inside that attempt a failure
                                // reaches the throw branch instead of recursing again. Example
                                // trace: timeout, retry timeout, non-pooled call, timeout, retry
                                // fails, exception rethrown to the caller.
                                if (usePooling)
                                {
                                    // GetConnectionPoolingDisabled closes the current connection
                                    // and returns a newly opened one. The nested call fills the
                                    // same DataSet with the same mappings and runs its own
                                    // EndLoadData loop. Afterwards this call continues normally,
                                    // and Close on the already closed original connection has no
                                    // effect.
                                    FillDataset(
                                        GetConnectionPoolingDisabled(connection), null, commandType,
                                        commandText, dataSet, tableNames, timeout, false, commandParameters);
                                }
                                else
                                {
                                    throw;
                                }
                            }
                        }
                        else
                        {
                            // Any SqlException other than a timeout skips the same-connection
                            // retry and goes straight to a single non-pooled attempt, unless this
                            // call already is that attempt.
                            if (usePooling)
                            {
                                Log?.Info("SQL Exception occured on " + commandText + " ==> Retrying without connection pooling!");
                                command.Parameters.Clear();
                                FillDataset(
                                    GetConnectionPoolingDisabled(connection), null, commandType,
                                    commandText, dataSet, tableNames, timeout, false, commandParameters);
                            }
                            else
                            {
                                throw;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Exceptions rethrown from the SqlException handler above do not reach
                        // this clause; it only handles non-SQL failures of the first Fill. Row and
                        // column errors are logged before the exception is rethrown.
                        if (dataSet.HasErrors)
                        {
                            Log?.Error(GetErrors(dataSet));
                        }
                        throw;
                    }

                    command.Parameters.Clear();
                }
                sw.Stop();

                // Logs the call number, the command text and the elapsed milliseconds.
                Log?.DebugFormat("Time ({0}) for {1}: {2} ms", readCallCounter, commandText, sw.ElapsedMilliseconds);


                // Turns constraints and indexing back on table by table. A failure, such as a
                // constraint violation found at this point, is logged and swallowed, so the method
                // still returns normally and the row errors stay on the table.
                foreach (DataTable table in dataSet.Tables)
                {
                    try
                    {
                        table.EndLoadData();
                    }
                    catch (Exception ex)
                    {
                        Log?.Error(ex);
                        if (table.HasErrors)
                        {
                            var sb = new StringBuilder();
                            GetErrors(sb, table);
                            Log?.Error(sb);
                        }
                    }
                }

                // Closes only a connection this call opened. A connection the caller supplied open
                // stays open.
                if (mustCloseConnection)
                {
                    connection.Close();
                }
            }
        }

        #endregion Private Fill Methods

        #region Private Update Methods

        /// <summary>
        /// Updates the Dataset to the database.
        /// </summary>
        public static void UpdateDataset(SqlCommand insertCommand, SqlCommand updateCommand, SqlCommand deleteCommand,
            DataSet dataSet, string tableName)
        {
            // These early exits run before the argument checks, so null commands or a blank table
            // name are not rejected when there is nothing to save.
            if (!dataSet.HasChanges())
            {
                return;
            }

            // A table with no rows returns even if other tables in the DataSet have changes.
            // Deleted rows still count in Rows, so a table holding only deletions proceeds.
            if (dataSet.Tables[tableName].Rows.Count == 0)
            {
                return;
            }

            bool rowsChanged = false;
            // The scan stops at the first Added, Modified or Deleted row. Only a table whose rows
            // are all Unchanged skips the update.
            foreach (DataRow row in dataSet.Tables[tableName].Rows)
            {
                if (row.RowState != DataRowState.Unchanged)
                {
                    rowsChanged = true;
                    break;
                }
            }

            if (!rowsChanged)
            {
                return;
            }

            Check.ArgumentNullCheck(insertCommand, "insertCommand", "UpdateDataset");
            Check.ArgumentNullCheck(updateCommand, "updateCommand", "UpdateDataset");
            Check.ArgumentNullCheck(deleteCommand, "deleteCommand", "UpdateDataset");
            Check.ArgumentStringIsNotNullOrEmpty(tableName, "tableName", "UpdateDataset");

            writeCallCounter++;
            Stopwatch sw = new Stopwatch();
            sw.Start();

            // Locks on the insert command's connection object, serialising concurrent calls
            // through this helper that share that same connection instance.
            lock (insertCommand.Connection)
            {
                using (SqlDataAdapter da = new SqlDataAdapter())
                {
                    // A batch size of 0 lets the adapter send the largest batches it can. Batching
                    // requires UpdatedRowSource None or OutputParameters, and None also means no
                    // values are written back into the rows.
                    da.UpdateBatchSize = 0;
                    updateCommand.UpdatedRowSource = UpdateRowSource.None;
                    insertCommand.UpdatedRowSource = UpdateRowSource.None;
                    deleteCommand.UpdatedRowSource = UpdateRowSource.None;

                    // The connections are not opened here. DataAdapter.Update opens a closed
                    // connection itself and closes it again afterwards.
                    da.UpdateCommand = updateCommand;
                    da.InsertCommand = insertCommand;
                    da.DeleteCommand = deleteCommand;

                    try
                    {
                        da.Update(dataSet, tableName);
                    }
                    catch (SqlException ex)
                    {
                        // Error 1205 means this session was chosen as the deadlock victim. One
                        // retry follows after 20 ms, and a second failure propagates without
                        // further logging.
                        if (ex.Number == 1205) // a deadlock occured.
                        {
                            Log?.Warn("SQL Deadlock occured on " + tableName + " ==> Retrying!");
                            System.Threading.Thread.Sleep(20);
                            da.Update(dataSet, tableName);
                        }
                        else
                        {
                            // Any other SQL error logs the per-column row errors, if there are
                            // any, and is rethrown.
                            if (dataSet.HasErrors)
                            {
                                Log?.Error(GetErrors(dataSet));
                            }
                            throw;
                        }
                    }
                }
            }

            sw.Stop();

            // The timing line lists all three command texts, since any mix of them may have run.
            Log?.DebugFormat("Time ({0}) for {1} - {2} - {3} : {4} ms", writeCallCounter,
                insertCommand.CommandText, updateCommand.CommandText, deleteCommand.CommandText, sw.ElapsedMilliseconds);
        }

        /// <summary>
        /// Returns an empty string when the DataSet reports no errors. Otherwise it concatenates
        /// the report of every table that has errors.
        /// </summary>
        private static string GetErrors(DataSet dataSet)
        {
            var sb = new StringBuilder();
            if (!dataSet.HasErrors)
            {
                return sb.ToString();
            }
            foreach (DataTable table in dataSet.Tables)
            {
                if (table.HasErrors)
                {
                    GetErrors(sb, table);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Appends a "Table: name" line, then one "Column: x Error: y" line per column in error on
        /// each row that has errors.
        /// </summary>
        private static void GetErrors(StringBuilder sb, DataTable dataTable)
        {
            sb.Append("Table: ").Append(dataTable.TableName).Append(Environment.NewLine);

            foreach (DataRow dataRow in dataTable.Rows)
            {
                if (dataRow.HasErrors)
                {
                    foreach (DataColumn column in dataRow.GetColumnsInError())
                    {
                        sb.Append("Column: ").Append(column.ColumnName).Append(" Error: ")
                            .Append(dataRow.GetColumnError(column)).Append(Environment.NewLine);
                    }
                }
            }
        }

        #endregion Private Update Methods

        #region Utility methods & Static methods

        /// <summary>
        /// Create a <see cref="SqlCommand"/> for a given storedProcedure, using the parameters found by DeriveParameters.
        /// </summary>
        public static SqlCommand CreateStoredProcedureCommand(SqlConnection connection, SqlTransaction transaction,
            string storedProcedureName, int timeout, params string[] sourceColumns)
        {
            // Requires a transaction, then builds the command through the overload below and
            // attaches the transaction. It does not check that the transaction belongs to the same
            // connection.
            Check.ArgumentNullCheck(transaction, "transaction", "CreateStoredProcedureCommand");

            SqlCommand command = CreateStoredProcedureCommand(connection, storedProcedureName, timeout, sourceColumns);

            command.Transaction = transaction;

            return command;
        }

        /// <summary>
        /// Create a <see cref="SqlCommand"/> for a given storedProcedure, using the parameters found by DeriveParameters.
        /// </summary>
        public static SqlCommand CreateStoredProcedureCommand(SqlConnection connection, string storedProcedureName,
            int timeout, params string[] sourceColumns)
        {
            Check.ArgumentNullCheck(connection, "connection", "CreateStoredProcedureCommand");
            Check.ArgumentStringIsNotNullOrEmpty(storedProcedureName, "storedProcedureName",
                "CreateStoredProcedureCommand");

            SqlCommand command = new SqlCommand(storedProcedureName, connection);
            command.CommandType = CommandType.StoredProcedure;
            command.CommandTimeout = timeout;

            // Parameters are loaded only when source columns are given. Otherwise the command
            // carries no parameters at all.
            if (sourceColumns != null && sourceColumns.Length != 0)
            {
                SqlParameter[] parameters = SqlHelperParameterCache.GetSpParameterSet(connection, storedProcedureName);

                // Columns map to parameters by position: the i-th source column goes to the i-th
                // parameter. With 3 parameters and 2 columns the third parameter gets no
                // SourceColumn; with 2 columns and 1 parameter the extra column is ignored.
                for (int index = 0; index < sourceColumns.Length && index < parameters.Length; index++)
                {
                    parameters[index].SourceColumn = sourceColumns[index];
                }

                // Every parameter is attached, mapped or not, and null input values become DBNull.
                AttachParameters(command, parameters);
            }

            return command;
        }


        /// <summary>
        /// Sets up the ConnectionPooling to false.
        /// </summary>
        public static SqlConnection GetConnectionPoolingDisabled(SqlConnection connection)
        {
            // Appends ";Pooling=False" to the connection's string, closes the passed connection
            // and opens the new one. The caller must use the returned connection, because its own
            // reference still points to the closed one.
            try
            {
                string con = connection.ConnectionString;
                connection.Close();
                connection = new SqlConnection(con + ";Pooling=False");
                connection.Open();
                return connection;
            }
            catch (Exception)
            {
                // If anything above throws, the static ConnectionString is used with the same
                // suffix. An exception here propagates to the caller.
                string con = ConnectionString;
                connection.Close();
                connection = new SqlConnection(con + ";Pooling=False");
                connection.Open();
                return connection;
            }
        }

        /// <summary>
        /// The connection string to use.
        /// </summary>
        public static string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value; }
        }

        /// <summary>
        /// Get the timeout value on a query.
        /// </summary>
        public static int GetTimeoutValue(IQuery query, int defaultTimeout)
        {
            // With no multiplier the default is returned unchanged.
            if (!query.TimeoutMultiplier.HasValue)
            {
                return defaultTimeout;
            }
            else
            {
                // The multiplier must lie between 1 and 1000 inclusive, otherwise
                // ArgumentOutOfRangeException is thrown. For example default 60 with multiplier 3
                // gives 180, while multiplier 0 throws.
                if (query.TimeoutMultiplier < 1 || query.TimeoutMultiplier > 1000)
                {
                    throw new ArgumentOutOfRangeException(nameof(query.TimeoutMultiplier));
                }

                return defaultTimeout * query.TimeoutMultiplier.Value;
            }
        }

        #region Private Attach Parameters & PrepareCommand

        private static void AttachParameters(SqlCommand command, IEnumerable<IQueryParameter> commandParameters)
        {
            // Each IQueryParameter becomes a SqlParameter whose type is inferred from the value
            // and whose direction is Input. The sequence is lazy and is enumerated once by the
            // overload below.
            var parameters = commandParameters.Select(c => new SqlParameter(c.Name, c.Value));
            AttachParameters(command, parameters);
        }

        /// <summary>
        /// Attach the parameters to the command.
        /// </summary>
        private static void AttachParameters(SqlCommand command, IEnumerable<SqlParameter> commandParameters)
        {
            Check.ArgumentNullCheck(command, "command", "AttachParameters");

            // A null sequence attaches nothing.
            if (commandParameters == null)
            {
                return;
            }

            foreach (SqlParameter p in commandParameters)
            {
                if (p != null)
                {
                    // ADO.NET does not send a parameter whose Value is null, so null input values
                    // are replaced with DBNull.Value to send SQL NULL. Output and ReturnValue
                    // parameters are left untouched.
                    if ((p.Direction == ParameterDirection.InputOutput || p.Direction == ParameterDirection.Input) &&
                        p.Value == null)
                    {
                        p.Value = DBNull.Value;
                    }

                    command.Parameters.Add(p);
                }
            }
        }

        /// <summary>
        /// Prepare the <see cref="SqlCommand"/>, and open the <see cref="SqlConnection"/>.
        /// </summary>
        private static void PrepareCommand(SqlCommand command, SqlConnection connection,
            SqlTransaction transaction, CommandType commandType, string commandText,
            IEnumerable<IQueryParameter> commandParameters, int timeout, out bool mustCloseConnection)
        {
            Check.ArgumentNullCheck(command, "command", "PrepareCommand");
            Check.ArgumentStringIsNotNullOrEmpty(commandText, "commandText", "PrepareCommand");

            // Must run before the command is bound, and the returned flag tells the caller whether
            // this call opened the connection and so must close it.
            mustCloseConnection = OpenConnectionIfNeeded(connection);

            command.Connection = connection;
            command.CommandText = commandText;
            command.CommandTimeout = timeout;

            // No transaction is attached when none is passed, so the command runs without one.
            if (transaction != null)
            {
                // if the passed transaction has already been rolled back or concluded, the transaction's connection property will be null, so prevent executing a command in it.
                if (transaction.Connection == null)
                {
                    throw new ArgumentException(
                        "The transaction was rolled back or committed, please provide an open transaction.",
                        "transaction");
                }

                command.Transaction = transaction;
            }

            command.CommandType = commandType;

            // Null parameter sequences are skipped here. Null entries and null values are handled
            // inside AttachParameters.
            if (commandParameters != null)
            {
                AttachParameters(command, commandParameters);
            }
        }

        /// <summary>
        /// Any state other than Open triggers Open. The method returns true only when it opened the
        /// connection, which makes the caller responsible for closing it.
        /// </summary>
        private static bool OpenConnectionIfNeeded(IDbConnection connection)
        {
            if (connection.State == ConnectionState.Open)
            {
                return false;
            }
            else
            {
                connection.Open();
                return true;
            }
        }

        #endregion Private Attach Parameters & PrepareCommand

        #endregion Utility methods & Static methods
    }
}

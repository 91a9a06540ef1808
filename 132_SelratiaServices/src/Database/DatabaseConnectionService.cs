/*
 * Checks whether a SQL Server database or a web API data-access endpoint can be reached and, for
 * local access, whether the login holds the rights the application needs. The public overloads
 * build a connection through the factory and funnel into CheckConnectionInternalAsync. That method
 * opens a SqlConnection up to three times with a pause between tries, then optionally runs a role
 * query and a stored-procedure call. CheckConnectionAsync branches on the connection's access
 * mode: local access takes the SQL path with rights checks, and web API access probes a HelloWorld
 * endpoint through one static HttpClient. Results travel as a pair of success flag and user-facing
 * message.
 */
using System;
using System.Data.Common;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Legacy;
using Selratia.Framework.AspNetCore.Http;
using Selratia.Framework.AspNetCore.Interfaces;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Services.Interfaces;
using Microsoft.Data.SqlClient;
using DatabaseConnectionTypeSafe = Selratia.Domain.Constants.DatabaseConnectionTypeSafe;

namespace Selratia.Services.Database
{
    // ReSharper disable once InconsistentNaming
    public class DatabaseConnectionService : IDatabaseConnectionService
    {
        private readonly IColibriLoggerSingleton log;
        private readonly IColibriDbConnectionFactory colibriDbConnectionFactory;
        private readonly IProductInfoHelper productInfoHelper;
        /// <summary>
        /// Static, so one client is shared by every instance; per-call settings such as headers go
        /// on each HttpRequestMessage rather than on the client.
        /// </summary>
        private static readonly HttpClient httpClient = new HttpClient();

        /// <summary>
        /// Command timeout in seconds for the rights and procedure queries, read from the
        /// SqlTimeout setting with 60 as fallback.
        /// </summary>
        private readonly int sqlTimeout;
        /// <summary>
        /// When null, the connect timeout already in the connection string is left unchanged.
        /// </summary>
        private readonly int? checkConnectionConnectTimeout;
        /// <summary>
        /// Counts total tries, not retries: a connection that never opens is tried three times,
        /// with two pauses of ConnectionCheckRetryDelay between them, so about 4 seconds of waiting
        /// on top of the connect timeouts.
        /// </summary>
        private const int MaxConnectionCheckAttempts = 3;

        private static readonly TimeSpan ConnectionCheckRetryDelay = TimeSpan.FromSeconds(2);

        public DatabaseConnectionService(
            IColibriLoggerSingleton log,
            IColibriDbConnectionFactory colibriDbConnectionFactory,
            IConfigurationManager configManager,
            IProductInfoHelper productInfoHelper,
            ICheckConnectionDefaultConfigurationProvider checkConnectionDefaultConfigurationProvider
        )
        {
            this.log = log;
            this.colibriDbConnectionFactory = colibriDbConnectionFactory;
            this.productInfoHelper = productInfoHelper;
            sqlTimeout = configManager.GetSettingAsInt("SqlTimeout", 60);
            // Read as a nullable value, so a missing setting can fall back to the provider's
            // default connect timeout.
            checkConnectionConnectTimeout = configManager.GetSettingAsIntOrDefault("checkConnectionTimeout", checkConnectionDefaultConfigurationProvider.DefaultConnectTimeout);
        }

        public bool CheckConnection(
            string serverName,
            string databaseName,
            DatabaseConnectionTypeSafe connectionType,
            bool encrypt,
            bool trustServerCertificate
        )
        {
            // Passes empty credentials and the default schema; connectionType decides how the
            // factory builds the login part.
            return CheckConnection(serverName, databaseName, string.Empty, string.Empty, connectionType, encrypt, trustServerCertificate, DbSchema.DefaultSchema);
        }

        public bool CheckConnection(
            string serverName,
            string databaseName,
            string databaseUserId,
            string databasePassword,
            DatabaseConnectionTypeSafe connectionType,
            bool encrypt,
            bool trustServerCertificate,
            DbSchema schema
        )
        {
            // The user id and password are passed in both credential slots of the factory call.
            var connection = colibriDbConnectionFactory.Create(serverName, databaseName, connectionType, databaseUserId, databasePassword, databaseUserId, databasePassword, encrypt,
                                                               trustServerCertificate, null, null, schema: schema);
            // Uses the non-privileged connection string and skips the rights checks, so only
            // opening the connection counts.
            return CheckConnection(connection, false);
        }

        public bool CanConnect(string server, string catalog, string sqlUserId, string sqlUserPassword, bool encrypt, bool trustServerCertificate)
        {
            // SQL Server authentication is tried first, and Windows authentication only when that
            // fails. Because each check can try three times, an unreachable server is tried six
            // times before false comes back.
            return CheckOrdinaryConnection(server, catalog, sqlUserId, sqlUserPassword, encrypt, trustServerCertificate)
                   || CheckTrustedConnection(server, catalog, encrypt, trustServerCertificate);
        }

        public bool CheckOrdinaryConnection(
            string serverName,
            string databaseName,
            string sqlUserId,
            string sqlUserPassword,
            bool encrypt,
            bool trustServerCertificate
        )
        {
            // Credentials go into the second pair of factory slots, while the first pair stays
            // null.
            var readonlyDbConnection = colibriDbConnectionFactory.Create(serverName, databaseName, DatabaseConnectionTypeSafe.SqlServerAuthentication, null, null, sqlUserId, sqlUserPassword,
                                                                         encrypt, trustServerCertificate, null, null);
            return CheckConnection(readonlyDbConnection);
        }

        private bool CheckTrustedConnection(
            string serverName,
            string databaseName,
            bool encrypt,
            bool trustServerCertificate
        )
        {
            // Every credential slot is null because Windows authentication uses the identity of
            // the running process.
            var readonlyDbConnection = colibriDbConnectionFactory.Create(serverName, databaseName, DatabaseConnectionTypeSafe.WindowsAuthentication, null, null, null, null, encrypt, trustServerCertificate, null, null);

            return CheckConnection(readonlyDbConnection);
        }

        public bool CheckConnection(IReadonlyColibriDbConnection dbConnection, bool privileged = false)
        {
            // Blocks on the async check through Result and keeps only the success flag, dropping
            // the message.
            return CheckConnectionInternalAsync(dbConnection, privileged, false).Result.Item1;
        }

        public async Task<Tuple<bool, string>> CheckConnectionAsync(IReadonlyColibriDbConnection dbConnection, CancellationToken cancellationToken = default)
        {
            // Only the two known access modes are handled; any other value throws instead of
            // returning false.
            if (dbConnection.Mode == DbAccessMode.LocalDataAccess)
            {
                return await CheckConnectionAndUserRightsAsync(dbConnection, cancellationToken);
            }

            if (dbConnection.Mode == DbAccessMode.WebApiDataAccess)
            {
                return await CheckWebApiConnectionAsync(dbConnection, cancellationToken).ConfigureAwait(false);
            }

            throw new InvalidOperationException($"Unknown DbAccessMode: '{dbConnection.Mode}'.");
        }

        private async Task<Tuple<bool, string>> CheckConnectionAndUserRightsAsync(IReadonlyColibriDbConnection dbConnection, CancellationToken ct = default)
        {
            // Runs the internal check on the non-privileged connection string with rights checking
            // turned on.
            var (successfullyConnected, userMessage) = await CheckConnectionInternalAsync(dbConnection, false, true, ct).ConfigureAwait(false);
            return new Tuple<bool, string>(successfullyConnected, userMessage);
        }

        private async Task<Tuple<bool, string>> CheckConnectionInternalAsync(IReadonlyColibriDbConnection dbConnection, bool privileged, bool checkUserRights, CancellationToken ct = default)
        {
            log.DebugFormat("Checking connection for '{0}'.", dbConnection.DisplayName);

            // Used only in log messages.
            var isTrustedSqlConnection = dbConnection.GetConnectionType().IsTrustedSqlConnection;

            var connectionString = privileged ? dbConnection.ConnectionStringPrivileged : dbConnection.ConnectionString;

            // Parsing the string through the builder lets the connect timeout be replaced without
            // editing text. A string that cannot be parsed throws here, outside the retry loop and
            // its catch.
            var connectionStringBuilder = new SqlConnectionStringBuilder();
            connectionStringBuilder.ConnectionString = connectionString;
            if (checkConnectionConnectTimeout.HasValue)
            {
                connectionStringBuilder.ConnectTimeout = checkConnectionConnectTimeout.Value;
            }

            // Each attempt opens a fresh SqlConnection that is disposed at the end of the
            // iteration, while the builder is reused unchanged.
            for (var attempt = 1; attempt <= MaxConnectionCheckAttempts; attempt++)
            {
                using (var sqlCon = new SqlConnection(connectionStringBuilder.ConnectionString))
                {
                    Exception capturedException = null;
                    Tuple<bool, string> result = null;

                    // Any exception from opening is caught and retried. The rights helpers catch
                    // their own errors and return a failure pair, so a failed rights query is not
                    // retried.
                    try
                    {
                        await sqlCon.OpenAsync(ct).ConfigureAwait(false);

                        if (checkUserRights)
                        {
                            // Rights are checked in order: role membership first, and only if that
                            // passes the stored-procedure call. The first failing check therefore
                            // supplies the message.
                            var dbRightsCheck = HasReadWriteRights(sqlCon);
                            result = dbRightsCheck.Item1
                                ? HasExecuteProcedureRight(sqlCon)
                                : dbRightsCheck;
                        }
                        else
                        {
                            log.InfoFormat("Connection successful on Server: '{0}'. Trusted connection: {1}.", dbConnection.DisplayName, isTrustedSqlConnection);
                            result = new Tuple<bool, string>(true, LiteralsResx.Success);
                        }
                    }
                    catch (Exception e)
                    {
                        capturedException = e;
                    }

                    if (capturedException != null)
                    {
                        // On attempts 1 and 2 the error is logged as a warning and the loop
                        // continues after the delay; on attempt 3 it becomes the final failure.
                        if (attempt < MaxConnectionCheckAttempts)
                        {
                            log.WarnFormat(
                                                    "Connection attempt {0}/{1} failed on Server '{2}'. Trusted connection '{3}'. Retrying in {4}s. Reason: '{5}'.",
                                                    attempt,
                                                    MaxConnectionCheckAttempts,
                                                    dbConnection.DisplayName,
                                                    isTrustedSqlConnection,
                                                    ConnectionCheckRetryDelay.TotalSeconds,
                                                    capturedException
                                                );
                            // A cancelled token makes this delay throw, which leaves the method as
                            // an exception rather than a false result.
                            await Task.Delay(ConnectionCheckRetryDelay, ct).ConfigureAwait(false);
                            continue;
                        }

                        log.ErrorFormat("Connection failed on Server '{0}'. Trusted connection '{1}'. Reason: '{2}'.", dbConnection.DisplayName, isTrustedSqlConnection, capturedException);
                        var userMessage = GetUserFriendlyMessage(capturedException);
                        return new Tuple<bool, string>(false, userMessage);
                    }

                    // result is set whenever no exception was captured, so the first attempt that
                    // opens the connection returns here.
                    if (result != null)
                    {
                        return result;
                    }
                }
            }

            // Reached only if the loop body never runs, as when MaxConnectionCheckAttempts is
            // below 1. Otherwise every iteration either returns or continues.
            return new Tuple<bool, string>(false, LiteralsResx.CannotConnect);
        }

        /// <summary>
        /// Searches the whole exception text, including inner exceptions, so a certificate-trust or
        /// principal-name error anywhere in the chain adds the encryption hint, giving
        /// CannotConnect + ":" + EncryptAndTrustSqlServerInfo.
        /// </summary>
        private static string GetUserFriendlyMessage(Exception exception)
        {
            var baseMessage = LiteralsResx.CannotConnect;
            var exceptionMessage = exception.ToString();
            var encryptionRelatedIssue =
                exceptionMessage.Contains("0 - The certificate chain was issued by an authority that is not trusted")
                || exceptionMessage.Contains("The target principal name is incorrect.");
            if (encryptionRelatedIssue)
            {
                return baseMessage + ":" + LiteralsResx.EncryptAndTrustSqlServerInfo;
            }

            return baseMessage;
        }

        /// <summary>
        /// Asks SQL Server for the current user's membership in the reader, writer and owner roles.
        /// It succeeds when the user is db_owner, or when the user is both reader and writer.
        /// </summary>
        private Tuple<bool, string> HasReadWriteRights(SqlConnection sqlCon)
        {
            SqlDataReader reader = null;
            var readRight = false;
            var writeRight = false;
            var isDbOwner = false;
            try
            {
                var cmd = new SqlCommand("SELECT IS_MEMBER ('db_datareader') as hasReadRight, IS_MEMBER ('db_datawriter') as hasWriteRight, IS_MEMBER ('db_owner') as isDbOwner", sqlCon);
                cmd.CommandTimeout = sqlTimeout;
                reader = cmd.ExecuteReader();
                // Only the first row is inspected, because the loop either returns success or
                // breaks after one pass.
                while (reader.Read())
                {
                    for (var i = 0; i < reader.FieldCount; i++)
                    {
                        var fieldName = reader.GetName(i);
                        // IS_MEMBER yields 1 for a member and 0 for a non-member. A NULL value
                        // makes GetInt32 throw, which lands in the catch and returns
                        // OperationFails.
                        var fieldValue = reader.GetInt32(i);
                        if (fieldName.Equals("hasReadRight") && 1 == fieldValue)
                        {
                            readRight = true;
                        }
                        else if (fieldName.Equals("hasWriteRight") && 1 == fieldValue)
                        {
                            writeRight = true;
                        }
                        else if (fieldName.Equals("isDbOwner") && 1 == fieldValue)
                        {
                            isDbOwner = true;
                        }
                    }

                    if (isDbOwner || (readRight && writeRight))
                    {
                        return new Tuple<bool, string>(true, string.Empty);
                    }

                    break;
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("HasReadWriteRights failed. Reason : '{0}'", ex);
                return new Tuple<bool, string>(false, LiteralsResx.OperationFails);
            }
            finally
            {
                // The reader must be closed before HasExecuteProcedureRight runs its command on
                // the same connection.
                reader?.Close();
            }

            log.InfoFormat("HasReadWriteRights failed: read right={0}, write right={1} and not db owner", readRight, writeRight);
            // Without success, a missing read right is reported first. For example, read=1 and
            // write=0 gives UserHasNotWriteAccessToDatabase. An empty result also ends here, with
            // read still false.
            return readRight == false ? new Tuple<bool, string>(false, LiteralsResx.UserHasNotReadAccessToDatabase) : new Tuple<bool, string>(false, LiteralsResx.UserHasNotWriteAccessToDatabase);
        }

        /// <summary>
        /// usp_Colibri_Info must return at least one row. Running without rows gives the
        /// execute-right message, while an error such as a denied permission is raised as an
        /// exception and gives OperationFails.
        /// </summary>
        private Tuple<bool, string> HasExecuteProcedureRight(SqlConnection sqlCon)
        {
            SqlDataReader reader = null;
            try
            {
                var cmd = new SqlCommand("exec usp_Colibri_Info", sqlCon);
                cmd.CommandTimeout = sqlTimeout;
                reader = cmd.ExecuteReader();
                if (reader.HasRows)
                {
                    return new Tuple<bool, string>(true, string.Empty);
                }

                return new Tuple<bool, string>(false, LiteralsResx.UserCanNotExecuteStoredProcedure);
            }
            catch (Exception ex)
            {
                log.ErrorFormat("HasExecuteProcedureRight failed. Reason : '{0}'", ex);
                return new Tuple<bool, string>(false, LiteralsResx.OperationFails);
            }
            finally
            {
                reader?.Close();
            }
        }

        /// <summary>
        /// In web API mode the connection string holds the service's base URL.
        /// </summary>
        private async Task<Tuple<bool, string>> CheckWebApiConnectionAsync(IReadonlyColibriDbConnection dbConnection, CancellationToken cancellationToken = default)
        {
            var baseUrl = dbConnection.ConnectionString;
            if (string.IsNullOrEmpty(baseUrl))
            {
                return new Tuple<bool, string>(false, LiteralsResx.InvalidURL);
            }

            try
            {
                // Tries HelloWorld directly below the base URL first.
                var connectionOk = await CheckWebApiDbAccessConnectionAsync(baseUrl, "", cancellationToken);
                if (!connectionOk)
                {
                    //if the url ends with service e.g. https://host.example/service/ and not with https://host.example/ = in this case we give it a fallback
                    connectionOk = await CheckWebApiDbAccessConnectionAsync(baseUrl, "webapidbaccess/", cancellationToken);
                }

                return CheckConnectionResponseMessage(connectionOk, baseUrl);
            }
            catch (Exception e)
            {
                // Any exception, such as an invalid URL in the Uri constructor, a network failure
                // or a cancellation, is reported as OperationFails.
                log.Debug("Database check failed.", e);
                return new Tuple<bool, string>(false, LiteralsResx.OperationFails);
            }
        }

        private static Tuple<bool, string> CheckConnectionResponseMessage(bool connectionOk, string baseUrl)
        {
            if (connectionOk)
            {
                return new Tuple<bool, string>(true, string.Empty);
            }

            // When the URL has a path, the message quotes that path and suggests the
            // scheme-and-host form. For example, a URL with path /abc/ produces a hint showing
            // "/abc/" and the same URL cut back to its authority.
            var urlWrittenByUser = new Uri(baseUrl);
            if (!string.IsNullOrEmpty(urlWrittenByUser.PathAndQuery) && urlWrittenByUser.PathAndQuery != "/")
            {
                var urlWithoutPath = urlWrittenByUser.GetLeftPart(UriPartial.Authority); //The url without any path.
                return new Tuple<bool, string>(
                                                            false,
                                                            LiteralsResx.CannotConnect
                                                            + $"! {LiteralsResx.CheckTheUrlPath} \"{urlWrittenByUser.PathAndQuery}\"! {LiteralsResx.DidYouMean}: \"{urlWithoutPath}\"?");
            }

            return new Tuple<bool, string>(false, LiteralsResx.CannotConnect);
        }

        private async Task<bool> CheckWebApiDbAccessConnectionAsync(string url, string webApiPath, CancellationToken cancellationToken)
        {
            if (string.IsNullOrEmpty(url))
            {
                return false;
            }

            // Without a trailing slash, resolving a relative URI would replace the last path
            // segment instead of appending below it.
            if (!url.EndsWith("/"))
            {
                url += "/";
            }

            var baseAddress = new Uri(url);
            // With a base ending in /svc/ and webApiPath "webapidbaccess/", the request goes to
            // /svc/webapidbaccess/api/HelloWorld.
            var requestUri = new Uri(baseAddress, webApiPath + "api/HelloWorld");

            var request = new HttpRequestMessage(HttpMethod.Get, requestUri);
            request.Headers.Accept.Clear();
            request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            request.AddUserAgentHeaders(productInfoHelper);
            var response = await httpClient.SendAsync(request, cancellationToken).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
            {
                log.InfoFormat("Request to '{0}' failed with '{1}'", requestUri, response.StatusCode);
                return false;
            }

            // A success status alone is not enough; the body must also contain the service's
            // greeting text.
            var content = await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
            log.DebugFormat("HelloWorld response from '{0}' was '{1}'", requestUri, content);

            // ReSharper disable once StringLiteralTypo
            if (content.Contains("Hello World from the Colibri WebApi DataAccess Service"))
            {
                log.Debug("web api db access found");
                return true;
            }

            log.Debug("web api db not access found");
            return false;
        }

        /// <summary>
        /// ---DEPRECATED---
        /// is still used in the startup code to find eventually databases below the obsolete translator/central version check
        /// </summary>
        public ColibriDatabaseListDS GetColibriDatabaseList(string serverName, string genericUserId, string genericPassword, bool encrypt, bool trustServerCertificate)
        {
            // An empty dataset is returned when master cannot be opened.
            var dt = new ColibriDatabaseListDS();
            var con = new SqlConnection();
            // we will not check old entities, so the connections will be created with the default schema
            var type = DatabaseConnectionTypeSafe.FromIsTrusted(String.IsNullOrEmpty(genericUserId) && String.IsNullOrEmpty(genericPassword));
            // Trusted mode is chosen only when both the user id and the password are empty, and a
            // 2-second connection timeout is appended to the factory's string.
            con.ConnectionString = colibriDbConnectionFactory.Create(serverName, "master", type, genericUserId, genericPassword, genericUserId, genericPassword, encrypt, trustServerCertificate, null, null)
                .ConnectionString + ";Connection Timeout=2";

            try
            {
                con.Open();
            }
            catch (Exception)
            {
                return dt;
            }

            var cmd = new SqlCommand();
            cmd.CommandTimeout = sqlTimeout;
            cmd.Connection = con;
            // Lists every database on the server from sysdatabases, ordered by name.
            cmd.CommandText = "select name, crdate, filename from sysdatabases order by name";
            var rdr = cmd.ExecuteReader();
            while (rdr.Read())
            {
                var databaseName = rdr[0].ToString();
                var createDate = (DateTime)rdr[1];
                var dirName = rdr[2].ToString();
                // A database is added only if it can be opened with the same credentials and
                // usp_Colibri_Info runs without error; any failure just skips that database.
                try
                {
                    var con2 = new SqlConnection();
                    con2.ConnectionString = colibriDbConnectionFactory.Create(serverName, databaseName, type, genericUserId, genericPassword, genericUserId, genericPassword, encrypt, trustServerCertificate, null, null)
                        .ConnectionString;
                    con2.Open();
                    try
                    {
                        var cmd2 = new SqlCommand();
                        cmd2.CommandTimeout = sqlTimeout;
                        cmd2.Connection = con2;
                        cmd2.CommandText = "exec usp_Colibri_Info";
                        cmd2.ExecuteReader();
                        dt.ColibriDatabase.AddColibriDatabaseRow(databaseName, serverName, createDate, dirName);
                    }
                    catch
                    {
                    }

                    con2.Close();
                }
                catch
                {
                }
            }

            rdr.Close();

            con.Close();

            return dt;
        }
    }
}

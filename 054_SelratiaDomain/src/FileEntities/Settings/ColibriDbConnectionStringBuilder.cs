/*
 * Turns the settings of a database connection into the connection string used to reach it.
 * Depending on mode and contents, the result is a raw web URI, an empty string, an SQL Server
 * connection string, or a fixed error text. Each public overload checks its input, then passes the
 * values as delegates to CreateInternal. The overloads differ in where the base URI and the
 * credentials come from. CreateInternal reads a delegate only on the branch that needs it, so an
 * unused value is never computed. It returns the error text instead of throwing.
 */
using System;
using System.Data.Common;

using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Architecture;
using Selratia.Domain.Interfaces.Persistence;

using Microsoft.Data.SqlClient;

namespace Selratia.Domain.FileEntities.Settings;

public class ColibriDbConnectionStringBuilder : IColibriDbConnectionStringBuilder
{
    private static bool StartWithHttp(string server)
    {
        return server.StartsWith("http://") || server.StartsWith("https://");
    }

    public string CreateConnectionString(IReadonlyColibriDbConnection readonlyColibriDbConnection)
    {
        Check.ArgumentNullCheck(readonlyColibriDbConnection, nameof(readonlyColibriDbConnection), nameof(CreateConnectionString));

        // Only the concrete ColibriDatabaseConnection is accepted, because GetRealBaseUri and
        // SqlDecryptedPassword are read from that type; any other implementation throws instead of
        // producing a string.
        if (readonlyColibriDbConnection is not ColibriDatabaseConnection colibriDbConnection)
        {
            throw new NotImplementedException("only ColibriDbConnections are supported");
        }

        return CreateInternal(
        () => colibriDbConnection.Mode,
        () => colibriDbConnection.GetRealBaseUri(),
        () => colibriDbConnection.Catalog,
        () => colibriDbConnection.Server,
        () => colibriDbConnection.IsTrustedSqlConnection,
        () => colibriDbConnection.SqlUserId,
        () => colibriDbConnection.SqlDecryptedPassword,
        () => colibriDbConnection.Encrypt,
        () => colibriDbConnection.TrustServerCertificate,
        () => colibriDbConnection.MinPoolSize,
        () => colibriDbConnection.MaxPoolSize);
    }

    /// <summary>
    /// Unlike the readonly overload, this reads BaseUri directly rather than GetRealBaseUri, and
    /// gets the password, Encrypt and TrustServerCertificate from the entity's getter methods. It
    /// has no null check, so a null argument throws here rather than returning the error text.
    /// </summary>
    public string CreateConnectionString(ColibriDbConnection colibriDbConnection)
    {
        return CreateInternal(
            () => colibriDbConnection.Mode,
            () => colibriDbConnection.BaseUri,
            () => colibriDbConnection.Catalog,
            () => colibriDbConnection.Server,
            () => colibriDbConnection.IsTrustedSqlConnection,
            () => colibriDbConnection.SqlUserId,
            colibriDbConnection.GetSqlDecryptedPassword,
            colibriDbConnection.GetEncryptOrDefault,
            colibriDbConnection.GetTrustServerCertificateOrDefault,
            () => colibriDbConnection.MinPoolSize,
            () => colibriDbConnection.MaxPoolSize);
    }

    public string CreateConnectionStringPrivileged(IReadonlyColibriDbConnection colibriDbConnection)
    {
        ArgumentNullException.ThrowIfNull(colibriDbConnection);

        return CreateInternal(
            () => colibriDbConnection.Mode,
            () => colibriDbConnection.BaseUri,
            () => colibriDbConnection.Catalog,
            () => colibriDbConnection.Server,
            () => colibriDbConnection.IsTrustedSqlConnection,
            () =>
            {
                // A privileged user id that is null, empty or whitespace falls back to the
                // ordinary SqlUserId, so the string still carries a login.
                var privileged = colibriDbConnection.SqlUserIdPrivileged;
                return !string.IsNullOrWhiteSpace(privileged) ? privileged : colibriDbConnection.SqlUserId;
            },
            () =>
            {
                var privileged = colibriDbConnection.SqlPasswordPrivileged;
                // The privileged password is used as stored, while the fallback is the decrypted
                // ordinary password.
                return !string.IsNullOrWhiteSpace(privileged) ? privileged : colibriDbConnection.SqlDecryptedPassword;
            },
            () => colibriDbConnection.Encrypt,
            () => colibriDbConnection.TrustServerCertificate,
            () => colibriDbConnection.MinPoolSize,
            () => colibriDbConnection.MaxPoolSize);
    }

    public string CreateConnectionStringPrivileged(ColibriDbConnection colibriDbConnection, IUserState userState)
    {
        // In this overload the credentials come only from userState and have no fallback; an empty
        // privileged user becomes "User ID=" in the result.
        Check.ArgumentNullCheck(colibriDbConnection, nameof(colibriDbConnection), nameof(CreateConnectionStringPrivileged));
        Check.ArgumentNullCheck(userState, nameof(userState), nameof(CreateConnectionStringPrivileged));

        return CreateInternal(
            () => colibriDbConnection.Mode,
            () => colibriDbConnection.BaseUri,
            () => colibriDbConnection.Catalog,
            () => colibriDbConnection.Server,
            () => colibriDbConnection.IsTrustedSqlConnection,
            () => userState.SqlUserIdPrivileged,
            () => userState.SqlPasswordPrivileged,
            colibriDbConnection.GetEncryptOrDefault,
            colibriDbConnection.GetTrustServerCertificateOrDefault,
            () => colibriDbConnection.MinPoolSize,
            () => colibriDbConnection.MaxPoolSize);
    }


    /// <summary>
    /// Builds the string in a fixed order: web mode, then the empty case, then an HTTP server, then
    /// SQL. For a local connection with catalog "Sales", server "db01", no trusted login and user
    /// "app", the result has Data Source, Initial Catalog, Persist Security Info, User ID,
    /// Password, Connect Timeout=60, Encrypt and TrustServerCertificate. Any exception from a
    /// delegate or the builder, such as a rejected pool size, yields StringError.
    /// </summary>
    private static string CreateInternal(Func<DbAccessMode> dbAccessModeDelegate,
        Func<Uri?> realBaseUriDelegate,
        Func<string?> catalogDelegate,
        Func<string?> serverDelegate,
        Func<bool?> isTrustedSqlConnectionDelegate,
        Func<string?> sqlUserIdDelegate,
        Func<string?> sqlDecryptedPasswordDelegate,
        Func<bool>? encryptDelegate,
        Func<bool>? trustServerCertificateDelegate,
        Func<int?>? minPoolSize,
        Func<int?>? maxPoolSize)
    {
        try
        {
            var dbAccessMode = dbAccessModeDelegate();
            // A null URI becomes "", which also fails the exact comparison below, so web mode
            // without a URI returns "".
            var initialCatalog = realBaseUriDelegate()?.OriginalString ?? "";

            // If -- for some reason -- the data access mode is WebApi, we have to handle the case
            // that the initial catalog url is not example.com:
            // Then it is a real WebApi access, and we return the url as a connection string, just as the global base uri does.
            if (dbAccessMode == DbAccessMode.WebApiDataAccess && !initialCatalog.Equals("http://example.com"))
            {
                // The URI text is returned unchanged, so callers get a URL rather than an SQL
                // connection string.
                return initialCatalog;
            }

            var catalog = catalogDelegate();
            var server = serverDelegate();

            if (string.IsNullOrEmpty(catalog) && string.IsNullOrEmpty(server))
            {
                // With neither catalog nor server there is nothing to connect to, and "" is
                // returned instead of the error text.
                return "";
            }

            // NOW WE CAN BE SURE THAT WE CREATE HERE A LOCAL SQL CONNECTION STRING

            if (string.IsNullOrEmpty(catalog) && StartWithHttp(server))
            {
                // Here server is known to be non-empty, since the empty case returned above.
                return server; // maybe server contains an url like http://localhost, so we return the server directly
            }

            SqlConnectionStringBuilder sqlConnectionStringBuilder = new()
            {
                InitialCatalog = catalog,
                DataSource = server
            };

            // The pool delegates are optional and called twice each; the size is set only when one
            // exists and yields a value, otherwise the builder default stays.
            if (minPoolSize != null && minPoolSize() != null)
            {
                sqlConnectionStringBuilder.MinPoolSize = minPoolSize()!.Value;
            }

            if (maxPoolSize != null && maxPoolSize() != null)
            {
                sqlConnectionStringBuilder.MaxPoolSize = maxPoolSize()!.Value;
            }

            if (isTrustedSqlConnectionDelegate() == true)
            {
                // A trusted connection uses Windows authentication, so no user id or password is
                // read.
                sqlConnectionStringBuilder.IntegratedSecurity = true;
            }
            else
            {
                // Persist Security Info keeps the password readable in the string after the
                // connection opens; null credentials are stored as empty strings.
                sqlConnectionStringBuilder.PersistSecurityInfo = true;
                string? sqlUserId = sqlUserIdDelegate();
                string? sqlDecryptedPassword = sqlDecryptedPasswordDelegate();

                sqlConnectionStringBuilder.UserID = sqlUserId ?? "";
                sqlConnectionStringBuilder.Password = sqlDecryptedPassword ?? "";
            }

            sqlConnectionStringBuilder.ConnectTimeout = 60;
            var encrypt = encryptDelegate();
            // The bool is converted to the SqlClient option, true giving Mandatory and false
            // Optional.
            sqlConnectionStringBuilder.Encrypt = (SqlConnectionEncryptOption)encrypt;

            var trustServerCertificate = trustServerCertificateDelegate();
            sqlConnectionStringBuilder.TrustServerCertificate = trustServerCertificate;

            return sqlConnectionStringBuilder.ConnectionString;
        }
        catch (Exception)
        {
            // Every failure is reduced to this one text, so the cause is lost; callers detect it
            // by comparing with GetConnectionStringError.
            return StringError;
        }
    }


    /// <summary>
    /// Gives callers the same sentinel text that CreateInternal returns on failure.
    /// </summary>
    public string GetConnectionStringError()
    {
        return StringError;
    }

    private static string StringError
    {
        get
        {
            return "Error in ConnectionString!";
        }
    }
}

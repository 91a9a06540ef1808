/*
 * Keeps a plain, serializable record of one database connection setting, with helpers around it.
 * ColibriDbConnection only holds values. The extension class derives a display name, a connection
 * string and a web-access flag from those values, and converts passwords between plain text and an
 * encrypted form that starts with a marker. The factory builds default, cloned and converted
 * instances, and normalizes them so that trusted and web-access connections carry no SQL user id
 * and web-access ones no catalog. Connection strings come from an
 * IColibriDbConnectionStringBuilder that the service locator resolves on every call, so one must
 * be registered before those helpers run.
 */
using System;
using Selratia.Domain.Constants;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Abstractions;
using Selratia.Framework.EncryptionDecryption;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Framework.SequentialGuids;
using Newtonsoft.Json;

namespace Selratia.Domain.FileEntities.Settings
{
    /// <summary>
    /// Mutable data holder with public setters and no checks of its own; the consistency rules run
    /// only in ColibriDbConnectionDtoFactory.Create, so setting properties directly can leave, for
    /// example, a SqlUserId on a trusted connection.
    /// </summary>
    public class ColibriDbConnection
    {
        /// <summary>
        /// Copy constructor that assigns every property one by one, so a property added to the
        /// class must also be added here or clones silently lose it; reference values such as
        /// BaseUri are shared with the source, and a null argument fails on the first read.
        /// </summary>
        public ColibriDbConnection(ColibriDbConnection colibriDbConnectionDto)
        {
            Mode = colibriDbConnectionDto.Mode;
            Server = colibriDbConnectionDto.Server;
            Catalog = colibriDbConnectionDto.Catalog;
            IsTrustedSqlConnection = colibriDbConnectionDto.IsTrustedSqlConnection;
            SqlUserId = colibriDbConnectionDto.SqlUserId;
            SqlEncryptedPassword = colibriDbConnectionDto.SqlEncryptedPassword;
            ColibriUserId = colibriDbConnectionDto.ColibriUserId;
            ColibriEncryptedPassword = colibriDbConnectionDto.ColibriEncryptedPassword;
            UseWindowsIdentityForColibriLogin = colibriDbConnectionDto.UseWindowsIdentityForColibriLogin;
            BaseUri = colibriDbConnectionDto.BaseUri;
            IsLastConnection = colibriDbConnectionDto.IsLastConnection;
            IsLastRemoteConnection = colibriDbConnectionDto.IsLastRemoteConnection;
            LastConnectionDateTime = colibriDbConnectionDto.LastConnectionDateTime;
            LastConnectionLocalDateTime = colibriDbConnectionDto.LastConnectionLocalDateTime;
            ForceLoginWindow = colibriDbConnectionDto.ForceLoginWindow;
            DbVersion = colibriDbConnectionDto.DbVersion;
            Oid = colibriDbConnectionDto.Oid;
            Schema = colibriDbConnectionDto.Schema;
            Encrypt = colibriDbConnectionDto.Encrypt;
            TrustServerCertificate = colibriDbConnectionDto.TrustServerCertificate;
            MinPoolSize = colibriDbConnectionDto.MinPoolSize;
            MaxPoolSize = colibriDbConnectionDto.MaxPoolSize;
        }
        /// <summary>
        /// Leaves every property at its language default: null strings and nullable values,
        /// Guid.Empty for Oid and DateTime.MinValue for both timestamps.
        /// </summary>
        public ColibriDbConnection() { }

        /// <summary>
        /// Json.NET builds instances through this constructor, matching JSON names to parameter
        /// names; because encrypt and trustServerCertificate are plain bool parameters, Encrypt and
        /// TrustServerCertificate always come out non-null on this path.
        /// </summary>
        [JsonConstructor()]
        public ColibriDbConnection(DbAccessMode mode, string server, string catalog, bool isTrustedSqlConnection, string sqlUserId, string sqlEncryptedPassword, string colibriUserId, string colibriEncryptedPassword, bool useWindowsIdentityForColibriLogin, Uri baseUri, bool isLastConnection, bool isLastRemoteConnection, DateTime lastConnectionDateTime, DateTime lastConnectionLocalDateTime, bool forceLoginWindow, string dbVersion, Guid oid, string schema, bool encrypt, bool trustServerCertificate, int? minPoolSize, int? maxPoolSize)
        {
            Mode = mode;
            Server = server;
            Catalog = catalog;
            IsTrustedSqlConnection = isTrustedSqlConnection;
            SqlUserId = sqlUserId;
            SqlEncryptedPassword = sqlEncryptedPassword;
            ColibriUserId = colibriUserId;
            ColibriEncryptedPassword = colibriEncryptedPassword;
            UseWindowsIdentityForColibriLogin = useWindowsIdentityForColibriLogin;
            BaseUri = baseUri;
            IsLastConnection = isLastConnection;
            IsLastRemoteConnection = isLastRemoteConnection;
            LastConnectionDateTime = lastConnectionDateTime;
            LastConnectionLocalDateTime = lastConnectionLocalDateTime;
            ForceLoginWindow = forceLoginWindow;
            DbVersion = dbVersion;
            Oid = oid;
            Schema = schema;
            Encrypt = encrypt;
            TrustServerCertificate = trustServerCertificate;
            MinPoolSize = minPoolSize;
            MaxPoolSize = maxPoolSize;
        }


        /// <summary>
        /// Mode picks the branch in GetDisplayName and in EnsureDbConnectionConsistency, where
        /// WebApiDataAccess clears SqlUserId and Catalog and may reset BaseUri.
        /// </summary>
        [ModelProperty(PropertyAlias = "Mode")]
        public DbAccessMode Mode { get; set; }

        /// <summary>
        /// SqlServer Server Name
        /// </summary>
        [ModelProperty(PropertyAlias = "Server")]
        public string Server { get; set; }

        /// <summary>
        /// SqlServer Database Instance Name 
        /// </summary>
        [ModelProperty(PropertyAlias = "Catalog")]
        public string Catalog { get; set; }

        [ModelProperty(PropertyAlias = "IsLastConnection")]
        public bool IsLastConnection { get; set; }

        [ModelProperty(PropertyAlias = "IsLastRemoteConnection")]
        public bool IsLastRemoteConnection { get; set; }

        /// <summary>
        /// CreateDefault fills this with UTC time and LastConnectionLocalDateTime with local time,
        /// so the two differ by the machine's offset.
        /// </summary>
        [ModelProperty(PropertyAlias = "LastConnectionDateTime")]
        public DateTime LastConnectionDateTime { get; set; }

        [ModelProperty(PropertyAlias = "LastConnectionLocalDateTime")]
        public DateTime LastConnectionLocalDateTime { get; set; }

        [ModelProperty(PropertyAlias = "ForceLoginWindow")]
        public bool ForceLoginWindow { get; set; }

        [ModelProperty(PropertyAlias = "DbVersion")]
        public string DbVersion { get; set; }

        [ModelProperty(PropertyAlias = "SqlUserId")]
        [DoNotSerializeToUi()]
        public string SqlUserId { get; set; }

        /// <summary>
        /// Expected in the form produced by EncryptPassword, the "@ " marker followed by cipher
        /// text; GetSqlDecryptedPassword reads it and falls back to the default when it is null.
        /// </summary>
        [ModelProperty(PropertyAlias = "SqlEncryptedPassword")]
        [DoNotSerializeToUi()]
        public string SqlEncryptedPassword { get; set; }

        /// <summary>
        /// When true, EnsureDbConnectionConsistency clears SqlUserId, though the encrypted password
        /// is kept.
        /// </summary>
        [ModelProperty(PropertyAlias = "IsTrustedSqlConnection")]
        [DoNotSerializeToUi()]
        public bool IsTrustedSqlConnection { get; set; }

        /// <summary>
        /// Plain string here; CreateDefault fills it from DbSchema.DefaultSchema.
        /// </summary>
        [ModelProperty(PropertyAlias = "Schema")]
        public string Schema { get; set; }

        [ModelProperty(PropertyAlias = "ColibriUserId")]
        [DoNotSerializeToUi()]
        public string ColibriUserId { get; set; }

        /// <summary>
        /// Written through SetColibriDecryptedPassword and read through
        /// GetColibriDecryptedPassword, which both use the marker format.
        /// </summary>
        [ModelProperty(PropertyAlias = "ColibriEncryptedPassword")]
        [DoNotSerializeToUi()]
        public string ColibriEncryptedPassword { get; set; }

        [ModelProperty(PropertyAlias = "UseWindowsIdentityForColibriLogin")]
        public bool UseWindowsIdentityForColibriLogin { get; set; }

        [ModelProperty(PropertyAlias = "BaseUri")]
        public Uri BaseUri { get; set; }

        [ModelProperty(PropertyAlias = "Oi")]
        public Guid Oid { get; set; }

        /// <summary>
        /// Nullable so that a stored absence can be told apart from false; GetEncryptOrDefault maps
        /// null to false.
        /// </summary>
        [ModelProperty(PropertyAlias = "Encrypt")]
        public bool? Encrypt { get; set; }
        public bool GetEncryptOrDefault() => Encrypt ?? false;

        /// <summary>
        /// Only null is replaced by "ColibriClient"; an empty string is returned as it is, since ??
        /// tests only for null.
        /// </summary>
        public string GetSqlUserIdOrDefault()
        {
            return SqlUserId ?? "ColibriClient";
        }

        /// <summary>
        /// The fallback starts with the "@ " marker, so DecryptPassword accepts it instead of
        /// returning an empty string.
        /// </summary>
        public string GetEncryptedSqlPasswordOrDefault()
        {
            return SqlEncryptedPassword ?? "@ <encrypted-default-sql-password>";
        }

        /// <summary>
        /// Nullable for the same reason as Encrypt; GetTrustServerCertificateOrDefault maps null to
        /// false.
        /// </summary>
        [ModelProperty(PropertyAlias = "TrustServerCertificate")]
        public bool? TrustServerCertificate { get; set; }
        public bool GetTrustServerCertificateOrDefault() => TrustServerCertificate ?? false;


        /// <summary>
        /// Null leaves the pool size unset; nothing here checks the range or that MinPoolSize is
        /// not above MaxPoolSize.
        /// </summary>
        [ModelProperty(PropertyAlias = "MinPoolSize")]
        public int? MinPoolSize { get; set; }

        [ModelProperty(PropertyAlias = "MaxPoolSize")]
        public int? MaxPoolSize { get; set; }
    }

    /// <summary>
    /// Derived values and password conversion for ColibriDbConnection; every password helper goes
    /// through the same pass phrase, init vector and marker, so they only work on values written by
    /// this class.
    /// </summary>
    public static class ColibriDbConnectionDtoExtensions
    {
        /// <summary>
        /// PassPhrase and InitVector together configure every RijndaelEnhanced engine built here;
        /// encryption and decryption must use identical values, or stored values no longer decrypt.
        /// </summary>
        private const string PassPhrase = "<pass-phrase>";

        // Note: If this is changed, all configured passwords are lost --> Check for Migration!
        private const string InitVector = "<init-vector>";

        /// <summary>
        /// Prefix that marks a stored value as encrypted: EncryptPassword adds it, and
        /// DecryptPassword only decrypts values that start with it, stripping it first.
        /// </summary>
        private const string EncryptionMarker = "@ ";

        /// <summary>
        /// Returns the display name of an object.
        /// </summary>
        /// <param name="colibriDbConnectionDto">The underlying connection dto.</param>
        /// <returns>The display name.</returns>
        public static string GetDisplayName(this ColibriDbConnection colibriDbConnectionDto)
        {
            if (colibriDbConnectionDto.Mode == DbAccessMode.WebApiDataAccess
                && null != colibriDbConnectionDto.BaseUri
                && !colibriDbConnectionDto.BaseUri.OriginalString.Equals("http://example.com"))
            {
                return colibriDbConnectionDto.BaseUri.ToString();
            }
            // The result is empty only when both are empty; with Server "srv" and Catalog null the
            // result is \\srv\ with a trailing backslash.
            if (string.IsNullOrEmpty(colibriDbConnectionDto.Catalog) && string.IsNullOrEmpty(colibriDbConnectionDto.Server))
            {
                return "";
            }

            return @"\\" + colibriDbConnectionDto.Server + @"\" + colibriDbConnectionDto.Catalog;
        }

        /// <summary>
        /// Returns the respective connection string of an object.
        /// </summary>
        /// <param name="colibriDbConnectionDto">The underlying connection dto.</param>
        /// <returns>The connection string.</returns>
        public static string GetConnectionString(this ColibriDbConnection colibriDbConnectionDto)
        {
            // The builder is resolved anew on each call and the result is not cached, unlike
            // ColibriDatabaseConnection.ConnectionString, so repeated calls rebuild the string.
            var connectionStringMaker = ObjectFactory.Create<IColibriDbConnectionStringBuilder>();
            return connectionStringMaker.CreateConnectionString(colibriDbConnectionDto);
        }

        public static bool IsWebAccessConnection(this ColibriDbConnection colibriDbConnectionDto)
        {
            var connectionString = GetConnectionString(colibriDbConnectionDto);
            return (!string.IsNullOrEmpty(connectionString) && connectionString.StartsWith("http"));
        }

        /// <summary>
        /// gets the colibri user password decrypted.
        /// </summary>
        /// <param name="colibriDbConnectionDto">The underlying connection dto.</param>
        /// <returns> the colibri user password decrypted.</returns>
        public static string GetColibriDecryptedPassword(this ColibriDbConnection colibriDbConnectionDto)
        {
            // Returns an empty string when the stored value is null, empty or lacks the marker.
            return DecryptPassword(colibriDbConnectionDto.ColibriEncryptedPassword);
        }

        /// <summary>
        /// Encrypt the colibriUserPassword.
        /// </summary>
        /// <param name="colibriDbConnectionDto">The underlying connection dto.</param>
        /// <param name="decryptedPassword">The password decrypted.</param>
        public static void SetColibriDecryptedPassword(this ColibriDbConnection colibriDbConnectionDto, string decryptedPassword)
        {
            // Null or empty input is stored as an empty string rather than null.
            var encryptedPassword = EncryptPassword(decryptedPassword);
            colibriDbConnectionDto.ColibriEncryptedPassword = encryptedPassword;
        }

        /// <summary>
        /// Gets the sql user password decrypted.
        /// </summary>
        /// <param name="colibriDbConnectionDto">The underlying connection dto.</param>
        /// <returns>the sql user password decrypted</returns>
        public static string GetSqlDecryptedPassword(this ColibriDbConnection colibriDbConnectionDto)
        {
            // Goes through GetEncryptedSqlPasswordOrDefault, so a null SqlEncryptedPassword
            // decrypts the default password instead of yielding an empty string.
            return DecryptPassword(colibriDbConnectionDto.GetEncryptedSqlPasswordOrDefault());
        }

        /// <summary>
        /// Public so that other code can produce values for SqlEncryptedPassword; for "secret" it
        /// returns "@ " followed by the engine's cipher text, while null or empty input gives ""
        /// without encrypting.
        /// </summary>
        public static string EncryptPassword(string decryptedPassword)
        {
            var engine = new RijndaelEnhanced(PassPhrase, InitVector);

            if (!string.IsNullOrEmpty(decryptedPassword))
            {
                return EncryptionMarker + engine.Encrypt(decryptedPassword);
            }
            return "";
        }

        /// <summary>
        /// Any value without the marker, including plain text stored by hand, yields "" rather than
        /// being passed through unchanged.
        /// </summary>
        private static string DecryptPassword(string encryptedPassword)
        {
            var engine = new RijndaelEnhanced(PassPhrase, InitVector);

            if (!string.IsNullOrEmpty(encryptedPassword) && encryptedPassword.StartsWith(EncryptionMarker))
            {
                // Strips the two-character marker, so "@ abc" hands only "abc" to the engine.
                var pluginPasswordEncrypted = encryptedPassword.Remove(0, EncryptionMarker.Length);
                return engine.Decrypt(pluginPasswordEncrypted);
            }
            return "";
        }
    }

    /// <summary>
    /// Builds ColibriDbConnection instances; only the Create overloads apply
    /// EnsureDbConnectionConsistency.
    /// </summary>
    public static class ColibriDbConnectionDtoFactory
    {
        /// <summary>
        /// Creates a default ColibriDbConnectionDto Object.
        /// </summary>
        /// <returns>the default ColibriDbConnectionDto</returns>
        public static ColibriDbConnection CreateDefault()
        {
            // Skips Create and so also skips the consistency step, which has nothing to change for
            // a local, untrusted entry; each call gets a fresh sequential Oid and current
            // timestamps.
            return new ColibriDbConnection(
            mode: DbAccessMode.LocalDataAccess,
            server: null,
            catalog: null,
            isTrustedSqlConnection: false,
            sqlUserId: "ColibriClient",
            sqlEncryptedPassword: "@ <encrypted-default-sql-password>",
            colibriUserId: null,
            colibriEncryptedPassword: null,
            useWindowsIdentityForColibriLogin: false,
            baseUri: new Uri("http://example.com"),
            isLastConnection: false,
            isLastRemoteConnection: false,
            lastConnectionDateTime: DateTime.UtcNow,
            lastConnectionLocalDateTime: DateTime.Now,
            forceLoginWindow: false,
            dbVersion: null,
            oid: SequentialGuidCreator.NewGuid(),
            schema: DbSchema.DefaultSchema.ToString(),
            encrypt: false,
            trustServerCertificate: false,
            minPoolSize: null,
            maxPoolSize: null
            );
        }

        /// <summary>
        /// Creates a clone of a given ColibriDbConnectionDto object.
        /// </summary>
        /// <param name="colibriDbConnectionDto">the ColibriDbConnectionDto to clone</param>
        /// <returns>the ColibriDbConnectionDto object</returns>
        public static ColibriDbConnection Clone(ColibriDbConnection colibriDbConnectionDto)
        {
            // Shallow copy through the copy constructor; the clone shares BaseUri with the source.
            return new ColibriDbConnection(colibriDbConnectionDto);
        }

        /// <summary>
        /// Creates a new instance of the ColibriDbConnectionDto class.
        /// </summary>
        /// <param name="colibriDatabaseConnection">The colibri database connection.</param>
        /// <param name="colibriUserId">The colibri user id.</param>
        /// <param name="colibriEncryptedPassword">The colibri user password encrypted.</param>
        /// <param name="isLastConnection">if set to <c>true</c>the connection data has been used lastly to login.</param>
        /// <param name="isLastRemoteConnection">
        /// if set to <c>true</c>the connection data has been used lastly to login with a remote connection 
        /// (value of IsLastConnection of all other connection data sets with a remote dbaccessmode will be set to false).
        /// </param>
        /// <param name="lastConnectionDateTime">the datetime of last successful login (with this connection data) ciontaining UTC and Local Time</param>
        /// <param name="lastConnectionLocalDateTime">The last connection local date time.</param>
        /// <returns>An instance of this class.</returns>
        public static ColibriDbConnection Create(ColibriDatabaseConnection colibriDatabaseConnection,
            string colibriUserId,
            string colibriEncryptedPassword,
            bool isLastConnection,
            bool isLastRemoteConnection,
            DateTime lastConnectionDateTime,
            DateTime lastConnectionLocalDateTime)
        {
            // Converts a live connection into a record: dbVersion is always null in the result
            // whatever the source holds, and reading BaseUri goes through its getter, which may
            // derive a URI from the connection string and cache it on the source.
            return Create(
                mode: colibriDatabaseConnection.Mode,
                server: colibriDatabaseConnection.Server,
                catalog: colibriDatabaseConnection.Catalog,
                isTrustedSqlConnection: colibriDatabaseConnection.IsTrustedSqlConnection,
                sqlUserId: colibriDatabaseConnection.SqlUserId,
                sqlEncryptedPassword: colibriDatabaseConnection.SqlEncryptedPassword,
                colibriUserId: colibriUserId,
                colibriEncryptedPassword: colibriEncryptedPassword,
                useWindowsIdentityForColibriLogin: colibriDatabaseConnection.UseWindowsIdentityForColibriLogin,
                baseUri: colibriDatabaseConnection.BaseUri,
                isLastConnection: isLastConnection,
                isLastRemoteConnection: isLastRemoteConnection,
                lastConnectionDateTime: lastConnectionDateTime,
                lastConnectionLocalDateTime: lastConnectionLocalDateTime,
                forceLoginWindow: colibriDatabaseConnection.ForceLoginWindow,
                dbVersion: null,
                oid: colibriDatabaseConnection.Oid,
                schema: colibriDatabaseConnection.Schema,
                encrypt: colibriDatabaseConnection.Encrypt,
                trustServerCertificate: colibriDatabaseConnection.TrustServerCertificate,
                minPoolSize: colibriDatabaseConnection.MinPoolSize,
                maxPoolSize: colibriDatabaseConnection.MaxPoolSize
                );
        }

        /// <summary>
        /// Creates a new instance of the ColibriDbConnectionDto class.
        /// </summary>
        /// <param name="mode">The DbAccessmode.</param>
        /// <param name="server">The SqlServer Server Name.</param>
        /// <param name="catalog">The SqlServer Database Instance Name.</param>
        /// <param name="isTrustedSqlConnection">ff set to <c>true</c> the server uses Windows user identity to access the SqlServer Database.</param>
        /// <param name="sqlUserId">The sql user identifier.</param>
        /// <param name="sqlEncryptedPassword">The sql user password encrypted.</param>
        /// <param name="colibriUserId">The colibri user id.</param>
        /// <param name="colibriEncryptedPassword">The colibri user password encrypted.</param>
        /// <param name="useWindowsIdentityForColibriLogin">if set to <c>true</c> the BaseUserDto is logged in using the current Windows Identity Login.</param>
        /// <param name="baseUri">The base URI.</param>
        /// <param name="isLastConnection">if set to <c>true</c>the connection data has been used lastly to login.</param>
        /// <param name="isLastRemoteConnection">
        /// if set to <c>true</c>the connection data has been used lastly to login with a remote connection 
        /// (value of IsLastConnection of all other connection data sets with a remote dbaccessmode will be set to false).
        /// </param>
        /// <param name="lastConnectionDateTime">the datetime of last successful login (with this connection data) ciontaining UTC and Local Time</param>
        /// <param name="lastConnectionLocalDateTime">The last connection local date time.</param>
        /// <param name="forceLoginWindow">if set to <c>true</c> the login window will be shown ingoring stored user credentials.</param>
        /// <param name="dbVersion">The database version.</param>
        /// <param name="oid">The connection oid</param>
        /// <param name="schema">The schema.</param>
        /// <param name="encrypt">if set to true then the connection is encrypted</param>
        /// <param name="trustServerCertificate">if true then the server certificate is trusted automatically</param>
        /// <param name="minPoolSize">The min size of the connection pool</param>
        /// <param name="maxPoolSize">The max size of the connection pool</param>
        /// <returns>An instance of this class.</returns>
        public static ColibriDbConnection Create(DbAccessMode mode,
            string server,
            string catalog,
            bool isTrustedSqlConnection,
            string sqlUserId,
            string sqlEncryptedPassword,
            string colibriUserId,
            string colibriEncryptedPassword,
            bool useWindowsIdentityForColibriLogin,
            Uri baseUri,
            bool isLastConnection,
            bool isLastRemoteConnection,
            DateTime lastConnectionDateTime,
            DateTime lastConnectionLocalDateTime,
            bool forceLoginWindow,
            string dbVersion,
            Guid oid,
            string schema,
            bool encrypt,
            bool trustServerCertificate,
            int? minPoolSize,
            int? maxPoolSize
            )
        {
            // Null SQL user id and encrypted password are replaced by the defaults first; the
            // consistency step may then clear the user id again for trusted or web-access entries.
            var result = new ColibriDbConnection(mode: mode,
                server: server,
                catalog: catalog,
                isTrustedSqlConnection: isTrustedSqlConnection,
                sqlUserId: sqlUserId ?? "ColibriClient",
                sqlEncryptedPassword: sqlEncryptedPassword ?? "@ <encrypted-default-sql-password>",
                colibriUserId: colibriUserId,
                colibriEncryptedPassword: colibriEncryptedPassword,
                useWindowsIdentityForColibriLogin: useWindowsIdentityForColibriLogin,
                baseUri: baseUri,
                isLastConnection: isLastConnection,
                isLastRemoteConnection: isLastRemoteConnection,
                lastConnectionDateTime: lastConnectionDateTime,
                lastConnectionLocalDateTime: lastConnectionLocalDateTime,
                forceLoginWindow: forceLoginWindow,
                dbVersion: dbVersion,
                oid: oid,
                schema: schema,
                encrypt: encrypt,
                trustServerCertificate: trustServerCertificate,
                minPoolSize: minPoolSize,
                maxPoolSize: maxPoolSize
                );

            // Must run after construction because it changes the finished instance in place.
            EnsureDbConnectionConsistency(result);

            return result;
        }

        private static void EnsureDbConnectionConsistency(ColibriDbConnection colibriDbConnectionDto)
        {
            // Trusted and web-access connections lose SqlUserId, while SqlEncryptedPassword stays;
            // web access also loses Catalog.
            if (colibriDbConnectionDto.IsTrustedSqlConnection || colibriDbConnectionDto.Mode == DbAccessMode.WebApiDataAccess)
            {
                colibriDbConnectionDto.SqlUserId = null;
                if (colibriDbConnectionDto.Mode == DbAccessMode.WebApiDataAccess)
                {
                    colibriDbConnectionDto.Catalog = null;
                }
            }
            if (colibriDbConnectionDto.Mode == DbAccessMode.WebApiDataAccess)
            {
                if (Uri.TryCreate(colibriDbConnectionDto.Server, UriKind.Absolute, out var connectionStringUri)
                    && (connectionStringUri.Scheme == Uri.UriSchemeHttp ||
                        connectionStringUri.Scheme == Uri.UriSchemeHttps))
                {
                    colibriDbConnectionDto.BaseUri = connectionStringUri;
                }
            }
        }
    }

}

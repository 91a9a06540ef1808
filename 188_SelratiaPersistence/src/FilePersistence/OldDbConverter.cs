/*
 * Maps one row of the legacy DatabaseDS connection table onto the new connection DTO. Nullable
 * dataset columns are read through their IsXxxNull checks, falling back to null strings, false
 * flags or the current time. SQL credentials for connections that are not trusted come from the
 * config reader by server name. Both the SQL password and the Colibri password are stored
 * encrypted. Fields the old format lacks get fixed values: no base URI, the default schema,
 * Encrypt and TrustServerCertificate false, and no pool sizes.
 */
namespace Selratia.Persistence.FilePersistence
{
    using Selratia.Domain;
    using Selratia.Domain.Constants;
    using Selratia.Domain.Interfaces.Persistence;
    using Selratia.Domain.Interfaces.Persistence.Repositories;
    using Selratia.Domain.FileEntities.Settings;

    public class OldDbConverter : IOldDbConverter
    {
        private readonly IConfigReader configReader;

        public OldDbConverter(IConfigReader configReader)
        {
            this.configReader = configReader;
        }

        public ColibriDbConnection FromOlDbConnection(DatabaseDS.DatabaseInfoRow databaseInfoRow)
        {
            // A null row yields null instead of throwing.
            if (databaseInfoRow == null)
            {
                return null;
            }

            // The stored PreferredConnection number is cast to DATABASE_CONNECTION_TYPE and
            // wrapped in the type-safe value that decides below whether SQL credentials are
            // needed.
            var dbConnectionType = DatabaseConnectionTypeSafe.FromEnumOrDefault((DATABASE_CONNECTION_TYPE)databaseInfoRow.PreferredConnection);
            var server = databaseInfoRow.IsServerNull() ? null : databaseInfoRow.Server;
            var catalog = databaseInfoRow.IsCatalogNull() ? null : databaseInfoRow.Catalog;

            string sqlUserId = null;
            string sqlEncryptedPassword = null;
            // Trusted connections leave both SQL fields null; otherwise the login is looked up by
            // server name alone, not by catalog.
            if(!dbConnectionType.IsTrustedSqlConnection)
            {
                this.configReader.GetDatabaseUserPw(
                    server,
                    out var sqlDecryptedUserId,
                    out var sqlDecryptedPassword);
                sqlUserId = sqlDecryptedUserId;
                // Only the encrypted form of the SQL password is kept on the DTO.
                sqlEncryptedPassword = ColibriDbConnectionDtoExtensions.EncryptPassword(sqlDecryptedPassword);
            }

            var userId = databaseInfoRow.IsUserIDNull() ? null : databaseInfoRow.UserID;
            var encryptedPassword = ColibriDbConnectionDtoExtensions.EncryptPassword(databaseInfoRow.IsPasswordNull() ? null : databaseInfoRow.Password);

            // A missing flag counts as false.
            var connectViaAds = !databaseInfoRow.IsConnectViaADSNull() && databaseInfoRow.ConnectViaADS;
            var lastConnection = !databaseInfoRow.IsLastConnectionNull() && databaseInfoRow.LastConnection;
            var lastRemoteConnection = !databaseInfoRow.IsLastRemoteConnectionNull() && databaseInfoRow.LastRemoteConnection;

            var now = System.DateTime.UtcNow;
            // Missing timestamps become now, so such a row counts as the most recent when
            // DbConfigFileConverter chooses among duplicates.
            var lastConnectionDateTime = databaseInfoRow.IsLastConnectionDateTimeNull() ? now : databaseInfoRow.LastConnectionDateTime;
            var lastConnectionLocalDateTime = databaseInfoRow.IsLastConnectionLocalDateTimeNull() ? now.ToLocalTime() : databaseInfoRow.LastConnectionLocalDateTime;
            var forceLoginWindow = !databaseInfoRow.IsForceLoginWindowNull() && databaseInfoRow.ForceLoginWindow;

            var version = databaseInfoRow.IsVersionNull() ? null : databaseInfoRow.Version;

            var databaseInfoRowOid = databaseInfoRow.DatabaseInfo_OID;

            // The access mode is derived from the server string alone, and the row's OID is passed
            // to the Guid constructor as the DTO's identity.
            return ColibriDbConnectionDtoFactory.Create(
                mode: DbAccessMode.GetDbAccessMode(server),
                server: server,
                catalog: catalog,
                isTrustedSqlConnection: dbConnectionType.IsTrustedSqlConnection,
                sqlUserId: sqlUserId,
                sqlEncryptedPassword: sqlEncryptedPassword,
                colibriUserId: userId,
                colibriEncryptedPassword: encryptedPassword,
                useWindowsIdentityForColibriLogin: connectViaAds,
                baseUri: null,
                isLastConnection: lastConnection,
                isLastRemoteConnection: lastRemoteConnection,
                lastConnectionDateTime: lastConnectionDateTime,
                lastConnectionLocalDateTime: lastConnectionLocalDateTime,
                forceLoginWindow: forceLoginWindow,
                dbVersion: version, 
                new System.Guid(databaseInfoRowOid),
                DbSchema.DefaultSchema.ToString(),
                false, false, null, null);
        }
    }
}

/*
 * Converts database connection settings in both directions between the file DTO
 * (ColibriDbConnection) and the read-only runtime connection (IReadonlyColibriDbConnection), for a
 * single item or a sequence. The DTO-to-runtime path builds the connection through the injected
 * factory. It adds privileged SQL credentials from the user state, since the DTO does not carry
 * them. The runtime-to-DTO path goes through the static DTO factory and fills fields the runtime
 * object lacks with fixed values and the current time. The collection overloads call the
 * single-item overloads in turn, so output order matches input order and an empty input gives an
 * empty list.
 */
using System.Collections.Generic;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.FileEntities.Settings;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Persistence.FilePersistence
{
    public class ColibriColibriDbConnectionDtoConverter : IColibriDbConnectionDtoConverter
    {
        private readonly IObjectFactory objectFactory;
        private readonly IColibriDbConnectionFactory colibriDbConnectionFactory;

        public ColibriColibriDbConnectionDtoConverter(IColibriDbConnectionFactory colibriDbConnectionFactory, IObjectFactory objectFactory)
        {
            this.colibriDbConnectionFactory = colibriDbConnectionFactory;
            this.objectFactory = objectFactory;
        }

        public IList<IReadonlyColibriDbConnection> Convert(IEnumerable<ColibriDbConnection> colibriDbConnectionDtos)
        {
            var readonlyColibriDbConnections = new List<IReadonlyColibriDbConnection>();
            foreach (var colibriDbConnectionDto in colibriDbConnectionDtos)
            {
                var readonlyColibriDbConnection = Convert(colibriDbConnectionDto);
                readonlyColibriDbConnections.Add(readonlyColibriDbConnection);
            }

            return readonlyColibriDbConnections;
        }

        public IReadonlyColibriDbConnection Convert(ColibriDbConnection colibriDbConnectionDto)
        {
            // The privileged user id and password passed below come from this object; they are the
            // only inputs not read from the DTO.
            var userStateRealm = objectFactory.Create<IUserState>();
            // Both the stored encrypted password and its decrypted form are passed on. Encrypt and
            // TrustServerCertificate are read through the DTO's OrDefault helpers rather than the
            // raw properties. The schema string is wrapped into a DbSchema value.
            return colibriDbConnectionFactory.Create(
                colibriDbConnectionDto.Mode,
                colibriDbConnectionDto.Server,
                colibriDbConnectionDto.Catalog,
                DatabaseConnectionTypeSafe.FromIsTrusted(colibriDbConnectionDto.IsTrustedSqlConnection),
                colibriDbConnectionDto.SqlUserId,
                colibriDbConnectionDto.SqlEncryptedPassword,
                colibriDbConnectionDto.GetSqlDecryptedPassword(),
                colibriDbConnectionDto.UseWindowsIdentityForColibriLogin,
                userStateRealm.SqlUserIdPrivileged,
                userStateRealm.SqlPasswordPrivileged,
                colibriDbConnectionDto.BaseUri,
                colibriDbConnectionDto.ForceLoginWindow,
                colibriDbConnectionDto.DbVersion,
                colibriDbConnectionDto.Oid,
                colibriDbConnectionDto.GetEncryptOrDefault(),
                colibriDbConnectionDto.GetTrustServerCertificateOrDefault(),
                colibriDbConnectionDto.MinPoolSize, 
                colibriDbConnectionDto.MaxPoolSize,
                schema: DbSchema.Create(colibriDbConnectionDto.Schema));
        }

        /// <summary>
        /// Mirrors the first collection overload in the reverse direction, one element at a time
        /// through the overload below.
        /// </summary>
        public IList<ColibriDbConnection> Convert(IEnumerable<IReadonlyColibriDbConnection> readonlyColibriDbConnections)
        {
            var dbConnectionDtos = new List<ColibriDbConnection>();
            foreach (var readonlyColibriDbConnection in readonlyColibriDbConnections)
            {
                var colibriDbConnectionDto = Convert(readonlyColibriDbConnection);
                dbConnectionDtos.Add(colibriDbConnectionDto);
            }

            return dbConnectionDtos;
        }

        public ColibriDbConnection Convert(IReadonlyColibriDbConnection colibriDbConnection)
        {
            // Taken once, so the UTC and local last-connection times written below describe the
            // same instant.
            var now = System.DateTime.UtcNow;
            // The Colibri user id and password are written as null and both last-connection flags
            // as false. Those values are not carried over from the runtime connection, which the
            // reverse overload above is never given. Only the connection's own settings, schema,
            // encryption flags and pool sizes are kept.
            return ColibriDbConnectionDtoFactory.Create(
                colibriDbConnection.Mode, 
                colibriDbConnection.Server, 
                colibriDbConnection.Catalog, 
                colibriDbConnection.IsTrustedSqlConnection, 
                colibriDbConnection.SqlUserId, 
                colibriDbConnection.SqlEncryptedPassword,
                null,
                null,
                colibriDbConnection.UseWindowsIdentityForColibriLogin,
                colibriDbConnection.BaseUri,
                false,
                false,
                now,
                now.ToLocalTime(),
                colibriDbConnection.ForceLoginWindow,
                colibriDbConnection.DbVersion,
                colibriDbConnection.Oid,
                colibriDbConnection.Schema,
                colibriDbConnection.Encrypt,
                colibriDbConnection.TrustServerCertificate,
                colibriDbConnection.MinPoolSize,
                colibriDbConnection.MaxPoolSize);
        }
    }
}

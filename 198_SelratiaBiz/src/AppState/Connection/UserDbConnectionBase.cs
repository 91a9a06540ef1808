/*
 * Abstract base for a user's database connection state. Subclasses decide where the current
 * connection comes from, which connections are listed and whether a new one is accepted. The base
 * passes the current connection through the factory on every read. Credentials, login kind, web
 * API access data and the restore flag are stored in the injected UserDbConnectionKeeper, so
 * instances sharing a keeper share that state. Each login setter also records its login kind, and
 * the last call decides it.
 */
using System.Collections.Generic;
using System.Security.Claims;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using Selratia.Domain.FileEntities.Settings;
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.Biz.AppState.Connection
{
    public abstract class UserDbConnectionBase : IUserDbConnection
    {
        private readonly UserDbConnectionKeeper userDbConnectionKeeper;
        protected readonly IColibriDbConnectionFactory colibriDbConnectionFactory;

        /// <summary>
        /// Each subclass returns its current raw connection here, which may be null. The base wraps
        /// the result via the factory before exposing it.
        /// </summary>
        protected abstract IReadonlyColibriDbConnection GetCurrentConnection();
        
        public abstract IReadOnlyCollection<IReadonlyColibriDbConnection> AvailableColibriDbConnection { get; }

        protected abstract bool TrySetColibriDbConnectionInternal(IReadonlyColibriDbConnection colibriDbConnection);

        protected UserDbConnectionBase(IColibriDbConnectionFactory colibriDbConnectionFactory, UserDbConnectionKeeper userDbConnectionKeeper)
        {
            this.colibriDbConnectionFactory = colibriDbConnectionFactory;
            this.userDbConnectionKeeper = userDbConnectionKeeper;
        }
        /// <summary>
        /// Reads and writes go straight to the keeper. The private setter means only
        /// SetColibriUserCredentials changes the value.
        /// </summary>
        [DoNotSerializeToUi]
        public virtual string ColibriUserId
        {
            get => userDbConnectionKeeper.ColibriUserId;
            private set => userDbConnectionKeeper.ColibriUserId = value;
        }

        [DoNotSerializeToUi]
        public virtual string ColibriEncryptedPassword
        {
            get => userDbConnectionKeeper.ColibriEncryptedPassword;
            private set => userDbConnectionKeeper.ColibriEncryptedPassword = value;
        }

        public string WebApiDbAccessAbsolutePath
        {
            get => userDbConnectionKeeper.WebApiDbAccessAbsolutePath;
            private set => userDbConnectionKeeper.WebApiDbAccessAbsolutePath = value;
        }

        public int WebApiDbAccessPort
        {
            get => userDbConnectionKeeper.WebApiDbAccessPort;
            private set => userDbConnectionKeeper.WebApiDbAccessPort = value;
        }

        /// <summary>
        /// True only when a current connection exists and either it uses local data access or
        /// SetWebApiDbAccessUri has been called. A WebApiDataAccess connection reports false until
        /// the URI is set.
        /// </summary>
        public bool DbConnectionInitialised
        {
            get
            {
                return ReadonlyColibriDbConnection != null && 
                       (ReadonlyColibriDbConnection.Mode == DbAccessMode.LocalDataAccess
                       || userDbConnectionKeeper.WebApiDbAccessSet);
            }
        }

        /// <summary>
        /// Every read repeats the subclass lookup and returns the factory's result, never the raw
        /// connection. DbConnectionInitialised and IsWebApiDbAccess read this property up to twice
        /// per call.
        /// </summary>
        public IReadonlyColibriDbConnection ReadonlyColibriDbConnection
        {
            get
            {
                var currentDbConnection = GetCurrentConnection();
                return currentDbConnection == null ? null : colibriDbConnectionFactory.Create(currentDbConnection);
            }
        }

        public bool TrySetColibriDbConnection(IReadonlyColibriDbConnection colibriDbConnection)
        {
            return TrySetColibriDbConnectionInternal(colibriDbConnection);
        }

        public void SetColibriUserCredentials(string userId, string encryptedPassword)
        {
            ColibriUserId = userId;
            ColibriEncryptedPassword = encryptedPassword;
            // Records ActiveDirectory as the login kind regardless of any earlier SAML or claims
            // login.
            userDbConnectionKeeper.ColibriLoginEnum = ColibriLoginEnum.ActiveDirectory;
        }

        public void SetWebApiDbAccessUri(string absolutePath, int port)
        {
            WebApiDbAccessAbsolutePath = absolutePath;
            WebApiDbAccessPort = port;
            // The flag turns true even for a null path or port 0, and nothing in this class sets
            // it back to false.
            userDbConnectionKeeper.WebApiDbAccessSet = true;
        }

        /// <summary>
        /// Converts the string through the factory, then follows the same path as the connection
        /// overload, so the subclass decides acceptance.
        /// </summary>
        public bool TrySetColibriDbConnection(string connectionString)
        {
            ColibriDatabaseConnection connection = colibriDbConnectionFactory.CreateFromConnectionString(connectionString);
            return TrySetColibriDbConnection(connection);
        }

        public ColibriLoginEnum GetLoginEnum()
        {
            return userDbConnectionKeeper.ColibriLoginEnum;
        }

        public void SetSamlSsoResponse(string newSamlResponse)
        {
            userDbConnectionKeeper.SamlResponse = newSamlResponse;
            // The SAML response stays stored after a later login switches the kind. After
            // SetAadb2c, GetSamlSsoResponse still returns it while the kind is
            // AzureActiveDirectory.
            userDbConnectionKeeper.ColibriLoginEnum = ColibriLoginEnum.SingleSignOn;
        }

        public void SetAadb2c(ClaimsPrincipal claimsPrincipal)
        {
            userDbConnectionKeeper.AadClaimsPrincipal = claimsPrincipal;
            userDbConnectionKeeper.ColibriLoginEnum = ColibriLoginEnum.AzureActiveDirectory;
        }

        public ClaimsPrincipal GetAdClaimsPrincipal()
        {
            return userDbConnectionKeeper.AadClaimsPrincipal;
        }

        public string GetSamlSsoResponse()
        {
            return userDbConnectionKeeper.SamlResponse;
        }

        /// <summary>
        /// Depends only on the connection mode and, unlike DbConnectionInitialised, does not
        /// require the web API URI to be set.
        /// </summary>
        public virtual bool IsWebApiDbAccess => ReadonlyColibriDbConnection != null
                                                && ReadonlyColibriDbConnection.Mode == DbAccessMode.WebApiDataAccess;

        public bool IsRestoreInProgress => userDbConnectionKeeper.RestoreInProgress;

        public void SetRestoreInProgress(bool inProgress)
        {
            userDbConnectionKeeper.RestoreInProgress = inProgress;
        }
    }
}

using System;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Abstractions;
#if NET
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
#endif

namespace Selratia.Domain.FileEntities.Settings
{
    public class ColibriDatabaseConnection : ModelBase, IReadonlyColibriDbConnection,
#if NET
        IReadOnlyDbConnection,
#endif
        IEquatable<IReadonlyColibriDbConnection>
    {
        private readonly IColibriDbConnectionStringBuilder colibriDbConnectionStringBuilder;
        private readonly IColibriDbConnectionValidator colibriDbConnectionValidator;
        private DbAccessMode mode;
        private string server;
        private string catalog;
        private string schema = DbSchema.DefaultSchema.ToString();
        private string sqlUserIdPrivileged;
        private string sqlPasswordPrivileged;
        private bool forceLoginWindow;
        private string dbVersion;
        private string sqlUserId;
        private string sqlEncryptedPassword;
        private string sqlDecryptedPassword;
        private bool isTrustedSqlConnection;
        private string cachedConnectionString;
        private bool useWindowsIdentityForColibriLogin;
        private bool encrypt;
        private bool trustServerCertificate;
        private int? minPoolSize;
        private int? maxPoolSize;
        private System.Uri baseUri;

        public ColibriDatabaseConnection(
            IColibriDbConnectionStringBuilder colibriDbConnectionStringBuilder,
            IColibriDbConnectionValidator colibriDbConnectionValidator)
        {
            this.colibriDbConnectionStringBuilder = colibriDbConnectionStringBuilder;
            this.colibriDbConnectionValidator = colibriDbConnectionValidator;
            baseUri = new System.Uri("http://example.com");
        }

        /// <summary>
        /// Local database or WebService
        /// </summary>
        [ModelProperty(PropertyAlias = "Mode")]
        public virtual DbAccessMode Mode
        {
            get { return mode; }
            set
            {
                SetValue(ref mode, value);
                cachedConnectionString = null;
            }
        }

        /// <summary>
        /// SqlServer Server Name
        /// </summary>
        [ModelProperty(PropertyAlias = "Server")]
        public virtual string Server
        {
            get { return server; }
            set
            {
                SetValue(ref server, value);
                cachedConnectionString = null;
                baseUri = new System.Uri("http://example.com");
                OnPropertyChanged(nameof(BaseUri));
                OnPropertyChanged(nameof(ConnectionString));
                OnPropertyChanged(nameof(DisplayName));
            }
        }

        /// <summary>
        /// SqlServer Database Instance Name 
        /// </summary>
        [ModelProperty(PropertyAlias = "Catalog")]
        public virtual string Catalog
        {
            get { return catalog; }
            set
            {
                SetValue(ref catalog, value);
                cachedConnectionString = null;
                OnPropertyChanged(nameof(ConnectionString));
                OnPropertyChanged(nameof(DisplayName));
            }
        }

        [Transient(PropertyAlias = "SqlUserIdPrivileged")]
        [DoNotSerializeToUi()]
        public string SqlUserIdPrivileged
        {
            get { return sqlUserIdPrivileged; }
            set
            {
                SetValue(ref sqlUserIdPrivileged, value);
            }
        }

        [Transient(PropertyAlias = "SqlPasswordPrivileged")]
        [DoNotSerializeToUi()]
        public string SqlPasswordPrivileged
        {
            get { return sqlPasswordPrivileged; }
            set
            {
                SetValue(ref sqlPasswordPrivileged, value);
            }
        }

        [Transient(PropertyAlias = "ConnectionStringPrivileged")]
        [DoNotSerializeToUi()]
        public string ConnectionStringPrivileged
        {
            get
            {
                return this.colibriDbConnectionStringBuilder.CreateConnectionStringPrivileged(this);
            }
        }

        /// <summary>
        /// If the current user is not a Colibri user the login window is shown in every case. Never used if User.Current.Oid == Guid.Empty
        /// </summary>
        [ModelProperty(PropertyAlias = "ForceLoginWindow")]
        public bool ForceLoginWindow
        {
            get { return forceLoginWindow; }
            set
            {
                SetValue(ref forceLoginWindow, value);
            }
        }

        [ModelProperty(PropertyAlias = "DbVersion")]
        public string DbVersion
        {
            get { return dbVersion; }
            set
            {
                SetValue(ref dbVersion, value);
            }
        }

        [ModelProperty(PropertyAlias = "SqlUserId")]
        [DoNotSerializeToUi()]
        public virtual string SqlUserId
        {
            get { return sqlUserId; }
            set
            {
                SetValue(ref sqlUserId, value);
                cachedConnectionString = null;
            }
        }

        [ModelProperty(PropertyAlias = "SqlEncryptedPassword")]
        [DoNotSerializeToUi()]
        public string SqlEncryptedPassword
        {
            get { return sqlEncryptedPassword; }
            set
            {
                SetValue(ref sqlEncryptedPassword, value);
            }
        }

        [Transient(PropertyAlias = "SqlDecryptedPassword")]
        [DoNotSerializeToUi()]
        public virtual string SqlDecryptedPassword
        {
            get { return sqlDecryptedPassword; }
            set
            {
                SetValue(ref sqlDecryptedPassword, value);
                cachedConnectionString = null;
            }
        }

        [ModelProperty(PropertyAlias = "IsTrustedSqlConnection")]
        [DoNotSerializeToUi()]
        public virtual bool IsTrustedSqlConnection
        {
            get { return isTrustedSqlConnection; }
            set
            {
                SetValue(ref isTrustedSqlConnection, value);
                cachedConnectionString = null;
            }
        }

        [Transient(PropertyAlias = "ConnectionString")]
        [DoNotSerializeToUi()]
        public string ConnectionString
        {
            get { return cachedConnectionString ?? (cachedConnectionString = GetConnectionString()); }
        }

        [ModelProperty(PropertyAlias = "Schema")]
        public string Schema
        {
            get => DbSchema?.ToString();
            set => SetValue(ref schema, value);
        }

        [Transient(PropertyAlias = "DbSchema")]
        public DbSchema DbSchema
        {
            get => DbSchema.Create(schema);
        }

        [ModelProperty(PropertyAlias = "UseWindowsIdentityForColibriLogin")]
        public bool UseWindowsIdentityForColibriLogin
        {
            get { return useWindowsIdentityForColibriLogin; }
            set
            {
                SetValue(ref useWindowsIdentityForColibriLogin, value);
            }
        }

        [ModelProperty(PropertyAlias = "Encrypt")]
        public bool Encrypt
        {
            get { return encrypt; }
            set { SetValue(ref encrypt, value); cachedConnectionString = null; }
        }

        [ModelProperty(PropertyAlias = "TrustServerCertificate")]
        public bool TrustServerCertificate
        {
            get { return trustServerCertificate; }
            set { SetValue(ref trustServerCertificate, value); cachedConnectionString = null; }
        }

        [ModelProperty(PropertyAlias = "MinPoolSize")]
        public int? MinPoolSize
        {
            get { return minPoolSize; }
            set { SetValue(ref minPoolSize, value); cachedConnectionString = null; }
        }

        [ModelProperty(PropertyAlias = "MaxPoolSize")]
        public int? MaxPoolSize
        {
            get { return maxPoolSize; }
            set { SetValue(ref maxPoolSize, value); cachedConnectionString = null; }
        }

        public bool IsColibriDefaultSqlServerInstance
        {
            get
            {
                if (SqlUserIdPrivileged == "sa" && SqlPasswordPrivileged == "<default-sa-password>")
                {
                    return true;
                }
                if (SqlUserId == "ColibriClient" && SqlDecryptedPassword == "<default-client-password>")
                {
                    return true;
                }
                return false;
            }
        }

        [ModelProperty(PropertyAlias = "BaseUri")]
        public virtual System.Uri BaseUri
        {
            get
            {
                if(!baseUri.OriginalString.Equals("http://example.com"))
                {
                    return baseUri;
                }

                if (string.IsNullOrEmpty(ConnectionString) || 
                    (!ConnectionString.StartsWith("http://") && !ConnectionString.StartsWith("https://")))
                {
                    return baseUri;
                }

                var url = ConnectionString.ToLower();
                
                // remove WebService path because DataAccessRemote will add it
                const string WEBAPIDATAACESS_PATH = "/WebApiDbAccess";
                if (url.EndsWith(WEBAPIDATAACESS_PATH, StringComparison.OrdinalIgnoreCase))
                {
                    url = url.Substring(0, url.IndexOf(WEBAPIDATAACESS_PATH, StringComparison.OrdinalIgnoreCase));
                }

                baseUri = new System.Uri(url);
                return baseUri;
            }
            set
            {
                SetValue(ref baseUri, value);
                cachedConnectionString = null;
            }
        }

        public System.Uri GetRealBaseUri()
        {
            return baseUri;
        }

        [Transient(PropertyAlias = "DisplayName")]
        [DoNotSerializeToUi()]
        public string DisplayName
        {
            get
            {
                if(string.IsNullOrEmpty(ConnectionString))
                {
                    return "";
                }
                var isValidUri = System.Uri.TryCreate(ConnectionString, UriKind.Absolute,out var connectionStringUri)
                          && (connectionStringUri.Scheme == System.Uri.UriSchemeHttp || connectionStringUri.Scheme == System.Uri.UriSchemeHttps);

                if(isValidUri)
                {
                    return connectionStringUri.AbsoluteUri;
                }

                return @"\\" + Server + @"\" + Catalog;
            }
        }

        [Transient(PropertyAlias = "IsWebAccessConnection")]
        public bool IsWebAccessConnection
        {
            get
            {
                return (!string.IsNullOrEmpty(ConnectionString) && ConnectionString.StartsWith("http"));
            }
        }

        public Tuple<bool, string> Validate()
        {
            return this.colibriDbConnectionValidator.Validate(this);
        }

        public DatabaseConnectionTypeSafe GetConnectionType()
        {
            return DatabaseConnectionTypeSafe.FromIsTrusted(IsTrustedSqlConnection);
        }

        private string GetConnectionString()
        {
            return this.colibriDbConnectionStringBuilder.CreateConnectionString(this);
        }

        public override int GetHashCode()
        {
            if (Mode == DbAccessMode.WebApiDataAccess)
            {
                return BaseUri?.GetHashCode() ?? 0;
            }
            // Equals compares the credentials only for SQL Server authentication.
            var credentials = GetConnectionType() == DatabaseConnectionTypeSafe.SqlServerAuthentication
                ? string.Concat(SqlUserId, SqlDecryptedPassword, SqlEncryptedPassword)
                : "";
            string ownString = string.Concat(
                Mode?.ToString() ?? "", 
                GetConnectionType()?.ToString() ?? "", 
                credentials, 
                Catalog ?? "", 
                Server ?? "", 
                UseWindowsIdentityForColibriLogin
            );
            return ownString.GetHashCode();
        }

        public bool Equals(IReadonlyColibriDbConnection other)
        {
            return Equals(this, other);
        }

        public static bool operator ==(ColibriDatabaseConnection a, IReadonlyColibriDbConnection b)
        {
            return Equals(a, b);
        }

        public static bool operator !=(ColibriDatabaseConnection a, IReadonlyColibriDbConnection b)
        {
            return !Equals(a, b);
        }

        public static bool Equals(ColibriDatabaseConnection a, IReadonlyColibriDbConnection b)
        {
            if (ReferenceEquals(a, null) && b == null)
            {
                return true;
            }

            if (!ReferenceEquals(a, null) && b == null)
            {
                return false;
            }

            if (ReferenceEquals(a, null))
            {
                return false;
            }

            var modeA = a.Mode;
            var modeB = b.Mode;

            if (modeA != modeB)
            {
                return false;
            }
            if (modeA == DbAccessMode.WebApiDataAccess)
            {
                // Remote Connection
                return a.BaseUri == b.BaseUri;
            }

            var connectionTypeA = a.GetConnectionType();
            var connectionTypeB = b.GetConnectionType();

            if (connectionTypeA != connectionTypeB)
            {
                return false;
            }

            if (connectionTypeA == DatabaseConnectionTypeSafe.SqlServerAuthentication)
            {
                if (a.SqlUserId != b.SqlUserId)
                {
                    return false;
                }
                if (a.SqlDecryptedPassword != b.SqlDecryptedPassword)
                {
                    return false;
                }
                if (a.SqlEncryptedPassword != b.SqlEncryptedPassword)
                {
                    return false;
                }
            }
            if (a.Catalog != b.Catalog)
            {
                return false;
            }
            if (a.Server != b.Server)
            {
                return false;
            }
            if (a.UseWindowsIdentityForColibriLogin != b.UseWindowsIdentityForColibriLogin)
            {
                return false;
            }
            return true;
        }
    }
}

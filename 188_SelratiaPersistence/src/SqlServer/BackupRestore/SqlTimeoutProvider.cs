/*
 * Reads the base SQL command timeout from the SqlTimeout setting once, at construction, passing 60
 * as GetSettingAsInt's default.
 */
namespace Selratia.Persistence.SqlServer.BackupRestore
{
    using Selratia.Domain.Extensions;
    using Selratia.Domain.Interfaces.Services;

    public class SqlTimeoutProvider
    {
        private readonly int sqlTimeout;
        public const int DefaultTimeout = 60;

        public SqlTimeoutProvider(IConfigurationManager configManager)
        {
            sqlTimeout = configManager.GetSettingAsInt("SqlTimeout", DefaultTimeout);
        }

        public int SqlTimeout => sqlTimeout;
    }
}

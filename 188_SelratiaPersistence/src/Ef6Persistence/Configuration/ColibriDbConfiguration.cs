/*
 * Configures EF6 in code for the System.Data.SqlClient provider by registering SQL Server provider
 * services, an execution strategy and a connection factory. The LocalDb factory is chosen when the
 * provider code is LocalDb, and the SqlServer factory otherwise; the parameterless constructor
 * uses SqlServer. The strategy factory reads SuspendExecutionStrategy each time a strategy is
 * resolved. When the flag is true it uses DefaultExecutionStrategy, which does not retry.
 * Otherwise it uses SqlAzureExecutionStrategy, which retries transient failures but in EF6 does
 * not allow user-initiated transactions.
 */
using Selratia.Domain.Constants;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.SqlServer;
using System.Threading;

namespace Selratia.Persistence.Ef6Persistence.Configuration
{
    public class ColibriDbConfiguration : DbConfiguration
    {
        public ColibriDbConfiguration()
            : this(DbProviderType.SqlServer)
        {
        }

        [DInject]
        public ColibriDbConfiguration(DbProviderType provider)
        {
            if (provider.Code == DbProviderType.LocalDb.Code)
            {
                SetProviderServices("System.Data.SqlClient", SqlProviderServices.Instance);
                SetExecutionStrategy("System.Data.SqlClient", () => SuspendExecutionStrategy ? (IDbExecutionStrategy)new DefaultExecutionStrategy() : new SqlAzureExecutionStrategy());
                SetDefaultConnectionFactory(new LocalDbConnectionFactory("v11.0"));
            }
            else
            {
                SetProviderServices("System.Data.SqlClient", SqlProviderServices.Instance);
                SetExecutionStrategy("System.Data.SqlClient", () => SuspendExecutionStrategy ? (IDbExecutionStrategy)new DefaultExecutionStrategy() : new SqlAzureExecutionStrategy());
                SetDefaultConnectionFactory(new SqlConnectionFactory());
            }
        }

        /// <summary>
        /// AsyncLocal makes the flag follow the current async flow: a value set here reaches code
        /// awaited or started from this flow, but not other threads. A value set inside an awaited
        /// method does not flow back to its caller.
        /// </summary>
        private static AsyncLocal<bool> suspendExecutionStrategy = new AsyncLocal<bool>();

        public static bool SuspendExecutionStrategy
        {
            get
            {
                return suspendExecutionStrategy.Value;
            }
            set
            {
                suspendExecutionStrategy.Value = value;
            }
        }
    }
}

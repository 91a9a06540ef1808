using Selratia.Services.Interfaces;

namespace Selratia.Services.Database
{
    /// <summary>
    /// Default configuration provider for database connection checking
    /// </summary>
    public class CheckConnectionDefaultConfigurationProvider : ICheckConnectionDefaultConfigurationProvider
    {
        /// <summary>
        /// Gets the default connect timeout in seconds
        /// </summary>
        /// <remarks>
        /// github: https://github.com/dotnet/SqlClient/blob/main/doc/connection_string_builder.md
        ///  - Connect Timeout - Has Get and Set accessors. Gets or sets the connection attempt time-out value (in seconds) for the connection string. Reads the Connect Timeout value in the connection string, if that value is available, otherwise, it uses SqlConnection.DefaultConnectionTimeout (15).
        /// </remarks>
        public int? DefaultConnectTimeout => 2;
    }
}

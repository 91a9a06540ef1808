using Selratia.Services.Interfaces;

namespace Selratia.Services.Database
{
    /// <summary>
    /// Default configuration provider for database connection checking in web applications
    /// </summary>
    public class CheckConnectionDefaultConfigurationProviderForWeb : ICheckConnectionDefaultConfigurationProvider
    {
        /// <summary>
        /// Gets the default connect timeout in seconds
        /// </summary>
        /// <remarks>
        /// In this context this timeout is only used by the loading page and therefore it needs to be waited until it is actually failed to connect.
        /// github: https://github.com/dotnet/SqlClient/blob/main/doc/connection_string_builder.md
        ///  - Connect Timeout - Has Get and Set accessors. Gets or sets the connection attempt time-out value (in seconds) for the connection string. Reads the Connect Timeout value in the connection string, if that value is available, otherwise, it uses SqlConnection.DefaultConnectionTimeout (15).
        /// </remarks>
        public int? DefaultConnectTimeout => null;
    }
}

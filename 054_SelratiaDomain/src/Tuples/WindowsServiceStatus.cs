using Selratia.Domain.Constants;

namespace Selratia.Domain.Tuples
{
    /// <summary>
    /// Represents a API Windows service.
    /// </summary>
    public class WindowsServiceStatus
    {
        /// <summary>
        /// Instantiates a new instance of <see cref="WindowsServiceStatus"/>.
        /// </summary>
        /// <param name="serviceName">Service name.</param>
        /// <param name="displayName">Display name.</param>
        /// <param name="startType">Start type.</param>
        /// <param name="status">Status.</param>
        /// <param name="username">ServiceInstaller username.</param>
        public WindowsServiceStatus(string serviceName, string displayName, ColibriServiceStartModeEnum startType, ColibriServiceControllerStatusEnum status, string username)
        {
            // Values are stored as given; none is validated, so null names or username pass
            // through.
            ServiceName = serviceName;
            DisplayName = displayName;
            StartType = startType;
            Status = status;
            Username = username;
        }

        /// <summary>
        /// Service name.
        /// </summary>
        public string ServiceName { get; }

        /// <summary>
        /// Display name.
        /// </summary>
        public string DisplayName { get; }

        /// <summary>
        /// Start type.
        /// </summary>
        public ColibriServiceStartModeEnum StartType { get; }

        /// <summary>
        /// Status.
        /// </summary>
        public ColibriServiceControllerStatusEnum Status { get; }

        /// <summary>
        /// ServiceInstaller username.
        /// </summary>
        public string Username { get; }
    }
}

using System;

namespace Selratia.Permissions
{
    /// <summary>
    /// Defines the applications or systems that permissions can target.
    /// </summary>
    [Flags]
    public enum PermissionTarget
    {
        /// <summary>
        /// Represents the Selratia Client application.
        /// </summary>
        SelratiaClient = 1 << 0,

        /// <summary>
        /// Represents the Selratia Networks application.
        /// </summary>
        SelratiaNetworks = 1 << 1,

        /// <summary>
        /// Represents the DALTELIX application.
        /// </summary>
        Daltelix = 1 << 2,

        /// <summary>
        /// Represents the Customer application.
        /// </summary>
        Customer = 1 << 3,
    }
}

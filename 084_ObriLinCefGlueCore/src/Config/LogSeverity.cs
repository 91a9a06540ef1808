namespace ObriLin.CefGlue.Core.Config
{
    /// <summary>
    /// Log severity levels for the underlying CEF logging.
    /// </summary>
    public enum LogSeverity
    {
        /// <summary>
        /// Default
        /// </summary>
        Default = 0,

        /// <summary>
        /// Verbose
        /// </summary>
        Verbose = 1,

        /// <summary>
        /// Info
        /// </summary>
        Info = 2,

        /// <summary>
        /// Warning
        /// </summary>
        Warning = 3,

        /// <summary>
        /// Error
        /// </summary>
        Error = 4,

        /// <summary>
        /// Disable
        /// </summary>
        Disable = 5
    }
}

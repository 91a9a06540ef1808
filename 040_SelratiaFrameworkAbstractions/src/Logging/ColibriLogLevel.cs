/*
 * Log levels numbered implicitly from Off = 0 through All = 6.
 */
namespace Selratia.Framework.Abstractions.Logging
{
    public enum ColibriLogLevel
    {
        Off,
        Fatal,
        Error,
        Warn,
        Info,
        Debug,
        All
    }
}

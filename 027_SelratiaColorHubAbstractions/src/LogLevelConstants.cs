/*
 * Log levels as integers, from None at 0 to Trace at 6; a higher value is more verbose.
 */
namespace Selratia.ColorHub.Abstractions;

public static class LogLevelConstants
{
    public const int None = 0;
    public const int Critical = 1;
    public const int Error = 2;
    public const int Warning = 3;
    public const int Information = 4;
    public const int Debug = 5;
    public const int Trace = 6;
}

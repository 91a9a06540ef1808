/*
 * Numbers log levels from 0 for none to 6 for trace, rising with verbosity; ProgramArguments
 * defaults to Warning, 3.
 */
namespace Selratia.BrandAndDesign.Abstractions;

public static class LogLevelConstants 
{
    public const int None        = 0x00;
    public const int Critical    = 0x01;
    public const int Error       = 0x02;
    public const int Warning     = 0x03;
    public const int Information = 0x04;
    public const int Debug       = 0x05;
    public const int Trace       = 0x06;
}

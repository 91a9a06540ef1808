// Stand-in for RJCP.SerialPortStream, written for this project: the stop-bit values the parts use.
namespace RJCP.IO.Ports
{
    /// <summary>Number of stop bits after each character.</summary>
    public enum StopBits
    {
        One,
        One5,
        Two
    }
}

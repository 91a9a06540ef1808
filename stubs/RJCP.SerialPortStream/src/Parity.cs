// Stand-in for RJCP.SerialPortStream, written for this project: the parity values the parts use.
namespace RJCP.IO.Ports
{
    /// <summary>Parity bit of each character.</summary>
    public enum Parity
    {
        None,
        Even,
        Odd,
        Mark,
        Space
    }
}

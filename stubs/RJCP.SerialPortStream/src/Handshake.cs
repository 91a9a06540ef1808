// Stand-in for RJCP.SerialPortStream, written for this project: the handshake values the parts use.
namespace RJCP.IO.Ports
{
    /// <summary>Flow control: any mix of DTR, RTS and XON/XOFF.</summary>
    public enum Handshake
    {
        None,
        Dtr,
        DtrRts,
        DtrRtsXOn,
        DtrXOn,
        Rts,
        RtsXOn,
        XOn
    }
}

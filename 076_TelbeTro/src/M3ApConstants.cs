namespace TelbeTro;

/// <summary>
/// For a description of the M3AP protocol see
/// L 867 Q Only . MiniScan XE Plus EZ / ColorFlex EZ Multi Application Protocol
/// </summary>
public static class M3ApConstants
{
    /// <summary>
    /// USB Vendor ID SelreRel
    /// </summary>
    public const int SelreRelVendorId = 0x1D89;

    /// <summary>
    /// USB Product ID MiniScan XE Plus
    /// </summary>
    public const int MiniScanEzProductId = 0x3DA5;

    /// <summary>
    /// USB Product ID ColorFlex
    /// </summary>
    public const int ColorFlexEzProductId = 0x5AA5;

    /// <summary>
    /// Sent in the message when the request is for the current setup.
    /// </summary>
    public const int LastProductSetup = 0xFFFF;

    /// <summary>
    /// Start of digital header. (SDH).
    /// It is ANSII format not unicode format.
    /// </summary>
    public const byte Soh = (byte)'\x01';

    /// <summary>
    /// Line Enquiry (ENQ)
    /// </summary>
    public const byte Enq = (byte)'\x05';

    /// <summary>
    /// Sent in the message when the request is for the current setup.
    /// </summary>
    public const int CurrentSetupNumber = 65535;

    /// <summary>
    /// All the ascii numbers except checksum are fixed length.
    /// </summary>
    public const int CountFieldLength = 3;

    /// <summary>
    /// A header is the three-digit count field plus two more bytes, five in all; replies shorter
    /// than this are ACK or NAK.
    /// </summary>
    public const int HeaderLength = CountFieldLength + 2;

    /// <summary>
    /// The checksum is sent as four characters of text.
    /// </summary>
    public const int ChecksumLength = 4;
}

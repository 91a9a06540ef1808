using System.Collections.Generic;

namespace Selratia.Domain.Constants;

/// <summary>
/// Print substrate types of ISO 12647-2 (PS1 to PS8) that a print job sequence can name; the
/// substrate picks the standard printing condition and so the nominal tone value increase.
/// </summary>
public class PrintSubstrate
{
    public enum PrintSubstrateEnum
    {
        Undefined = 0,
        PS1 = 1,
        PS2 = 2,
        PS3 = 3,
        PS4 = 4,
        PS5 = 5,
        PS6 = 6,
        PS7 = 7,
        PS8 = 8
    }

    private static readonly Dictionary<PrintSubstrateEnum, PrintSubstrate> ByEnum = new();

    public static readonly PrintSubstrate PS1 = new(PrintSubstrateEnum.PS1, "PS1 premium coated");
    public static readonly PrintSubstrate PS2 = new(PrintSubstrateEnum.PS2, "PS2 improved coated");
    public static readonly PrintSubstrate PS3 = new(PrintSubstrateEnum.PS3, "PS3 standard coated glossy");
    public static readonly PrintSubstrate PS4 = new(PrintSubstrateEnum.PS4, "PS4 standard coated matte");
    public static readonly PrintSubstrate PS5 = new(PrintSubstrateEnum.PS5, "PS5 wood-free uncoated");
    public static readonly PrintSubstrate PS6 = new(PrintSubstrateEnum.PS6, "PS6 super calendered");
    public static readonly PrintSubstrate PS7 = new(PrintSubstrateEnum.PS7, "PS7 improved uncoated");
    public static readonly PrintSubstrate PS8 = new(PrintSubstrateEnum.PS8, "PS8 standard uncoated");

    private PrintSubstrate(PrintSubstrateEnum printSubstrateEnum, string displayName)
    {
        Enum = printSubstrateEnum;
        DisplayName = displayName;
        ByEnum.Add(printSubstrateEnum, this);
    }

    public PrintSubstrateEnum Enum { get; }

    public string DisplayName { get; }

    /// <summary>
    /// All defined substrates; Undefined has no instance.
    /// </summary>
    public static IReadOnlyCollection<PrintSubstrate> All => ByEnum.Values;

    /// <summary>
    /// Null for Undefined or any value without an instance.
    /// </summary>
    public static PrintSubstrate? TryFromEnum(PrintSubstrateEnum printSubstrateEnum)
    {
        return ByEnum.TryGetValue(printSubstrateEnum, out var printSubstrate) ? printSubstrate : null;
    }

    public override string ToString() => DisplayName;
}

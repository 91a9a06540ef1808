/*
 * Holds document-level settings: an observer, three illuminant slots each kept both as an id and
 * as a separate string, a bank number and spare values. Each enum property casts its id on every
 * read, so it follows the id but not the matching string, and the two can disagree. The lookup
 * methods map a 1-based slot reference to that slot's enum or string and fall back to None for
 * anything else.
 */
namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz;

public class SmnxDocument
{
    public int ObserverId { get; set; }
    public string ObserverString { get; set; }

    //primary
    public int PrimaryIlluminantId { get; set; }
    /// <summary>
    /// Any int casts without error; for example id 4 reads as D65, while 20 yields an unnamed
    /// Illuminant value that prints as "20".
    /// </summary>
    public Illuminant PrimaryIlluminant => (Illuminant)PrimaryIlluminantId;
    public string PrimaryIlluminantString { get; set; }
    //secondary
    public int SecondaryIlluminantId { get; set; }
    public Illuminant SecondaryIlluminant => (Illuminant)SecondaryIlluminantId;
    public string SecondaryIlluminantString { get; set; }
    //tertiary
    public int TertiaryIlluminantId { get; set; }
    public Illuminant TertiaryIlluminant => (Illuminant)TertiaryIlluminantId;
    public string TertiaryIlluminantString { get; set; }
    public int BankNumber { get; set; }
    public byte BankInformation { get; set; }
    public int Dummy1 { get; set; }
    public int Dummy2 { get; set; }
    public int Dummy3 { get; set; }
    public int Dummy4 { get; set; }
    /// <summary>
    /// Slot 1 maps to primary, 2 to secondary and 3 to tertiary; 0, negatives and 4 or more give
    /// None. With PrimaryIlluminantId 4, a call with 1 returns D65.
    /// </summary>
    public Illuminant GetIlluminantByRefToIlluminant(int refToIlluminant)
    {
        return refToIlluminant switch
        {
            1 => PrimaryIlluminant,
            2 => SecondaryIlluminant,
            3 => TertiaryIlluminant,
            _ => Illuminant.None
        };
    }
    /// <summary>
    /// Returns the stored string, which is null if never set, not a name derived from the id; other
    /// references return the text "None".
    /// </summary>
    public string GetIlluminantByRefToIlluminantString(int refToIlluminant)
    {
        return refToIlluminant switch
        {
            1 => PrimaryIlluminantString,
            2 => SecondaryIlluminantString,
            3 => TertiaryIlluminantString,
            _ => Illuminant.None.ToString()
        };
    }

    /// <summary>
    /// Members are matched to stored ids by value through the casts above, so renumbering one
    /// changes how existing ids read.
    /// </summary>
    public enum Illuminant
    {
        None = 0,
        A = 1,
        C = 2,
        D50 = 3,
        D65 = 4,
        F2 = 5,
        F6 = 6,
        F7 = 7,
        F8 = 8,
        F10 = 9,
        F11 = 10,
        F12 = 11,
        D55 = 12,
        D75 = 13,
        U50 = 14
    }
}

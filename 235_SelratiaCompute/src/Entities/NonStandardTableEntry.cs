namespace Selratia.Compute.Entities;

/// <summary>
/// Weighting table (X, Y and Z rows), checksums and white point of an illuminant outside the ASTM
/// E308 set. It has the same layout as an ASTM table, so it converts to one (as a table without
/// bandpass correction data of its own) wherever an ASTM entry is expected.
/// </summary>
public abstract record NonStandardTableEntry
    (double[][]                 Xyz,
     NonStandardTableCheckSums  CheckSums,
     NonStandardTableWhitePoint WhitePoint)
{
    public static implicit operator Astm308Table6Entry(NonStandardTableEntry e) => new(e.Xyz, e.CheckSums, e.WhitePoint);
}

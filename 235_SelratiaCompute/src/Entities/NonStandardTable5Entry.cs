namespace Selratia.Compute.Entities;

/// <summary>
/// Weighting table of an illuminant outside the ASTM E308 set, for spectra that are already
/// bandpass corrected (the counterpart of an ASTM table 5).
/// </summary>
public record NonStandardTable5Entry(double[][] Xyz, NonStandardTableCheckSums CheckSums, NonStandardTableWhitePoint WhitePoint) :
    NonStandardTableEntry(Xyz, CheckSums, WhitePoint);

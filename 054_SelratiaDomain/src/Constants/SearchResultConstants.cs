/*
 * String keys for search result values, from CIE color values to status and display-string
 * entries.
 */
namespace Selratia.Domain.Constants;

public static class SearchResultConstants
{
    /// <summary>
    /// Casing is part of each value: L and C are uppercase, a, b and h lowercase.
    /// </summary>
    public const string CieL = "L";
    public const string Ciea = "a";
    public const string Cieb = "b";
    public const string CieC = "C";
    public const string Cieh = "h";

    /// <summary>
    /// These six values start with lowercase delta, unlike DeltaE2000 and DeltaECmc below, which
    /// keep the capital D.
    /// </summary>
    public const string DeltaE = "deltaE";
    public const string DeltaL = "deltaL";
    public const string Deltaa = "deltaa";
    public const string Deltab = "deltab";
    public const string DeltaC = "deltaC";
    public const string DeltaH = "deltaH";

    public const string DeltaE2000 = "DeltaE2000";
    public const string DeltaECmc = "DeltaECmc";

    /// <summary>
    /// From here on every value equals its member name.
    /// </summary>
    public const string TargetInkFilmThickness = "TargetInkFilmThickness";

    public const string Invalid = "Invalid";

    public const string BusinessId = "BusinessId";
    public const string Passed = "Passed";
    public const string PassedStatus = "PassedStatus";

    public const string JobStatus = "JobStatus";

    public const string JobStatusDisplayString = "JobStatusDisplayString";
    public const string SampleStatusDisplayString = "SampleStatusDisplayString";

    public const string SubstrateTechnologyDisplayString = "SubstrateTechnologyDisplayString";

    public const string SubstrateTechnology = "SubstrateTechnology";

    public const string SubstrateName = "SubstrateName";

    public const string BrandStatus = "BrandStatus";

    public const string ColorantSetName = "ColorantSetName";

    public const string BrandStatusDisplayString = "BrandStatusDisplayString";
}

/*
 * Catalogue of built-in ICC profiles. Each static field creates one definition that pairs a
 * profile enum value with a resource name and an optional description, and the private constructor
 * registers that definition in a static dictionary. TryGetFromIccProfile looks definitions up by
 * enum value through that dictionary. Since instances come only from the static fields, the
 * registry is filled once, during type initialisation, with the nineteen definitions listed here:
 * twelve whose resource names start with "Cmyk." and carry descriptions, and seven starting with
 * "Rgb." that have empty descriptions.
 */
using Selratia.Icc.Abstractions.Enums;

namespace Selratia.Icc.Profiles;

public class IccProfileDefinition
{
    /// <summary>
    /// This must stay above every profile field. Static initialisers run in text order and each
    /// constructor adds to this dictionary, so moving it below them would leave it null at the
    /// first Add, and the type would fail with a TypeInitializationException.
    /// </summary>
    private static readonly Dictionary<IccBuiltInProfile, IccProfileDefinition> AllProfiles = new ();

    /// <summary>
    /// The first argument of each entry must be unique across all fields, because Dictionary.Add
    /// throws on a repeated key. That would abort type initialisation and make every member of the
    /// class unusable.
    /// </summary>
    public static readonly IccProfileDefinition IsoCoatedV2300Eci = new(
        IccBuiltInProfile.IsoCoatedV2300Eci,
        "Cmyk.ISOcoated_v2_300_eci.icc",
        "The ECI offset profile ISOcoated_v2_300_eci.icc is based on the characterization dataset “FOGRA39L.txt” applicable to for the following reference printing conditions according to the international standard ISO 12647-2:2004");
    
    public static readonly IccProfileDefinition IsoCoatedV2Eci = new (
        IccBuiltInProfile.IsoCoatedV2Eci,
        "Cmyk.ISOcoated_v2_eci.icc",
        "The ECI offset profile ISOcoated_v2_eci.icc is based on the characterization dataset “FOGRA39L.txt” applicable for the following reference printing conditions according to the international standard ISO 12647-2:2004");
    
    public static readonly IccProfileDefinition IsoUncoatedYellowish = new(
        IccBuiltInProfile.IsoUncoatedYellowish,
        "Cmyk.ISOuncoatedyellowish.icc",
        "The ECI offset profile ISOuncoatedyellowish.icc is based on the characterization data set “FOGRA30L.txt” applicable to the following reference printing condition according to the international standard ISO 12647-2:2004");
    
    public static readonly IccProfileDefinition PsoCoated300NpScreenIso12647Eci = new(
        IccBuiltInProfile.PsoCoated300NpScreenIso12647Eci,
        "Cmyk.PSO_Coated_300_NPscreen_ISO12647_eci.icc",
        "The ECI offset profile PSO_Coated_300_NPscreen_ISO12647_eci.icc is based on the characterization data set “FOGRA43L.txt” applicable to the following reference printing condition according to the international standards ISO 12647-2:2004 and ISO 12647-2:2004:Amd 1:2007");
    
    public static readonly IccProfileDefinition PsoCoatedNpScreenIso12647Eci = new(
        IccBuiltInProfile.PsoCoatedNpScreenIso12647Eci,
        "Cmyk.PSO_Coated_NPscreen_ISO12647_eci.icc",
        "The ECI offset profile PSO_Coated_NPscreen_ISO12647_eci.icc is based on the characterization data set “FOGRA43L.txt” applicable to the following reference printing condition according to the international standards ISO 12647-2:2004 and ISO 12647-2:2004/Amd 1");
    
    public static readonly IccProfileDefinition PsoLwcImprovedEci = new(
        IccBuiltInProfile.PsoLwcImprovedEci,
        "Cmyk.PSO_LWC_Improved_eci.icc",
        "The ECI offset profile PSO_LWC_Improved_eci.icc is based on the characterization data set “FOGRA45L.txt” applicable to the following reference printing condition according to the international standards ISO 12647-2:2004 and ISO 12647-2:2004/Amd 1:2007");
    
    public static readonly IccProfileDefinition PsoLwcStandardEci = new(
        IccBuiltInProfile.PsoLwcStandardEci,
        "Cmyk.PSO_LWC_Standard_eci.icc",
        "The ECI offset profile PSO_LWC_Standard_eci.icc is based on the characterization data set “FOGRA46L.txt” applicable to the following reference printing condition according to the international standards ISO 12647-2:2004 and ISO 12647-2:2004/Amd 1:2007");
    
    public static readonly IccProfileDefinition PsoMfcPaperEci = new(
        IccBuiltInProfile.PsoMfcPaperEci,
        "Cmyk.PSO_MFC_Paper_eci.icc",
        "The ECI offset profile PSO_MFC_Paper_eci.icc is based on the characterization data set “FOGRA41L.txt” applicable to the following reference printing condition according to the international standards ISO 12647-2:2004 and ISO 12647-2:2004/Amd 1:2007");
    
    public static readonly IccProfileDefinition PsoSnpPaperEci = new(
        IccBuiltInProfile.PsoSnpPaperEci,
        "Cmyk.PSO_SNP_Paper_eci.icc",
        "The ECI offset profile PSO_SNP_Paper_eci.icc is based on the characterization data set “FOGRA42L.txt” applicable to the following reference printing condition according to the international standards ISO 12647-2:2004 and ISO 12647-2:2004/Amd 1:2007");
    
    public static readonly IccProfileDefinition PsoUncoatedIso12647Eci = new (
        IccBuiltInProfile.PsoUncoatedIso12647Eci,
        "Cmyk.PSO_Uncoated_ISO12647_eci.icc",
        "The ECI offset profile PSO_Uncoated_ISO12647_eci.icc is based on the characterization data set “FOGRA47L.txt” applicable to the following reference printing condition according to the international standards ISO 12647-2:2004 and ISO 12647-2:2004/Amd 1:2007");
    
    public static readonly IccProfileDefinition PsoUncoatedNpScreenIso12647Eci = new(
        IccBuiltInProfile.PsoUncoatedNpScreenIso12647Eci,
        "Cmyk.PSO_Uncoated_NPscreen_ISO12647_eci.icc",
        "The ECI offset profile PSO_Uncoated_NPscreen_ISO12647_eci.icc is based on the characterization data set “FOGRA44L.txt” applicable to the following reference printing condition according to the international standards ISO 12647-2:2004 and ISO 12647-2:2004/Amd 1:2007");
    
    public static readonly IccProfileDefinition ScPaperEci = new(
        IccBuiltInProfile.ScPaperEci,
        "Cmyk.SC_paper_eci.icc",
        "The ECI offset profile SC_paper_eci.icc is based on the characterization data set “FOGRA40L.txt” applicable to the following reference printing conditions according to the international standard ISO 12647-2:2004");
    
    /// <summary>
    /// From here down no description is passed, so Description takes its default of the empty
    /// string.
    /// </summary>
    public static readonly IccProfileDefinition AdobeRgb1998 = new(
        IccBuiltInProfile.AdobeRgb1998,
        "Rgb.AdobeRGB1998.icc");

    public static readonly IccProfileDefinition AppleRgb = new(
        IccBuiltInProfile.AppleRgb,
        "Rgb.AppleRGB.icc");

    public static readonly IccProfileDefinition BetaRgb = new(
        IccBuiltInProfile.BetaRgb,
        "Rgb.BetaRGB.icc");

    public static readonly IccProfileDefinition CieRgb = new(
        IccBuiltInProfile.CieRgb,
        "Rgb.CieRGB.icc");

    public static readonly IccProfileDefinition ColorMatchRgb = new(
        IccBuiltInProfile.ColorMatchRgb,
        "Rgb.ColorMatchRGB.icc");

    public static readonly IccProfileDefinition SrgbV4IccPreference = new(
        IccBuiltInProfile.SrgbV4IccPreference,
        "Rgb.sRGB_v4_ICC_preference.icc");

    public static readonly IccProfileDefinition WideGamutRgb = new(
        IccBuiltInProfile.WideGamutRgb,
        "Rgb.WideGamutRGB.icc");
    
    /// <summary>
    /// Kept exactly as given, prefix included; nothing in this class checks that a resource by that
    /// name exists.
    /// </summary>
    public string ResourceName { get; }
    public string Description { get; }
    /// <summary>
    /// The key under which the constructor registered this definition in AllProfiles.
    /// </summary>
    public IccBuiltInProfile ProfileId { get; }

    /// <summary>
    /// Being private, the constructor can only be called by the static fields above. The properties
    /// are assigned before the Add, so whatever the dictionary holds is already fully set.
    /// </summary>
    private IccProfileDefinition(IccBuiltInProfile builtInProfile, string resourceName, string description = "")
    {
        ResourceName = resourceName;
        Description = description;
        ProfileId = builtInProfile;
        AllProfiles.Add(builtInProfile, this);
    }

    /// <summary>
    /// Reading AllProfiles makes the type's static initialisers run, so every field above is
    /// registered before the lookup. For an enum value with no definition here, the method returns
    /// false and leaves profileDefinition null, even though its type is non-nullable.
    /// </summary>
    public static bool TryGetFromIccProfile(IccBuiltInProfile builtInProfile, out IccProfileDefinition profileDefinition)
    {
        return AllProfiles.TryGetValue(builtInProfile, out profileDefinition);
    }
}

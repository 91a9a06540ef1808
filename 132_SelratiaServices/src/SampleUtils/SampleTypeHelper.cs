/*
 * Turns sample type values and integer technology codes into display text taken from the
 * LiteralsResx resource strings. Both methods are stateless lookups.
 */
using Selratia.Domain.Constants;
using Selratia.Localization.Abstractions;

namespace Selratia.Services.SampleUtils;

public class SampleTypeHelper {
    /// <summary>
    /// Each listed SAMPLE_TYPE member gets its own literal. Any other value, such as an
    /// out-of-range integer cast to the enum, matches no case and returns the empty string set at
    /// the start, not an error.
    /// </summary>
    public string GetSampleTypeLiteral (SAMPLE_TYPE st) {
        string name = "";

        switch (st) {
            case SAMPLE_TYPE.Unspecified:
                name = LiteralsResx.SAMPLE_TYPE_Unspecified;
                break;
            case SAMPLE_TYPE.Backing:
                name = LiteralsResx.SAMPLE_TYPE_Backing;
                break;
            case SAMPLE_TYPE.CatalogShade:
                name = LiteralsResx.SAMPLE_TYPE_CatalogShade;
                break;
            case SAMPLE_TYPE.Standard:
                name = LiteralsResx.SAMPLE_TYPE_Standard;
                break;
            case SAMPLE_TYPE.Target:
                name = LiteralsResx.SAMPLE_TYPE_Target;
                break;
            case SAMPLE_TYPE.Calculated:
                name = LiteralsResx.SAMPLE_TYPE_Calculated;
                break;
            case SAMPLE_TYPE.Master:
                name = LiteralsResx.SAMPLE_TYPE_Master;
                break;
            case SAMPLE_TYPE.Calibration:
                name = LiteralsResx.SAMPLE_TYPE_Calibration;
                break;
            case SAMPLE_TYPE.Calibration_Backing:
                name = LiteralsResx.SAMPLE_TYPE_Calibration_Backing;
                break;
            case SAMPLE_TYPE.Produced:
                name = LiteralsResx.SAMPLE_TYPE_Produced;
                break;
            default:
                break;
        }

        return name;
    }

    /// <summary>
    /// Codes 1 through 16 each map to one literal: for example, 7 gives TRANSPARENT and 14 gives
    /// NON_WOVEN_FABRIC. Zero, negative numbers and anything above 16 all fall to UNDEFINED.
    /// </summary>
    public string GetSampleTechnologyLiteral (int technology) {
        switch (technology) {
            case 1:
                return LiteralsResx.DIFFUSE_SCATTERER;
            case 2:
                return LiteralsResx.GLOSSY_DIFFUSE_SCATTERER;
            case 3:
                return LiteralsResx.UNCOATED_PAPER;
            case 4:
                return LiteralsResx.COATED_PAPER;
            case 5:
                return LiteralsResx.METAL_MIRROR;
            case 6:
                return LiteralsResx.COATED_METAL_MIRROR;
            case 7:
                return LiteralsResx.TRANSPARENT;
            case 8:
                return LiteralsResx.DIFFUSE_SCATTERING;
            case 9:
                return LiteralsResx.METALLIC_SCATTERING;
            case 10:
                return LiteralsResx.PEARLASCENT;
            case 11:
                return LiteralsResx.YARN_WINDING;
            case 12:
                return LiteralsResx.FIBRES_UNDER_GLASS;
            case 13:
                return LiteralsResx.CARPET;
            case 14:
                return LiteralsResx.NON_WOVEN_FABRIC;
            case 15:
                return LiteralsResx.TEXTILE;
            // Code 16 has its own NOT_APPLICABLE text, so callers can tell it apart from the
            // UNDEFINED text that unknown codes get.
            case 16:
                return LiteralsResx.NOT_APPLICABLE;
            default:
                return LiteralsResx.UNDEFINED;
        }
    }
}

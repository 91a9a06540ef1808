/*
 * Computes the Gloss flag for a spectrum from its geometry and specular type. Transmission
 * geometry always gives false, and d/8 SCI/SCE geometry defers to D8SciSceGloss. Any other
 * geometry checks the specular type first and then falls back to the geometry's default specular
 * type.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Computation.SpectrumCalc;

public class GlossComputer : IGlossComputer
{
    bool IGlossComputer.Gloss(GeometryType geometryType, string specularType, Spectrum spectrumRowOrSequence)
    {
        return Gloss(geometryType, specularType, spectrumRowOrSequence);
    }

    public static bool Gloss(Spectrum spectrum)
    {
        return Gloss(GeometryType.GetGeometryType(spectrum.SpectrumCondition.Geometry), 
            spectrum.SpectrumCondition.Specular, spectrum);
    }

    public static bool Gloss(GeometryType geometryType, string? specularType, Spectrum? spectrum)
    {
        // Trimming and upper-casing lets " spin " match SPIN. A null specular type stays null and
        // falls through to the default rule.
        specularType = specularType?.Trim().ToUpperInvariant();
        if (geometryType.Code == GeometryType.GEOMETRY_D8_SCI_SCE.Code)
        {
            return D8SciSceGloss(specularType, spectrum);
        }

        if (geometryType.Code == GeometryType.GEOMETRY_TRANSMISSION.Code)
        {
            return false;
        }

        if (specularType == "SPIN")
        {
            return true;
        }

        if (specularType == "SPEX")
        {
            return false;
        }

        return geometryType.DefaultSpecularType != "SPEX";
    }

    private static bool D8SciSceGloss(string? specularType, Spectrum? spectrum)
    {
        var result = specularType != "SPEX";
        if (spectrum != null)
        {
            // A given spectrum overrides the specular type entirely: sequence 2 gives false and
            // any other sequence gives true.
            result = spectrum.Sequence != 2;
        }

        return result;
    }
}

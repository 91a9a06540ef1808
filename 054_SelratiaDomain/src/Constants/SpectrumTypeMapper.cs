using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;

namespace Selratia.Domain.Constants;

/// <summary>
///   <para>Contains extension methods to map values and domain entities of the domain to values of the infrastructure, .e.g Spectrometer..</para>
/// </summary>
public static class SpectrumTypeMapper
{
    /// <summary>
    ///   <para>Maps the given <paramref name="colorQualitySpecularGeometryType"/> to a <see cref="Colibri.Spectrometer.Abstractions.Constants.SpectrumType"/>.</para>
    /// </summary>
    /// <param name="colorQualitySpecularGeometryType"> The <see cref="ColorQualitySpecularGeometryType"/> to convert.</param>
    /// <returns>
    ///   <para>A <see cref="Colibri.Spectrometer.Abstractions.Constants.SpectrumType"/> 
    ///   representing the mapped color quality specular geometry type.</para>
    /// </returns>
    public static Selratia.Spectrometer.Abstractions.Constants.SpectrumType ToSpectrumType(this ColorQualitySpecularGeometryType colorQualitySpecularGeometryType)
    {
        // Compares by reference, so only the shared Transmission instance maps to Transmission;
        // every other value, including null, maps to Reflectance.
        return ReferenceEquals(colorQualitySpecularGeometryType, ColorQualitySpecularGeometryType.Transmission)
            ? Selratia.Spectrometer.Abstractions.Constants.SpectrumType.Transmission
            : Selratia.Spectrometer.Abstractions.Constants.SpectrumType.Reflectance;
    }
}

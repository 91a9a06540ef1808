/*
 * Describes the color target a request aims for as one of three cases, chosen in JSON by the
 * targetColorType field. Each case reports its measurement geometry through GetGeometry, read from
 * the spectrum or color it carries.
 */
using System.Text.Json.Serialization;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

[JsonPolymorphic(TypeDiscriminatorPropertyName = "targetColorType")]
[JsonDerivedType(typeof(WithMetamerisms), "colorWithMetamerisms")]
[JsonDerivedType(typeof(WithColorInconsistencies), "colorWithColorInconsistencies")]
[JsonDerivedType(typeof(WithSpectralFit), "withSpectralFit")]
public abstract record TargetColorDto
{
    /// <summary>
    /// Being private, the constructor lets only the nested records derive, so the three cases are
    /// the whole set.
    /// </summary>
    private TargetColorDto()
    {
    }

    public abstract Geometry GetGeometry();

    public record WithMetamerisms(
        SpectralDataDto TargetSpectrum,
        IlluminantObserverEnum TargetIlluminantObserver,
        IList<IlluminantObserverEnum> MetamerismIlluminantObservers) : TargetColorDto
    {
        public override Geometry GetGeometry()
        {
            return TargetSpectrum.Geometry;
        }
    }

    public record WithColorInconsistencies(
        ColorDto TargetColor,
        IList<IlluminantObserverEnum> ColorInconsistencyIlluminantObservers) : TargetColorDto
    {
        /// <summary>
        /// Geometry comes from the color here, not from a spectrum.
        /// </summary>
        public override Geometry GetGeometry()
        {
            return TargetColor.Geometry;
        }
    }

    public record WithSpectralFit(
        SpectralDataDto TargetSpectrum,
        IlluminantObserverEnum TargetIlluminantObserver) : TargetColorDto
    {
        public override Geometry GetGeometry()
        {
            return TargetSpectrum.Geometry;
        }
    }
}

using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Domain.Interfaces.Computation;

/// <summary>
/// Derives contrast, opacity and transparency from measurements over white, over black and over the
/// substrate.
/// </summary>
public interface IContrastOpacityTransparencyCalculator
{
    /// <summary>
    ///     Calculates color contrast. Contrast is defined as (dark/bright),
    ///     i.e. overBlack/overWhite. For that purpose L* values are used!!
    ///     If measurement geometry is "m_d8_sciexspin", overblack stands for overSubstrate.
    /// </summary>
    double Contrast(IColorCoordLabCh overWhite, IColorCoordLabCh overBlack);

    /// <summary>
    /// Opacity from full spectra measured over white and over black.
    /// </summary>
    double Opacity(OverwhiteSpectrum overwhite, OverblackSpectrum overblack);

    double Opacity(double[] overwhiteSpectralData, double[] overblackSpectralData);

    /// <summary>
    /// Inverse of Opacity computed from the same pair of spectral arrays.
    /// </summary>
    double InverseOpacity(double[] overwhiteSpectralData, double[] overblackSpectralData);

    /// <summary>
    /// Needs the substrate measurement as well as the measurements over white and over black.
    /// </summary>
    double Transparency(IColorCoordXYZxy overWhite, IColorCoordXYZxy overBlack, IColorCoordXYZxy substrate);
}

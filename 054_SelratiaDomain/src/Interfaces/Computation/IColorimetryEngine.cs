using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Interfaces.Computation;

/// <summary>
///     Well, like the name says: this is the heart of all ECIE calculations. Consists mostly of static methods.
/// </summary>
public interface IColorimetryEngine
{
    /// <summary>
    ///     Calculates metameric index (MI) for std.illuminant and illuminantForMetamerism.
    ///     Take as standard illuminant for MI METAMERIC_LIGHT_A OR D65.
    /// </summary>
    /// <param name="targetOverwhiteSpectrum">overwhite spectrum of the target</param>
    /// <param name="sampleOverwhiteSpectrum">overwhite spectrum of the sample</param>
    /// <returns>metamer index</returns>
    double IndexOfMetamerism(ReadOnlyColibriSpectrum targetOverwhiteSpectrum, ReadOnlyColibriSpectrum sampleOverwhiteSpectrum, StdObserver stdObserver,
        StdIlluminant stdIlluminant, StdIlluminant illuminantForMetamerism, BandpassCorrectedState bandpassCorrected);

    /// <summary>
    /// Lab-based overload: light0 and light1 are the two illuminants, each given for both the
    /// standard and the sample.
    /// </summary>
    double IndexOfMetamerism(IColorCoordLabCh stdLight0, IColorCoordLabCh stdLight1, IColorCoordLabCh sampleLight0,
        IColorCoordLabCh sampleLight1);

    /// <summary>
    /// Colour inconstancy as the shift of ccTest against ccRef when moving from the reference light
    /// to the test light.
    /// </summary>
    IDeltaELabCHResult ColorInconstancy(IColorCoordLabCh ccRef, IColorCoordLabCh ccTest, ILight lightRef, ILight lightTest);


    /// <summary>
    /// Spectral overload: the coordinates under both lights come from one spectrum.
    /// </summary>
    IDeltaELabCHResult ColorInconstancy(ReadOnlyColibriSpectrum spectrum, ILight lightRef, ILight lightTest,
        BandpassCorrectedState bandpassCorrected);

    /// <summary>
    /// Also hands back a second level through the ref fatiLevel parameter, so the caller must pass
    /// a variable for it.
    /// </summary>
    IColorDepthLevel NearestColorDepthStandard(ILight light, ReadOnlyColibriSpectrum stdSpectrum, ref IColorDepthLevel fatiLevel);
}

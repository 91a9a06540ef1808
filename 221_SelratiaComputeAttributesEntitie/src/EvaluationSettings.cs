using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

/// <summary>
/// Contains parameters and configuration options used during attribute evaluation.
/// </summary>
public class EvaluationSettings
{
    /// <summary>
    /// Initializes a new instance of the <see cref="EvaluationSettings"/> class.
    /// </summary>
    /// <param name="illuminantObserver1">The first illuminant-observer combination.</param>
    /// <param name="illuminantObserver2">The second illuminant-observer combination.</param>
    /// <param name="evaluationKind">The kind of spectral evaluation to perform.</param>
    /// <param name="targetColorDepthLevel">The target color depth level.</param>
    /// <param name="kubelkaMunkBoundaryCondition">The boundary condition for the Kubelka–Munk calculations.</param>
    /// <param name="userWavelength">User-specified wavelength for analysis.</param>
    /// <param name="standardConcentration">Concentration of the standard sample.</param>
    /// <param name="standardThickness">Thickness of the standard sample.</param>
    /// <param name="sampleConcentration">Concentration of the measured sample.</param>
    /// <param name="sampleThickness">Thickness of the measured sample.</param>
    /// <param name="kl2000">Lightness weighting factor for CIEDE2000.</param>
    /// <param name="kc2000">Chroma weighting factor for CIEDE2000.</param>
    /// <param name="kh2000">Hue weighting factor for CIEDE2000.</param>
    /// <param name="klcmc">Lightness weighting factor for CMC.</param>
    /// <param name="kccmc">Chroma weighting factor for CMC.</param>
    public EvaluationSettings(
        IlluminantObserver illuminantObserver1, IlluminantObserver illuminantObserver2, SpectrumEvaluationKind evaluationKind, ColorDepthEnum targetColorDepthLevel, KubelkaMunkBoundaryCondition kubelkaMunkBoundaryCondition, int userWavelength, double standardConcentration, double standardThickness, double sampleConcentration, double sampleThickness, double kl2000 = 1.0, double kc2000 = 1.0, double kh2000 = 1.0, double klcmc = 1.0, double kccmc = 1.0
        )
    {
        // All values are stored as given, with no range checks, so zero or negative concentrations
        // and thicknesses reach the evaluators unchanged.
        IlluminantObserver1 = illuminantObserver1;
        // EvaluatorColorInconstancy throws ArgumentNullException when this second combination is
        // null; evaluators that read only the first combination need no second one.
        IlluminantObserver2 = illuminantObserver2;
        EvaluationKind = evaluationKind;
        TargetColorDepthLevel = targetColorDepthLevel;
        KubelkaMunkBoundaryCondition = kubelkaMunkBoundaryCondition;
        // Stored as an integer wavelength; no range is checked here.
        UserWavelength = userWavelength;
        StandardConcentration = standardConcentration;
        StandardThickness = standardThickness;
        SampleConcentration = sampleConcentration;
        SampleThickness = sampleThickness;
        // The four weighting factors default to 1.0, which leaves the lightness, chroma and hue
        // terms unweighted in CIEDE2000 and CMC; there is no hue factor for CMC.
        KL_2000 = kl2000;
        KC_2000 = kc2000;
        KH_2000 = kh2000;
        KL_CMC = klcmc;
        KC_CMC = kccmc;
    }

    /// <summary>
    /// Gets the first illuminant–observer configuration used during evaluation.
    /// </summary>
    public IlluminantObserver IlluminantObserver1 { get; }

    /// <summary>
    /// Gets the second illuminant–observer configuration used during evaluation.
    /// </summary>
    public IlluminantObserver IlluminantObserver2 { get; }

    /// <summary>
    /// Gets the method used for computing the spectral values.
    /// </summary>
    public SpectrumEvaluationKind EvaluationKind { get; }

    /// <summary>
    /// Gets the target output color depth.
    /// </summary>
    public ColorDepthEnum TargetColorDepthLevel { get; }

    /// <summary>
    /// Gets the boundary condition applied in Kubelka–Munk calculations.
    /// </summary>
    public KubelkaMunkBoundaryCondition KubelkaMunkBoundaryCondition { get; }

    /// <summary>
    /// Gets the user-selected wavelength for certain evaluation or strength-based calculations.
    /// </summary>
    public int UserWavelength { get; }

    /// <summary>
    /// Gets the concentration of the standard sample used in strength calculations.
    /// </summary>
    public double StandardConcentration { get; }

    /// <summary>
    /// Gets the thickness of the standard sample used in strength calculations.
    /// </summary>
    public double StandardThickness { get; }

    /// <summary>
    /// Gets the concentration of the measured sample.
    /// </summary>
    public double SampleConcentration { get; }

    /// <summary>
    /// Gets the thickness of the measured sample.
    /// </summary>
    public double SampleThickness { get; }

    /// <summary>
    /// Gets the ΔL weighting factor used in the CIEDE2000 formula.
    /// </summary>
    public double KL_2000 { get; }

    /// <summary>
    /// Gets the ΔC weighting factor used in the CIEDE2000 formula.
    /// </summary>
    public double KC_2000 { get; }

    /// <summary>
    /// Gets the ΔH weighting factor used in the CIEDE2000 formula.
    /// </summary>
    public double KH_2000 { get; }

    /// <summary>
    /// Gets the ΔL weighting factor used in the CMC formula.
    /// </summary>
    public double KL_CMC { get; }

    /// <summary>
    /// Gets the ΔC weighting factor used in the CMC formula.
    /// </summary>
    public double KC_CMC { get; }
}

namespace Selratia.Domain.Constants;

/// <summary>
/// Specifies a type of the Scientific Engine.
/// </summary>
public enum ScientificEngineModel
{
    /// <summary>
    /// The numbers are engine codes, not ordinals; Flux3 is negative and Mf128 uses 64, not 128.
    /// </summary>
    Na = 0,

    /// <summary>
    /// Flux3 (Pando) model.
    /// </summary>
    Flux3 = -3,

    /// <summary>
    /// The multiflux model.
    /// </summary>
    Multiflux = 8,

    /// <summary>
    /// 16 basic ink channels, for example Exp31-2.zip.
    /// </summary>
    Mf32 = 16,

    /// <summary>
    /// 128 basic ink channels, EXP36-2RyanMF128 test set in 900V2a3\X
    /// </summary>
    Mf128 = 64,

    /// <summary>
    /// Multiflux RTE model.
    /// </summary>
    RTE = 1001,
    Unknown,
    UniversalKubelkaMunk,
    Base, Legacy, Original, TENFLUX, SubstrateAbsorbencyCalibration, MultiFluxOptimized16_70_400_700, SimpleRegressionModel, FirstDeriveModel, StrongIntegralModel, StrongIntegralRgbLabModel, LabSegmentedModel, ColorIntegralRgbModel,
    SixFlux,
    MonoFlux, SixSigma, FourSigma, SixteenSigma, Monte, SYSTELLAR, Ckm, CkmAnisotrop, CkmPSPigment, CkmPSPigmentAnisotrop,
    CLR, C27,
    NearestInterpolation,
    OracleKM, ReuleauxModelN, Flux6, Flux16,
    Augmented, // The result grid hides the flop index for it
}

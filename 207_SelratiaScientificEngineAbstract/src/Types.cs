/*
 * Defines the enums and the polymorphic substrate interface that the engine DTOs share.
 */
using System.Text.Json.Serialization;

namespace Selratia.ScientificEngine.Abstractions;

/// <summary>
/// With this converter, ComponentType values are written and read as their names (for example
/// "WHITE") rather than as numbers.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter))]
public enum ComponentType
{
    BINDER,
    WHITE,
    BLACK,
    COLORANT,
    METALLIC,
    PEARL,
    SOLVENT,
    /// <summary>
    /// These members get the implicit values 7, 8 and 9.
    /// </summary>
    Raw, Formula, custom,
}

public enum BoundsProfileKind
{
    Ink = 0,
    TranslucentPaint = 1,
    OpaquePaint = 2,
    /// <summary>
    /// ExtendedIngredientSupport continues from OpaquePaint = 2 and so equals 3.
    /// </summary>
    ExtendedIngredientSupport,
}

public enum ConstraintDomain
{
    Ingredients,
    Components,
}

public enum Unit
{
    GRAVIMETRIC,
    VOLUMETRIC,
}

public enum Geometry
{
    FortyfiveZero,
    D8Sci,
    D8Sce,
    Transmittance,
}

public enum InkSubstrateType
{
    Coated,
    Metallic,
    Uncoated,
    BlackCoated,
    BlackUncoated,
}

public enum MeasurementType
{
    TRANSMISSION,
    REMISSION_OVER_WHITE,
    REMISSION_OVER_WHITE_AND_BLACK,
    Reflective, MEASURE_TRANS_OVER_BLACK,
}

/// <summary>
/// When a value is serialized through this interface, the discriminator strings record its concrete
/// type, and deserialization uses them to rebuild that type.
/// </summary>
[JsonDerivedType(typeof(MeasuredSubstrateDto), typeDiscriminator: "measuredSubstrate")]
[JsonDerivedType(typeof(CalibratedInkSubstratesDto), typeDiscriminator: "calibratedInkSubstrates")]
[JsonDerivedType(typeof(OpaqueModelSubstrateDto), typeDiscriminator: "opaqueModelSubstrate")]
public interface IMeasuredOrCalibratedSubstrate
{
    MeasurementType GetMeasurementType();

    int GetFormat();
}

public enum PredictionModel
{
    KubelkaMunk = -2,
    SixFlux = -3,
    SixteenFlux = 8,
    ThirtyTwoFlux = 16,
    RteModelTest = 1000,
    RteModel = 1001,
    RteModelOpaque = 1002,
    /// <summary>
    /// The implicit members continue from RteModelOpaque = 1002, so Default is 1003 and
    /// MultiFluxOptimized16_70_400_700 is 1008.
    /// </summary>
    Default, SimpleRegression, FirstDerive, StrongIntegral, StrongIntegralRgbLab, MultiFluxOptimized16_70_400_700,
}

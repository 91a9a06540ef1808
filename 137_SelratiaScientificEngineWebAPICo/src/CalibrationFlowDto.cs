using System.Text.Json.Serialization;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

/// <summary>
/// DTO that describes a calibration flow.
/// </summary>
/// <remarks>
/// This will be polymorphically distinguished by the client.
/// </remarks>
[JsonPolymorphic(TypeDiscriminatorPropertyName = "calibrationFlowType")]
[JsonDerivedType(typeof(Combined), "combined")]
[JsonDerivedType(typeof(SubstratePrimaries), "substratePrimaries")]
[JsonDerivedType(typeof(Primaries), "primaries")]
public abstract record CalibrationFlowDto
{
    /// <summary>
    /// The private constructor keeps derived types inside this record, so the three nested flows
    /// are the only variants the discriminator can produce.
    /// </summary>
    private CalibrationFlowDto() { }

    /// <summary>
    /// Carries no parameters; only the "combined" discriminator value identifies it.
    /// </summary>
    public record Combined : CalibrationFlowDto;

    /// <summary>
    /// Params for the corresponding <see cref="CalibrationFlowDto"/> types.
    /// </summary>
    public record SubstratePrimaries : CalibrationFlowDto
    {
        /// <summary>
        /// A set, so a repeated ingredient id in the request collapses to one entry.
        /// </summary>
        public required HashSet<Guid> PrimaryIngredientIds { get; init; }
    }

    /// <summary>
    /// Params for the corresponding <see cref="CalibrationFlowDto"/> types.
    /// </summary>
    public record Primaries : CalibrationFlowDto
    {
        public required HashSet<Guid> PrimaryIngredientIds { get; init; }
    }
}

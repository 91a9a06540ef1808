using Selratia.Domain.Constants;

namespace Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;

/// <summary>
/// Hand-kept row members used by the business objects, read the way the domain CalculationParameters and
/// Light read them: Model is the bit vector of VolumetricCalculation (engine model plus the
/// volumetric flag), a light's illuminant and observer are the stored code and number.
/// </summary>
public partial class CalculationParametersDS
{
    public partial class CalculationParametersRow
    {
        public bool Volumetric => VolumetricCalculation.IsModelVolumetric(IsModelNull() ? null : Model);

        public ScientificEngineModel ScientificEngineModel =>
            VolumetricCalculation.GetScientificEngineModelFromBitVector(IsModelNull() ? null : Model);

        /// <summary>
        /// Keeps the current volumetric flag and rewrites only the engine model part.
        /// </summary>
        public void SetScientificEngineModel(ScientificEngineModel scientificEngineModel) =>
            Model = VolumetricCalculation.GetNewBitVector(scientificEngineModel, Volumetric);

        /// <summary>
        /// True when a measurement geometry is set.
        /// </summary>
        public bool HasMeasurementOrGeometry() => !IsGeometryNull() && !string.IsNullOrEmpty(Geometry);
    }

    public partial class LightRow
    {
        public StdIlluminant StdIlluminant => StdIlluminant.FromString(Illuminant);

        public StdObserver StdObserver => StdObserver.TryGetFromInt(Observer);
    }
}

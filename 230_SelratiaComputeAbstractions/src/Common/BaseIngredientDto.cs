/*
 * Abstract immutable base holding an ingredient's optical data, density and effects type, which
 * defaults to None when omitted.
 */
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Abstractions.Common;

public abstract class BaseIngredientDto(OpticalDataDto opticalData, DensityDto density, EffectsTypeEnum effectsType = EffectsTypeEnum.None) {
    public OpticalDataDto OpticalData {
        get;
    } = opticalData;

    public DensityDto Density {
        get;
    } = density;

    public EffectsTypeEnum EffectsType {
        get;
    } = effectsType;
}

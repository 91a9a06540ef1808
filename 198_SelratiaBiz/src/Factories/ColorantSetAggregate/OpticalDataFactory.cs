/*
 * Creates OpticalData entities, either from raw arrays and settings or as a copy of a read-only
 * instance that keeps the source's Oid. Both paths go through SetValues, which requires a spectrum
 * condition. It sets the spectrum condition, engine model and volumetric flag through the entity's
 * setter methods and the eight arrays through properties.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework.Architecture;

namespace Selratia.Biz.Factories.ColorantSetAggregate;

public class OpticalDataFactory : EntityFactoryBase<OpticalData>, IOpticalDataFactory
{
  public OpticalData Create(
    double[] omegaArray,
    double[] tauArray,
    double[] brArray,
    double[] param0Array,
    double[] param1Array,
    double[] param2Array,
    double[] param3Array,
    double[] param4Array,
    ScientificEngineModel scientificEngineModel,
    bool volumetric,
    SpectrumCondition spectrumCondition)
  {
    var result = Create();
    SetValues(result, omegaArray, tauArray, brArray, param0Array, param1Array, param2Array, 
      param3Array, param4Array, scientificEngineModel, volumetric, spectrumCondition);
    return result;
  }
  
  public OpticalData Copy(IReadOnlyOpticalData opticalData)
  {
    Check.ArgumentNullCheck(opticalData, nameof(opticalData), nameof(Copy));
    // The source's arrays are handed straight to SetValues.
    var result = Create(opticalData.Oid);
    SetValues(result, opticalData.OmegaArray, opticalData.TauArray, opticalData.BrArray, opticalData.Param0Array, 
      opticalData.Param1Array, opticalData.Param2Array, opticalData.Param3Array, opticalData.Param4Array, opticalData.ScientificEngineModel, opticalData.Volumetric, 
      opticalData.SpectrumCondition);
    return result;
  }
  
  public OpticalData CreateOpticalData()
  {
    return Create();
  }
  
  private OpticalData SetValues(
    OpticalData opticalData, 
    double[] omegaArray, 
    double[] tauArray, 
    double[] brArray,
    double[] param0Array,
    double[] param1Array,
    double[] param2Array,
    double[] param3Array,
    double[] param4Array,
    ScientificEngineModel scientificEngineModel, 
    bool volumetric, 
    SpectrumCondition spectrumCondition)
  {
    // The null check comes before any assignment, so a missing spectrum condition throws and
    // leaves every field of the entity unset. The arrays themselves are not checked and may be
    // null.
    Check.ArgumentNullCheck(spectrumCondition, nameof(spectrumCondition), nameof(SetValues));
    opticalData.SetSpectrumCondition(spectrumCondition);
    opticalData.OmegaArray = omegaArray;
    opticalData.TauArray = tauArray;
    opticalData.BrArray = brArray;
    opticalData.Param0Array = param0Array;
    opticalData.Param1Array = param1Array;
    opticalData.Param2Array = param2Array;
    opticalData.Param3Array = param3Array;
    opticalData.Param4Array = param4Array;
    // The engine model and volumetric flag are applied last, after all arrays are in place.
    opticalData.SetScientificEngineModel(scientificEngineModel);
    opticalData.SetVolumetric(volumetric);
    return opticalData;
  }
}

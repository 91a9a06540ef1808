/*
 * Builds a LightDto for a format, an observer and an illuminant. The user-defined illuminants UD1
 * and UD2 are turned into explicit tristimulus weighting factors computed from their spectral
 * power distribution. Every other illuminant is passed on by name. CreateFromColorimetryGlobals
 * fills in the global default observer and illuminant.
 */
using BandpassCorrectedState = Selratia.Spectrometer.Abstractions.Constants.BandpassCorrectedState;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Computation.Colorimetry;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.ScientificEngine.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Computation.Matching.Factories;

public static class LightDtoFactory
{
  public static LightDto CreateFromColorimetryGlobals(int format, BandpassCorrectedState bandpassCorrectedState)
  {
    return CreateFromLightCalculationParameter(
      format,
      (int)ColorimetryGlobals.OBSERVER,
      ColorimetryGlobals.ILLUMINANT,
      bandpassCorrectedState);
  }

  public static LightDto CreateFromLightCalculationParameter(int format, int observer, string illuminant, BandpassCorrectedState bandpassCorrectedState)
  {
    // Only this branch checks the observer: 2 or 10 is accepted and any other value throws
    // ArgumentOutOfRangeException. Named illuminants pass the observer through unchecked.
    if (illuminant == StdIlluminant.UD1.ToString() || illuminant == StdIlluminant.UD2.ToString())
    {
      var isUd1 = illuminant == StdIlluminant.UD1.ToString();
      var ud = isUd1 ? LightFactory.LiUd1 : LightFactory.LiUd2;
      var illuminantUd = observer switch
      {
        2 => isUd1
          ? IlluminantObserver.Ud1Two((IlluminantObserver.SpectralPowerDistribution)ud)
          : IlluminantObserver.Ud2Two((IlluminantObserver.SpectralPowerDistribution)ud),
        10 => isUd1
          ? IlluminantObserver.Ud1Ten((IlluminantObserver.SpectralPowerDistribution)ud)
          : IlluminantObserver.Ud2Ten((IlluminantObserver.SpectralPowerDistribution)ud),
        _ => throw new ArgumentOutOfRangeException(nameof(observer), $"Observer must be 2 or 10, but was {observer}"),
      };

      // The bandpass state is converted into the compute library's enum. The weighting factors are
      // then passed per component, each Xyz value followed by its Norm value for X, Y and Z in
      // turn.
      var light = Compute.Services.Colorimetry.LightFactory.GetInstance(illuminantUd, bandpassCorrectedState.ConvertToSpecify().ConvertToCompute());
      return new LightDto(
        format,
        observer,
        new TristimulusWeightingFactorsDto(
          light.Xyz[0],
          light.Norm[0],
          light.Xyz[1],
          light.Norm[1],
          light.Xyz[2],
          light.Norm[2]));
    }

    return new LightDto(format, observer, new IlluminantNameDto(illuminant));
  }
}

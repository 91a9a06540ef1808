/*
 * Maps the spectrometer BandpassCorrectedState to the hub DTO enum. The non-nullable overload
 * wraps its value as a nullable and calls the nullable one. That overload maps null to
 * NotCorrected and the three known values one to one. Any other value, such as an undefined
 * integer cast to the enum, throws ArgumentOutOfRangeException.
 */
using Selratia.ColorHub.Abstractions.Enums;
using Selratia.Spectrometer.Abstractions.Constants;
using System;

namespace Selratia.Services.Hub.Util.Extensions;

public static class HubBandpassCorrectedStateExtensions
{
  public static HubBandpassCorrectedDtoState ConvertToHubDto(this BandpassCorrectedState bandpassCorrectedState) =>
    ConvertToHubDto(bandpassCorrectedState as BandpassCorrectedState?);

  public static HubBandpassCorrectedDtoState ConvertToHubDto(this BandpassCorrectedState? bandpassCorrectedState) =>
    bandpassCorrectedState switch
    {
      null => HubBandpassCorrectedDtoState.NotCorrected,
      BandpassCorrectedState.NotCorrected => HubBandpassCorrectedDtoState.NotCorrected,
      BandpassCorrectedState.Corrected => HubBandpassCorrectedDtoState.Corrected,
      BandpassCorrectedState.Unknown => HubBandpassCorrectedDtoState.Unknown,
      _ => throw new ArgumentOutOfRangeException(nameof(bandpassCorrectedState), bandpassCorrectedState, null)
    };
}

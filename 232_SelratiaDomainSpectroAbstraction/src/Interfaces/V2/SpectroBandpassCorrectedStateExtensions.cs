/*
 * Maps the domain bandpass state to and from the spectrometer constants' enum, and maps the
 * communication DTO enum to the domain one, member name to member name. Each method takes a
 * nullable source and turns null into Unknown. Any value outside the three named members throws
 * ArgumentOutOfRangeException. There is no mapping from the domain state back to the DTO enum.
 */
using System;
using Selratia.Emeas.Abstractions.IotCommunication.Dtos;

namespace Selratia.Domain.SpectroAbstraction.Interfaces.V2;

public static class SpectroBandpassCorrectedStateExtensions
{
    /// <summary>
    /// Maps the spectrometer state to the domain state: for example, Corrected becomes Corrected
    /// and null becomes Unknown. The receiver is nullable, and extension syntax does not convert a
    /// receiver to nullable. A non-null enum value must therefore be cast to its nullable type, or
    /// passed to the static method, to bind.
    /// </summary>
    public static SpectroBandpassCorrectedState ConvertToSpectro(this global::Selratia.Spectrometer.Abstractions.Constants.BandpassCorrectedState? bandpassCorrectedState)
    {
        return bandpassCorrectedState switch
        {
            null => SpectroBandpassCorrectedState.Unknown,
            global::Selratia.Spectrometer.Abstractions.Constants.BandpassCorrectedState.Unknown => SpectroBandpassCorrectedState.Unknown,
            global::Selratia.Spectrometer.Abstractions.Constants.BandpassCorrectedState.NotCorrected => SpectroBandpassCorrectedState.NotCorrected,
            global::Selratia.Spectrometer.Abstractions.Constants.BandpassCorrectedState.Corrected => SpectroBandpassCorrectedState.Corrected,
            _ => throw new ArgumentOutOfRangeException(nameof(bandpassCorrectedState), bandpassCorrectedState, null)
        };
    }

    /// <summary>
    /// This is the reverse of the first mapping. A round trip from a spectrometer member gives back
    /// the same member. Null comes back as Unknown, not null.
    /// </summary>
    public static global::Selratia.Spectrometer.Abstractions.Constants.BandpassCorrectedState ConvertToSpectrometer(this SpectroBandpassCorrectedState? bandpassCorrectedState)
    {
        return bandpassCorrectedState switch
        {
            null => global::Selratia.Spectrometer.Abstractions.Constants.BandpassCorrectedState.Unknown,
            SpectroBandpassCorrectedState.Unknown => global::Selratia.Spectrometer.Abstractions.Constants.BandpassCorrectedState.Unknown,
            SpectroBandpassCorrectedState.NotCorrected => global::Selratia.Spectrometer.Abstractions.Constants.BandpassCorrectedState.NotCorrected,
            SpectroBandpassCorrectedState.Corrected => global::Selratia.Spectrometer.Abstractions.Constants.BandpassCorrectedState.Corrected,
            _ => throw new ArgumentOutOfRangeException(nameof(bandpassCorrectedState), bandpassCorrectedState, null)
        };
    }

    /// <summary>
    /// Maps the DTO state to the domain state with the same name-for-name rule, and null becomes
    /// Unknown. It shares the ConvertToSpectro name with the spectrometer overload, and the
    /// receiver's type decides which one runs.
    /// </summary>
    public static SpectroBandpassCorrectedState ConvertToSpectro(this SpectroBandpassCorrectedDtoState? bandpassCorrectedState)
    {
        return bandpassCorrectedState switch
        {
            null => SpectroBandpassCorrectedState.Unknown,
            SpectroBandpassCorrectedDtoState.Unknown => SpectroBandpassCorrectedState.Unknown,
            SpectroBandpassCorrectedDtoState.NotCorrected => SpectroBandpassCorrectedState.NotCorrected,
            SpectroBandpassCorrectedDtoState.Corrected => SpectroBandpassCorrectedState.Corrected,
            _ => throw new ArgumentOutOfRangeException(nameof(bandpassCorrectedState), bandpassCorrectedState, null)
        };
    }
}

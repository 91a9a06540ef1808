using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selvera.Evaluation.Application.Dtos;
using Selvera.Evaluation.Application.Mappers;
using Selvera.Evaluation.Application.Computation.Interfaces;
using Selvera.Evaluation.Common.Exceptions.ManualColorData;
using Selvera.Evaluation.Common.Exceptions.MeasuredColor;
using Selvera.Evaluation.Domain.Models.ImportedColorAggregate;
using Selvera.Evaluation.Domain.Models.JobAggregate;

namespace Selvera.Evaluation.Application.Computation;

/// <summary>
/// Application-level implementation of color coordinate computation.
/// Coordinates Colibri's calculators (CIE, RGB and chromatic adaptation) and returns the
/// results as the application's own coordinate types, with RGB components clamped to <c>[0, 255]</c>.
/// </summary>
public class CoordinateCalculator : ICoordinateCalculator
{
    private readonly IRgbCoordinateCalculator _rgbCoordinateCalculator;
    private readonly ICieCoordinateCalculator _cieCoordinateCalculator;
    private readonly ICieCoordinateCalculatorLegacy _cieCoordinateCalculatorLegacy;
    private readonly IChromaticAdaptationCalculator _chromaticAdaptationCalculator;

    /// <summary>
    /// Initializes a new instance of the <see cref="CoordinateCalculator"/> class.
    /// </summary>
    public CoordinateCalculator(
        IRgbCoordinateCalculator rgbCoordinateCalculator,
        ICieCoordinateCalculator cieCoordinateCalculator,
        ICieCoordinateCalculatorLegacy cieCoordinateCalculatorLegacy,
        IChromaticAdaptationCalculator chromaticAdaptationCalculator)
    {
        _rgbCoordinateCalculator = rgbCoordinateCalculator;
        _cieCoordinateCalculator = cieCoordinateCalculator;
        _cieCoordinateCalculatorLegacy = cieCoordinateCalculatorLegacy;
        _chromaticAdaptationCalculator = chromaticAdaptationCalculator;
    }

    #region ICoordinateCalculator

    /// <summary>
    /// Adapts an existing color's LabCh + RGB composite to a different illuminant/observer pair
    /// without re-measuring.
    /// </summary>
    /// <remarks>
    /// If the color already has the requested illuminant/observer, returns the input unchanged with no calculator call.
    /// Otherwise:
    /// <list type="number">
    ///   <item>LabCh → full CIE table under the source illuminant/observer: <see cref="ICieCoordinateCalculator.CalculateFromLab"/>.</item>
    ///   <item>Chromatic adaptation to the target illuminant/observer: <see cref="IChromaticAdaptationCalculator.FullChromaticAdaptation"/>.</item>
    ///   <item>Adobe-RGB conversion: <see cref="IRgbCoordinateCalculator.AdobeRgbFromXyz"/>.</item>
    /// </list>
    /// The L/a/b/C/h and X/Y/Z of the result come from the adapted result;
    /// the RGB ints come from the Adobe conversion, clamped to <c>[0, 255]</c>.
    /// The <c>SpecularComponent</c> is carried over unchanged.
    /// </remarks>
    public ColorCoordinates LabChToAnotherIlluminantObserver(
        ColorCoordinates source,
        IlluminantObserverEnum newIlluminantObserver)
    {
        // Reference equality on the enum value means the same instance is returned, so callers may
        // receive their own object back rather than a copy.
        if (source.IlluminantObserver == newIlluminantObserver)
        {
            return source;
        }

        // 1) LabCh → CIE triple under the source illuminant/observer.
        var cieAtTargetIo = _cieCoordinateCalculator.CalculateFromLab(
            source.L,
            source.A,
            source.B,
            (IlluminantObserver)source.IlluminantObserver);

        // 2) Chromatic adaptation from the CIE triple to the target illuminant/observer.
        var converted = _chromaticAdaptationCalculator.FullChromaticAdaptation(
            new CieCoordinatesDto(
                cieAtTargetIo.X,
                cieAtTargetIo.Y,
                cieAtTargetIo.Z,
                cieAtTargetIo.x,
                cieAtTargetIo.y,
                source.L,
                source.A,
                source.B,
                source.C,
                source.H,
                cieAtTargetIo.IlluminantObserver),
            (IlluminantObserver)newIlluminantObserver);

        // 3) Adobe-RGB from the (already adapted) XYZ.
        var rgb = _rgbCoordinateCalculator.AdobeRgbFromXyz(converted);

        // Compose: full LabChXYZ from the adapted triple; RGB ints from the Adobe-RGB conversion.
        return new ColorCoordinates(
            converted.L,
            converted.a,
            converted.b,
            converted.C,
            converted.h,
            converted.X,
            converted.Y,
            converted.Z,
            newIlluminantObserver,
            ClampRgbComponent(rgb.IntR),
            ClampRgbComponent(rgb.IntG),
            ClampRgbComponent(rgb.IntB),
            source.SpecularComponent);
    }

    /// <summary>
    /// Calculates a <see cref="ColorCoordinates"/> triple (LabCh + XYZ + Adobe-RGB) for a raw reflectance
    /// <see cref="Spectrum"/> under a specific illuminant/observer pair. Composed by:
    /// <list type="number">
    ///   <item>reflectance curve → CIE triple via <see cref="ICieCoordinateCalculator.CalculateFromSpectrum"/></item>
    ///   <item>Adobe-RGB composition via <see cref="IRgbCoordinateCalculator.AdobeRgbFromXyz(CieCoordinatesDto)"/>.</item>
    /// </list>
    /// The reflectance curve and measurement conditions are mapped to the Colibri
    /// DTO via <see cref="SpectrumConditionMapper.ToMeasurementConditionsDto(Spectrum, int?)"/> (passing
    /// <c>null</c> as the angle override). The returned
    /// <see cref="ColorCoordinates.SpecularComponent"/> is the specular component carried
    /// by the input spectrum, unchanged.
    /// </summary>
    public ColorCoordinates ComputeCoordinate(
        Spectrum spectrum,
        IlluminantObserverEnum illuminantObserver)
    {
        // No angle override is passed, so the mapper uses whatever geometry the spectrum itself
        // carries.
        var measurementConditionsDto = SpectrumConditionMapper.ToMeasurementConditionsDto(spectrum, serialNumber: null);
        // A null reflectance curve becomes an empty array; Colibri then decides whether an empty
        // spectrum is rejected, and no exception translation is done here.
        var spectrumDto = new SpectrumDto(spectrum.ReflectanceCurve ?? Array.Empty<double>(), measurementConditionsDto);

        var cieCoordinates = _cieCoordinateCalculator.CalculateFromSpectrum(
            spectrumDto,
            (IlluminantObserver)illuminantObserver);

        var rgbCoordinates = _rgbCoordinateCalculator.AdobeRgbFromXyz(cieCoordinates);

        // Colibri's Adobe-RGB conversion can yield component values outside the [0, 255] range for
        // out-of-gamut samples. RGB must always be a displayable 24-bit color, so clamp here, at the
        // boundary where the computed coordinate crosses into the domain, before it can propagate
        // into persistence or validation.
        return new ColorCoordinates(
            cieCoordinates.L,
            cieCoordinates.a,
            cieCoordinates.b,
            cieCoordinates.C,
            cieCoordinates.h,
            cieCoordinates.X,
            cieCoordinates.Y,
            cieCoordinates.Z,
            illuminantObserver,
            ClampRgbComponent(rgbCoordinates.IntR),
            ClampRgbComponent(rgbCoordinates.IntG),
            ClampRgbComponent(rgbCoordinates.IntB),
            spectrum.SpecularComponent);
    }

    /// <summary>
    /// Computes <see cref="ImportedColorCoordinates"/> from a raw reflectance curve and condition,
    /// one entry per requested illuminant/observer.
    /// </summary>
    /// <exception cref="UnsupportedSpectrumFormatException">
    /// Thrown when Colibri rejects the spectrum.
    /// </exception>
    public List<ImportedColorCoordinates> ComputeCoordinates(
        double[] spectralValues,
        TorvadexFactsConditionDto factsCondition,
        IReadOnlyList<IlluminantObserverEnum> illuminants)
    {
        // Translate the parsed conditions into the Colibri DTO once, then reuse the same
        // spectrum DTO for each requested illuminant.
        var measurementConditionsDto = TorvadexMeasurementConditionMapper.ToMeasurementConditionsDto(factsCondition);

        // Only FluentValidation failures are translated; any other exception from the mapper-free
        // block propagates as is.
        try
        {
            // Built once outside the loop so every illuminant is computed from the identical
            // spectrum and conditions.
            var spectrumDto = new SpectrumDto(spectralValues, measurementConditionsDto);

            // Pre-sized to the illuminant count; an empty illuminant list yields an empty result
            // without calling Colibri.
            var results = new List<ImportedColorCoordinates>(illuminants.Count);
            foreach (var illuminant in illuminants)
            {
                var cieCoordinates = _cieCoordinateCalculator.CalculateFromSpectrum(
                    spectrumDto,
                    (IlluminantObserver)illuminant);

                var rgbCoordinates = _rgbCoordinateCalculator.AdobeRgbFromXyz(cieCoordinates);

                // Clamp to [0, 255] at the computation boundary (see ComputeCoordinate).
                results.Add(new ImportedColorCoordinates(
                    cieCoordinates.L,
                    cieCoordinates.a,
                    cieCoordinates.b,
                    cieCoordinates.C,
                    cieCoordinates.h,
                    cieCoordinates.X,
                    cieCoordinates.Y,
                    cieCoordinates.Z,
                    illuminant,
                    ClampRgbComponent(rgbCoordinates.IntR),
                    ClampRgbComponent(rgbCoordinates.IntG),
                    ClampRgbComponent(rgbCoordinates.IntB)));
            }

            // Results keep the order of the requested illuminants, one entry each, duplicates
            // included.
            return results;
        }
        catch (FluentValidation.ValidationException exception)
        {
            // A spectrum that Colibri's validation rejects carries no computable spectral data,
            // so it is surfaced as an unsupported spectrum format.
            throw new UnsupportedSpectrumFormatException(exception.Message, exception);
        }
    }

    /// <summary>
    /// Resamples a reflectance-factor curve onto the canonical <see cref="SpectrumFormat.R3601043"/>
    /// grid (start 360, max 780, 10 nm spacing, 43 values). The source format is resolved from
    /// the number of values alone.
    /// </summary>
    /// <remarks>
    /// Delegates to <see cref="SpectrumFormatConverter.ConvertToLegacySpectrum"/>.
    /// </remarks>
    /// <exception cref="UnsupportedSpectrumFormatException">
    /// Thrown when the curve cannot be converted to the canonical grid.
    /// </exception>
    public static double[] NormalizeSpectrum(double[] spectralValues)
    {
        // Lookup by count alone takes the first catalogued format with that length, so grids
        // sharing a count resolve to whichever is listed first; an unknown count gives null, which
        // disables the local fallback.
        var sourceFormat = SpectrumFormat.TryLookup(spectralValues.Length);
        try
        {
            // A null source format lets only Colibri's own converter try the curve; a
            // NotImplementedException from it then surfaces as an unsupported format.
            return SpectrumFormatConverter.ConvertToLegacySpectrum(spectralValues, sourceFormat);
        }
        catch (Exception exception) when (exception is NotImplementedException
            or Selratia.Spectrometer.Abstractions.Exceptions.SpectrumFormatException
            or FluentValidation.ValidationException)
        {
            // The curve cannot be converted — an unusable spectrum.
            throw new UnsupportedSpectrumFormatException(exception.Message, exception);
        }
    }

    /// <summary>
    /// Computes <see cref="ImportedColorCoordinates"/> from an external instrument spectrum. Unlike the
    /// other overload, this does not assume the canonical 360–780 nm x 10 nm grid; it resolves the
    /// instrument's declared spectral axis, converts the curve to the canonical grid and builds the DTO from it.
    /// </summary>
    /// <exception cref="UnsupportedSpectrumFormatException">
    /// Thrown when the reported grid cannot be resampled to the canonical 360–780 nm / 10 nm grid.
    /// </exception>
    public List<ImportedColorCoordinates> ComputeCoordinates(
        double[] spectralValues,
        int spectralStart,
        int spectralStep,
        IReadOnlyList<IlluminantObserverEnum> illuminants)
    {
        // Resolve the declared grid to a SpectrumFormat and convert it to the canonical
        // 10 nm / 43-value grid; anything else is rejected.
        double[] normalizedSpectrum;
        // Lookup rejects a non-positive step or count with ArgumentOutOfRangeException, which the
        // ArgumentException filter below maps to an unsupported format.
        try
        {
            // An uncatalogued start/step/count triple still yields a custom format, so conversion
            // is attempted rather than refused up front.
            var sourceFormat = SpectrumFormat.Lookup(spectralStart, spectralStep, spectralValues.Length);
            normalizedSpectrum = SpectrumFormatConverter.ConvertToLegacySpectrum(spectralValues, sourceFormat);

            // Guards the contract that downstream calculators receive exactly 43 values, since the
            // local fallback can produce other lengths for custom grids.
            if (normalizedSpectrum.Length != SpectrumFormat.R3601043.ValuesCount)
            {
                // This exception is caught by none of the filter types and so leaves the method as
                // thrown.
                throw new UnsupportedSpectrumFormatException(
                    $"Resampled spectrum has {normalizedSpectrum.Length} values, expected {SpectrumFormat.R3601043.ValuesCount}.");
            }
        }
        catch (Exception exception) when (exception is NotImplementedException
            or Selratia.Spectrometer.Abstractions.Exceptions.SpectrumFormatException
            or InvalidOperationException
            or ArgumentException)
        {
            throw new UnsupportedSpectrumFormatException(exception.Message, exception);
        }

        // The declared instrument conditions are not known here, so bandpass state and instrument
        // model are set to Unknown and geometry fixed to D0.
        var spectrumDto = new Selratia.Compute.Services.Colorimetry.Spectrum.SpectrumDtoBuilder()
            .WithSpectrum(normalizedSpectrum)
            .WithBandpassCorrectedState(BandpassCorrectedState.Unknown)
            .MeasuredWithInstrumentModel(SpectrometerModelEnum.Unknown)
            .WithMeasurementGeometry(MeasGeometryTypeEnum.D8Sci)
            .Build();

        // Unlike the other overload, Colibri validation failures in this loop are not translated
        // and propagate unchanged.
        var results = new List<ImportedColorCoordinates>(illuminants.Count);
        foreach (var illuminant in illuminants)
        {
            var cieCoordinates = _cieCoordinateCalculator.CalculateFromSpectrum(
                spectrumDto,
                (IlluminantObserver)illuminant);

            var rgbCoordinates = _rgbCoordinateCalculator.AdobeRgbFromXyz(cieCoordinates);

            results.Add(new ImportedColorCoordinates(
                cieCoordinates.L,
                cieCoordinates.a,
                cieCoordinates.b,
                cieCoordinates.C,
                cieCoordinates.h,
                cieCoordinates.X,
                cieCoordinates.Y,
                cieCoordinates.Z,
                illuminant,
                ClampRgbComponent(rgbCoordinates.IntR),
                ClampRgbComponent(rgbCoordinates.IntG),
                ClampRgbComponent(rgbCoordinates.IntB)));
        }

        return results;
    }

    /// <summary>
    /// Calculates a <see cref="ColorCoordinatesDto"/> from Lab coordinates and derives its Adobe-RGB.
    /// </summary>
    public ColorCoordinatesDto LabToCoordinates(
        double l,
        double a,
        double b,
        IlluminantObserverEnum illuminantObserver)
    {
        // The lambda defers the Colibri call into BuildCoordinates so its validation failures are
        // caught and translated there.
        return BuildCoordinates(
            () => _cieCoordinateCalculator.CalculateFromLab(l, a, b, (IlluminantObserver)illuminantObserver),
            illuminantObserver);
    }

    /// <summary>
    /// Calculates a <see cref="ColorCoordinatesDto"/> from LCh coordinates and derives its Adobe-RGB.
    /// </summary>
    public ColorCoordinatesDto LChToCoordinates(
        double l,
        double c,
        double h,
        IlluminantObserverEnum illuminantObserver)
    {
        return BuildCoordinates(
            () => _cieCoordinateCalculator.CalculateFromLCh(l, c, h, (IlluminantObserver)illuminantObserver),
            illuminantObserver);
    }

    /// <summary>
    /// Calculates a <see cref="ColorCoordinatesDto"/> from XYZ tristimulus values and derives its Adobe-RGB.
    /// </summary>
    public ColorCoordinatesDto XYZToCoordinates(
        double x,
        double y,
        double z,
        IlluminantObserverEnum illuminantObserver)
    {
        return BuildCoordinates(
            () => _cieCoordinateCalculator.CalculateFromXYZ(x, y, z, (IlluminantObserver)illuminantObserver),
            illuminantObserver);
    }

    /// <summary>
    /// Calculates a <see cref="ColorCoordinatesDto"/> from raw 0-255 RGB values using the legacy
    /// calculator.
    /// </summary>
    public ColorCoordinatesDto RGBToCoordinates(int r, int g, int b)
    {
        // Called outside the lambda, so a validation failure from the legacy RGB conversion is not
        // translated to InvalidColorCoordinateException.
        var cie = _cieCoordinateCalculatorLegacy.CalculateFromRgb(r, g, b);

        // The CIE triple already carries its illuminant/observer, which is used for the result.
        return BuildCoordinates(() => cie, (IlluminantObserverEnum)cie.IlluminantObserver);
    }

    /// <summary>
    /// Calculates a <see cref="ColorCoordinatesDto"/> from a normalized Yxy color value and derives its Adobe-RGB.
    /// </summary>
    public ColorCoordinatesDto YxyToCoordinates(
        double y,
        double normalX,
        double normalY,
        IlluminantObserverEnum illuminantObserver)
    {
        // Both the Yxy step and the Lab step run inside the deferred call, so a rejection from
        // either is translated.
        return BuildCoordinates(() =>
        {
            // Yxy → LabCh for the target illuminant/observer,
            // then LabCh → full CIE triple.
            var labCh = _cieCoordinateCalculator.LabChFromYxy(y, normalX, normalY, (IlluminantObserver)illuminantObserver);

            return _cieCoordinateCalculator.CalculateFromLab(
                labCh.L,
                labCh.a,
                labCh.b,
                (IlluminantObserver)illuminantObserver);
        }, illuminantObserver);
    }
    #endregion

    #region Private helpers
    /// <summary>
    /// Limits an RGB component to the displayable range <c>[0, 255]</c>.
    /// </summary>
    private static int ClampRgbComponent(int value) => Math.Clamp(value, 0, 255);

    /// <summary>
    /// Projects a CIE triple into a <see cref="ColorCoordinatesDto"/>, deriving its Adobe-RGB.
    /// </summary>
    private ColorCoordinatesDto BuildCoordinates(
        Func<CieCoordinatesDto> calculateCoordinates,
        IlluminantObserverEnum illuminantObserver)
    {
        // Covers both the CIE calculation and the Adobe-RGB conversion; only FluentValidation
        // exceptions are mapped.
        try
        {
            var cie = calculateCoordinates();

            var rgb = _rgbCoordinateCalculator.AdobeRgbFromXyz(cie);

            // The illuminant/observer on the result is the argument, not the one carried by the
            // CIE triple.
            return new ColorCoordinatesDto(
                cie.L,
                cie.a,
                cie.b,
                cie.C,
                cie.h,
                cie.X,
                cie.Y,
                cie.Z,
                illuminantObserver,
                new ColorRgbDto(
                    ClampRgbComponent(rgb.IntR),
                    ClampRgbComponent(rgb.IntG),
                    ClampRgbComponent(rgb.IntB)));
        }
        catch (FluentValidation.ValidationException exception)
        {
            // Colibri validates the produced coordinates against its own bounds. Surface a
            // rejection as a coordinate-range error rather than an unhandled exception.
            throw new InvalidColorCoordinateException(exception.Message, exception);
        }
    }
    #endregion
}

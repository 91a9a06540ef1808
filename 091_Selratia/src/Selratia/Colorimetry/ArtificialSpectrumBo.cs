using Selratia.Biz.Datasets;
using Selratia.Computation.Colorimetry;
using Selratia.Computation.Colorimetry.Implementations;
using Selratia.Computation.SpectrumCalc;
using Selratia.Domain.Computation;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework.DependencyInjection;
using Selratia.Spectrometer.Abstractions.Constants;
using System;
using SequentialGuids = Selratia.Framework.SequentialGuids;

namespace Selratia.Colorimetry;

/// <summary>
/// objectFactory is used only to get the current user id for the spectrum row.
/// </summary>
public class ArtificialSpectrumBo(IObjectFactory objectFactory) : ArtificialSpectrum, IArtificialSpectrumBo
{
    /// <summary>
    /// Concerts an lab-value in an artificial target and returns the
    /// SampleDS containing the target, sample structure is calculated
    /// according to Access 6.3 standardstructure, some values are left blank
    /// spectra swatchname is WHITE 0 degrees
    /// </summary>
    /// <param name="cieL"></param>
    /// <param name="cieC"></param>
    /// <param name="cieh"></param>
    /// <param name="geometryType"></param>
    /// <returns></returns>
    public SampleDS CalcSampleFromLCh(double cieL, double cieC, double cieh, GeometryType geometryType)
    {
        // Uses a smoothed spectrum with a fixed 31 points, while the datapoints overload uses the
        // plain variant.
        var spectrum = GetSmoothArtificialSpectrumFromLCh(cieL, cieC, cieh,
            (int)ColorimetryGlobals.OBSERVER, ColorimetryGlobals.ILLUMINANT, true, 31, BandpassCorrectedState.Unknown);
        var sampleDS = CalcSampleFromSpectrum(spectrum, geometryType);
        // The requested L, C and h replace the values in the row, so the sample shows exactly what
        // was asked for even if the fitted spectrum differs slightly. a and b are left as the
        // sample row holds them.
        sampleDS.Sample[0].L = cieL;
        sampleDS.Sample[0].C = cieC;
        sampleDS.Sample[0].h = cieh;
        return sampleDS;
    }

    /// <summary>
    /// Concerts an lab-value in an artificial target and returns the
    /// SampleDS containing the target, sample structure is calculated
    /// according to Access 6.3 standardstructure, some values are left blank
    /// spectra swatchname is WHITE 0 degrees
    /// </summary>
    /// <param name="cieL"></param>
    /// <param name="cieC"></param>
    /// <param name="cieh"></param>
    /// <param name="datapoints"></param>
    /// <param name="geometryType"></param>
    /// <returns></returns>
    public SampleDS CalcSampleFromLCh(double cieL, double cieC, double cieh, int datapoints, GeometryType geometryType)
    {
        // The datapoints value sets the spectrum length, and CalcSampleFromSpectrum derives the
        // format from that length.
        double[] newSpectrum =
            GetArtificialSpectrumFromLCh(cieL, cieC, cieh, (int)ColorimetryGlobals.OBSERVER,
                ColorimetryGlobals.ILLUMINANT, true, datapoints, BandpassCorrectedState.Unknown);
        // Sample[0] is the row that CalcSampleFromSpectrum just added to a fresh dataset.
        var valueDS = CalcSampleFromSpectrum(newSpectrum, geometryType);
        valueDS.Sample[0].L = cieL;
        valueDS.Sample[0].C = cieC;
        valueDS.Sample[0].h = cieh;
        return valueDS;
    }

    /// <summary>
    /// Concerts an lab-value in an artificial target and returns the
    /// SampleDS containing the target, sample structure is calculated
    /// according to Access 6.3 standardstructure, some values are left blank
    /// spectra swatchname is WHITE 0 degrees
    /// </summary>
    /// <param name="cieL"></param>
    /// <param name="ciea"></param>
    /// <param name="cieb"></param>
    /// <param name="geometryType"></param>
    /// <returns></returns>
    public SampleDS CalcSampleFromLab(double cieL, double ciea, double cieb, GeometryType geometryType)
    {
        // Like the LCh variant: smoothed, 31 points, and the requested L, a and b are written back
        // over the row values.
        var spectrum = GetSmoothArtificialSpectrumFromLab(cieL, ciea, cieb, 
            (int)ColorimetryGlobals.OBSERVER, ColorimetryGlobals.ILLUMINANT, true, 31, BandpassCorrectedState.Unknown);
        var sampleDS = CalcSampleFromSpectrum(spectrum, geometryType);
        sampleDS.Sample[0].L = cieL;
        sampleDS.Sample[0].a = ciea;
        sampleDS.Sample[0].b = cieb;
        return sampleDS;
    }

    /// <summary>
    /// Concerts an lab-value in an artificial target and returns the
    /// SampleDS containing the target, sample structure is calculated
    /// according to Access 6.3 standardstructure, some values are left blank
    /// spectra swatchname is WHITE 0 degrees
    /// </summary>
    /// <param name="cieL"></param>
    /// <param name="ciea"></param>
    /// <param name="cieb"></param>
    /// <param name="datapoints"></param>
    /// <param name="geometryType"></param>
    /// <returns></returns>
    public SampleDS CalcSampleFromLab(double cieL, double ciea, double cieb, int datapoints,
        GeometryType geometryType)
    {
        // Only L, a and b are written back; C and h are left as the sample row holds them.
        var spectrum = GetArtificialSpectrumFromLab(cieL, ciea, cieb, (int)ColorimetryGlobals.OBSERVER,
            ColorimetryGlobals.ILLUMINANT, true, datapoints, BandpassCorrectedState.Unknown);
        var sampleDS = CalcSampleFromSpectrum(spectrum, geometryType);
        sampleDS.Sample[0].L = cieL;
        sampleDS.Sample[0].a = ciea;
        sampleDS.Sample[0].b = cieb;
        return sampleDS;
    }

    public IColorCoordinate ColorFromLCh(double cieL, double cieC, double cieh, double[] spectrum, Light light,
        bool gloss)
    {
        // Polar to Cartesian: a = C·cos(h), b = C·sin(h), with h in degrees, converted using 2π ≈
        // 6.2831853. Example: C=10, h=90 gives a≈0, b=10.
        double cosh = cieC * Math.Cos(6.2831853 * cieh / 360);
        double sinh = cieC * Math.Sin(6.2831853 * cieh / 360);
        return ColorFromLab(cieL, cosh, sinh, spectrum, light, gloss);
    }

    public IColorCoordinate ColorFromLab(double cieL, double ciea, double cieb, double[] spectrum,
        Light light, bool gloss)
    {
        // The last two slots are passed as zero.
        var ccc = new double[5];
        ccc[0] = cieL;
        ccc[1] = ciea;
        ccc[2] = cieb;
        ccc[3] = 0;
        ccc[4] = 0;
        // Writes into the caller's spectrum array, which must already have the intended length.
        SpectrumFromLab(ccc, light, gloss, spectrum, BandpassCorrectedState.Unknown);

        // Coordinates come from the fitted spectrum, so they can differ slightly from the input
        // Lab.
        return ColorCoordinateCalculator.ColorCoordFromSpectrum(spectrum, light, gloss,
            BandpassCorrectedState.Unknown);
    }

    /// <param name="spectrum">the spectrum values to store.</param>
    /// <param name="geometryType">geometryType_reflection or geometryType_transmission.</param>
    /// <returns></returns>
    /// <summary>
    /// Stores the spectrum values of an artificial target in the SampleDS.<p>Overwrite old spectrum, if exist.</p>
    /// </summary>
    public SampleDS CalcSampleFromSpectrum(double[] spectrum, GeometryType geometryType)
    {
        // One timestamp is shared by all rows, so they carry identical creation and change times.
        var currentUTC = DateTime.UtcNow;


        // fill a ds with structures:
        var valueDS = new SampleDS();
        // The fresh dataset holds exactly one sample, so index 0 is always the row added below.
        valueDS.Clear();

        // Sample
        var sampleRow = valueDS.Sample.AddSampleRow(
            SequentialGuids.SequentialGuidCreator.NewGuid(),
            (int)MeasurementModeType.SpectralData,
            Guid.Empty,
            Guid.Empty,
            "", "", 0.0d, 0.0d, 0.0d, 0.0d, 0.0d, 1, 0, 0.0d, 0.0d, 0.0d, 0.0d, 0.0d,
            currentUTC, currentUTC,
            0, 0.0m, false, 100.0000d, false, 100.0000d, "",
            0, currentUTC, 0, 0, 0, "", 0, 0, false, "");
        // Same row as sampleRow, read back through the table.
        var sampleRowQC = valueDS.Sample[0];
        // The add call cannot pass DB nulls for these columns, so they are cleared here; otherwise
        // they would keep default values.
        sampleRowQC.SetWhitebase_SampleOIDNull();
        sampleRowQC.SetBacking_Sample_OIDNull();
        sampleRowQC.SetFulltone_Sample_OIDNull();
        sampleRowQC.SetGrouping_Sample_OIDNull();
        sampleRowQC.SetMaster_Sample_OIDNull();
        sampleRowQC.SetExpirationDateNull();

        // SpectrumConditions
        var spectrumFormat = SpectrumHelper.GetSpectrumFormat(spectrum.Length);
        // Start, step and count come from the array length alone, so the length must be one that
        // GetSpectrumFormat recognises.
        var spectrumConditionsRow = valueDS.SpectrumConditions.AddSpectrumConditionsRow(
            SequentialGuids.SequentialGuidCreator.NewGuid(),
            geometryType.SpectrumType.Type,
            geometryType.Code,
            geometryType.DefaultSpecularType,
            spectrumFormat.FirstValue,
            spectrumFormat.Step,
            spectrumFormat.ValuesCount,
            "nm",
            "%R",
            (string)SpectrumOriginType.Artificial,
            "", "", "", "", "",
            0, 0);

        // Sample_Spectrum
        var sampleSpectrumRow = valueDS.Sample_Spectrum.AddSample_SpectrumRow(
            SequentialGuids.SequentialGuidCreator.NewGuid(),
            sampleRow,
            Guid.Empty,
            (int)AccessSpectrumType.Sample,
            "WHITE", 
            0, 
            currentUTC,
            objectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().GetUserId(),
            0.0d, 0.0d, 0.0d);
        // Artificial data has no measurement conditions, so these are null rather than zero.
        sampleSpectrumRow.SetSurfaceTemperatureNull();
        sampleSpectrumRow.SetUnitTemperatureNull();
        sampleSpectrumRow.SetHumidityNull();
        // Cleared after the add call, before the Spectrum row below links to this row.
        sampleSpectrumRow.SetSpectrum_OIDNull();

        // spectrum
        var spectrumString = SpectrumHelper.SpectrumArrayToString(spectrum);
        // Links this row to both the conditions row and the sample-spectrum row, which must
        // already exist in the dataset.
        valueDS.Spectrum.AddSpectrumRow(
            SequentialGuids.SequentialGuidCreator.NewGuid(),
            spectrumConditionsRow,
            1,
            "", "", "",
            spectrumString, "", "", 1.0d,
            sampleSpectrumRow, null
        );

        // The dataset is not saved here; persisting it is left to the caller.
        return valueDS;
    }
}

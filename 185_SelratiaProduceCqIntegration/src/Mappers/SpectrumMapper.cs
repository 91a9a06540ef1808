/*
 * Converts measurements between the CQ entity types and the domain database entity types, in both
 * directions. Each conversion walks down from the measurement to its optional extension data and
 * to its over-white spectra, each of which may hold an over-black spectrum. Fields shared by both
 * spectrum kinds are copied by MapSpectrum or MapCQSpectrum, and spectrum conditions are converted
 * by ToSpectrumCondition or ToCQSpectrumCondition. Only the domain direction sets the over-black
 * back-reference and SpectrumConditionsOid, so a round trip is not fully symmetric.
 */
using Selratia.Produce.Cq.Entities.Spectrum;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Produce.Cq.Integration.Mappers;

public static class SpectrumMapper
{
    /// <summary>
    /// Copies the scalar fields, with SelratiaUser going into ColibriUser. The extension is
    /// converted only when present, so a null extension stays null. Each over-white spectrum is
    /// then converted.
    /// </summary>
    public static Measurement ToMeasurement(this CQMeasurement cqMeasurement)
    {
        var measurement = new Measurement
        {
            Oid = cqMeasurement.Oid,
            SampleOid = cqMeasurement.SampleOid,
            Text = cqMeasurement.Text,
            CreationDate = cqMeasurement.CreationDate,
            ColibriUser = cqMeasurement.SelratiaUser,
            SurfaceTemperature = cqMeasurement.SurfaceTemperature,
            UnitTemperature = cqMeasurement.UnitTemperature,
            Humidity = cqMeasurement.Humidity,
            MeasurementExt = cqMeasurement.MeasurementExt?.ToMeasurementExt()
        };

        // SpectraOverWhite must not be null for the foreach. An empty collection yields a
        // measurement with no spectra, and the source order is kept.
        foreach (var owSpectrum in cqMeasurement.SpectraOverWhite)
        {
            measurement.SpectraOverWhite.Add(owSpectrum.ToOverwhiteSpectrum());
        }

        return measurement;
    }

    /// <summary>
    /// Mirrors ToMeasurement, with ColibriUser going back into SelratiaUser. Spectra are handed one
    /// by one to AddOverWhiteSpectrum rather than set as a collection.
    /// </summary>
    public static CQMeasurement ToCQMeasurement(this Measurement measurement)
    {
        var cqMeasurement = new CQMeasurement
        {
            Oid = measurement.Oid,
            SampleOid = measurement.SampleOid,
            Text = measurement.Text,
            CreationDate = measurement.CreationDate,
            SelratiaUser = measurement.ColibriUser,
            SurfaceTemperature = measurement.SurfaceTemperature,
            UnitTemperature = measurement.UnitTemperature,
            Humidity = measurement.Humidity,
            MeasurementExt = measurement.MeasurementExt?.ToCQMeasurementExt()
        };

        foreach (var owSpectrum in measurement.SpectraOverWhite)
        {
            cqMeasurement.AddOverWhiteSpectrum(owSpectrum.ToCQOverwhiteSpectrum());
        }

        return cqMeasurement;
    }


    /// <summary>
    /// Copies the extension field for field: graininess, gloss, brilliance index, and the
    /// SparkleGrade, SparkleArea and SparkleInt values for each of the 15, 45 and 75 suffixes. A
    /// property added to either type must be added here and in ToCQMeasurementExt.
    /// </summary>
    public static MeasurementExt ToMeasurementExt(this CQMeasurementExt cqMeasurementExt)
    {
        return new MeasurementExt
        {
            Oid = cqMeasurementExt.Oid,
            Graininess = cqMeasurementExt.Graininess,
            SparkleGrade15 = cqMeasurementExt.SparkleGrade15,
            SparkleGrade45 = cqMeasurementExt.SparkleGrade45,
            SparkleGrade75 = cqMeasurementExt.SparkleGrade75,
            SparkleArea15 = cqMeasurementExt.SparkleArea15,
            SparkleArea45 = cqMeasurementExt.SparkleArea45,
            SparkleArea75 = cqMeasurementExt.SparkleArea75,
            SparkleInt15 = cqMeasurementExt.SparkleInt15,
            SparkleInt45 = cqMeasurementExt.SparkleInt45,
            SparkleInt75 = cqMeasurementExt.SparkleInt75,
            Gloss = cqMeasurementExt.Gloss,
            BrillianceIndex = cqMeasurementExt.BrillianceIndex
        };
    }

    /// <summary>
    /// Exact inverse of ToMeasurementExt, copying the same fields in the opposite direction.
    /// </summary>
    public static CQMeasurementExt ToCQMeasurementExt(this MeasurementExt measurementExt)
    {
        return new CQMeasurementExt
        {
            Oid = measurementExt.Oid,
            Graininess = measurementExt.Graininess,
            SparkleGrade15 = measurementExt.SparkleGrade15,
            SparkleGrade45 = measurementExt.SparkleGrade45,
            SparkleGrade75 = measurementExt.SparkleGrade75,
            SparkleArea15 = measurementExt.SparkleArea15,
            SparkleArea45 = measurementExt.SparkleArea45,
            SparkleArea75 = measurementExt.SparkleArea75,
            SparkleInt15 = measurementExt.SparkleInt15,
            SparkleInt45 = measurementExt.SparkleInt45,
            SparkleInt75 = measurementExt.SparkleInt75,
            Gloss = measurementExt.Gloss,
            BrillianceIndex = measurementExt.BrillianceIndex
        };
    }

    /// <summary>
    /// Converts the nested over-black spectrum first, links it back to its new parent, and only
    /// then fills in the common spectrum fields.
    /// </summary>
    public static OverwhiteSpectrum ToOverwhiteSpectrum(this CQOverwhiteSpectrum cqOverwhiteSpectrum)
    {
        var overwhiteSpectrum = new OverwhiteSpectrum
        {
            MeasurementOid = cqOverwhiteSpectrum.MeasurementOid,
            OverblackSpectrum = cqOverwhiteSpectrum.OverblackSpectrum?.ToOverblackSpectrum()
        };
        
        // Set parent reference for back navigation
        if (overwhiteSpectrum.OverblackSpectrum != null)
        {
            // Sets the back-reference so the converted over-black spectrum can navigate to its
            // over-white owner. The CQ direction does not set a link like this.
            overwhiteSpectrum.OverblackSpectrum.OverwhiteSpectrum = overwhiteSpectrum;
        }
        
        // Runs after construction because the shared fields are set through the common base types
        // rather than in the initializer.
        MapSpectrum(cqOverwhiteSpectrum, overwhiteSpectrum);

        return overwhiteSpectrum;
    }

    public static CQOverwhiteSpectrum ToCQOverwhiteSpectrum(this OverwhiteSpectrum overwhiteSpectrum)
    {
        var cqOverwhiteSpectrum = new CQOverwhiteSpectrum
        {
            MeasurementOid = overwhiteSpectrum.MeasurementOid,
            OverblackSpectrum = overwhiteSpectrum.OverblackSpectrum?.ToCQOverblackSpectrum()
        };

        // Unlike ToOverwhiteSpectrum, no parent link is set on the nested CQ over-black spectrum.
        MapCQSpectrum(overwhiteSpectrum, cqOverwhiteSpectrum);

        return cqOverwhiteSpectrum;
    }


    /// <summary>
    /// An over-black spectrum has no nested spectrum and no MeasurementOid, so only the common
    /// fields are copied.
    /// </summary>
    public static OverblackSpectrum ToOverblackSpectrum(this CQOverblackSpectrum cqOverblackSpectrum)
    {
        var overblackSpectrum = new OverblackSpectrum();

        MapSpectrum(cqOverblackSpectrum, overblackSpectrum);

        return overblackSpectrum;
    }

    public static CQOverblackSpectrum ToCQOverblackSpectrum(this OverblackSpectrum overblackSpectrum)
    {
        var cqOverblackSpectrum = new CQOverblackSpectrum();

        MapCQSpectrum(overblackSpectrum, cqOverblackSpectrum);

        return cqOverblackSpectrum;
    }

    // Generic spectrum mappings
    private static void MapSpectrum(CQSpectrum cqSpectrum, Spectrum spectrum)
    {
        // Copies every field that both spectrum kinds share. When the source has no condition,
        // both SpectrumCondition and SpectrumConditionsOid end up null. Otherwise the foreign key
        // takes the condition's Oid, so the two stay consistent.
        spectrum.Oid = cqSpectrum.Oid;
        spectrum.Sequence = cqSpectrum.Sequence;
        spectrum.IlluminationAngle = cqSpectrum.IlluminationAngle;
        spectrum.DetectionAngle = cqSpectrum.DetectionAngle;
        spectrum.Label = cqSpectrum.Label;
        spectrum.Info = cqSpectrum.Info;
        spectrum.InstrumentCorrection = cqSpectrum.InstrumentCorrection;
        spectrum.SpectrumCondition = cqSpectrum.SpectrumCondition?.ToSpectrumCondition();
        spectrum.SpectrumConditionsOid = cqSpectrum.SpectrumCondition?.Oid;

        // Spectral data is assigned as is, without any conversion.
        spectrum.SpectralData = cqSpectrum.SpectralData;
    }

    private static void MapCQSpectrum(Spectrum spectrum, CQSpectrum cqSpectrum)
    {
        // Mirrors MapSpectrum. There is no condition Oid field to set on the CQ side, so only the
        // converted condition is assigned.
        cqSpectrum.Oid = spectrum.Oid;
        cqSpectrum.Sequence = spectrum.Sequence;
        cqSpectrum.IlluminationAngle = spectrum.IlluminationAngle;
        cqSpectrum.DetectionAngle = spectrum.DetectionAngle;
        cqSpectrum.Label = spectrum.Label;
        cqSpectrum.Info = spectrum.Info;
        cqSpectrum.InstrumentCorrection = spectrum.InstrumentCorrection;
        cqSpectrum.SpectrumCondition = spectrum.SpectrumCondition?.ToCQSpectrumCondition();

        cqSpectrum.SpectralData = spectrum.SpectralData;
    }

    /// <summary>
    /// Converts a CQSpectrumCondition to a SpectrumCondition.
    /// </summary>
    public static SpectrumCondition ToSpectrumCondition(this CQSpectrumCondition cQSpectrumCondition)
    {
        // Copies the wavelength layout (FirstValue, Step, ValuesCount), the origin and instrument
        // details, aperture and cut-off. A null BandpassCorrectedState stays null; any other value
        // is cast to SpecifyBandpassCorrectedState.
        var spectrumCondition = new SpectrumCondition
        {
            Oid = cQSpectrumCondition.Oid,
            Mode = cQSpectrumCondition.Mode,
            Geometry = cQSpectrumCondition.Geometry,
            Specular = cQSpectrumCondition.Specular,

            FirstValue = cQSpectrumCondition.FirstValue,
            Step = cQSpectrumCondition.Step,
            ValuesCount = cQSpectrumCondition.ValuesCount,

            Origin = cQSpectrumCondition.Origin,
            
            InstrumentSupplier = cQSpectrumCondition.InstrumentSupplier,
            InstrumentType = cQSpectrumCondition.InstrumentType,
            InstrumentSerialNumber = cQSpectrumCondition.InstrumentSerialNumber,
            OriginInfo = cQSpectrumCondition.OriginInfo,

            Aperture = cQSpectrumCondition.Aperture,
            CutOff = cQSpectrumCondition.CutOff,
            BandpassCorrectedState = cQSpectrumCondition.BandpassCorrectedState == null
                ? null
                : (SpecifyBandpassCorrectedState)cQSpectrumCondition.BandpassCorrectedState
        };
        
        return spectrumCondition;
    }

    /// <summary>
    /// Converts a SpectrumCondition to a CQSpectrumCondition.
    /// </summary>
    public static CQSpectrumCondition ToCQSpectrumCondition(this SpectrumCondition spectrumCondition)
    {
        // Inverse of ToSpectrumCondition. BandpassCorrectedState is cast to
        // ColorQualityBandpassCorrectedState, and null is kept as null.
        var cqSpectrumCondition = new CQSpectrumCondition
        {
            Oid = spectrumCondition.Oid,
            Mode = spectrumCondition.Mode,
            Geometry = spectrumCondition.Geometry,
            Specular = spectrumCondition.Specular,
            
            FirstValue = spectrumCondition.FirstValue,
            Step = spectrumCondition.Step,
            ValuesCount = spectrumCondition.ValuesCount,

            Origin = spectrumCondition.Origin,
            OriginInfo = spectrumCondition.OriginInfo,

            InstrumentSupplier = spectrumCondition.InstrumentSupplier,
            InstrumentType = spectrumCondition.InstrumentType,
            InstrumentSerialNumber = spectrumCondition.InstrumentSerialNumber,
            
            Aperture = spectrumCondition.Aperture,
            CutOff = spectrumCondition.CutOff,
            BandpassCorrectedState = spectrumCondition.BandpassCorrectedState == null
                ? null
                : (Entities.Common.Enums.ColorQualityBandpassCorrectedState)spectrumCondition.BandpassCorrectedState
        };
        
        return cqSpectrumCondition;
    }

}

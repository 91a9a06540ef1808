/*
 * Builds an in-memory Measurement for a predicted sample from fitted spectra rather than from an
 * instrument. The public method creates the measurement shell and attaches one over-white spectrum
 * holding the color fit. When asked, it also attaches an over-black spectrum holding the contrast
 * fit, linked back to the over-white one. Every record gets sequence 1, empty text fields and an
 * instrument correction of 1.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Computation.Matching.Calculation;

public class MeasurementService(IObjectFactory objectFactory)
{
    public Measurement CreateMeasurementForPredictedSample(
        double[] colorSpectrumFit,
        double[] contrastSpectrumFit,
        SpectrumCondition spectrumConditionsRow,
        bool hasOverBlackSpectrum)
    {
        Measurement measurement = CreateMeasurementForPredictedSample();

        OverwhiteSpectrum overwhiteSpectrum =
            CreateOverWhiteSpectrumForPredictedSample(spectrumConditionsRow, colorSpectrumFit);
        measurement.AddOverWhiteSpectrum(overwhiteSpectrum);

        // contrastSpectrumFit is only read inside this branch, so its value does not matter when
        // hasOverBlackSpectrum is false.
        if (hasOverBlackSpectrum)
        {
            // The helper already sets this same link at its end, so both sides point at each other
            // once it returns.
            overwhiteSpectrum.OverblackSpectrum = CreateOverBlackSpectrumForPredictedSample(overwhiteSpectrum, spectrumConditionsRow, contrastSpectrumFit);
        }

        return measurement;
    }

    private Measurement CreateMeasurementForPredictedSample()
    {
        // The user id comes from a new IUserState made by the object factory on each call, and the
        // three environmental readings are left null.
        return new Measurement
        {
            Sequence = 1,
            Text = "",
            MeasurementId = 0,
            CreationDate = DateTime.UtcNow,
            ColibriUser = objectFactory.Create<IUserState>().GetUserId(),
            SurfaceTemperature = null,
            UnitTemperature = null,
            Humidity = null,
        };
    }

    private OverwhiteSpectrum CreateOverWhiteSpectrumForPredictedSample(SpectrumCondition spectrumCondition,
        double[] colorSpectrumFit)
    {
        OverwhiteSpectrum overwhiteSpectrum = new OverwhiteSpectrum
        {
            SpectrumConditionsOid = spectrumCondition.Oid,
            Sequence = 1,
            IlluminationAngle = "",
            DetectionAngle = "",
            XData = "",
            YData = "",
            SpectralData = colorSpectrumFit,
            Info = "",
            Label = "",
            InstrumentCorrection = 1d,
        };
        // The condition is set both as an id in the initializer and as an object through
        // SetSpectrumCondition, so both stay consistent.
        overwhiteSpectrum.SetSpectrumCondition(spectrumCondition);

        return overwhiteSpectrum;
    }

    private OverblackSpectrum CreateOverBlackSpectrumForPredictedSample(OverwhiteSpectrum overwhiteSpectrum,
        SpectrumCondition spectrumCondition,
        double[] contrastSpectrumFit)
    {
        OverblackSpectrum overblackSpectrum = new OverblackSpectrum
        {
            SpectrumConditionsOid = spectrumCondition.Oid,
            Sequence = 1,
            IlluminationAngle = "",
            DetectionAngle = "",
            XData = "",
            YData = "",
            SpectralData = contrastSpectrumFit,
            Info = "",
            Label = "",
            InstrumentCorrection = 1d,
            OverwhiteSpectrum = overwhiteSpectrum,
        };
        overblackSpectrum.SetSpectrumCondition(spectrumCondition);
        // This completes the two-way link: the over-black spectrum knows its over-white parent,
        // and the parent now holds the over-black one.
        overwhiteSpectrum.OverblackSpectrum = overblackSpectrum;

        return overblackSpectrum;
    }
}

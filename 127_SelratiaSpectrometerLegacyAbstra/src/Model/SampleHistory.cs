using Selratia.BusinessObject;
using Selratia.Domain.Constants;

namespace Selratia.Spectrometer.Legacy.Model;

/// <summary>
/// The measurements taken since the program started, shared by every driver: each driver adds
/// its successful measurements, and DownloadSamples hands the accumulated sample back (for
/// PrecisionPathMatching, StartApplicationSampleName, the measure history).
/// </summary>
public sealed class SampleHistory
{
    public static SampleHistory Instance { get; } = new SampleHistory();

    private SampleHistory()
    {
    }

    /// <summary>
    /// The accumulated samples, one a measurement.
    /// </summary>
    public SampleBO SampleBo { get; } = new SampleBO();

    /// <summary>
    /// A spectrum that carries its own sample (rows, measurement, extras) is merged in as it is;
    /// otherwise a new measured sample holding the spectrum is added.
    /// </summary>
    public void Add(SpectrumBO spectrumBo)
    {
        if (spectrumBo.SampleBO != null && spectrumBo.SampleBO.Sample.Count > 0)
        {
            SampleBo.Merge(spectrumBo.SampleBO);
            return;
        }

        var sampleRow = SampleBo.AddEmptySampleRow(SAMPLE_TYPE.Real);
        SampleBo.SetOverWhiteSpectrum(spectrumBo, sampleRow, true);
    }
}

/*
 * Base fields shared by over-white and over-black spectra; Sequence is the key
 * CQMeasurement.GetSpectrum matches on, and SpectralData defaults to an empty array.
 */
namespace Selratia.Produce.Cq.Entities.Spectrum;

public abstract class CQSpectrum
{
    public Guid Oid { get; set; }

    public int Sequence { get; set; }
    public string? IlluminationAngle { get; set; }

    public string? DetectionAngle { get; set; }

    public string? Label { get; set; }

    public string? Info { get; set; }

    public double? InstrumentCorrection { get; set; }

    public CQSpectrumCondition? SpectrumCondition { get; set; }


    public double[] SpectralData { get; set; } = [];
}

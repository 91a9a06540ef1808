/*
 * Holds one measurement of a sample: environment readings, an optional extension record and its
 * over-white spectra, each of which may link to an over-black spectrum. Spectra are looked up by
 * Sequence. When no sequence is given, the condition of the Sequence 1 spectrum picks the default
 * through its specular geometry type. GetSpectrumCondition always asks for Sequence 1 explicitly,
 * which keeps GetSpectrum(null) from calling back into itself.
 */
using Selratia.Produce.Cq.Entities.Sample;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Produce.Cq.Entities.Spectrum;

public class CQMeasurement
{
    public Guid Oid { get; set; }
    
    public Guid SampleOid { get; set; }

    public string? Text { get; set; }
    
    public DateTime? CreationDate { get; set; }
    
    public string? SelratiaUser { get; set; }
    
    public double? SurfaceTemperature { get; set; }
    
    public double? UnitTemperature { get; set; }
    
    public double? Humidity { get; set; }
    
    public CQMeasurementExt? MeasurementExt { get; set; }
    

    private readonly List<CQOverwhiteSpectrum> spectraOverWhite = [];
    public IReadOnlyCollection<CQOverwhiteSpectrum> SpectraOverWhite => spectraOverWhite.AsReadOnly();
    
    public string? ColorPreview { get; set; }

    public void AddOverWhiteSpectrum(CQOverwhiteSpectrum overwhiteSpectrum)
    {
        spectraOverWhite.Add(overwhiteSpectrum);
    }

    public CQSpectrumCondition? GetSpectrumCondition()
    {
        var spectrum = GetSpectrum(1);
        var spectrumCondition = spectrum?.SpectrumCondition;
        return spectrumCondition;
    }

    public CQSpectrumCondition? GetDefaultSpectrumCondition()
    {
        // Takes the first spectrum in insertion order, not by Sequence; First throws when no
        // spectrum has been added.
        CQOverwhiteSpectrum overwhiteSpectrum = SpectraOverWhite.First();
        CQSpectrumCondition? spectrumCondition = overwhiteSpectrum.SpectrumCondition;

        return spectrumCondition;
    }

    public CQOverwhiteSpectrum? GetSpectrum(int? spectrumSequence = null)
    {
        if (SpectraOverWhite == null || SpectraOverWhite.Count == 0)
            return null;

        if (spectrumSequence == null)
        {
            var spectrumCondition = GetSpectrumCondition();
            if (spectrumCondition == null)
            {
                return null;
            }
            
            // Example: if the Sequence 1 spectrum's condition maps to a geometry whose
            // DefaultSequence is 3, the spectrum with Sequence 3 is returned, or null if no
            // spectrum has that Sequence.
            spectrumSequence = spectrumCondition.GetSpecularGeometryType().GetGeometryType().DefaultSequence;
        }

        var spectrum = SpectraOverWhite.FirstOrDefault(s => s.Sequence == spectrumSequence);

        return spectrum;
    }

    public CQOverblackSpectrum? GetOverblackSpectrum(int? spectrumSequence = null)
    {
        var spectrum = GetSpectrum(spectrumSequence);

        // Null when no over-white spectrum matches, so callers cannot tell this apart from a match
        // that has no over-black spectrum.
        if (spectrum == null)
            return null;

        return spectrum.OverblackSpectrum;
    }

    
    public void AddMeasurementExt(CQMeasurementExt cQMeasurementExt)
    {
        // Replaces any earlier extension rather than adding another.
        MeasurementExt = cQMeasurementExt;
    }
}

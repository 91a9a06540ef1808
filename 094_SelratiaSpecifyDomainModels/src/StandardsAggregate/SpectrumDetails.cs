/*
 * Mutable holder for one measurement: optional over-white and over-black spectra plus optional
 * instrument and geometry settings, held as strings and integers. Every member except Oid may be
 * null.
 */
namespace Selratia.Specify.Domain.Models.StandardsAggregate;

public class SpectrumDetails
{
   public Guid Oid { get; set; }

   public double[]? OverWhiteSpectrum { get; set; }

   public double[]? OverBlackSpectrum { get; set; }

   public string? GeometryType { get; set; }

   public string? SpecularType { get; set; }

   public string? InstrumentType { get; set; }

   public string? InstrumentSerialNumber { get; set; }

   public string? Aperture { get; set; }

   public string? Mode { get; set; }

   public int? CutOff { get; set; }

   public int? BandpassCorrectedState { get; set; }
}

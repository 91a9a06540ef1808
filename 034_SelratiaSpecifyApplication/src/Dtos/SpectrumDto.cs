/*
 * Carries one spectral measurement and its instrument conditions. FilterType holds the cutoff name
 * produced by CutOffMap, and SpecularType is "NA" when the source value is null.
 */
namespace Selratia.Specify.Application.Dtos;

public class SpectrumDto
{
	public Guid Oid { get; set; }
	public double[] OverWhiteSpectrum { get; set; }
	public double[] OverBlackSpectrum { get; set; }
	public string GeometryType { get; set; }
	public string SpecularType { get; set; }
	public string InstrumentType { get; set; }

	public string InstrumentSerialNumber { get; set; }
	public string FilterType { get; set; }
	public string Aperture { get; set; }
	public string Mode { get; set; }
	public int? BandpassCorrectedState { get; set; }
}

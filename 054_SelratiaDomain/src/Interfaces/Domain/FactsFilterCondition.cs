/*
 * Holds a fixed set of filter facts for a measurement: a geometry, a combined filter, an aperture,
 * an instrument type and serial number, and a bandpass correction state.
 */
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Interfaces.Domain;

public class FactsFilterCondition : IFactsFilterCondition
{
	/// <summary>
	/// Every argument is stored as given, with no null checks, and cannot change afterward.
	/// </summary>
	public FactsFilterCondition(SpecularGeometryType geometry, FilterTypeCombined filter, string aperture, InstrumentType instrument, string instrumentSerialnumber, BandpassCorrectedState bandpassCorrectedState)
	{
		Geometry = geometry;
		Filter = filter;
		Aperture = aperture;
		Instrument = instrument;
		InstrumentSerialnumber = instrumentSerialnumber;
		BandpassCorrectedState = bandpassCorrectedState;
	}

	public SpecularGeometryType Geometry { get; }

	public FilterTypeCombined Filter { get; }

	public string Aperture { get; }

	public InstrumentType Instrument { get; }

	public string InstrumentSerialnumber { get; }

	public BandpassCorrectedState BandpassCorrectedState { get; }
}

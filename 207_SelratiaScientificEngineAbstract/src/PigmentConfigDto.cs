/*
 * Describes a pigment's fixed configuration as a record, with a factory that returns a blank
 * default sized to a spectrum format.
 */
using System;

namespace Selratia.ScientificEngine.Abstractions
{
	/// <summary>
	/// Pigment configuration data.
	/// </summary>
	public record PigmentConfigDto( Guid guid, string name, PredictionModel model, int format, ComponentType component_type, double calibration_titer, bool use_concentration_correction, bool opaque_and_binder, double[] refractive_index )
	{
		/// <summary>
		/// Returns an empty Guid and name, the Kubelka-Munk model, colorant type, zero titer, both
		/// flags off, and a zeroed refractive-index array of length spectrum_format.
		/// </summary>
		public static PigmentConfigDto Create( int spectrum_format )
		{
			return new PigmentConfigDto( Guid.Empty, "", PredictionModel.KubelkaMunk, spectrum_format,
				ComponentType.COLORANT, 0.0, false, false, new double[ spectrum_format ] );
		}
	}
}

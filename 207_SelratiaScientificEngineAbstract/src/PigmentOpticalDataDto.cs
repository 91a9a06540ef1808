/*
 * Stores six optical arrays for a pigment, and the factory allocates them all at one shared
 * length.
 */
namespace Selratia.ScientificEngine.Abstractions
{
	public record PigmentOpticalDataDto( double[] tau, double[] omega, double[] concentration_correction, double[] lambda, double[] g_f, double[] g_b )
	{
		/// <summary>
		/// Allocates all six arrays with spectrum_format zeroed elements, and a negative format
		/// throws an OverflowException.
		/// </summary>
		public static PigmentOpticalDataDto Create( int spectrum_format )
		{
			return new PigmentOpticalDataDto( new double[ spectrum_format ], new double[ spectrum_format ], new double[ spectrum_format ],
				new double[ spectrum_format ], new double[ spectrum_format ], new double[ spectrum_format ] );
		}
	}
}

using Selratia.Domain.Extensions;

namespace Selratia.Domain.Constants
{
	/// <summary>
	/// Selratia.Spectrometer.ApertureSize
	/// Place names that conform with those by SelreRel.
	/// Also, excluding the 'Auto' setting, which is more appropriately handled in code.
	/// </summary>
	public class ApertureType
	{
		/// <summary>Default aperture size (diameter) [mm]</summary>
		public readonly double Size;
		/// <summary>
		/// Only the constructor sets these bounds, and nothing shown reads them.
		/// </summary>
		private readonly double minSize;
		private readonly double maxSize;
		private ApertureType(double defaultSize, double minSize, double maxSize)
		{
			Size = defaultSize;
			this.minSize = minSize;
			this.maxSize = maxSize;
		}
		/// <summary>
		/// The ranges meet end to end, for example Sav's upper bound 6.0 equals Mav's lower bound,
		/// so a size on a shared edge fits two entries.
		/// </summary>
		public static readonly ApertureType Usav = new(2.5, 0.0, 3.0);
		public static readonly ApertureType Sav = new(4.0, 3.0, 6.0);
		public static readonly ApertureType Mav = new(8.0, 6.0, 20.0);
		public static readonly ApertureType Lav = new(25.0, 20.0, 30.0);
		/// <summary>
		/// The default size equals the lower bound here, 30.0, unlike the other sizes.
		/// </summary>
		public static readonly ApertureType Xlav = new(30.0, 30.0, 99.0);
	}
}

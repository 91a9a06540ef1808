/*
 * Describes paper sizes in hundredths of an inch together with their DevExpress paper kind and
 * orientation. Eight fixed instances cover A3, A4, A5 and Letter in portrait and landscape, and
 * each landscape entry swaps the width and height of its portrait pair. Both lookups scan
 * PaperFormats in order. The size lookup falls back to a new Custom portrait format, and the kind
 * lookup returns null when nothing matches.
 */
namespace C5.Utils
{
    using DevExpress.Drawing.Printing;
    

    /// <summary>
	///	Summary description for PaperFormat.
	/// </summary>
	public class PaperFormat
	{
		/// <summary>
		/// Arguments are width, then height, in hundredths of an inch; A3 portrait is 11.69 by
		/// 16.53 inches.
		/// </summary>
		public static PaperFormat A3 = new PaperFormat(1169, 1653, DXPaperKind.A3, false);
		public static PaperFormat A3Landscape = new PaperFormat(1653, 1169, DXPaperKind.A3, true);
		public static PaperFormat A4 = new PaperFormat(826, 1169, DXPaperKind.A4, false);
		public static PaperFormat A4Landscape = new PaperFormat(1169, 826, DXPaperKind.A4, true);
		public static PaperFormat A5 = new PaperFormat(582, 826, DXPaperKind.A5, false);
		public static PaperFormat A5Landscape = new PaperFormat(826, 582, DXPaperKind.A5, true);
		public static PaperFormat Letter = new PaperFormat(850, 1100, DXPaperKind.Letter, false);
		public static PaperFormat LetterLandscape = new PaperFormat(1100, 850, DXPaperKind.Letter, true);

		/// <summary>
		/// The lookups walk this array in order and return the first match; it holds the instances
		/// assigned when the type was initialised.
		/// </summary>
		public static PaperFormat[] PaperFormats = 
			{
				A3, 
				A3Landscape, 
				A4, 
				A4Landscape, 
				A5, 
				A5Landscape, 
				Letter, 
				LetterLandscape
			};

		private readonly DXPaperKind kind;
		private readonly int width;
		private readonly int height;
		private readonly bool landscape;

		/// <summary>
		/// The constructor is private, so the only instances are the fixed ones and the Custom ones
		/// created by GetPaperFormat.
		/// </summary>
		private PaperFormat(int width, int height, DXPaperKind kind, bool landscape)
		{
			this.kind = kind;
			this.width = width;
			this.height = height;
			this.landscape = landscape;
		}

		/// <summary>
		///Gets the height in 1/100 inch.
		/// </summary>
		/// <value></value>
		public int Height
		{
			get
			{
				return height;
			}
		}

		/// <summary>
		///Gets the kind.
		/// </summary>
		/// <value></value>
		public DXPaperKind Kind
		{
			get
			{
				return kind;
			}
		}

		/// <summary>
		///Gets the width.
		/// </summary>
		/// <value></value>
		public int Width
		{
			get
			{
				return width;
			}
		}

		public bool Landscape
		{
			get
			{
				return landscape;
			}
		}

		/// <summary>
		///Gets the paper format for the given size in 1/100 inch.
		/// </summary>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		/// <returns></returns>
		public static PaperFormat GetPaperFormat(int width, int height)
		{
			// Both dimensions must match exactly. 826 x 1169 returns the shared A4 portrait
			// instance, while 827 x 1169 creates a new Custom format on every call.
			foreach (PaperFormat format in PaperFormats)
			{
				if (format.Width == width && format.Height == height)
				{
					return format;
				}
			}
			return new PaperFormat(width, height, DXPaperKind.Custom, false);
		}

		/// <summary>
		/// Returns null for Custom or any kind not in the list, and also when the kind exists but
		/// not in the requested orientation.
		/// </summary>
		public static PaperFormat GetPaperFormat(DXPaperKind kind, bool landscape)
		{
			foreach (PaperFormat format in PaperFormats)
			{
				if (format.Kind == kind && format.Landscape == landscape)
				{
					return format;
				}
			}
			return null;
		}
	}
}

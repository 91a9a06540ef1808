namespace CC.Windows;
using System.ComponentModel;
using System.Drawing;
using Selratia.Biz.LocalSettings;

/// <summary>
/// The Windows font helper of the local print settings: fonts are <see cref="ColibriFont"/>s over a
/// System.Drawing font, and their string form is the one System.Drawing's FontConverter writes and
/// reads with the invariant culture ("Arial, 8pt").
/// </summary>
public class ColibriFontHelper : IFontHelper
{
	/// <summary>
	/// The standard print font, the one the print grid uses when no settings give another
	/// (PrintGridAttributes: Arial, 8 points).
	/// </summary>
	private const string DefaultFontName = "Arial";
	private const float DefaultFontSize = 8;

	private static readonly TypeConverter FontConverter = TypeDescriptor.GetConverter(typeof(Font));

	public string Serialize(IColibriFont font)
	{
		return FontConverter.ConvertToInvariantString(font.Font);
	}

	public IColibriFont Deserialize(string fontString)
	{
		return new ColibriFont { Font = (Font)FontConverter.ConvertFromInvariantString(fontString) };
	}

	public IColibriFont CreateDefaultFont()
	{
		return new ColibriFont { Font = new Font(DefaultFontName, DefaultFontSize) };
	}
}

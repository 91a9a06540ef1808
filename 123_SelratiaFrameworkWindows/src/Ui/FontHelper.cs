/*
 * Derives fonts from an existing font with bold or strikeout added or a new size, and converts
 * fonts to and from JSON text.
 */
using System.Drawing;
using Newtonsoft.Json;

namespace Selratia.Framework.Windows.Ui;

public static class FontHelper
{
    public static Font GetBoldFont(Font font)
    {
        // If the new style cannot be applied, the exception is swallowed and the input font is
        // returned unchanged.
        try
        {
            font = new Font(font, font.Style | FontStyle.Bold);
        }
        catch
        {
        }

        return font;
    }

    public static Font GetStrikeoutFont(Font font)
    {
        try
        {
            font = new Font(font, font.Style | FontStyle.Strikeout);
        }
        catch
        {
        }

        return font;
    }

    /// <summary>
    /// The size is rounded up to a whole number, so a requested 10.2 becomes 11.
    /// </summary>
    public static Font GetFontWithSize(Font font, float size) =>
        new Font(font.FontFamily, (float)Math.Ceiling(size), font.Style);

    public static Font GetDifferentSizeFont(Font font, double factor) =>
        GetFontWithSize(font, (float)(font.Size * factor));

    public static string Serialize(Font font) => JsonConvert.SerializeObject(font);

    public static Font Deserialize(string fontString) => JsonConvert.DeserializeObject<Font>(fontString)!;
}

/*
 * Holds the colors, font, alignment and size used to measure and draw a grid cell. A width or
 * height below zero means automatic: the size comes from the measured text or the font height,
 * plus MARGIN on both sides. Setting a value fixes the size regardless of the text.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Selratia.Print;

public class PrintGridAttributes {
	public static Color DEFAULT_BACKGROUND = Color.White;
	public static Color defaultForeground = Color.Black;
	/// <summary>
	/// The static defaults are read when each instance is created, so changing them affects only
	/// attributes created afterwards.
	/// </summary>
	public static Font defaultFont = new Font("Arial", 8);
	public static int MARGIN = 2;
	public static int LINE_SPACING = 0;

	protected Color foreground = defaultForeground;
	protected Color background = DEFAULT_BACKGROUND;
	protected Font font = defaultFont;
	protected ALIGN align;
	protected double width = -1;
	protected double height = -1;
	protected bool isFixedWidth;

	public void SetBackground(Color c) {
		background = c;
	}

	public void SetForeground(Color c) {
		foreground = c;
	}

	public void SetFont(Font f) {
		font = f;
	}

	public void SetAlign(ALIGN a) {
		align = a;
	}

	public void SetWidth(double w) {
		width = w;
	}

	public void SetHeight(double h) {
		height = h;
	}

	public void setIsFixedWidth(bool on) {
		isFixedWidth = on;
	}

	public bool IsFixedWidth() {
		return isFixedWidth;
	}

	public double GetTextWidth(string text) {
		return TextRenderer.MeasureText(text, GetFont()).Width;
	}

	public double GetHeight() {
		if (height<0) {
			return GetFont().GetHeight()+MARGIN+MARGIN;
		}
		return height;
	}

	/// <summary>
	/// Example: text measured at 40 px gives 44 with MARGIN 2; after SetWidth(60) it returns 60 for
	/// any text.
	/// </summary>
	public double GetWidth(string text) {
		if (width<0) {
			return GetTextWidth(text)+MARGIN+MARGIN;
		}
		return width;
	}

	public ALIGN GetAlign() {
		return align;
	}

	public Color Background => background;

	public Color GetForeground() {
		return foreground;
	}

	public Font GetFont() {
		return font;
	}

	public int GetMargin() {
		return MARGIN;
	}
}

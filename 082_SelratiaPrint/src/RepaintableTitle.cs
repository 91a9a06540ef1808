/*
 * Draws a section title as a colored band, with white bold text at the left and an optional
 * subtitle right-aligned, both centered vertically. GetHeight reserves 10 px below the band, which
 * Repaint leaves unpainted.
 */
using System.Drawing;
using System.Windows.Forms;
using Selratia.Framework.Windows.Ui;

namespace Selratia.Print;

public class RepaintableTitle : IRepaintable {
	private readonly string text;
	private readonly string subtitle;

	public static Color COLOR = Color.FromArgb(100, 100, 255);
	public static int MARGIN = 2;

	public RepaintableTitle(string text) : this(text, null) {
	}

	/// <summary>
	/// Public and mutable; replacing font changes both GetHeight and the band size.
	/// </summary>
	public Font font = FontHelper.GetBoldFont(FontHelper.GetDifferentSizeFont(PrintGridAttributes.defaultFont, 1.5));
	public Font subtitleFont = FontHelper.GetDifferentSizeFont(PrintGridAttributes.defaultFont, 1.2);

	public RepaintableTitle(string text, string subtitle) {
		this.text = text;
		this.subtitle = subtitle;
	}

	public void Repaint(Graphics graphics, Rectangle bounds) {
		SolidBrush solidBrush = new SolidBrush(COLOR);
		int height = GetHeight()-10;
		graphics.FillRectangle(solidBrush, bounds.X, bounds.Y, bounds.Width, height);
		solidBrush.Color = Color.White;
		int y = bounds.Y+(height-font.Height)/2;
		graphics.DrawString(text, font, solidBrush, new PointF(bounds.X+MARGIN, y));

		if (!string.IsNullOrEmpty(subtitle)) {
			var subtitleSize = TextRenderer.MeasureText(subtitle, subtitleFont);
			var subtitleWidth = subtitleSize.Width;
			y = bounds.Y+(height-subtitleFont.Height)/2;
			graphics.DrawString(subtitle, subtitleFont, solidBrush, new PointF(bounds.Right-subtitleWidth-2*MARGIN, y));
		}
	}

	public int GetHeight() {
		// Depends only on the font, not the text, so any instance, including the one built by
		// GetDummyHeight, yields the same height.
		return (int)font.GetHeight()+MARGIN+MARGIN+10;
	}

	public static int GetDummyHeight() {
		RepaintableTitle repaintableTitle = new RepaintableTitle("", "");
		return repaintableTitle.GetHeight();
	}
}

/*
 * Draws a page header band. The image sits at the left, a rule runs along the bottom edge, and the
 * title sits beside the image. The current date and time appear at the bottom right with the page
 * number above them, and a color swatch is added when StandardColor is set. The title is fitted
 * into the space between the image and the date by shrinking its font and then truncating it with
 * an ellipsis.
 */
using System.Drawing;
using Selratia.Framework.Windows.Ui;
using System;
using System.Windows.Forms;
using C5.Windows.Utils;

namespace Selratia.Print;

public class RepaintablePageHeader : IRepaintable {
	private const int MARGIN = 2;

	private readonly Font TITLE_FONT = FontHelper.GetDifferentSizeFont(PrintGridAttributes.defaultFont, 2.2);
	private readonly Font FONT = FontHelper.GetDifferentSizeFont(PrintGridAttributes.defaultFont, 1.2);

	private string title;
	private readonly Image image;
	private readonly int pageNumber;
	private string standardColor;

	public RepaintablePageHeader(string title, Image image, int pageNumber) {
		this.title = title;
		this.image = image;
		this.pageNumber = pageNumber;
	}

	public string StandardColor {
		get => standardColor;
		set => standardColor = value;
	}

	public void Repaint(Graphics graphics, Rectangle bounds) {
		SolidBrush black = new SolidBrush(Color.Black);
		// The image keeps its aspect ratio at the band height minus MARGIN. Example: a 200×100
		// image in a 50 px band is drawn 96×48.
		Rectangle imageBounds = new Rectangle(bounds.X, bounds.Y, (int) (((double)image.Width/image.Height)*(bounds.Height-MARGIN)), bounds.Height-MARGIN);
		graphics.DrawLine(new Pen(Color.Black), bounds.X, bounds.Bottom, bounds.Right, bounds.Bottom);
		graphics.DrawImage(image, imageBounds);

		var titleFont = TITLE_FONT;
		int titleWidth = TextRenderer.MeasureText(title, titleFont).Width;
		DateTime now = DateTime.Now;
		var dateSelratia = now.ToShortDateString()+" "+now.ToShortTimeString();
		int dateWidth = TextRenderer.MeasureText(graphics, dateSelratia, FONT).Width;

		int maxTitleWidth = bounds.Right-dateWidth-imageBounds.Right-2;
		if (titleWidth>maxTitleWidth) {
			// Each step shrinks the title font by one more percent, from 95% down to 75% of
			// TITLE_FONT. If it still does not fit, characters are removed until the text plus an
			// ellipsis fits.
			int size = 4;
			while (titleWidth>maxTitleWidth && size<25) {
				size++;
				titleFont = FontHelper.GetDifferentSizeFont(TITLE_FONT, (100-size)/100.0);
				titleWidth = TextRenderer.MeasureText(title, titleFont).Width;
			}

			if (titleWidth>maxTitleWidth) {
				while (titleWidth>maxTitleWidth && title.Length>0) {
					// Truncation writes back to the title field, so a later Repaint starts from
					// the shortened text.
					title = title.Substring(0, title.Length-1);
					titleWidth = TextRenderer.MeasureText(title+"…", titleFont).Width;
				}
				title += "…";
			}
		}
		graphics.DrawString(title, titleFont, black, new PointF(imageBounds.Right+2, bounds.Bottom-2-titleFont.Height));

		graphics.DrawString(dateSelratia, FONT, black, new PointF(bounds.Right-dateWidth, bounds.Bottom-2-FONT.Height));

		string pageNumberText = pageNumber.ToString();
		int pageNumberWidth = TextRenderer.MeasureText(pageNumberText, FONT).Width;
		graphics.DrawString(pageNumberText, FONT, black, new PointF(bounds.Right-pageNumberWidth, bounds.Bottom-3*MARGIN-2*FONT.Height));

		// The first color returned by GetColorPreview fills a 28 px circle to the left of the
		// date.
		if (!string.IsNullOrEmpty(standardColor)) {
			Color[] colors = DevExpressHelperWin.GetColorPreview(standardColor);
			if (colors.Length>0) {
				black = new SolidBrush(colors[0]);
				graphics.FillEllipse(black, bounds.Right-dateWidth-35, bounds.Bottom-35, 28, 28);
			}
		}
	}
}

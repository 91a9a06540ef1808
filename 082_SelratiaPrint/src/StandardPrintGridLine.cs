/*
 * Adapts a grid row for printing from either a wrapped IPrintGridLine or a dictionary of cells
 * keyed by column name; each constructor sets one source and leaves the other null. Queries go to
 * that source, with null wrapped-line text becoming empty and null attributes becoming defaults.
 * Print sends the ColorPreview column to a helper and other columns to PrintCell.
 */
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using C5.Interfaces;
using System.Collections.Generic;
using System.Drawing;

namespace Selratia.Print
{
    public class StandardPrintGridLine: IPrintGridLine
    {
        public const int LINE_SPACING = 0;
		
        private readonly IPrintGridLine line;
        private readonly Dictionary<string, PrintGridCell> cells;
        private readonly PrintGridAttributes defaultAttributes = new PrintGridAttributes();
        /// <summary>
        /// Row background; PrintCell averages it with the attribute background, so the default
        /// white lightens cell fills toward white.
        /// </summary>
        private Color background = Color.White;

        public StandardPrintGridLine(IPrintGridLine line)
        {
            this.line = line;
        }

        public StandardPrintGridLine(Dictionary<string, PrintGridCell> cells)
        {
            this.cells = cells;
        }

        public PrintGridAttributes GetAttributes(IPrintGridColumn column)
        {
            PrintGridAttributes attributes = null;
            if (column != null)
            {
                // A column name missing from the cell dictionary makes the indexer throw
                // KeyNotFoundException; a null column or null attributes yield the defaults.
                attributes = (cells != null ? cells[column.ColumnName].GetAttributes() : line.GetAttributes(column));
            }
            if (attributes == null)
            {
                return defaultAttributes;
            }
            else
            {
                return attributes;
            }
        }

        public string GetText(IPrintGridColumn column)
        {
            if (line == null)
            {
                return cells[column.ColumnName].GetText();
            }
            else
            {
                string text = line.GetText(column);
                if (text == null)
                {
                    return "";
                }
                return text;
            }
        }

        public string GetText(IPrintGridColumn column, int precision)
        {
            return GetText(column, precision, true);
        }

        public string GetText(IPrintGridColumn column, int precision, bool showLimits)
        {
            // Cell text is returned as stored; precision and showLimits apply only to a wrapped
            // line.
            if (line == null)
            {
                return cells[column.ColumnName].GetText();
            }
            else
            {
                string text = line.GetText(column, precision, showLimits);
                if (text == null)
                {
                    return "";
                }
                return text;
            }
        }

		public SelratiaColor SelratiaBackground
		{
			set
			{
				this.Background = Color.FromArgb(value.A, value.R, value.G, value.B);
			}
		}

		public Color Background
		{
			get
			{
				return this.background;
			}
			set
			{
				this.background = value;
			}
		}

        public static void PrintCell(string text, Graphics gr, Rectangle rect, PrintGridAttributes attr, bool clip, Color background)
        {
            // Saved so the caller's clip is restored at the end, however this call narrows or
            // widens it.
            RectangleF currClip = gr.ClipBounds;
            SolidBrush brush = new SolidBrush(attr.GetForeground());

            gr.SetClip(rect);

            // Per-channel average with integer division and full opacity, e.g. a white row with a
            // (0,0,255) attribute background gives (127,127,255).
            Color blendColor = Color.FromArgb(
                (background.R + attr.Background.R) / 2,
                (background.G + attr.Background.G) / 2,
                (background.B + attr.Background.B) / 2);

            brush.Color = blendColor;
            gr.FillRectangle(brush, rect);
            if (text.Length > 0)
            {
                brush.Color = attr.GetForeground();
                int margin = attr.GetMargin();
                int x = rect.X + margin;
                int y = rect.Y + margin;
                double textWidth = attr.GetTextWidth(text);

                if (attr.GetAlign() != ALIGN.LEFT)
                {
                    // The alignment value is the percentage of free width put before the text:
                    // width 100, margin 2 and text width 40 leave 56, so CENTER shifts 28 and
                    // RIGHT shifts 56.
                    x += (int)((rect.Width - 2 * margin - textWidth) * (int)attr.GetAlign() / 100.0);
                }
                if (!clip)
                {
                    // Without clipping, the clip extends by the text width on both sides so long
                    // text can spill into neighbouring cells horizontally.
                    Rectangle textRect = new Rectangle(
                        rect.X - (int)textWidth, rect.Y, rect.Width + 2 * (int)textWidth, rect.Height);
                    gr.SetClip(textRect);
                }

                gr.DrawString(text, attr.GetFont(), brush, new Point(x, y));
            }
            gr.SetClip(currClip);
        }

        public void Print(IPrintGridColumn column, Graphics gr, Rectangle rect)
        {
			string text = this.GetText(column);
			// Color-preview columns draw through a helper resolved from the service locator,
			// clipped to the cell, with the previous clip restored afterwards.
			if (column != null && column.ColumnName == "ColorPreview")
			{
				Color foreground = this.GetAttributes(column).GetForeground();
				RectangleF currClip = gr.ClipBounds;
				gr.SetClip(rect);

				IDevExpressHelper devExpressHelper = ServiceLocator.ObjectFactory.Create<IDevExpressHelper>();
				devExpressHelper.DrawColorPreview(gr, rect, foreground, text, true);

				gr.SetClip(currClip);
			}
			else
			{
				StandardPrintGridLine.PrintCell(text, gr, rect, this.GetAttributes(column), true, background);
			}			
        }
    }
}

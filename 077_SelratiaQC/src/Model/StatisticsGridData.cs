/*
 * Adapts one DataRow of statistics to the print grid. Cell text comes from the column of the same
 * name, and numeric values are formatted to the column's precision. Print either draws a colour
 * swatch for the ColorPreview column or a plain cell through PrintCell. Every cell gets the
 * default font and a white background.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.CompilerServices;


using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Print;

namespace Selratia.QC.Model
{
	public class StatisticsGridData : IPrintGridLine
	{
		private DataRow row;

		public StatisticsGridData(DataRow row)
		{
			this.row = row;
		}

		public string GetText(IPrintGridColumn column)
		{
			try
			{
				// For example, "1234.5" with precision 2 gives "1,234.50" under an English
				// culture. Text that does not parse falls through to the raw value.
				double number = double.Parse(row[column.ColumnName].ToString());
				return number.ToString("n" + column.Precision);
			}
			catch (Exception)
			{

			}

			return row[column.ColumnName].ToString();
		}

		public void Print(IPrintGridColumn column, Graphics gr, Rectangle rect)
		{
			string text = GetText(column);

			if (column != null && column.ColumnName == "ColorPreview")
			{

				Color c = GetAttributes(column).GetForeground();

				RectangleF clipRect = gr.ClipBounds;

				gr.SetClip(rect);

				ServiceLocator.ObjectFactory.Create<C5.Interfaces.IDevExpressHelper>().DrawColorPreview(gr, rect, c, text, true);

				gr.SetClip(clipRect);

				return;
			}

			PrintCell(text, gr, rect, GetAttributes(column), true, Color.White);
		}

		public PrintGridAttributes GetAttributes(IPrintGridColumn column)
		{
			PrintGridAttributes attributes = new PrintGridAttributes();

			attributes.SetFont(Font);
			attributes.SetBackground(Color.White);

			return attributes;
		}

		/// <summary>
		/// The precision and limits arguments are ignored, and the column's own precision applies.
		/// </summary>
		public string GetText(IPrintGridColumn column, int precision)
		{
			return GetText(column);
		}

		public string GetText(IPrintGridColumn column, int precision, bool showLimits)
		{
			return GetText(column, precision);
		}

		public Font Font
		{
			get
			{
				return PrintGridAttributes.defaultFont;
			}
		}

		public static void PrintCell(string text, Graphics gr, Rectangle rect, PrintGridAttributes attr, bool clip, Color background)
		{
			RectangleF clipRect = gr.ClipBounds;

			SolidBrush brush = new SolidBrush(attr.GetForeground());

			gr.SetClip(rect);

			// Each channel is the mean of the two backgrounds: white (255) with a channel of 200
			// gives 227.
			Color c = Color.FromArgb((background.R + attr.Background.R) / 2, (background.G + attr.Background.G) / 2, (background.B + attr.Background.B) / 2);

			brush.Color = c;

			gr.FillRectangle(brush, rect);

			if (text.Length > 0)
			{

				brush.Color = attr.GetForeground();

				int margin = attr.GetMargin();

				int x = rect.X + margin;
				int y = rect.Y + margin;

				double dbl = attr.GetTextWidth(text);

				if (attr.GetAlign() != ALIGN.LEFT)
				{

					// For a 100 px cell with margin 5 and 40 px of text, the 50 px of free space
					// is scaled by 100 over the ALIGN value.
					x += (int)((rect.Width - (2 * margin) - dbl) * (100.0 / (int)attr.GetAlign()));
				}

				if (!clip)
				{
					// Without clipping, the area widens by the text width on both sides, so text
					// may spill past the cell.
					Rectangle r = new Rectangle(rect.X - ((int)dbl), rect.Y, rect.Width + (2 * (int)dbl), rect.Height);
					gr.SetClip(r);
				}

				gr.DrawString(text, attr.GetFont(), brush, new Point(x, y));
			}

			gr.SetClip(clipRect);
		}
	}
}

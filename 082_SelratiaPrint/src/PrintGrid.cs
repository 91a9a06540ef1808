/*
 * Lays out a table of columns and lines at a given location and returns the union of all cell
 * rectangles. With doPrint false it only measures; with doPrint true it also draws. Column widths
 * are settled first from the captions and from every line, not only the printed range, so widths
 * stay the same across pages. It then handles an optional title row, a caption row, a rule, and
 * lines firstLine through lastLine, and reports in nextFirstLine the line that passed yMax.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using System.Drawing;

namespace Selratia.Print;

public static class PrintGrid {
	public static Rectangle Print(IList<IPrintGridColumn> columns, IList<IPrintGridLine> lines,
			Graphics gr, Point location, int yMax, bool doPrint, int firstLine, int lastLine, out int nextFirstLine) {
		// 0 means every remaining line fit above yMax.
		nextFirstLine = 0;
		Rectangle totalBounds = new Rectangle(location, new Size(0, 0));
		foreach (var column in columns) {
			if (column.MaxWidth<=0) {
				column.ResetMaxWidth(column.Attributes.GetWidth(column.ColumnCaption));
			}
		}

		// A column without a set ColumnWidth grows to its widest cell; a set width goes through
		// MaximizeColumnWidth, which can only widen the column.
		foreach (var column in columns) {
			if (column.ColumnWidth<=0) {
				foreach (var line in lines) {
					double v = line.GetAttributes(column).GetWidth(line.GetText(column));
					column.MaximizeColumnWidth(v);
				}
			} else {
				column.MaximizeColumnWidth(column.ColumnWidth);
			}
		}

		int x = location.X;
		int y = location.Y;

		IPrintGridColumn lastColumn = null;
		// The title row appears only when at least one column has a title; columns without one
		// leave a blank cell.
		bool hasTitle = false;
		foreach (var column in columns) {
			if (!string.IsNullOrEmpty(column.ColumnTitle)) {
				hasTitle = true;
				break;
			}
		}

		if (hasTitle) {
			foreach (var column in columns) {
				Rectangle columnBounds = new Rectangle(x, y, (int)column.MaxWidth, (int) column.Attributes.GetHeight());
				if (doPrint) {
					if (!string.IsNullOrEmpty(column.ColumnTitle)) {
						column.PrintTitle(gr, columnBounds);
					}
				}
				x += (int) column.MaxWidth;
				lastColumn = column;
				totalBounds = Rectangle.Union(totalBounds, columnBounds);
			}

			y += (int) (lastColumn?.Attributes.GetHeight() ?? 0);
		}

		x = location.X;
		foreach (var column in columns) {
			Rectangle columnBounds = new Rectangle(x, y, (int)column.MaxWidth, (int) column.Attributes.GetHeight());
			if (doPrint) {
				column.Print(gr, columnBounds);
			}

			x += (int) column.MaxWidth;
			lastColumn = column;
			totalBounds = Rectangle.Union(totalBounds, columnBounds);
		}
		y += (int)(lastColumn?.Attributes.GetHeight() ?? 0);

		if (doPrint) {
			gr.DrawLine(new Pen(Color.Black), location.X, y, x, y);
		}

		y += 2;
		int position = 0;
		foreach (var line in lines) {
			if (position < firstLine) {
				position++;
				continue;
			}
			// A lastLine of 0 or less means print to the end.
			if (lastLine>0 && position>lastLine) {
				break;
			}
			x = location.X;
			int maxHeight = 0;
			foreach (var column in columns) {
				int height = (int) line.GetAttributes(column).GetHeight();
				Rectangle columnBounds = new Rectangle(x, y, (int)column.MaxWidth, height);
				if (doPrint) {
					line.Print(column, gr, columnBounds);
				}

				if (column.MaxWidth<=0) {
					column.ResetMaxWidth(line.GetAttributes(column).GetWidth(column.ColumnCaption));
				}

				x += (int) column.MaxWidth;
				totalBounds = Rectangle.Union(totalBounds, columnBounds);

				maxHeight = Math.Max(maxHeight, height);
			}

			y += maxHeight;
			if (y>yMax) {
				nextFirstLine = position;
				break;
			}
			position++;
		}
		return totalBounds;
	}
}

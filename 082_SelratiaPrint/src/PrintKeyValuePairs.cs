/*
 * Prints a KeyValuePairs collection as a two-column block. Each key's label sits on the left with
 * alternating row colors, and its value sits on the right, split into lines. One static Print
 * builds grid lines for keys and values, measures them and, when doPrint is true, draws them.
 * GetSize calls it without drawing and Repaint calls it with drawing, so both share one layout.
 * SplitLine breaks value text into the printed lines.
 */
using Selratia.Domain.Constants;
using Selratia.Framework.Collections;
using System.Collections.Generic;
using System;
using System.Drawing;

namespace Selratia.Print;

public class PrintKeyValuePairs : IRepaintable {
	/// <summary>
	/// Supplies only text to StandardPrintGridLine; it ignores the column argument, draws nothing
	/// and returns no attributes.
	/// </summary>
	private class TextLine(string text) : IPrintGridLine {
		private readonly string text = text;

		public string GetText(IPrintGridColumn column) {
			return text;
		}

		public void Print(IPrintGridColumn column, Graphics gr, Rectangle rect) {
		}

		public PrintGridAttributes GetAttributes(IPrintGridColumn column) {
			return null;
		}

		public string GetText(IPrintGridColumn column, int precision) {
			return GetText(column);
		}

		public string GetText(IPrintGridColumn column, int precision, bool showLimits) {
			return GetText(column, precision);
		}
	}

	private const int LINE_SPACING = 0;
	private const int V_BLOCK_SPACING = 1;
	private const int H_BLOCK_SPACING = 20;

	private readonly KeyValuePairs keyValuePairs;

	public PrintKeyValuePairs(KeyValuePairs keyValuePairs) {
		this.keyValuePairs = keyValuePairs;
	}

	/// <summary>
	/// Measures with a null Graphics; this works because the measuring path returns before gr is
	/// used.
	/// </summary>
	public Size GetSize() {
		return Print(null, keyValuePairs, 0, 0, false).Size;
	}

	public static Rectangle Print(Graphics gr, KeyValuePairs keyValuePairs, int x, int y, bool doPrint) {
		IList<StandardPrintGridLine> standardPrintGridLineKeys = new List<StandardPrintGridLine>();
		IList<StandardPrintGridLine[]> standardPrintGridLineValues = new List<StandardPrintGridLine[]>();
		Rectangle totalRectangle = new Rectangle(x, y, 0, 0);
		// A null collection yields an empty rectangle at (x, y).
		if (keyValuePairs == null) {
			return totalRectangle;
		}
		int blockNumber = 0;
		foreach (var key in keyValuePairs.GetKeyList()) {
			StandardPrintGridLine standardPrintGridLineKey = new StandardPrintGridLine(new TextLine(keyValuePairs.GetLabel(key)));
			// Block parity picks the color: the first key uses EVEN_ROW_COLOR, the second
			// ODD_ROW_COLOR, and so on.
			standardPrintGridLineKey.SelratiaBackground = blockNumber%2==0 ? Constants.EVEN_ROW_COLOR : Constants.ODD_ROW_COLOR;
			standardPrintGridLineKeys.Add(standardPrintGridLineKey);

			var valueAsString = "";
			var text = keyValuePairs.Get(key);
			if (text!=null) {
				valueAsString = text.ToString();
			}
			// Values longer than 90 characters wrap. An empty or null value still yields one empty
			// line, so every key has at least one value line.
			var lines = SplitLine(valueAsString, '\n', 90);
			var standardPrintGridLineValue = new StandardPrintGridLine[lines.Count];
			int lineNumber = 0;
			foreach (var line in lines) {
				StandardPrintGridLine standardPrintGridLine = new StandardPrintGridLine(new TextLine(line));
				standardPrintGridLine.Background = standardPrintGridLineKey.Background;
				standardPrintGridLineValue[lineNumber] = standardPrintGridLine;
				lineNumber++;
			}
			standardPrintGridLineValues.Add(standardPrintGridLineValue);
			blockNumber++;
		}
		int maxBlockWidth = 0;
		foreach (var line in standardPrintGridLineKeys) {
			maxBlockWidth = Math.Max(maxBlockWidth, (int)line.GetAttributes(null).GetWidth(line.GetText(null)));
		}
		// The key column is the widest key label plus 6. Example: labels 60 and 80 wide give 86.
		maxBlockWidth += 6;

		int blockWidth = 0;
		int blockHeight = 0;
		foreach (var lineArray in standardPrintGridLineValues) {
			foreach (var line in lineArray) {
				var text = line.GetText(null);
				blockWidth = Math.Max(blockWidth, (int) line.GetAttributes(null).GetWidth(text));
				blockHeight += (int) line.GetAttributes(null).GetHeight();
			}
			// Block height is the sum of every value line's height plus 1 per key; key line
			// heights are not added, because each key is drawn at the top of its first value line.
			blockHeight++;
		}

		blockWidth += H_BLOCK_SPACING;
		// Example: a key column of 86 and a widest value line of 150 give blockWidth 170 and a
		// total width of 86+1+170 = 257.
		totalRectangle = new Rectangle(x, y, maxBlockWidth+1+blockWidth, blockHeight);
		if (!doPrint) {
			return totalRectangle;
		}

		int keyNumber = 0;
		foreach (var line in standardPrintGridLineKeys) {
			line.Print(null, gr, new Rectangle(x, y, maxBlockWidth, (int) line.GetAttributes(null).GetHeight()));
			foreach (var item in standardPrintGridLineValues[keyNumber++]) {
				// Only values with more than one line get a light gray fill behind each of their
				// lines.
				if (standardPrintGridLineValues[keyNumber-1].Length>1) {
					gr.FillRectangle(new SolidBrush(Color.LightGray), new Rectangle(x+maxBlockWidth+H_BLOCK_SPACING, y, blockWidth, (int) item.GetAttributes(null).GetHeight()));
				}
				// Values start H_BLOCK_SPACING to the right of the key column. y advances by each
				// value line's height and by 1 per key, matching blockHeight.
				item.Print(null, gr, new Rectangle(x+maxBlockWidth+H_BLOCK_SPACING, y, blockWidth, (int) item.GetAttributes(null).GetHeight()));
				y += (int) item.GetAttributes(null).GetHeight();
			}
			y++;
		}
		return totalRectangle;
	}

	/// <summary>
	/// Splits at separator and wraps lines longer than maxLineLength at the last whitespace, or
	/// hard at the current character if there is none; a whitespace break character is dropped. Empty or
	/// null text yields [""].
	/// </summary>
	public static IList<string> SplitLine(string text, char separator, int maxLineLength) {
		IList<string> ret = new List<string>();
		if (!string.IsNullOrEmpty(text)) {
			int charIndex = 0;
			int lastBlank = -1;
			int lineBeginIndex = 0;
			while (charIndex<text.Length) {
				if (char.IsWhiteSpace(text, charIndex)) {
					lastBlank = charIndex;
				}
				if (text[charIndex]==separator) {
					var newText = text.Substring(lineBeginIndex, charIndex-lineBeginIndex);
					ret.Add(newText);
					lineBeginIndex = charIndex+1;
					lastBlank = -1;
				}
				// Triggers once the current character is more than maxLineLength past the line
				// start. Example with maxLineLength 3: "ab cd" gives "ab" and "cd", dropping the
				// blank, while "abcde" has no blank and gives "abcd" and "e".
				if (charIndex-lineBeginIndex>maxLineLength) {
					int nextBegin = lastBlank+1;
					if (lastBlank == -1) {
						lastBlank = charIndex;
						nextBegin = charIndex;
					}
					var newText = text.Substring(lineBeginIndex, lastBlank-lineBeginIndex);
					ret.Add(newText);
					lineBeginIndex = nextBegin;
					lastBlank = -1;
				}
				charIndex++;
		  }
			// A trailing separator adds no empty last line: "ab\n" gives only "ab", while "\n"
			// alone gives one empty string.
			if (lineBeginIndex<text.Length) {
				var newText = text.Substring(lineBeginIndex, text.Length-lineBeginIndex);
				ret.Add(newText);
			}
		} else {
			ret.Add("");
		}
		return ret;
	}

	/// <summary>
	/// Draws at the top-left corner of bounds; the width and height of bounds are not used.
	/// </summary>
	public void Repaint(Graphics graphics, Rectangle bounds) {
		Print(graphics, keyValuePairs, bounds.X, bounds.Y, true);
	}
}

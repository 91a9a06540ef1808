/*
 * Text entries for the remote display. The abstract base holds alignment, position and text, and
 * each subclass adds a font (the color variant also two colors) and encodes itself for appending
 * after the display header. Both subclasses write the alignment id and font id as one hex digit
 * each, row and column as four digits each, then the length-prefixed text.
 */
using TelbeTro.Services;
using System.Collections.Generic;

namespace TelbeTro.Tuples;

public abstract class AbstractM3ApTextParameter(
	M3ApAlignment alignment,
	int textRow,
	int textCol,
	string text)
{
	public M3ApAlignment Alignment { get; } = alignment;
	public int TextRow { get; } = textRow;
	public int TextCol { get; } = textCol;
	public string? Text { get; } = text;
}

public class M3ApMsezTextParameter(
	M3ApAlignment alignment,
	int textRow,
	int textCol,
	string text,
	M3ApMsezFont font) : AbstractM3ApTextParameter(alignment, textRow, textCol, text)
{
	public M3ApMsezFont Font { get; } = font;

	public override string ToString()
	{
		var queue = new Queue<string>(5);
		// Example: alignment Id 2, font Id 1, row 3, column 10 and text "Hi" give
		// "210003000A002Hi".
		queue.Enqueue(M3ApCommandParser.FromNibbleItem(Alignment.Id));
		queue.Enqueue(M3ApCommandParser.FromNibbleItem(Font.Id));
		queue.Enqueue(M3ApCommandParser.FromInteger(TextRow));
		queue.Enqueue(M3ApCommandParser.FromInteger(TextCol));
		queue.Enqueue(M3ApCommandParser.FromString(Text));

		return string.Concat(queue);
	}
}

public class M3ApCfezTextParameter(
	M3ApAlignment alignment,
	int textRow,
	int textCol,
	string text,
	M3ApCfezFont font,
	M3ApColor foreColor,
	M3ApColor backColor) : AbstractM3ApTextParameter(alignment, textRow, textCol, text)
{
	public M3ApCfezFont Font { get; } = font;

	public M3ApColor ForeColor { get; } = foreColor;

	public M3ApColor BackColor { get; } = backColor;

	public override string ToString()
	{
		var queue = new Queue<string>(5);
		// Ids above 15 keep only their low four bits, so 0x12 is written as "2".
		queue.Enqueue(M3ApCommandParser.FromNibbleItem(Alignment.Id));
		queue.Enqueue(M3ApCommandParser.FromNibbleItem(Font.Id));
		queue.Enqueue(M3ApCommandParser.FromInteger(TextRow));
		queue.Enqueue(M3ApCommandParser.FromInteger(TextCol));
		queue.Enqueue(M3ApCommandParser.FromString(Text));

		return string.Concat(queue);
	}
}

/*
 * Lays out printable blocks on pages using a cursor at (x, y). Init sets the graphics and page
 * bounds and moves to the page top. PrintRepaintable, PrintControl and PrintTable then draw at the
 * cursor and either move x right along the current row or start a new line below the tallest item
 * in that row, which is tracked in ymax. Names of finished blocks are remembered, so running the
 * same calls again on the next page skips what is already drawn. A table too long for the page
 * records the row to resume from and returns false.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System;
using System.Drawing;

namespace Selratia.Print;

public class ElementPrinter {
	/// <summary>
	/// Names of blocks already drawn, plus "&lt;name&gt;.title" entries for table titles; checking
	/// these before drawing means each named block is drawn once.
	/// </summary>
	private readonly ISet<string> printedElements = new HashSet<string>();
	/// <summary>
	/// Per table name, the row index to resume from on the next page; it is 0 once the table has
	/// finished.
	/// </summary>
	private readonly Dictionary<string, int> printedTableRows = new Dictionary<string, int>();
	private int pageCount;
	private short copiesCount;
	private bool isBlackAndWhite;
	private Graphics graphics;
	private Rectangle bounds;
	private int y;
	private int x;
	/// <summary>
	/// Bottom of the tallest item placed in the current row; NewLine moves y to this value.
	/// </summary>
	private int ymax;

	public static int INTER_BLOCK_GAP = 20;

	public ElementPrinter() {
		// -1 means no page has started yet; Init moves y to the page top.
		y = -1;
	}

	public int IncrementPageCount() {
		return ++pageCount;
	}

	public int PageCount => pageCount;

	public short CopiesCount => copiesCount;


	public void IncrementCopiesCount() {
		copiesCount++;
	}

	public void SetX(int newX) {
		x = newX;
	}

	public void ResetPrintedElements() {
		printedElements.Clear();
		pageCount = 0;
	}

	/// <summary>
	/// Starting a row resets ymax to y, so the next NewLine advances only by items placed in this
	/// row. Example: at y=100, items 50 and 30 tall give ymax=150.
	/// </summary>
	public void ResetX() {
		x = bounds.X;
		ymax = y;
	}

	public void NewPage() {
		y = bounds.Y;
		ResetX();
	}

	public void NewLine() {
		y = ymax;
		ResetX();
	}

	/// <summary>
	/// Does nothing at the top of a page, so a fresh page never begins with a gap.
	/// </summary>
	public void IncrementY(int v) {
		if (y != bounds.Y) {
			y += v;
		}
	}

	public void IncrementX(int v) {
		x += v;
	}

	public void Init(Graphics newGraphics, Rectangle newBounds, bool newIsBlackAndWhite) {
		graphics = newGraphics;
		bounds = newBounds;
		isBlackAndWhite = newIsBlackAndWhite;
		NewPage();
	}

	public bool PrintTable(string name, string title, string subtitle, IList<IPrintGridColumn> printColumns, IList<IPrintGridLine> printLines) {
		if (printedElements.Contains(name)) {
			return true;
		}
		// Needs room for about 100 px plus one title; otherwise it starts a new page and returns
		// false so the table is tried again there.
		if (NeedPageBreak(100)) {
			NewPage();
			return false;
		}

		string titleName = name+".title";
		if (!printedElements.Contains(titleName)) {
			RepaintableTitle dummyRepaintableTitle = new RepaintableTitle(title, subtitle);
			PrintRepaintable(null, dummyRepaintableTitle, new Size(bounds.Width, dummyRepaintableTitle.GetHeight()), false);
			printedElements.Add(titleName);
		}

		// A toLine of 0 tells PrintGrid.Print there is no upper limit.
		int fromLine = 0;
		int toLine= 0;
		if (printedTableRows.TryGetValue(name,out var alreadyPrintedTableRows)) {
			fromLine = alreadyPrintedTableRows;
		}

		// The first pass only measures (doPrint false) to find the row that would pass the page
		// bottom; newFromLine stays 0 when all rows fit.
		PrintGrid.Print(printColumns, printLines, this.graphics, new Point(x, y), bounds.Bottom, false, fromLine, toLine, out var newFromLine);
		printedTableRows[name] = newFromLine;
		bool pageBreakNeeded = newFromLine>0;

		if (newFromLine > 0) {
			// Stops before the overflowing row, which is drawn on the next page where printing
			// resumes. Example: fromLine 0 and row 12 overflows, so rows 0 to 11 are drawn now and
			// row 12 onward later.
			toLine = newFromLine-1;
		}
		Rectangle rectangle = PrintGrid.Print(printColumns, printLines, this.graphics, new Point(x, y), bounds.Bottom, true, fromLine, toLine, out newFromLine);

		if (pageBreakNeeded) {
			NewPage();
			return false;
		}

		printedElements.Add(name);

		ymax = Math.Max(ymax, y+rectangle.Height);

		NewLine();
		IncrementY(INTER_BLOCK_GAP);

		return true;
	}

	/// <summary>
	/// At the top of a page this never asks for a break, so an oversized block is still printed;
	/// elsewhere the height plus one title height must fit above bounds.Bottom.
	/// </summary>
	public bool NeedPageBreak(int height) {
		if (y == bounds.Y) {
			return false;
		}
		RepaintableTitle dummyTitle = new RepaintableTitle("Dummy", "Dummy");
		return y+height+dummyTitle.GetHeight() > bounds.Bottom;
	}

	public bool IsPrinted(string name) {
		return printedElements.Contains(name);
	}

	public bool IsBlackAndWhite => isBlackAndWhite;

	public void PrintRepaintable(string name, IRepaintable repaintable, Size size, bool incrementX) {
		this.PrintRepaintable(name, repaintable, size, 0, incrementX);
	}

	/// <summary>
	/// A null name draws every time; a named item is drawn only once.
	/// </summary>
	public void PrintRepaintable(string name, IRepaintable repaintable, Size size, int xOffset, bool incrementX) {
		if (name!=null) {
			if (this.printedElements.Contains(name)) {
				return;
			}
			printedElements.Add(name);
		}
		repaintable.Repaint(this.graphics, new Rectangle(this.x+xOffset, this.y, size.Width, size.Height));
		ymax = Math.Max(ymax, y+size.Height);
		if (incrementX) {
			IncrementX(size.Width+xOffset);
		} else {
			NewLine();
		}
	}


	public void PrintControl(string name, UserControl userControl, bool incrementX) {
		if (name!=null) {
			if (this.printedElements.Contains(name)) {
				return;
			}
			printedElements.Add(name);
		}
		// Captures the control's current rendering at its pixel size and draws it unscaled at the
		// cursor.
		Bitmap image = new Bitmap(userControl.Width, userControl.Height);
		userControl.DrawToBitmap(image, new Rectangle(0, 0, userControl.Width, userControl.Height));
		graphics.DrawImage(image, new Point(x, y));
		ymax = Math.Max(ymax, y+userControl.Height);
		if (incrementX) {
			IncrementX(userControl.Width);
		} else {
			NewLine();
		}
	}
}

/*
 * Describes a column by its position for SpecialPrintGridLine. Its name is the index as text,
 * columns after index 0 are right-aligned, and the given width is fixed in its attributes. Its own
 * width members return 0 and it draws nothing. SpecialPrintGridLine expects it wrapped in a
 * StandardPrintGridColumn, whose MaxWidth then reads the fixed attribute width.
 */
using System.Drawing;

namespace Selratia.Print;

public class SpecialPrintGridColumn : IPrintGridColumn {
	private readonly string name;
	private readonly string caption;
	private string title;

	private readonly int index;
	private readonly PrintGridAttributes attributes = new PrintGridAttributes();

	public SpecialPrintGridColumn(int index, string caption, Font font, double width, Color color) {
		this.index = index;
		this.name = index.ToString();
		this.caption = caption;
		attributes.SetFont(font);
		attributes.SetWidth(width);
		if (index>0) {
			attributes.SetAlign(ALIGN.RIGHT);
		}
		attributes.SetBackground(color);
		// With a fixed width, a wrapping StandardPrintGridColumn reports this width and widens it
		// through the shared attributes object.
		attributes.setIsFixedWidth(true);
	}

	public int GetIndex() {
		return index;
	}

	public string ColumnCaption => caption;

	public string Title {
		get => title;
		set => title = value;
	}

	public string ColumnTitle => title;

	public string ColumnName => this.name;

	public string ColumnKey => ColumnName;

	public int Precision => -1;
	public bool Visible => true;

	public double ResetMaxWidth(double newMaxWidth) {
		return 0;
	}

	public double MaximizeColumnWidth(double columnWidthValue) {
		return 0;
	}

	public double MaxWidth {
		get => 0;
		set { }
	}

	public double ColumnWidth {
		get => 0;
		set { }
	}

	public void Print(Graphics gr, Rectangle rect) {
	}

	public void PrintTitle(Graphics gr, Rectangle rect) {
	}

	public bool IsBlackAndWhite() {
		return false;
	}

	public PrintGridAttributes Attributes => attributes;

	public string FieldName => this.ColumnName;
}

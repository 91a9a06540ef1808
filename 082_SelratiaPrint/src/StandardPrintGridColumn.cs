/*
 * Adapts a column for printing. It either wraps another IPrintGridColumn, forwarding its
 * attributes, name, caption, title and width, or stands alone with its own name and caption. It
 * tracks the widest width seen in maxWidth; with fixed-width attributes it stores that width in
 * the attributes, and MaxWidth reads it back from there. Titles from a wrapped column, and
 * captions the wrapped column lacks, are looked up through Literals.
 */
using Selratia.Localization.Abstractions;
using System;
using System.Drawing;

namespace Selratia.Print;

public class StandardPrintGridColumn : IPrintGridColumn {
	/// <summary>
	/// Shared by every standalone column; the attributes != null checks keep width updates from
	/// writing into it.
	/// </summary>
	private static readonly PrintGridAttributes DEFAULT_ATTRIBUTES = new PrintGridAttributes();
	private readonly PrintGridAttributes attributes;
	private readonly IPrintGridColumn column;
	private double maxWidth;
	private readonly bool isBlackAndWhite;
	private readonly string name;
	private readonly string caption;
	private string title;

	public StandardPrintGridColumn(IPrintGridColumn column, bool isBlackAndWhite) {
		this.column = column;
		this.isBlackAndWhite = isBlackAndWhite;
		attributes = column.Attributes;
	}

	public StandardPrintGridColumn(string name, string caption, bool isBlackAndWhite) {
		this.name = name;
		this.caption = caption;
		this.isBlackAndWhite = isBlackAndWhite;
	}

	public string Title {
		get => title;
		set => title = value;
	}

	public virtual PrintGridAttributes Attributes => attributes ?? DEFAULT_ATTRIBUTES;

	public virtual IPrintGridColumn GetColumn() {
		return column;
	}

	public virtual string ColumnCaption {
		get {
			// The ColorPreview column gets the COLOR literal whatever its source caption is.
			if (this.ColumnName == "ColorPreview") {
				return Literals.Instance.GetLiteral("COLOR");
			}
			if (column == null) {
				return caption;
			}
			var ret = column.ColumnCaption;
			if (ret == null) {
				return Literals.Instance.GetLiteral(ColumnName);
			}
			return ret;
		}
	}

	public virtual string ColumnTitle {
		get {
			if (column == null) {
				return title;
			}
			var ret = column.ColumnTitle;
			if (ret != null) {
				ret = Literals.Instance.GetLiteral(ret);
			}
			return ret;
		}
	}

	public virtual string ColumnName {
		get {
			if (column == null) {
				return name;
			}
			return column.ColumnName;
		}
	}

	public string ColumnKey => ColumnName;

	public int Precision => -1;
	public bool Visible => true;

	/// <summary>
	/// Unlike MaximizeColumnWidth, this can shrink the width; PrintGrid uses it to seed a column
	/// with its caption width.
	/// </summary>
	public double ResetMaxWidth(double newMaxWidth) {
		maxWidth = newMaxWidth;
		if (attributes != null && attributes.IsFixedWidth()) {
			attributes.SetWidth(maxWidth);
		}
		ColumnWidth = maxWidth;
		return maxWidth;
	}

	/// <summary>
	/// Example: with maxWidth 50, an argument of 80 gives 80 and passes 80 on to ColumnWidth, while
	/// an argument of 30 keeps 50.
	/// </summary>
	public double MaximizeColumnWidth(double columnWidthValue) {
		maxWidth = Math.Max(columnWidthValue, MaxWidth);
		if (attributes != null && attributes.IsFixedWidth()) {
			attributes.SetWidth(maxWidth);
		}
		ColumnWidth = maxWidth;
		return maxWidth;
	}

	/// <summary>
	/// With fixed-width attributes the attribute width is returned instead of maxWidth.
	/// GetWidth("") gives that width once it is set, or else the measured empty text plus margins.
	/// </summary>
	public virtual double MaxWidth {
		get {
			if (attributes != null && attributes.IsFixedWidth()) {
				return attributes.GetWidth("");
			}
			return maxWidth;
		}
		set {
			// The setter only widens: setting 30 on a column 50 wide keeps 50.
			maxWidth = Math.Max(value, MaxWidth);
			if (attributes != null && attributes.IsFixedWidth()) {
				attributes.SetWidth(maxWidth);
			}
		}
	}
	public virtual double ColumnWidth {
		get {
			if (column != null) {
				return column.ColumnWidth;
			}
			return MaxWidth;
		}
		// Pushes the width to the wrapped column, then widens this column if the wrapped one now
		// reports more. When standalone, ColumnWidth equals MaxWidth, so nothing more happens.
		set {
			if (column != null) {
				column.ColumnWidth = value;
			}
			if (ColumnWidth > MaxWidth) {
				MaximizeColumnWidth(ColumnWidth);
			}
		}
	}

	public virtual void Print(Graphics gr, Rectangle rect) {
		StandardPrintGridLine.PrintCell(ColumnCaption, gr, rect, Attributes, true, Color.White);
	}

	public virtual void PrintTitle(Graphics gr, Rectangle rect) {
		StandardPrintGridLine.PrintCell(ColumnTitle, gr, rect, Attributes, false, Color.White);
	}

	public virtual bool IsBlackAndWhite() {
		return isBlackAndWhite;
	}

	public override string ToString() {
		return ColumnCaption;
	}

	public string FieldName => this.ColumnName;
}

/*
 * Supplies one row of strings, picking each cell by the index of the SpecialPrintGridColumn inside
 * the StandardPrintGridColumn it is given. An index past the end of the list yields an empty
 * string. It draws nothing itself.
 */
using System.Collections.Generic;
using System.Drawing;
using System;

namespace Selratia.Print;

public class SpecialPrintGridLine : IPrintGridLine {
	private readonly IList<string> data;
	private readonly PrintGridAttributes attributes = new PrintGridAttributes();

	public SpecialPrintGridLine(IList<string> data) {
		this.data = data;
	}

	public void SetFont(Font font) {
		attributes.SetFont(font);
	}

	public string GetText(IPrintGridColumn column) {
		// Any other column type throws InvalidCastException here.
		StandardPrintGridColumn standardPrintGridColumn = (StandardPrintGridColumn) column;
		var specialPrintGridColumn = ((SpecialPrintGridColumn)standardPrintGridColumn.GetColumn());
		var index = specialPrintGridColumn.GetIndex();
		if (index<data.Count) {
			return data[index];
		} else {
			return "";
		}
	}

	public void Print(IPrintGridColumn column, Graphics gr, Rectangle rect) {
	}

	public PrintGridAttributes GetAttributes(IPrintGridColumn column) {
		// One attributes object is reused: each call overwrites its align and background with
		// those of the column asked for, so the result reflects only the last column queried.
		attributes.SetAlign(column.Attributes.GetAlign());
		attributes.SetBackground(column.Attributes.Background);
		return attributes;
	}

	public string GetText(IPrintGridColumn column, int precision) {
		return GetText(column);
	}

	public string GetText(IPrintGridColumn column, int precision, bool showLimits) {
		return GetText(column, precision);
	}
}

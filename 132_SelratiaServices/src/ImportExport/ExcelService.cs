/*
 * Reads and writes cells of an Open XML spreadsheet. Helpers go from a document to its workbook, a
 * worksheet and its sheet data, then fetch or create rows and cells by row index and column
 * letters. Writes store a number or inline text, and the styled variants also give the cell a thin
 * border by cloning its cell format into a new stylesheet entry. Reading resolves shared-string
 * indices through the shared string table.
 */
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Selratia.Services.ImportExport;

public static class ExcelService
{
    public static WorkbookPart GetWorkbookPart(SpreadsheetDocument spreadsheetDocument)
    {
        ArgumentNullException.ThrowIfNull(spreadsheetDocument);
        return spreadsheetDocument.WorkbookPart ?? throw new NullReferenceException("WorkbookPart is null");
    }

    public static WorksheetPart GetWorksheetPartNamed(WorkbookPart workbookPart, string sheetName)
    {
        ArgumentNullException.ThrowIfNull(workbookPart);
        // Takes the first sheet whose name matches exactly, and uses its relationship id to
        // resolve the worksheet part.
        var relationshipId = workbookPart.Workbook.Descendants<Sheet>().FirstOrDefault(s => s.Name == sheetName)?.Id;
        return workbookPart.GetPartById(relationshipId!) as WorksheetPart ?? throw new NullReferenceException("WorksheetPart is null");
    }

    public static WorksheetPart? GetFirstWorksheetPart(WorkbookPart workbookPart)
    {
        // First throws when the workbook lists no sheets; a null workbookPart leaves firstSheet
        // null and leads to the NullReferenceException below.
        var firstSheet = workbookPart?.Workbook.Descendants<Sheet>().First();
        if (firstSheet == null || firstSheet.Id == null)
        {
            throw new NullReferenceException("firstSheet is null");
        }

        // The result is null when the related part is not a WorksheetPart.
        return workbookPart?.GetPartById(firstSheet.Id) as WorksheetPart;
    }

    public static SheetData GetFirstChildSheetData(WorksheetPart worksheetPart)
    {
        ArgumentNullException.ThrowIfNull(worksheetPart);
        return worksheetPart.Worksheet.GetFirstChild<SheetData>() ?? throw new NullReferenceException("SheetData is null");
    }


    public static Row GetOrCreateRow(SheetData sheetData, uint rowIndex)
    {
        var row = sheetData.Elements<Row>().FirstOrDefault(r => r.RowIndex is not null && r.RowIndex == rowIndex);
        if (row != null)
        {
            return row;
        }

        var newRow = new Row { RowIndex = rowIndex };
        // The new row goes after all existing rows, so rows stay in ascending order only when
        // missing indices are requested in ascending order.
        sheetData.Append([newRow]);
        return newRow;
    }

    public static void SetCellValue(WorkbookPart workbookPart, Row row, string columnName, double value)
    {
        var cell = GetOrCreateCell(row, columnName);
        SetCellValue(cell, value);
    }

    public static void SetCellValue(WorkbookPart workbookPart, Row row, string columnName, string value)
    {
        var cell = GetOrCreateCell(row, columnName);
        SetCellValue(cell, value);
    }

    public static void SetCellValueAndDefaultStyle(WorkbookPart workbookPart, Row row, string columnName, double value)
    {
        var cell = GetOrCreateCell(row, columnName);
        SetCellValue(cell, value);
        SetDefaultThinBorder(cell, workbookPart);
    }

    public static void SetCellValueAndDefaultStyle(WorkbookPart workbookPart, Row row, string columnName, string value)
    {
        var cell = GetOrCreateCell(row, columnName);
        SetCellValue(cell, value);
        SetDefaultThinBorder(cell, workbookPart);
    }

    private static void SetCellValue(Cell cell, double value)
    {
        // Stored with the Number data type, so GetCellValue returns the raw numeric text.
        cell.CellValue = new CellValue(value);
        cell.DataType = new EnumValue<CellValues>(CellValues.Number);
    }

    private static void SetCellValue(Cell cell, string value)
    {
        cell.CellValue = new CellValue(value);
        // Text is stored in the cell itself, not in the shared string table, so GetCellValue
        // returns it unchanged.
        cell.DataType = new EnumValue<CellValues>(CellValues.String);
    }


    private static Cell GetOrCreateCell(Row row, string columnName)
    {
        // The reference is the letters plus the row number, e.g. column "C" in row 5 gives "C5",
        // and it only matches existing references written with the same letter case.
        var cellReference = columnName + row.RowIndex;
        var cell = row.Elements<Cell>().FirstOrDefault(c => c.CellReference != null && c.CellReference.Value == cellReference);

        if (cell != null)
        {
            return cell;
        }

        var columnNumber = ExcelColumnNameToNumber(columnName);
        Cell? refCell = null;

        // Finds the first cell at or right of the target column so the row stays in column order;
        // e.g. with A5 and C5 present, B (2) skips A (1) and stops at C (3).
        foreach (var c in row.Elements<Cell>())
        {
            var cellColumn = ExcelColumnNameToNumber(ExtractColumnNameFromCellReference(c));

            if (cellColumn < columnNumber)
            {
                continue;
            }

            refCell = c;
            break;
        }

        var newCell = new Cell { CellReference = cellReference };
        // When no such cell exists refCell stays null and the new cell is appended at the end of
        // the row.
        row.InsertBefore(newCell, refCell);

        return newCell;
    }



    public static string? GetCellValue(WorkbookPart workbookPart, Cell cell)
    {
        var value = cell.CellValue?.InnerText;
        if (value == null)
        {
            return null;
        }

        // For shared strings the cell value is an index into the table, e.g. "3" returns the text
        // of the fourth item; int.Parse throws if it is not a number.
        if (cell.DataType != null && cell.DataType.Value == CellValues.SharedString)
        {
            var sst = workbookPart.SharedStringTablePart;
            if (sst == null)
            {
                return null;
            }

            return sst.SharedStringTable.ChildElements[int.Parse(value)].InnerText;
        }

        return value;
    }

    public static string ExtractColumnNameFromCellReference(Cell cell)
    {
        ArgumentNullException.ThrowIfNull(cell);
        ArgumentNullException.ThrowIfNull(cell.CellReference);

        // Strips every digit and upper-cases the rest, e.g. "b12" becomes "B".
        return Regex.Replace(cell.CellReference, "[\\d]", string.Empty).ToUpper();
    }


    public static int ExcelColumnNameToNumber(string columnName)
    {
        ArgumentNullException.ThrowIfNull(columnName);
        columnName = columnName.ToUpperInvariant();

        int sum = 0;
        foreach (char t in columnName)
        {
            // Base 26 with no zero digit: "AB" gives (0*26+1)*26+2 = 28, an empty name gives 0,
            // and characters outside A-Z are not rejected.
            sum *= 26;
            sum += t - 'A' + 1;
        }

        return sum;
    }


    private static CellFormat GetCellFormat(WorkbookStylesPart workbookStylesPart, uint styleIndex)
    {
        var cellFormats = workbookStylesPart.Stylesheet.Elements<CellFormats>().First();
        // The style index is a zero-based position among the CellFormat elements; ElementAt throws
        // when it is out of range.
        var cellFormat = cellFormats.Elements<CellFormat>().ElementAt((int)styleIndex);
        return cellFormat;
    }

    private static uint InsertCellFormat(WorkbookStylesPart workbookStylesPart, CellFormat cellFormat)
    {
        var cellFormats = workbookStylesPart.Stylesheet.Elements<CellFormats>().First();
        cellFormats.Append(cellFormat);
        // The old Count attribute is returned as the new format's index and Count is raised by
        // one, e.g. Count 3 returns 3 and becomes 4, which is right only while Count matches the
        // element count.
        var index = cellFormats.Count;
        (cellFormats.Count, index) = (index + 1, (uint)index);
        return index;
    }

    private static void SetDefaultThinBorder(Cell cell, WorkbookPart workbookPart)
    {
        ArgumentNullException.ThrowIfNull(workbookPart);
        // The stylesheet must also already hold CellFormats and Borders elements, because the
        // helpers below take the first of each.
        ArgumentNullException.ThrowIfNull(workbookPart.WorkbookStylesPart);

        // Cloning the current format changes only this cell's style, not other cells that share
        // the same index.
        var cellFormat = cell.StyleIndex != null ? (CellFormat)GetCellFormat(workbookPart.WorkbookStylesPart, cell.StyleIndex).CloneNode(true) : new CellFormat();
        // Every call adds a new Border and a new CellFormat, even when an identical one exists.
        cellFormat.BorderId = InsertBorder(workbookPart.WorkbookStylesPart, GenerateDefaultThinBorder());
        cell.StyleIndex = InsertCellFormat(workbookPart.WorkbookStylesPart, cellFormat);
    }

    private static uint InsertBorder(WorkbookStylesPart workbookStylesPart, Border border)
    {
        var borders = workbookStylesPart.Stylesheet.Elements<Borders>().First();
        borders.Append(border);
        var index = borders.Count;
        (borders.Count, index) = (index + 1, (uint)index);
        return index;
    }

    private static Border GenerateDefaultThinBorder()
    {
        var leftBorder = new LeftBorder { Style = BorderStyleValues.Thin };
        leftBorder.Append(new Color { Indexed = 64 });

        var rightBorder = new RightBorder { Style = BorderStyleValues.Thin };
        rightBorder.Append(new Color { Indexed = 64 });

        var topBorder = new TopBorder { Style = BorderStyleValues.Thin };
        topBorder.Append(new Color { Indexed = 64 });

        var bottomBorder = new BottomBorder { Style = BorderStyleValues.Thin };
        bottomBorder.Append(new Color { Indexed = 64 });

        var diagonalBorder = new DiagonalBorder();

        var borderNew = new Border();
        borderNew.Append(leftBorder);
        borderNew.Append(rightBorder);
        borderNew.Append(topBorder);
        borderNew.Append(bottomBorder);
        borderNew.Append(diagonalBorder);
        return borderNew;
    }
}

/*
 * Declares what a printable grid column supplies: captions and keys, width limits, numeric
 * precision, attributes, and drawing of its cells and title onto a Graphics surface.
 */
using System.Drawing;

namespace Selratia.Print
{
    /// <summary>
    /// Each value is the percentage of a cell's free width that PrintCell puts before the text, so
    /// CENTER splits it evenly.
    /// </summary>
    public enum ALIGN
    {
        LEFT = 0,
        CENTER = 50,
        RIGHT = 100
    };

    public interface IPrintGridColumn
    {
        string ColumnCaption { get; }
        string ColumnTitle { get; }
        string ColumnName { get; }
        string ColumnKey { get; }
        double ResetMaxWidth(double newMaxWidth);
        double MaximizeColumnWidth(double columnWidthValue);

        int Precision { get; }
        double MaxWidth { get; set; }
        double ColumnWidth { get; set; }

        void Print(Graphics gr, Rectangle rect);
        void PrintTitle(Graphics gr, Rectangle rect);

        bool IsBlackAndWhite();

        PrintGridAttributes Attributes { get; }

        string FieldName { get; }
    }
}

/*
 * Declares how one grid row supplies each column's text, with optional precision and limits flag,
 * its attributes, and the drawing of its cell.
 */
using System.Drawing;

namespace Selratia.Print
{
    public interface IPrintGridLine
    {
        string GetText(IPrintGridColumn column);
        void Print(IPrintGridColumn column, Graphics gr, Rectangle rect);
        PrintGridAttributes GetAttributes(IPrintGridColumn column);
        string GetText(IPrintGridColumn column, int precision);
        string GetText(IPrintGridColumn column, int precision, bool showLimits);
    }
}

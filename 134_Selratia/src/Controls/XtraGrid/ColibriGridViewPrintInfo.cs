/*
 * Changes how grid cells are printed for two cases and leaves all other cells to the base printer.
 * For cells whose field name is in a fixed set, the value string is split by IDevExpressHelper
 * into preview columns, and each column into colors. The cell is then printed as a grid of filled
 * bricks: columns of equal width from left to right, and colors of equal height from top to
 * bottom. Cells holding a double NaN print as empty text. Null and DBNull values always go to the
 * base printer.
 */
using System.Collections.Generic;
using System.Drawing;
using Selratia.Domain.Interfaces.Computation;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Printing;
using DevExpress.XtraPrinting;
using C5.Interfaces;

namespace Selratia.Controls.XtraGrid
{
    public class ColibriGridViewPrintInfo : GridViewPrintInfo
    {
        /// <summary>
        /// Matching uses the field name only, whatever the value type. Most names come from nameof,
        /// so they follow renames of those members, while Ref1 and Ref2 are literals.
        /// </summary>
        private static readonly ISet<string> WhiteFieldNameList;

        static ColibriGridViewPrintInfo()
        {
            WhiteFieldNameList = new HashSet<string>();
            WhiteFieldNameList.Add(nameof(Selratia.Domain.DbEntities.ColorantSetAggregate.Ingredient.DisplayColorOverWhiteBlack));
            WhiteFieldNameList.Add(nameof(Selratia.Biz.Interfaces.ISample.ColorPreview));
            WhiteFieldNameList.Add(nameof(Selratia.Domain.Computation.IntermediateResult.TargetColor));
            WhiteFieldNameList.Add(nameof(Selratia.Domain.Computation.IntermediateResult.PredictedColor));
            WhiteFieldNameList.Add(nameof(Selratia.Domain.Computation.IntermediateResult.PhysicalSampleColor));
            WhiteFieldNameList.Add("Ref1");
            WhiteFieldNameList.Add("Ref2");
        }

        public ColibriGridViewPrintInfo(PrintInfoArgs printInfoArgs)
            : base(printInfoArgs)
        {
        }

        protected override void PrintRowCell(int rowHandle, GridCellInfo cell, Rectangle rect)
        {
            if (cell.CellValue != null && cell.CellValue != System.DBNull.Value)
            {
                var fieldName = cell.Column.FieldName;
                if (WhiteFieldNameList.Contains(fieldName))
                {
                    // The helper is resolved from the service locator again for every matching
                    // cell.
                    var devHelper = Selratia.Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<IDevExpressHelper>();
                    // A null result becomes an empty array. No bricks are drawn, but the cell is
                    // still marked handled, so it prints blank.
                    var columns = devHelper.GetColorPreviewColumns(cell.CellValue.ToString()) ?? new string[0];

                    // For a 90 by 30 cell with 3 preview columns, each column is 30 wide. If a
                    // column has 2 colors, each brick is 30 by 15.
                    float width = rect.Width / (float)columns.Length;
                    float x = rect.X;
                    foreach (var column in columns)
                    {
                        var colors = devHelper.GetColorsOfPreviewColumn(column);
                        float height = rect.Height / (float)colors.Length;
                        float y = rect.Y;
                        foreach (var color in colors)
                        {
                            TextBrick textBrick = new TextBrick();
                            textBrick.BorderWidth = 0;
                            textBrick.Rect = new RectangleF(new PointF(x, y), new SizeF(width, height));
                            textBrick.BackColor = color;
                            Graph.DrawBrick(textBrick, textBrick.Rect);
                            y += height;
                        }
                        x += width;
                    }
                    // Marking the cell handled and returning skips the base printer, so the
                    // value's text is never printed over the swatches.
                    cell.CustomDrawHandled = true;
                    return;
                }

                // Drawing an empty brick and marking the cell handled stops the base printer from
                // printing the NaN text.
                if (cell.CellValue is double && double.IsNaN((double)cell.CellValue))
                {
                    TextBrick textBrick = new TextBrick();
                    textBrick.Rect = rect;
                    textBrick.Text = "";
                    Graph.DrawBrick(textBrick, textBrick.Rect);
                    cell.CustomDrawHandled = true;
                    return;
                }
            }
            base.PrintRowCell(rowHandle, cell, rect);
        }
    }
}

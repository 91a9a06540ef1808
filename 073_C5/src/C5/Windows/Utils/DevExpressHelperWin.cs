/*
 * Static helpers for custom drawing and value access in DevExpress grids and editors. Color
 * previews are drawn or built by an IDevExpressHelper, resolved from the service locator on each
 * call. Other helpers draw text clipped on its left, fill cells with pass/fail colors, blend
 * even/odd row colors with column colors, and load check-box images from the skin. The rest read
 * values along dotted property paths and parse TextEdit values into numbers, falling back to 0.
 */
using C5.Interfaces;
using Selratia.Biz.Interfaces;
using Selratia.Domain.Abstractions.Factory;
using DevExpress.XtraGrid.Views.Base;
using Image = System.Drawing.Image;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Utils;
using DevExpress.Skins;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Drawing;
using System.Windows.Forms;
namespace C5.Windows.Utils
{
    public static class DevExpressHelperWin
    {
        public static void DrawColorPreview(RowCellCustomDrawEventArgs e)
        {
            DrawColorPreview(e, e.Bounds);
        }

        /// <summary>
        /// Draws the preview on a white background inside the given bounds. A null or DBNull cell
        /// passes a null preview string instead of the cell text. Handled is not set, so default
        /// cell drawing still runs.
        /// </summary>
        public static void DrawColorPreview(RowCellCustomDrawEventArgs e, Rectangle bounds)
        {
            IDevExpressHelper devExpressHelper = ServiceLocator.ObjectFactory.Create<IDevExpressHelper>();
            if (e.CellValue != null && e.CellValue != System.DBNull.Value)
            {
                devExpressHelper.DrawColorPreview(e.Graphics, bounds, Color.White, e.CellValue.ToString(), true);
            }
            else
            {
                devExpressHelper.DrawColorPreview(e.Graphics, bounds, Color.White, null, true);
            }

            // Blanks the display text so the default drawing paints no text over the preview.
            e.DisplayText = "";        
        }
        
        /// <summary>
        /// control.ClientRectangle is in client coordinates, matching CreateGraphics, so the
        /// drawing covers the control's client area.
        /// </summary>
        public static void DrawColorPreview(Control control, string colorPreview)
        {
            // Draws straight onto the control's current surface, so the preview lasts only until
            // the control repaints.
            Graphics graphics = control.CreateGraphics();

            Rectangle bounds = control.ClientRectangle;
            IDevExpressHelper devExpressHelper = ServiceLocator.ObjectFactory.Create<IDevExpressHelper>();
            devExpressHelper.DrawColorPreview(graphics, bounds, control.BackColor, colorPreview, true);
        }
        /// <summary>
        /// When the text is wider than the cell, it draws "..." at the left and then the whole text
        /// right-aligned, clipped to the area right of the ellipsis, so the end of the text stays
        /// visible. Example: bounds X=10, Width=100, text width 150, ellipsis width 12. The clip
        /// starts at x=22 and the text at 10+100-150-1 = -41.
        /// </summary>
        public static void DrawTextClipAtLeftSide(RowCellCustomDrawEventArgs eventArgs)
        {
            string text = eventArgs.DisplayText;
            Font font = eventArgs.Appearance.Font;
            Graphics graphics = eventArgs.Graphics;
            SizeF stringSize = graphics.MeasureString(text, font);
            Brush brush = eventArgs.Appearance.GetForeBrush(null);
            Rectangle bounds = eventArgs.Bounds;

            if (stringSize.Width <= bounds.Width)
            {
                graphics.DrawString(text, font, brush, bounds.X, bounds.Y + 1); // 1 = because without the location is off by 1 pixel
            }
            else
            {
                graphics.DrawString("...", font, brush, bounds.X, bounds.Y + 1);
                SizeF ellipsisStringSize = graphics.MeasureString("...", font);
                graphics.SetClip(new Rectangle((int)(bounds.X + ellipsisStringSize.Width), bounds.Y, (int)(bounds.Width - ellipsisStringSize.Width), bounds.Height));
                int stringOffsetX = (int)((bounds.X + bounds.Width - stringSize.Width) - 1); // 1 = because without the location is off by 1 pixel
                graphics.DrawString(text, font, brush, stringOffsetX, bounds.Y + 1);
                graphics.ResetClip();
            }
            // Stops DevExpress from drawing the default text over this output.
            eventArgs.Handled = true;
        }

        public static void DrawPassedInfo(RowCellCustomDrawEventArgs rowCellCustomDrawEventArgs)
        {
            DrawPassedInfo(rowCellCustomDrawEventArgs, 100);
        }

        /// <summary>
        /// Fills the cell with the color of the cell's pass state. An IPassed value is used
        /// directly, an int is mapped through Passed.GetPassed, and any other type falls back to
        /// UNDEFINED. A null or DBNull cell draws nothing and leaves Handled false, so default
        /// drawing applies.
        /// </summary>
        public static void DrawPassedInfo(RowCellCustomDrawEventArgs eventArgs, int sizeInPercent)
        {
            if (eventArgs.CellValue != DBNull.Value && eventArgs.CellValue != null)
            {
                IPassed info = Passed.UNDEFINED;
                if (eventArgs.CellValue is IPassed passed)
                {
                    info = passed;
                }
                else
                {
                    if (eventArgs.CellValue is int intValue)
                    {
                        info = Passed.GetPassed(intValue);
                    }
                }
                SolidBrush bgPassBrush = new SolidBrush(Color.FromArgb(info.ColorOpaque.A, info.ColorOpaque.R, info.ColorOpaque.G, info.ColorOpaque.B));
                if (sizeInPercent == 100)
                {
                    eventArgs.Graphics.FillRectangle(bgPassBrush, eventArgs.Bounds.Left, eventArgs.Bounds.Top,
                                                     eventArgs.Bounds.Width, eventArgs.Bounds.Height);
                }
                else
                {
                    Brush backGroundBrush = new SolidBrush(eventArgs.Appearance.BackColor);
                    eventArgs.Graphics.FillRectangle(backGroundBrush, eventArgs.Bounds.Left, eventArgs.Bounds.Top,
                                                     eventArgs.Bounds.Width, eventArgs.Bounds.Height);
                    // Example: a 100x20 cell at 80 percent gives offsets 20 and 2, so the colored
                    // rectangle is 60x16. The horizontal offset is applied in full on each side,
                    // the vertical one is halved.
                    int cellOffsetX = eventArgs.Bounds.Width * (100 - sizeInPercent) / 100; // 100% width is complete, means 10% offset needs 90% width
                    int cellOffsetY = eventArgs.Bounds.Height * (100 - sizeInPercent) / 100 / 2; // 100% height is complete, means 10% offset needs 90% height
                    eventArgs.Graphics.FillRectangle(bgPassBrush, eventArgs.Bounds.Left + cellOffsetX, eventArgs.Bounds.Top + cellOffsetY,
                                                     eventArgs.Bounds.Width - (2*cellOffsetX), eventArgs.Bounds.Height - (2*cellOffsetY));
                }

                eventArgs.Handled = true;
            }
        }

        /// <summary>
        /// The cast requires the handler to be attached to a GridView. The row color comes from
        /// RowHandle parity, and a negative handle with a remainder of -1 gets the odd-row color.
        /// </summary>
        public static void GridView_CustomDrawCellEvenOdd(object sender, RowCellCustomDrawEventArgs e)
        {
            // custom draw cell event don't allows to change row style (read only attribute)
            // missing odd / even row style is reconstructed with this method

            GridView view = (GridView)sender;
            Color columnColor = e.Column.AppearanceCell.BackColor;
            Color rowColor = e.RowHandle % 2 == 0 ? view.Appearance.EvenRow.BackColor : view.Appearance.OddRow.BackColor;
            Color mixedColor = ColorHelper.GetAverageColor(columnColor, rowColor);

            e.Appearance.BackColor = mixedColor;
        }
        /// <summary>
        /// Uses the grid skin's plus/minus element images: index 1 for checked and index 0 for
        /// unchecked. Leaves the editor unchanged when the skin has no images.
        /// </summary>
        public static void SetImagesFromSkin(this CheckEdit checkEdit)
        {
            Skin skin = GridSkins.GetSkin(checkEdit.LookAndFeel);
            var skinElement = skin[GridSkins.SkinPlusMinus];
            var images = skinElement?.Image?.GetImages();

            if (images != null)
            {
                checkEdit.Properties.PictureChecked = images.Images[1];
                checkEdit.Properties.PictureUnchecked = images.Images[0];
            }
        }

        /// <summary>
        /// Follows a dotted FieldName through public properties by reflection, using each value's
        /// runtime type. Example: "Customer.Name" reads obj.Customer and then its Name, and returns
        /// it as text. Returns null for a null object, an empty field name, or a null value along
        /// the path.
        /// </summary>
        public static string CellValue(this GridColumn column, object obj)
        {
            if (obj == default || string.IsNullOrEmpty(column.FieldName))
                return default;

            foreach (string prop in column.FieldName.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var pi = obj.GetType().GetProperty(prop);
                if ((pi == default) || (!pi.CanRead))
                    break;
                obj = pi.GetValue(obj, null);
                if (obj == null)
                    break;
            }
            return ((obj == null) ? null : obj.ToString());
        }

        /// <summary>
        /// Double and float values are returned as they are; any other value is parsed from its
        /// text. Any exception yields 0.
        /// </summary>
        public static double GetTextEditValueAsDouble(TextEdit textEdit)
        {
            try
            {
                if (textEdit.EditValue is double doubleValue)
                {
                    return doubleValue;
                }
                else if (textEdit.EditValue is float floatValue)
                {
                    return floatValue;
                }
                else
                {
                    return ParseDouble(textEdit);
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Parses the value's ToString() with the current culture. A null editor, a null value or
        /// unparsable text all give 0, which cannot be told apart from a real 0.
        /// </summary>
        public static float ParseFloat(TextEdit textEdit)
        {
            float result = 0;
            if (textEdit != null && textEdit.EditValue != null)
            {
                if (float.TryParse(textEdit.EditValue.ToString(), out float parsedResult))
                {
                    result = parsedResult;
                }
            }
            return result;
        }

        public static double ParseDouble(TextEdit textEdit)
        {
            double result = 0;
            if (textEdit != null && textEdit.EditValue != null)
            {
                if(double.TryParse(textEdit.EditValue.ToString(), out double parsedResult))
                {
                    result = parsedResult;
                }
            }
            return result;
        }

        public static int ParseInt(TextEdit textEdit)
        {
            int result = 0;
            if (textEdit != null && textEdit.EditValue != null)
            {
                if(int.TryParse(textEdit.EditValue.ToString(), out int parsedResult))
                {
                    result = parsedResult;
                }
            }
            return result;
        }

        /// <summary>
        /// Always returns two colors, both black by default. Slot 0 takes the first color of the
        /// first preview column, and slot 1 takes the first color of the second column. With only
        /// one column, or when the second column has no colors, slot 1 copies slot 0.
        /// </summary>
        public static Color[] GetColorPreview(String previewString)
        {
            // Used to get the color from the color structure of Standards, Masters, Unknowns. Should never return an empty array.
            
            Color[] colors = {Color.Black, Color.Black}; // default colors 
            IDevExpressHelper devExpressHelper = ServiceLocator.ObjectFactory.Create<IDevExpressHelper>();

            string[] serList = devExpressHelper.GetColorPreviewColumns(previewString);
            if (serList == null)
            {
                return colors; // set to default
            }
            if (serList.Length >= 1)
            {
                Color[] colorsC1 = devExpressHelper.GetColorsOfPreviewColumn(serList[0]);
                if (colorsC1.Length >= 1)
                {
                    colors[0] = colorsC1[0];
                }
                if (serList.Length > 1)
                {
                    colorsC1 = devExpressHelper.GetColorsOfPreviewColumn(serList[1]);
                    if (colorsC1.Length >= 1)
                    {
                        colors[1] = colorsC1[0];
                    }
                    else
                    {
                        colors[1] = colors[0];
                    }
                }
                else
                {
                    colors[1] = colors[0];
                }
            }
            return colors;
        }

        /// <summary>
        /// Uses the standard's own preview when it has spectrum measurements, otherwise its
        /// master's preview. With neither, an empty string goes to the helper.
        /// </summary>
        public static Image GetColorPreviewImage(IDependentStandard standard, int width, int height)
        {
            string colorPreview = "";
            
            if (standard.HasSpectrumMeasCollection)
            {
                colorPreview = standard.ColorPreview;
            }
            else if (standard.MasterStandard != null)
            { 
                colorPreview = standard.MasterStandard.ColorPreview;
            }

            IDevExpressHelper devExpressHelper = ServiceLocator.ObjectFactory.Create<IDevExpressHelper>();
            return devExpressHelper.GetColorPreviewImage(colorPreview, width, height);

        }

        /// <summary>
        /// Always renders at 10x10 pixels.
        /// </summary>
        public static Image GetColorPreviewImage(string colorPreview)
        {
            IDevExpressHelper devExpressHelper = ServiceLocator.ObjectFactory.Create<IDevExpressHelper>();
            return devExpressHelper.GetColorPreviewImage(colorPreview, 10, 10);
        }


    }
}

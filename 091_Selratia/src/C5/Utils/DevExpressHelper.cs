/*
 * Draws colour previews that are stored as text, either onto a given Graphics surface or into a
 * new bitmap. The preview string is split into columns on ';', or on ',' when it has no ';'. Each
 * column is split on ',' into integer ARGB values, and each colour is painted as a band inside the
 * target rectangle. If there are no columns, a column has no colours, or a parse or fill step
 * throws, the whole rectangle is repainted with a fallback: the back colour plus a short black
 * line. GetColorPreviewImage wraps the drawing in a fresh bitmap with white as the fallback.
 */
namespace C5.Utils
{
    using System;
    using System.Drawing;
    using C5.Interfaces;
    using DevExpress.Drawing;
    using log4net;

    public class DevExpressHelper : IDevExpressHelper
    {

        private static readonly ILog Log = LogManager.GetLogger(typeof(DevExpressHelper));

        public void DrawColorPreview(Graphics graphics, Rectangle rectangle, Color backColor, string colorPreview, bool horizontal)
        {
            // insideRectangle keeps the target's size but starts at the origin, so its Right and
            // Bottom equal the width and height. Band offsets are computed in this local frame and
            // shifted by rectangle.X and rectangle.Y when filling.
            var insideRectangle = rectangle;
            var drawSuccess = false;
            insideRectangle.X = 0;
            insideRectangle.Y = 0;

            //real preview
            var colorColumns = GetColorPreviewColumns(colorPreview);
            // drawSuccess is set true only here. Any later failure in any column or colour sets it
            // back to false, and the fallback below then paints over everything already drawn.
            if (colorColumns != null && colorColumns.Length > 0)
            {
                drawSuccess = true;
                // A single brush is recoloured for every band instead of creating one brush per
                // band.
                var gBrush = new SolidBrush(Color.Black); //gBrush is reused!
                for (var col = 0; col < colorColumns.Length; col++)
                {
                    try
                    {
                        var colors = GetColorsOfPreviewColumn(colorColumns[col]);
                        if (colors.Length > 0)
                        {
                            double bWidth;
                            double bHeight;
                            // Horizontal layout gives one vertical strip per column, with that
                            // column's colours stacked from top to bottom; otherwise columns
                            // become rows and colours run left to right. Example: horizontal, a
                            // 100x40 target, 2 columns and 4 colours in a column give bands 50
                            // wide and 10 high.
                            if (horizontal)
                            {
                                bWidth = (double)insideRectangle.Width / (double)colorColumns.Length;
                                bHeight = (double)insideRectangle.Height / (double)colors.Length;
                            }
                            else
                            {
                                bWidth = (double)insideRectangle.Width / (double)colors.Length;
                                bHeight = (double)insideRectangle.Height / (double)colorColumns.Length;
                            }
                            for (var col2 = 0; col2 < colors.Length; col2++)
                            {
                                try
                                {
                                    gBrush.Color = colors[col2];
                                    int cx;
                                    int cy;
                                    if (horizontal)
                                    {
                                        // A band's offset is its index times the band size,
                                        // truncated to int.
                                        cy = (int)(col2 * bHeight);
                                        cx = (int)(col * bWidth);
                                    }
                                    else
                                    {
                                        cy = (int)(col * bHeight);
                                        cx = (int)(col2 * bWidth);
                                    }
                                    // Each fill runs from the band's offset to the far right and
                                    // bottom edges, so later bands cover the tail of earlier ones
                                    // and only the start of each band stays visible. In the 100x40
                                    // example, the second colour of the first column fills y=10 to
                                    // y=40 until the third covers y=20 onward, and the second
                                    // column later covers x=50 onward.
                                    graphics.FillRectangle(
                                        gBrush,
                                        rectangle.X + cx,
                                        rectangle.Y + cy,
                                        insideRectangle.Right - cx,
                                        insideRectangle.Bottom - cy);//closest formula
                                }
                                catch
                                {
                                    drawSuccess = false;
                                }
                            }//for all colors
                        }
                        else
                        {
                            drawSuccess = false;
                        }
                    }
                    catch
                    {
                        drawSuccess = false;
                    }
                }//for all collumns
            }

            //default color with black horizontal line
            if (!drawSuccess)
            {
                SolidBrush gBrush = new SolidBrush(backColor);
                graphics.FillRectangle(gBrush, rectangle);

                var pen = new Pen(Color.Black, 2);
                var top = rectangle.Top + rectangle.Height / 2;
                graphics.DrawLine(pen, rectangle.Left + rectangle.Width / 4, top, rectangle.Left + rectangle.Width * 3 / 4, top);//int x1, int y1, int x2, int y2
            }
        }

        /// <summary>
        /// Every entry yields exactly one colour, and an entry that does not parse as an int stays
        /// black, so the array length always equals the number of comma-separated entries. A null
        /// column makes Split throw; that is logged and returns an empty array, which
        /// DrawColorPreview treats as failure.
        /// </summary>
        public Color[] GetColorsOfPreviewColumn(string previewColumn)
        {
            try
            {
                var intCols = previewColumn.Split(',');
                var colors = new Color[intCols.Length];
                var i = 0;
                foreach (var intArgbColor in intCols)
                {
                    colors[i] = Color.Black;
                    if (int.TryParse(intArgbColor, out int argb))
                    {
                        try
                        {
                            colors[i] = Color.FromArgb(argb);
                        }
                        catch (Exception eArgb)
                        {
                            Log.Warn("no Argb color: " + argb + " in " + previewColumn, eArgb);
                        }
                    }
                    i++;
                }
                return colors;
            }
            catch (Exception e)
            {
                Log.Error("no valid Colors " + previewColumn, e);
                return Array.Empty<Color>();
            }
        }

        /// <summary>
        /// Null or empty input gives null, not an empty array. Without any ';' every value becomes
        /// its own column: "1,2,3" gives three one-colour columns, while "1,2;3" gives the columns
        /// "1,2" and "3". Empty pieces, such as those from a trailing ';', are dropped.
        /// </summary>
        public string[] GetColorPreviewColumns(string colorPreview)
        {
            if (String.IsNullOrEmpty(colorPreview))
                return null;

            if (!colorPreview.Contains(";"))
            {
                colorPreview = colorPreview.Replace(",", ";");
            }
            var colorCols = colorPreview.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            return colorCols;
        }

        /// <summary>
        /// The caller receives the bitmap; the layout is always horizontal and the fallback colour
        /// is white.
        /// </summary>
        public Image GetColorPreviewImage(string colorPreview, int width, int height)
        {
            Bitmap bitmap = new Bitmap(width,height);
            Graphics g = Graphics.FromImage(bitmap);
            var rectangle = new Rectangle(0, 0, width, height);

            DrawColorPreview(g, rectangle, Color.White, colorPreview, true);
            return bitmap;
        }
    }
}

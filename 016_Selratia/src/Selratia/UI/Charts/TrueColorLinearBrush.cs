/*
 * Builds a horizontal gradient brush that colours a world range, read as wavelengths in
 * nanometres, with the colour of each wavelength between LAMBDA_MIN and LAMBDA_MAX. The
 * constructor precomputes a ColorBlend once for the range, and Get wraps it in a new
 * LinearGradientBrush sized to each rectangle; wavelengths outside the table come out black.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using NPlot;

namespace Selratia.UI.Charts
{
    public class TrueColorLinearBrush : IRectangleBrush
    {
        private const int ALPHA = 255;//0...255

        private const double LAMBDA_MIN = 377.5;//[nm]
        private const double LAMBDA_MAX = 737.5;//[nm]

        // translated into a 360 px colorRing
        private static Color[] rainbowColors =
            {Color.FromArgb(ALPHA,   0,   0,   1),Color.FromArgb(ALPHA,   1,   0,   2),Color.FromArgb(ALPHA,   2,   0,   5),Color.FromArgb(ALPHA,   5,   0,  13),
             Color.FromArgb(ALPHA,   9,   0,  26),Color.FromArgb(ALPHA,  14,   0,  43),Color.FromArgb(ALPHA,  16,   0,  62),Color.FromArgb(ALPHA,  15,   0,  78),
             Color.FromArgb(ALPHA,   0,   0, 100),Color.FromArgb(ALPHA,   0,   0, 120),Color.FromArgb(ALPHA,   0,  30, 134),Color.FromArgb(ALPHA,   0,  54, 141),
             Color.FromArgb(ALPHA,   0,  77, 142),Color.FromArgb(ALPHA,   0, 100, 137),Color.FromArgb(ALPHA,   0, 120, 128),Color.FromArgb(ALPHA,   0, 136, 118),
             Color.FromArgb(ALPHA,   0, 156, 115),Color.FromArgb(ALPHA,   0, 174, 112),Color.FromArgb(ALPHA,   0, 189, 108),Color.FromArgb(ALPHA,   0, 200, 101),
             Color.FromArgb(ALPHA,   0, 206,  88),Color.FromArgb(ALPHA,   0, 205,  62),Color.FromArgb(ALPHA,   0, 195,   0),Color.FromArgb(ALPHA,  96, 191,   0),
             Color.FromArgb(ALPHA, 146, 182,   0),Color.FromArgb(ALPHA, 181, 168,   0),Color.FromArgb(ALPHA, 208, 149,   0),Color.FromArgb(ALPHA, 230, 128,   0),
             Color.FromArgb(ALPHA, 241, 101,   0),Color.FromArgb(ALPHA, 249,  71,   0),Color.FromArgb(ALPHA, 250,  27,   0),Color.FromArgb(ALPHA, 246,   0,  29),
             Color.FromArgb(ALPHA, 233,   0,  42),Color.FromArgb(ALPHA, 213,   0,  45),Color.FromArgb(ALPHA, 189,   0,  44),Color.FromArgb(ALPHA, 164,   0,  40),
             Color.FromArgb(ALPHA, 137,   0,  35),Color.FromArgb(ALPHA, 112,   0,  29),Color.FromArgb(ALPHA,  90,   0,  24),Color.FromArgb(ALPHA,  71,   0,  19),
             Color.FromArgb(ALPHA,  53,   0,  14),Color.FromArgb(ALPHA,  38,   0,  10),Color.FromArgb(ALPHA,  28,   0,   7),Color.FromArgb(ALPHA,  20,   0,   5),
             Color.FromArgb(ALPHA,  15,   0,   4),Color.FromArgb(ALPHA,  10,   0,   3),Color.FromArgb(ALPHA,   7,   0,   2),Color.FromArgb(ALPHA,   5,   0,   1),           
             Color.FromArgb(ALPHA,   3,   0,   1)};

        private ColorBlend colorBlend;

        public TrueColorLinearBrush(double xmin, double xmax)
        {
            // The table has 49 entries spread over 360 nm, so each step is 360 / 48 = 7.5 nm, and
            // LAMBDA_MIN + 360 equals LAMBDA_MAX.
            double colorRingStepWidth = 360.0 / (rainbowColors.Length - 1);

            // One blend stop per table step across the range, at least one interval: 400 to 700
            // gives round(300 / 7.5) = 40 intervals and 41 stops.
            var range = (int)Math.Round((xmax - xmin) / colorRingStepWidth);

            if (range == 0)
            {
                range = 1;
            }

            colorBlend = new ColorBlend(range + 1)
            {
                Colors = new Color[range + 1],
                Positions = new float[range + 1]
            };

            double position = 0;
            for (int i = 0; i < range + 1; i++)
            {
                colorBlend.Positions[i] = (float)position;
                // Positions are summed, so the last one is near 1 but may differ from it by
                // rounding.
                position = position + 1d / range;

                // get ColorRing
                var rainbowIndex = (int)Math.Round(((int)Math.Round(xmin + (xmax - xmin) / range * i) - LAMBDA_MIN) / colorRingStepWidth);

                // A wavelength below LAMBDA_MIN or past the table's end becomes black.
                if (rainbowIndex < 0 || rainbowIndex >= rainbowColors.Length)
                {
                    colorBlend.Colors[i] = Color.Black;
                }
                else
                {
                    colorBlend.Colors[i] = rainbowColors[rainbowIndex];
                }
            }
        }

        public Brush Get(Rectangle rectangle)
        {
            // LinearGradientBrush rejects an empty rectangle, so a zero-size one is widened to 1
            // by 1.
            if (rectangle.Width == 0 || rectangle.Height == 0)
            {
                rectangle = new Rectangle(rectangle.X, rectangle.Y, 1, 1);
            }

            var linearGradientBrush = new LinearGradientBrush(rectangle, Color.Empty, Color.Empty, LinearGradientMode.Horizontal);
            try
            {
                // If the blend is rejected, the exception is swallowed and the brush keeps its
                // empty start and end colours.
                linearGradientBrush.InterpolationColors = colorBlend;
            }
            catch (Exception)
            {
                
            }
            return linearGradientBrush;
        }
    }
}

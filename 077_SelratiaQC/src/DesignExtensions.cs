/*
 * Draws a file's measurement points onto a copy of an artwork image. ImageWithMeasurementPoints
 * copies the image and passes every measurement point of every artwork sample to
 * DrawMeasurementPoint. For each point, DrawMeasurementPoint turns percentage coordinates and
 * sizes into pixels and picks contrasting colours from the pixel under the point's centre. It then
 * draws a ring, a translucent fill and the point's name on the copy.
 */
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using System;
using System.Drawing;
using System.Linq;
using Selratia.Framework.Windows.Ui;

namespace Selratia.QC
{
    public class DesignExtensions
    {
        public static Bitmap ImageWithMeasurementPoints(IArtwork artworkImpl)
        {
            // The argument must be an ArtworkImpl, because the cast throws for any other IArtwork;
            // an artwork without an image gives null instead of a bitmap.
            if (((ArtworkImpl)artworkImpl).Image == null)
                return null;
            // All drawing goes onto this copy, so the artwork's own Image is left unchanged.
            Bitmap bitmap = new Bitmap(((ArtworkImpl)artworkImpl).Image);
            foreach (IArtworkSample artworkSample in artworkImpl.ArtworkSamples)
            {
                foreach (IMeasurementPoint measurementPoint in artworkSample.MeasurementPoints)
                {
                    DrawMeasurementPoint(bitmap, measurementPoint);
                }
            }
            return bitmap;
        }

        private static void DrawMeasurementPoint(Bitmap image, IMeasurementPoint measurementPoint)
        {
            Graphics g = Graphics.FromImage(image);
            int imageWidth = image.Width;
            int imageHeight = image.Height;

            // Coordinates and sizes are percentages of the image size, e.g. X_Coord 12.5 on an 800
            // px wide image gives 100. The centre is clamped to 0..imageWidth, so it can equal the
            // width itself.
            int measurementPointCenterX = (int)Math.Round(imageWidth * measurementPoint.X_Coord / 100.0, MidpointRounding.AwayFromZero);
            measurementPointCenterX = Math.Min(measurementPointCenterX, imageWidth);
            measurementPointCenterX = Math.Max(measurementPointCenterX, 0);

            int measurementPointCenterY = (int)Math.Round(imageHeight * measurementPoint.Y_Coord / 100.0, MidpointRounding.AwayFromZero);
            measurementPointCenterY = Math.Min(measurementPointCenterY, imageHeight);
            measurementPointCenterY = Math.Max(measurementPointCenterY, 0);

            int measurementPointWidth = (int)Math.Round(imageWidth * measurementPoint.Width / 100.0, MidpointRounding.AwayFromZero);
            measurementPointWidth = Math.Min(measurementPointWidth, imageWidth);
            int measurementPointHeight = (int)Math.Round(imageHeight * measurementPoint.Height / 100.0, MidpointRounding.AwayFromZero);
            measurementPointHeight = Math.Min(measurementPointHeight, imageHeight);

            // Width and height are averaged so the marker is always a circle, e.g. 40 and 20
            // become 30.
            measurementPointWidth = (measurementPointWidth + measurementPointHeight) / 2;
            measurementPointHeight = measurementPointWidth;

            // The colour is sampled at the centre before the next two lines shift the coordinates
            // to the top-left corner. The extra -1 keeps the sample inside the bitmap when the
            // centre was clamped to the right or bottom edge.
            Color pixelColor = image.GetPixel(Math.Min(measurementPointCenterX, imageWidth - 1), Math.Min(measurementPointCenterY, imageHeight - 1));
            measurementPointCenterX -= measurementPointWidth / 2;
            measurementPointCenterY -= measurementPointHeight / 2;
            // Weighted luminance, e.g. pure red (255,0,0) gives 77, which is dark, so the ring is
            // white and the label black. Pixels with alpha below 50 count as light whatever their
            // colour.
            int grayscaleColor = (int)Math.Round(pixelColor.R * 0.3 + pixelColor.B * 0.11 + pixelColor.G * 0.59);
            bool isDark = grayscaleColor <= 140 && pixelColor.A >= 50;
            Color penColor = isDark ? Color.White : Color.Black;
            Color labelColor = isDark ? Color.Black : Color.White;

            Brush brush = new SolidBrush(Color.FromArgb(140, penColor));
            Pen pen = new Pen(brush);
            pen.Width = 4f;
            // The 4 px ring is enlarged by 2 px on each side so it surrounds the fill, and its
            // alpha of 140 is stronger than the fill's 70.
            g.DrawEllipse(pen, measurementPointCenterX - 2, measurementPointCenterY - 2, measurementPointWidth + 4, measurementPointHeight + 4);

            brush = new SolidBrush(Color.FromArgb(70, penColor));
            g.FillEllipse(brush, measurementPointCenterX, measurementPointCenterY, measurementPointWidth, measurementPointHeight);

            // The font starts at the circle's height in size, but never below 4.
            Font font = new Font(FontFamily.GenericSansSerif, Math.Max((float)measurementPointHeight, 4f));

            string nameText = measurementPoint.Name;
            SizeF textSize = g.MeasureString(nameText, font);
            // The font shrinks to 80% per step until the text is at most 1.2 times the circle's
            // height, or until the font size is 4 or less.
            while (textSize.Height > 1.2 * measurementPointHeight && font.Size > 4f)
            {
                font = Selratia.Framework.Windows.Ui.FontHelper.GetDifferentSizeFont(font, 0.8);
                textSize = g.MeasureString(nameText, font);
            }

            // Text wider than the circle is scaled by the width ratio, but never to less than
            // half.
            if (textSize.Width > measurementPointWidth)
            {
                double scale = Math.Max(0.5, (double)(measurementPointWidth / textSize.Width));
                font = Selratia.Framework.Windows.Ui.FontHelper.GetDifferentSizeFont(font, scale);
                textSize = g.MeasureString(nameText, font);
            }

            Brush textBrush = new SolidBrush(labelColor);
            // Offsets by half the text size so the label's centre sits on the circle's centre.
            g.DrawString(nameText, font, textBrush, measurementPointCenterX + measurementPointWidth / 2 - textSize.Width / 2f, measurementPointCenterY + measurementPointHeight / 2 - textSize.Height / 2f);
        }
    }
}

/*
 * Shows a spectrometer image with a caption, and can redraw it with tint, brightness and contrast
 * by rewriting the palette of 8-bit indexed bitmaps. Assigning ColibriImage shows the bitmap,
 * resets the cached average brightness, restores the per-source tint checkbox and calls
 * UpdateData. UpdateData reads the checkbox and both sliders, then either shows the stored bitmap
 * unchanged or calls MakeImageColored with the Lab values last given to SetLab. MakeImageColored
 * maps each of the 256 palette levels to a lightness and turns it into a colour through GetColor,
 * whose converted colours are kept in colorCache across calls and images.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using Selratia.Biz.Interfaces;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.BusinessObject;
using Selratia.Colorimetry;
using DevExpress.XtraEditors;

namespace Selratia.Controls.UI
{
    /// <summary>
    /// Элемент управления для просмотра изображения спектрометра
    /// </summary>
	public partial class ImageViewerControl: DetachableUserControl
	{
        private IColibriImage colibriImage;
        /// <summary>
        /// Negative means the average for the current image is not yet computed; the ColibriImage
        /// setter resets it to -1.
        /// </summary>
        private Double avgBrightness = -1;
        private Double imgL;
        private Double imgA;
        private Double imgB;

	    /// <summary>
	    /// Created on first use in MakeImageColored and never cleared.
	    /// </summary>
	    private IDictionary<int, Color> colorCache;

        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public ImageViewerControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Изображения для отображения
        /// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IColibriImage ColibriImage
		{
			[DebuggerStepThrough]
			get { return colibriImage; }
			set
			{
				colibriImage = value;
				avgBrightness = -1;
				// The image must be a ColibriImageImpl, since its bitmap is read directly.
				pictureEdit.Image = ((ColibriImageImpl)colibriImage).Image;
				labelControl.Text = colibriImage.Source +(colibriImage.Remarks == null ? "" : " / " + colibriImage.Remarks );
				// Restores the tint setting saved for this image source. CheckedChanged follows only
				// if the value differs, so the redraw is requested here as well.
				checkEditColored.Checked = UserSettings.Instance.GetImageViewerSetting(colibriImage.Source).Colored;
				UpdateData();
			}
		}

		private void ImageViewerControl_Load(object sender, EventArgs e)
		{
			// Zero on both sliders means no brightness shift and a contrast factor of 1.
			trackBarContrast.Value = 0;
			trackBarBrightness.Value = 0;
		}

        /// <summary>
        /// Заносит значения координат цвета в модель
        /// </summary>
        /// <param name="l">Яркость</param>
        /// <param name="a">Тон a</param>
        /// <param name="b">Тон b</param>
        public void SetLab(Double l, Double a, Double b)
        {
            // Only stores the values; they take effect on the next UpdateData.
            imgL = l;
            imgA = a;
            imgB = b;
        }

        /// <summary>
        /// Производит безусловный расчет заливки изображения 
        /// условными цветами в соответствии с заданными параметрами
        /// </summary>
        /// <param name="l">Яркость light</param>
        /// <param name="a">Тон a</param>
        /// <param name="b">Тон b</param>
        /// <param name="contrast">Контраст</param>
        /// <param name="brightness">Яркость</param>
        public void MakeImageColored(Double l, Double a, Double b, Double contrast, Double brightness)
		{
            // Only 8-bit indexed bitmaps are recoloured, because only the palette changes; other
            // formats are left as shown.
            if(colibriImage != null && ((ColibriImageImpl)colibriImage).Image.PixelFormat == System.Drawing.Imaging.PixelFormat.Format8bppIndexed)
            {
                if (colorCache == null)
                {
                    colorCache = new Dictionary<int, Color>(512);
                }
				var b0 = ((ColibriImageImpl) colibriImage).Image;
                // The average is computed once per image from a sparse grid: every 7th row from
                // row 3, each starting at column i % 8 and stepping by 7 (row 3 starts at column
                // 3, row 10 at column 2). Each sample is weighted luminance divided by 256, so it
                // lies in [0, 1).
                if(avgBrightness < 0)
                {
                    avgBrightness = 0;
                    var n = 0;
					var height = b0.Height;
					var width = b0.Width;
                    for(var i = 3; i < height; i += 7)
                    {
                        for(var j = i % 8; j < width; j += 7)
                        {
                            var p = b0.GetPixel(j, i);
                            avgBrightness += (p.R * 0.3 + p.G * 0.59 + p.B * 0.11) / 256;
                            n++;
                        }
                    }
                    avgBrightness /= n;
                    // The average is a divisor below, so it is kept at or above 0.001.
                    if(avgBrightness < 0.001)
                    {
                        avgBrightness = 0.001;
                    }
                }

                var palette = b0.Palette;
                var colors = palette.Entries;

                for(var i = 0; i < 256; i++)
                {
                    // A palette level at the average maps to lightness l, and contrast scales the
                    // distance from it. For example, with avg 0.5, l 50 and brightness 0: level
                    // 128 gives 50 at any contrast, while level 192 with contrast 2 gives 50 / 0.5
                    // × ((0.75 − 0.5) × 2 + 0.5) = 100.
                    var lightness = l / avgBrightness * (((Double)i / 256 - avgBrightness) * contrast + avgBrightness) + brightness;
                    colors[i] = GetColor(lightness, a, b);
                }
                // The edited palette goes onto a clone, so the stored bitmap keeps its own palette
                // and UpdateData can show it unchanged again.
                var b1 = (Bitmap)b0.Clone();
                b1.Palette = palette;

                pictureEdit.Image = b1;                
            }
		}

        private Color GetColor(Double l, Double a, Double b)
        {
            // Each component is floored to tenths and packed with factors 1200 and 1200²; for
            // example, l 50.04, a 2.01, b −1.0 gives 500 + 24000 − 14400000 = −14375500.
            var key = (int)Math.Floor(l * 10) + ((int)Math.Floor(a * 10) * 1200) + ((int)Math.Floor(b * 10) * 1200 * 1200);
            if(colorCache.ContainsKey(key) == false)
            {
                // The conversion uses the global observer and illuminant, and the first returned
                // coordinate supplies the RGB.
                var colorCoord = ColorCoordinateEx.GetColorCoordinateDSFromLab(l, a, b, (int)Domain.Computation.ColorimetryGlobals.OBSERVER, Domain.Computation.ColorimetryGlobals.ILLUMINANT, false, Selratia.Spectrometer.Abstractions.Constants.BandpassCorrectedState.NotCorrected).ColorCoordinate[0];
                var c = Color.FromArgb(colorCoord.R, colorCoord.G, colorCoord.B);
                colorCache[key] = c;
            }
            return colorCache[key];
        }

        private void UpdateData()
        {
            if(DesignMode)
            {
                return;
            }

            var isColor = checkEditColored.Checked;
            // Slider range −50..50 becomes a lightness shift of −100..100.
            var brightness = trackBarBrightness.Value * 2;
            var pContrast = trackBarContrast.Value;
            // Gives a factor of 1 at 0 and about 5.10 (√26) at +50; negative values use the
            // reciprocal, so −50 gives about 0.196.
            var contrast = Math.Sqrt(Math.Abs(pContrast) / 2.0 + 1);
            if(pContrast < 0)
            {
                contrast = 1 / contrast;
            }

            // With no tint and both sliders neutral, the stored bitmap is shown without
            // recolouring.
            if(isColor == false && Math.Abs(brightness) < 0.001 && Math.Abs(contrast - 1) < 0.001)
            {
                if(colibriImage != null && ((ColibriImageImpl)colibriImage).Image != null)
                {
                    pictureEdit.Image = ((ColibriImageImpl)colibriImage).Image;
                }
            }
            else
            {
                // Without tint, a and b are zero, so only lightness varies across the palette.
                var a = isColor ? imgA : 0;
                var b = isColor ? imgB : 0;

                MakeImageColored(imgL, a, b, contrast, brightness);
            }
         }

		private void checkEditColored_CheckedChanged(object sender, EventArgs e)
		{
			if (colibriImage != null)
			{
				// Saved per image source, so the next image from the same source is shown with the
				// same tint setting.
				UserSettings.Instance.GetImageViewerSetting(colibriImage.Source).Colored = checkEditColored.Checked;
			}
			UpdateData();
		}

		private void trackBarBrightness_EditValueChanged(object sender, EventArgs e)
		{
			// The label shows the raw slider value, not the doubled shift used in UpdateData.
			labelBrigthness.Text = trackBarBrightness.Value.ToString(CultureInfo.InvariantCulture);
			UpdateData();
		}

		private void trackBarContrast_EditValueChanged(object sender, EventArgs e)
		{
			labelContrast.Text = trackBarContrast.Value.ToString(CultureInfo.InvariantCulture);
			UpdateData();
		}



	}
}

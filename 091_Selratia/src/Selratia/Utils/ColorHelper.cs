/*
 * Colour utilities over System.Drawing.Color. The contrast helpers set each RGB channel to 0 or
 * 255, choosing the opposite of whether that channel is above 128. GetGoodContrastColor first
 * blends two colours by a percentage and then applies the same rule. GetAverageColor averages all
 * four channels, and GetColorPreviewImage turns a list of integer ARGB values into a strip of
 * 10-pixel square swatches.
 */
using System.Drawing;

namespace Selratia.Utils
{
	public static class ColorHelper
	{
		public static Color GetContraryColor(this Color inColor)
		{
			return InverseColor(inColor.R, inColor.G, inColor.B);
		}

		/// <summary>
		/// Each channel is judged on its own, so the result can be any colour with channels at 0 or
		/// 255, not only black or white: (200, 50, 200) gives (0, 255, 0). Alpha is always 255.
		/// </summary>
		public static Color InverseColor(int r, int g, int b)
		{
			// see http://stackoverflow.com/questions/3942878/how-to-decide-font-color-in-white-or-black-depending-on-background-color

			g = g > 128 ? 0 : 255;
			r = r > 128 ? 0 : 255;
			b = b > 128 ? 0 : 255;

			return Color.FromArgb(r, g, b);
		}


		public static Color GetAverageColor(this Color color1, Color color2)
		{
			// Integer division truncates, so averaging 255 and 0 gives 127.
			return Color.FromArgb((color1.A + color2.A)/2, (color1.R + color2.R)/2, (color1.G + color2.G)/2,
								  (color1.B + color2.B)/2);
		}
        
        public static Color GetGoodContrastColor(Color col1, Color col2, double value)
        {
            // value is the percentage of col2 in the blend. Below 10 only col1 is used, and above
            // 90 only col2.
            if (value < 10)
                return GetContraryColor( col1 );
            else if ( value > 90 )
                return GetContraryColor( col2 ); 
            
            // Example: value 25 weights col1 by 0.75 and col2 by 0.25, so red channels of 200 and
            // 0 blend to 150, which is above 128 and becomes 0.
            var tdv = (100 - value) / 100d;
            var pv  = value / 100d;
            
            var r = (int)( (col1.R*tdv) + (col2.R*pv) );
            var g = (int)( (col1.G*tdv) + (col2.G*pv) );
            var b = (int)( (col1.B*tdv) + (col2.B*pv) );

            return InverseColor( r,g,b );
        }

        /// <summary>
        /// The swatch of a colour preview, which holds one ARGB value per angle separated by commas,
        /// each reading (over white, over black) ended by ';' (SpectrumMeasImpl.ColorPreview):
        /// the colours as equal stripes side by side. An empty preview gives no image.
        /// </summary>
        public static Image GetColorPreviewImage(this string colorPreview)
        {
            if (string.IsNullOrEmpty(colorPreview))
            {
                return null;
            }

            // Both separators are treated alike, so the grouping into readings is dropped and
            // every value becomes one stripe in order. "1,2;3" gives three stripes in a 30x10
            // bitmap.
            string[] values = colorPreview.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            const int stripeWidth = 10;
            var bitmap = new Bitmap(values.Length * stripeWidth, stripeWidth);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    // int.Parse throws on any entry that is not an integer, so one bad value makes
                    // the whole call fail. The graphics and brush are still disposed by their
                    // using blocks.
                    using (var brush = new SolidBrush(Color.FromArgb(int.Parse(values[i], System.Globalization.CultureInfo.InvariantCulture))))
                    {
                        graphics.FillRectangle(brush, i * stripeWidth, 0, stripeWidth, stripeWidth);
                    }
                }
            }
            return bitmap;
        }
    }
}

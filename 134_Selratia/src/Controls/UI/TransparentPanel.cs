/*
 * Panel whose OnPaint draws only its BackgroundImage, at native size from the top-left corner,
 * with the image's alpha multiplied by Transparency; the base OnPaint is not called.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.ComponentModel;

namespace Selratia.Controls.UI
{
	public class TransparentPanel: Panel
	{
		#region properties
		/// <summary>
		/// Alpha multiplier: 1 keeps the image as is, 0 hides it; a pixel with alpha 255 at 0.2
		/// draws with alpha 51.
		/// </summary>
		private float transparency;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public float Transparency
		{
			set
			{
				transparency = value;
			}
			get
			{
				return transparency;
			}
		}

		protected override System.Windows.Forms.CreateParams CreateParams
		{
			get
			{
				System.Windows.Forms.CreateParams cp = base.CreateParams;
				// Adds an extended window style bit to the parameters used when the window handle
				// is created.
				cp.ExStyle |= 0x00000020;
				return cp;
			}
		}
		#endregion

		public TransparentPanel()
		{
			transparency = 1.0F;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (this.BackgroundImage != null)
			{
				// Identity matrix except the alpha-to-alpha factor, so only the alpha channel is
				// scaled.
				float[][] ptsArray ={ 
									 new float[] {1, 0, 0, 0, 0},
									 new float[] {0, 1, 0, 0, 0},
									 new float[] {0, 0, 1, 0, 0},
									 new float[] {0, 0, 0, transparency, 0}, 
									 new float[] {0, 0, 0, 0, 1}};
				ColorMatrix clrMatrix = new ColorMatrix(ptsArray);
				ImageAttributes imgAttributes = new ImageAttributes();
				imgAttributes.SetColorMatrix(clrMatrix, 
					ColorMatrixFlag.Default, 
					ColorAdjustType.Bitmap);
				e.Graphics.DrawImage(this.BackgroundImage, 
					new System.Drawing.Rectangle(0, 0, 
					this.BackgroundImage.Width, 
					this.BackgroundImage.Height), 0, 0,
					this.BackgroundImage.Width, 
					this.BackgroundImage.Height, 
					System.Drawing.GraphicsUnit.Pixel, 
					imgAttributes);
			}
		}
	}
}

/*
 * Shows up to eight spectrum sources as colored panels over a split background: a white-backed top
 * half and a black-backed bottom half, each holding standard, predicted and physical-sample
 * swatches. Every property setter stores its spectrum and calls UpdateView, which reads the RGB at
 * each source's default angle, colors or hides the matching panel, and then reruns the layout in
 * ShadePreview_Resize. BeginInit and EndInit hold back these updates until the batch of properties
 * is set. Shift plus double-click on any panel saves the rendered control as a PNG through
 * GetImage.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.ComponentModel;

using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Controls.UI {
	public partial class ShadePreview : DetachableUserControl, ISupportInitialize {
		/// <summary>
		/// The sources behind the eight panels; any may stay null, and UpdateView treats null the
		/// same as a source with zero spectra.
		/// </summary>
		IOverWhiteSpectrum overWhiteSpectraBacking = null;
		IOverBlackSpectrum overBlackSpectraBacking = null;
		IOverWhiteSpectrum overWhiteSpectraStandard = null;
		IOverBlackSpectrum overBlackSpectraStandard = null;
		IOverWhiteSpectrum overWhiteSpectraPhysicalSample = null;
		IOverBlackSpectrum overBlackSpectraPhysicalSample = null;
		IOverWhiteSpectrum overWhiteSpectraPredicted = null;
		IOverBlackSpectrum overBlackSpectraPredicted = null;

		/// <summary>
		/// Fraction of the control's width and height trimmed from each measurement panel, which
		/// leaves a margin of backing color around the swatches.
		/// </summary>
		const double INSET = 5e-2;

		private System.Windows.Forms.Panel panelBackingWhite;
		private System.Windows.Forms.Panel panelBackingBlack;
		private System.Windows.Forms.Panel panelStandardWhite;
		private System.Windows.Forms.Panel panelStandardBlack;
		private System.Windows.Forms.Panel panelPredictedWhite;
		private System.Windows.Forms.Panel panelPredictedBlack;
		private System.Windows.Forms.Panel panelPhysicalSampleWhite;
		private System.Windows.Forms.Panel panelPhysicalSampleBlack;
		private ToolTip toolTipShadePreview;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Scratch value shared by every branch of UpdateView; only the last color it computed
		/// survives the call.
		/// </summary>
		Color color;
		/// <summary>
		/// Set between BeginInit and EndInit so that UpdateView skips its work while several
		/// properties are being assigned.
		/// </summary>
		private bool inInit;
		
		public ShadePreview() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Each setter replaces the reference and repaints at once unless initialization is in
		/// progress; assigning null resets or hides the related panel on the next update.
		/// </summary>
		[Category("ShadePreview")]
		[DefaultValue(null)]
		[Browsable(false)]
		public IOverWhiteSpectrum BackingWhite {
			get { return overWhiteSpectraBacking; }
			set {
				overWhiteSpectraBacking = value;
				UpdateView();
			}
		}

		[Category("ShadePreview")]
		[DefaultValue(null)]
		[Browsable(false)]
		public IOverBlackSpectrum BackingBlack {
			get { return overBlackSpectraBacking; }
			set {
				overBlackSpectraBacking = value;
				UpdateView();
			}
		}

		[Category("ShadePreview")]
		[DefaultValue(null)]
		[Browsable(false)]
		public IOverWhiteSpectrum OverWhiteSpectraStandard {
			get { return overWhiteSpectraStandard; }
			set {
				overWhiteSpectraStandard = value;
				UpdateView();
			}
		}

		[Category("ShadePreview")]
		[DefaultValue(null)]
		[Browsable(false)]
		public IOverBlackSpectrum OverBlackSpectraStandard {
			get { return overBlackSpectraStandard; }
			set {
				overBlackSpectraStandard = value;
				UpdateView();
			}
		}

		[Category("ShadePreview")]
		[DefaultValue(null)]
		[Browsable(false)]
		public IOverWhiteSpectrum OverWhiteSpectraPredicted {
			get { return overWhiteSpectraPredicted; }
			set {
				overWhiteSpectraPredicted = value;
				UpdateView();
			}
		}

		[Category("ShadePreview")]
		[DefaultValue(null)]
		[Browsable(false)]
		public IOverBlackSpectrum OverBlackSpectraPredicted {
			get { return overBlackSpectraPredicted; }
			set {
				overBlackSpectraPredicted = value;
				UpdateView();
			}
		}

		[Category("ShadePreview")]
		[DefaultValue(null)]
		[Browsable(false)]
		public IOverWhiteSpectrum OverWhiteSpectraPhysicalSample {
			get { return overWhiteSpectraPhysicalSample; }
			set {
				overWhiteSpectraPhysicalSample = value;
				UpdateView();
			}
		}

		[Category("ShadePreview")]
		[DefaultValue(null)]
		[Browsable(false)]
		public IOverBlackSpectrum OverBlackSpectraPhysicalSample {
			get { return overBlackSpectraPhysicalSample; }
			set {
				overBlackSpectraPhysicalSample = value;
				UpdateView();
			}
		}

		/// <summary>
		/// A backing source with no data falls back to the control's own BackColor, but a
		/// measurement source with no data hides its panel, so the backing always shows through.
		/// </summary>
		public void UpdateView() {
			if (DesignMode || inInit) return;

			if (overWhiteSpectraBacking == null || overWhiteSpectraBacking.GetSpectrumCount() == 0) {
				panelBackingWhite.BackColor = BackColor;
			}
			else {
				// Only the spectrum at the default angle is turned into a color; the other spectra
				// in the source are ignored here.
				int i = overWhiteSpectraBacking.GetIndexOfDefaultAngle();
				color = Color.FromArgb(overWhiteSpectraBacking.GetR_White(i), overWhiteSpectraBacking.GetG_White(i), overWhiteSpectraBacking.GetB_White(i));
				panelBackingWhite.BackColor = color;
			}

			if (overBlackSpectraBacking == null || overBlackSpectraBacking.GetSpectrumCount() == 0) {
				panelBackingBlack.BackColor = BackColor;
			}
			else {
				int i = overBlackSpectraBacking.GetIndexOfDefaultAngle();
				color = Color.FromArgb(overBlackSpectraBacking.GetR_Black(i), overBlackSpectraBacking.GetG_Black(i), overBlackSpectraBacking.GetB_Black(i));
				panelBackingBlack.BackColor = color;
			}

			if (overWhiteSpectraStandard == null || overWhiteSpectraStandard.GetSpectrumCount() == 0) {
				panelStandardWhite.Visible = false;
			}
			else {
				int i = overWhiteSpectraStandard.GetIndexOfDefaultAngle();
				color = Color.FromArgb(overWhiteSpectraStandard.GetR_White(i), overWhiteSpectraStandard.GetG_White(i), overWhiteSpectraStandard.GetB_White(i));
				panelStandardWhite.BackColor = color;
				panelStandardWhite.Visible = true;
			}

			if (overBlackSpectraStandard == null || overBlackSpectraStandard.GetSpectrumCount() == 0) {
				panelStandardBlack.Visible = false;
			}
			else {
				int i = overBlackSpectraStandard.GetIndexOfDefaultAngle();
				color = Color.FromArgb(overBlackSpectraStandard.GetR_Black(i), overBlackSpectraStandard.GetG_Black(i), overBlackSpectraStandard.GetB_Black(i));
				panelStandardBlack.BackColor = color;
				panelStandardBlack.Visible = true;
			}

			if (overWhiteSpectraPredicted == null || overWhiteSpectraPredicted.GetSpectrumCount() == 0) {
				panelPredictedWhite.Visible = false;
			}
			else {
				int i = overWhiteSpectraPredicted.GetIndexOfDefaultAngle();
				color = Color.FromArgb(overWhiteSpectraPredicted.GetR_White(i), overWhiteSpectraPredicted.GetG_White(i), overWhiteSpectraPredicted.GetB_White(i));
				panelPredictedWhite.BackColor = color;
				panelPredictedWhite.Visible = true;
			}

			if (overBlackSpectraPredicted == null || overBlackSpectraPredicted.GetSpectrumCount() == 0) {
				panelPredictedBlack.Visible = false;
			}
			else {
				int i = overBlackSpectraPredicted.GetIndexOfDefaultAngle();
				color = Color.FromArgb(overBlackSpectraPredicted.GetR_Black(i), overBlackSpectraPredicted.GetG_Black(i), overBlackSpectraPredicted.GetB_Black(i));
				panelPredictedBlack.BackColor = color;
				panelPredictedBlack.Visible = true;
			}

			if (overWhiteSpectraPhysicalSample == null || overWhiteSpectraPhysicalSample.GetSpectrumCount() == 0) {
				panelPhysicalSampleWhite.Visible = false;
			}
			else {
				int i = overWhiteSpectraPhysicalSample.GetIndexOfDefaultAngle();
				color = Color.FromArgb(overWhiteSpectraPhysicalSample.GetR_White(i), overWhiteSpectraPhysicalSample.GetG_White(i), overWhiteSpectraPhysicalSample.GetB_White(i));
				panelPhysicalSampleWhite.BackColor = color;
				panelPhysicalSampleWhite.Visible = true;
			}

			if (overBlackSpectraPhysicalSample == null || overBlackSpectraPhysicalSample.GetSpectrumCount() == 0) {
				panelPhysicalSampleBlack.Visible = false;
			}
			else {
				int i = overBlackSpectraPhysicalSample.GetIndexOfDefaultAngle();
				color = Color.FromArgb(overBlackSpectraPhysicalSample.GetR_Black(i), overBlackSpectraPhysicalSample.GetG_Black(i), overBlackSpectraPhysicalSample.GetB_Black(i));
				panelPhysicalSampleBlack.BackColor = color;
				panelPhysicalSampleBlack.Visible = true;
			}

			// Visibility or colors may have changed, so the layout is rerun directly; the handler
			// ignores both arguments, so null is fine.
			ShadePreview_Resize(null, null);
		}

		/// <summary>
		/// Stacks the two backing halves and positions the swatches around the center point. Worked
		/// example: for a 300x200 control, h = (int)(100 - 10 + 0.5) = 90 and w = (int)(150 - 15 +
		/// 0.5) = 135, so the standard white swatch sits at (15,10) and the predicted white swatch
		/// at (150,10), both 135x90.
		/// </summary>
		private void ShadePreview_Resize(object sender, EventArgs e) {
			panelBackingWhite.BringToFront();
			panelBackingWhite.Height = (int) (Height / 2);
			panelBackingWhite.Width = Width;
			panelBackingWhite.Location = new Point(0, 0);

			panelBackingBlack.BringToFront();
			panelBackingBlack.Height = (int) (Height / 2);
			panelBackingBlack.Width = Width;
			// With an odd Height the integer halves lose one pixel, so the bottom row of the
			// control is left uncovered.
			panelBackingBlack.Location = new Point(0, (int) (Height / 2));

			// Adding 0.5 before the cast rounds to the nearest pixel for the non-negative sizes
			// used here.
			int hMeasurementPanel = (int) (Height / 2d - INSET * Height + 0.5);
			int wMeasurementPanel = (int) (Width / 2d - INSET * Width + 0.5);
			int x = Width / 2;
			int y = Height / 2;

			panelStandardWhite.BringToFront();
			panelStandardWhite.Height = hMeasurementPanel;
			panelStandardWhite.Width = wMeasurementPanel;
			panelStandardWhite.Location = new Point(x - wMeasurementPanel, y - hMeasurementPanel);

			panelPredictedWhite.BringToFront();
			panelPredictedWhite.Height = hMeasurementPanel;
			panelPredictedWhite.Width = wMeasurementPanel;
			panelPredictedWhite.Location = new Point(x, y - hMeasurementPanel);

			panelStandardBlack.BringToFront();
			panelStandardBlack.Height = hMeasurementPanel;
			panelStandardBlack.Width = wMeasurementPanel;
			// The black-side swatches are children of panelBackingBlack, so a y of 0 means the top
			// edge of the black half, not of the control.
			panelStandardBlack.Location = new Point(x - wMeasurementPanel, 0);
			
			panelPredictedBlack.BringToFront();
			panelPredictedBlack.Height = hMeasurementPanel;
			panelPredictedBlack.Width = wMeasurementPanel;
			panelPredictedBlack.Location = new Point(x, 0);

			// The physical-sample strips are half as tall and centered horizontally, so they
			// straddle the seam between standard and predicted; brought to front last, they draw
			// over both. In the 300x200 example the white strip is 135x45 at (83,55) and ends at
			// the midline.
			panelPhysicalSampleWhite.BringToFront();
			panelPhysicalSampleWhite.Height = hMeasurementPanel / 2;
			panelPhysicalSampleWhite.Width = wMeasurementPanel;
			panelPhysicalSampleWhite.Location = new Point(x - wMeasurementPanel / 2, y - hMeasurementPanel / 2);

			panelPhysicalSampleBlack.BringToFront();
			panelPhysicalSampleBlack.Height = hMeasurementPanel / 2;
			panelPhysicalSampleBlack.Width = wMeasurementPanel;
			// The black strip starts at the midline, so the two physical-sample strips together
			// form one block centered on the control.
			panelPhysicalSampleBlack.Location = new Point(x - wMeasurementPanel / 2, y + 0);
		}

		/// <summary>
		/// Draws 5-pixel corner ticks on the top edge of the strip. The width is derived from the
		/// control's size with the same formula as the layout, so the ticks line up with the
		/// panel's right edge only while that layout is in effect.
		/// </summary>
		private void panelPhysicalSampleWhite_Paint(object sender, PaintEventArgs e) {
			Graphics g = e.Graphics;
			Pen p = new Pen(ForeColor);
			int wMeasurementPanel = (int) (Width / 2d - INSET * Width + 0.5);
			g.DrawLine(p, 0, 0, 5, 0);
			g.DrawLine(p, 0, 0, 0, 5);
			g.DrawLine(p, wMeasurementPanel - 1, 0, wMeasurementPanel - 6, 0);
			g.DrawLine(p, wMeasurementPanel - 1, 0, wMeasurementPanel - 1, 5);
		}

		private void panelPhysicalSampleBlack_Paint(object sender, PaintEventArgs e) {
			Graphics g = e.Graphics;
			Pen p = new Pen(ForeColor);
			int wMeasurementPanel = (int) (Width / 2d - INSET * Width + 0.5);
			// Uses the same halved height as the layout so that the ticks land on the strip's
			// bottom edge.
			int hMeasurementPanel = (int)(Height / 2d - INSET * Height + 0.5) / 2;
			g.DrawLine(p, 0, hMeasurementPanel - 1, 5, hMeasurementPanel - 1);
			g.DrawLine(p, 0, hMeasurementPanel - 1, 0, hMeasurementPanel - 6);
			g.DrawLine(p, wMeasurementPanel - 1, hMeasurementPanel - 1, wMeasurementPanel - 6, hMeasurementPanel - 1);
			g.DrawLine(p, wMeasurementPanel - 1, hMeasurementPanel - 1, wMeasurementPanel - 1, hMeasurementPanel - 6);
		}

		public Bitmap GetImage() {
			return GetImage(Width, Height);
		}

		/// <summary>
		/// Renders the whole control, child panels included, into a new bitmap of the given size;
		/// the caller owns the bitmap. A size smaller than the control crops the image, and a
		/// larger one leaves blank space.
		/// </summary>
		public Bitmap GetImage(int width, int height) {
			Bitmap image = new Bitmap(width, height);
			DrawToBitmap(image, new Rectangle(0, 0, width, height));
			return image;
		}

		/// <summary>
		/// Wired to the control and to every panel, so the shortcut works wherever the user clicks;
		/// without Shift held the double-click does nothing.
		/// </summary>
		private void ShadePreview_DoubleClick(object sender, EventArgs e) {
			if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift) {
				C5.Windows.Utils.PNGSaver.AskForNameAndSave(GetImage());
			}
		}

		#region ISupportInitialize Members

		public void BeginInit() {
			inInit = true;
		}

		/// <summary>
		/// Clearing the flag before calling UpdateView is required, since UpdateView returns early
		/// while the flag is still set.
		/// </summary>
		public void EndInit() {
			inInit = false;
			UpdateView();
		}

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				// The container owns the tooltip created in InitializeComponent, so disposing the
				// container also releases it.
				if (components != null) components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}

/*
 * Plots how far a set of over-white spectra spread around their mean. Setting SpectraMeasured or
 * ShowXAxisTitle calls OnChanged, which clears the surface, sets padding and rebuilds all plots
 * through PlotStdDev. Between BeginInit and EndInit these rebuilds are suppressed, and EndInit
 * then runs one. PlotStdDev converts the visible spectra to percent and draws a light gray band of
 * plus and minus the sample standard deviation and a red band of that deviation divided by the
 * square root of the count. It then fixes the axes, a hue axis and a grid. GetImage renders the
 * same drawing into a bitmap.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Selratia.Controls.UI
{
	/// <summary>
	/// Summary description for SpectrumStdDevChart.
	/// </summary>
	public class SpectrumStdDevChart : NPlot.Windows.PlotSurface2D, System.ComponentModel.ISupportInitialize
	{
		Selratia.Domain.Interfaces.Computation.IOverWhiteSpectrum spectrum;
		private bool showChartEvenWithoutSpectra = false;
		/// <summary>
		/// True between BeginInit and EndInit; while set, OnChanged returns at once, so property
		/// assignments during initialization do not rebuild the chart.
		/// </summary>
		bool inInit = false;
		private bool showXAxisTitle = true;
		private int largeTickStep = 50;
		
		

		public SpectrumStdDevChart()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// SpectrumStdDevChart
			// 
			this.Name = "SpectrumStdDevChart";
			this.DoubleClick += new System.EventHandler(this.SpectrumStdDevChart_DoubleClick);
			this.ResumeLayout(false);

		}
		#endregion


		#region properties
		/// <summary>
		/// Gets or sets the Result of the recording
		/// </summary>
		[System.ComponentModel.Category("SpectrumStdDevChart")]
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DefaultValue(null)]
        public Selratia.Domain.Interfaces.Computation.IOverWhiteSpectrum SpectraMeasured
		{
			get
			{
				return spectrum;
			}
			set
			{
				spectrum = value;
				OnChanged(this, new System.EventArgs());
			}
		}
		
		/// <summary>
		/// Every call discards all plots and rebuilds them from scratch, so settings read by
		/// PlotStdDev only take effect on the next call. ShowChartEvenWithoutSpectra and
		/// LargeTickStep do not call this themselves.
		/// </summary>
		public void OnChanged(object sender, System.EventArgs e)
		{
			if (inInit || this.DesignMode)
				return;
			
			Clear();
			PaddingTop = 2;
			PaddingBottom = -1;
			PaddingRight = 10;
			PaddingLeft = 11;
			
			ShowCoordinates = false;
			
			PlotStdDev();
			Refresh();
		}

		#region Attributes
		[System.ComponentModel.Category("SpectrumStdDevChart")]
		[System.ComponentModel.DefaultValue(true)]
		public bool ShowXAxisTitle
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return showXAxisTitle;
			}
			set
			{
				showXAxisTitle = value;
				OnChanged(this, new System.EventArgs());
			}
		}
		
		[System.ComponentModel.Category("SpectrumStdDevChart")]
		[System.ComponentModel.DefaultValue(false)]
		public bool ShowChartEvenWithoutSpectra
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return showChartEvenWithoutSpectra;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				showChartEvenWithoutSpectra = value;
			}
		}

		
		[System.ComponentModel.Category("SpectrumStdDevChart")]
		[System.ComponentModel.DefaultValue(50)]
		public int LargeTickStep
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return largeTickStep;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				largeTickStep = value;
			}
		}
		
		#endregion

		private void PlotStdDev()
		{
			bool hasSomethingToPlot = false;
			if (spectrum != null)
			{
				// Spectra are counted by visibility first, because the arrays below are sized by
				// that count and the band formula divides by count minus one.
				int c = spectrum.GetSpectrumCount();
				
				int count = 0;
				for (int i = 0; i < c; i++)
				{
					if (spectrum.IsOverWhiteVisible(i))
						count++;
				}
				if (count > 1)
				{
					hasSomethingToPlot = true;
					// The sample count and x values come from spectrum 0 even if it is hidden.
					// Every visible spectrum therefore needs at least that many y samples.
					int sampleCount = SpectraMeasured.GetOverWhiteSpectrumY(0).Length;
					double[] xArray = SpectraMeasured.GetOverWhiteSpectrumX(0);

					double[,] spectraY = new double[count, sampleCount];
					double[] avgY = new double[sampleCount];

					int j = 0;
					for (int i = 0; i < c; i++)
					{
						if (spectrum.IsOverWhiteVisible(i))
						{
							double[] yArray = SpectraMeasured.GetOverWhiteSpectrumY(i);
							for (int y = 0; y < sampleCount; y++)
							{
								// Values are scaled by 100 to percent, and their sum per sample is
								// built in the same pass to form the mean.
								spectraY[j, y] = 100 * yArray[y];
								avgY[y] += spectraY[j, y];
							}
							j++;
						}
					}

					for (int y = 0; y < sampleCount; y++)
						avgY[y] /= count;

					double[] stdDevY = new double[sampleCount];
					double[] sigmaMinusY = new double[sampleCount];
					double[] mu095PlusY = new double[sampleCount];
					double[] mu095MinusY = new double[sampleCount];

					for (j = 0; j < count; j++)
					{
						for (int i = 0; i < sampleCount; i++)
						{
							// For example, two visible spectra reading 0.01 and 0.03 at a sample
							// become 1 and 3 with mean 2. This adds 1 + 1 = 2 to the sum of
							// squared deviations.
							stdDevY[i] += System.Math.Pow(spectraY[j, i] - avgY[i], 2);
						}
					}

					for (int i = 0; i < sampleCount; i++)
					{
						// Dividing by count minus one gives the sample variance: in the example, 2
						// / 1 = 2, so the deviation is about 1.414, and the red half-width is
						// 1.414 / √2 = 1.0.
						stdDevY[i] /= (count - 1);
						stdDevY[i] = System.Math.Sqrt(stdDevY[i]);
						sigmaMinusY[i] = -stdDevY[i];
						mu095PlusY[i] = (1 / System.Math.Sqrt(count)) * stdDevY[i];
						mu095MinusY[i] = -mu095PlusY[i];
					}

					NPlot.LinePlot stdDevPlot = new NPlot.LinePlot();
					stdDevPlot.AbscissaData = xArray;
					stdDevPlot.OrdinateData = stdDevY;
					stdDevPlot.Pen = new Pen(System.Drawing.Color.LightGray);

					Add(stdDevPlot);

					NPlot.LinePlot sigmaPlotMinus = new NPlot.LinePlot();
					sigmaPlotMinus.AbscissaData = xArray;
					sigmaPlotMinus.OrdinateData = sigmaMinusY;
					sigmaPlotMinus.Pen = new Pen(System.Drawing.Color.LightGray);

					Add(sigmaPlotMinus);

					NPlot.LinePlot mu095Plot = new NPlot.LinePlot();
					mu095Plot.AbscissaData = xArray;
					mu095Plot.OrdinateData = mu095PlusY;
					mu095Plot.Pen = new Pen(System.Drawing.Color.Red);

					Add(mu095Plot);

					NPlot.LinePlot mu095PlotMinus = new NPlot.LinePlot();
					mu095PlotMinus.AbscissaData = xArray;
					mu095PlotMinus.OrdinateData = mu095MinusY;
					mu095PlotMinus.Pen = new Pen(System.Drawing.Color.Red);

					Add(mu095PlotMinus);

					// The gray band fills between the positive and negative deviation curves; the
					// red band drawn after it fills between the divided curves, which are never
					// wider.
					NPlot.FilledRegion region = new NPlot.FilledRegion(stdDevPlot, sigmaPlotMinus);
					region.RectangleBrush = new NPlot.RectangleBrushes.Vertical(System.Drawing.Color.FromArgb(200, 200, 200), System.Drawing.Color.FromArgb(200, 200, 200));
					Add(region);

					NPlot.FilledRegion mu095Region = new NPlot.FilledRegion(mu095Plot, mu095PlotMinus);
					mu095Region.RectangleBrush = new NPlot.RectangleBrushes.Vertical(System.Drawing.Color.FromArgb(255, 0, 0), System.Drawing.Color.FromArgb(255, 0, 0));
					Add(mu095Region);
				}
				else if (count == 1)
				{
					hasSomethingToPlot = true;
					// With a single visible spectrum there is no spread to compute. A two-point
					// line drawn with a zero-width pen still lets the axes and grid below be set
					// up.
					var invisibleLine = new NPlot.LinePlot(new double[2], new double[] { 380, 730 });
					invisibleLine.Pen = new Pen(Color.Red, 0);
					Add(invisibleLine);
				}

			}
			// With no spectrum to plot, the chart stays empty unless ShowChartEvenWithoutSpectra
			// asks for the same placeholder line, here in white.
			if (!hasSomethingToPlot && showChartEvenWithoutSpectra)
			{
				var invisibleLine = new NPlot.LinePlot(new double[2], new double[] { 380, 730 });
				invisibleLine.Pen = new Pen(Color.White, 0);
				Add(invisibleLine);
				hasSomethingToPlot = true;
			}
			if (hasSomethingToPlot)
			{
				// The y range is fixed regardless of the data, so deviations beyond about 2.15
				// percent run off the chart.
				YAxis1.WorldMin = -2.15;
				YAxis1.WorldMax = 2.15;
				if (showXAxisTitle)
					XAxis1.Label = "nm";
				else
					XAxis1.Label = "";
				((NPlot.LinearAxis)XAxis1).LargeTickStep = largeTickStep;
				YAxis1.Label = "Std. Dev. [%]";
				NPlot.LinearAxis yAxis = ((NPlot.LinearAxis)YAxis1);
				yAxis.LargeTickStep = 1;
				yAxis.NumberOfSmallTicks = 1;

				// One hue per 25 pixels of height, clamped to between 4 and 8. For example, a
				// height of 150 gives 6, 75 gives 4 and 300 gives 8.
				int numberOfHues = this.Height / 25;
				numberOfHues = System.Math.Min(8, numberOfHues);
				numberOfHues = System.Math.Max(4, numberOfHues);
				// The hue axis is built from the range the x axis has at this point and becomes
				// the second x axis with the same world range and no tick text.
				Selratia.UI.Charts.RainbowAxis xAxis2 = new Selratia.UI.Charts.RainbowAxis(XAxis1.WorldMin, 
					XAxis1.WorldMax, 
					numberOfHues);
				XAxis2 = xAxis2;
				XAxis2.WorldMin = XAxis1.WorldMin;
				XAxis2.WorldMax = XAxis1.WorldMax;
				XAxis2.HideTickText = true;
				
				NPlot.Grid grid = new NPlot.Grid();
				grid.HorizontalGridType = NPlot.Grid.GridType.Coarse;
				// Copying the minor pen over the major one draws the coarse grid lines in the
				// minor style.
				grid.MajorGridPen = grid.MinorGridPen;
				grid.VerticalGridType = NPlot.Grid.GridType.Coarse;
				
				Add(grid, NPlot.PlotSurface2D.XAxisPosition.Bottom,
					NPlot.PlotSurface2D.YAxisPosition.Left, 1);
			}
		}
		#endregion

		#region ISupportInitialize Members
		void System.ComponentModel.ISupportInitialize.BeginInit()
		{
			inInit = true;
		}

		void System.ComponentModel.ISupportInitialize.EndInit()
		{
			inInit = false;
			OnChanged(null, null);
		}
		#endregion

		public Bitmap GetImage()
		{
			return GetImage(Width, Height);
		}

		public Bitmap GetImage(int width, int height)
		{
			Bitmap image = new Bitmap(width, height);

			// Drawing happens at 192 dpi on a white background; the target rectangle is one pixel
			// smaller than the bitmap in each direction.
			image.SetResolution(192, 192);
			Graphics g = Graphics.FromImage(image);
			
			g.Clear(Color.White);
			
			Draw(g, new Rectangle(0,0,image.Width - 1, image.Height - 1));
		
			return image;
		}

		private void SpectrumStdDevChart_DoubleClick(object sender, EventArgs e)
		{
			// A plain double-click does nothing. With Shift held, a rendered image is passed to a
			// helper that asks for a file name and saves it.
			if ((ModifierKeys & Keys.Shift) == Keys.Shift)
				C5.Windows.Utils.PNGSaver.AskForNameAndSave(GetImage());
		}
	}
}

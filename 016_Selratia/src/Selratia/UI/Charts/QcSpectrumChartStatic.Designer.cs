using NPlot.Windows;
using PlotSurface2D = NPlot.Windows.PlotSurface2D;
using HorizontalDrag = NPlot.Windows.PlotSurface2D.Interactions.HorizontalDrag;
using RubberBandSelection = NPlot.Windows.PlotSurface2D.Interactions.RubberBandSelection;
using VerticalDrag = NPlot.Windows.PlotSurface2D.Interactions.VerticalDrag;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Biz.Interfaces;
using Selratia.Print;
using DevExpress.XtraEditors;
using NPlot;
using Axis = NPlot.Axis;

namespace Selratia.UI.Charts
{
	public class QcSpectrumChartStatic : XtraUserControl, IRepaintable
	{
		#region Properties

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AutoZoomOrdinal
		{
			get
			{
				return qcSpectrumChartNplot.AutoZoomOrdinal;
			}
			set
			{
				qcSpectrumChartNplot.AutoZoomOrdinal = value;
			}
		}	

		#endregion

		private readonly QcSpectrumChartNplot qcSpectrumChartNplot;
		public PlotSurface2D plotSurface2D1;
		public HorizontalDrag HorizontalDrag = new HorizontalDrag();
		public VerticalDrag VerticalDrag = new VerticalDrag();
		public RubberBandSelection RubberBandSelection = new RubberBandSelection();

		#region constructors
		public QcSpectrumChartStatic()
		{
			InitializeComponent();
			qcSpectrumChartNplot = new QcSpectrumChartNplot(plotSurface2D1);
			SizeChanged += QcSpectrumChartStatic_SizeChanged;
		}
		#endregion

		#region public Methods

		#region set results
		/// <summary>
		/// Method that sets the results for the ResultSequenceChart (points, segmenting, ...)
		/// </summary>
		public void SetResult(IResult result, IResultSequence resultSequence, ILimit limit, ISlot slot)
		{
			qcSpectrumChartNplot.SetResult(result, resultSequence, limit, slot);
		}

		public void SetResult(IResult result, IResultSequence selectedResultSeq, ILimit limit, ISlot slot, bool showInactiveSamples, Biz.Interfaces.ResultSequenceListFilter filter)
		{
			qcSpectrumChartNplot.SetResult(result, selectedResultSeq, limit, slot, showInactiveSamples, filter);
		}

		public void SetPhysicalSamples(ISlot slot, IList<ISample> sampleList, IList<int> indexes, ISample sample, int selectedIndex)
		{
			qcSpectrumChartNplot.SetPhysicalSamples(slot, sampleList, indexes, sample, selectedIndex);
		}
		#endregion
		public void SetMeasurements(ISpectrumMeas standardMeas, IList<ISpectrumMeas> sampleMeasList)
		{
			qcSpectrumChartNplot.SetMeasurements(standardMeas, sampleMeasList);
		}

		public Bitmap GetImage()
		{
			return qcSpectrumChartNplot.GetImage();
		}

		public Bitmap GetImage(int width, int height)
		{
			return qcSpectrumChartNplot.GetImage(width, height);
		}

		public Bitmap GetImagePdf()
		{
			return qcSpectrumChartNplot.GetImagePdf();
		}

		public Bitmap GetImagePdf(float dpi)
		{
			return qcSpectrumChartNplot.GetImagePdf(dpi);
		}

		public void Clear()
		{
			qcSpectrumChartNplot.Clear();
		}

		/// <summary>
		/// Updates plot
		/// </summary>
		public void UpdateView()
		{
			qcSpectrumChartNplot.UpdateView();
		}
		#endregion

		#region properties

		[Category("QCSpectrumChart")]
		[DefaultValue(true)]
		public bool IsReflectance
		{
			[DebuggerStepThrough]
			get
			{
				return qcSpectrumChartNplot.IsReflectance;
			}
			[DebuggerStepThrough]
			set
			{
				qcSpectrumChartNplot.IsReflectance = value;
			}
		}

		[Category("QCSpectrumChart")]
		[DefaultValue(false)]
		public bool PrintMode
		{
			[DebuggerStepThrough]
			get
			{
				return qcSpectrumChartNplot.PrintMode;
			}
			[DebuggerStepThrough]
			set
			{
				qcSpectrumChartNplot.PrintMode = value;
			}
		}

		[Category("QCSpectrumChart")]
		[DefaultValue(null)]
		public bool AbsorbanceInsteadOfTransmittance
		{
			[DebuggerStepThrough]
			get
			{
				return qcSpectrumChartNplot.AbsorbanceInsteadOfTransmittance;
			}
			set
			{
				qcSpectrumChartNplot.AbsorbanceInsteadOfTransmittance = value;
			}
		}

		#region chart
		[Category("Chart: Common")]
		[DefaultValue(false)]
		public int LegendPosition
		{
			[DebuggerStepThrough]
			get
			{
				return qcSpectrumChartNplot.LegendPosition;
			}
			set
			{
				qcSpectrumChartNplot.LegendPosition = value;
			}
		}

		[Category("Chart: Common")]
		[DefaultValue(1)]
		public bool ShowLegend
		{
			[DebuggerStepThrough]
			get
			{
				return qcSpectrumChartNplot.ShowLegend;
			}
			set
			{
				qcSpectrumChartNplot.ShowLegend = value;
			}
		}

		[Category("Chart: Common")]
		[DefaultValue(null)]
		public string Title
		{
			[DebuggerStepThrough]
			get
			{
				return qcSpectrumChartNplot.Title;
			}
			set
			{
				qcSpectrumChartNplot.Title = value;
			}
		}
		#endregion
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public HashSet<Guid> SelectedSampleOids
		{
			get
			{
				return qcSpectrumChartNplot.SelectedSampleOids;
			}
			set
			{
				qcSpectrumChartNplot.SelectedSampleOids = value;
			}
		}
		#endregion

		public void Repaint(Graphics g, Rectangle bounds)
		{
			qcSpectrumChartNplot.Repaint(g, bounds);
		}

		#region event handling
		private void QcSpectrumChartStatic_SizeChanged(object sender, EventArgs e)
		{
			qcSpectrumChartNplot.SetSize(Height, Width);
		}
		#endregion

		#region Filter
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double XMin
		{
			get
			{
				return qcSpectrumChartNplot.XMin;
			}

			set
			{
				qcSpectrumChartNplot.XMin = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double XMax
		{
			get
			{
				return qcSpectrumChartNplot.XMax;
			}

			set
			{
				qcSpectrumChartNplot.XMax = value;
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double YMin
		{
			get
			{
				return qcSpectrumChartNplot.YMin;
			}

			set
			{
				qcSpectrumChartNplot.YMin = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double YMax
		{
			get
			{
				return qcSpectrumChartNplot.YMax;
			}

			set
			{
				qcSpectrumChartNplot.YMax = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool StdOverBlack
		{
			get
			{
				return qcSpectrumChartNplot.StdOverBlack;
			}
			set
			{
				qcSpectrumChartNplot.StdOverBlack = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool StdOverBlackVisible
		{
			get
			{
				return qcSpectrumChartNplot.StdOverBlackVisible;
			}
			set
			{
				qcSpectrumChartNplot.StdOverBlackVisible = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool StdOverWhite
		{
			get
			{
				return qcSpectrumChartNplot.StdOverWhite;
			}
			set
			{
				qcSpectrumChartNplot.StdOverWhite = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool SampleOverWhite
		{
			get
			{
				return qcSpectrumChartNplot.SampleOverWhite;
			}
			set
			{
				qcSpectrumChartNplot.SampleOverWhite = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool SampleOverBlack
		{
			get
			{
				return qcSpectrumChartNplot.SampleOverBlack;
			}
			set
			{
				qcSpectrumChartNplot.SampleOverBlack = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowBg
		{
			get
			{
				return qcSpectrumChartNplot.ShowBg;
			}
			set
			{
				qcSpectrumChartNplot.ShowBg = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowAll
		{
			get
			{
				return qcSpectrumChartNplot.ShowAll;
			}
			set
			{
				qcSpectrumChartNplot.ShowAll = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HighlightSelected
		{
			get
			{
				return qcSpectrumChartNplot.HighlightSelected;
			}
			set
			{
				qcSpectrumChartNplot.HighlightSelected = value;
			}
		}
		#endregion
		#region Component Designer generated code
		///<summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		///</summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QcSpectrumChartStatic));
			this.plotSurface2D1 = new NPlot.Windows.PlotSurface2D();
			this.SuspendLayout();
			// 
			// plotSurface2D1
			// 
			this.plotSurface2D1.AutoScaleAutoGeneratedAxes = false;
			this.plotSurface2D1.AutoScaleTitle = false;
			this.plotSurface2D1.BackColor = System.Drawing.Color.Transparent;
			this.plotSurface2D1.Cursor = System.Windows.Forms.Cursors.Cross;
			this.plotSurface2D1.DateTimeToolTip = false;
			resources.ApplyResources(this.plotSurface2D1, "plotSurface2D1");
			this.plotSurface2D1.Legend = null;
			this.plotSurface2D1.LegendZOrder = -1;
			this.plotSurface2D1.Name = "plotSurface2D1";
			this.plotSurface2D1.PaddingBottom = 6;
			this.plotSurface2D1.PaddingLeft = 6;
			this.plotSurface2D1.PaddingRight = 12;
			this.plotSurface2D1.PaddingTop = 6;
			this.plotSurface2D1.RightMenu = null;
			this.plotSurface2D1.ShowCoordinates = true;
			this.plotSurface2D1.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			this.plotSurface2D1.Title = "";
			this.plotSurface2D1.TitleFont = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.plotSurface2D1.XAxis1 = null;
			this.plotSurface2D1.XAxis2 = null;
			this.plotSurface2D1.YAxis1 = null;
			this.plotSurface2D1.YAxis2 = null;
			// 
			// QcSpectrumChartStatic
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.plotSurface2D1);
			this.Name = "QcSpectrumChartStatic";
			this.ResumeLayout(false);

		}
		#endregion

	}
}

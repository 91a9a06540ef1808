/*
 * Draws an NPlot axis as a coloured band whose gradient maps world values across the spectrum via
 * TrueColorLinearBrush, in place of ticks and labels. Draw computes the axis bounds from its two
 * end points and, unless the axis is hidden, paints the band through DrawRainbow and widens the
 * bounds to cover it. The brush is built in the world-range constructor or, failing that, on first
 * draw from WorldMin and WorldMax.
 */
using System;
using System.IO.Compression;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using NPlot;
using NPlot.Windows;
using Point=System.Drawing.Point;
using Rectangle=System.Drawing.Rectangle;

namespace Selratia.UI.Charts
{
	public class RainbowAxis : Axis
	{
		private TrueColorLinearBrush trueColorLinearBrush;

		private const int DefaultHeight = 8;
		/// <summary>
		/// Band thickness in pixels, drawn upward from the axis line.
		/// </summary>
		private int height;

		public RainbowAxis() : this(DefaultHeight)
		{
		}

		public RainbowAxis(int height)
		{
			this.height = height;
		}

		public RainbowAxis(double worldMin, double worldMax) : this(worldMin, worldMax, DefaultHeight)
		{
		}

		public RainbowAxis(double worldMin, double worldMax, int height) : base(worldMin, worldMax)
		{
			this.height = height;
			trueColorLinearBrush = new TrueColorLinearBrush(worldMin, worldMax);
		}

		public int Height
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return height;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				height = value;
			}
		}

		public static string VssId = "$Id: RainbowAxis.cs 10736 2012-11-08 10:27:00Z jdoe $";

		public override void Draw(Graphics g, Point physicalMin, Point physicalMax, out Rectangle boundingBox)
		{
			int minorMin, minorMax;	// min and max non-orthogonal coordinates
			int majorMin, majorMax;	// min and max orthogonal coordinates
			minorMin = Math.Min(physicalMin.X, physicalMax.X);
			minorMax = Math.Max(physicalMin.X, physicalMax.X);
			majorMin = Math.Min(physicalMin.Y, physicalMax.Y);
			majorMax = Math.Max(physicalMin.Y, physicalMax.Y);
			Rectangle axisBoundingBox = new Rectangle(minorMin, majorMin, minorMax - minorMin, majorMax - majorMin);
			if(!this.Hidden)
			{
				// Merged in so the reported bounds include the band.
				Rectangle rbb = DrawRainbow(g, physicalMin, physicalMax);
				axisBoundingBox = Rectangle.Union(axisBoundingBox, rbb);
			}
			boundingBox = axisBoundingBox;
		}

		/// <summary>
		/// Creates a copy of an axis, not including links.
		/// </summary>
		/// <returns>A copy of the axis</returns>
		public override object Clone()
		{
			// Only an exact RainbowAxis can be copied; a subclass gets an NPlotException.
			if (this.GetType() != typeof(RainbowAxis))
			{
				throw new NPlotException("Clone not defined in derived type.");
			}
			RainbowAxis ax = new RainbowAxis();
			DoClone(this, ax);
			// The brush object is shared with the original rather than rebuilt; height is not set
			// here, so the copy starts at DefaultHeight.
			ax.trueColorLinearBrush = this.trueColorLinearBrush;
			return ax;
		}
		
		
		public Rectangle DrawRainbow(Graphics g, Point axisPhysicalMin, Point axisPhysicalMax)
		{
			int minorMin, minorMax;	// min and max non-orthogonal coordinates
			int majorMin;	        // the actual coordinates we use
			minorMin = Math.Min(axisPhysicalMin.X, axisPhysicalMax.X);
			minorMax = Math.Max(axisPhysicalMin.X, axisPhysicalMax.X);
			majorMin = Math.Min(axisPhysicalMin.Y, axisPhysicalMax.Y);
			// The band's bottom row sits on the axis's topmost Y and it extends height pixels
			// upward; width adds 1 so both end columns are covered. Example: ends at X 50 and 250,
			// Y 300, height 8 gives (50, 293, 201, 8).
			Rectangle boundingBox = new Rectangle(minorMin, majorMin - height + 1, minorMax - minorMin + 1, height);
			if (trueColorLinearBrush == null)
			{
				// Built once from the world range at first draw; later changes to WorldMin or
				// WorldMax do not rebuild it.
				trueColorLinearBrush = new TrueColorLinearBrush(WorldMin, WorldMax);
			}
			Brush brush = trueColorLinearBrush.Get(boundingBox);
			g.FillRectangle(brush, boundingBox);
			return boundingBox;
		}

		// The axis settings its designer sets. The band
		// is drawn without ticks, tick text or label offset, so they are held for the designer only.
		public bool AutoScaleText { get; set; }

		public bool AutoScaleTicks { get; set; }

		public Color AxisColor { get; set; } = Color.Black;

		public bool FlipTicksLabel { get; set; }

		public float LabelOffset { get; set; }

		public bool LabelOffsetAbsolute { get; set; }

		public bool LabelOffsetScaled { get; set; } = true;

		public int MinPhysicalLargeTickStep { get; set; } = 30;

		public string NumberFormat { get; set; }

		public bool Reversed { get; set; }

		/// <summary>
		/// Radians, so the default is a right angle.
		/// </summary>
		public float TicksAngle { get; set; } = (float)(Math.PI / 2);

		public bool TicksCrossAxis { get; set; }

		public bool TicksIndependentOfPhysicalExtent { get; set; }

		public float TicksLabelAngle { get; set; }

		public Font TickTextFont { get; set; }

		public bool TickTextNextToAxis { get; set; } = true;
	}
}

/*
 * Draws a vertical fluid gauge: the part below the current level is filled with the chosen color,
 * and dashed lines in a contrasting color mark the Min and Warn thresholds. The level, shown as a
 * rounded percentage of Max, is centered on top. Each property setter stores a changed value and
 * repaints at once, unless BeginInit has been called. EndInit then repaints a single time.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Selratia.Utils;
using DevExpress.XtraEditors;

namespace Selratia.Dispenser.Driver
{
    public class FluidLevelControl : XtraUserControl, ISupportInitialize
	{
		private double max = 100.0;
		private double min = 0.0;
		private double warn = 10.0;
		private double level = 70.0;
		private Color color = Color.Empty;
		private bool inInit = false;
		private System.ComponentModel.IContainer components = null;

		public FluidLevelControl()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			SetStyle(ControlStyles.AllPaintingInWmPaint,true);
			SetStyle(ControlStyles.DoubleBuffer,true);
		}

		protected override void OnPaint(PaintEventArgs e) 
		{
			Brush brush = new SolidBrush(color);
			// Heights are scaled against max. With Height 200, max 100 and level 70, top is
			// 200*30/100 = 60, so rows 60 down to the bottom are filled.
			int top = (int)( (double)Height * (max - level) / max );
			e.Graphics.FillRectangle(brush,0, top, Width, Height);

			Pen pen = new Pen(color.GetContraryColor());

		   
			pen.DashStyle = DashStyle.Dash;
			// Min and Warn are scaled against max only, not as an offset from Min. With Min 0 the
			// line lands at y = Height, the bottom edge.
			top = (int)( (double)Height * (max - Min) / max );
			e.Graphics.DrawLine(pen, 0, top, Width, top);

			top = (int)( (double)Height * (max - Warn) / max );
			e.Graphics.DrawLine(pen, 0, top, Width, top);

			Font font = new Font("Tahoma", 8);
			// Max can never be zero here, because the Max setter replaces 0 with 1.
			double percent = 100 * Level / Max;
			brush = new SolidBrush( ColorHelper.GetGoodContrastColor(this.BackColor,color,percent) );
			// AwayFromZero makes 72.5 show as 73 rather than the banker's 72.
			string txt = Math.Round(percent,MidpointRounding.AwayFromZero).ToString() + "%";
			SizeF size = e.Graphics.MeasureString(txt,font);
			e.Graphics.DrawString(txt, font, brush, (float)(Width/2.0 - size.Width / 2.0), (float)(Height/2.0 - size.Height/2));
		}

		[DefaultValue(100.0)]
		[System.ComponentModel.Category("Fluid Level")]
		public double Max
		{
			[DebuggerStepThrough]
			get
			{
				return max;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != max)
				{
					// Replacing zero with 1 keeps the divisions by max in OnPaint from dividing by
					// zero.
					if (value==0)
					{
						value = 1;
					}
					max = value;
					RefreshIf();
				}
			}
		}

		[DefaultValue(70.0)]
		[System.ComponentModel.Category("Fluid Level")]
		public double Level
		{
			[DebuggerStepThrough]
			get
			{
				return level;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != level)
				{
					level = value;
					RefreshIf();
				}
			}
		}

		[DefaultValue(0.0)]
		[System.ComponentModel.Category("Fluid Level")]
		public double Min
		{
			[DebuggerStepThrough]
			get
			{
				return min;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != min)
				{
					min = value;
					RefreshIf();
				}
			}
		}

		[DefaultValue(10.0)]
		[System.ComponentModel.Category("Fluid Level")]
		public double Warn
		{
			[DebuggerStepThrough]
			get
			{
				return warn;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != warn)
				{
					warn = value;
					RefreshIf();
				}
			}
		}

		[DefaultValue(typeof(Color),"Empty")]
		[System.ComponentModel.Category("Fluid Level")]
		public Color Color
		{
			[DebuggerStepThrough]
			get
			{
				return color;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != color)
				{
					color = value;
					RefreshIf();
				}
			}
		}

		/// <summary>
		/// Skipped while inInit is set, so designer code setting several properties in a row causes
		/// no repeated repaints.
		/// </summary>
		private void RefreshIf()
		{
			if (!inInit)
			{
				Refresh();
			}
		}

		public void BeginInit()
		{
			inInit = true;
		}

		/// <summary>
		/// Clears the flag and repaints once to show all values set since BeginInit.
		/// </summary>
		public  void EndInit()
		{	
			inInit = false;
			Refresh();
		}

		#region cleanUp
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// This method is required for WinForms Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FluidLevelControl));
            this.SuspendLayout();
            // 
            // FluidLevelControl
            // 
            this.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "FluidLevelControl";
            this.ResumeLayout(false);

		}
		#endregion
	}
}

// NPlot stand-in: the Windows Forms control that shows a plot surface.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;

namespace NPlot.Windows
{
    /// <summary>
    /// A control that draws an NPlot.PlotSurface2D over its client area. With ShowCoordinates it
    /// shows the world coordinates under the mouse in a tool tip; RightMenu opens on a right click.
    /// </summary>
    public class PlotSurface2D : Control
    {
        private readonly NPlot.PlotSurface2D surface = new NPlot.PlotSurface2D();
        private readonly ToolTip coordinates = new ToolTip();

        public PlotSurface2D()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        /// <summary>Pointer interactions a chart can be given (dragging an axis, selecting a rectangle).</summary>
        public class Interactions
        {
            /// <summary>
            /// Reacts to the mouse over a chart; each method returns whether the chart must be
            /// drawn again.
            /// </summary>
            public class Interaction
            {
                public virtual bool DoMouseDown(MouseEventArgs e, Control ctr)
                {
                    return false;
                }

                public virtual bool DoMouseMove(MouseEventArgs e, Control ctr, KeyEventArgs lastKeyEventArgs)
                {
                    return false;
                }

                public virtual bool DoMouseUp(MouseEventArgs e, Control ctr)
                {
                    return false;
                }
            }

            public class HorizontalDrag : Interaction
            {
            }

            public class VerticalDrag : Interaction
            {
            }

            public class RubberBandSelection : Interaction
            {
            }
        }

        /// <summary>
        /// Which axis a coordinate of the tool tip is read from: None shows none; XAxis1, XAxis2,
        /// YAxis1, YAxis2 name the axis; Value and XAbsolute read the first (bottom or left) axis,
        /// Axis the second (top or right) one, or the first when there is no second.
        /// </summary>
        public enum ShowCoordMode
        {
            None,
            Value,
            Axis,
            XAbsolute,
            XAxis1,
            XAxis2,
            YAxis1,
            YAxis2
        }

        /// <summary>The interactions the chart passes the mouse to, in order.</summary>
        protected List<Interactions.Interaction> interactions_ = new List<Interactions.Interaction>();

        /// <summary>Backs DateTimeToolTip.</summary>
        protected bool dateTimeToolTip_;

        /// <summary>The tool tip values are multiplied by this before they are written.</summary>
        protected double TooltipFctr = 1.0;

        /// <summary>The number format of the tool tip values.</summary>
        protected string TooltipFmt = "G4";

        public void AddInteraction(Interactions.Interaction i)
        {
            interactions_.Add(i);
        }

        /// <summary>The last key pressed or released over the chart.</summary>
        protected KeyEventArgs LastKeyEventArgs { get; private set; }

        /// <summary>The tool tip that shows the coordinates under the mouse.</summary>
        protected ToolTip Coordinates => coordinates;

        /// <summary>The plot surface this control draws.</summary>
        public NPlot.PlotSurface2D Ps => surface;

        public PhysicalAxis PhysicalXAxis1Cache => surface.PhysicalXAxis1Cache;

        public PhysicalAxis PhysicalXAxis2Cache => surface.PhysicalXAxis2Cache;

        public PhysicalAxis PhysicalYAxis1Cache => surface.PhysicalYAxis1Cache;

        public PhysicalAxis PhysicalYAxis2Cache => surface.PhysicalYAxis2Cache;

        public ShowCoordMode XAxisCoordMode { get; set; } = ShowCoordMode.XAxis1;

        public ShowCoordMode YAxisCoordMode { get; set; } = ShowCoordMode.YAxis1;

        /// <summary>The axis XAxisCoordMode reads the x coordinate from: None, XAxis1 or XAxis2.</summary>
        protected ShowCoordMode XAxisCMode
        {
            get
            {
                switch (XAxisCoordMode)
                {
                    case ShowCoordMode.None:
                        return ShowCoordMode.None;
                    case ShowCoordMode.XAxis2:
                    case ShowCoordMode.Axis when XAxis2 != null:
                        return ShowCoordMode.XAxis2;
                    default:
                        return ShowCoordMode.XAxis1;
                }
            }
        }

        /// <summary>The axis YAxisCoordMode reads the y coordinate from: None, YAxis1 or YAxis2.</summary>
        protected ShowCoordMode YAxisCMode
        {
            get
            {
                switch (YAxisCoordMode)
                {
                    case ShowCoordMode.None:
                        return ShowCoordMode.None;
                    case ShowCoordMode.YAxis2:
                    case ShowCoordMode.Axis when YAxis2 != null:
                        return ShowCoordMode.YAxis2;
                    default:
                        return ShowCoordMode.YAxis1;
                }
            }
        }

        /// <summary>The number format of the tool tip values.</summary>
        public string TooltipFormat
        {
            get => TooltipFmt;
            set => TooltipFmt = value;
        }

        public string Title
        {
            get => surface.Title;
            set
            {
                surface.Title = value;
                Invalidate();
            }
        }

        public Font TitleFont
        {
            get => surface.TitleFont;
            set => surface.TitleFont = value;
        }

        public Legend Legend
        {
            get => surface.Legend;
            set => surface.Legend = value;
        }

        public int LegendZOrder
        {
            get => surface.LegendZOrder;
            set => surface.LegendZOrder = value;
        }

        public Axis XAxis1
        {
            get => surface.XAxis1;
            set => surface.XAxis1 = value;
        }

        public Axis XAxis2
        {
            get => surface.XAxis2;
            set => surface.XAxis2 = value;
        }

        public Axis YAxis1
        {
            get => surface.YAxis1;
            set => surface.YAxis1 = value;
        }

        public Axis YAxis2
        {
            get => surface.YAxis2;
            set => surface.YAxis2 = value;
        }

        public IRectangleBrush PlotBackBrush
        {
            get => surface.PlotBackBrush;
            set => surface.PlotBackBrush = value;
        }

        public SmoothingMode SmoothingMode
        {
            get => surface.SmoothingMode;
            set => surface.SmoothingMode = value;
        }

        public bool AutoScaleTitle
        {
            get => surface.AutoScaleTitle;
            set => surface.AutoScaleTitle = value;
        }

        public bool AutoScaleAutoGeneratedAxes
        {
            get => surface.AutoScaleAutoGeneratedAxes;
            set => surface.AutoScaleAutoGeneratedAxes = value;
        }

        public int PaddingLeft
        {
            get => surface.PaddingLeft;
            set => surface.PaddingLeft = value;
        }

        public int PaddingTop
        {
            get => surface.PaddingTop;
            set => surface.PaddingTop = value;
        }

        public int PaddingRight
        {
            get => surface.PaddingRight;
            set => surface.PaddingRight = value;
        }

        public int PaddingBottom
        {
            get => surface.PaddingBottom;
            set => surface.PaddingBottom = value;
        }

        /// <summary>The same space left on all four sides between the drawing and the control border.</summary>
        public new int Padding
        {
            get => surface.PaddingLeft;
            set => surface.PaddingLeft = surface.PaddingTop = surface.PaddingRight = surface.PaddingBottom = value;
        }

        /// <summary>The plot surface this control draws.</summary>
        public NPlot.PlotSurface2D Inner => surface;

        /// <summary>Shows the world coordinates under the mouse in a tool tip.</summary>
        public bool ShowCoordinates
        {
            get => coordinates.Active;
            set => coordinates.Active = value;
        }

        /// <summary>The coordinates' tool tip reads the x value as DateTime ticks.</summary>
        public virtual bool DateTimeToolTip
        {
            get => dateTimeToolTip_;
            set => dateTimeToolTip_ = value;
        }

        /// <summary>The menu opened by a right click on the chart.</summary>
        public ContextMenuStrip RightMenu { get; set; }

        /// <summary>Called after an interaction changed the chart (dragged, selected).</summary>
        public delegate void InteractionHandler(object sender);

        public event InteractionHandler InteractionOccured;

        public void RemoveInteraction(Interactions.Interaction i)
        {
            interactions_.Remove(i);
        }

        /// <summary>Adds a drawable on the bottom and left axes.</summary>
        public void Add(IDrawable p)
        {
            surface.Add(p, NPlot.PlotSurface2D.XAxisPosition.Bottom, NPlot.PlotSurface2D.YAxisPosition.Left);
        }

        public void Add(IDrawable p, int zOrder)
        {
            surface.Add(p, NPlot.PlotSurface2D.XAxisPosition.Bottom, NPlot.PlotSurface2D.YAxisPosition.Left, zOrder);
        }

        public void Remove(IDrawable p, bool updateAxes)
        {
            surface.Remove(p, updateAxes);
        }

        public void Add(IDrawable p, NPlot.PlotSurface2D.XAxisPosition xp, NPlot.PlotSurface2D.YAxisPosition yp)
        {
            surface.Add(p, xp, yp);
        }

        public void Add(IDrawable p, NPlot.PlotSurface2D.XAxisPosition xp, NPlot.PlotSurface2D.YAxisPosition yp, int zOrder)
        {
            surface.Add(p, xp, yp, zOrder);
        }

        public void Clear()
        {
            surface.Clear();
        }

        /// <summary>Draws the chart into the given rectangle of any graphics (screen, bitmap, printer).</summary>
        public void Draw(Graphics g, Rectangle bounds)
        {
            surface.Draw(g, bounds);
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            Draw(pe.Graphics, ClientRectangle);
            base.OnPaint(pe);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            DoMouseDown(e);
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            DoMouseMove(e, this);
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            DoMouseUp(e, this);
            base.OnMouseUp(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            LastKeyEventArgs = e;
            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            LastKeyEventArgs = e;
            base.OnKeyUp(e);
        }

        /// <summary>Passes the press to the interactions and draws again when one asks for it.</summary>
        public virtual void DoMouseDown(MouseEventArgs e)
        {
            bool repaint = false;
            foreach (Interactions.Interaction i in interactions_)
            {
                repaint |= i.DoMouseDown(e, this);
            }

            if (repaint)
            {
                Refresh();
                InteractionOccured?.Invoke(this);
            }
        }

        /// <summary>
        /// Passes the move to the interactions, and with ShowCoordinates shows the world
        /// coordinates under the mouse (the x value as a date with DateTimeToolTip).
        /// </summary>
        public virtual void DoMouseMove(MouseEventArgs e, Control ctr)
        {
            bool repaint = false;
            foreach (Interactions.Interaction i in interactions_)
            {
                repaint |= i.DoMouseMove(e, ctr, LastKeyEventArgs);
            }

            if (repaint)
            {
                Refresh();
                InteractionOccured?.Invoke(this);
            }

            if (coordinates.Active && surface.LastXAxis != null && surface.LastPlotArea.Contains(e.Location))
            {
                double x = surface.LastXAxis.PhysicalToWorld(e.Location);
                double y = surface.LastYAxis.PhysicalToWorld(e.Location);
                string xText = DateTimeToolTip
                    ? new DateTime((long)x).ToString(CultureInfo.CurrentCulture)
                    : (TooltipFctr * x).ToString(TooltipFmt, CultureInfo.CurrentCulture);
                coordinates.SetToolTip(this, "(" + xText + ", " + (TooltipFctr * y).ToString(TooltipFmt, CultureInfo.CurrentCulture) + ")");
            }
        }

        /// <summary>Passes the release to the interactions; a right click opens RightMenu.</summary>
        public virtual void DoMouseUp(MouseEventArgs e, Control ctr)
        {
            bool repaint = false;
            foreach (Interactions.Interaction i in interactions_)
            {
                repaint |= i.DoMouseUp(e, ctr);
            }

            if (repaint)
            {
                Refresh();
                InteractionOccured?.Invoke(this);
            }

            if (e.Button == MouseButtons.Right && RightMenu != null)
            {
                RightMenu.Show(this, e.Location);
            }
        }
    }
}

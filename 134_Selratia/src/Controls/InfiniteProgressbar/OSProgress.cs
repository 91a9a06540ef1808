/*
 * Draws a self-painted progress indicator whose state is Position, clamped to 0..100. With
 * AutoProgress on, the WinForms timer calls Timer_Tick, which moves Position by one step. Every
 * Position change invalidates the control, and OnPaint derives the indicator rectangle from
 * Position and ProgressStyle. AutoProgressSpeed sets the timer interval, so a higher speed ticks
 * more often. The control owns the timer and disposes it along with itself.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Selratia.Controls.InfiniteProgressbar
{
    /// <summary>
    /// Progress bar for work of unknown length: with AutoProgress on, a timer moves Position
    /// (0..100) round and round, AutoProgressSpeed making it faster. The style chooses how the
    /// indicator is drawn.
    /// </summary>
    public class OSProgress : DevExpress.XtraEditors.XtraUserControl
    {
        public enum OSProgressStyleConstants
        {
            osContinuous,
            osOffice2003,
            vistaStyle,
            MarqueeProgressStyle,
            NightRider
        }

        public enum OSProgressBoxStyleConstants
        {
            osOpaque,
            osTransparent
        }

        /// <summary>
        /// Full scale of Position; OnPaint divides by it to turn Position into pixels.
        /// </summary>
        private const int Maximum = 100;
        /// <summary>
        /// Width of the moving block in the Marquee and NightRider styles, as a percentage of the
        /// inner width.
        /// </summary>
        private const int BlockWidthPercent = 25;

        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        private int position;
        /// <summary>
        /// Always +1 or -1; only the NightRider tick reads and flips it, so the block sweeps back
        /// and forth.
        /// </summary>
        private int direction = 1;
        private int autoProgressSpeed = 100;
        private bool autoProgress;
        private Color indicatorColor = SystemColors.Highlight;
        private OSProgressStyleConstants progressStyle = OSProgressStyleConstants.osContinuous;
        private OSProgressBoxStyleConstants progressBoxStyle = OSProgressBoxStyleConstants.osOpaque;
        private bool showBorder = true;

        public OSProgress()
        {
            // UserPaint with double buffering leaves all drawing to OnPaint without flicker, and
            // ResizeRedraw repaints on every resize because the indicator scales with the size.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            timer.Tick += Timer_Tick;
            // Sets the interval from the default speed before any property setter runs.
            UpdateInterval();
        }

        [DefaultValue(0)]
        public int Position
        {
            get => position;
            set
            {
                // Out-of-range values are clamped, not rejected: -5 becomes 0 and 150 becomes 100.
                position = Math.Max(0, Math.Min(Maximum, value));
                Invalidate();
            }
        }

        [DefaultValue(false)]
        public bool AutoProgress
        {
            get => autoProgress;
            set
            {
                autoProgress = value;
                // The timer stays off on a design surface, so the control only animates at run
                // time; the flag still keeps the chosen value.
                timer.Enabled = value && !DesignMode;
            }
        }

        /// <summary>Steps per second grow with the speed (callers use 60..255).</summary>
        [DefaultValue(100)]
        public int AutoProgressSpeed
        {
            get => autoProgressSpeed;
            set
            {
                // Clamped to 1..255, which keeps the interval set below between 11 and 265 ms.
                autoProgressSpeed = Math.Max(1, Math.Min(255, value));
                UpdateInterval();
            }
        }

        public Color IndicatorColor
        {
            get => indicatorColor;
            set
            {
                indicatorColor = value;
                Invalidate();
            }
        }

        [DefaultValue(OSProgressStyleConstants.osContinuous)]
        public OSProgressStyleConstants ProgressStyle
        {
            get => progressStyle;
            set
            {
                progressStyle = value;
                Invalidate();
            }
        }

        [DefaultValue(OSProgressBoxStyleConstants.osOpaque)]
        public OSProgressBoxStyleConstants ProgressBoxStyle
        {
            get => progressBoxStyle;
            set
            {
                progressBoxStyle = value;
                Invalidate();
            }
        }

        [DefaultValue(true)]
        public bool ShowBorder
        {
            get => showBorder;
            set
            {
                showBorder = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Example: speed 100 gives 266 - 100 = 166 ms per step, about six steps a second; speed
        /// 255 gives 11 ms.
        /// </summary>
        private void UpdateInterval() => timer.Interval = Math.Max(10, 266 - autoProgressSpeed);

        private void Timer_Tick(object sender, EventArgs e)
        {
            if (progressStyle == OSProgressStyleConstants.NightRider)
            {
                // the block runs to one end and back
                var next = position + direction;
                // At an end the next step would leave 0..100, so the direction flips and the step
                // is taken the other way: at 100 going +1, next becomes 99.
                if (next > Maximum || next < 0)
                {
                    direction = -direction;
                    next = position + direction;
                }
                Position = next;
            }
            else
            {
                // The other styles wrap around: after 100 comes 0, so the fill or block restarts
                // from the left.
                Position = position >= Maximum ? 0 : position + 1;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var bounds = ClientRectangle;
            if (progressBoxStyle == OSProgressBoxStyleConstants.osOpaque)
            {
                // The opaque style fills the background with the appearance back colour when that
                // option is on, else with BackColor; the transparent style skips this fill.
                using var back = new SolidBrush(Appearance.Options.UseBackColor ? Appearance.BackColor : BackColor);
                e.Graphics.FillRectangle(back, bounds);
            }

            // Keeps a 2 px margin around the indicator; a control under 5 px wide or high draws no
            // indicator.
            var inner = Rectangle.Inflate(bounds, -2, -2);
            if (inner.Width > 0 && inner.Height > 0)
            {
                Rectangle indicator;
                switch (progressStyle)
                {
                    case OSProgressStyleConstants.MarqueeProgressStyle:
                    case OSProgressStyleConstants.NightRider:
                        // The block is a quarter of the inner width, and at least 1 px.
                        var blockWidth = Math.Max(1, inner.Width * BlockWidthPercent / 100);
                        // The left edge moves over the free width, so the block stays inside.
                        // Example: inner width 200 gives a 50 px block, Position 50 puts it 75 px
                        // from the inner left, and Position 100 puts it flush right.
                        var left = inner.Left + (inner.Width - blockWidth) * position / Maximum;
                        indicator = new Rectangle(left, inner.Top, blockWidth, inner.Height);
                        break;
                    default:
                        // The continuous, Office2003 and vista styles fill from the left in
                        // proportion: inner width 200 at Position 30 fills 60 px.
                        indicator = new Rectangle(inner.Left, inner.Top, inner.Width * position / Maximum, inner.Height);
                        break;
                }

                // At Position 0 the fill is 0 px wide and nothing is drawn, which also keeps the
                // gradient brush from being built on an empty rectangle.
                if (indicator.Width > 0)
                {
                    if (progressStyle == OSProgressStyleConstants.osContinuous || progressStyle == OSProgressStyleConstants.MarqueeProgressStyle)
                    {
                        using var brush = new SolidBrush(indicatorColor);
                        e.Graphics.FillRectangle(brush, indicator);
                    }
                    else
                    {
                        // The Office2003, vista and NightRider styles use a vertical gradient from
                        // a lighter shade of the indicator colour at the top to the colour itself
                        // at the bottom.
                        using var brush = new LinearGradientBrush(indicator, ControlPaint.Light(indicatorColor), indicatorColor, LinearGradientMode.Vertical);
                        e.Graphics.FillRectangle(brush, indicator);
                    }
                }
            }

            if (showBorder)
            {
                // The border uses the appearance fore colour when that option is on, else the
                // system dark control colour.
                var borderColor = Appearance.Options.UseForeColor ? Appearance.ForeColor : SystemColors.ControlDark;
                ControlPaint.DrawBorder(e.Graphics, bounds, borderColor, ButtonBorderStyle.Solid);
            }

            base.OnPaint(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The timer is disposed only on explicit disposal, which also stops its ticks.
                timer.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}

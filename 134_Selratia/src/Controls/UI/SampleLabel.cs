/*
 * Overlay label that places itself on its parent from a measurement point's percentage size and
 * centre coordinates, and writes user moves and resizes back into that point as percentages.
 * Placement happens once both a parent and a point are set, and again on every parent resize. A
 * lock flag keeps those programmatic moves from feeding back into the point. Painting draws the
 * text centred on a rounded rectangle or ellipse, shrinking the font until it fits, and can
 * overlay a semi-transparent pass, fail or borderline icon scaled to fit.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Biz.Interfaces;
using Selratia.Graphic;
using Selratia.Images;
using Selratia.Framework.Windows.Ui;

namespace Selratia.Controls.UI
{
    public class SampleLabel : Selratia.Controls.UI.ResizableControl
    {
        private const int CornerRadius = 3;

        #region === Data fields =======================================

        private IMeasurementPoint measurementPoint;
        private bool lockCoordinates;
        private bool selected;
        private bool showMeasurementStatus;
        private IPassed passed;
        /// <summary>
        /// Parent whose Resize event is currently subscribed. It is kept so the handler can be
        /// removed from that same control after the label moves to another parent.
        /// </summary>
        private Control resizeParent;

        private System.ComponentModel.IContainer components = null;

        #endregion

        #region === Constructor =======================================

        public SampleLabel() : base()
        {
            InitializeComponent();

            this.ParentChanged += new EventHandler(SampleLabel_ParentChanged);
        }

        private void SampleLabel_ParentChanged(object sender, EventArgs e)
        {
            // Detach from the old parent first; otherwise the old parent's resizes would keep
            // repositioning the label.
            if (this.resizeParent != null)
            {
                this.resizeParent.Resize -= new EventHandler(Parent_Resize);
                this.resizeParent = null;
            }

            if (this.Parent != null && this.measurementPoint != null)
            {
                Init();
            }
        }

        #endregion

        #region === Public properties ==========================================

        /// <summary>
        /// Gets or sets the <see cref="IMeasurementPoint"/>.
        /// </summary>
        [
            Category(nameof(SampleLabel)),
            DefaultValue(null)
        ]
        public IMeasurementPoint MeasurementPoint
        {
            get { return measurementPoint; }
            set
            {
                measurementPoint = value;
                // Setting the point before a parent exists only stores it; ParentChanged runs Init
                // later.
                if (this.Parent != null && measurementPoint != null)
                {
                    Init();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the representation of the control on screen is selected.
        /// </summary>
        [
            Category(nameof(SampleLabel)),
            DefaultValue(false)
        ]
        public bool Selected
        {
            get { return selected; }
            set
            {
                if (value != selected)
                {
                    selected = value;
                    this.BorderStyle = selected == true ? System.Windows.Forms.BorderStyle.Fixed3D : System.Windows.Forms.BorderStyle.None;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets wheter active to indicate measurement status
        /// with letter icon on the control surface.
        /// </summary>
        [
            Category(nameof(SampleLabel)),
            DefaultValue(false)
        ]
        public bool ShowMeasurementStatus
        {
            get { return showMeasurementStatus; }

            set
            {
                if (showMeasurementStatus != value)
                {
                    showMeasurementStatus = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Sets the measurement status of the control's representation.
        /// </summary>
        [
            Category(nameof(SampleLabel)),
            DefaultValue(null)
        ]
        public IPassed Passed
        {
            get { return passed; }
            set
            {
                // Reference comparison, so only assigning a different status object triggers a
                // repaint.
                if (passed != value)
                {
                    passed = value;
                    this.Invalidate();
                }
            }
        }

        #endregion

        #region === Private methods ===================================

        private void Init()
        {
            this.Text = this.measurementPoint.ArtworkSample.Number + ". " + this.measurementPoint.ArtworkSample.Name;

            SetSizeAndLocationFromMeasurementPoint();

            // Handlers are removed before being added, so repeated Init calls leave exactly one
            // subscription each.
            this.Resize -= new EventHandler(SampleLabel_Resize);
            this.LocationChanged -= new EventHandler(SampleLabel_LocationChanged);
            if (this.resizeParent != null)
            {
                this.resizeParent.Resize -= new EventHandler(Parent_Resize);
            }

            this.Resize += new EventHandler(SampleLabel_Resize);
            this.LocationChanged += new EventHandler(SampleLabel_LocationChanged);
            this.Parent.Resize += new EventHandler(Parent_Resize);
            this.resizeParent = this.Parent;
        }

        private void SetSizeAndLocationFromMeasurementPoint()
        {
            // Suppresses the LocationChanged and Resize write-backs while pixels are computed from
            // the point. This keeps rounded pixel values from overwriting the stored percentages.
            this.lockCoordinates = true;

            // Width and Height are percentages of the parent: with a 400-pixel parent and Width
            // 10, the label is 40 pixels wide.
            this.Width = (int)Math.Round(this.Parent.Width * this.measurementPoint.Width / 100);
            this.Height = (int)Math.Round(this.Parent.Height * this.measurementPoint.Height / 100);
            // X_Coord/Y_Coord hold the centre, as LocationChanged stores it. Example: parent 400
            // wide, Width 10 and X_Coord 50 put Left at 180. The write-back then stores
            // (180 + 20) / 400 = 50.
            this.Left = (int)Math.Round(this.Parent.Width * this.measurementPoint.X_Coord / 100) - this.Width / 2;
            this.Top = (int)Math.Round(this.Parent.Height * this.measurementPoint.Y_Coord / 100) - this.Height / 2;

            this.lockCoordinates = false;
        }

        private void SampleLabel_LocationChanged(object sender, EventArgs e)
        {
            if (this.lockCoordinates == false)
            {
                // Stores the centre, not the top-left corner, as a percentage of the parent. With
                // a zero-sized parent the double division yields infinity or NaN.
                this.measurementPoint.X_Coord = 100.0 * (this.Left + this.Width / 2) / this.Parent.Width;
                this.measurementPoint.Y_Coord = 100.0 * (this.Top + this.Height / 2) / this.Parent.Height;
            }
        }

        private void SampleLabel_Resize(object sender, EventArgs e)
        {
            if (this.lockCoordinates == false)
            {
                // Example: a 40-pixel-wide label on a 400-pixel parent stores 10.
                this.measurementPoint.Width = 100.0 * this.Width / this.Parent.Width;
                this.measurementPoint.Height = 100.0 * this.Height / this.Parent.Height;

            }
        }

        private void Parent_Resize(object sender, EventArgs e)
        {
            SetSizeAndLocationFromMeasurementPoint();
        }

        #endregion

        #region === Protected overridden methods ======================

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Outline uses BackColor with its alpha replaced by 200, independent of the fill
            // colour's own alpha.
            Pen pen = new Pen(Color.FromArgb(200, this.BackColor));

            Font font = this.Font;
            SizeF size = e.Graphics.MeasureString(this.Text, font);

            // Each pass asks FontHelper for a font with argument 0.8 and remeasures. The loop
            // stops when the text fits the label's width or the font size is 4 or less, so very
            // long text can still overflow.
            while (size.Width > this.Width && font.Size > 4)
            {
                font = FontHelper.GetDifferentSizeFont(font, 0.8);
                size = e.Graphics.MeasureString(this.Text, font);
            }

            // The text box is centred in the control; x goes negative when the text is still wider
            // than the label.
            Single x = (this.Size.Width - size.Width) / 2;
            Single y = (this.Size.Height - size.Height) / 2;

            Brush brush = new SolidBrush(this.BackColor);

            if (measurementPoint.Shape == MEASUREMENT_POINT_SHAPE.RECTANGLE)
            {
                // The outline is drawn one pixel outside the fill on every side, leaving a 1-pixel
                // border around the text box.
                ExtendedGraphics.DrawRoundRectangle(e.Graphics, pen, x - 1, y - 1, size.Width + 2, size.Height + 2, CornerRadius);
                ExtendedGraphics.FillRoundRectangle(e.Graphics, brush, x, y, size.Width, size.Height, CornerRadius);
            }
            else
            {
                e.Graphics.DrawEllipse(pen, x - 1, y - 1, size.Width + 2, size.Height + 2);
                e.Graphics.FillEllipse(brush, x, y, size.Width, size.Height);
            }

            brush = new SolidBrush(this.ForeColor);
            e.Graphics.DrawString(this.Text, font, brush, x, y);

            if (showMeasurementStatus && passed != null)
            {
                Image img = null;
                // Override statuses share the icon of the status they override; any other status
                // draws no icon.
                if (passed == Selratia.Domain.Constants.Passed.PASSED || passed == Selratia.Domain.Constants.Passed.OVERRIDE_PASSED)
                    img = ImageLoader.Instance.GetPassedPassed();
                else if (passed == Selratia.Domain.Constants.Passed.FAILED || passed == Selratia.Domain.Constants.Passed.OVERRIDE_FAILED)
                    img = ImageLoader.Instance.GetPassedFailed();
                else if (passed == Selratia.Domain.Constants.Passed.BORDERLINE)
                    img = ImageLoader.Instance.GetPassedBorderline();

                if (img != null)
                {
                    double width_ratio = (double)this.Width / img.Width;
                    double height_ratio = (double)this.Height / img.Height;

                    int width, height;
                    // Fits the icon inside the control keeping its aspect ratio, scaling by the
                    // smaller ratio. Example: a 100×40 control and a 20×20 icon give ratios 5 and
                    // 2, so the icon is drawn 40×40 at x 30, y 0.
                    if (width_ratio > height_ratio)
                    {
                        width = (int)(this.Width * height_ratio / width_ratio);
                        height = this.Height;
                    }
                    else
                    {
                        width = this.Width;
                        height = (int)(this.Height * width_ratio / height_ratio);
                    }

                    System.Drawing.Imaging.ColorMatrix colorMatrix = new System.Drawing.Imaging.ColorMatrix();
                    // Matrix33 scales alpha, drawing the icon at 80% opacity.
                    colorMatrix.Matrix33 = 0.8f;

                    System.Drawing.Imaging.ImageAttributes imageAttributes = new System.Drawing.Imaging.ImageAttributes();
                    imageAttributes.SetColorMatrix(colorMatrix, System.Drawing.Imaging.ColorMatrixFlag.Default, System.Drawing.Imaging.ColorAdjustType.Bitmap);

                    e.Graphics.DrawImage(img, new Rectangle((this.Width - width) / 2, (this.Height - height) / 2, width, height),
                        0, 0, img.Width, img.Height, GraphicsUnit.Pixel, imageAttributes);
                }
            }
        }

        protected override void OnResize(EventArgs e)
        {
            // Needed on every resize because the text position, font size and icon size all depend
            // on the current size.
            this.Invalidate();
            base.OnResize(e);
        }

        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SampleLabel));
            this.SuspendLayout();
            // 
            // defaults
            // 
            this.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(255)))), ((int)(((byte)(200)))), ((int)(((byte)(200)))));
            this.Appearance.BorderColor = System.Drawing.Color.Red;
            this.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Appearance.ForeColor = System.Drawing.Color.Brown;
            this.Appearance.Options.UseBackColor = true;
            this.Appearance.Options.UseBorderColor = true;
            this.Appearance.Options.UseFont = true;
            this.Appearance.Options.UseForeColor = true;
            this.DoubleBuffered = true;
            this.Name = "SampleLabel";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }

        #endregion
    }
}

/*
 * Shows an artwork's image in a zoomed picture editor and overlays one SampleLabel child control
 * for each measurement point of that artwork. Setting Artwork runs UpdateData, which swaps the
 * image, sets the hosting form's icon, and reconciles the label dictionary with the artwork's
 * points. The dictionary is the only record of which labels exist, and the remove methods both
 * detach and dispose labels. ReadOnly is pushed to the editor and to every label's Locked flag,
 * and labels created later take the current value. UpdateData expects the control to sit on a
 * form, because it sets that form's icon.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Selratia.Biz.Interfaces;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

using ColibricImage = Selratia.BusinessObject.ColibriImageImpl;

namespace Selratia.Controls.UI
{
    public class MeasurementPointImageView : XtraUserControl
    {
        /// <summary>
        /// Source of the image and the measurement points; null empties the view.
        /// </summary>
        private IArtwork artwork;

        private IContainer components;

        private PictureEdit pictureEdit;

        /// <summary>
        /// Starts true to match the editor set up in InitializeComponent, where ReadOnly is true
        /// and the menu is hidden.
        /// </summary>
        private bool readOnly = true;

        /// <summary>
        /// Keys are matched by IMeasurementPoint equality, and each label is a child of pictureEdit
        /// so it is drawn over the image.
        /// </summary>
        private readonly IDictionary<IMeasurementPoint, SampleLabel> mpsToSampleLabels = new Dictionary<IMeasurementPoint, SampleLabel>();

        public MeasurementPointImageView()
        {
            this.InitializeComponent();
        }

        [DefaultValue(null)]
        [Category("MeasurementPointImageView")]
        public IArtwork Artwork
        {
            get => this.artwork;
            set
            {
                this.artwork = value;
                // Every assignment reconciles labels, even when the same artwork is set again.
                this.UpdateData();
            }
        }

        [DefaultValue(true)]
        [Category("MeasurementPointImageView")]
        public bool ReadOnly
        {
            get => this.readOnly;
            set
            {
                this.readOnly = value;
                this.pictureEdit.Properties.ReadOnly = this.readOnly;
                // The editor's context menu is offered only while the view is editable.
                this.pictureEdit.Properties.ShowMenu = !this.readOnly;
                // Only existing labels are updated here; AddSampleLabel copies readOnly into
                // labels created later.
                foreach (SampleLabel label in this.mpsToSampleLabels.Values)
                {
                    label.Locked = this.readOnly;
                }
            }
        }

        /// <summary>
        /// Hidden from serialization; setting Image directly changes only the picture and leaves
        /// the labels alone.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image Image
        {
            get => this.pictureEdit.Image;
            set => this.pictureEdit.Image = value;
        }

        /// <summary>
        /// Subscriptions go straight to the inner editor, so handlers see pictureEdit as the
        /// sender.
        /// </summary>
        public event EventHandler ImageChanged
        {
            add => this.pictureEdit.ImageChanged += value;
            remove => this.pictureEdit.ImageChanged -= value;
        }

        public event EventHandler ImageClick
        {
            add
            {
                this.pictureEdit.Click += value;
            }
            remove
            {
                this.pictureEdit.Click -= value;
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for a point that has no label.
        /// </summary>
        public SampleLabel GetSampleLabel(IMeasurementPoint measurementPoint) => this.mpsToSampleLabels[measurementPoint];

        /// <summary>
        /// A live view of the dictionary, so adding or removing labels while enumerating it throws.
        /// </summary>
        public IEnumerable<SampleLabel> AllSampleLabels => this.mpsToSampleLabels.Values;

        private void UpdateData()
        {
            // A missing artwork and an artwork without an image are both treated as empty.
            if (this.artwork == null || this.artwork.ColibriImage == null)
            {
                this.pictureEdit.Image = null;
                // The keys are copied first because RemoveSampleLabel changes the dictionary.
                this.RemoveSampleLabels(new List<IMeasurementPoint>(this.mpsToSampleLabels.Keys));
                this.FindForm().Icon = Selratia.Images.ImageLoader.Instance.GetEMeasConnectedIcon();
                return;
            }

            // The cast requires ColibriImage to be a ColibriImageImpl; any other implementation
            // throws InvalidCastException.
            this.pictureEdit.Image = ((ColibricImage)this.artwork.ColibriImage).Image;

            // The form icon is built from the same image at size 32.
            this.FindForm().Icon = C5.Windows.Extensions.ImageExtensions.ToIcon(((ColibricImage)this.artwork.ColibriImage).Image, 32, false);

            // Only points with no label yet are added; labels for points that have left the
            // artwork are removed.
            ISet<IMeasurementPoint> mpsFromArtWork = new HashSet<IMeasurementPoint>();
            mpsFromArtWork.UnionWith(this.artwork.AllMeasurementPoints);

            ISet<IMeasurementPoint> mpsFromLabels = new HashSet<IMeasurementPoint>();
            mpsFromLabels.UnionWith(this.mpsToSampleLabels.Keys);
            // Example: labels exist for {A, B} and the artwork has {B, C}; A is removed, C is
            // added, and B keeps its existing label.
            ISet<IMeasurementPoint> mpsNotInArtWork = new HashSet<IMeasurementPoint>(mpsFromLabels);
            mpsNotInArtWork.ExceptWith(mpsFromArtWork);
            this.RemoveSampleLabels(mpsNotInArtWork);
            // The label set was captured before the removal, so the points just removed are still
            // subtracted here.
            mpsFromArtWork.ExceptWith(mpsFromLabels);

            this.AddSampleLabels(mpsFromArtWork);
        }

        public void RemoveSampleLabels(IEnumerable<IMeasurementPoint> measurementPoints)
        {
            foreach (IMeasurementPoint measurementPoint in measurementPoints)
            {
                this.RemoveSampleLabel(measurementPoint);
            }
        }

        public void RemoveSampleLabel(IMeasurementPoint measurementPoint)
        {
            // Unknown points are ignored, so removing the same point twice is harmless.
            if (this.mpsToSampleLabels.ContainsKey(measurementPoint))
            {
                SampleLabel label = this.mpsToSampleLabels[measurementPoint];
                // The label is detached from the editor before it is disposed.
                this.pictureEdit.Controls.Remove(label);
                label.Dispose();

                this.mpsToSampleLabels.Remove(measurementPoint);
            }
        }

        public void AddSampleLabels(IEnumerable<IMeasurementPoint> measurementPoints)
        {
            foreach (IMeasurementPoint measurementPoint in measurementPoints)
            {
                this.AddSampleLabel(measurementPoint);
            }
        }

        public void AddSampleLabel(IMeasurementPoint measurementPoint)
        {
            SampleLabel label = new SampleLabel();
            label.MeasurementPoint = measurementPoint;
            label.Locked = this.readOnly;

            this.mpsToSampleLabels[measurementPoint] = label;
            this.pictureEdit.Controls.Add(label);
        }

        /// <summary>
        /// Base Dispose also disposes child controls, including the labels still inside
        /// pictureEdit.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The picture editor fills the control and zooms the image to fit.
        /// </summary>
        private void InitializeComponent()
        {
            this.pictureEdit = new DevExpress.XtraEditors.PictureEdit();
            ((ISupportInitialize)this.pictureEdit.Properties).BeginInit();
            this.SuspendLayout();
            this.pictureEdit.Dock = DockStyle.Fill;
            this.pictureEdit.Location = new Point(0, 0);
            this.pictureEdit.Name = "pictureEdit";
            this.pictureEdit.Properties.ReadOnly = true;
            this.pictureEdit.Properties.ShowMenu = false;
            this.pictureEdit.Properties.SizeMode = PictureSizeMode.Zoom;
            this.pictureEdit.Size = new Size(436, 386);
            this.pictureEdit.TabIndex = 0;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pictureEdit);
            this.Name = "MeasurementPointImageView";
            this.Size = new Size(436, 386);
            ((ISupportInitialize)this.pictureEdit.Properties).EndInit();
            this.ResumeLayout(false);
        }
    }
}

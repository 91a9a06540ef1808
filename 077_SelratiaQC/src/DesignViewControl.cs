/*
 * Read-only user control that shows the current job's design name and one of its artworks at a
 * time, with measurement points drawn by DesignExtensions. Setting QCData moves the change
 * subscription to the new object and refreshes the view. Change notifications about the job or the
 * whole data trigger UpdateData again. The navigator's Prev and Next buttons move artworkIndex and
 * rebuild the image, and UpdateData clamps that index if the artwork list has fewer entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Selratia.Biz.Interfaces;
using Selratia.Controls.UI;
using Selratia.QC.Model;
using Selratia.BusinessObject;

namespace Selratia.QC
{
    public partial class DesignViewControl : DetachableUserControl, INavigationBarControl, Selratia.Controls.UI.IReadOnly, Selratia.QC.Interfaces.IQCDataAccessor
    {

        public DesignViewControl()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        private QcData qcData;

        #region INavigationBarControl Members

        /// <summary>
        /// A new empty list is returned on every call, so no child controls are handed over for
        /// visibility control.
        /// </summary>
        public IList<Control> VisibilityControlledControls
        {
            get
            {
                return new List<Control>();
            }
        }

        public UserControl UserControl
        {
            get
            {
                return this;
            }
        }

        public void UpdateVisibility()
        {
        }

        #endregion

        #region UserControl Implementation
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ReadOnly
        {
            // The control is always read-only; the setter ignores assigned values.
            get
            {
                return true;
            }
            set
            {
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public QcData QCData
        {
            get
            {
                return this.qcData;
            }
            set
            {
                // The old object is unsubscribed before it is replaced, so it stops calling back
                // into this control. Removal works with a new delegate instance because delegates
                // compare equal by target and method.
                if (qcData != null)
                    qcData.OnValueChanged -= new ValueChangedEventHandler(this.QCData_OnValueChanged);
                qcData = value;
                UpdateData();
                if (qcData != null)
                    qcData.OnValueChanged += new ValueChangedEventHandler(this.QCData_OnValueChanged);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            if (qcData != null)
                qcData.OnValueChanged -= new ValueChangedEventHandler(this.QCData_OnValueChanged);
            base.Dispose(disposing);
        }

        void QCData_OnValueChanged(object sender, Selratia.Domain.Notification.ValueChangedEvent ev)
        {
            // A null child stands for a change to the data as a whole; changes to children other
            // than the job are ignored.
            if (ev.child == null || ev.child == QCData.Job)
            {
                UpdateData();
            }
        }

        #endregion
        public void UpdateData()
        {
            if (QCData != null && QCData.Job != null && QCData.Job.Design != null)
            {
                IDesign design = QCData.Job.Design;
                this.labelName.Text = design.Name;
                var artworks = design.Artworks;
                if (artworks.Count > 0)
                {
                    // Clamping only affects which artwork is read, e.g. index 4 with 3 artworks
                    // shows the artwork at index 2, while artworkIndex itself stays 4.
                    var artwork = artworks[Math.Min(this.artworkIndex, artworks.Count - 1)];
                    this.pictureEdit.Image = DesignExtensions.ImageWithMeasurementPoints(artwork);
                    // Sizing the picture to the image lets the surrounding scrollable control
                    // scroll over the whole image.
                    if (this.pictureEdit.Image != null)
                        this.pictureEdit.Size = this.pictureEdit.Image.Size;
                }
                else
                {
                    this.pictureEdit.Image = null;
                }
                // The navigator receives the current artwork list on every refresh, even when the
                // list is empty.
                this.dataNavigator.DataSource = artworks;
            }
            else
            {
                // Without a design, the name and image are cleared, but the navigator keeps its
                // previous DataSource.
                this.labelName.Text = "";
                this.pictureEdit.Image = null;
            }
        }

        private int artworkIndex = 0;
        private void dataNavigator_ButtonClick(object sender, DevExpress.XtraEditors.NavigatorButtonClickEventArgs e)
        {
            if (QCData != null && QCData.Job != null && QCData.Job.Design != null)
            {
                var design = QCData.Job.Design;
                if (e.Button == dataNavigator.Buttons.Prev)
                {
                    // Prev stops at the first artwork instead of going negative.
                    this.artworkIndex = Math.Max(0, this.artworkIndex - 1);
                    UpdateData();
                }
                else if (e.Button == dataNavigator.Buttons.Next)
                {
                    // Next stops at the last artwork.
                    this.artworkIndex = Math.Min(design.Artworks.Count - 1, this.artworkIndex + 1);
                    UpdateData();
                }
            }
        }
    }
}

/*
 * Shows and replaces the single image printed by an image subreport. Assigning ImageSettingsDs
 * resets the change flag and looks up the stored OID in ColibriImagePool to display that image.
 * The Load and Remove buttons only change the picture and set the flag. Apply acts only when the
 * flag is set: it replaces the settings row with one pointing at a report image built from the
 * picture, or leaves no row when the picture was removed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Localization.Abstractions;

namespace Selratia.Report
{
    /// <summary>
    /// Chooses the image a report's image subreport prints (ImageSettingsDS, one row holding the
    /// image's OID). A newly loaded picture becomes a report image on Apply, so saving the report
    /// stores it with the report; the shown image is kept among the report's images so that saving
    /// does not drop it.
    /// </summary>
    public class ImageSubreportConfigurationControl : ReportConfigurationControl
    {
        private ImageSettingsDS imageSettingsDs = new ImageSettingsDS();
        /// <summary>
        /// Set by Load and Remove, and cleared by assigning settings and by Apply; while it is
        /// false, Apply leaves the settings row and its OID as they are.
        /// </summary>
        private bool imageChanged;

        private PictureEdit pictureEditImage;
        private SimpleButton simpleButtonLoad;
        private SimpleButton simpleButtonRemove;

        public ImageSubreportConfigurationControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The image shown; null when the subreport has no image.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image Image
        {
            get { return pictureEditImage.Image; }
            set { pictureEditImage.Image = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ImageSettingsDS ImageSettingsDs
        {
            get { return imageSettingsDs; }
            set
            {
                imageSettingsDs = value;
                imageChanged = false;
                Image = null;
                // Only the first row is read. With no rows, or when the pool yields nothing of
                // type ColibriImageImpl, the picture stays empty.
                if (imageSettingsDs != null && imageSettingsDs.ImageSettings.Count > 0)
                {
                    ColibriImageImpl image = ColibriImagePool.Instance.GetColibriImage(imageSettingsDs.ImageSettings[0].Image_OID) as ColibriImageImpl;
                    if (image != null)
                    {
                        Image = image.Image;
                        // Skipped when no report has been set yet.
                        ReportImpl?.AddImage(image);
                    }
                }
            }
        }

        public override void Apply()
        {
            base.Apply();

            if (!imageChanged)
            {
                return;
            }

            // With the picture removed the table is left empty, which assigning these settings
            // later reads as no image.
            imageSettingsDs.ImageSettings.Clear();
            if (Image != null)
            {
                // Each Apply after a change wraps the picture in a new ColibriImageImpl and stores
                // that object's OID.
                ColibriImageImpl image = new ColibriImageImpl(Image);
                ReportImpl.AddImage(image);
                imageSettingsDs.ImageSettings.AddImageSettingsRow(image.ImageOid);
            }
            // Cleared so that a second Apply without new edits does not add the image to the
            // report again.
            imageChanged = false;
        }

        private void simpleButtonLoad_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Filter = "Images|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff|*.*|*.*";
                // Cancelling leaves both the picture and the change flag untouched.
                if (openFileDialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                // A copy, so the file is not kept open.
                using (Image fileImage = Image.FromFile(openFileDialog.FileName))
                {
                    Image = new Bitmap(fileImage);
                }
                imageChanged = true;
            }
        }

        private void simpleButtonRemove_Click(object sender, EventArgs e)
        {
            Image = null;
            imageChanged = true;
        }

        private void InitializeComponent()
        {
            this.pictureEditImage = new PictureEdit();
            this.simpleButtonLoad = new SimpleButton();
            this.simpleButtonRemove = new SimpleButton();
            ((ISupportInitialize)(this.scrollableArea)).BeginInit();
            this.scrollableArea.SuspendLayout();
            this.SuspendLayout();

            this.pictureEditImage.Location = new Point(5, 5);
            this.pictureEditImage.Name = "pictureEditImage";
            this.pictureEditImage.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Zoom;
            this.pictureEditImage.Size = new Size(240, 180);

            this.simpleButtonLoad.Location = new Point(5, 190);
            this.simpleButtonLoad.Name = "simpleButtonLoad";
            this.simpleButtonLoad.Text = Literals.Instance.GetLiteral("LOAD");
            this.simpleButtonLoad.Click += new EventHandler(this.simpleButtonLoad_Click);

            this.simpleButtonRemove.Location = new Point(90, 190);
            this.simpleButtonRemove.Name = "simpleButtonRemove";
            this.simpleButtonRemove.Text = Literals.Instance.GetLiteral("REMOVE");
            this.simpleButtonRemove.Click += new EventHandler(this.simpleButtonRemove_Click);

            this.scrollableArea.Controls.Add(this.pictureEditImage);
            this.scrollableArea.Controls.Add(this.simpleButtonLoad);
            this.scrollableArea.Controls.Add(this.simpleButtonRemove);
            this.scrollableArea.MinimumSize = new Size(250, 220);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "ImageSubreportConfigurationControl";
            ((ISupportInitialize)(this.scrollableArea)).EndInit();
            this.scrollableArea.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

/*
 * Shows an About window with the splash logo, an extended version caption, the release date and,
 * when a Colibri license is found, the licensed spectrometer drivers. A static instance keeps at
 * most one window open through ShowForm. ShowForm creates and shows a window when none exists, or
 * otherwise restores and raises the existing one. Closing the window clears that instance, so the
 * next ShowForm builds a fresh form.
 */
using System;
using System.ComponentModel;
using Selratia.Controls.UI;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Images;
using Selratia.Licensing.Abstractions;
using Selratia.Services.ApplicationUtils;
using DevExpress.XtraEditors;

namespace Selratia.Spectrometer.Legacy.UI
{
    public class EMeasAboutForm : RootForm2
    {
        private static EMeasAboutForm instance;

        private IContainer components;
        private SimpleButton simpleButtonClose;
        private LabelControl labelControlVersion;
        private PictureEdit pictureEditLogo;
        private LabelControl labelControlBuildDate;
        private LabelControl labelControlSpectrometers;

        public EMeasAboutForm()
        {
            InitializeComponent();
            Icon = ImageLoader.Instance.GetEMeasConnectedIcon();

            var image = ImageLoader.Instance.GetEMeasSplashImage();
            image.MakeTransparent();
            pictureEditLogo.Image = image;

            var version = new VersionHelper();
            labelControlVersion.Text = version.ExtendedVersionCaption();
            labelControlBuildDate.Text = version.ReleaseDateTimeUtc.ToShortDateString();

            ISelratiaDeviceLicense deviceLicense;
            // With no object factory or no Colibri license, the constructor returns early and the
            // spectrometer label keeps its resource text.
            if (ServiceLocator.ObjectFactory == null ||
                !ServiceLocator.ObjectFactory.Create<ILicenseManager>().TryGetLicense(
                    out deviceLicense, LicenseType.Colibri, null)) return;

            var licSpectr = deviceLicense.GetDriversStringList(LicenseDriverType.Spectrometer);

            // An empty driver list also keeps the resource text.
            if (!string.IsNullOrEmpty(licSpectr))
            {
                labelControlSpectrometers.Text = licSpectr;
            }
        }

        public void ShowForm()
        {
            if (instance == null)
            {
                instance = new EMeasAboutForm();
                instance.Show();
            }
            else
            {
                // Restores a minimized window before it is made visible and raised.
                instance.WindowState = System.Windows.Forms.FormWindowState.Normal;
                instance.Visible = true;
                instance.BringToFront();
            }
        }

        private void simpleButtonClose_Click(object sender, EventArgs e)
        {
            // Closing raises FormClosed, which clears the shared instance.
            Close();
        }

        private void EMeasAboutForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // Without this reset, ShowForm would keep pointing at a closed form.
            instance = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Texts and positions come from the form's resources. The Close button serves as both
        /// AcceptButton and CancelButton, so Enter and Esc both close the window.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(EMeasAboutForm));
            simpleButtonClose = new SimpleButton();
            labelControlVersion = new LabelControl();
            pictureEditLogo = new PictureEdit();
            labelControlBuildDate = new LabelControl();
            labelControlSpectrometers = new LabelControl();
            LabelControl labelControl1 = new LabelControl();
            LabelControl labelControl3 = new LabelControl();
            LabelControl labelControl2 = new LabelControl();
            ((ISupportInitialize)pictureEditLogo.Properties).BeginInit();
            SuspendLayout();
            // 
            // labelControl1
            // 
            resources.ApplyResources(labelControl1, "labelControl1");
            labelControl1.Name = "labelControl1";
            // 
            // labelControl3
            // 
            resources.ApplyResources(labelControl3, "labelControl3");
            labelControl3.Name = "labelControl3";
            // 
            // labelControl2
            // 
            resources.ApplyResources(labelControl2, "labelControl2");
            labelControl2.Name = "labelControl2";
            // 
            // simpleButtonClose
            // 
            resources.ApplyResources(simpleButtonClose, "simpleButtonClose");
            simpleButtonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            simpleButtonClose.Name = "simpleButtonClose";
            simpleButtonClose.Click += new EventHandler(simpleButtonClose_Click);
            // 
            // labelControlVersion
            // 
            resources.ApplyResources(labelControlVersion, "labelControlVersion");
            labelControlVersion.Name = "labelControlVersion";
            // 
            // pictureEditLogo
            // 
            resources.ApplyResources(pictureEditLogo, "pictureEditLogo");
            pictureEditLogo.Name = "pictureEditLogo";
            pictureEditLogo.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
            // 
            // labelControlBuildDate
            // 
            resources.ApplyResources(labelControlBuildDate, "labelControlBuildDate");
            labelControlBuildDate.Name = "labelControlBuildDate";
            // 
            // labelControlSpectrometers
            // 
            resources.ApplyResources(labelControlSpectrometers, "labelControlSpectrometers");
            labelControlSpectrometers.Appearance.Options.UseTextOptions = true;
            labelControlSpectrometers.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            labelControlSpectrometers.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            labelControlSpectrometers.Name = "labelControlSpectrometers";
            // 
            // EMeasAboutForm
            // 
            AcceptButton = simpleButtonClose;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = simpleButtonClose;
            Controls.Add(labelControlSpectrometers);
            Controls.Add(labelControl2);
            Controls.Add(labelControlBuildDate);
            Controls.Add(labelControl3);
            Controls.Add(pictureEditLogo);
            Controls.Add(labelControlVersion);
            Controls.Add(labelControl1);
            Controls.Add(simpleButtonClose);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "EMeasAboutForm";
            ShowInTaskbar = false;
            FormClosed += new System.Windows.Forms.FormClosedEventHandler(EMeasAboutForm_FormClosed);
            ((ISupportInitialize)pictureEditLogo.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

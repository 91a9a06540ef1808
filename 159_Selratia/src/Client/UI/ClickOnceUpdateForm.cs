/*
 * Window that shows the progress of an application update. On load it subscribes to
 * ColibriApplication's progress and completion events and starts UpdateAsync unless Shift is held.
 * progressPercent is both the bar position and the state: 0–99 means running and blocks closing,
 * 100 means success, and -1 means failure. After a successful update, the Close button saves open
 * folders and user settings, then restarts the application.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Biz;
using Selratia.Biz.LocalSettings;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Controls.UI;
using Selratia.Domain.ColibriApp;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using DevExpress.XtraEditors;

namespace Selratia.Client.UI
{
    /// <summary>
    /// Summary description for ClickOnceUpdateForm.
    /// </summary>
    public class ClickOnceUpdateForm : RootForm2
    {
        #region declarations

        /// <summary>
        /// Null when ObjectFactory is null, which is why every use goes through ?.
        /// </summary>
        private readonly IColibriLogger log = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

        /// <summary>
        /// Set only by a successful completion; simpleButtonClose_Click restarts the application
        /// only when it is true.
        /// </summary>
        private bool updateOk;
        /// <summary>
        /// Holds the bar position, plus -1 after a failure so the FormClosing check lets the form
        /// close.
        /// </summary>
        private int progressPercent;

        #endregion
        #region designer declarations
        private System.ComponentModel.IContainer components = null;
        private SimpleButton simpleButtonClose;
        private ProgressBarControl progressBarControl;
        private LabelControl labelInfotext;
        #endregion

        public ClickOnceUpdateForm()
        {
            // Required for Windows Form Designer support
            InitializeComponent();
            progressPercent = 0;
            progressBarControl.Position = progressPercent;
        }

        private void ClickOnceUpdateForm_Load(object sender, EventArgs e)
        {
            progressPercent = 0;
            progressBarControl.Position = progressPercent;
            try
            {
                // These are static events on ColibriApplication, and the handlers are attached
                // before the update starts.
                ColibriApplication.UpdateProgressChanged += UpdateProgressChanged;
                ColibriApplication.UpdateCompleted += UpdateCompleted;
                // Holding Shift skips starting the update. The handlers stay attached and
                // progressPercent stays at 0.
                bool shiftPressed = ((Control.ModifierKeys & Keys.Shift) == Keys.Shift);
                if (!shiftPressed)
                {
                    ColibriApplication.UpdateAsync();
                }
            }
            catch (Exception exc)
            {
                ShowUpdateFailed(exc);
            }
        }

        private void UpdateProgressChanged(object sender, ColibriDeploymentProgressChangedEventArgs eventArgs)
        {
            log?.Debug($"Update progress: {eventArgs.BytesCompleted} out of {eventArgs.BytesTotal}");

            // Scales to at most 95 so the bar reaches 100 only on completion. For example, 40,000
            // of 200,000 bytes gives 95*40000/200000 = 19. Totals of 100,000 bytes or less show 1.
            if (eventArgs.BytesTotal > 100000)
            {
                progressPercent = (int) ((95 * eventArgs.BytesCompleted) / eventArgs.BytesTotal);
                progressBarControl.Position = progressPercent;
                log?.Debug($"Update progress Position: {progressPercent}");
            }
            else
            {
                progressPercent = 1;
                progressBarControl.Position = progressPercent;                
            }
        }

        private void UpdateCompleted(object sender, ColibriAsyncCompletedEventArgs e)
        {
            // A cancelled update is treated as a failure. Returning here leaves updateOk false.
            if (e.Error != null || e.Cancelled)
            {
                ShowUpdateFailed(e.Error);
                return;
            }
            log?.Debug("Update complete!");
            progressPercent = 100;
            progressBarControl.Position = progressPercent;
            simpleButtonClose.Enabled = true;
            labelInfotext.Text = Literals.Instance.GetLiteral("SUCCESSFUL_UPDATE");
            updateOk = true;
        }

        /// <summary>
        /// Shared by a failed start and a failed or cancelled update; a cancelled update has no
        /// error to log.
        /// </summary>
        private void ShowUpdateFailed(Exception? error)
        {
            if (error != null)
            {
                log?.Error(error.Message, error);
            }
            // Any value below 0 lets FormClosing allow the close.
            progressPercent = -1;
            simpleButtonClose.Enabled = true;
            labelInfotext.Text = Literals.Instance.GetLiteral("UPDATE_FAILED");
        }

        private void simpleButtonClose_Click(object sender, EventArgs e)
        {
            // Saving and restarting happen only after Close has run.
            Close();
            if (updateOk)
            {
                OpenFoldersKeeper.Instance.SaveToDisk();
                UserSettings.Instance.Save();

                Application.Restart(); // Can not call Restart, if the old instance isn't entirely closed
            }
        }

        private void ClickOnceUpdateForm_FormClosing(object sender, FormClosingEventArgs formClosingEventArgs)
        {
            // For example, 19 or 0 cancels the close, while 100 or -1 lets it through.
            if ((progressPercent >= 0) && (progressPercent < 100))
            {
                formClosingEventArgs.Cancel = true;
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClickOnceUpdateForm));
            this.simpleButtonClose = new DevExpress.XtraEditors.SimpleButton();
            this.progressBarControl = new DevExpress.XtraEditors.ProgressBarControl();
            this.labelInfotext = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControl.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // simpleButtonClose
            // 
            resources.ApplyResources(this.simpleButtonClose, "simpleButtonClose");
            this.simpleButtonClose.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
            this.simpleButtonClose.LookAndFeel.UseDefaultLookAndFeel = true;
            this.simpleButtonClose.Name = "simpleButtonClose";
            this.simpleButtonClose.Click += new System.EventHandler(this.simpleButtonClose_Click);
            // 
            // progressBarControl
            // 
            resources.ApplyResources(this.progressBarControl, "progressBarControl");
            this.progressBarControl.Name = "progressBarControl";
            this.progressBarControl.Properties.NullText = resources.GetString("progressBarControl.Properties.NullText");
            this.progressBarControl.Properties.ShowTitle = true;
            // 
            // labelInfotext
            // 
            resources.ApplyResources(this.labelInfotext, "labelInfotext");
            this.labelInfotext.Name = "labelInfotext";
            // 
            // ClickOnceUpdateForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.labelInfotext);
            this.Controls.Add(this.progressBarControl);
            this.Controls.Add(this.simpleButtonClose);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ClickOnceUpdateForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ClickOnceUpdateForm_FormClosing);
            this.Load += new System.EventHandler(this.ClickOnceUpdateForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControl.Properties)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}

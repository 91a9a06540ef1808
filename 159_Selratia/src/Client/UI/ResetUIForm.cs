/*
 * A dialog that resets stored UI layout by clearing the keeper sets the user ticks, and resets
 * some user settings on every run. Each checkbox maps to one group: window positions, columns with
 * grids, splitters, open folders, toolbar docking, or data browser display settings. The Reset
 * button performs the work and closes with DialogResult.OK.
 */
using C5;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.BusinessObject;
using Selratia.Domain.Interfaces.Biz.AppState;
using DevExpress.XtraEditors;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selratia.Client.UI
{
    public class ResetUIForm : Selratia.Controls.UI.RootForm2
    {
        private IContainer components = null;
        private CheckEdit checkEditWindow;
        private CheckEdit checkEditColumns;
        private CheckEdit checkEditSplitters;
        private SimpleButton buttonReset;
        private CheckEdit checkEditDataBrowser;
        private CheckEdit checkEditToolBar;
        private CheckEdit checkEditDataBrowserDisplaySettings;

        public ResetUIForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// A wait cursor is shown while the selected stores are cleared.
        /// </summary>
        private void buttonReset_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            UIFormsBO forms = UIFormsBO.DefaultInstance;
            if (this.checkEditWindow.Checked)
                forms.FormKeeperSet.Clear();
            // The columns option clears both the column and the grid keeper sets.
            if (this.checkEditColumns.Checked)
            {
                forms.ColumnKeeperSet.Clear();
                forms.GridKeeperSet.Clear();
            }
            if (this.checkEditSplitters.Checked)
                forms.SplitterKeeperSet.Clear();
            if (this.checkEditDataBrowser.Checked)
            {
                OpenFoldersKeeper.Instance.Clear();
            }
            // Only this branch calls SaveToDefaultFile. The cleared toolbar layout is written
            // first, and saving of bar dock settings is switched off only after that.
            if (this.checkEditToolBar.Checked)
            {
                forms.BarDockKeeperSet.Clear();
                forms.SaveToDefaultFile();
                forms.BarDockKeeperSet.SaveBarDockSettings = false;
            }

            // These three resets run whatever boxes are ticked: close confirmation on, density
            // mismatch not ignored, and stored message states cleared.
            Biz.LocalSettings.Windows.UserSettings.Instance.ConfirmClose = true;
            Biz.LocalSettings.Windows.UserSettings.Instance.IgnoreDensityMismatch = false;
            Biz.LocalSettings.Windows.UserSettings.Instance.ClearAllMessageStates();

            if (this.checkEditDataBrowserDisplaySettings.Checked)
            {
                DataBrowser.DataBrowserDisplaySettings displaySettings = Selratia.DataBrowser.DataBrowserDisplaySettings.Instance;
                displaySettings.ResetDataBrowserDisplaySettingsFile();
                displaySettings.IsReset = true;
                var userState = Selratia.Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<IUserState>();
                // When the user state has no library state settings, the column reset is skipped.
                userState.LibraryStateSettings?.ResetColumns();

            }

            //Leave for searching of databrowsers to leave they alone
            System.Threading.Thread.Sleep(100);

            Cursor = Cursors.Default;
            // buttonReset has DialogResult.OK, so a caller using ShowDialog receives OK after this
            // close.
            Close();
        }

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ResetUIForm));
            this.checkEditWindow = new CheckEdit();
            this.checkEditColumns = new CheckEdit();
            this.checkEditSplitters = new CheckEdit();
            this.buttonReset = new SimpleButton();
            this.checkEditDataBrowser = new CheckEdit();
            this.checkEditToolBar = new CheckEdit();
            this.checkEditDataBrowserDisplaySettings = new CheckEdit();
            ((ISupportInitialize)this.checkEditWindow.Properties).BeginInit();
            ((ISupportInitialize)this.checkEditColumns.Properties).BeginInit();
            ((ISupportInitialize)this.checkEditSplitters.Properties).BeginInit();
            ((ISupportInitialize)this.checkEditDataBrowser.Properties).BeginInit();
            ((ISupportInitialize)this.checkEditToolBar.Properties).BeginInit();
            ((ISupportInitialize)this.checkEditDataBrowserDisplaySettings.Properties).BeginInit();
            this.SuspendLayout();
            // 
            // checkEditWindow
            // 
            resources.ApplyResources(this.checkEditWindow, "checkEditWindow");
            this.checkEditWindow.Name = "checkEditWindow";
            this.checkEditWindow.Properties.Caption = resources.GetString("checkEditWindow.Properties.Caption");
            // 
            // checkEditColumns
            // 
            resources.ApplyResources(this.checkEditColumns, "checkEditColumns");
            this.checkEditColumns.Name = "checkEditColumns";
            this.checkEditColumns.Properties.Caption = resources.GetString("checkEditColumns.Properties.Caption");
            // 
            // checkEditSplitters
            // 
            resources.ApplyResources(this.checkEditSplitters, "checkEditSplitters");
            this.checkEditSplitters.Name = "checkEditSplitters";
            this.checkEditSplitters.Properties.Caption = resources.GetString("checkEditSplitters.Properties.Caption");
            // 
            // buttonReset
            // 
            resources.ApplyResources(this.buttonReset, "buttonReset");
            this.buttonReset.DialogResult = DialogResult.OK;
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.Click += this.buttonReset_Click;
            // 
            // checkEditDataBrowser
            // 
            resources.ApplyResources(this.checkEditDataBrowser, "checkEditDataBrowser");
            this.checkEditDataBrowser.Name = "checkEditDataBrowser";
            this.checkEditDataBrowser.Properties.Caption = resources.GetString("checkEditDataBrowser.Properties.Caption");
            // 
            // checkEditToolBar
            // 
            resources.ApplyResources(this.checkEditToolBar, "checkEditToolBar");
            this.checkEditToolBar.Name = "checkEditToolBar";
            this.checkEditToolBar.Properties.Caption = resources.GetString("checkEditToolBar.Properties.Caption");
            // 
            // checkEditDataBrowserDisplaySettings
            // 
            resources.ApplyResources(this.checkEditDataBrowserDisplaySettings, "checkEditDataBrowserDisplaySettings");
            this.checkEditDataBrowserDisplaySettings.Name = "checkEditDataBrowserDisplaySettings";
            this.checkEditDataBrowserDisplaySettings.Properties.Caption = resources.GetString("checkEditDataBrowserDisplaySettings.Properties.Caption");
            // 
            // ResetUIForm
            // 
            this.AcceptButton = this.buttonReset;
            this.AutoScaleMode = AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.checkEditDataBrowserDisplaySettings);
            this.Controls.Add(this.checkEditToolBar);
            this.Controls.Add(this.checkEditDataBrowser);
            this.Controls.Add(this.buttonReset);
            this.Controls.Add(this.checkEditSplitters);
            this.Controls.Add(this.checkEditColumns);
            this.Controls.Add(this.checkEditWindow);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ResetUIForm";
            this.ShowInTaskbar = false;
            ((ISupportInitialize)this.checkEditWindow.Properties).EndInit();
            ((ISupportInitialize)this.checkEditColumns.Properties).EndInit();
            ((ISupportInitialize)this.checkEditSplitters.Properties).EndInit();
            ((ISupportInitialize)this.checkEditDataBrowser.Properties).EndInit();
            ((ISupportInitialize)this.checkEditToolBar.Properties).EndInit();
            ((ISupportInitialize)this.checkEditDataBrowserDisplaySettings.Properties).EndInit();
            this.ResumeLayout(false);
        }
    }
}

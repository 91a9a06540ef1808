/*
 * Holds the settings for one numbered tab of a QC table: the tab name and whether the tab shows on
 * screen and on the printout. SetTabIndex fixes which tab it edits. UpdateData then copies that
 * tab's values from a QcDisplayData into the editors, and AcceptData writes the editor values back
 * under the same index. Until SetTabIndex is called, both methods use index 0.
 */
using System.ComponentModel;
using System.Windows.Forms;

using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Localization.Abstractions;
using Selratia.Controls;
using Selratia.Controls.UI;
using Selratia.QC.Model;
using Selratia.BusinessObject;
using Selratia.DataBrowser.SelectionForms.BatchCalculator;
using Selratia.EditSample;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Datasets;
using Selratia.Spectrometer.Legacy.Biz;
using Selratia.Ui.Message.Windows;

namespace Selratia.QC
{
    public class QCTableTabControl : DevExpress.XtraEditors.XtraUserControl
    {
        #region Private fields

        private int tabIndex;
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.TextEdit textEditTabName;
        private DevExpress.XtraEditors.LabelControl labelCaption;
        private DevExpress.XtraEditors.CheckEdit checkEditVisibleOnScreen;
        private DevExpress.XtraEditors.CheckEdit checkEditVisibleOnPrintout;

        #endregion Private fields

        #region Public methods

        public QCTableTabControl()
        {
            this.InitializeComponent();
        }

        public void SetTabIndex(int tabIndex)
        {
            // The caption shows the index plus one, so index 0 gives "<caption> 1". The number is
            // appended to the current text, so a second call adds a second number, as in
            // "<caption> 1 2".
            this.labelCaption.Text = this.labelCaption.Text + " " + (tabIndex + 1);
            this.tabIndex = tabIndex;
        }

        public void AcceptData(QcDisplayData data)
        {
            // Both visibility flags are written in one call, and the tab name is written in a
            // separate call.
            data.SetVisible(tabIndex, this.checkEditVisibleOnScreen.Checked, this.checkEditVisibleOnPrintout.Checked);
            data.SetTabName(tabIndex, this.textEditTabName.Text);
        }

        public void UpdateData(QcDisplayData data)
        {
            // Copies all three stored values into the editors for this tab, replacing whatever the
            // user had typed or ticked.
            this.textEditTabName.Text = data.GetTabName(tabIndex);
            this.checkEditVisibleOnScreen.Checked = data.IsVisibleOnScreen(tabIndex);
            this.checkEditVisibleOnPrintout.Checked = data.IsVisibleOnPrintout(tabIndex);
        }

        #endregion Public methods

        #region Protected methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Protected methods

        #region Private methods

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QCTableTabControl));
            this.textEditTabName = new DevExpress.XtraEditors.TextEdit();
            this.labelCaption = new DevExpress.XtraEditors.LabelControl();
            this.checkEditVisibleOnScreen = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditVisibleOnPrintout = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTabName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditVisibleOnScreen.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditVisibleOnPrintout.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // textEditTabName
            // 
            resources.ApplyResources(this.textEditTabName, "textEditTabName");
            this.textEditTabName.Name = "textEditTabName";
            // 
            // labelCaption
            // 
            resources.ApplyResources(this.labelCaption, "labelCaption");
            this.labelCaption.Name = "labelCaption";
            // 
            // checkEditVisibleOnScreen
            // 
            resources.ApplyResources(this.checkEditVisibleOnScreen, "checkEditVisibleOnScreen");
            this.checkEditVisibleOnScreen.Name = "checkEditVisibleOnScreen";
            this.checkEditVisibleOnScreen.Properties.Caption = resources.GetString("checkEditVisibleOnScreen.Properties.Caption");
            // 
            // checkEditVisibleOnPrintout
            // 
            resources.ApplyResources(this.checkEditVisibleOnPrintout, "checkEditVisibleOnPrintout");
            this.checkEditVisibleOnPrintout.Name = "checkEditVisibleOnPrintout";
            this.checkEditVisibleOnPrintout.Properties.Caption = resources.GetString("checkEditVisibleOnPrintout.Properties.Caption");
            // 
            // QCTableTabControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.checkEditVisibleOnPrintout);
            this.Controls.Add(this.checkEditVisibleOnScreen);
            this.Controls.Add(this.textEditTabName);
            this.Controls.Add(this.labelCaption);
            this.Name = "QCTableTabControl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.textEditTabName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditVisibleOnScreen.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditVisibleOnPrintout.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Private methods
    }
}

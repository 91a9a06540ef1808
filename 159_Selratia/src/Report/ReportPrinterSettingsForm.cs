/*
 * Dialog form that hosts ReportPrinterSettingsControl with an OK button and a Cancel button. OK
 * calls the control's AcceptData before closing, and Cancel just closes, so the fields written in
 * AcceptData stay unchanged.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Selratia.Images;
using Selratia.Controls.UI;
using Selratia.Biz.Interfaces.Windows;

namespace Selratia.Report
{
	public class ReportPrinterSettingsForm : RootForm2
	{
		#region form data
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ReportPrinterSettingsControl reportPrinterSettingsControl;
        private DevExpress.XtraEditors.SimpleButton closeButton;
        private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
		#endregion

		public ReportPrinterSettingsForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			ImageLoader images = ImageLoader.Instance;
			this.Icon = images.GetColibriMainWindowIcon();
			this.IconOptions.ShowIcon = false;
		}
		/// <summary>
		/// AcceptData must run before Close and Dispose, while the control's editors still hold the
		/// user's values.
		/// </summary>
		private void closeButton_Click(object sender, System.EventArgs e)
		{
			this.reportPrinterSettingsControl.AcceptData();
			this.Close();
			this.Dispose();
		}
		/// <summary>
		/// Skips AcceptData, but changes already written by the control's font and printer dialogs
		/// or its building-block edits are kept.
		/// </summary>
		private void simpleButtonCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
			this.Dispose();
		}
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null) 
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportPrinterSettingsForm));
            closeButton = new DevExpress.XtraEditors.SimpleButton();
            reportPrinterSettingsControl = new ReportPrinterSettingsControl();
            simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
            SuspendLayout();
            // 
            // closeButton
            // 
            resources.ApplyResources(closeButton, "closeButton");
            closeButton.DialogResult = DialogResult.OK;
            closeButton.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            closeButton.LookAndFeel.UseDefaultLookAndFeel = false;
            closeButton.Name = "closeButton";
            closeButton.Click += new System.EventHandler(closeButton_Click);
            // 
            // reportPrinterSettingsControl
            // 
            resources.ApplyResources(reportPrinterSettingsControl, "reportPrinterSettingsControl");
            reportPrinterSettingsControl.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            reportPrinterSettingsControl.LookAndFeel.UseDefaultLookAndFeel = false;
            reportPrinterSettingsControl.Name = "reportPrinterSettingsControl";
            // 
            // simpleButtonCancel
            // 
            resources.ApplyResources(simpleButtonCancel, "simpleButtonCancel");
            simpleButtonCancel.DialogResult = DialogResult.Cancel;
            simpleButtonCancel.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            simpleButtonCancel.LookAndFeel.UseDefaultLookAndFeel = false;
            simpleButtonCancel.Name = "simpleButtonCancel";
            simpleButtonCancel.Click += new System.EventHandler(simpleButtonCancel_Click);
            // 
            // ReportPrinterSettingsForm
            // 
            AcceptButton = closeButton;
            Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = simpleButtonCancel;
            Controls.Add(simpleButtonCancel);
            Controls.Add(closeButton);
            Controls.Add(reportPrinterSettingsControl);
            Name = "ReportPrinterSettingsForm";
            ResumeLayout(false);
        }
    }
}

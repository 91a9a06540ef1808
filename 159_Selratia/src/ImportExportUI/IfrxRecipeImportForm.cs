/*
 * Windows form for importing recipes: the user picks a source file and an import template,
 * optionally edits the target folder name, then starts an IfrxRecipeImport worker. The worker
 * reports through its ImportProgress event, and those messages are written to the protocol
 * control. A progress message flagged as terminated re-enables Import and disables Cancel, ready
 * for the next run. Dispose detaches the progress handler and asks the worker to cancel.
 */
using System;
using System.Windows.Forms;
using Selratia.Controls.UI;
using Selratia.DataBrowser.SelectionForms;
using Selratia.DataImport;
using Selratia.DataImport.IfrxConverter;
using Selratia.Domain.WinForms;
using Selratia.Images;
using Selratia.Localization.Abstractions;

namespace Selratia.ImportExportUI
{
	/// <summary>
	/// Zusammenfassung für IfrxRecipeImportForm.
	/// </summary>
	public class IfrxRecipeImportForm : RootForm2
	{
		private readonly IfrxRecipeImport                         importWorker;
		/// <summary>
		/// Kept in a field so Dispose can detach exactly the delegate that the constructor
		/// attached.
		/// </summary>
		private readonly ImportBase.ImportProgressEventHandler    onImportProgress;
		private readonly Literals                                 literals;

		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.GroupControl groupBoxProgress;
		private ProtocolControl protocolControl;
		private DevExpress.XtraEditors.LabelControl labelControlSourceFile;
		private DevExpress.XtraEditors.ButtonEdit buttonEditSourceFile;
		private DevExpress.XtraEditors.SimpleButton buttonCancelImport;
		private DevExpress.XtraEditors.SimpleButton buttonImport;
		private DevExpress.XtraEditors.LabelControl labelControlTargetRecipeFolder;
		private DevExpress.XtraEditors.TextEdit textEditTargetRecipeFolder;
		private DevExpress.XtraEditors.ButtonEdit buttonEditTemplate;
		private DevExpress.XtraEditors.LabelControl labelControlTemplate;

		/// <summary>
		/// Used as the initial text of the target folder box, and again at import time if that box
		/// has been cleared.
		/// </summary>
		private const string DefaultTargetFolderName = "IFRX_Import";

		public IfrxRecipeImportForm()
		{
			InitializeComponent();
			this.textEditTargetRecipeFolder.Text = DefaultTargetFolderName;

			ImageLoader imageLoader = ImageLoader.Instance;
			Icon = imageLoader.GetRecipeIcon();

			literals = Literals.Instance;
			importWorker = new IfrxRecipeImport();

			onImportProgress = new ImportBase.ImportProgressEventHandler(OnImportProgress);
			importWorker.ImportProgress += onImportProgress;

			// Both buttons start disabled. Each picker enables Import only when the other picker's
			// field is already filled, so the order of choosing does not matter.
			this.buttonImport.Enabled = false;
			this.buttonCancelImport.Enabled = false;
		}

		private void buttonEditSourceFile_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();

			openFileDialog.Filter = literals.GetLiteral("ALL_FILE_OR_IFRX_FILES");
			openFileDialog.FilterIndex = 1;
			openFileDialog.RestoreDirectory = true;

			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				this.buttonEditSourceFile.Text = openFileDialog.FileName;
				// An empty template field means no template has been picked yet, so Import stays
				// disabled until one is chosen.
				if (!this.buttonEditTemplate.Text.Equals(""))
				{
					this.buttonImport.Enabled = true;
				}
			}
		}

		private void buttonImport_Click(object sender, EventArgs e)
		{
			this.protocolControl.Clear();

			// With no source file, the message is written to the protocol and the method returns
			// with both buttons unchanged.
			if (this.buttonEditSourceFile.Text.Length == 0)
			{
				this.protocolControl.Append(literals.GetLiteral("SOURCE_FILE_NOT_SPECIFIED"));
				return;
			}

			buttonImport.Enabled = false;
			buttonCancelImport.Enabled = true;
			
			importWorker.SourceFile = this.buttonEditSourceFile.Text;
			// An empty box falls back to the default, so clearing it imports into "IFRX_Import".
			importWorker.TargetFolderName = this.textEditTargetRecipeFolder.Text.Equals("") ? DefaultTargetFolderName : this.textEditTargetRecipeFolder.Text;
			
			// Buttons are restored only when a progress event arrives with Terminated set.
			importWorker.Import();
		}

		private void buttonEditTemplate_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			OpenImportTemplateForm form = new OpenImportTemplateForm();

			if (form.ShowDialog() == DialogResult.OK)
			{
				importWorker.TemplateDS = form.templateDS;
				// The first result row's name is shown. This non-empty text is what the
				// source-file handler checks before enabling Import.
				this.buttonEditTemplate.Text = form.templateDS.Result[0].Name;
				if (!this.buttonEditSourceFile.Text.Equals(""))
				{
					this.buttonImport.Enabled = true;
				}
			}
		}

		private void buttonCancelImport_Click(object sender, System.EventArgs e)
		{
			importWorker.CancelAsync();
			// Import stays disabled after requesting cancellation until the terminated progress
			// message arrives.
			buttonImport.Enabled = false;
			buttonCancelImport.Enabled = false;
		}

		private void OnImportProgress(object sender, ImportProgressEventArgs eventArgs)
		{
			// When Append is false, the last protocol line is overwritten instead of a new line
			// being added.
			if (eventArgs.Append)
			{
				this.protocolControl.Append(eventArgs.Message);
			}
			else
			{
				this.protocolControl.ReplaceLast(eventArgs.Message);
			}

			// A terminated message restores the idle button state, whether it follows a cancel
			// request or an ordinary end.
			if (eventArgs.Terminated)
			{
				buttonImport.Enabled = true;
				buttonCancelImport.Enabled = false;
			}
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Detaching before cancelling means no progress message produced by the cancel
				// reaches controls that are being disposed.
				importWorker.ImportProgress -= onImportProgress;
				importWorker.CancelAsync();
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Vom Windows Form-Designer generierter Code

		/// <summary>
		/// Erforderliche Methode für die Designeruntersttzung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor ge.ndert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBoxProgress = new DevExpress.XtraEditors.GroupControl();
			this.protocolControl = new ProtocolControl();
			this.labelControlSourceFile = new DevExpress.XtraEditors.LabelControl();
			this.buttonEditSourceFile = new DevExpress.XtraEditors.ButtonEdit();
			this.buttonCancelImport = new DevExpress.XtraEditors.SimpleButton();
			this.buttonImport = new DevExpress.XtraEditors.SimpleButton();
			this.labelControlTargetRecipeFolder = new DevExpress.XtraEditors.LabelControl();
			this.textEditTargetRecipeFolder = new DevExpress.XtraEditors.TextEdit();
			this.buttonEditTemplate = new DevExpress.XtraEditors.ButtonEdit();
			this.labelControlTemplate = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxProgress)).BeginInit();
			this.groupBoxProgress.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.buttonEditSourceFile.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditTargetRecipeFolder.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonEditTemplate.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBoxProgress
			// 
			this.groupBoxProgress.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBoxProgress.Controls.Add(this.protocolControl);
			this.groupBoxProgress.Location = new System.Drawing.Point(-1, 120);
			this.groupBoxProgress.Name = "groupBoxProgress";
			this.groupBoxProgress.Size = new System.Drawing.Size(395, 228);
			this.groupBoxProgress.TabIndex = 21;
			this.groupBoxProgress.Text = "Import Progress";
			// 
			// protocolControl
			// 
			this.protocolControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.protocolControl.Location = new System.Drawing.Point(2, 22);
			this.protocolControl.Name = "protocolControl";
			this.protocolControl.Size = new System.Drawing.Size(391, 204);
			this.protocolControl.TabIndex = 0;
			// 
			// labelControlSourceFile
			// 
			this.labelControlSourceFile.Location = new System.Drawing.Point(13, 13);
			this.labelControlSourceFile.Name = "labelControlSourceFile";
			this.labelControlSourceFile.Size = new System.Drawing.Size(0, 13);
			this.labelControlSourceFile.TabIndex = 22;
			this.labelControlSourceFile.Text = "Source File:";
			// 
			// buttonEditSourceFile
			// 
			this.buttonEditSourceFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.buttonEditSourceFile.Location = new System.Drawing.Point(123, 10);
			this.buttonEditSourceFile.Name = "buttonEditSourceFile";
			this.buttonEditSourceFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.buttonEditSourceFile.Properties.ReadOnly = true;
			this.buttonEditSourceFile.Size = new System.Drawing.Size(258, 20);
			this.buttonEditSourceFile.TabIndex = 23;
			this.buttonEditSourceFile.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditSourceFile_ButtonClick);
			// 
			// buttonCancelImport
			// 
			this.buttonCancelImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancelImport.Enabled = false;
			this.buttonCancelImport.Location = new System.Drawing.Point(258, 91);
			this.buttonCancelImport.Name = "buttonCancelImport";
			this.buttonCancelImport.Size = new System.Drawing.Size(123, 23);
			this.buttonCancelImport.TabIndex = 25;
			this.buttonCancelImport.Text = "Cancel Import";
			this.buttonCancelImport.Click += new System.EventHandler(this.buttonCancelImport_Click);
			// 
			// buttonImport
			// 
			this.buttonImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonImport.Location = new System.Drawing.Point(129, 91);
			this.buttonImport.Name = "buttonImport";
			this.buttonImport.Size = new System.Drawing.Size(123, 23);
			this.buttonImport.TabIndex = 24;
			this.buttonImport.Text = "Import Recipes";
			this.buttonImport.Click += new System.EventHandler(this.buttonImport_Click);
			// 
			// labelControlTargetRecipeFolder
			// 
			this.labelControlTargetRecipeFolder.Location = new System.Drawing.Point(13, 68);
			this.labelControlTargetRecipeFolder.Name = "labelControlTargetRecipeFolder";
			this.labelControlTargetRecipeFolder.Size = new System.Drawing.Size(104, 13);
			this.labelControlTargetRecipeFolder.TabIndex = 26;
			this.labelControlTargetRecipeFolder.Text = "Target Recipe Folder:";
			// 
			// textEditTargetRecipeFolder
			// 
			this.textEditTargetRecipeFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textEditTargetRecipeFolder.Location = new System.Drawing.Point(123, 65);
			this.textEditTargetRecipeFolder.Name = "textEditTargetRecipeFolder";
			this.textEditTargetRecipeFolder.Size = new System.Drawing.Size(258, 20);
			this.textEditTargetRecipeFolder.TabIndex = 27;
			// 
			// buttonEditTemplate
			// 
			this.buttonEditTemplate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.buttonEditTemplate.Location = new System.Drawing.Point(123, 38);
			this.buttonEditTemplate.Name = "buttonEditTemplate";
			this.buttonEditTemplate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.buttonEditTemplate.Properties.ReadOnly = true;
			this.buttonEditTemplate.Size = new System.Drawing.Size(258, 20);
			this.buttonEditTemplate.TabIndex = 29;
			this.buttonEditTemplate.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditTemplate_ButtonClick);
			// 
			// labelControlTemplate
			// 
			this.labelControlTemplate.Location = new System.Drawing.Point(13, 41);
			this.labelControlTemplate.Name = "labelControlTemplate";
			this.labelControlTemplate.Size = new System.Drawing.Size(0, 13);
			this.labelControlTemplate.TabIndex = 28;
			this.labelControlTemplate.Text = "Template:";
			// 
			// IfrxRecipeImportForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.AutoScrollMinSize = new System.Drawing.Size(300, 200);
			this.ClientSize = new System.Drawing.Size(393, 348);
			this.Controls.Add(this.buttonEditTemplate);
			this.Controls.Add(this.labelControlTemplate);
			this.Controls.Add(this.textEditTargetRecipeFolder);
			this.Controls.Add(this.labelControlTargetRecipeFolder);
			this.Controls.Add(this.buttonCancelImport);
			this.Controls.Add(this.buttonImport);
			this.Controls.Add(this.buttonEditSourceFile);
			this.Controls.Add(this.labelControlSourceFile);
			this.Controls.Add(this.groupBoxProgress);
			this.Name = "IfrxRecipeImportForm";
			this.Text = "IfrxRecipeImportForm";
			((System.ComponentModel.ISupportInitialize)(this.groupBoxProgress)).EndInit();
			this.groupBoxProgress.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.buttonEditSourceFile.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditTargetRecipeFolder.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonEditTemplate.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}

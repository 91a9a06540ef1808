/*
 * Collects a CxF3 source file path and a target folder name from the user, hands both to a
 * CxF3Import worker and shows the worker's progress in a protocol list. Clicking import checks
 * both boxes, disables the import button and enables cancel, then calls Import. The worker reports
 * back through ImportProgress, and that handler writes each message and re-enables import once a
 * message is marked terminated. Cancel asks the worker to stop, and closing the form detaches the
 * progress handler.
 */
using Selratia.Controls.UI;
using Selratia.DataImport.CxF3Converter;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using DevExpress.XtraEditors;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selratia.DataImport.CxF3Converter
{
    public class CxF3ImportForm : RootForm2
    {
        /// <summary>
        /// Created once in the constructor and reused for every import run; its SourceFileName and
        /// RootFolderName are overwritten before each Import call.
        /// </summary>
        private readonly CxF3Import importWorker;
        readonly Literals literals;


        private IContainer components;
        private ButtonEdit buttonEditSelectSourceFile;
        private TextEdit textEditFolder;
        private LabelControl labelControl1;
        private LabelControl labelControl2;
        private SimpleButton buttonImportStandards;
        private ProtocolControl protocolControl;
        private SimpleButton buttonCancelImport;
        private PanelControl panelControl1;
        private GroupControl colibriGroupControl1;

        public CxF3ImportForm()
        {
            InitializeComponent();
            ImageLoader imageLoader = ImageLoader.Instance;
            Icon = imageLoader.GetColorantSetIcon();
            literals = Literals.Instance;
            // work instance
            importWorker = new CxF3Import();
            // Subscribed here and removed in the FormClosed handler, so the worker's events reach
            // this form only while it is open.
            importWorker.ImportProgress += OnImportProgress;
        }


        /// <summary>
        /// Starts importing the standards from the selected CxF3 file into the target folder.
        /// </summary>
        void buttonImportStandards_Click(object sender, EventArgs e)
        {
            // Each run starts with an empty protocol, so messages from a previous run are not
            // kept.
            protocolControl.Clear();
            // The source is checked before the target, so with both boxes empty only the missing
            // source message appears and no import starts.
            if (buttonEditSelectSourceFile.Text.Length == 0)
            {
                protocolControl.Append(literals.GetLiteral("SOURCE_FILE_NOT_SPECIFIED"));
                return;
            }
            if (textEditFolder.Text.Length == 0)
            {
                protocolControl.Append(literals.GetLiteral("TARGET_ROOT_FOLDER_NOT_SPECIFIED"));
                return;
            }

            // The source file name is taken from the edit box, so a typed path is used as well as
            // one picked in the dialog.
            importWorker.SourceFileName = buttonEditSelectSourceFile.Text;
            importWorker.RootFolderName = textEditFolder.Text;
            // The import button stays disabled until a progress event with Terminated set arrives.
            buttonImportStandards.Enabled = false;
            buttonCancelImport.Enabled = true;
            importWorker.Import();

        }

        /// <summary>
        ///  Opens a OpenFileDialog, to select the CxF source file 
        /// </summary>
        void buttonEditSelectSourceFile_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Filter = "CxF file (*.CxF)|*.CxF";
            openFileDialog1.FilterIndex = 1;
            openFileDialog1.RestoreDirectory = true;

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                importWorker.SourceFileName = openFileDialog1.FileName;
                // The chosen path is also put in the edit box, because the import click reads the
                // box text rather than keeping this assignment.
                buttonEditSelectSourceFile.Text = openFileDialog1.FileName;
            }
        }

        /// <summary>
        /// Receives ImportProgress events from the worker.
        /// </summary>
        void OnImportProgress(object sender, ImportProgressEventArgs eventArgs)
        {
            // Append adds a new protocol line; otherwise the last line is replaced, so the worker
            // can update one line in place.
            if (eventArgs.Append)
            {
                protocolControl.Append(eventArgs.Message);
            }
            else
            {
                protocolControl.ReplaceLast(eventArgs.Message);
            }

            // Only the import button is re-enabled here; the cancel button keeps whatever state it
            // had.
            if (eventArgs.Terminated)
            {
                buttonImportStandards.Enabled = true;
            }
        }

        /// <summary>
        /// Cancels the import process.
        /// </summary>
        void buttonCancelImport_Click(object sender, EventArgs e)
        {
            // CancelAsync only requests the stop; the import button comes back when the worker
            // later reports Terminated.
            importWorker.CancelAsync();
            buttonCancelImport.Enabled = false;
        }

        void CxF3ImportForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            importWorker.ImportProgress -= OnImportProgress;
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonEditSelectSourceFile = new DevExpress.XtraEditors.ButtonEdit();
            this.textEditFolder = new DevExpress.XtraEditors.TextEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.buttonImportStandards = new DevExpress.XtraEditors.SimpleButton();
            this.buttonCancelImport = new DevExpress.XtraEditors.SimpleButton();
            this.protocolControl = new ProtocolControl();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.colibriGroupControl1 = new DevExpress.XtraEditors.GroupControl();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditSelectSourceFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditFolder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControl1)).BeginInit();
            this.colibriGroupControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonEditSelectSourceFile
            // 
            this.buttonEditSelectSourceFile.Location = new System.Drawing.Point(140, 31);
            this.buttonEditSelectSourceFile.Name = "buttonEditSelectSourceFile";
            this.buttonEditSelectSourceFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditSelectSourceFile.Size = new System.Drawing.Size(318, 20);
            this.buttonEditSelectSourceFile.TabIndex = 0;
            this.buttonEditSelectSourceFile.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditSelectSourceFile_ButtonClick);
            // 
            // textEditFolder
            // 
            this.textEditFolder.EditValue = "CxF3Import";
            this.textEditFolder.Location = new System.Drawing.Point(140, 75);
            this.textEditFolder.Name = "textEditFolder";
            this.textEditFolder.Size = new System.Drawing.Size(318, 20);
            this.textEditFolder.TabIndex = 1;
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(33, 34);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(87, 13);
            this.labelControl1.TabIndex = 2;
            this.labelControl1.Text = "CxF3 Source File :";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(33, 78);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(72, 13);
            this.labelControl2.TabIndex = 3;
            this.labelControl2.Text = "Target Folder :";
            // 
            // buttonImportStandards
            // 
            this.buttonImportStandards.Location = new System.Drawing.Point(33, 113);
            this.buttonImportStandards.Name = "buttonImportStandards";
            this.buttonImportStandards.Size = new System.Drawing.Size(185, 23);
            this.buttonImportStandards.TabIndex = 4;
            this.buttonImportStandards.Text = "Import Standards";
            this.buttonImportStandards.Click += new System.EventHandler(this.buttonImportStandards_Click);
            // 
            // buttonCancelImport
            // 
            this.buttonCancelImport.Location = new System.Drawing.Point(237, 113);
            this.buttonCancelImport.Name = "buttonCancelImport";
            this.buttonCancelImport.Size = new System.Drawing.Size(221, 23);
            this.buttonCancelImport.TabIndex = 6;
            this.buttonCancelImport.Text = "Cancel Import";
            this.buttonCancelImport.Click += new System.EventHandler(this.buttonCancelImport_Click);
            // 
            // protocolControl
            // 
            this.protocolControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.protocolControl.Location = new System.Drawing.Point(5, 17);
            this.protocolControl.Name = "protocolControl";
            this.protocolControl.Size = new System.Drawing.Size(475, 209);
            this.protocolControl.TabIndex = 5;
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.buttonCancelImport);
            this.panelControl1.Controls.Add(this.buttonImportStandards);
            this.panelControl1.Controls.Add(this.labelControl2);
            this.panelControl1.Controls.Add(this.labelControl1);
            this.panelControl1.Controls.Add(this.textEditFolder);
            this.panelControl1.Controls.Add(this.buttonEditSelectSourceFile);
            this.panelControl1.Location = new System.Drawing.Point(0, 0);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(485, 156);
            this.panelControl1.TabIndex = 7;
            // 
            // colibriGroupControl1
            // 
            this.colibriGroupControl1.Controls.Add(this.protocolControl);
            this.colibriGroupControl1.Location = new System.Drawing.Point(0, 163);
            this.colibriGroupControl1.Name = "colibriGroupControl1";
            this.colibriGroupControl1.Size = new System.Drawing.Size(485, 231);
            this.colibriGroupControl1.TabIndex = 8;
            this.colibriGroupControl1.Text = "Import Progress";
            // 
            // CxF3ImportForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(482, 391);
            this.Controls.Add(this.colibriGroupControl1);
            this.Controls.Add(this.panelControl1);
            this.Name = "CxF3ImportForm";
            this.Text = "CxF3 Import";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CxF3ImportForm_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditSelectSourceFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditFolder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControl1)).EndInit();
            this.colibriGroupControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}

namespace Selratia.DataBrowser.Explorer.DataView
{
  partial class FolderExplorerForm
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FolderExplorerForm));
      this.splitContainerControlExplorer = new DevExpress.XtraEditors.SplitContainerControl();
      this.explorerTreeControl = new ExplorerTreeControl();
      this.detailsPanel = new DevExpress.XtraEditors.PanelControl();
      this.panelControlNameEdit = new DevExpress.XtraEditors.PanelControl();
      DevExpress.XtraEditors.LabelControl labelName = new DevExpress.XtraEditors.LabelControl();
      this.textEditName = new DevExpress.XtraEditors.TextEdit();
      this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
      this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
      this.okButton = new DevExpress.XtraEditors.SimpleButton();
      this.pathTextBox = new DevExpress.XtraEditors.TextEdit();
      this.panelControlIDEdit = new DevExpress.XtraEditors.PanelControl();
      DevExpress.XtraEditors.LabelControl label2 = new DevExpress.XtraEditors.LabelControl();
      this.textEditID = new DevExpress.XtraEditors.TextEdit();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlExplorer)).BeginInit();
      this.splitContainerControlExplorer.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.panelControlNameEdit)).BeginInit();
      this.panelControlNameEdit.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.textEditName.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
      this.panelControl1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pathTextBox.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.panelControlIDEdit)).BeginInit();
      this.panelControlIDEdit.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.textEditID.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // splitContainerControlExplorer
      // 
      resources.ApplyResources(this.splitContainerControlExplorer, "splitContainerControlExplorer");
      this.splitContainerControlExplorer.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel1;
      this.splitContainerControlExplorer.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
      this.splitContainerControlExplorer.LookAndFeel.UseDefaultLookAndFeel = true;
      this.splitContainerControlExplorer.Name = "splitContainerControlExplorer";
      // 
      // splitContainerControlExplorer.Panel1
      // 
      this.splitContainerControlExplorer.Panel1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.splitContainerControlExplorer.Panel1.Controls.Add(this.explorerTreeControl);
      this.splitContainerControlExplorer.Panel1.MinSize = 150;
      resources.ApplyResources(this.splitContainerControlExplorer.Panel1, "splitContainerControlExplorer.Panel1");
      // 
      // splitContainerControlExplorer.Panel2
      // 
      this.splitContainerControlExplorer.Panel2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.splitContainerControlExplorer.Panel2.Controls.Add(this.detailsPanel);
      this.splitContainerControlExplorer.Panel2.Controls.Add(this.panelControlNameEdit);
      this.splitContainerControlExplorer.Panel2.Controls.Add(this.panelControlIDEdit);
      this.splitContainerControlExplorer.Panel2.MinSize = 150;
      resources.ApplyResources(this.splitContainerControlExplorer.Panel2, "splitContainerControlExplorer.Panel2");
      this.splitContainerControlExplorer.SplitterPosition = 161;
      // 
      // explorerTreeControl
      // 
      resources.ApplyResources(this.explorerTreeControl, "explorerTreeControl");
      this.explorerTreeControl.Name = "explorerTreeControl";
      // 
      // detailsPanel
      // 
      resources.ApplyResources(this.detailsPanel, "detailsPanel");
      this.detailsPanel.Name = "detailsPanel";
      // 
      // panelControlNameEdit
      // 
      this.panelControlNameEdit.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.panelControlNameEdit.Controls.Add(labelName);
      this.panelControlNameEdit.Controls.Add(this.textEditName);
      resources.ApplyResources(this.panelControlNameEdit, "panelControlNameEdit");
      this.panelControlNameEdit.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
      this.panelControlNameEdit.LookAndFeel.UseDefaultLookAndFeel = true;
      this.panelControlNameEdit.Name = "panelControlNameEdit";
      // 
      // labelName
      // 
      resources.ApplyResources(labelName, "labelName");
      labelName.Name = "labelName";
      // 
      // textEditName
      // 
      resources.ApplyResources(this.textEditName, "textEditName");
      this.textEditName.Name = "textEditName";
      // 
      // panelControl1
      // 
      resources.ApplyResources(this.panelControl1, "panelControl1");
      this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.panelControl1.Controls.Add(this.splitContainerControlExplorer);
      this.panelControl1.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
      this.panelControl1.LookAndFeel.UseDefaultLookAndFeel = true;
      this.panelControl1.Name = "panelControl1";
      // 
      // cancelButton
      // 
      resources.ApplyResources(this.cancelButton, "cancelButton");
      this.cancelButton.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
      this.cancelButton.LookAndFeel.UseDefaultLookAndFeel = true;
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
      // 
      // okButton
      // 
      resources.ApplyResources(this.okButton, "okButton");
      this.okButton.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
      this.okButton.LookAndFeel.UseDefaultLookAndFeel = true;
      this.okButton.Name = "okButton";
      this.okButton.Click += new System.EventHandler(this.okButton_Click);
      // 
      // pathTextBox
      // 
      resources.ApplyResources(this.pathTextBox, "pathTextBox");
      this.pathTextBox.Name = "pathTextBox";
      this.pathTextBox.Properties.ReadOnly = true;
      // 
      // panelControlIDEdit
      // 
      this.panelControlIDEdit.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.panelControlIDEdit.Controls.Add(label2);
      this.panelControlIDEdit.Controls.Add(this.textEditID);
      resources.ApplyResources(this.panelControlIDEdit, "panelControlIDEdit");
      this.panelControlIDEdit.LookAndFeel.UseDefaultLookAndFeel = false;
      this.panelControlIDEdit.Name = "panelControlIDEdit";
      // 
      // label2
      // 
      resources.ApplyResources(label2, "label2");
      label2.Name = "label2";
      // 
      // textEditID
      // 
      resources.ApplyResources(this.textEditID, "textEditID");
      this.textEditID.Name = "textEditID";
      // 
      // FolderExplorerForm
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.panelControl1);
      this.Controls.Add(this.pathTextBox);
      this.Controls.Add(this.okButton);
      this.Controls.Add(this.cancelButton);
      this.Name = "FolderExplorerForm";
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlExplorer)).EndInit();
      this.splitContainerControlExplorer.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.panelControlNameEdit)).EndInit();
      this.panelControlNameEdit.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.textEditName.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
      this.panelControl1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.pathTextBox.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.panelControlIDEdit)).EndInit();
      this.panelControlIDEdit.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.textEditID.Properties)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private ExplorerTreeControl explorerTreeControl;
    private DevExpress.XtraEditors.SimpleButton cancelButton;
    private DevExpress.XtraEditors.SimpleButton okButton;
    private DevExpress.XtraEditors.PanelControl detailsPanel;
    private DevExpress.XtraEditors.TextEdit pathTextBox;
    private DevExpress.XtraEditors.SplitContainerControl splitContainerControlExplorer;
    private DevExpress.XtraEditors.PanelControl panelControl1;
    private DevExpress.XtraEditors.PanelControl panelControlNameEdit;
    private DevExpress.XtraEditors.TextEdit textEditName;
    private DevExpress.XtraEditors.PanelControl panelControlIDEdit;
    private DevExpress.XtraEditors.TextEdit textEditID;
  }
}

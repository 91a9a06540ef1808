/*
 * Lets the user pick one stored result from a caller-supplied data browser hosted in the dialog,
 * and returns its GUID and name through properties. On Load the browser shows only the Result
 * folder and is reloaded. OK runs ChooseResult, which reads the first row of the browser's
 * selected item. If that fails, a warning is shown and the dialog result becomes Cancel. Discard
 * clears both outputs and still closes with OK, so callers must check ResultGuid for Guid.Empty.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Controls.UI;
using Selratia.Domain.Constants;
using Selratia.Ui.Message.Windows;

namespace Selratia.Dispenser.UI
{
  public class ConfigurationGetCanSample : RootForm2
  {
    private System.ComponentModel.IContainer components;
    private Guid resultGuid;
    private string resultName;
    private Guid colorantSetGuid;
    private DevExpress.XtraEditors.SimpleButton buttonCancel;
    private readonly IDataBrowser dataBrowser;
    private DevExpress.XtraEditors.SimpleButton buttonOk;
    private DevExpress.XtraEditors.SimpleButton buttonDiscard;
    private DevExpress.XtraEditors.PanelControl panelBrowser;

    #region constructor

    public ConfigurationGetCanSample(IDataBrowser dataBrowser)
    {
      this.dataBrowser = dataBrowser;
      InitializeComponent();

      // The browser must be a UserControl to be hosted here, and it is docked to fill the panel.
      var gui = dataBrowser as System.Windows.Forms.UserControl;
      gui.Dock = DockStyle.Fill;
      this.panelBrowser.Controls.Add(gui);

      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(ConfigurationGetCanSample_Closed);
    }

    private void ConfigurationGetCanSample_Closed(object sender, EventArgs e)
    {
      this.FormClosing -= new System.Windows.Forms.FormClosingEventHandler(ConfigurationGetCanSample_Closed);
      // The caller owns the browser, so it is removed from the panel here and is not disposed
      // along with the form.
      this.panelBrowser.Controls.Remove(dataBrowser as System.Windows.Forms.UserControl);
    }

    #endregion

    #region properties


    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string ResultName
    {
      [DebuggerStepThrough()]
      get
      {
        return this.resultName;
      }
      [DebuggerStepThrough()]
      set
      {
        this.resultName = value;
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Guid ResultGuid
    {
      [DebuggerStepThrough()]
      get
      {
        return this.resultGuid;
      }
      [DebuggerStepThrough()]
      set
      {
        this.resultGuid = value;
      }
    }

    /// <summary>
    /// Set this before showing the dialog to restrict which results are accepted; Guid.Empty
    /// accepts any result.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Guid ColorantSetGuid
    {
      [DebuggerStepThrough()]
      get { return this.colorantSetGuid; }
      [DebuggerStepThrough()]
      set { this.colorantSetGuid = value; }
    }

    #endregion

    #region methods

    private void ConfigurationGetCanSample_Load(object sender, System.EventArgs e)
    {
      // Set browser visible folders
      this.dataBrowser.BrowseOnly(new FolderType[] { FolderType.Result });

      // Refresh - load from db
      this.dataBrowser.RefreshAll();
    }

    private void buttonOk_Click(object sender, EventArgs e)
    {
      // OK is set first so that a valid choice closes with OK; the failure branch overrides it
      // with Cancel.
      DialogResult = DialogResult.OK;
      // Check result
      if (!ChooseResult())
      {
        // show warning
        MessageBoxHelper.Instance.Warning("NO_RECIPE_OR_CS_MISMATCH");
        DialogResult = DialogResult.Cancel;
      }
    }

    private void buttonDiscard_Click(object sender, EventArgs e)
    {
      this.ResultGuid = Guid.Empty;
      this.ResultName = string.Empty;
    }

    private bool ChooseResult()
    {
      // Both outputs are cleared first, so any failed check leaves ResultGuid at Guid.Empty and
      // makes the return value false.
      this.ResultGuid = Guid.Empty;
      this.ResultName = string.Empty;

      ResultDS ds = this.dataBrowser.SelectedItem as ResultDS;
      if (ds != null && ds.Result.Count > 0)
      {
        ResultDS.ResultRow resultRow = ds.Result[0];
        // Example: with ColorantSetGuid G and a row whose colorant set is H, the result stays
        // empty; with ColorantSetGuid empty, the same row is accepted.
        if (colorantSetGuid == Guid.Empty ||
            colorantSetGuid == resultRow.ColorantSet)
        {
          this.ResultGuid = resultRow.Result_OID;
          this.ResultName = resultRow.Name;
        }
      }
      return (this.ResultGuid != Guid.Empty);
    }
    #endregion

    #region DisposeAndInitialize

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationGetCanSample));
      buttonCancel = new DevExpress.XtraEditors.SimpleButton();
      buttonOk = new DevExpress.XtraEditors.SimpleButton();
      buttonDiscard = new DevExpress.XtraEditors.SimpleButton();
      panelBrowser = new DevExpress.XtraEditors.PanelControl();
      ((System.ComponentModel.ISupportInitialize)(this.panelBrowser)).BeginInit();
      SuspendLayout();

      // buttonCancel
      resources.ApplyResources(buttonCancel, "buttonCancel");
      buttonCancel.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      buttonCancel.Appearance.Options.UseFont = true;
      buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      buttonCancel.Name = "buttonCancel";

      // buttonOk
      resources.ApplyResources(buttonOk, "buttonOk");
      buttonOk.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      buttonOk.Appearance.Options.UseFont = true;
      buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      buttonOk.Name = "buttonOk";
      buttonOk.Click += new EventHandler(buttonOk_Click);

      // buttonDiscard
      resources.ApplyResources(buttonDiscard, "buttonDiscard");
      buttonDiscard.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      buttonDiscard.Appearance.Options.UseFont = true;
      buttonDiscard.DialogResult = System.Windows.Forms.DialogResult.OK;
      buttonDiscard.Name = "buttonDiscard";
      buttonDiscard.Click += new EventHandler(buttonDiscard_Click);

      // panelBrowser
      resources.ApplyResources(panelBrowser, "panelBrowser");
      panelBrowser.Name = "panelBrowser";

      // ConfigurationGetCanSample
      AcceptButton = buttonOk;
      Appearance.Options.UseBackColor = true;
      AutoScaleMode = AutoScaleMode.Font;
      CancelButton = buttonCancel;
      resources.ApplyResources(this, "$this");
      Controls.Add(panelBrowser);
      Controls.Add(buttonDiscard);
      Controls.Add(buttonCancel);
      Controls.Add(buttonOk);
      Name = "ConfigurationGetCanSample";
      ShowInTaskbar = false;
      SizeGripStyle = SizeGripStyle.Show;
      Load += new EventHandler(ConfigurationGetCanSample_Load);
      ((System.ComponentModel.ISupportInitialize)(this.panelBrowser)).EndInit();
      ResumeLayout(false);

    }
    #endregion
  }
}

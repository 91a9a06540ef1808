/*
 * A fixed-size dialog asks the user to pick one of three copy/export formats from a radio group
 * and remembers the pick for the next time it opens. The constructor enables items 1 and 2 only
 * when the current principal holds the matching permission. It then restores the static last
 * choice if that item is still enabled. C_E_Format reads and writes the selection as the enum,
 * EnableQualityControl can drop item 2, and OK stores the choice and closes the form.
 */
using System;
using System.ComponentModel;
using Selratia.Controls.UI;
using Selratia.Domain.Constants;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Permissions;

namespace Selratia.DataBrowser
{
  public class CopyExportFormat : RootForm2
  {
    private SimpleButton btnOK;
    private RadioGroup radioFormat;
    private readonly System.ComponentModel.Container components;
    /// <summary>
    /// Shared by every instance of the dialog, so a choice made once carries over to later dialogs;
    /// -1 means nothing has been picked yet.
    /// </summary>
    static int lastExportFormat = -1;
    bool _enableQualityControl = true;

    public CopyExportFormat()
    {
      InitializeComponent();

      // Item 0 is never disabled here. Items 1 and 2 are disabled when no ObjectFactory exists,
      // because the && short-circuits before Create is called.
      radioFormat.Properties.Items[1].Enabled = ServiceLocator.ObjectFactory != null &&
        ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.CxfExportAllowed);
      radioFormat.Properties.Items[2].Enabled = ServiceLocator.ObjectFactory != null &&
        ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.Cxf3ExportAllowed);
      // The restore is skipped when the remembered item is disabled now: e.g. lastExportFormat 2
      // with the Cxf3 permission revoked keeps the designer's default selection.
      if (lastExportFormat != -1 &&
        lastExportFormat < radioFormat.Properties.Items.Count &&
        radioFormat.Properties.Items[lastExportFormat].Enabled)
        radioFormat.EditValue = lastExportFormat;
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public COPY_EXPORT_FORMAT C_E_Format
    {
      get
      {
        // Unboxes EditValue, so this throws when nothing is selected or the value is not an int.
        return (COPY_EXPORT_FORMAT)radioFormat.EditValue;
      }
      set
      {
        // Stored as int so that the getter's unboxing cast succeeds.
        radioFormat.EditValue = (int)value;
      }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool EnableQualityControl
    {
      get
      {
        return _enableQualityControl;
      }
      set
      {
        // Removes item 2 when quality control is disabled and the item is still present.
        if (!value && radioFormat.Properties.Items.Count > 2)
          radioFormat.Properties.Items.RemoveAt(2);
        _enableQualityControl = value;
      }
    }

    private void btnOK_Click(object sender, System.EventArgs e)
    {
      // Remembered only when OK is pressed. Without a choice the dialog stays open, since
      // C_E_Format needs one.
      if (!(radioFormat.EditValue is int))
        return;
      // Written before Close so that the next dialog instance can restore it.
      lastExportFormat = (int)radioFormat.EditValue;
      Close();
    }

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

    #region Windows Form Designer generated code
    /// <summary>
    /// This method is required for Windows Forms designer support.
    /// Do not change the method contents inside the source code editor. The Forms designer might
    /// not be able to load this method if it was changed manually.
    /// </summary>
    private void InitializeComponent()
    {
      var resources = new ComponentResourceManager(typeof(CopyExportFormat));
      this.radioFormat = new RadioGroup();
      this.btnOK = new DevExpress.XtraEditors.SimpleButton();
      ((System.ComponentModel.ISupportInitialize)(this.radioFormat.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // radioFormat
      // 
      resources.ApplyResources(this.radioFormat, "radioFormat");
      this.radioFormat.Name = "radioFormat";
      this.radioFormat.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
      this.radioFormat.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
      new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioFormat.Properties.Items"), resources.GetString("radioFormat.Properties.Items1")),
      new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioFormat.Properties.Items2"), resources.GetString("radioFormat.Properties.Items3")),
      new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioFormat.Properties.Items4"), resources.GetString("radioFormat.Properties.Items5"))});
      // 
      // btnOK
      // 
      resources.ApplyResources(this.btnOK, "btnOK");
      this.btnOK.Name = "btnOK";
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // CopyExportFormat
      // 
      this.AcceptButton = this.btnOK;
      resources.ApplyResources(this, "$this");
      this.ControlBox = false;
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.radioFormat);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "CopyExportFormat";
      this.ShowInTaskbar = false;
      this.TopMost = true;
      ((System.ComponentModel.ISupportInitialize)(this.radioFormat.Properties)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion
  }

}

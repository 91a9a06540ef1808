/*
 * Shows a dialog for entering job search criteria and turns them into a JobSearchDS query dataset.
 * Most entries are kept in static fields, so the next instance of the form shows the last search
 * again. Load copies those fields into the editors, and CollectData copies the editors back into
 * them. GetJobSearchDS first calls CollectData and then builds one Properties row plus one
 * CustomProperties row for each enabled custom property. The custom property set is fetched once,
 * on the first Load, and then shared through a static field, which GetJobSearchDS depends on.
 */
using System;

using DevExpress.XtraEditors;


using Selratia.Controls.UI;

using Selratia.Images;

using Selratia.DataLayer;

using Selratia.BusinessObject;
using Selratia.Biz.Datasets;

using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;

namespace Selratia.Search.JobSearch
{
  public class JobSearchForm : RootForm2
  {
    private static String savedName = "";
    private static String savedID = "";
    private static String savedStandardName = "";
    private static String savedStandardID = "";
    private static bool savedModiDateState = false;
    /// <summary>
    /// Static initializers run once per process, so the default range is the 14 days before the
    /// type was first used, not before each opening of the form.
    /// </summary>
    private static DateTime savedFromDate
      = DateTime.Now.Subtract(new TimeSpan(14, 0, 0, 0));
    private static DateTime savedToDate = DateTime.Now;
    private static String savedPartner = "";
    private static PropertiesBO? savedCustomProperties = null;
    private ILifeCycleStatus savedStatus;


    private System.ComponentModel.IContainer components = null;
    private SimpleButton buttonSearch;
    private SimpleButton buttonCancel;
    private DevExpress.XtraEditors.DateEdit toPicker;
    private DevExpress.XtraEditors.DateEdit fromPicker;
    private DevExpress.XtraEditors.CheckEdit checkEditModificationDate;
    private DevExpress.XtraEditors.TextEdit textEditName;
    private DevExpress.XtraEditors.LabelControl label1;
    private DevExpress.XtraEditors.TextEdit textEditStandardID;
    private DevExpress.XtraEditors.LabelControl label2;
    private DevExpress.XtraEditors.TextEdit textEditStandardName;
    private DevExpress.XtraEditors.LabelControl label3;
    private DevExpress.XtraEditors.TextEdit textEditID;
    private DevExpress.XtraEditors.LabelControl label4;
    private DevExpress.XtraEditors.LabelControl label5;
    private DevExpress.XtraEditors.LabelControl label6;
    private CustomPropertiesControl customPropertiesControl;
    private DevExpress.XtraEditors.TextEdit textEditPartner;
    private DevExpress.XtraEditors.LabelControl labelControlPartner;
    private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditStatus;
    private DevExpress.XtraEditors.LabelControl labelControlStatus;


    public JobSearchForm()
    {
      InitializeComponent();
      ImageLoader imageLoader = ImageLoader.Instance;
      Icon = imageLoader.GetQualityControlIcon();
    }


    private void JobSearchForm_Load(object? sender, EventArgs e)
    {
      // Skips the data-layer lookups when the form is opened in the designer.
      if (!DesignMode)
      {
        comboBoxEditStatus.Properties.Items
          .AddRange(LifeCycleStatus.ALL_STATES);

        // reload last used entries
        textEditName.Text = savedName;
        textEditID.Text = savedID;
        textEditStandardName.Text = savedStandardName;
        textEditStandardID.Text = savedStandardID;

        checkEditModificationDate.Checked = savedModiDateState;
        fromPicker.DateTime = savedFromDate;
        toPicker.DateTime = savedToDate;

        textEditPartner.Text = savedPartner;

        comboBoxEditStatus.SelectedItem = savedStatus;



        // add properties
        if (savedCustomProperties == null)
        {
          PropertiesDS propertyDS = new PropertiesDS();
          // Requests the property types of the job kind, using one criteria row; the using block
          // disposes the data object once the types are loaded.
          propertyDS.RetrieveCriteria.AddRetrieveCriteriaRow(1,
              CustomPropertiesType.JOB.Name, Guid.Empty);
          using (CustomPropertiesDO propDO = new CustomPropertiesDO())
          {
            propDO.GetPropertyType(propertyDS);
          }
          PropertiesBO propertiesBO = new PropertiesBO(propertyDS);
          // Every property starts disabled, so a fresh set adds no custom criterion until the user
          // turns one on.
          propertiesBO.InitWithDefaultValues(Guid.Empty);
          // disable all properties
          foreach (Property property in propertiesBO.PropertySet)
          {
            property.Enabled = false;
          }
          // Cached statically, so later forms reuse this object with the user's earlier choices
          // still in it.
          savedCustomProperties = propertiesBO;
        }
        customPropertiesControl.PropertiesBO = savedCustomProperties;
        customPropertiesControl.CustomPropertiesType
          = CustomPropertiesType.JOB;
        customPropertiesControl.PropagateData();
      }
    }


    private void CollectData()
    {
      savedName = textEditName.Text;
      savedID = textEditID.Text;
      savedStandardName = textEditStandardName.Text;
      savedStandardID = textEditStandardID.Text;

      savedModiDateState = checkEditModificationDate.Checked;
      savedFromDate = fromPicker.DateTime;
      // Drops the time of day, so the range starts at 00:00:00.000 of the chosen day.
      savedFromDate = new DateTime(savedFromDate.Year,
                                                 savedFromDate.Month,
                                                 savedFromDate.Day,
                                                 0, 0, 0, 0);
      savedToDate = toPicker.DateTime;
      // Moves the end to the last millisecond of its day, so a search from day D at 14:30 to day E
      // at 09:00 covers all of D through all of E.
      savedToDate = new DateTime(savedToDate.Year,
                                           savedToDate.Month,
                                           savedToDate.Day,
                                           23, 59, 59, 999);
      savedPartner = textEditPartner.Text;

      // A missing or unexpected selection becomes UNDEFINED, which is turned into a null status
      // below.
      savedStatus = comboBoxEditStatus.SelectedItem
        as ILifeCycleStatus ?? LifeCycleStatus.UNDEFINED;

      customPropertiesControl.CollectData();
    }


    public JobSearchDS GetJobSearchDS()
    {
      CollectData();

      JobSearchDS jobSearchDS = new JobSearchDS(); ;

      // The from/to values fill both the modified and the created range columns, but the created
      // pair is always nulled below, so only the modified range can reach the query.
      JobSearchDS.PropertiesRow propertiesRow
        = jobSearchDS.Properties.AddPropertiesRow(1, savedID, savedName,
                                                  savedStatus.Code, "",
                                                  savedFromDate, savedToDate,
                                                  savedFromDate, savedToDate,
                                                  0, "", "", savedPartner, "",
                                                  savedStandardName,
                                                  savedStandardID, 0,
                                                  Guid.Empty, "");
      // Empty inputs are stored as null columns instead of empty strings.
      if (savedID.Length == 0)
      {
        propertiesRow.SetIDNull();
      }
      if (savedName.Length == 0)
      {
        propertiesRow.SetNameNull();
      }
      if (savedStandardName.Length == 0)
      {
        propertiesRow.SetStandardNameNull();
      }
      if (savedStandardID.Length == 0)
      {
        propertiesRow.SetStandardIDNull();
      }
      if (string.IsNullOrEmpty(savedPartner))
      {
        propertiesRow.SetPartnerNameNull();
      }
      if (savedStatus == LifeCycleStatus.UNDEFINED)
      {
        propertiesRow.SetStatusNull();
      }
      // These columns have no editor on this form, so they are always null.
      propertiesRow.SetCreatedAfterNull();
      propertiesRow.SetCreatedBeforeNull();
      propertiesRow.SetStartFolderOIDNull();
      propertiesRow.SetRecordStatusNull();
      propertiesRow.SetBrandIDNull();
      propertiesRow.SetBrandNameNull();
      propertiesRow.SetPartnerIDNull();
      propertiesRow.SetPassedNull();
      propertiesRow.SetMaxRecordsNull();
      // The date range counts only while the check box is set; otherwise both modified bounds are
      // nulled.
      if (!savedModiDateState)
      {
        propertiesRow.SetModifiedAfterNull();
        propertiesRow.SetModifiedBeforeNull();
      }

      // Numbers only the enabled properties, so three enabled out of five get indexes 0, 1 and 2
      // with no gaps.
      short propertyCounter = 0;
      foreach (Property property in savedCustomProperties.PropertySet)
      {
        string typeID = property.DataRow.PropertyType_ID;
        if (property.DataRow.Enabled)
        {
          string value = property.Value;

          jobSearchDS.CustomProperties.AddCustomPropertiesRow(propertyCounter,
                                                              typeID, value);
          propertyCounter++;

        }
      }

      return jobSearchDS;
    }


    /// <summary>
    /// Wired in InitializeComponent; the date pickers are editable only while the modification-date
    /// filter is checked.
    /// </summary>
    private void checkEditModificationDate_CheckedChanged(object? sender,
                                                          EventArgs e)
    {
      fromPicker.Enabled = checkEditModificationDate.Checked;
      toPicker.Enabled = checkEditModificationDate.Checked;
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JobSearchForm));
      buttonSearch = new DevExpress.XtraEditors.SimpleButton();
      buttonCancel = new DevExpress.XtraEditors.SimpleButton();
      toPicker = new DevExpress.XtraEditors.DateEdit();
      fromPicker = new DevExpress.XtraEditors.DateEdit();
      checkEditModificationDate = new DevExpress.XtraEditors.CheckEdit();
      textEditName = new DevExpress.XtraEditors.TextEdit();
      label1 = new DevExpress.XtraEditors.LabelControl();
      textEditStandardID = new DevExpress.XtraEditors.TextEdit();
      label2 = new DevExpress.XtraEditors.LabelControl();
      textEditStandardName = new DevExpress.XtraEditors.TextEdit();
      label3 = new DevExpress.XtraEditors.LabelControl();
      textEditID = new DevExpress.XtraEditors.TextEdit();
      label4 = new DevExpress.XtraEditors.LabelControl();
      label5 = new DevExpress.XtraEditors.LabelControl();
      label6 = new DevExpress.XtraEditors.LabelControl();
      customPropertiesControl = new CustomPropertiesControl();
      textEditPartner = new DevExpress.XtraEditors.TextEdit();
      labelControlPartner = new DevExpress.XtraEditors.LabelControl();
      comboBoxEditStatus = new DevExpress.XtraEditors.ComboBoxEdit();
      labelControlStatus = new DevExpress.XtraEditors.LabelControl();
      ((System.ComponentModel.ISupportInitialize)toPicker.Properties.CalendarTimeProperties).BeginInit();
      ((System.ComponentModel.ISupportInitialize)toPicker.Properties).BeginInit();
      ((System.ComponentModel.ISupportInitialize)fromPicker.Properties.CalendarTimeProperties).BeginInit();
      ((System.ComponentModel.ISupportInitialize)fromPicker.Properties).BeginInit();
      ((System.ComponentModel.ISupportInitialize)checkEditModificationDate.Properties).BeginInit();
      ((System.ComponentModel.ISupportInitialize)textEditName.Properties).BeginInit();
      ((System.ComponentModel.ISupportInitialize)textEditStandardID.Properties).BeginInit();
      ((System.ComponentModel.ISupportInitialize)textEditStandardName.Properties).BeginInit();
      ((System.ComponentModel.ISupportInitialize)textEditID.Properties).BeginInit();
      ((System.ComponentModel.ISupportInitialize)textEditPartner.Properties).BeginInit();
      ((System.ComponentModel.ISupportInitialize)comboBoxEditStatus.Properties).BeginInit();
      SuspendLayout();
      // 
      // buttonSearch
      // 
      resources.ApplyResources(buttonSearch, "buttonSearch");
      buttonSearch.Appearance.Font = (System.Drawing.Font)resources.GetObject("buttonSearch.Appearance.Font");
      buttonSearch.Appearance.Options.UseFont = true;
      buttonSearch.Appearance.Options.UseTextOptions = true;
      buttonSearch.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
      buttonSearch.DialogResult = System.Windows.Forms.DialogResult.OK;
      buttonSearch.Name = "buttonSearch";
      // 
      // buttonCancel
      // 
      resources.ApplyResources(buttonCancel, "buttonCancel");
      buttonCancel.Appearance.Font = (System.Drawing.Font)resources.GetObject("buttonCancel.Appearance.Font");
      buttonCancel.Appearance.Options.UseFont = true;
      buttonCancel.Appearance.Options.UseTextOptions = true;
      buttonCancel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
      buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      buttonCancel.Name = "buttonCancel";
      // 
      // toPicker
      // 
      resources.ApplyResources(toPicker, "toPicker");
      toPicker.Name = "toPicker";
      toPicker.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("toPicker.Properties.Buttons")) });
      toPicker.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
      toPicker.Properties.DisplayFormat.FormatString = "D";
      toPicker.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
      toPicker.Properties.EditFormat.FormatString = "D";
      toPicker.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
      toPicker.Properties.Mask.EditMask = resources.GetString("toPicker.Properties.Mask.EditMask");
      // 
      // fromPicker
      // 
      resources.ApplyResources(fromPicker, "fromPicker");
      fromPicker.Name = "fromPicker";
      fromPicker.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("fromPicker.Properties.Buttons")) });
      fromPicker.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
      fromPicker.Properties.DisplayFormat.FormatString = "D";
      fromPicker.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
      fromPicker.Properties.EditFormat.FormatString = "D";
      fromPicker.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
      fromPicker.Properties.Mask.EditMask = resources.GetString("fromPicker.Properties.Mask.EditMask");
      // 
      // checkEditModificationDate
      // 
      resources.ApplyResources(checkEditModificationDate, "checkEditModificationDate");
      checkEditModificationDate.Name = "checkEditModificationDate";
      checkEditModificationDate.Properties.Caption = resources.GetString("checkEditModificationDate.Properties.Caption");
      checkEditModificationDate.CheckedChanged += this.checkEditModificationDate_CheckedChanged;
      // 
      // textEditName
      // 
      resources.ApplyResources(textEditName, "textEditName");
      textEditName.Name = "textEditName";
      // 
      // label1
      // 
      resources.ApplyResources(label1, "label1");
      label1.Name = "label1";
      // 
      // textEditStandardID
      // 
      resources.ApplyResources(textEditStandardID, "textEditStandardID");
      textEditStandardID.Name = "textEditStandardID";
      // 
      // label2
      // 
      resources.ApplyResources(label2, "label2");
      label2.Name = "label2";
      // 
      // textEditStandardName
      // 
      resources.ApplyResources(textEditStandardName, "textEditStandardName");
      textEditStandardName.Name = "textEditStandardName";
      // 
      // label3
      // 
      resources.ApplyResources(label3, "label3");
      label3.Name = "label3";
      // 
      // textEditID
      // 
      resources.ApplyResources(textEditID, "textEditID");
      textEditID.Name = "textEditID";
      // 
      // label4
      // 
      resources.ApplyResources(label4, "label4");
      label4.Name = "label4";
      // 
      // label5
      // 
      resources.ApplyResources(label5, "label5");
      label5.Name = "label5";
      // 
      // label6
      // 
      resources.ApplyResources(label6, "label6");
      label6.Name = "label6";
      // 
      // customPropertiesControl
      // 
      resources.ApplyResources(customPropertiesControl, "customPropertiesControl");
      customPropertiesControl.HasCheckBoxes = true;
      customPropertiesControl.Name = "customPropertiesControl";
      // 
      // textEditPartner
      // 
      resources.ApplyResources(textEditPartner, "textEditPartner");
      textEditPartner.Name = "textEditPartner";
      // 
      // labelControlPartner
      // 
      resources.ApplyResources(labelControlPartner, "labelControlPartner");
      labelControlPartner.Name = "labelControlPartner";
      // 
      // comboBoxEditStatus
      // 
      resources.ApplyResources(comboBoxEditStatus, "comboBoxEditStatus");
      comboBoxEditStatus.Name = "comboBoxEditStatus";
      comboBoxEditStatus.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("comboBoxEditStatus.Properties.Buttons")) });
      // 
      // labelControlStatus
      // 
      resources.ApplyResources(labelControlStatus, "labelControlStatus");
      labelControlStatus.Name = "labelControlStatus";
      // 
      // JobSearchForm
      // 
      AcceptButton = buttonSearch;
      Appearance.Options.UseBackColor = true;
      resources.ApplyResources(this, "$this");
      AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      CancelButton = buttonCancel;
      Controls.Add(customPropertiesControl);
      Controls.Add(labelControlStatus);
      Controls.Add(comboBoxEditStatus);
      Controls.Add(textEditPartner);
      Controls.Add(labelControlPartner);
      Controls.Add(toPicker);
      Controls.Add(fromPicker);
      Controls.Add(checkEditModificationDate);
      Controls.Add(textEditName);
      Controls.Add(label1);
      Controls.Add(textEditStandardID);
      Controls.Add(label2);
      Controls.Add(textEditStandardName);
      Controls.Add(label3);
      Controls.Add(textEditID);
      Controls.Add(label4);
      Controls.Add(label5);
      Controls.Add(label6);
      Controls.Add(buttonSearch);
      Controls.Add(buttonCancel);
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "JobSearchForm";
      ShowInTaskbar = false;
      Load += JobSearchForm_Load;
      ((System.ComponentModel.ISupportInitialize)toPicker.Properties.CalendarTimeProperties).EndInit();
      ((System.ComponentModel.ISupportInitialize)toPicker.Properties).EndInit();
      ((System.ComponentModel.ISupportInitialize)fromPicker.Properties.CalendarTimeProperties).EndInit();
      ((System.ComponentModel.ISupportInitialize)fromPicker.Properties).EndInit();
      ((System.ComponentModel.ISupportInitialize)checkEditModificationDate.Properties).EndInit();
      ((System.ComponentModel.ISupportInitialize)textEditName.Properties).EndInit();
      ((System.ComponentModel.ISupportInitialize)textEditStandardID.Properties).EndInit();
      ((System.ComponentModel.ISupportInitialize)textEditStandardName.Properties).EndInit();
      ((System.ComponentModel.ISupportInitialize)textEditID.Properties).EndInit();
      ((System.ComponentModel.ISupportInitialize)textEditPartner.Properties).EndInit();
      ((System.ComponentModel.ISupportInitialize)comboBoxEditStatus.Properties).EndInit();
      ResumeLayout(false);
      PerformLayout();

    }
    #endregion
  }
}

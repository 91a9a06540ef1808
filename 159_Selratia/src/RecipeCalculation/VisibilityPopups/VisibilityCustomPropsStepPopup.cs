/*
 * Edits the custom-properties step of a colormatch template through a checkbox-enabled
 * CustomPropertiesControl. On Load it builds a fresh set of RESULT-type properties with default
 * values, disables the hidden ones and any mandatory one not listed as visible, and hands the set
 * to the control. AcceptChanges reads the control back and rewrites the step flag and two
 * pipe-separated lists in the template's CustomPropertiesControlStateRow. Hidden entries cover
 * only non-mandatory properties, and visible entries cover only mandatory ones, so each property's
 * state is stored in exactly one of the two lists.
 */
using System;
using System.ComponentModel;
using System.Text;
using Selratia.BusinessObject;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;
using Selratia.DataLayer;
using DevExpress.XtraEditors;
using System.Windows.Forms;


namespace Selratia.RecipeCalculation.VisibilityPopups
{
  /// <summary>
  /// Summary description for VisibilityCustomPropsStepPopup.
  /// </summary>
  public class VisibilityCustomPropsStepPopup : BaseVisibilityStepPopup
  {
    #region Controls

    /// <summary>
    /// Shows one check box per property; a property's DataRow.Enabled flag is what both
    /// PropagateData and AcceptChanges treat as "shown in the step".
    /// </summary>
    protected Selratia.Controls.UI.CustomPropertiesControl customPropertiesControl;
    private DevExpress.XtraEditors.PanelControl panelControl1;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    #endregion

    #region Construction / destruction

    public VisibilityCustomPropsStepPopup()
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
    }

    #endregion
    #region Eventhandling methods
    private void VisibilityCustomPropsStepPopup_Load(object sender, EventArgs e)
    {
      // All filling of the controls happens here rather than in the constructor, because
      // ColormatchTemplate is only read at load time.
      PropagateData();
    }
    #endregion

    #region Class-specific properties
    #endregion

    #region Implementing base class methods

    /// <summary>
    /// PropagateData
    /// </summary>
    private void PropagateData()
    {
      // Without a template the controls keep their designer state and customPropertiesControl gets
      // no PropertiesBO.
      if (ColormatchTemplate == null)
      {
        return;
      }
      ColormatchTemplateDS.CustomPropertiesControlStateRow row = ColormatchTemplate.TheCustomPropertiesControlStateRow;
      // propagate data to UI
      checkEditIsStepVisible.Checked = ColormatchTemplate.IsCustomPropertiesControlEnabled;
      // Runs the base-class check-box handler with the loaded value.
      this.checkEditIsStepVisible_CheckedChanged(this, new EventArgs());

      // Clear comes before the new PropertiesBO is assigned, so entries from an earlier load are
      // not mixed into the new set.
      customPropertiesControl.Clear();

      // creating instance of properties including all hidden ones since we want to show them in
      // the UI as disabled
      Selratia.Biz.Datasets.PropertiesDS propertiesDS = new Selratia.Biz.Datasets.PropertiesDS();
      // Restricts the retrieval to property types of the RESULT custom-properties kind.
      propertiesDS.RetrieveCriteria.AddRetrieveCriteriaRow(1, Selratia.Domain.Constants.CustomPropertiesType.RESULT.Name, System.Guid.Empty);
      // The data object is disposed as soon as the property types are in propertiesDS.
      using (CustomPropertiesDO propertyTypeDO = new CustomPropertiesDO())
      {
        propertyTypeDO.GetPropertyType(propertiesDS);
      }
      PropertiesBO result = new PropertiesBO(propertiesDS);
      // Every property starts from its default value, so only the Enabled flags set below carry
      // template state.
      result.InitWithDefaultValues(Guid.Empty);

      // disable hidden ones
      foreach (string key in (row.IsListOfHiddenPropertiesNull() ? "" : row.ListOfHiddenProperties).Split('|'))
      {
        // A null or empty ListOfHiddenProperties splits into one empty key; keys with no matching
        // instance are skipped.
        Selratia.BusinessObject.Property prop = result.PropertySet.InstanceWithPropertyTypeID(key);
        if (prop != null)
        {
          prop.DataRow.Enabled = false;
        }
      }

      // disable mandatory ones that are not visible
      if (row.IsListOfVisibleMandatoryPropertiesNull())
      {
        // This writes into the template row itself, so the Contains test below never sees null.
        row.ListOfVisibleMandatoryProperties = "";
      }
      else if (!row.ListOfVisibleMandatoryProperties.EndsWith("|"))
      {
        // A trailing separator lets the last entry match too: "A|B" becomes "A|B|", and the test
        // for "B|" succeeds.
        row.ListOfVisibleMandatoryProperties += "|";
      }
      foreach (Selratia.BusinessObject.Property prop in result.PropertySet.ListOfInstances)
      {
        if (prop.PropertyType.Mandatory)
        {
          // A mandatory property is enabled only when its ID followed by "|" appears in the list;
          // an empty list disables every mandatory property.
          prop.DataRow.Enabled = (row.ListOfVisibleMandatoryProperties.Contains(prop.PropertyType.ID + "|")) ;
        }
      }

      // assign modified properties
      customPropertiesControl.PropertiesBO = result;
      // The control shows the set only after this call; assigning PropertiesBO comes first.
      customPropertiesControl.PropagateData();
    }

    /// <summary>
    /// AcceptChanges
    /// </summary>
    protected internal override void AcceptChanges()
    {
      // While IsLoaded is false the row is left untouched.
      if (!IsLoaded)
      {
        return;
      }

      ColormatchTemplateDS.CustomPropertiesControlStateRow row = ColormatchTemplate.TheCustomPropertiesControlStateRow;
      row.IsCustomPropertiesControlEnabled = checkEditIsStepVisible.Checked;
      // CollectData must run before the loop, which reads the Enabled flags the user set.
      customPropertiesControl.CollectData();

      StringBuilder hidden = new StringBuilder();
      StringBuilder visMan = new StringBuilder();
      // Mandatory properties that are enabled go to visMan by ID, and non-mandatory ones that are
      // disabled go to hidden by PrimaryKey; all others are stored nowhere.
      foreach (Selratia.BusinessObject.Property prop in customPropertiesControl.PropertiesBO.PropertySet.ListOfInstances)
      {
        if (prop.PropertyType.Mandatory)
        {
          if (prop.DataRow.Enabled)
          {
            visMan.Append(prop.PropertyType.ID);
            visMan.Append("|");
          }
        }
        else
        {
          if (!prop.DataRow.Enabled)
          {
            hidden.Append(prop.PropertyType.PrimaryKey);
            hidden.Append("|");
          }
        }
      }
      if (hidden.Length > 0)
      {
        // Drops the final separator: "P1|P2|" becomes "P1|P2". PropagateData adds it back before
        // matching.
        hidden.Length = hidden.Length - 1;
      }
      if (visMan.Length > 0)
      {
        visMan.Length = visMan.Length - 1;
      }
      row.ListOfHiddenProperties = hidden.ToString();
      // An empty string here means no mandatory property is visible on the next load.
      row.ListOfVisibleMandatoryProperties = visMan.ToString();
    }
    #endregion
    #region Destructor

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

    #endregion

    #region Additional methods
    #endregion

    #region Controls building and initialisation

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VisibilityCustomPropsStepPopup));
      customPropertiesControl = new Selratia.Controls.UI.CustomPropertiesControl();
      panelControl1 = new DevExpress.XtraEditors.PanelControl();
      ((System.ComponentModel.ISupportInitialize)checkEditIsStepVisible.Properties).BeginInit();
      ((System.ComponentModel.ISupportInitialize)groupBoxVisibilityOfElements).BeginInit();
      groupBoxVisibilityOfElements.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)panelControl1).BeginInit();
      panelControl1.SuspendLayout();
      SuspendLayout();
      // 
      // groupBoxVisibilityOfElements
      // 
      resources.ApplyResources(groupBoxVisibilityOfElements, "groupBoxVisibilityOfElements");
      groupBoxVisibilityOfElements.Controls.Add(panelControl1);
      // 
      // customPropertiesControl
      // 
      resources.ApplyResources(customPropertiesControl, "customPropertiesControl");
      customPropertiesControl.HasCheckBoxes = true;
      customPropertiesControl.Name = "customPropertiesControl";
      // 
      // panelControl1
      // 
      panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      panelControl1.Controls.Add(customPropertiesControl);
      resources.ApplyResources(panelControl1, "panelControl1");
      panelControl1.Name = "panelControl1";
      // 
      // Appearance
      // 
      this.Appearance.Options.UseBackColor = true;
      // 
      // VisibilityCustomPropsStepPopup
      // 
      resources.ApplyResources(this, "$this");
      Name = "VisibilityCustomPropsStepPopup";
      Load += new System.EventHandler(VisibilityCustomPropsStepPopup_Load);
      ((System.ComponentModel.ISupportInitialize)checkEditIsStepVisible.Properties).EndInit();
      ((System.ComponentModel.ISupportInitialize)groupBoxVisibilityOfElements).EndInit();
      groupBoxVisibilityOfElements.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)panelControl1).EndInit();
      panelControl1.ResumeLayout(false);
      ResumeLayout(false);

    }
    #endregion
  }
}

using System;
using System.ComponentModel;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;


namespace Selratia.RecipeCalculation.VisibilityPopups
{
  /// <summary>
  /// Summary description for VisibilityExpertsystemStepPopup.
  /// </summary>
  public class VisibilityExpertsystemStepPopup : BaseVisibilityStepPopup
  {
    #region Controls

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;
    #endregion

    #region Construction / destruction

    public VisibilityExpertsystemStepPopup()
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
    }
    #endregion

    #region Eventhandling methods
    private void VisibilityExpertsystemStepPopup_Load(object sender, EventArgs e)
    {
      // Templates without an expert system row leave the popup at its designer defaults.
      if (ColormatchTemplate == null || ColormatchTemplate.ExpertSystemControlState.Count == 0)
      {
        // we just need this for the templates created with older versions (<5.2)
        return;
      }

      ColormatchTemplateDS.ExpertSystemControlStateRow row = ColormatchTemplate.ExpertSystemControlState[0];

      // A missing flag counts as enabled, so the step stays visible for templates that never
      // stored it.
      this.checkEditIsStepVisible.EditValue = row.IsIsExpertSystemControlEnabledNull() || row.IsExpertSystemControlEnabled;
      this.checkEditIsStepVisible_CheckedChanged(this, new EventArgs());
    }
    #endregion

    #region Class-specific properties
    #endregion

    #region Implementing base class methods
    /// <summary>
    /// AcceptChanges
    /// </summary>
    protected internal override void AcceptChanges()
    {
      if (!IsLoaded || ColormatchTemplate.ExpertSystemControlState.Count == 0)
      {
        return;
      }
      // Only reached when Load found a row in ExpertSystemControlState.
      ColormatchTemplate.ExpertSystemControlState[0].IsExpertSystemControlEnabled = (bool)checkEditIsStepVisible.EditValue;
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VisibilityExpertsystemStepPopup));
      ((System.ComponentModel.ISupportInitialize)checkEditIsStepVisible.Properties).BeginInit();
      ((System.ComponentModel.ISupportInitialize)groupBoxVisibilityOfElements).BeginInit();
      SuspendLayout();
      // 
      // groupBoxVisibilityOfElements
      // 
      resources.ApplyResources(groupBoxVisibilityOfElements, "groupBoxVisibilityOfElements");
      // 
      // Appearance
      // 
      this.Appearance.Options.UseBackColor = true;
      // 
      // VisibilityExpertsystemStepPopup
      // 
      this.MinimumSize = new System.Drawing.Size(300, 215);
      Name = "VisibilityExpertsystemStepPopup";
      resources.ApplyResources(this, "$this");
      Load += new System.EventHandler(VisibilityExpertsystemStepPopup_Load);
      ((System.ComponentModel.ISupportInitialize)checkEditIsStepVisible.Properties).EndInit();
      ((System.ComponentModel.ISupportInitialize)groupBoxVisibilityOfElements).EndInit();
      ResumeLayout(false);
    }
    #endregion
  }
}

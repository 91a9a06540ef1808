/*
 * Edits the quality-control step of a colormatch template. Load enables the check box and shows
 * the template's IsQualityControlEnabled value in it. AcceptChanges stores the check box value
 * into the first QualityControlState row.
 */
using System;
using System.ComponentModel;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;


namespace Selratia.RecipeCalculation.VisibilityPopups
{
  /// <summary>
  /// Summary description for VisibilityQualityControlStepPopup.
  /// </summary>
  public class VisibilityQualityControlStepPopup : BaseVisibilityStepPopup
  {
    #region Controls

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    #endregion

    #region Construction / destruction

    public VisibilityQualityControlStepPopup()
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
    }
    #endregion

    #region Eventhandling methods

    /// <summary>
    /// The handler keeps this name; InitializeComponent attaches it to Load.
    /// </summary>
    private void VisibilityResultStepPopup_Load(object sender, EventArgs e)
    {
      if (ColormatchTemplate == null)
      {
        return;
      }

      this.checkEditIsStepVisible.Enabled = true;
      // Reads the template-level IsQualityControlEnabled value, while AcceptChanges writes the
      // first QualityControlState row.
      this.checkEditIsStepVisible.EditValue = ColormatchTemplate.IsQualityControlEnabled;
      // Runs the base-class handler with the loaded value.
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
      if (!IsLoaded)
      {
        return;
      }
      // The (bool) cast assumes EditValue holds the bool set in Load.
      ColormatchTemplate.QualityControlState[0].IsQualityControlEnabled = (bool)this.checkEditIsStepVisible.EditValue;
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VisibilityQualityControlStepPopup));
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
      // VisibilityQualityControlStepPopup
      // 
      this.MinimumSize = new System.Drawing.Size(340, 250);
      Name = "VisibilityQualityControlStepPopup";
      resources.ApplyResources(this, "$this");
      Load += new EventHandler(VisibilityResultStepPopup_Load);
      ((System.ComponentModel.ISupportInitialize)checkEditIsStepVisible.Properties).EndInit();
      ((System.ComponentModel.ISupportInitialize)groupBoxVisibilityOfElements).EndInit();
      ResumeLayout(false);
    }
    #endregion
  }
}

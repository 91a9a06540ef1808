/*
 * Edits one can-data row of a tinting dataset through a DevExpress user control. PropagateData
 * copies the row's amounts into spin editors and converts litres to shots when the row's dosage
 * unit is SHOT. CollectData writes the editors back and converts shots to litres. The conversion
 * factor is a static field that the constructor replaces with the default dispenser's shot size
 * when one is available. CanDataRow must be assigned before either call or any button handler
 * runs, and DataBrowser must be assigned before the prefilling dialog opens.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using log4net;
using Selratia.Localization.Abstractions;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using C5;
using System.Security.Claims;
using Selratia.Ui.Message.Windows;

namespace Selratia.Dispenser.UI
{
	public class CanConfigurationControl : DevExpress.XtraEditors.XtraUserControl
	{
		#region Constructor

		/// <summary>
		/// Builds the designer controls first, then asks the default dispenser for its shot size;
		/// when that returns null, the existing factor is kept.
		/// </summary>
		public CanConfigurationControl()
		{
			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();


      double? ShotFromDefaultDispenser = DispenserConfigSite.FetchShotSizeFromDefaultDispenser();

      // Um zu überprüfen, ob die Zahl nicht null ist und wir deshalb
      // auf den Wert zugreifen können
      if (ShotFromDefaultDispenser.HasValue)
      {
        // litersPerShot is static, so this assignment changes the factor used by every instance of
        // the control, including ones already showing data.
        litersPerShot = ShotFromDefaultDispenser.Value;
      }
    }


    #endregion

    /// <summary>
    /// Row being edited. It is read and written directly by PropagateData, CollectData and both
    /// button handlers, so it must be set before any of them runs.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Selratia.Biz.Datasets.TintingDS.CanDataRow CanDataRow
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return canDataRow; }
			[System.Diagnostics.DebuggerStepThrough]
			set { canDataRow = value; }
		}

		/// <summary>
		/// Used only to build the prefilling dialog in buttonEditRecipePrefilling_Click.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Selratia.Biz.Interfaces.IDataBrowser DataBrowser
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return dataBrowser; }
			[System.Diagnostics.DebuggerStepThrough]
			set { dataBrowser = value; }
		}

    /// <summary>
    /// Converts the <paramref name="originalValue"/> from shot to litres, if needed.
    /// </summary>
    /// <param name="originalValue">The numeric value to convert.</param>
    /// <param name="unit">The unit of dosage: litre or shot.</param>
    /// <returns>The converted value if the unit is shot, the original value otherwise.</returns>
    private static double ShotToLiterIfNeeded(double originalValue, DOSAGE_UNIT_WITH_SHOTS unit)
    {
      // The factor is used as is, without the size check that LiterToShotIfNeeded makes. With a
      // factor of 0.002, 500 shots are stored as 1 litre.
      return (unit == DOSAGE_UNIT_WITH_SHOTS.SHOT) ?
        litersPerShot * originalValue
       : originalValue;
    }

    /// <summary>
    /// Converts the <paramref name="originalValue"/> from litres to shot, if needed.
    /// </summary>
    /// <param name="originalValue">The numeric value to convert.</param>
    /// <param name="unit">The unit of dosage: litre or shot.</param>
    /// <returns>The converted value if the unit is shot, the original value otherwise.</returns>
    private static double LiterToShotIfNeeded(double originalValue, DOSAGE_UNIT_WITH_SHOTS unit)
    {
      // Division happens only when the squared factor exceeds 1E-10, that is, when its magnitude
      // exceeds 1E-5; otherwise the litre value is shown unchanged. With a factor of 0.002, 1
      // litre shows as 500 shots.
      return ((unit == DOSAGE_UNIT_WITH_SHOTS.SHOT) && (litersPerShot * litersPerShot > 1E-10)) ?
        originalValue / litersPerShot
        : originalValue;
    }

    /// <summary>
    /// Fills the editors from canDataRow. Minimum, capacity, prefilled amount and bucket tara go
    /// through LiterToShotIfNeeded so they display in the row's dosage unit; tolerance and the
    /// label settings are copied unchanged.
    /// </summary>
    public void PropagateData()
		{
			snapSpinEditMinimum.DoubleValue = LiterToShotIfNeeded(
        canDataRow.MinimumAmount,
        canDataRow.DosageUnitEnumWithShots);
      
      snapSpinEditCapacity.DoubleValue = LiterToShotIfNeeded(
        canDataRow.TotalAmount,
        canDataRow.DosageUnitEnumWithShots);

      snapSpinEditPrefilled.DoubleValue = LiterToShotIfNeeded(
        canDataRow.PrefilledAmount,
        canDataRow.DosageUnitEnumWithShots);

      // Tolerance is never unit-converted; its editor shows whole numbers and caps it at 100.
      snapSpinEditPrefilledTolerance.DoubleValue = canDataRow.PrefilledTolerance;
			checkEditGetPrefilledFromBalance.Checked = canDataRow.PrefilledFromBalance;
			checkEditMakeRecipeEditable.Checked = canDataRow.PrefilledEditable;

			snapSpinEditBucketTara.DoubleValue = LiterToShotIfNeeded(
        canDataRow.BucketTara,
        canDataRow.DosageUnitEnumWithShots);

			checkEditLocalDefaults.Checked = canDataRow.UseLocalLabelDefaults;
			snapSpinEditLabelsPerCan.IntValue = canDataRow.NumberOfLabelsPerCan;
			snapSpinEditAdditionalLabels.IntValue = canDataRow.NumberOfAdditionalLabelsVal;
			checkEditAutoPrintLabels.Checked = canDataRow.LabelAutoPrint;

			// The prefilling button text comes from Result_OID and PrefilledName rather than from
			// an editor, so it is refreshed separately.
			UpdatePrefilledName();
		}

		/// <summary>
		/// Inverse of PropagateData. The four amounts pass through ShotToLiterIfNeeded using the
		/// dosage unit read from the row, so the row stores litres; the other values are written
		/// unchanged. The prefilled recipe is not written here, because the button handlers set it
		/// on the row directly.
		/// </summary>
		public void CollectData()
		{

      canDataRow.MinimumAmount = ShotToLiterIfNeeded(snapSpinEditMinimum.DoubleValue,
        canDataRow.DosageUnitEnumWithShots);

      canDataRow.TotalAmount = ShotToLiterIfNeeded(snapSpinEditCapacity.DoubleValue,
        canDataRow.DosageUnitEnumWithShots);

 
      canDataRow.PrefilledAmount = ShotToLiterIfNeeded(snapSpinEditPrefilled.DoubleValue,
        canDataRow.DosageUnitEnumWithShots);

      canDataRow.PrefilledTolerance = snapSpinEditPrefilledTolerance.DoubleValue;
			canDataRow.PrefilledFromBalance = checkEditGetPrefilledFromBalance.Checked;
			canDataRow.PrefilledEditable = checkEditMakeRecipeEditable.Checked;

      canDataRow.BucketTara = ShotToLiterIfNeeded(snapSpinEditBucketTara.DoubleValue,
        canDataRow.DosageUnitEnumWithShots);
      
      canDataRow.UseLocalLabelDefaults = checkEditLocalDefaults.Checked;
			canDataRow.NumberOfLabelsPerCan = snapSpinEditLabelsPerCan.IntValue;
			canDataRow.NumberOfAdditionalLabelsVal = snapSpinEditAdditionalLabels.IntValue;
			canDataRow.LabelAutoPrint = checkEditAutoPrintLabels.Checked;
		}

		/// <summary>
		/// Clears the recipe reference and its name only when a reference is set; the button text
		/// is refreshed in both cases.
		/// </summary>
		void buttonRemovePrefilledRecipe_Click(object sender, EventArgs e)
		{
			if(canDataRow.IsResult_OIDNull() == false)
			{
				canDataRow.SetResult_OIDNull();
				canDataRow.SetPrefilledNameNull();
			}
			UpdatePrefilledName();
		}

		void buttonEditRecipePrefilling_Click(object sender, EventArgs e)
		{
			// Without a colorant set (null or an empty GUID), a warning is shown and the dialog
			// never opens.
			if(canDataRow.IsColorantSet_OIDNull() || canDataRow.ColorantSet_OID == Guid.Empty)
			{
				MessageBoxHelper.Instance.Warning("SELECT_COLORANTSET");
				return;
			}

			Guid ColorantSetOID = canDataRow.ColorantSet_OID;

			ConfigurationGetCanSample ConfigurationGetCanSample = new ConfigurationGetCanSample(dataBrowser);
			ConfigurationGetCanSample.ColorantSetGuid = ColorantSetOID;

			// Cancel leaves the row and the button text unchanged.
			if(ConfigurationGetCanSample.ShowDialog() == DialogResult.Cancel)
				return;

			// An empty result clears Result_OID but keeps PrefilledName; UpdatePrefilledName still
			// shows NONE because it checks Result_OID first.
			if(ConfigurationGetCanSample.ResultGuid == Guid.Empty)
				canDataRow.SetResult_OIDNull();
			else
			{
				canDataRow.Result_OID = ConfigurationGetCanSample.ResultGuid;
				canDataRow.PrefilledName = ConfigurationGetCanSample.ResultName;
			}

			UpdatePrefilledName();
		}

		/// <summary>
		/// Shows the localized NONE text when there is no recipe reference, no name, or an empty
		/// name; otherwise it shows the stored name.
		/// </summary>
		internal void UpdatePrefilledName()
		{
			if(canDataRow.IsResult_OIDNull()   ||
				 canDataRow.IsPrefilledNameNull() ||
				 canDataRow.PrefilledName == "")
				this.buttonEditRecipePrefilling.Text = Literals.Instance["NONE"];
			else
				this.buttonEditRecipePrefilling.Text = canDataRow.PrefilledName;
		}

		/// <summary>
		/// Rejects a minimum below the prefilled amount: the error icon is set and Cancel keeps
		/// focus in the editor. For example, minimum 2 with prefilled 3 fails, while minimum 3
		/// passes and clears the error.
		/// </summary>
		private void snapSpinEditMinimum_Validating(object sender, System.ComponentModel.CancelEventArgs cancelEventArgs)
		{
			if(snapSpinEditMinimum.DoubleValue < this.snapSpinEditPrefilled.DoubleValue)
			{
				this.errorProvider.SetError(snapSpinEditMinimum, Literals.Instance["TOO_SMALL"]);
				cancelEventArgs.Cancel = true;
			}
			else
				this.errorProvider.SetError(snapSpinEditMinimum, "");
		}

		private void snapSpinEditPrefilled_Validating(object sender, System.ComponentModel.CancelEventArgs cancelEventArgs)
		{
			if(snapSpinEditPrefilled.DoubleValue <= snapSpinEditMinimum.DoubleValue)
			{
				this.errorProvider.SetError(snapSpinEditPrefilled, "");
			}
			else
			  this.errorProvider.SetError(snapSpinEditPrefilled, "");
		}

		/// <summary>
		/// Capacity must be at least the minimum, and equal values pass. Both editors display
		/// values in the same unit, so no conversion is needed for the comparison.
		/// </summary>
		private void snapSpinEditCapacity_Validating(object sender, System.ComponentModel.CancelEventArgs cancelEventArgs)
		{
			if(snapSpinEditCapacity.DoubleValue < this.snapSpinEditMinimum.DoubleValue)
			{
				this.errorProvider.SetError(snapSpinEditCapacity, Literals.Instance["TOO_SMALL"]);
				cancelEventArgs.Cancel = true;
			}
			else
				this.errorProvider.SetError(snapSpinEditCapacity, "");
		}

		/// <summary>
		/// While local label defaults are checked, the labels-per-can, additional-labels and
		/// auto-print editors are disabled. CollectData still writes their values to the row.
		/// </summary>
		private void checkEditLocalDefaults_CheckedChanged(object sender, EventArgs e)
		{
			this.snapSpinEditLabelsPerCan.Enabled = !checkEditLocalDefaults.Checked;
			this.snapSpinEditAdditionalLabels.Enabled = !checkEditLocalDefaults.Checked;
			this.checkEditAutoPrintLabels.Enabled = !checkEditLocalDefaults.Checked;
		}

    /// <summary>
    /// The designer container also owns the error provider, so disposing it releases both; base
    /// disposal runs whether or not disposing is true.
    /// </summary>
    protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CanConfigurationControl));
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.groupControlLabels = new DevExpress.XtraEditors.GroupControl();
			this.checkEditLocalDefaults = new DevExpress.XtraEditors.CheckEdit();
			this.snapSpinEditAdditionalLabels = new Selratia.Controls.UI.SnapSpinEdit();
			this.snapSpinEditLabelsPerCan = new Selratia.Controls.UI.SnapSpinEdit();
			this.checkEditAutoPrintLabels = new DevExpress.XtraEditors.CheckEdit();
			this.labelAdditionalLabels = new DevExpress.XtraEditors.LabelControl();
			this.labelNoOfLabels = new DevExpress.XtraEditors.LabelControl();
			this.groupControlBucketBulkType = new DevExpress.XtraEditors.GroupControl();
			this.buttonRemovePrefilledRecipe = new DevExpress.XtraEditors.SimpleButton();
			this.buttonEditRecipePrefilling = new DevExpress.XtraEditors.ButtonEdit();
			this.labelBucketTara = new DevExpress.XtraEditors.LabelControl();
			this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
			this.labelPrefilled = new DevExpress.XtraEditors.LabelControl();
			this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
			this.checkEditMakeRecipeEditable = new DevExpress.XtraEditors.CheckEdit();
			this.snapSpinEditPrefilledTolerance = new Selratia.Controls.UI.SnapSpinEdit();
			this.labelCapacity = new DevExpress.XtraEditors.LabelControl();
			this.snapSpinEditBucketTara = new Selratia.Controls.UI.SnapSpinEdit();
			this.labelRecipeOfPrefilling = new DevExpress.XtraEditors.LabelControl();
			this.snapSpinEditPrefilled = new Selratia.Controls.UI.SnapSpinEdit();
			this.checkEditGetPrefilledFromBalance = new DevExpress.XtraEditors.CheckEdit();
			this.snapSpinEditMinimum = new Selratia.Controls.UI.SnapSpinEdit();
			this.labelPrefilledTolerance = new DevExpress.XtraEditors.LabelControl();
			this.snapSpinEditCapacity = new Selratia.Controls.UI.SnapSpinEdit();
			this.labelMinimum = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControlLabels)).BeginInit();
			this.groupControlLabels.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkEditLocalDefaults.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.snapSpinEditAdditionalLabels.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.snapSpinEditLabelsPerCan.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditAutoPrintLabels.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControlBucketBulkType)).BeginInit();
			this.groupControlBucketBulkType.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.buttonEditRecipePrefilling.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditMakeRecipeEditable.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.snapSpinEditPrefilledTolerance.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.snapSpinEditBucketTara.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.snapSpinEditPrefilled.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditGetPrefilledFromBalance.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.snapSpinEditMinimum.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.snapSpinEditCapacity.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// groupControlLabels
			// 
			resources.ApplyResources(this.groupControlLabels, "groupControlLabels");
			this.groupControlLabels.Controls.Add(this.checkEditLocalDefaults);
			this.groupControlLabels.Controls.Add(this.snapSpinEditAdditionalLabels);
			this.groupControlLabels.Controls.Add(this.snapSpinEditLabelsPerCan);
			this.groupControlLabels.Controls.Add(this.checkEditAutoPrintLabels);
			this.groupControlLabels.Controls.Add(this.labelAdditionalLabels);
			this.groupControlLabels.Controls.Add(this.labelNoOfLabels);
			this.groupControlLabels.Name = "groupControlLabels";
			// 
			// checkEditLocalDefaults
			// 
			resources.ApplyResources(this.checkEditLocalDefaults, "checkEditLocalDefaults");
			this.checkEditLocalDefaults.Name = "checkEditLocalDefaults";
			this.checkEditLocalDefaults.Properties.Caption = resources.GetString("checkEditLocalDefaults.Properties.Caption");
			this.checkEditLocalDefaults.CheckedChanged += new System.EventHandler(this.checkEditLocalDefaults_CheckedChanged);
			// 
			// snapSpinEditAdditionalLabels
			// 
			this.snapSpinEditAdditionalLabels.DoubleValue = 0D;
			resources.ApplyResources(this.snapSpinEditAdditionalLabels, "snapSpinEditAdditionalLabels");
			this.snapSpinEditAdditionalLabels.Name = "snapSpinEditAdditionalLabels";
			this.snapSpinEditAdditionalLabels.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.snapSpinEditAdditionalLabels.Properties.DisplayFormat.FormatString = "##0";
			this.snapSpinEditAdditionalLabels.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.snapSpinEditAdditionalLabels.Properties.EditFormat.FormatString = "##0";
			this.snapSpinEditAdditionalLabels.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.snapSpinEditAdditionalLabels.Properties.MaxValue = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			// 
			// snapSpinEditLabelsPerCan
			// 
			this.snapSpinEditLabelsPerCan.DoubleValue = 0D;
			resources.ApplyResources(this.snapSpinEditLabelsPerCan, "snapSpinEditLabelsPerCan");
			this.snapSpinEditLabelsPerCan.Name = "snapSpinEditLabelsPerCan";
			this.snapSpinEditLabelsPerCan.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.snapSpinEditLabelsPerCan.Properties.DisplayFormat.FormatString = "##0";
			this.snapSpinEditLabelsPerCan.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.snapSpinEditLabelsPerCan.Properties.EditFormat.FormatString = "##0";
			this.snapSpinEditLabelsPerCan.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.snapSpinEditLabelsPerCan.Properties.MaxValue = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			// 
			// checkEditAutoPrintLabels
			// 
			resources.ApplyResources(this.checkEditAutoPrintLabels, "checkEditAutoPrintLabels");
			this.checkEditAutoPrintLabels.Name = "checkEditAutoPrintLabels";
			this.checkEditAutoPrintLabels.Properties.Caption = resources.GetString("checkEditAutoPrintLabels.Properties.Caption");
			// 
			// labelAdditionalLabels
			// 
			resources.ApplyResources(this.labelAdditionalLabels, "labelAdditionalLabels");
			this.labelAdditionalLabels.Name = "labelAdditionalLabels";
			// 
			// labelNoOfLabels
			// 
			resources.ApplyResources(this.labelNoOfLabels, "labelNoOfLabels");
			this.labelNoOfLabels.Name = "labelNoOfLabels";
			// 
			// groupControlBucketBulkType
			// 
			resources.ApplyResources(this.groupControlBucketBulkType, "groupControlBucketBulkType");
			this.groupControlBucketBulkType.Controls.Add(this.buttonRemovePrefilledRecipe);
			this.groupControlBucketBulkType.Controls.Add(this.buttonEditRecipePrefilling);
			this.groupControlBucketBulkType.Controls.Add(this.labelBucketTara);
			this.groupControlBucketBulkType.Controls.Add(this.labelControl8);
			this.groupControlBucketBulkType.Controls.Add(this.labelPrefilled);
			this.groupControlBucketBulkType.Controls.Add(this.labelControl7);
			this.groupControlBucketBulkType.Controls.Add(this.checkEditMakeRecipeEditable);
			this.groupControlBucketBulkType.Controls.Add(this.snapSpinEditPrefilledTolerance);
			this.groupControlBucketBulkType.Controls.Add(this.labelCapacity);
			this.groupControlBucketBulkType.Controls.Add(this.snapSpinEditBucketTara);
			this.groupControlBucketBulkType.Controls.Add(this.labelRecipeOfPrefilling);
			this.groupControlBucketBulkType.Controls.Add(this.snapSpinEditPrefilled);
			this.groupControlBucketBulkType.Controls.Add(this.checkEditGetPrefilledFromBalance);
			this.groupControlBucketBulkType.Controls.Add(this.snapSpinEditMinimum);
			this.groupControlBucketBulkType.Controls.Add(this.labelPrefilledTolerance);
			this.groupControlBucketBulkType.Controls.Add(this.snapSpinEditCapacity);
			this.groupControlBucketBulkType.Controls.Add(this.labelMinimum);
			this.groupControlBucketBulkType.Name = "groupControlBucketBulkType";
			// 
			// buttonRemovePrefilledRecipe
			// 
			resources.ApplyResources(this.buttonRemovePrefilledRecipe, "buttonRemovePrefilledRecipe");
			this.buttonRemovePrefilledRecipe.Name = "buttonRemovePrefilledRecipe";
			this.buttonRemovePrefilledRecipe.Click += new System.EventHandler(this.buttonRemovePrefilledRecipe_Click);
			// 
			// buttonEditRecipePrefilling
			// 
			resources.ApplyResources(this.buttonEditRecipePrefilling, "buttonEditRecipePrefilling");
			this.buttonEditRecipePrefilling.Name = "buttonEditRecipePrefilling";
			this.buttonEditRecipePrefilling.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.buttonEditRecipePrefilling.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.buttonEditRecipePrefilling.Click += new System.EventHandler(this.buttonEditRecipePrefilling_Click);
			// 
			// labelBucketTara
			// 
			resources.ApplyResources(this.labelBucketTara, "labelBucketTara");
			this.labelBucketTara.Name = "labelBucketTara";
			// 
			// labelControl8
			// 
			resources.ApplyResources(this.labelControl8, "labelControl8");
			this.labelControl8.Name = "labelControl8";
			// 
			// labelPrefilled
			// 
			resources.ApplyResources(this.labelPrefilled, "labelPrefilled");
			this.labelPrefilled.Name = "labelPrefilled";
			// 
			// labelControl7
			// 
			resources.ApplyResources(this.labelControl7, "labelControl7");
			this.labelControl7.Name = "labelControl7";
			// 
			// checkEditMakeRecipeEditable
			// 
			resources.ApplyResources(this.checkEditMakeRecipeEditable, "checkEditMakeRecipeEditable");
			this.checkEditMakeRecipeEditable.Name = "checkEditMakeRecipeEditable";
			this.checkEditMakeRecipeEditable.Properties.Caption = resources.GetString("checkEditMakeRecipeEditable.Properties.Caption");
			// 
			// snapSpinEditPrefilledTolerance
			// 
			this.snapSpinEditPrefilledTolerance.DoubleValue = 0D;
			resources.ApplyResources(this.snapSpinEditPrefilledTolerance, "snapSpinEditPrefilledTolerance");
			this.snapSpinEditPrefilledTolerance.Name = "snapSpinEditPrefilledTolerance";
			this.snapSpinEditPrefilledTolerance.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.snapSpinEditPrefilledTolerance.Properties.DisplayFormat.FormatString = "##0";
			this.snapSpinEditPrefilledTolerance.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.snapSpinEditPrefilledTolerance.Properties.EditFormat.FormatString = "##0";
			this.snapSpinEditPrefilledTolerance.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.snapSpinEditPrefilledTolerance.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
			// 
			// labelCapacity
			// 
			resources.ApplyResources(this.labelCapacity, "labelCapacity");
			this.labelCapacity.Name = "labelCapacity";
			// 
			// snapSpinEditBucketTara
			// 
			this.snapSpinEditBucketTara.DoubleValue = 0D;
			resources.ApplyResources(this.snapSpinEditBucketTara, "snapSpinEditBucketTara");
			this.snapSpinEditBucketTara.Name = "snapSpinEditBucketTara";
			this.snapSpinEditBucketTara.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.snapSpinEditBucketTara.Properties.DisplayFormat.FormatString = "0.###";
			this.snapSpinEditBucketTara.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.snapSpinEditBucketTara.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.snapSpinEditBucketTara.Properties.MaxValue = new decimal(new int[] {
            99999999,
            0,
            0,
            0});
			// 
			// labelRecipeOfPrefilling
			// 
			resources.ApplyResources(this.labelRecipeOfPrefilling, "labelRecipeOfPrefilling");
			this.labelRecipeOfPrefilling.Name = "labelRecipeOfPrefilling";
			// 
			// snapSpinEditPrefilled
			// 
			this.snapSpinEditPrefilled.DoubleValue = 0D;
			resources.ApplyResources(this.snapSpinEditPrefilled, "snapSpinEditPrefilled");
			this.snapSpinEditPrefilled.Name = "snapSpinEditPrefilled";
			this.snapSpinEditPrefilled.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.snapSpinEditPrefilled.Properties.DisplayFormat.FormatString = "0.###";
			this.snapSpinEditPrefilled.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.snapSpinEditPrefilled.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.snapSpinEditPrefilled.Properties.MaxValue = new decimal(new int[] {
            99999999,
            0,
            0,
            0});
			this.snapSpinEditPrefilled.Validating += new System.ComponentModel.CancelEventHandler(this.snapSpinEditPrefilled_Validating);
			// 
			// checkEditGetPrefilledFromBalance
			// 
			resources.ApplyResources(this.checkEditGetPrefilledFromBalance, "checkEditGetPrefilledFromBalance");
			this.checkEditGetPrefilledFromBalance.Name = "checkEditGetPrefilledFromBalance";
			this.checkEditGetPrefilledFromBalance.Properties.Caption = resources.GetString("checkEditGetPrefilledFromBalance.Properties.Caption");
			// 
			// snapSpinEditMinimum
			// 
			this.snapSpinEditMinimum.DoubleValue = 0D;
			resources.ApplyResources(this.snapSpinEditMinimum, "snapSpinEditMinimum");
			this.snapSpinEditMinimum.Name = "snapSpinEditMinimum";
			this.snapSpinEditMinimum.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.snapSpinEditMinimum.Properties.DisplayFormat.FormatString = "0.###";
			this.snapSpinEditMinimum.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.snapSpinEditMinimum.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.snapSpinEditMinimum.Properties.MaxValue = new decimal(new int[] {
            99999999,
            0,
            0,
            0});
			this.snapSpinEditMinimum.Validating += new System.ComponentModel.CancelEventHandler(this.snapSpinEditMinimum_Validating);
			// 
			// labelPrefilledTolerance
			// 
			resources.ApplyResources(this.labelPrefilledTolerance, "labelPrefilledTolerance");
			this.labelPrefilledTolerance.Name = "labelPrefilledTolerance";
			// 
			// snapSpinEditCapacity
			// 
			this.snapSpinEditCapacity.DoubleValue = 0D;
			resources.ApplyResources(this.snapSpinEditCapacity, "snapSpinEditCapacity");
			this.snapSpinEditCapacity.Name = "snapSpinEditCapacity";
			this.snapSpinEditCapacity.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.snapSpinEditCapacity.Properties.DisplayFormat.FormatString = "0.###";
			this.snapSpinEditCapacity.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.snapSpinEditCapacity.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.snapSpinEditCapacity.Properties.MaxValue = new decimal(new int[] {
            99999999,
            0,
            0,
            0});
			this.snapSpinEditCapacity.Validating += new System.ComponentModel.CancelEventHandler(this.snapSpinEditCapacity_Validating);
			// 
			// labelMinimum
			// 
			resources.ApplyResources(this.labelMinimum, "labelMinimum");
			this.labelMinimum.Name = "labelMinimum";
			// 
			// CanConfigurationControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupControlLabels);
			this.Controls.Add(this.groupControlBucketBulkType);
			this.Name = "CanConfigurationControl";
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControlLabels)).EndInit();
			this.groupControlLabels.ResumeLayout(false);
			this.groupControlLabels.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkEditLocalDefaults.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.snapSpinEditAdditionalLabels.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.snapSpinEditLabelsPerCan.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditAutoPrintLabels.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControlBucketBulkType)).EndInit();
			this.groupControlBucketBulkType.ResumeLayout(false);
			this.groupControlBucketBulkType.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.buttonEditRecipePrefilling.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditMakeRecipeEditable.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.snapSpinEditPrefilledTolerance.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.snapSpinEditBucketTara.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.snapSpinEditPrefilled.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditGetPrefilledFromBalance.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.snapSpinEditMinimum.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.snapSpinEditCapacity.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		Selratia.Biz.Datasets.TintingDS.CanDataRow  canDataRow;
		Selratia.Biz.Interfaces.IDataBrowser dataBrowser;

    /// <summary>
    /// Litres per shot, shared by both conversion helpers. A value whose square is not above 1E-10
    /// turns off only the litre-to-shot direction.
    /// </summary>
    private static double litersPerShot = 0.0007700520833333;

    /// <summary>
    /// Created in InitializeComponent as the owner of the error provider and released in Dispose.
    /// </summary>
    private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.GroupControl groupControlBucketBulkType;
		private DevExpress.XtraEditors.LabelControl labelControl8;
		private DevExpress.XtraEditors.LabelControl labelControl7;
		private Selratia.Controls.UI.SnapSpinEdit snapSpinEditPrefilledTolerance;
		private Selratia.Controls.UI.SnapSpinEdit snapSpinEditBucketTara;
		private Selratia.Controls.UI.SnapSpinEdit snapSpinEditPrefilled;
		private Selratia.Controls.UI.SnapSpinEdit snapSpinEditMinimum;
		private Selratia.Controls.UI.SnapSpinEdit snapSpinEditCapacity;
		private DevExpress.XtraEditors.LabelControl labelMinimum;
		private DevExpress.XtraEditors.LabelControl labelPrefilledTolerance;
		private DevExpress.XtraEditors.CheckEdit checkEditGetPrefilledFromBalance;
		private DevExpress.XtraEditors.LabelControl labelRecipeOfPrefilling;
		private DevExpress.XtraEditors.LabelControl labelCapacity;
		private DevExpress.XtraEditors.CheckEdit checkEditMakeRecipeEditable;
		private DevExpress.XtraEditors.LabelControl labelPrefilled;
		private DevExpress.XtraEditors.LabelControl labelBucketTara;
		private DevExpress.XtraEditors.GroupControl groupControlLabels;
		private Selratia.Controls.UI.SnapSpinEdit snapSpinEditAdditionalLabels;
		private Selratia.Controls.UI.SnapSpinEdit snapSpinEditLabelsPerCan;
		private DevExpress.XtraEditors.CheckEdit checkEditAutoPrintLabels;
		private DevExpress.XtraEditors.LabelControl labelAdditionalLabels;
		private DevExpress.XtraEditors.LabelControl labelNoOfLabels;
		DevExpress.XtraEditors.ButtonEdit buttonEditRecipePrefilling;
    private System.Windows.Forms.ErrorProvider errorProvider;
    private DevExpress.XtraEditors.SimpleButton buttonRemovePrefilledRecipe;
    private DevExpress.XtraEditors.CheckEdit checkEditLocalDefaults;
  }
}

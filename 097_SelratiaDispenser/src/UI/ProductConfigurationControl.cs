/*
 * Edits one product's configuration row inside a user control. PropagateData copies the row's
 * name, folder, colorant set, dosage unit, display flags and cost flags into the editors, and
 * CollectData writes them back and then saves the custom properties. The row comes in through
 * CanDataRow, which also feeds the embedded can configuration control and, for a non-null row,
 * builds a CanDataImpl for the same OID so the custom properties editor can be filled. The
 * product's binder list is loaded from the repository on first need, cached in canDataBinders and
 * shared with the multiple-binder dialog. Folder and name edits raise NameChanged so listeners can
 * reread FullName. CanDataRow, and DataBrowser for the dialogs, must be set before PropagateData,
 * CollectData or any click handler runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using log4net;

using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Tinting;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Framework.Enum;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Services;
using Selratia.Services.Colorants;
using Selratia.Services.UnitUtils;

using Selratia.Controls.UI;
using Selratia.BusinessObject;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.Windows;

namespace Selratia.Dispenser.UI
{
    public class ProductConfigurationControl : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Row being edited. Almost every method dereferences it without a null check, so it must
        /// be assigned first.
        /// </summary>
        private Selratia.Biz.Datasets.TintingDS.CanDataRow canDataRow;
        private IDataBrowser dataBrowser;
        private static readonly ILog Log = LogManager.GetLogger(typeof(ProductConfigurationControl));
        /// <summary>
        /// Shared by all instances. It maps a dosage unit to its formulation type, both for the
        /// label and for the value stored in CollectData.
        /// </summary>
        protected static readonly IUnitHelper UnitHelper = new UnitHelper();

        private DevExpress.XtraEditors.LabelControl labelColorantSet;
        private DevExpress.XtraEditors.ButtonEdit buttonEditColorantSet;
        private DevExpress.XtraEditors.LabelControl labelProdcutName;
        private DevExpress.XtraEditors.GroupControl groupControlDisplaySettings;
        private DevExpress.XtraEditors.LabelControl labelNoOfDecimals;
        private DevExpress.XtraEditors.CheckEdit checkEditCorrPrefilledPercent;
        private DevExpress.XtraEditors.CheckEdit checkEditInitialPrefilledPercent;
        private SnapSpinEdit snapSpinEditDecimalsAbsolute;
        private DevExpress.XtraEditors.TextEdit textEditProductName;
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.LabelControl labelBatchCorrection;
        private DevExpress.XtraEditors.LabelControl labelInitialDispensing;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.CheckEdit checkEditCorrTotalAbsolute;
        private DevExpress.XtraEditors.CheckEdit checkEditInitialTotalAbsolute;
        private DevExpress.XtraEditors.CheckEdit checkEditCorrDispenseAbsolute;
        private DevExpress.XtraEditors.CheckEdit checkEditInitialDispenseAbsolute;
        private DevExpress.XtraEditors.CheckEdit checkEditCorrPrefilledAbsolute;
        private DevExpress.XtraEditors.CheckEdit checkEditInitialPrefilledAbsolute;
        private DevExpress.XtraEditors.CheckEdit checkEditCorrTotalPercent;
        private DevExpress.XtraEditors.CheckEdit checkEditInitialTotalPercent;
        private DevExpress.XtraEditors.CheckEdit checkEditCorrDispensePercent;
        private DevExpress.XtraEditors.CheckEdit checkEditInitialDispensePercent;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.CheckEdit checkEditBulkProduction;
        private DevExpress.XtraEditors.CheckEdit checkEditBucketProduction;
        private DevExpress.XtraEditors.LabelControl labelDosageUnit;
        private DevExpress.XtraEditors.LabelControl labelFormulationType;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditDosageUnit;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.PanelControl panelControl3;
        private DevExpress.XtraEditors.PanelControl panelControl2;
        private SnapSpinEdit snapSpinEditDecimalsPercentage;
        private DevExpress.XtraEditors.LabelControl labelControl10;
        private DevExpress.XtraEditors.LabelControl labelControl11;
        private DevExpress.XtraEditors.ButtonEdit buttonEditFolder;
        private ErrorProvider errorProvider;
        private DevExpress.XtraEditors.CheckEdit checkEditUseLocalDisplayDefaults;
        private DevExpress.XtraEditors.CheckEdit checkEditShowDispensedCost;
        private DevExpress.XtraEditors.CheckEdit checkEditShowRecipeCost;
        private DevExpress.XtraEditors.CheckEdit checkEditShowProductionCost;
        private DevExpress.XtraEditors.LabelControl labelControl12;
        private IngredientLookup lookUpEditBinders;
        private CanConfigurationControl canConfigurationControl;
        private DevExpress.XtraEditors.ButtonEdit buttonEditPrefilledBinderAmounts;
        private DevExpress.XtraEditors.LabelControl labelControMultipleBinder;
        private DevExpress.XtraEditors.GroupControl groupControlCustomProperties;
        private CustomPropertiesControl customPropertiesControl;

        /// <summary>
        /// Raised when the product name text changes and after a folder is picked, since both feed
        /// FullName.
        /// </summary>
        public event EventHandler NameChanged;

        /// <summary>
        /// Created by the object factory and replaced when the binder button is clicked, or when a
        /// colorant set change finds it missing or disposed.
        /// </summary>
        private MultipleBinderSelectionForm multipleBinderSelectionForm;
        /// <summary>
        /// Wraps the same OID as canDataRow. It is used for custom properties and as the key when
        /// the binder list is loaded.
        /// </summary>
        private Selratia.Biz.Tinting.CanDataImpl canData;

        private readonly ICanDataRepository canDataRepository;
        /// <summary>
        /// Cached binders of the product. Null means "not loaded yet": each consumer calls
        /// InitCanDataBinderList only in that case, so edits held in the list are not overwritten
        /// by a reload.
        /// </summary>
        List<CanData_Binder> canDataBinders;

        public ProductConfigurationControl()
        {
             InitializeComponent();

            // Must come after InitializeComponent, which sets ShowOnlyBinders to false; reversing
            // the order would list all ingredients.
            lookUpEditBinders.ShowOnlyBinders = true;

            // With the null-conditional call, both fields stay null when no object factory is
            // registered. PropagateData and CollectData check the form for null before touching
            // it.
            this.multipleBinderSelectionForm = ServiceLocator.ObjectFactory?.Create<MultipleBinderSelectionForm>();
            this.canDataRepository = ServiceLocator.ObjectFactory?.Create<ICanDataRepository>();

            if (this.canDataRow != null)
            {
                this.canData = new CanDataImpl(this.canDataRow.CanData_OID);
                UpdateCustomProperties();

                InitCanDataBinderList(this.canDataRow.CanData_OID);
            }
        }

        private void ComboBoxEditDosageUnitSelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The combo's selected index is cast straight to DOSAGE_UNIT_WITH_SHOTS, so the nine
            // combo items must stay in the enum's order. This handler also runs when PropagateData
            // assigns SelectedIndex, keeping the label in step with the loaded row.
            var ft = new FormulationType(UnitHelper.GetFormulationTypeFromDosageUnit((DOSAGE_UNIT_WITH_SHOTS)comboBoxEditDosageUnit.SelectedIndex));
            this.labelFormulationType.Text = ft.ToString();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Selratia.Biz.Datasets.TintingDS.CanDataRow CanDataRow
        {
            [System.Diagnostics.DebuggerStepThrough]
            set {
                // The cached binders are dropped only for a different row. Reassigning the same
                // row keeps any unsaved binder edits.
                if (value != this.canDataRow)
                    this.canDataBinders = null;
                this.canDataRow = value;
                // The embedded can configuration control always works on the same row as this
                // control.
                this.canConfigurationControl.CanDataRow = value;

                if (this.canDataRow != null)
                {
                    // A new CanDataImpl is created on every non-null assignment, even for the same
                    // row, and the custom properties editor is refilled from it.
                    this.canData = new CanDataImpl(this.canDataRow.CanData_OID);
                    UpdateCustomProperties();
                }
            }
            [System.Diagnostics.DebuggerStepThrough]
            get { return this.canDataRow; }
        }

        /// <summary>
        /// Assigning a list pushes it into the binder dialog and refreshes the button text from the
        /// dialog. This needs multipleBinderSelectionForm to exist.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<CanData_Binder> CanDataBinders
        {
            set
            {
                this.canDataBinders = value;
                this.multipleBinderSelectionForm.CanDataBinders = this.canDataBinders;
                this.buttonEditPrefilledBinderAmounts.Text = this.multipleBinderSelectionForm.LoadDisplayText();
            }
            get { return this.canDataBinders; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IDataBrowser DataBrowser
        {
            [System.Diagnostics.DebuggerStepThrough]
            set {
                this.dataBrowser = value;

                // The can configuration control shares this browser; the folder and colorant set
                // dialogs also receive it.
                this.canConfigurationControl.DataBrowser = this.dataBrowser;
            }
            [System.Diagnostics.DebuggerStepThrough]
            get { return this.dataBrowser; }
        }

        public void PropagateData()
        {
            try
            {
                this.textEditProductName.Text = this.canDataRow.Name;
                this.checkEditUseLocalDisplayDefaults.Checked = canDataRow.UseLocalDisplayDefaults;
                // Each spin edit is loaded from its own decimals setting.
                this.snapSpinEditDecimalsAbsolute.IntValue = canDataRow.NumberOfDecimals;
                this.snapSpinEditDecimalsPercentage.IntValue = canDataRow.NumberOfDecimalsPercent;
                // Each display setting is a DISPENSING_MODE flag value with one checkbox per mode.
                // For example, a ShowTotalAmountEnum holding only INITIAL checks the initial box
                // and clears the batch correction box.
                this.checkEditCorrTotalAbsolute.Checked = canDataRow.ShowTotalAmountEnum.Has(DISPENSING_MODE.BATCH_CORRECTION);
                this.checkEditInitialTotalAbsolute.Checked = canDataRow.ShowTotalAmountEnum.Has(DISPENSING_MODE.INITIAL);
                this.checkEditCorrDispenseAbsolute.Checked = canDataRow.ShowDispenseAmountEnum.Has(DISPENSING_MODE.BATCH_CORRECTION);
                this.checkEditInitialDispenseAbsolute.Checked = canDataRow.ShowDispenseAmountEnum.Has(DISPENSING_MODE.INITIAL);
                this.checkEditCorrPrefilledAbsolute.Checked = canDataRow.ShowPrefilledAmountEnum.Has(DISPENSING_MODE.BATCH_CORRECTION);
                this.checkEditInitialPrefilledAbsolute.Checked = canDataRow.ShowPrefilledAmountEnum.Has(DISPENSING_MODE.INITIAL);
                this.checkEditCorrTotalPercent.Checked = canDataRow.ShowTotalPercentageEnum.Has(DISPENSING_MODE.BATCH_CORRECTION);
                this.checkEditInitialTotalPercent.Checked = canDataRow.ShowTotalPercentageEnum.Has(DISPENSING_MODE.INITIAL);
                this.checkEditCorrDispensePercent.Checked = canDataRow.ShowDispensePercentageEnum.Has(DISPENSING_MODE.BATCH_CORRECTION);
                this.checkEditInitialDispensePercent.Checked = canDataRow.ShowDispensePercentageEnum.Has(DISPENSING_MODE.INITIAL);
                this.checkEditCorrPrefilledPercent.Checked = canDataRow.ShowPrefilledPercentageEnum.Has(DISPENSING_MODE.BATCH_CORRECTION);
                this.checkEditInitialPrefilledPercent.Checked = canDataRow.ShowPrefilledPercentageEnum.Has(DISPENSING_MODE.INITIAL);
                // Assigning the index raises the dosage unit handler, which refreshes the
                // formulation type label.
                this.comboBoxEditDosageUnit.SelectedIndex = canDataRow.DosageUnit;
                // A null production or recipe cost flag counts as shown, but a null dispensed cost
                // flag counts as hidden. A row with all three nulls therefore checks the first two
                // boxes and leaves the third clear.
                this.checkEditShowProductionCost.Checked = canDataRow.IsShowProductionCostNull() || canDataRow.ShowProductionCost;
                this.checkEditShowRecipeCost.Checked = canDataRow.IsShowRecipeCostNull() || canDataRow.ShowRecipeCost;
                this.checkEditShowDispensedCost.Checked = !canDataRow.IsShowDispensedCostNull() && canDataRow.ShowDispensedCost;
                canConfigurationControl.PropagateData();
                UpdateFolderName();
                // True restores the row's stored Binder_OID into the binder lookup; only this
                // initial load does so.
                UpdateColorantSetName(true);

                // Binder handling needs a colorant set on the row and a live dialog; otherwise the
                // button text is left unchanged.
                if (!this.canDataRow.IsColorantSet_OIDNull() && (this.multipleBinderSelectionForm != null) && !this.multipleBinderSelectionForm.IsDisposed)
                {
                    this.multipleBinderSelectionForm.ColorantSetOid = this.canDataRow.ColorantSet_OID;

                    // Binders are loaded from the repository only once per product row. Later calls
                    // reuse the list, so edits made in the dialog survive repeated propagate and
                    // collect calls.
                    if (this.canDataBinders == null)
                        InitCanDataBinderList(this.canData.OID);

                    this.multipleBinderSelectionForm.CanDataBinders = this.canDataBinders;
                    this.buttonEditPrefilledBinderAmounts.Text = this.multipleBinderSelectionForm.LoadDisplayText();
                }
            }
            catch (Exception ex)
            {
                // The error is logged here and rethrown unchanged, so callers still see the
                // failure.
                Log.Error("PropagateData error: ", ex);
                throw;
            }
        }

        public bool CollectData()
        {
            // The editor text goes to both Name and ProductName.
            this.canDataRow.Name = this.textEditProductName.Text;
            this.canDataRow.ProductName = this.textEditProductName.Text;
            this.canDataRow.UseLocalDisplayDefaults = this.checkEditUseLocalDisplayDefaults.Checked;
            canDataRow.NumberOfDecimals = snapSpinEditDecimalsAbsolute.IntValue;
            canDataRow.NumberOfDecimalsPercent = snapSpinEditDecimalsPercentage.IntValue;
            // Set returns the updated flag value, which must be assigned back. The second call
            // starts from the first call's result, so both modes end up in one value. For example,
            // batch checked and initial clear leaves only BATCH_CORRECTION set.
            canDataRow.ShowTotalAmountEnum = canDataRow.ShowTotalAmountEnum.Set(DISPENSING_MODE.BATCH_CORRECTION, checkEditCorrTotalAbsolute.Checked);
            canDataRow.ShowTotalAmountEnum = canDataRow.ShowTotalAmountEnum.Set(DISPENSING_MODE.INITIAL, checkEditInitialTotalAbsolute.Checked);
            canDataRow.ShowDispenseAmountEnum = canDataRow.ShowDispenseAmountEnum.Set(DISPENSING_MODE.BATCH_CORRECTION, checkEditCorrDispenseAbsolute.Checked);
            canDataRow.ShowDispenseAmountEnum = canDataRow.ShowDispenseAmountEnum.Set(DISPENSING_MODE.INITIAL, checkEditInitialDispenseAbsolute.Checked);
            canDataRow.ShowPrefilledAmountEnum = canDataRow.ShowPrefilledAmountEnum.Set(DISPENSING_MODE.BATCH_CORRECTION, checkEditCorrPrefilledAbsolute.Checked);
            canDataRow.ShowPrefilledAmountEnum = canDataRow.ShowPrefilledAmountEnum.Set(DISPENSING_MODE.INITIAL, checkEditInitialPrefilledAbsolute.Checked);
            canDataRow.ShowTotalPercentageEnum = canDataRow.ShowTotalPercentageEnum.Set(DISPENSING_MODE.BATCH_CORRECTION, this.checkEditCorrTotalPercent.Checked);
            canDataRow.ShowTotalPercentageEnum = canDataRow.ShowTotalPercentageEnum.Set(DISPENSING_MODE.INITIAL, this.checkEditInitialTotalPercent.Checked);
            canDataRow.ShowDispensePercentageEnum = canDataRow.ShowDispensePercentageEnum.Set(DISPENSING_MODE.BATCH_CORRECTION, this.checkEditCorrDispensePercent.Checked);
            canDataRow.ShowDispensePercentageEnum = canDataRow.ShowDispensePercentageEnum.Set(DISPENSING_MODE.INITIAL, this.checkEditInitialDispensePercent.Checked);
            canDataRow.ShowPrefilledPercentageEnum = canDataRow.ShowPrefilledPercentageEnum.Set(DISPENSING_MODE.BATCH_CORRECTION, this.checkEditCorrPrefilledPercent.Checked);
            canDataRow.ShowPrefilledPercentageEnum = canDataRow.ShowPrefilledPercentageEnum.Set(DISPENSING_MODE.INITIAL, this.checkEditInitialPrefilledPercent.Checked);
            canDataRow.DosageUnit = this.comboBoxEditDosageUnit.SelectedIndex;
            // The formulation type is never edited directly; it is always derived from the chosen
            // dosage unit, so the two cannot disagree.
            FORMULATION_TYPE formulationType = UnitHelper.GetFormulationTypeFromDosageUnit((DOSAGE_UNIT_WITH_SHOTS)canDataRow.DosageUnit);
            canDataRow.FormulationType = ((int)formulationType);
            canDataRow.ShowProductionCost = checkEditShowProductionCost.Checked;
            canDataRow.ShowRecipeCost = checkEditShowRecipeCost.Checked;
            // Cost flags are written as plain booleans, so a null read by PropagateData becomes an
            // explicit value here.
            canDataRow.ShowDispensedCost = checkEditShowDispensedCost.Checked;
            
            canConfigurationControl.CollectData();

            // Same refresh as in PropagateData, so the binder button text matches the list that is
            // about to be saved.
            if (!this.canDataRow.IsColorantSet_OIDNull() && (this.multipleBinderSelectionForm != null) && !this.multipleBinderSelectionForm.IsDisposed)
            {
                multipleBinderSelectionForm.ColorantSetOid = canDataRow.ColorantSet_OID;

                if (this.canDataBinders == null)
                    InitCanDataBinderList(this.canData.OID);

                multipleBinderSelectionForm.CanDataBinders = this.canDataBinders;
                buttonEditPrefilledBinderAmounts.Text = multipleBinderSelectionForm.LoadDisplayText();
            }

            // The row fields above are written whatever the custom properties check returns. Only
            // the property save depends on it, and the return value reports that result to the
            // caller.
            if (this.customPropertiesControl.CollectData())
            {
                this.canData.Properties.Save();
                return true;
            }
            return false;
        }

        private void ButtonEditFolderClick(object sender, System.EventArgs e)
        {
            ConfigurationGetCanFolder getCanFolder = new ConfigurationGetCanFolder(this.dataBrowser);
            // The row supplies its folder OID here without a null check.
            Guid folderGuid = this.canDataRow.FolderOID_noNullProblems;
            getCanFolder.FolderGuid = folderGuid;
            // Cancel leaves the row untouched. Any other result applies the dialog's choice.
            if (getCanFolder.ShowDialog() != DialogResult.Cancel)
            {
                // An empty Guid from the dialog means "no folder", so the OID is set to null
                // rather than stored as zeros.
                if (getCanFolder.FolderGuid == Guid.Empty)
                {
                    this.canDataRow.SetDefaultFolder_OIDNull();
                }
                else
                {
                    this.canDataRow.DefaultFolder_OID = getCanFolder.FolderGuid;
                    this.canDataRow.DefaultFolderName = getCanFolder.FolderName;
                }
                UpdateFolderName();
                // FullName includes the folder text, so listeners are notified after a folder
                // change as well as after a name change.
                FireNameChanged();
            }
        }

        private void UpdateFolderName()
        {
            // A null folder OID shows the localized "NONE" literal; otherwise the stored folder
            // name is shown.
            if (this.canDataRow.IsDefaultFolder_OIDNull())
            {
                this.buttonEditFolder.Text = Literals.Instance["NONE"];
            }
            else this.buttonEditFolder.Text = this.canDataRow.DefaultFolderName;
        }

        private void ButtonEditColorantSetClick(object sender, System.EventArgs e)
        {
            ConfigurationGetColorantSet getColorantSet = new ConfigurationGetColorantSet(dataBrowser);
            // A null colorant set is passed to the dialog as an empty Guid, which the dialog also
            // returns for "no selection".
            Guid colorantSetOid = this.canDataRow.IsColorantSet_OIDNull() ? Guid.Empty : this.canDataRow.ColorantSet_OID;
            getColorantSet.ColorantSetOID = colorantSetOid;
            if (getColorantSet.ShowDialog() != DialogResult.Cancel)
            {
                // Nothing happens when the same set is confirmed, so the existing binder selection
                // and result survive.
                if (colorantSetOid != getColorantSet.ColorantSetOID)
                {
                    if (getColorantSet.ColorantSetOID == Guid.Empty)
                    {
                        // Clearing the set clears its name too, so UpdateColorantSetName takes its
                        // "none" branch instead of the missing-name warning.
                        this.canDataRow.SetColorantSet_OIDNull();
                        this.canDataRow.SetColorantSetNameNull();
                    }
                    else
                    {
                        this.canDataRow.ColorantSet_OID = getColorantSet.ColorantSetOID;
                        this.canDataRow.ColorantSetName = getColorantSet.ColorantSetName;
                    }

                    // Recreates the dialog when it was never created or has been disposed, so the
                    // clearing step below has a form to work on.
                    if (this.multipleBinderSelectionForm == null || this.multipleBinderSelectionForm.IsDisposed)
                    {
                        this.multipleBinderSelectionForm = ServiceLocator.ObjectFactory.Create<MultipleBinderSelectionForm>();

                        if (this.canDataBinders == null)
                            InitCanDataBinderList(this.canData.OID);

                        multipleBinderSelectionForm.CanDataBinders = this.canDataBinders;
                    }

                    // A new colorant set invalidates the multiple-binder choice. The dialog's
                    // selection is cleared, and the control's cache then takes the dialog's list.
                    this.multipleBinderSelectionForm.ClearMultipleBinderSelection();
                    this.canDataBinders = this.multipleBinderSelectionForm.CanDataBinders;
                    this.buttonEditPrefilledBinderAmounts.Text = this.multipleBinderSelectionForm.LoadDisplayText();

                    // False clears the binder lookup. Through its EditValueChanged handler, this
                    // also sets the row's Binder_OID to null.
                    UpdateColorantSetName(false);
                    // The row's result reference is dropped once the colorant set changes, and the
                    // can control then refreshes its prefilled name.
                    this.canDataRow.SetResult_OIDNull();
                    this.canConfigurationControl.UpdatePrefilledName();

                    // Only when a set remains selected is the dialog pointed at it and the button
                    // text refreshed; choosing "none" leaves the cleared text.
                    if (!this.canDataRow.IsColorantSet_OIDNull() && (this.multipleBinderSelectionForm != null) && !this.multipleBinderSelectionForm.IsDisposed)
                    {
                        this.multipleBinderSelectionForm.ColorantSetOid = this.canDataRow.ColorantSet_OID;

                        if (this.canDataBinders == null)
                            InitCanDataBinderList(this.canData.OID);

                        this.multipleBinderSelectionForm.CanDataBinders = this.canDataBinders;
                        this.buttonEditPrefilledBinderAmounts.Text = this.multipleBinderSelectionForm.LoadDisplayText();
                    }
                }
            }
        }

        /// <summary>
        /// Shows the colorant set name and enables the binder editors only when the row has a
        /// non-empty set OID and a stored name. For example, an OID with a null name shows a
        /// warning plus "NONE", and both binder editors are disabled.
        /// </summary>
        private void UpdateColorantSetName(bool initialLoad)
        {
            // A set OID of Guid.Empty is treated the same as a null OID.
            if (this.canDataRow.IsColorantSet_OIDNull() || this.canDataRow.ColorantSet_OID == Guid.Empty )
            {
                buttonEditColorantSet.Text = Literals.Instance["NONE"];
                this.lookUpEditBinders.Enabled = false;
                this.lookUpEditBinders.Colorantset = Guid.Empty;
                this.buttonEditPrefilledBinderAmounts.Enabled = false;
            }
            else if (this.canDataRow.IsColorantSetNameNull())
            {
                // The warning text is the localized message followed by the OID that could not be
                // resolved.
                var error = LiteralsResx.CANNOT_FIND_COLORANT_SET + " " + this.canDataRow.ColorantSet_OID.ToString();
                MessageBoxHelper.Instance.Warning(error);
                buttonEditColorantSet.Text = Literals.Instance["NONE"];
                this.lookUpEditBinders.Enabled = false;
                this.lookUpEditBinders.Colorantset = Guid.Empty;
                this.buttonEditPrefilledBinderAmounts.Enabled = false;
            }
            else
            {
                buttonEditColorantSet.Text = this.canDataRow.ColorantSetName;
                // The lookup's colorant set decides which binders it offers, so it is updated
                // before the lookup is enabled.
                this.lookUpEditBinders.Colorantset = this.canDataRow.ColorantSet_OID;
                this.lookUpEditBinders.Enabled = true;
                this.buttonEditPrefilledBinderAmounts.Enabled = true;
            }

            // A stored binder is restored only on the initial load. Any other call sets the lookup
            // to null, which also clears the row's binder through the change handler.
            if (initialLoad && !this.canDataRow.IsBinder_OIDNull())
            {
                this.lookUpEditBinders.EditValue = this.canDataRow.Binder_OID;
            }
            else this.lookUpEditBinders.EditValue = null;
        }

        private void TextEditProductNameValidating(object sender, System.ComponentModel.CancelEventArgs cancelEventArgs)
        {
            // An empty string removes any error icon shown next to the name field.
            this.errorProvider.SetError(this.textEditProductName, "");
        }

        public string FullName
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                // The folder part comes from the folder editor's text, which UpdateFolderName
                // keeps in step with the row. For example, folder "Interior" and name "White" give
                // "Interior/White"; with no folder the result is just "White".
                if (!this.canDataRow.IsDefaultFolder_OIDNull())
                {
                    sb.Append(this.buttonEditFolder.Text).Append("/");
                }
                sb.Append(this.textEditProductName.Text);
                return sb.ToString();
            }
        }

        private void TextEditProductNameEditValueChanged(object sender, EventArgs e)
        {
            FireNameChanged();
        }

        private void FireNameChanged()
        {
            // The event is skipped when it has no subscribers.
            if (NameChanged != null)
            {
                NameChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Seventeen editors are disabled while local display defaults are used. Their values are
        /// kept, and CollectData still writes them back to the row.
        /// </summary>
        private void CheckEditUseLocalDisplayDefaultsCheckedChanged(object sender, System.EventArgs e)
        {
            this.snapSpinEditDecimalsAbsolute.Enabled = !this.checkEditUseLocalDisplayDefaults.Checked;
            this.snapSpinEditDecimalsPercentage.Enabled = !this.checkEditUseLocalDisplayDefaults.Checked;
            this.checkEditCorrTotalAbsolute.Enabled = !this.checkEditUseLocalDisplayDefaults.Checked;
            this.checkEditInitialTotalAbsolute.Enabled = !this.checkEditUseLocalDisplayDefaults.Checked;
            this.checkEditCorrDispenseAbsolute.Enabled = !this.checkEditUseLocalDisplayDefaults.Checked;
            this.checkEditInitialDispenseAbsolute.Enabled = !this.checkEditUseLocalDisplayDefaults.Checked;
            this.checkEditCorrPrefilledAbsolute.Enabled = !this.checkEditUseLocalDisplayDefaults.Checked;
            this.checkEditInitialPrefilledAbsolute.Enabled = !this.checkEditUseLocalDisplayDefaults.Checked;
            this.checkEditCorrTotalPercent.Enabled = !this.checkEditUseLocalDisplayDefaults.Checked;
            this.checkEditInitialTotalPercent.Enabled = !this.checkEditUseLocalDisplayDefaults.Checked;
            this.checkEditCorrDispensePercent.Enabled = !this.checkEditUseLocalDisplayDefaults.Checked;
            this.checkEditInitialDispensePercent.Enabled = !this.checkEditUseLocalDisplayDefaults.Checked;
            this.checkEditCorrPrefilledPercent.Enabled = !this.checkEditUseLocalDisplayDefaults.Checked;
            this.checkEditInitialPrefilledPercent.Enabled = !this.checkEditUseLocalDisplayDefaults.Checked;
            this.checkEditShowProductionCost.Enabled = !this.checkEditUseLocalDisplayDefaults.Checked;
            this.checkEditShowRecipeCost.Enabled = !this.checkEditUseLocalDisplayDefaults.Checked;
            this.checkEditShowDispensedCost.Enabled = !this.checkEditUseLocalDisplayDefaults.Checked;
        }

        private void LookUpEditBindersEditValueChanged(object sender, System.EventArgs e)
        {
            // The lookup's value is turned into a Guid through its string form, so it must render
            // as a Guid. A null value stores a null Binder_OID.
            if (this.lookUpEditBinders != null && this.lookUpEditBinders.EditValue != null)
            {
                this.canDataRow.Binder_OID = new Guid(this.lookUpEditBinders.EditValue.ToString());
            }
            else this.canDataRow.SetBinder_OIDNull();
        }

        private void ButtonEditPrefilledBinderAmountsClick(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            // A new dialog is created on every click, so its state comes only from the colorant
            // set and the cached list passed in below.
            this.multipleBinderSelectionForm = ServiceLocator.ObjectFactory.Create<MultipleBinderSelectionForm>();

            // Without a colorant set on the row, the dialog keeps whatever colorant set it starts
            // with.
            if (!this.canDataRow.IsColorantSet_OIDNull())
                this.multipleBinderSelectionForm.ColorantSetOid = this.canDataRow.ColorantSet_OID;

            if (this.canDataBinders == null)
                InitCanDataBinderList(this.canData.OID);

            this.multipleBinderSelectionForm.CanDataBinders = this.canDataBinders;

            // Only OK takes the button text and the list back from the dialog. Any other result
            // leaves the field as it was.
            if (this.multipleBinderSelectionForm.ShowDialog(this) == DialogResult.OK)
            {
                this.buttonEditPrefilledBinderAmounts.Text = this.multipleBinderSelectionForm.LoadDisplayText();
                this.canDataBinders = this.multipleBinderSelectionForm.CanDataBinders;
            }

            // The wait cursor covers the loading and the modal dialog, and is reset after the
            // dialog closes.
            this.Cursor = Cursors.Default;
        }

        public void UpdateCustomProperties()
        {
            if (this.canData != null)
            {
                // The cast requires the properties container to be a CustomPropertyContainerImpl.
                // Its values are created if needed before its business object is handed to the
                // editor.
                var customPropertyContainerCanData = (CustomPropertyContainerImpl)this.canData.Properties;

                customPropertyContainerCanData.CreatePropertyValuesIfNeeded();
                customPropertiesControl.PropertiesBO = customPropertyContainerCanData.PropertiesBo;
                // Private properties are validated here, although the designer starts the control
                // with this turned off.
                customPropertiesControl.ValidatePrivateProperties = true;
                customPropertiesControl.Update();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CanDataImpl CanData
        {
            get { return this.canData; }
            set
            {
                this.canData = value;
                // Replacing the wrapper also refills the custom properties editor, just as the
                // CanDataRow setter does.
                this.UpdateCustomProperties();
            }
        }

        private void InitCanDataBinderList(Guid canDataOid)
        {
            // Starting from an empty list means a missing entity leaves an empty, non-null cache.
            // Later "== null" checks then do not query the repository again for the same row.
            this.canDataBinders = new List<CanData_Binder>();
            Selratia.Domain.DbEntities.TintingAggregate.CanData canDatas = this.canDataRepository.GetSingle(canDataOid, CancellationToken.None);

            if (canDatas == null)
                return;

            // The binders are copied into a new list, so the cache holds its own list rather than
            // the entity's collection.
            this.canDataBinders = canDatas.CanDataBinder.ToList();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only the designer container is disposed here; it owns the error provider.
            if( disposing && components != null )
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProductConfigurationControl));
            this.labelColorantSet = new DevExpress.XtraEditors.LabelControl();
            this.buttonEditColorantSet = new DevExpress.XtraEditors.ButtonEdit();
            this.labelProdcutName = new DevExpress.XtraEditors.LabelControl();
            this.textEditProductName = new DevExpress.XtraEditors.TextEdit();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.checkEditBulkProduction = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditBucketProduction = new DevExpress.XtraEditors.CheckEdit();
            this.labelDosageUnit = new DevExpress.XtraEditors.LabelControl();
            this.labelFormulationType = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEditDosageUnit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
            this.buttonEditFolder = new DevExpress.XtraEditors.ButtonEdit();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
            this.labelControMultipleBinder = new DevExpress.XtraEditors.LabelControl();
            this.buttonEditPrefilledBinderAmounts = new DevExpress.XtraEditors.ButtonEdit();
            this.groupControlDisplaySettings = new DevExpress.XtraEditors.GroupControl();
            this.checkEditShowDispensedCost = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditShowRecipeCost = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditShowProductionCost = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditUseLocalDisplayDefaults = new DevExpress.XtraEditors.CheckEdit();
            this.snapSpinEditDecimalsPercentage = new SnapSpinEdit();
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
            this.panelControl3 = new DevExpress.XtraEditors.PanelControl();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.checkEditCorrTotalAbsolute = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.checkEditInitialTotalAbsolute = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.checkEditCorrDispenseAbsolute = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditInitialPrefilledAbsolute = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditInitialDispenseAbsolute = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditCorrPrefilledAbsolute = new DevExpress.XtraEditors.CheckEdit();
            this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.checkEditInitialPrefilledPercent = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditCorrPrefilledPercent = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.checkEditInitialTotalPercent = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditCorrTotalPercent = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditCorrDispensePercent = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditInitialDispensePercent = new DevExpress.XtraEditors.CheckEdit();
            this.labelBatchCorrection = new DevExpress.XtraEditors.LabelControl();
            this.labelInitialDispensing = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.snapSpinEditDecimalsAbsolute = new SnapSpinEdit();
            this.labelNoOfDecimals = new DevExpress.XtraEditors.LabelControl();
            this.lookUpEditBinders = new IngredientLookup();
            this.groupControlCustomProperties = new DevExpress.XtraEditors.GroupControl();
            this.customPropertiesControl = new Selratia.Controls.UI.CustomPropertiesControl();
            this.canConfigurationControl = new Selratia.Dispenser.UI.CanConfigurationControl();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditColorantSet.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditProductName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditBulkProduction.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditBucketProduction.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditDosageUnit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditFolder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditPrefilledBinderAmounts.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlDisplaySettings)).BeginInit();
            this.groupControlDisplaySettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowDispensedCost.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowRecipeCost.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowProductionCost.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUseLocalDisplayDefaults.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.snapSpinEditDecimalsPercentage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).BeginInit();
            this.panelControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditCorrTotalAbsolute.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditInitialTotalAbsolute.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditCorrDispenseAbsolute.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditInitialPrefilledAbsolute.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditInitialDispenseAbsolute.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditCorrPrefilledAbsolute.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
            this.panelControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditInitialPrefilledPercent.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditCorrPrefilledPercent.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditInitialTotalPercent.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditCorrTotalPercent.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditCorrDispensePercent.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditInitialDispensePercent.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.snapSpinEditDecimalsAbsolute.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lookUpEditBinders.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlCustomProperties)).BeginInit();
            this.groupControlCustomProperties.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelColorantSet
            // 
            resources.ApplyResources(this.labelColorantSet, "labelColorantSet");
            this.labelColorantSet.Name = "labelColorantSet";
            // 
            // buttonEditColorantSet
            // 
            resources.ApplyResources(this.buttonEditColorantSet, "buttonEditColorantSet");
            this.buttonEditColorantSet.Name = "buttonEditColorantSet";
            this.buttonEditColorantSet.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditColorantSet.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.buttonEditColorantSet.Click += new System.EventHandler(this.ButtonEditColorantSetClick);
            // 
            // labelProdcutName
            // 
            resources.ApplyResources(this.labelProdcutName, "labelProdcutName");
            this.labelProdcutName.Name = "labelProdcutName";
            // 
            // textEditProductName
            // 
            resources.ApplyResources(this.textEditProductName, "textEditProductName");
            this.textEditProductName.Name = "textEditProductName";
            this.textEditProductName.EditValueChanged += new System.EventHandler(this.TextEditProductNameEditValueChanged);
            this.textEditProductName.Validating += new System.ComponentModel.CancelEventHandler(this.TextEditProductNameValidating);
            // 
            // panelControl1
            // 
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl1.Controls.Add(this.checkEditBulkProduction);
            this.panelControl1.Controls.Add(this.checkEditBucketProduction);
            this.panelControl1.Name = "panelControl1";
            // 
            // checkEditBulkProduction
            // 
            resources.ApplyResources(this.checkEditBulkProduction, "checkEditBulkProduction");
            this.checkEditBulkProduction.Name = "checkEditBulkProduction";
            this.checkEditBulkProduction.Properties.Caption = resources.GetString("checkEditBulkProduction.Properties.Caption");
            this.checkEditBulkProduction.Properties.CheckStyle = unchecked((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this.checkEditBulkProduction.Properties.RadioGroupIndex = 17;
            this.checkEditBulkProduction.TabStop = false;
            // 
            // checkEditBucketProduction
            // 
            resources.ApplyResources(this.checkEditBucketProduction, "checkEditBucketProduction");
            this.checkEditBucketProduction.Name = "checkEditBucketProduction";
            this.checkEditBucketProduction.Properties.Caption = resources.GetString("checkEditBucketProduction.Properties.Caption");
            this.checkEditBucketProduction.Properties.CheckStyle = unchecked((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this.checkEditBucketProduction.Properties.RadioGroupIndex = 17;
            // 
            // labelDosageUnit
            // 
            resources.ApplyResources(this.labelDosageUnit, "labelDosageUnit");
            this.labelDosageUnit.Name = "labelDosageUnit";
            // 
            // labelFormulationType
            // 
            resources.ApplyResources(this.labelFormulationType, "labelFormulationType");
            this.labelFormulationType.Name = "labelFormulationType";
            // 
            // comboBoxEditDosageUnit
            // 
            resources.ApplyResources(this.comboBoxEditDosageUnit, "comboBoxEditDosageUnit");
            this.comboBoxEditDosageUnit.Name = "comboBoxEditDosageUnit";
            this.comboBoxEditDosageUnit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditDosageUnit.Properties.Buttons"))))});
            this.comboBoxEditDosageUnit.Properties.Items.AddRange(new object[] {
            resources.GetString("comboBoxEditDosageUnit.Properties.Items"),
            resources.GetString("comboBoxEditDosageUnit.Properties.Items1"),
            resources.GetString("comboBoxEditDosageUnit.Properties.Items2"),
            resources.GetString("comboBoxEditDosageUnit.Properties.Items3"),
            resources.GetString("comboBoxEditDosageUnit.Properties.Items4"),
            resources.GetString("comboBoxEditDosageUnit.Properties.Items5"),
            resources.GetString("comboBoxEditDosageUnit.Properties.Items6"),
            resources.GetString("comboBoxEditDosageUnit.Properties.Items7"),
            resources.GetString("comboBoxEditDosageUnit.Properties.Items8")});
            this.comboBoxEditDosageUnit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditDosageUnit.SelectedIndexChanged += new System.EventHandler(this.ComboBoxEditDosageUnitSelectedIndexChanged);
            // 
            // labelControl7
            // 
            resources.ApplyResources(this.labelControl7, "labelControl7");
            this.labelControl7.Name = "labelControl7";
            // 
            // labelControl11
            // 
            resources.ApplyResources(this.labelControl11, "labelControl11");
            this.labelControl11.Name = "labelControl11";
            // 
            // buttonEditFolder
            // 
            resources.ApplyResources(this.buttonEditFolder, "buttonEditFolder");
            this.buttonEditFolder.Name = "buttonEditFolder";
            this.buttonEditFolder.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditFolder.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.buttonEditFolder.Click += new System.EventHandler(this.ButtonEditFolderClick);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // labelControl12
            // 
            resources.ApplyResources(this.labelControl12, "labelControl12");
            this.labelControl12.Name = "labelControl12";
            // 
            // labelControMultipleBinder
            // 
            resources.ApplyResources(this.labelControMultipleBinder, "labelControMultipleBinder");
            this.labelControMultipleBinder.Name = "labelControMultipleBinder";
            // 
            // buttonEditPrefilledBinderAmounts
            // 
            resources.ApplyResources(this.buttonEditPrefilledBinderAmounts, "buttonEditPrefilledBinderAmounts");
            this.buttonEditPrefilledBinderAmounts.Name = "buttonEditPrefilledBinderAmounts";
            this.buttonEditPrefilledBinderAmounts.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditPrefilledBinderAmounts.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.buttonEditPrefilledBinderAmounts.Click += new System.EventHandler(this.ButtonEditPrefilledBinderAmountsClick);
            // 
            // groupControlDisplaySettings
            // 
            resources.ApplyResources(this.groupControlDisplaySettings, "groupControlDisplaySettings");
            this.groupControlDisplaySettings.Controls.Add(this.checkEditShowDispensedCost);
            this.groupControlDisplaySettings.Controls.Add(this.checkEditShowRecipeCost);
            this.groupControlDisplaySettings.Controls.Add(this.checkEditShowProductionCost);
            this.groupControlDisplaySettings.Controls.Add(this.checkEditUseLocalDisplayDefaults);
            this.groupControlDisplaySettings.Controls.Add(this.snapSpinEditDecimalsPercentage);
            this.groupControlDisplaySettings.Controls.Add(this.labelControl10);
            this.groupControlDisplaySettings.Controls.Add(this.panelControl3);
            this.groupControlDisplaySettings.Controls.Add(this.panelControl2);
            this.groupControlDisplaySettings.Controls.Add(this.checkEditCorrDispensePercent);
            this.groupControlDisplaySettings.Controls.Add(this.checkEditInitialDispensePercent);
            this.groupControlDisplaySettings.Controls.Add(this.labelBatchCorrection);
            this.groupControlDisplaySettings.Controls.Add(this.labelInitialDispensing);
            this.groupControlDisplaySettings.Controls.Add(this.labelControl2);
            this.groupControlDisplaySettings.Controls.Add(this.snapSpinEditDecimalsAbsolute);
            this.groupControlDisplaySettings.Controls.Add(this.labelNoOfDecimals);
            this.groupControlDisplaySettings.Name = "groupControlDisplaySettings";
            // 
            // checkEditShowDispensedCost
            // 
            resources.ApplyResources(this.checkEditShowDispensedCost, "checkEditShowDispensedCost");
            this.checkEditShowDispensedCost.Name = "checkEditShowDispensedCost";
            this.checkEditShowDispensedCost.Properties.Caption = resources.GetString("checkEditShowDispensedCost.Properties.Caption");
            // 
            // checkEditShowRecipeCost
            // 
            resources.ApplyResources(this.checkEditShowRecipeCost, "checkEditShowRecipeCost");
            this.checkEditShowRecipeCost.Name = "checkEditShowRecipeCost";
            this.checkEditShowRecipeCost.Properties.Caption = resources.GetString("checkEditShowRecipeCost.Properties.Caption");
            // 
            // checkEditShowProductionCost
            // 
            resources.ApplyResources(this.checkEditShowProductionCost, "checkEditShowProductionCost");
            this.checkEditShowProductionCost.Name = "checkEditShowProductionCost";
            this.checkEditShowProductionCost.Properties.Caption = resources.GetString("checkEditShowProductionCost.Properties.Caption");
            // 
            // checkEditUseLocalDisplayDefaults
            // 
            resources.ApplyResources(this.checkEditUseLocalDisplayDefaults, "checkEditUseLocalDisplayDefaults");
            this.checkEditUseLocalDisplayDefaults.Name = "checkEditUseLocalDisplayDefaults";
            this.checkEditUseLocalDisplayDefaults.Properties.Caption = resources.GetString("checkEditUseLocalDisplayDefaults.Properties.Caption");
            this.checkEditUseLocalDisplayDefaults.CheckedChanged += new System.EventHandler(this.CheckEditUseLocalDisplayDefaultsCheckedChanged);
            // 
            // snapSpinEditDecimalsPercentage
            // 
            this.snapSpinEditDecimalsPercentage.DoubleValue = 2D;
            resources.ApplyResources(this.snapSpinEditDecimalsPercentage, "snapSpinEditDecimalsPercentage");
            this.snapSpinEditDecimalsPercentage.IntValue = 2;
            this.snapSpinEditDecimalsPercentage.Name = "snapSpinEditDecimalsPercentage";
            this.snapSpinEditDecimalsPercentage.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.snapSpinEditDecimalsPercentage.Properties.DisplayFormat.FormatString = "#0";
            this.snapSpinEditDecimalsPercentage.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.snapSpinEditDecimalsPercentage.Properties.EditFormat.FormatString = "#0";
            this.snapSpinEditDecimalsPercentage.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.snapSpinEditDecimalsPercentage.Properties.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // labelControl10
            // 
            resources.ApplyResources(this.labelControl10, "labelControl10");
            this.labelControl10.Name = "labelControl10";
            // 
            // panelControl3
            // 
            this.panelControl3.Controls.Add(this.labelControl8);
            this.panelControl3.Controls.Add(this.labelControl6);
            this.panelControl3.Controls.Add(this.checkEditCorrTotalAbsolute);
            this.panelControl3.Controls.Add(this.labelControl5);
            this.panelControl3.Controls.Add(this.checkEditInitialTotalAbsolute);
            this.panelControl3.Controls.Add(this.labelControl4);
            this.panelControl3.Controls.Add(this.checkEditCorrDispenseAbsolute);
            this.panelControl3.Controls.Add(this.checkEditInitialPrefilledAbsolute);
            this.panelControl3.Controls.Add(this.checkEditInitialDispenseAbsolute);
            this.panelControl3.Controls.Add(this.checkEditCorrPrefilledAbsolute);
            resources.ApplyResources(this.panelControl3, "panelControl3");
            this.panelControl3.Name = "panelControl3";
            // 
            // labelControl8
            // 
            resources.ApplyResources(this.labelControl8, "labelControl8");
            this.labelControl8.Name = "labelControl8";
            // 
            // labelControl6
            // 
            resources.ApplyResources(this.labelControl6, "labelControl6");
            this.labelControl6.Name = "labelControl6";
            // 
            // checkEditCorrTotalAbsolute
            // 
            resources.ApplyResources(this.checkEditCorrTotalAbsolute, "checkEditCorrTotalAbsolute");
            this.checkEditCorrTotalAbsolute.Name = "checkEditCorrTotalAbsolute";
            this.checkEditCorrTotalAbsolute.Properties.Caption = resources.GetString("checkEditCorrTotalAbsolute.Properties.Caption");
            // 
            // labelControl5
            // 
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            // 
            // checkEditInitialTotalAbsolute
            // 
            resources.ApplyResources(this.checkEditInitialTotalAbsolute, "checkEditInitialTotalAbsolute");
            this.checkEditInitialTotalAbsolute.Name = "checkEditInitialTotalAbsolute";
            this.checkEditInitialTotalAbsolute.Properties.Caption = resources.GetString("checkEditInitialTotalAbsolute.Properties.Caption");
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // checkEditCorrDispenseAbsolute
            // 
            resources.ApplyResources(this.checkEditCorrDispenseAbsolute, "checkEditCorrDispenseAbsolute");
            this.checkEditCorrDispenseAbsolute.Name = "checkEditCorrDispenseAbsolute";
            this.checkEditCorrDispenseAbsolute.Properties.Caption = resources.GetString("checkEditCorrDispenseAbsolute.Properties.Caption");
            // 
            // checkEditInitialPrefilledAbsolute
            // 
            resources.ApplyResources(this.checkEditInitialPrefilledAbsolute, "checkEditInitialPrefilledAbsolute");
            this.checkEditInitialPrefilledAbsolute.Name = "checkEditInitialPrefilledAbsolute";
            this.checkEditInitialPrefilledAbsolute.Properties.Caption = resources.GetString("checkEditInitialPrefilledAbsolute.Properties.Caption");
            // 
            // checkEditInitialDispenseAbsolute
            // 
            resources.ApplyResources(this.checkEditInitialDispenseAbsolute, "checkEditInitialDispenseAbsolute");
            this.checkEditInitialDispenseAbsolute.Name = "checkEditInitialDispenseAbsolute";
            this.checkEditInitialDispenseAbsolute.Properties.Caption = resources.GetString("checkEditInitialDispenseAbsolute.Properties.Caption");
            // 
            // checkEditCorrPrefilledAbsolute
            // 
            resources.ApplyResources(this.checkEditCorrPrefilledAbsolute, "checkEditCorrPrefilledAbsolute");
            this.checkEditCorrPrefilledAbsolute.Name = "checkEditCorrPrefilledAbsolute";
            this.checkEditCorrPrefilledAbsolute.Properties.Caption = resources.GetString("checkEditCorrPrefilledAbsolute.Properties.Caption");
            // 
            // panelControl2
            // 
            this.panelControl2.Controls.Add(this.labelControl9);
            this.panelControl2.Controls.Add(this.checkEditInitialPrefilledPercent);
            this.panelControl2.Controls.Add(this.checkEditCorrPrefilledPercent);
            this.panelControl2.Controls.Add(this.labelControl1);
            this.panelControl2.Controls.Add(this.labelControl3);
            this.panelControl2.Controls.Add(this.checkEditInitialTotalPercent);
            this.panelControl2.Controls.Add(this.checkEditCorrTotalPercent);
            resources.ApplyResources(this.panelControl2, "panelControl2");
            this.panelControl2.Name = "panelControl2";
            // 
            // labelControl9
            // 
            resources.ApplyResources(this.labelControl9, "labelControl9");
            this.labelControl9.Name = "labelControl9";
            // 
            // checkEditInitialPrefilledPercent
            // 
            resources.ApplyResources(this.checkEditInitialPrefilledPercent, "checkEditInitialPrefilledPercent");
            this.checkEditInitialPrefilledPercent.Name = "checkEditInitialPrefilledPercent";
            this.checkEditInitialPrefilledPercent.Properties.Caption = resources.GetString("checkEditInitialPrefilledPercent.Properties.Caption");
            // 
            // checkEditCorrPrefilledPercent
            // 
            resources.ApplyResources(this.checkEditCorrPrefilledPercent, "checkEditCorrPrefilledPercent");
            this.checkEditCorrPrefilledPercent.Name = "checkEditCorrPrefilledPercent";
            this.checkEditCorrPrefilledPercent.Properties.Caption = resources.GetString("checkEditCorrPrefilledPercent.Properties.Caption");
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // checkEditInitialTotalPercent
            // 
            resources.ApplyResources(this.checkEditInitialTotalPercent, "checkEditInitialTotalPercent");
            this.checkEditInitialTotalPercent.Name = "checkEditInitialTotalPercent";
            this.checkEditInitialTotalPercent.Properties.Caption = resources.GetString("checkEditInitialTotalPercent.Properties.Caption");
            // 
            // checkEditCorrTotalPercent
            // 
            resources.ApplyResources(this.checkEditCorrTotalPercent, "checkEditCorrTotalPercent");
            this.checkEditCorrTotalPercent.Name = "checkEditCorrTotalPercent";
            this.checkEditCorrTotalPercent.Properties.Caption = resources.GetString("checkEditCorrTotalPercent.Properties.Caption");
            // 
            // checkEditCorrDispensePercent
            // 
            resources.ApplyResources(this.checkEditCorrDispensePercent, "checkEditCorrDispensePercent");
            this.checkEditCorrDispensePercent.Name = "checkEditCorrDispensePercent";
            this.checkEditCorrDispensePercent.Properties.Caption = resources.GetString("checkEditCorrDispensePercent.Properties.Caption");
            // 
            // checkEditInitialDispensePercent
            // 
            resources.ApplyResources(this.checkEditInitialDispensePercent, "checkEditInitialDispensePercent");
            this.checkEditInitialDispensePercent.Name = "checkEditInitialDispensePercent";
            this.checkEditInitialDispensePercent.Properties.Caption = resources.GetString("checkEditInitialDispensePercent.Properties.Caption");
            // 
            // labelBatchCorrection
            // 
            this.labelBatchCorrection.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelBatchCorrection, "labelBatchCorrection");
            this.labelBatchCorrection.Name = "labelBatchCorrection";
            // 
            // labelInitialDispensing
            // 
            this.labelInitialDispensing.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelInitialDispensing, "labelInitialDispensing");
            this.labelInitialDispensing.Name = "labelInitialDispensing";
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // snapSpinEditDecimalsAbsolute
            // 
            this.snapSpinEditDecimalsAbsolute.DoubleValue = 3D;
            resources.ApplyResources(this.snapSpinEditDecimalsAbsolute, "snapSpinEditDecimalsAbsolute");
            this.snapSpinEditDecimalsAbsolute.IntValue = 3;
            this.snapSpinEditDecimalsAbsolute.Name = "snapSpinEditDecimalsAbsolute";
            this.snapSpinEditDecimalsAbsolute.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.snapSpinEditDecimalsAbsolute.Properties.DisplayFormat.FormatString = "#0";
            this.snapSpinEditDecimalsAbsolute.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.snapSpinEditDecimalsAbsolute.Properties.EditFormat.FormatString = "#0";
            this.snapSpinEditDecimalsAbsolute.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.snapSpinEditDecimalsAbsolute.Properties.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // labelNoOfDecimals
            // 
            resources.ApplyResources(this.labelNoOfDecimals, "labelNoOfDecimals");
            this.labelNoOfDecimals.Name = "labelNoOfDecimals";
            // 
            // lookUpEditBinders
            // 
            resources.ApplyResources(this.lookUpEditBinders, "lookUpEditBinders");
            this.lookUpEditBinders.Colorantset = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.lookUpEditBinders.Name = "lookUpEditBinders";
            this.lookUpEditBinders.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("lookUpEditBinders.Properties.Buttons"))))});
            this.lookUpEditBinders.Properties.NullText = resources.GetString("lookUpEditBinders.Properties.NullText");
            this.lookUpEditBinders.ShowOnlyBinders = false;
            this.lookUpEditBinders.EditValueChanged += new System.EventHandler(this.LookUpEditBindersEditValueChanged);
            // 
            // groupControlCustomProperties
            // 
            resources.ApplyResources(this.groupControlCustomProperties, "groupControlCustomProperties");
            this.groupControlCustomProperties.Controls.Add(this.customPropertiesControl);
            this.groupControlCustomProperties.Name = "groupControlCustomProperties";
            // 
            // customPropertiesControl
            // 
            this.customPropertiesControl.CustomPropertiesType = null;
            resources.ApplyResources(this.customPropertiesControl, "customPropertiesControl");
            this.customPropertiesControl.Name = "customPropertiesControl";
            this.customPropertiesControl.ValidatePrivateProperties = false;
            // 
            // canConfigurationControl
            // 
            resources.ApplyResources(this.canConfigurationControl, "canConfigurationControl");
            this.canConfigurationControl.CanDataRow = null;
            this.canConfigurationControl.DataBrowser = null;
            this.canConfigurationControl.Name = "canConfigurationControl";
            // 
            // ProductConfigurationControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupControlCustomProperties);
            this.Controls.Add(this.buttonEditPrefilledBinderAmounts);
            this.Controls.Add(this.labelControMultipleBinder);
            this.Controls.Add(this.lookUpEditBinders);
            this.Controls.Add(this.labelControl12);
            this.Controls.Add(this.buttonEditFolder);
            this.Controls.Add(this.labelControl11);
            this.Controls.Add(this.canConfigurationControl);
            this.Controls.Add(this.labelControl7);
            this.Controls.Add(this.comboBoxEditDosageUnit);
            this.Controls.Add(this.panelControl1);
            this.Controls.Add(this.labelDosageUnit);
            this.Controls.Add(this.labelFormulationType);
            this.Controls.Add(this.textEditProductName);
            this.Controls.Add(this.groupControlDisplaySettings);
            this.Controls.Add(this.labelProdcutName);
            this.Controls.Add(this.buttonEditColorantSet);
            this.Controls.Add(this.labelColorantSet);
            this.Name = "ProductConfigurationControl";
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditColorantSet.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditProductName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditBulkProduction.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditBucketProduction.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditDosageUnit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditFolder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditPrefilledBinderAmounts.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlDisplaySettings)).EndInit();
            this.groupControlDisplaySettings.ResumeLayout(false);
            this.groupControlDisplaySettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowDispensedCost.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowRecipeCost.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowProductionCost.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUseLocalDisplayDefaults.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.snapSpinEditDecimalsPercentage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).EndInit();
            this.panelControl3.ResumeLayout(false);
            this.panelControl3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditCorrTotalAbsolute.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditInitialTotalAbsolute.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditCorrDispenseAbsolute.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditInitialPrefilledAbsolute.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditInitialDispenseAbsolute.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditCorrPrefilledAbsolute.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
            this.panelControl2.ResumeLayout(false);
            this.panelControl2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditInitialPrefilledPercent.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditCorrPrefilledPercent.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditInitialTotalPercent.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditCorrTotalPercent.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditCorrDispensePercent.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditInitialDispensePercent.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.snapSpinEditDecimalsAbsolute.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lookUpEditBinders.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlCustomProperties)).EndInit();
            this.groupControlCustomProperties.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}

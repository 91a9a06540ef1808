/*
 * Edits one physical sample in a Windows Forms user control: its name, thickness, over-white and
 * over-black spectra, solid recipe amounts, withdrawal and render correction. The host assigns
 * business objects through the properties, and each setter except CalculationParametersBO and
 * ColorantsControlState calls PropagateData to refill the controls; BeginInit and EndInit suppress
 * those refreshes and then run one at the end. The buttons change the edited sample's spectra or
 * recipe and refresh the shade preview, while grid and amount edits recompute the batch through
 * PhysicalSampleEditorService. The host then calls IsValid, followed by CollectData to write the
 * controls back into the sample row, or RevertData to discard the sample's pending changes.
 */
namespace Selratia.RecipeCalculation.PopupDialogs
{
    using Selratia.Biz.Datasets;
    using Selratia.Biz.Temporary;
    using Selratia.BusinessObject;
    using Selratia.Controls.UI;
    using Selratia.Biz.Interfaces;
    using Selratia.Localization.Abstractions;
    using Selratia.Client.UI;
    using Selratia.Domain.Constants;
    using Selratia.Domain.Abstractions.Factory;
    using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
    using Selratia.Domain.Interfaces.C1;
    using Selratia.RecipeImport;
    using Selratia.DataBrowser.SelectionForms;
    using Selratia.Auth.Infrastructure.Extensions;
    using Selratia.Framework.Enum;
    using C5.Windows.Utils;
    using DevExpress.Data;
    using DevExpress.XtraEditors;
    using DevExpress.Utils;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;
    using Selratia.Ui.Message.Windows;
    using Spectrometer = Selratia.Spectrometer.Legacy.Biz.EMeasApi;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using Selratia.Ui.Validators;
    using Selratia.Domain.Extensions;
    using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
    using Selratia.Specify.Domain.Models.SampleAggregate;
    using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;
    using Selratia.Domain.Interfaces.Computation;
    using IOverBlackSpectrum = Selratia.Domain.Interfaces.Computation.IOverBlackSpectrum;

    /// <summary>
    /// Summary description for PhysicalSampleEditControl.
    /// </summary>
    public class PhysicalSampleEditControl : DevExpress.XtraEditors.XtraUserControl, ISupportInitialize
    {
        #region Private fields

        /// <summary>
        /// The sample being edited; every control reads from and writes to its Sample[0] row, and
        /// PropagateData creates an empty physical sample here when it is null.
        /// </summary>
        private SampleBO sampleBo = null;

        /// <summary>
        /// Used only as the second source for instrument correction and offset, when the edited
        /// sample's first spectrum has no correction value.
        /// </summary>
        private SampleBO previousPhysicalSample = null;

        /// <summary>
        /// Supplies the thickness unit for display and for conversion back to millimetres, and is
        /// passed to every service call that recomputes amounts.
        /// </summary>
        private ColorantSetBO colorantSetBo = null;

        // Besonders nicht initialisieren !!!!!!!!
        private SampleBO backingSampleBo = null;

        /// <summary>
        /// Its first FormulationParameter row decides whether CollectData applies the volume shot
        /// factor; when it is null, rounding, captions and formats are skipped.
        /// </summary>
        private FormulationParametersBO formulationParametersBo = null;

        /// <summary>
        /// The standard shown in the shade preview and the source of the string that
        /// buttonMeasure_Click places in the thread slot before measuring.
        /// </summary>
        private SampleBO targetSampleBo = null;

        /// <summary>
        /// Its first CalculationParameters row gives the render correction type, default correction
        /// and offset, number formats and the Volumetric flag passed to the services.
        /// </summary>
        private CalculationParametersBO calculationParametersBo = null;

        /// <summary>
        /// Only passed on to the ingredient selection dialog.
        /// </summary>
        private ColormatchTemplateDS.ColorantsControlStateRow colorantsControlState = null;

        /// <summary>
        /// True between BeginInit and EndInit, so setting several properties in a row does not
        /// refresh the controls once per setter.
        /// </summary>
        private bool inInit = false;

        #endregion Private fields

        #region Generated fields

        private DevExpress.XtraEditors.SimpleButton buttonCopyFrom;

        private DevExpress.XtraEditors.SimpleButton buttonManual;

        private DevExpress.XtraEditors.SimpleButton buttonMeasure;

        private DevExpress.XtraEditors.SimpleButton buttonSelectIngredient;

        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraGrid.Columns.GridColumn colDisplayColor;

        private DevExpress.XtraGrid.Columns.GridColumn colFormulationConcentration;

        private DevExpress.XtraGrid.Columns.GridColumn colIngredient;

        private Selratia.Ui.Validators.CustomValidator customValidatorWithdrawal;

        private DevExpress.XtraGrid.GridControl gridControl;

        private DevExpress.XtraGrid.Views.Grid.GridView gridView;

        private DevExpress.XtraEditors.GroupControl groupBoxInputType;

        private DevExpress.XtraEditors.LabelControl label1;

        private DevExpress.XtraEditors.LabelControl label2;

        private DevExpress.XtraEditors.LabelControl labelBackingName;

        private DevExpress.XtraEditors.LabelControl labelControl1;

        private DevExpress.XtraEditors.LabelControl labelControl2;

        private DevExpress.XtraEditors.LabelControl labelControl3;

        private DevExpress.XtraEditors.LabelControl labelInstrumentCorrection;

        private DevExpress.XtraEditors.LabelControl labelInstrumentOffset;

        private DevExpress.XtraEditors.LabelControl labelSubstrateName;

        private DevExpress.XtraEditors.LabelControl labelThicknessUnit;

        private DevExpress.XtraEditors.PanelControl panelBacking;

        /// <summary>
        /// Holds the instrument correction and offset editors; PropagateData shows it only for the
        /// thickness render correction types.
        /// </summary>
        private DevExpress.XtraEditors.PanelControl panelControlRenderControl;

        /// <summary>
        /// Shown only when the recipe input type is not the first option.
        /// </summary>
        private DevExpress.XtraEditors.PanelControl panelControlTotalAmount;

        private DevExpress.XtraEditors.PanelControl panelName;

        private DevExpress.XtraEditors.PanelControl panelThickness;

        /// <summary>
        /// Index 0 enables grid editing of amounts; any other index switches to entry of a total
        /// amount.
        /// </summary>
        private DevExpress.XtraEditors.RadioGroup radioGroupRecipeInputType;

        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit;

        private Selratia.Controls.UI.ShadePreview shadePreview;

        /// <summary>
        /// Withdrawal (sampling amount) editor; its changes go through withdrawalValueChanged and
        /// are checked by customValidatorWithdrawal.
        /// </summary>
        private Selratia.Controls.UI.SnapSpinEdit snapSpinEdittextEditWithdrawal;

        private Selratia.Controls.UI.SnapSpinEdit snapSpinEditTotalWeight;

        private Selratia.Controls.UI.SnapSpinEdit spinEditInstrumentCorrection;

        private Selratia.Controls.UI.SnapSpinEdit spinEditInstrumentOffset;

        private Selratia.Controls.UI.SnapSpinEdit spinEditThickness;

        /// <summary>
        /// Read-only display of the sample's BatchAmount.
        /// </summary>
        private DevExpress.XtraEditors.TextEdit textEditBatchAmount;

        private DevExpress.XtraEditors.TextEdit textEditName;
        private DevExpress.XtraEditors.SimpleButton importPhysicalSampleSolidRecipeButton;

        #endregion Generated fields

        public PhysicalSampleEditControl()
        {
            this.InitializeComponent();
            // A null ObjectFactory skips the permission check, so the measure button stays
            // visible; otherwise it is hidden when the current principal lacks MeasureAllowed.
            if (ServiceLocator.ObjectFactory != null && !ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal.HasColibriPermission(Permissions.Permission.MeasureAllowed))
            {
                this.buttonMeasure.Visible = false;
            }
        }

        /// <summary>
        /// Copies the bound business objects into the controls in a fixed order: name and
        /// thickness, shade preview, recipe grid, correction values, render panel, then substrate
        /// name.
        /// </summary>
        private void PropagateData()
        {
            // Called from every data setter, so it must do nothing during batched initialization
            // or in the designer.
            if (this.inInit || this.DesignMode)
            {
                return;
            }

            // Guarantees that Sample[0] exists below; after this the SampleBO getter returns the
            // new empty sample rather than null.
            if (this.sampleBo == null)
            {
                this.sampleBo = new SampleBO();
                this.sampleBo.AddEmptySampleRow(SAMPLE_TYPE.PhysicalSample);
            }

            SampleDS.SampleRow sampleRow = this.sampleBo.Sample[0];
            this.textEditName.EditValue = sampleRow.Name;

            RENDER_CORRECTION_TYPE renderCorrection;
            // Thickness is stored in millimetres and shown in the colorant set's unit; without a
            // colorant set the thickness editor and unit label keep their previous contents.
            if (this.colorantSetBo != null)
            {
                double thicknessFromMillimeter = ThicknessUnit.ThicknessFromMillimeter(sampleRow.Thickness, this.colorantSetBo.ThicknessUnit);
                this.spinEditThickness.DoubleValue = thicknessFromMillimeter;
                var td = ThicknessUnit.FromEnumOrDefault(this.colorantSetBo.ThicknessUnit);
                this.labelThicknessUnit.Text = td.DisplayNameShort;
            }

            this.UpdateShadePreview();

            this.UpdateSolidRecipeRelatedData();

            // Without calculation parameters the render type stays Normal, which hides the
            // correction panel below.
            renderCorrection = RENDER_CORRECTION_TYPE.Normal;

            if (this.calculationParametersBo != null)
            {
                renderCorrection = this.calculationParametersBo.GetRenderCorrectionType();
            }

            // Fallback chain for the correction pair: edited sample, previous sample, calculation
            // defaults, then 1 and 0. For example, a new sample without spectra whose previous
            // sample has correction 1.02 shows 1.02 and that sample's RenderCorrection as offset;
            // only the correction is checked for null, and the offset is taken from the same
            // sample's row.
            if (this.SampleBO != null && this.SampleBO.Spectrum.Count > 0 && !this.SampleBO.Spectrum[0].IsInstrumentCorrectionNull())
            {
                this.spinEditInstrumentCorrection.DoubleValue = this.SampleBO.Spectrum[0].InstrumentCorrection;
                this.spinEditInstrumentOffset.DoubleValue = this.SampleBO.Sample[0].RenderCorrection;
            }
            else if (this.previousPhysicalSample != null && this.previousPhysicalSample.Spectrum.Count > 0 && !this.previousPhysicalSample.Spectrum[0].IsInstrumentCorrectionNull())
            {
                this.spinEditInstrumentCorrection.DoubleValue = this.previousPhysicalSample.Spectrum[0].InstrumentCorrection;
                this.spinEditInstrumentOffset.DoubleValue = this.previousPhysicalSample.Sample[0].RenderCorrection;
            }
            else if (this.calculationParametersBo != null)
            {
                this.spinEditInstrumentCorrection.DoubleValue = this.calculationParametersBo.CalculationParameters[0].DefaultInstrumentCorrection;
                this.spinEditInstrumentOffset.DoubleValue = this.calculationParametersBo.CalculationParameters[0].DefaultInstrumentOffset;
            }
            else
            {
                this.spinEditInstrumentCorrection.DoubleValue = 1;
                this.spinEditInstrumentOffset.DoubleValue = 0;
            }

            // When the panel is hidden its child editors report Visible as false, so CollectData
            // then stores correction 1 and offset 0 rather than the values shown here.
            if (renderCorrection == RENDER_CORRECTION_TYPE.ThicknessByOffset || renderCorrection == RENDER_CORRECTION_TYPE.ThicknessBySubstrate)
            {
                panelControlRenderControl.Visible = true;
            }
            else
            {
                panelControlRenderControl.Visible = false;
            }

            // Without a backing sample the substrate label keeps whatever it showed before.
            if (this.backingSampleBo != null)
            {
                this.labelSubstrateName.Text = this.backingSampleBo.Sample[0].Name;
            }
        }

        /// <summary>
        /// Refreshes the recipe grid and the amount fields; rounding, captions, formats and the
        /// withdrawal and batch fields are updated only when both parameter objects are set, while
        /// the grid is rebound on every call.
        /// </summary>
        private void UpdateSolidRecipeRelatedData()
        {
            if (this.calculationParametersBo != null && this.formulationParametersBo != null)
            {
                this.RoundValues();
                this.SetColumnCaptions();
                var calcParams = calculationParametersBo.CalculationParameters[0];

                // The formatter tuple is used in three places: Item1 is the spin edit mask and the
                // column display format, Item2 the editor display and edit format, and Item3 the
                // footer summary format.
                var f = PhysicalSampleEditorService.GetFormatter(calcParams);
                var outputFormat = f.Item1;
                var windowsFormat = f.Item2;
                var summaryFormat = f.Item3;
                this.repositoryItemSpinEdit.Mask.EditMask = outputFormat;
                this.repositoryItemSpinEdit.DisplayFormat.FormatString = windowsFormat;
                this.repositoryItemSpinEdit.EditFormat.FormatString = windowsFormat;
                this.colFormulationConcentration.DisplayFormat.FormatString = outputFormat;
                this.colFormulationConcentration.SummaryItem.DisplayFormat = summaryFormat;        
                                
                if (this.sampleBo.Sample.Count > 0)
                {
                    // Assigning the withdrawal value can raise withdrawalValueChanged, which
                    // writes the value back to SamplingAmount and calls this method again.
                    this.snapSpinEdittextEditWithdrawal.DoubleValue = this.sampleBo.Sample[0].SamplingAmount;
                    this.textEditBatchAmount.Text = this.sampleBo.Sample[0].BatchAmount.ToString();                    
                }                
            }

            // Rebinding to SolidRecipe inside BeginInit and EndInit applies the new source and the
            // best-fit widths as one grid update.
            this.gridControl.BeginInit();
            this.gridControl.DataSource = this.sampleBo.SolidRecipe;
            this.gridView.BestFitColumns();
            this.gridControl.EndInit();
            // Re-runs the withdrawal check so that its state matches the recipe totals just shown.
            customValidatorWithdrawal.Validate();
        }

        /// <summary>
        /// Requires calculationParametersBo to be set; rounds the sample's formulation values by
        /// its first parameter row.
        /// </summary>
        private void RoundValues()
        {
            CalculationParametersDS.CalculationParametersRow cdsCalcParams = this.calculationParametersBo.CalculationParameters[0];
            PhysicalSampleEditorService.RoundFormulationValues(this.sampleBo, cdsCalcParams);
        }

        private void SetColumnCaptions()
        {
            this.colFormulationConcentration.Caption = PhysicalSampleEditorService.GetColumnCaption(this.formulationParametersBo);
        }

        /// <summary>
        /// Fills three preview slots (backing, standard, physical sample) by the same rule: with
        /// over-white spectra only, the over-white spectrum also fills the black slot; with both
        /// kinds, each goes to its own slot; with no over-white spectra or a null object, both
        /// slots are cleared. For example, a backing with one white and no black spectrum sets
        /// BackingWhite and BackingBlack to the same spectrum.
        /// </summary>
        private void UpdateShadePreview()
        {
            // Batches the six assignments into one preview update.
            this.shadePreview.BeginInit();

            int numberOfWhite = this.backingSampleBo?.NumberOfOverWhiteSpectras ?? 0;
            int numberOfBlack = this.backingSampleBo?.NumberOfOverBlackSpectras ?? 0;
            if (numberOfWhite > 0 && numberOfBlack == 0)
            {
                this.shadePreview.BackingWhite = this.backingSampleBo.OverWhiteSpectrum;
                // The same over-white object is cast to the black interface, so the preview gets
                // identical data over both backgrounds.
                this.shadePreview.BackingBlack = (IOverBlackSpectrum)this.backingSampleBo.OverWhiteSpectrum;
            }
            else if (numberOfWhite > 0 && numberOfBlack > 0)
            {
                this.shadePreview.BackingWhite = this.backingSampleBo.OverWhiteSpectrum;
                this.shadePreview.BackingBlack = this.backingSampleBo.OverBlackSpectrum;
            }
            else
            {
                this.shadePreview.BackingWhite = null;
                this.shadePreview.BackingBlack = null;
            }

            numberOfWhite = this.targetSampleBo?.NumberOfOverWhiteSpectras ?? 0;
            numberOfBlack = this.targetSampleBo?.NumberOfOverBlackSpectras ?? 0;
            if (numberOfWhite > 0 && numberOfBlack == 0)
            {
                this.shadePreview.OverWhiteSpectraStandard = this.targetSampleBo.OverWhiteSpectrum;
                this.shadePreview.OverBlackSpectraStandard = (IOverBlackSpectrum)this.targetSampleBo.OverWhiteSpectrum;
            }
            else if (numberOfWhite > 0 && numberOfBlack > 0)
            {
                this.shadePreview.OverWhiteSpectraStandard = this.targetSampleBo.OverWhiteSpectrum;
                this.shadePreview.OverBlackSpectraStandard = this.targetSampleBo.OverBlackSpectrum;
            }
            else
            {
                this.shadePreview.OverWhiteSpectraStandard = null;
                this.shadePreview.OverBlackSpectraStandard = null;
            }

            numberOfWhite = this.sampleBo?.NumberOfOverWhiteSpectras ?? 0;
            numberOfBlack = this.sampleBo?.NumberOfOverBlackSpectras ?? 0;
            if (numberOfWhite > 0 && numberOfBlack == 0)
            {
                this.shadePreview.OverWhiteSpectraPhysicalSample = this.sampleBo.OverWhiteSpectrum;
                this.shadePreview.OverBlackSpectraPhysicalSample = (IOverBlackSpectrum)this.sampleBo.OverWhiteSpectrum;
            }
            else if (numberOfWhite > 0 && numberOfBlack > 0)
            {
                this.shadePreview.OverWhiteSpectraPhysicalSample = this.sampleBo.OverWhiteSpectrum;
                this.shadePreview.OverBlackSpectraPhysicalSample = this.sampleBo.OverBlackSpectrum;
            }
            else
            {
                this.shadePreview.OverWhiteSpectraPhysicalSample = null;
                this.shadePreview.OverBlackSpectraPhysicalSample = null;
            }

            this.shadePreview.EndInit();
        }

        /// <summary>
        /// Runs three checks in order and stops at the first failure: the sample has an over-white
        /// spectrum, it has an over-black spectrum if the backing has one, and the withdrawal
        /// passes its validator.
        /// </summary>
        internal bool IsValid()
        {
            if (this.sampleBo.NumberOfOverWhiteSpectras == 0)
            {
                MessageBoxHelper.Instance.Warning("NEED_SPECTRUM");
                return false;
            }

            // For example, a backing with one black spectrum and a sample with only white spectra
            // fails with NEED_BLACK_SPECTRUM; without a backing no black spectrum is needed.
            int numberOfBlack = this.backingSampleBo?.NumberOfOverBlackSpectras ?? 0;
            if (numberOfBlack > 0 && this.sampleBo.NumberOfOverBlackSpectras == 0)
            {
                MessageBoxHelper.Instance.Warning("NEED_BLACK_SPECTRUM");
                return false;
            }

            // No message box here; the validator's message text is set in
            // customValidatorWithdrawal_Validating.
            this.customValidatorWithdrawal.Validate();
            if (!this.customValidatorWithdrawal.IsValid)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes the controls back into the sample row; needs formulationParametersBo,
        /// calculationParametersBo and, when thickness is visible, colorantSetBo to be set.
        /// </summary>
        internal void CollectData()
        {
            // Commits a cell still being edited, so SumOfFormulationConcentration below includes
            // the value just typed.
            this.FinishPendingEditor();
            SampleDS.SampleRow sample = this.sampleBo.Sample[0];

            sample.Name = this.textEditName.EditValue.ToString().Trim();
            if (this.spinEditThickness.Visible)
            {
                double thicknessMilliMeter = ThicknessUnit.ThicknessToMillimeter(this.spinEditThickness.DoubleValue, this.colorantSetBo.ThicknessUnit);
                sample.Thickness = thicknessMilliMeter;
            }

            double contrast = this.sampleBo.CalculatedContrast;
            sample.Contrast = contrast;

            FormulationParametersDS.FormulationParameterRow cbFormulation = this.formulationParametersBo.FormulationParameter[0];
            double shotUnitFactor = 1;
            // Volume formulations scale the amount by ShotVolume / 1000 / ShotFraction; with
            // ShotVolume 500 and ShotFraction 2 the factor is 0.25, and any other formulation type
            // keeps 1.
            if (cbFormulation.FormulationType == (int)Domain.Constants.FORMULATION_TYPE.Volume)
            {
                shotUnitFactor = cbFormulation.ShotVolume / 1000.0 / cbFormulation.ShotFraction;
            }

            sample.FormulationType = cbFormulation.FormulationType;

            // The batch is the recipe sum minus the withdrawal, times the factor: a sum of 10 with
            // withdrawal 2 gives 8, or 2 with factor 0.25.
            sample.BatchAmount = (this.sampleBo.SumOfFormulationConcentration - sample.SamplingAmount) * shotUnitFactor;

            double instrumentCorrection = 1;
            double renderCorrection = 0;

            // Hidden editors leave the neutral values 1 and 0.
            if (this.spinEditInstrumentCorrection.Visible)
            {
                instrumentCorrection = this.spinEditInstrumentCorrection.DoubleValue;
            }

            if (this.spinEditInstrumentOffset.Visible)
            {
                renderCorrection = this.spinEditInstrumentOffset.DoubleValue;
            }

            this.sampleBo.SetRenderCorrection(instrumentCorrection, renderCorrection);

            // Runs after BatchAmount and the render correction are already in the row, using the
            // Volumetric flag of the first calculation parameter row.
            PhysicalSampleEditorService.CalcBatchAfterWithdrawal(this.colorantSetBo, this.sampleBo, this.formulationParametersBo, calculationParametersBo.CalculationParameters[0].Volumetric);

            // Without a backing sample the row's existing backing link is left unchanged.
            if (this.backingSampleBo != null)
            {
                sample.Backing_Sample_OID = this.backingSampleBo.Sample[0].Sample_OID;
            }
        }

        /// <summary>
        /// Discards the pending changes held by sampleBo, including those made by CollectData and
        /// by the spectrum buttons.
        /// </summary>
        internal void RevertData()
        {
            this.sampleBo.RejectChanges();
        }

        /// <summary>
        /// Closes the active cell editor and posts the row, so the bound data holds the typed value
        /// before other code reads or replaces it.
        /// </summary>
        private void FinishPendingEditor()
        {
            if (this.gridControl.FocusedView != null)
            {
                this.gridControl.FocusedView.CloseEditor();
                this.gridControl.FocusedView.UpdateCurrentRow();
            }
        }

        #region Properties

        [Category(nameof(PhysicalSampleEditControl)), DefaultValue(null), Browsable(false)]
        public SampleBO SampleBO
        {
            get { return this.sampleBo; }
            // Every data setter refreshes the controls unless an initialization batch is open.
            set
            {
                this.sampleBo = value;
                this.PropagateData();
            }
        }

        [Category(nameof(PhysicalSampleEditControl)), DefaultValue(null), Browsable(false)]
        public SampleBO PreviousPhysicalSample
        {
            get { return this.previousPhysicalSample; }
            set
            {
                this.previousPhysicalSample = value;
                this.PropagateData();
            }
        }

        [Category(nameof(PhysicalSampleEditControl)), DefaultValue(null), Browsable(false)]
        public ColorantSetBO ColorantSetBO
        {
            get { return this.colorantSetBo; }
            set
            {
                this.colorantSetBo = value;
                this.PropagateData();
            }
        }

        [Category(nameof(PhysicalSampleEditControl)), DefaultValue(null), Browsable(false)]
        public SampleBO BackingSampleBO
        {
            get { return this.backingSampleBo; }
            set
            {
                this.backingSampleBo = value;
                this.PropagateData();
            }
        }

        [Category(nameof(PhysicalSampleEditControl)), DefaultValue(null), Browsable(false)]
        public SampleBO TargetSampleBO
        {
            get { return this.targetSampleBo; }
            set
            {
                this.targetSampleBo = value;
                this.PropagateData();
            }
        }

        [Category(nameof(PhysicalSampleEditControl)), DefaultValue(null), Browsable(false)]
        public FormulationParametersBO FormulationParametersBO
        {
            get { return this.formulationParametersBo; }
            set
            {
                this.formulationParametersBo = value;
                this.PropagateData();
            }
        }

        [Category(nameof(PhysicalSampleEditControl)), DefaultValue(null), Browsable(false)]
        public CalculationParametersBO CalculationParametersBO
        {
            get { return this.calculationParametersBo; }
            // Unlike the other setters this one does not refresh, so it should be assigned before
            // the others or before EndInit for the refresh to see it.
            set { this.calculationParametersBo = value; }
        }

        /// <summary>
        /// Sets or gets the colorants control state.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ColormatchTemplateDS.ColorantsControlStateRow ColorantsControlState
        {
            get => this.colorantsControlState;
            set => this.colorantsControlState = value;
        }

        #endregion Properties

        #region ISupportInitialize Methods

        public void BeginInit()
        {
            this.inInit = true;
        }

        /// <summary>
        /// Clears the flag first, since PropagateData returns immediately while it is set, then
        /// refreshes once with all values assigned during the batch.
        /// </summary>
        public void EndInit()
        {
            this.inInit = false;
            this.PropagateData();
        }

        #endregion ISupportInitialize Methods

        #region Clean up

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

        #endregion Clean up

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PhysicalSampleEditControl));
            this.label2 = new DevExpress.XtraEditors.LabelControl();
            this.gridControl = new DevExpress.XtraGrid.GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colDisplayColor = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colIngredient = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colFormulationConcentration = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemSpinEdit = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.panelThickness = new DevExpress.XtraEditors.PanelControl();
            this.spinEditThickness = new Selratia.Controls.UI.SnapSpinEdit();
            this.labelThicknessUnit = new DevExpress.XtraEditors.LabelControl();
            this.panelName = new DevExpress.XtraEditors.PanelControl();
            this.textEditName = new DevExpress.XtraEditors.TextEdit();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.buttonCopyFrom = new DevExpress.XtraEditors.SimpleButton();
            this.buttonManual = new DevExpress.XtraEditors.SimpleButton();
            this.buttonMeasure = new DevExpress.XtraEditors.SimpleButton();
            this.shadePreview = new Selratia.Controls.UI.ShadePreview();
            this.labelBackingName = new DevExpress.XtraEditors.LabelControl();
            this.buttonSelectIngredient = new DevExpress.XtraEditors.SimpleButton();
            this.spinEditInstrumentOffset = new Selratia.Controls.UI.SnapSpinEdit();
            this.labelInstrumentOffset = new DevExpress.XtraEditors.LabelControl();
            this.spinEditInstrumentCorrection = new Selratia.Controls.UI.SnapSpinEdit();
            this.labelInstrumentCorrection = new DevExpress.XtraEditors.LabelControl();
            this.panelControlRenderControl = new DevExpress.XtraEditors.PanelControl();
            this.panelBacking = new DevExpress.XtraEditors.PanelControl();
            this.labelSubstrateName = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.textEditBatchAmount = new DevExpress.XtraEditors.TextEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.snapSpinEdittextEditWithdrawal = new Selratia.Controls.UI.SnapSpinEdit();
            this.groupBoxInputType = new DevExpress.XtraEditors.GroupControl();
            this.radioGroupRecipeInputType = new DevExpress.XtraEditors.RadioGroup();
            this.panelControlTotalAmount = new DevExpress.XtraEditors.PanelControl();
            this.snapSpinEditTotalWeight = new Selratia.Controls.UI.SnapSpinEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.customValidatorWithdrawal = new Selratia.Ui.Validators.CustomValidator();
            this.importPhysicalSampleSolidRecipeButton = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelThickness)).BeginInit();
            this.panelThickness.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditThickness.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelName)).BeginInit();
            this.panelName.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.shadePreview)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditInstrumentOffset.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditInstrumentCorrection.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlRenderControl)).BeginInit();
            this.panelControlRenderControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelBacking)).BeginInit();
            this.panelBacking.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditBatchAmount.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.snapSpinEdittextEditWithdrawal.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxInputType)).BeginInit();
            this.groupBoxInputType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupRecipeInputType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlTotalAmount)).BeginInit();
            this.panelControlTotalAmount.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.snapSpinEditTotalWeight.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.customValidatorWithdrawal)).BeginInit();
            this.SuspendLayout();
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // gridControl
            // 
            resources.ApplyResources(this.gridControl, "gridControl");
            this.gridControl.MainView = this.gridView;
            this.gridControl.Name = "gridControl";
            this.gridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemSpinEdit});
            this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            // 
            // gridView
            // 
            this.gridView.Appearance.FocusedCell.BackColor2 = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.FocusedCell.BackColor2")));
            this.gridView.Appearance.FocusedRow.BackColor = System.Drawing.SystemColors.Window;
            this.gridView.Appearance.FocusedRow.BackColor2 = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.FocusedRow.BackColor2")));
            this.gridView.Appearance.FocusedRow.ForeColor = System.Drawing.SystemColors.WindowText;
            this.gridView.Appearance.FocusedRow.Options.UseBackColor = true;
            this.gridView.Appearance.FocusedRow.Options.UseForeColor = true;
            this.gridView.Appearance.HideSelectionRow.BackColor = System.Drawing.SystemColors.Window;
            this.gridView.Appearance.HideSelectionRow.BackColor2 = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.HideSelectionRow.BackColor2")));
            this.gridView.Appearance.HideSelectionRow.ForeColor = System.Drawing.SystemColors.WindowText;
            this.gridView.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.gridView.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.gridView.Appearance.SelectedRow.BackColor = System.Drawing.SystemColors.Window;
            this.gridView.Appearance.SelectedRow.BackColor2 = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.SelectedRow.BackColor2")));
            this.gridView.Appearance.SelectedRow.ForeColor = System.Drawing.SystemColors.WindowText;
            this.gridView.Appearance.SelectedRow.Options.UseBackColor = true;
            this.gridView.Appearance.SelectedRow.Options.UseForeColor = true;
            this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colDisplayColor,
            this.colIngredient,
            this.colFormulationConcentration});
            this.gridView.GridControl = this.gridControl;
            resources.ApplyResources(this.gridView, "gridView");
            this.gridView.Name = "gridView";
            this.gridView.OptionsCustomization.AllowFilter = false;
            this.gridView.OptionsCustomization.AllowGroup = false;
            this.gridView.OptionsCustomization.AllowSort = false;
            this.gridView.OptionsDetail.EnableMasterViewMode = false;
            this.gridView.OptionsMenu.EnableColumnMenu = false;
            this.gridView.OptionsMenu.EnableFooterMenu = false;
            this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridView.OptionsView.ShowFooter = true;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.OptionsView.ShowIndicator = false;
            this.gridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView_CustomDrawCell);
            this.gridView.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridView_CustomCellValueChanged);
            // 
            // colDisplayColor
            // 
            this.colDisplayColor.FieldName = "ColorPreview";
            this.colDisplayColor.Name = "colDisplayColor";
            this.colDisplayColor.OptionsColumn.AllowEdit = false;
            this.colDisplayColor.OptionsColumn.AllowFocus = false;
            this.colDisplayColor.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colDisplayColor.OptionsColumn.AllowMove = false;
            this.colDisplayColor.OptionsColumn.AllowSize = false;
            this.colDisplayColor.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colDisplayColor.OptionsColumn.FixedWidth = true;
            this.colDisplayColor.OptionsColumn.ReadOnly = true;
            this.colDisplayColor.OptionsColumn.ShowCaption = false;
            this.colDisplayColor.OptionsColumn.ShowInCustomizationForm = false;
            this.colDisplayColor.OptionsFilter.AllowFilter = false;
            this.colDisplayColor.Tag = "";
            resources.ApplyResources(this.colDisplayColor, "colDisplayColor");
            // 
            // colIngredient
            // 
            this.colIngredient.FieldName = "IngredientName";
            this.colIngredient.MinWidth = 150;
            this.colIngredient.Name = "colIngredient";
            this.colIngredient.OptionsColumn.AllowEdit = false;
            this.colIngredient.OptionsColumn.AllowFocus = false;
            this.colIngredient.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colIngredient.OptionsColumn.AllowMove = false;
            this.colIngredient.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colIngredient.OptionsColumn.ReadOnly = true;
            this.colIngredient.OptionsColumn.ShowInCustomizationForm = false;
            this.colIngredient.OptionsFilter.AllowFilter = false;
            resources.ApplyResources(this.colIngredient, "colIngredient");
            // 
            // colFormulationConcentration
            // 
            this.colFormulationConcentration.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
            this.colFormulationConcentration.AppearanceHeader.Options.UseBackColor = true;
            this.colFormulationConcentration.AppearanceHeader.Options.UseTextOptions = true;
            this.colFormulationConcentration.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.colFormulationConcentration, "colFormulationConcentration");
            this.colFormulationConcentration.ColumnEdit = this.repositoryItemSpinEdit;
            this.colFormulationConcentration.DisplayFormat.FormatString = "f5";
            this.colFormulationConcentration.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colFormulationConcentration.FieldName = "FormulationConcentration";
            this.colFormulationConcentration.MaxWidth = 150;
            this.colFormulationConcentration.MinWidth = 70;
            this.colFormulationConcentration.Name = "colFormulationConcentration";
            this.colFormulationConcentration.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colFormulationConcentration.OptionsColumn.AllowMove = false;
            this.colFormulationConcentration.OptionsColumn.AllowSize = false;
            this.colFormulationConcentration.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colFormulationConcentration.OptionsColumn.ShowInCustomizationForm = false;
            this.colFormulationConcentration.OptionsFilter.AllowFilter = false;
            this.colFormulationConcentration.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("colFormulationConcentration.Summary"))), resources.GetString("colFormulationConcentration.Summary1"), resources.GetString("colFormulationConcentration.Summary2"))});
            // 
            // repositoryItemSpinEdit
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit, "repositoryItemSpinEdit");
            this.repositoryItemSpinEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit.DisplayFormat.FormatString = "f3";
            this.repositoryItemSpinEdit.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEdit.EditFormat.FormatString = "f3";
            this.repositoryItemSpinEdit.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEdit.MaxValue = new decimal(new int[] {
            1410065407,
            2,
            0,
            0});
            this.repositoryItemSpinEdit.Name = "repositoryItemSpinEdit";
            // 
            // panelThickness
            // 
            resources.ApplyResources(this.panelThickness, "panelThickness");
            this.panelThickness.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelThickness.Controls.Add(this.label2);
            this.panelThickness.Controls.Add(this.spinEditThickness);
            this.panelThickness.Controls.Add(this.labelThicknessUnit);
            this.panelThickness.Name = "panelThickness";
            // 
            // spinEditThickness
            // 
            this.spinEditThickness.DoubleValue = 0;
            resources.ApplyResources(this.spinEditThickness, "spinEditThickness");
            this.spinEditThickness.Name = "spinEditThickness";
            this.spinEditThickness.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditThickness.Properties.DisplayFormat.FormatString = "########0.####";
            this.spinEditThickness.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditThickness.Properties.EditFormat.FormatString = "########0.####";
            this.spinEditThickness.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditThickness.Properties.MaxValue = new decimal(new int[] {
            1410065407,
            2,
            0,
            0});
            // 
            // labelThicknessUnit
            // 
            resources.ApplyResources(this.labelThicknessUnit, "labelThicknessUnit");
            this.labelThicknessUnit.Name = "labelThicknessUnit";
            // 
            // panelName
            // 
            resources.ApplyResources(this.panelName, "panelName");
            this.panelName.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelName.Controls.Add(this.textEditName);
            this.panelName.Controls.Add(this.label1);
            this.panelName.Name = "panelName";
            // 
            // textEditName
            // 
            resources.ApplyResources(this.textEditName, "textEditName");
            this.textEditName.Name = "textEditName";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // buttonCopyFrom
            // 
            resources.ApplyResources(this.buttonCopyFrom, "buttonCopyFrom");
            this.buttonCopyFrom.Name = "buttonCopyFrom";
            this.buttonCopyFrom.Click += new System.EventHandler(this.buttonCopyFrom_Click);
            // 
            // buttonManual
            // 
            resources.ApplyResources(this.buttonManual, "buttonManual");
            this.buttonManual.Name = "buttonManual";
            this.buttonManual.Click += new System.EventHandler(this.buttonManual_Click);
            // 
            // buttonMeasure
            // 
            resources.ApplyResources(this.buttonMeasure, "buttonMeasure");
            this.buttonMeasure.Name = "buttonMeasure";
            this.buttonMeasure.Click += new System.EventHandler(this.buttonMeasure_Click);
            // 
            // shadePreview
            // 
            resources.ApplyResources(this.shadePreview, "shadePreview");
            this.shadePreview.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.shadePreview.Appearance.Options.UseBackColor = true;
            this.shadePreview.Name = "shadePreview";
            // 
            // labelBackingName
            // 
            resources.ApplyResources(this.labelBackingName, "labelBackingName");
            this.labelBackingName.Name = "labelBackingName";
            // 
            // buttonSelectIngredient
            // 
            resources.ApplyResources(this.buttonSelectIngredient, "buttonSelectIngredient");
            this.buttonSelectIngredient.Name = "buttonSelectIngredient";
            this.buttonSelectIngredient.Click += new System.EventHandler(this.buttonSelectIngredient_Click);
            // 
            // spinEditInstrumentOffset
            // 
            this.spinEditInstrumentOffset.DoubleValue = 0;
            resources.ApplyResources(this.spinEditInstrumentOffset, "spinEditInstrumentOffset");
            this.spinEditInstrumentOffset.Name = "spinEditInstrumentOffset";
            this.spinEditInstrumentOffset.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditInstrumentOffset.Properties.DisplayFormat.FormatString = "n1";
            this.spinEditInstrumentOffset.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditInstrumentOffset.Properties.EditFormat.FormatString = "n1";
            this.spinEditInstrumentOffset.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditInstrumentOffset.Properties.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.spinEditInstrumentOffset.Properties.MaxValue = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.spinEditInstrumentOffset.Properties.MinValue = new decimal(new int[] {
            50,
            0,
            0,
            -2147483648});
            // 
            // labelInstrumentOffset
            // 
            resources.ApplyResources(this.labelInstrumentOffset, "labelInstrumentOffset");
            this.labelInstrumentOffset.Name = "labelInstrumentOffset";
            // 
            // spinEditInstrumentCorrection
            // 
            this.spinEditInstrumentCorrection.DoubleValue = 1;
            resources.ApplyResources(this.spinEditInstrumentCorrection, "spinEditInstrumentCorrection");
            this.spinEditInstrumentCorrection.IntValue = 1;
            this.spinEditInstrumentCorrection.Name = "spinEditInstrumentCorrection";
            this.spinEditInstrumentCorrection.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditInstrumentCorrection.Properties.DisplayFormat.FormatString = "f3";
            this.spinEditInstrumentCorrection.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditInstrumentCorrection.Properties.EditFormat.FormatString = "f3";
            this.spinEditInstrumentCorrection.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditInstrumentCorrection.Properties.Increment = new decimal(new int[] {
            5,
            0,
            0,
            196608});
            this.spinEditInstrumentCorrection.Properties.MaxValue = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.spinEditInstrumentCorrection.Properties.MinValue = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            // 
            // labelInstrumentCorrection
            // 
            resources.ApplyResources(this.labelInstrumentCorrection, "labelInstrumentCorrection");
            this.labelInstrumentCorrection.Name = "labelInstrumentCorrection";
            // 
            // panelControlRenderControl
            // 
            resources.ApplyResources(this.panelControlRenderControl, "panelControlRenderControl");
            this.panelControlRenderControl.Controls.Add(this.labelInstrumentCorrection);
            this.panelControlRenderControl.Controls.Add(this.spinEditInstrumentOffset);
            this.panelControlRenderControl.Controls.Add(this.spinEditInstrumentCorrection);
            this.panelControlRenderControl.Controls.Add(this.labelInstrumentOffset);
            this.panelControlRenderControl.Name = "panelControlRenderControl";
            // 
            // panelBacking
            // 
            resources.ApplyResources(this.panelBacking, "panelBacking");
            this.panelBacking.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelBacking.Controls.Add(this.labelSubstrateName);
            this.panelBacking.Controls.Add(this.labelBackingName);
            this.panelBacking.Name = "panelBacking";
            // 
            // labelSubstrateName
            // 
            resources.ApplyResources(this.labelSubstrateName, "labelSubstrateName");
            this.labelSubstrateName.Name = "labelSubstrateName";
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // textEditBatchAmount
            // 
            resources.ApplyResources(this.textEditBatchAmount, "textEditBatchAmount");
            this.textEditBatchAmount.Name = "textEditBatchAmount";
            this.textEditBatchAmount.Properties.Appearance.Options.UseTextOptions = true;
            this.textEditBatchAmount.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.textEditBatchAmount.Properties.ReadOnly = true;
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // snapSpinEdittextEditWithdrawal
            // 
            resources.ApplyResources(this.snapSpinEdittextEditWithdrawal, "snapSpinEdittextEditWithdrawal");
            this.snapSpinEdittextEditWithdrawal.DoubleValue = 1;
            this.snapSpinEdittextEditWithdrawal.IntValue = 1;
            this.snapSpinEdittextEditWithdrawal.Name = "snapSpinEdittextEditWithdrawal";
            this.snapSpinEdittextEditWithdrawal.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.snapSpinEdittextEditWithdrawal.Properties.DisplayFormat.FormatString = "f3";
            this.snapSpinEdittextEditWithdrawal.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.snapSpinEdittextEditWithdrawal.Properties.EditFormat.FormatString = "f3";
            this.snapSpinEdittextEditWithdrawal.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.snapSpinEdittextEditWithdrawal.Properties.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.snapSpinEdittextEditWithdrawal.EditValueChanged += new System.EventHandler(this.withdrawalValueChanged);
            // 
            // groupBoxInputType
            // 
            resources.ApplyResources(this.groupBoxInputType, "groupBoxInputType");
            this.groupBoxInputType.Controls.Add(this.radioGroupRecipeInputType);
            this.groupBoxInputType.Name = "groupBoxInputType";
            // 
            // radioGroupRecipeInputType
            // 
            resources.ApplyResources(this.radioGroupRecipeInputType, "radioGroupRecipeInputType");
            this.radioGroupRecipeInputType.Name = "radioGroupRecipeInputType";
            this.radioGroupRecipeInputType.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupRecipeInputType.Properties.Columns = 1;
            this.radioGroupRecipeInputType.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupRecipeInputType.Properties.Items"), resources.GetString("radioGroupRecipeInputType.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupRecipeInputType.Properties.Items2"), resources.GetString("radioGroupRecipeInputType.Properties.Items3"))});
            this.radioGroupRecipeInputType.SelectedIndexChanged += new System.EventHandler(this.radioGroupRecipeInputType_SelectedIndexChanged);
            // 
            // panelControlTotalAmount
            // 
            resources.ApplyResources(this.panelControlTotalAmount, "panelControlTotalAmount");
            this.panelControlTotalAmount.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlTotalAmount.Controls.Add(this.snapSpinEditTotalWeight);
            this.panelControlTotalAmount.Controls.Add(this.labelControl3);
            this.panelControlTotalAmount.Name = "panelControlTotalAmount";
            // 
            // snapSpinEditTotalWeight
            // 
            resources.ApplyResources(this.snapSpinEditTotalWeight, "snapSpinEditTotalWeight");
            this.snapSpinEditTotalWeight.DoubleValue = 0;
            this.snapSpinEditTotalWeight.Name = "snapSpinEditTotalWeight";
            this.snapSpinEditTotalWeight.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.snapSpinEditTotalWeight.Properties.DisplayFormat.FormatString = "f3";
            this.snapSpinEditTotalWeight.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.snapSpinEditTotalWeight.Properties.EditFormat.FormatString = "f3";
            this.snapSpinEditTotalWeight.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.snapSpinEditTotalWeight.Properties.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.snapSpinEditTotalWeight.EditValueChanged += new System.EventHandler(this.snapSpinEditTotalWeight_EditValueChanged);
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // customValidatorWithdrawal
            // 
            this.customValidatorWithdrawal.ControlToValidate = this.snapSpinEdittextEditWithdrawal;
            resources.ApplyResources(this.customValidatorWithdrawal, "customValidatorWithdrawal");
            this.customValidatorWithdrawal.Icon = ((System.Drawing.Icon)(resources.GetObject("customValidatorWithdrawal.Icon")));
            this.customValidatorWithdrawal.Validating += new Selratia.Ui.Validators.CustomValidator.ValidatingEventHandler(this.customValidatorWithdrawal_Validating);
            // 
            // importPhysicalSampleSolidRecipeButton
            // 
            resources.ApplyResources(this.importPhysicalSampleSolidRecipeButton, "importPhysicalSampleSolidRecipeButton");
            this.importPhysicalSampleSolidRecipeButton.Name = "importPhysicalSampleSolidRecipeButton";
            this.importPhysicalSampleSolidRecipeButton.Click += new System.EventHandler(this.importPhysicalSampleSolidRecipeButton_Click);
            // 
            // PhysicalSampleEditControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.importPhysicalSampleSolidRecipeButton);
            this.Controls.Add(this.panelControlTotalAmount);
            this.Controls.Add(this.groupBoxInputType);
            this.Controls.Add(this.snapSpinEdittextEditWithdrawal);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.textEditBatchAmount);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.panelBacking);
            this.Controls.Add(this.panelControlRenderControl);
            this.Controls.Add(this.buttonSelectIngredient);
            this.Controls.Add(this.panelName);
            this.Controls.Add(this.buttonCopyFrom);
            this.Controls.Add(this.buttonManual);
            this.Controls.Add(this.buttonMeasure);
            this.Controls.Add(this.panelThickness);
            this.Controls.Add(this.shadePreview);
            this.Controls.Add(this.gridControl);
            this.Name = "PhysicalSampleEditControl";
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelThickness)).EndInit();
            this.panelThickness.ResumeLayout(false);
            this.panelThickness.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditThickness.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelName)).EndInit();
            this.panelName.ResumeLayout(false);
            this.panelName.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.shadePreview)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditInstrumentOffset.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditInstrumentCorrection.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlRenderControl)).EndInit();
            this.panelControlRenderControl.ResumeLayout(false);
            this.panelControlRenderControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelBacking)).EndInit();
            this.panelBacking.ResumeLayout(false);
            this.panelBacking.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditBatchAmount.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.snapSpinEdittextEditWithdrawal.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxInputType)).EndInit();
            this.groupBoxInputType.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupRecipeInputType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlTotalAmount)).EndInit();
            this.panelControlTotalAmount.ResumeLayout(false);
            this.panelControlTotalAmount.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.snapSpinEditTotalWeight.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.customValidatorWithdrawal)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Measures the sample with the spectrometer API, over white only when the backing has no
        /// black spectra and over white and black otherwise; needs backingSampleBo and
        /// targetSampleBo to be set.
        /// </summary>
        private void buttonMeasure_Click(object sender, System.EventArgs e)
        {
            this.FinishPendingEditor();

            int numberOfBlack = this.backingSampleBo.NumberOfOverBlackSpectras;

            //Try to retrieve the simulator murks from previous spectrum measures.
            LocalDataStoreSlot murksSlot =
                            Thread.GetNamedDataSlot("SimulatorMurksSlot") ??
                            Thread.AllocateNamedDataSlot("SimulatorMurksSlot");

            // Finds the position of the first non-deleted target spectrum with the default angle
            // sequence, counting deleted rows in the position, with 0 as fallback. For example,
            // with sequences [3 (deleted), 1, 3] and default 3 the index is 2.
            int spectrumSequence = SampleBO.GetDefaultAngleSpectrumSequence(this.targetSampleBo.Sample[0]);
            int indexOfSpectrum = 0;

            int i = 0;
            foreach (SampleDS.SpectrumRow spectrumRow in this.targetSampleBo.Spectrum)
            {
                if (spectrumRow.RowState != DataRowState.Deleted && spectrumRow.Sequence == spectrumSequence)
                {
                    indexOfSpectrum = i;
                    break;
                }

                i++;
            }

            // A pipe-separated string of the target's contrast (0 when null), that spectrum's
            // YData, and the first condition's specular value or "SPIN"; with no contrast and no
            // conditions it reads "0|<YData>|SPIN".
            string simulatorMurks =
                (this.targetSampleBo.Sample[0].IsContrastNull() ? 0.0 : this.targetSampleBo.Sample[0].Contrast).ToString()
                + "|" + this.targetSampleBo.Spectrum[indexOfSpectrum].YData
                + "|" + ((this.targetSampleBo.SpectrumConditions.Count > 0 && !this.targetSampleBo.SpectrumConditions[0].IsSpecularNull()) ? this.targetSampleBo.SpectrumConditions[0].Specular : "SPIN");

            //Set the simulator murks to be consumed but the spectrum mock.
            Thread.SetData(murksSlot, simulatorMurks);

            IList<SpectrumBO> spectrumList =
                Spectrometer.MeasureSpectrum(numberOfBlack == 0 ? MEASURE_TYPE.WHITE : MEASURE_TYPE.WHITE_BLACK);

            // A null result leaves the sample and the preview unchanged.
            if (spectrumList != null)
            {
                // One spectrum is stored as over-white and two as over-white then over-black; any
                // other count stores nothing, but the preview is still refreshed.
                if (spectrumList.Count == 1)
                {
                    this.sampleBo.AddOrReplaceOverWhiteSpectrum(spectrumList[0]);
                }
                else if (spectrumList.Count == 2)
                {
                    this.sampleBo.AddOrReplaceOverWhiteBlackSpectrum(spectrumList[0], spectrumList[1]);
                }

                this.UpdateShadePreview();
            }
        }

        /// <summary>
        /// Lets the user type spectra into a copy of the sample, so cancelling leaves the edited
        /// sample untouched; the form is disposed whatever the result.
        /// </summary>
        private void buttonManual_Click(object sender, System.EventArgs e)
        {
            this.FinishPendingEditor();

            SampleBO copySampleBo = new SampleBO(this.sampleBo);
            int numberOfBlack = this.backingSampleBo.NumberOfOverBlackSpectras;

            ManualSpectrumInputForm form = new ManualSpectrumInputForm
                                               {
                                                   SampleBO = copySampleBo,
                                                   NeedOverWhite = true,
                                                   NeedOverBlack = numberOfBlack > 0
                                               };
            if (form.ShowDialog() == DialogResult.OK)
            {
                // When the wrapped sample has a default spectrum measurement list, the spectra are
                // set on its first element; otherwise they are set directly on the sample.
                IMasterStandard masterStandard = new SampleImpl(this.sampleBo);

                if (masterStandard.SpectrumMeasCollection != null
                    && masterStandard.SpectrumMeasCollection.DefaultSpectrumMeasEnum != null)
                {
                    ISpectrumMeas sm = masterStandard.SpectrumMeasCollection.DefaultSpectrumMeasEnum.FirstElement();
                    sm.SetOverWhiteSpectrum(copySampleBo.OverWhiteSpectrum);
                    // The black spectrum is copied only when the backing has black spectra,
                    // matching NeedOverBlack on the form.
                    if (numberOfBlack > 0)
                    {
                        sm.SetOverBlackSpectrum(copySampleBo.OverBlackSpectrum);
                    }
                }
                else
                {
                    if (numberOfBlack == 0)
                    {
                        this.sampleBo.SetOverWhiteSpectrum(copySampleBo.OverWhiteSpectrum);
                    }
                    else
                    {
                        this.sampleBo.SetOverWhiteBlackSpectrum(copySampleBo.OverWhiteSpectrum, copySampleBo.OverBlackSpectrum);
                    }
                }

                this.UpdateShadePreview();
            }

            form.Dispose();
        }

        /// <summary>
        /// Copies spectra and name from a shade chosen in the catalog into a new SampleBO; nothing
        /// changes unless the dialog returns OK and the chosen sample has a row.
        /// </summary>
        private void buttonCopyFrom_Click(object sender, System.EventArgs e)
        {
            this.FinishPendingEditor();

            CatalogShadeSelectionForm form = new CatalogShadeSelectionForm();
            SampleBO sampleBO = new SampleBO();
            form.SampleBO = sampleBO;
            if (form.ShowDialog(this) == DialogResult.OK
                && sampleBO.Sample.Count > 0)
            {
                int numberOfBlack = this.backingSampleBo.NumberOfOverBlackSpectras;
                int numberOfBlackInCopy = sampleBO.NumberOfOverBlackSpectras;
                // Three cases follow the backing: it needs black but the copy has none, so a new
                // spectrum built from the copied sample fills the black position; it needs no
                // black, so only white is copied; otherwise both are copied.
                if (numberOfBlack > 0 && numberOfBlackInCopy == 0)
                {
                    SpectrumBO blackSpectrum = new SpectrumBO();
                    blackSpectrum.SetOverWhiteSpectrum(sampleBO, -1);
                    this.sampleBo.AddOrReplaceOverWhiteBlackSpectrum(sampleBO.OverWhiteSpectrum, blackSpectrum);
                }
                else if (numberOfBlack == 0)
                {
                    this.sampleBo.AddOrReplaceOverWhiteSpectrum(sampleBO.OverWhiteSpectrum);
                }
                else
                {
                    this.sampleBo.AddOrReplaceOverWhiteBlackSpectrum(sampleBO.OverWhiteSpectrum, sampleBO.OverBlackSpectrum);
                }

                    // The name is taken over only when the copy has a non-empty one, so an unnamed
                    // shade keeps the current name.
                    if (!sampleBO.Sample[0].IsNameNull() && sampleBO.Sample[0].Name.Length > 0)
                    {
                        this.textEditName.Text = sampleBO.Sample[0].Name;
                    }

                this.UpdateShadePreview();
            }

            form.Dispose();
        }

        /// <summary>
        /// Only the colour column is drawn by hand; all other cells keep default drawing.
        /// </summary>
        private void gridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.Column == this.colDisplayColor)
            {
                DevExpressHelperWin.DrawColorPreview(e);
            }
        }

        /// <summary>
        /// On OK the chosen ingredients update the sample's recipe with the formulation parameters,
        /// colorant set and Volumetric flag.
        /// </summary>
        private void buttonSelectIngredient_Click(object sender, System.EventArgs e)
        {
            this.FinishPendingEditor();

            IngredientSelectionForm form = new IngredientSelectionForm(this.colorantSetBo, this.sampleBo);
            form.ColorantsControlState = this.ColorantsControlState;
            if (form.ShowDialog() == DialogResult.OK)
            {
                form.SelectedIngredients.UpdateSample(this.sampleBo, this.formulationParametersBo, this.colorantSetBo, this.calculationParametersBo.CalculationParameters[0].Volumetric);
            }

            form.Dispose();
        }

        /// <summary>
        /// Negative input is clamped to 0, which raises this handler again with 0. The recipe is
        /// updated only when a sample row and at least one recipe row exist; for example, typing -3
        /// stores a SamplingAmount of 0 and recomputes the batch.
        /// </summary>
        private void withdrawalValueChanged(object sender, System.EventArgs e)
        {
            if (this.snapSpinEdittextEditWithdrawal.DoubleValue < 0)
            {
                this.snapSpinEdittextEditWithdrawal.DoubleValue = 0;
            }

            if (this.sampleBo.Sample.Count > 0 && this.sampleBo.SolidRecipe.Count > 0)
            {
                this.sampleBo.Sample[0].SamplingAmount = this.snapSpinEdittextEditWithdrawal.DoubleValue;
                PhysicalSampleEditorService.UpdateBatchAmount(this.sampleBo, AmountTypeEnum.SampleAmount);
                this.UpdateSolidRecipeRelatedData();
            }
        }

        /// <summary>
        /// Any edited cell recomputes the batch amount and refreshes the grid, without changing the
        /// withdrawal.
        /// </summary>
        private void gridView_CustomCellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (this.sampleBo.Sample.Count > 0 && this.sampleBo.SolidRecipe.Count > 0)
            {
                PhysicalSampleEditorService.UpdateBatchAmount(this.sampleBo, AmountTypeEnum.SampleAmount);
                this.UpdateSolidRecipeRelatedData();
            }
        }

        /// <summary>
        /// Converts the recipe for the newly selected input type; index 0 enables the grid and
        /// hides the total field, any other index does the opposite. Showing the returned total can
        /// raise snapSpinEditTotalWeight_EditValueChanged.
        /// </summary>
        private void radioGroupRecipeInputType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            double totalAmount = PhysicalSampleEditorService.UpdateSolidsAfterRecipeInputTypeChange(this.sampleBo, this.formulationParametersBo, this.colorantSetBo, this.calculationParametersBo.CalculationParameters[0].Volumetric);

            this.panelControlTotalAmount.Visible = this.radioGroupRecipeInputType.SelectedIndex != 0;
            this.gridControl.Enabled = this.radioGroupRecipeInputType.SelectedIndex == 0;
            this.snapSpinEditTotalWeight.DoubleValue = totalAmount;
        }

        /// <summary>
        /// After the service updates the amounts from the new total, the withdrawal handler is
        /// reused to clamp the withdrawal, store it and refresh the grid; it ignores its sender.
        /// </summary>
        private void snapSpinEditTotalWeight_EditValueChanged(object sender, System.EventArgs e)
        {
            PhysicalSampleEditorService.UpdateAmountAfterTotalAmountChange(this.sampleBo, this.formulationParametersBo, this.snapSpinEditTotalWeight.DoubleValue, this.colorantSetBo
                , this.calculationParametersBo.CalculationParameters[0].Volumetric);

            withdrawalValueChanged(sender, e);
        }

        /// <summary>
        /// The service tuple gives validity in Item1 and the message text in Item2.
        /// </summary>
        private void customValidatorWithdrawal_Validating(object sender, CustomValidator.ValidatingCancelEventArgs e)
        {
            var result = PhysicalSampleEditorService.CustomValidatorWithdrawalValidating(this.sampleBo, this.snapSpinEdittextEditWithdrawal.DoubleValue, AmountTypeEnum.SampleAmount);
            e.Valid = result.Item1;
            this.customValidatorWithdrawal.ErrorMessage = result.Item2;
        }

        /// <summary>
        /// Fills recipe amounts from an imported recipe; needs a sample row. The name comes from
        /// PhysicalSampleEditControlRecipeNameProvider, or from the name field when that is empty.
        /// </summary>
        private void importPhysicalSampleSolidRecipeButton_Click(object sender, System.EventArgs e)
        {
            if (this.sampleBo == null || this.sampleBo.Sample.Count == 0)
            {
                MessageBoxHelper.Instance.Information(LiteralsResx.SomeDataIsMissing);
                return;
            }

            string recipeName = PhysicalSampleEditControlRecipeNameProvider.RecipeName;
            if (string.IsNullOrEmpty(recipeName))
            {
                recipeName = textEditName.EditValue.ToString();
            }

            ((IRecipeImportEnterprise)ServiceLocator.ObjectFactory.Create<RecipeImportEnterprise>()).ImportRecipe(
                out Dictionary<string, Domain.Tuples.DispensedIngredient> productCodeRecipeItems,
                out Dictionary<string, Domain.Tuples.DispensedIngredient> nameRecipeItems,
                recipeName);

            // Items from both lookups form one list for CheckIngredients.
            var ingredients = productCodeRecipeItems.Values.ToList().Concat(nameRecipeItems.Values.ToList()).ToList();

            if (!CheckIngredients(ingredients))
            {
                MessageBoxHelper.Instance.Error(LiteralsResx.ImportStopped);
                return;
            }

            var missingIngredients = false;

            // Each row is matched by product code first, then by ingredient name. For example, if
            // the import holds code P1 with amount 5, a row with code P1 gets 5, and a row
            // matching neither lookup gets 0 and triggers the warning.
            foreach (SampleDS.SolidRecipeRow physicalSampleIngredient in this.sampleBo.SolidRecipe)
            {
                if (productCodeRecipeItems.TryGetValue(physicalSampleIngredient.ProductCode, out Domain.Tuples.DispensedIngredient recipeItem) ||
                    nameRecipeItems.TryGetValue(physicalSampleIngredient.IngredientName, out recipeItem))
                {
                    physicalSampleIngredient.FormulationConcentration = recipeItem.Amount;
                }
                else
                {
                    physicalSampleIngredient.FormulationConcentration = 0;
                    missingIngredients = true;
                }
            }

            if (missingIngredients)
            {
                MessageBoxHelper.Instance.Warning(LiteralsResx.MissingIngredients);
            }
        }

        /// <summary>
        /// Returns false when there are more imported items than recipe rows, for example 3 items
        /// against 2 rows; otherwise each item's ProductCode is looked up among the rows' product
        /// codes and ingredient names.
        /// </summary>
        private bool CheckIngredients(List<Selratia.Domain.Tuples.DispensedIngredient> ingredients)
        {
            if (ingredients.Count > this.sampleBo.SolidRecipe.Count)
            {
                return false;
            }

            var productCodes = this.sampleBo.SolidRecipe.Select(solidRecipe => solidRecipe.ProductCode).ToList();
            var names = this.sampleBo.SolidRecipe.Select(solidRecipe => solidRecipe.IngredientName).ToList();

            return ingredients.All(dispensedIngredient => productCodes.Contains(dispensedIngredient.ProductCode) || names.Contains(dispensedIngredient.ProductCode));
        }
    }
}

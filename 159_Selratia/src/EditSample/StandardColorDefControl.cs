/*
 * Edits the color definition of a standard: its spectral measurements, substrate, white base,
 * breakdown levels with target values and print type, and the illuminant and observer used to
 * compute coordinates. UpdateData reads all of this from the standard's first blob row and its
 * dependent standards into private lists and child controls. AcceptData and its helpers write
 * those lists back into that row as strings. The StandardData property must be set before most
 * members are used, because Standard dereferences it directly. Button handlers change the standard
 * through dialogs and then refresh through UpdateData, Save or a change notification, often after
 * calling AcceptData so that edited lists reach the blob before it is reread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Colorimetry;
using Selratia.Controls;
using Selratia.Controls.UI;
using Selratia.DataBrowser.SelectionForms;
using Selratia.DataBrowser.SelectionForms.BatchCalculator;
using StandardSelectionForm = Selratia.DataBrowser.SelectionForms.BatchCalculator.StandardSelectionForm;
using Selratia.Dialogs;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using static Selratia.Domain.DbEntities.SampleAggregate.SampleBlob.BlobSampleDS;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Notification;
using Selratia.EditSample.Interfaces;
using Selratia.EditSample.Model;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions.Interfaces;
using Selratia.Spectrometer.Legacy.Biz;
using Selratia.Spectrometer.Legacy.UI;
using Selratia.StandardCloud;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraEditors;

namespace Selratia.EditSample
{
    /// <summary>
    /// Hosts the editor as a navigation-bar user control; VisibilityControlledControls lists the
    /// parts a per-standard visibility table can switch, and ReadOnly locks editing.
    /// </summary>
    public class StandardColorDefControl : XtraUserControl, IStandardDataAccessor, INavigationBarControl, IReadOnly
    {
        /// <summary>
        /// The logger and services come from the service locator and stay null when no object
        /// factory exists, for example at design time.
        /// </summary>
        private readonly IColibriLogger logger = ServiceLocator
                                                     .ObjectFactory?
                                                     .CreateLogger(typeof(StandardColorDefControl));

        private readonly EditSampleService editSampleService =
                ServiceLocator.ObjectFactory?.Create<EditSampleService>();

        private readonly IInstrumentTypeService instrumentTypeService =
                ServiceLocator.ObjectFactory?.Create<IInstrumentTypeService>();

        /// <summary>
        /// Breakdown levels and the three target-value lists are working copies.
        /// AcceptBreakdownLevels and AcceptTargetValues serialize them with DoubleListToString into
        /// the first blob row, and UpdateData refills them either from there or from the dependent
        /// standards.
        /// </summary>
        private List<double> breakdownLevels = new List<double>();
        private List<double> targetDotGains = new List<double>();
        private List<double> targetDensityIsoEValues = new List<double>();
        private List<double> targetDensityIsoTValues = new List<double>();

        /// <summary>
        /// Kept so that UpdateData can mark newly built measurement controls read-only; the
        /// ReadOnly setter only reaches controls that already exist.
        /// </summary>
        private Boolean readOnly = false;
        private StandardData standardData = null;
        /// <summary>
        /// Stays Undefined until UpdateData reads the first blob row, and falls back to
        /// ClassicPrintType.Default() when that row is missing.
        /// </summary>
        private ClassicPrintType classicPrintType = ClassicPrintType.Undefined;
        /// <summary>
        /// False when breakdown levels come from measured dependent standards; the breakdown dialog
        /// may then not change how many levels there are.
        /// </summary>
        private bool breakdownLevelsEnabled = true;
        /// <summary>
        /// Handed to each MeasurementControl built in UpdateData.
        /// </summary>
        private StandardDefForm standardDefForm;

        private System.ComponentModel.IContainer components = null;
        private SimpleButton buttonManualSpectrumInput;
        private SimpleButton buttonCatalog;
        private SimpleButton buttonMeasureStandard;
        private GroupControl groupBox1;
        private FlowLayoutPanel measureFlowLayoutPanel;
        private CheckEdit checkEditMeasureType;
        private SimpleButton simpleButtonAverage;
        private SimpleButton buttonEditBreakdownLevels;
        private BreakdownLevelViewerControl breakdownLevelViewerControl1;
        private ColorPreviewControl colorPreviewBacking;
        private SimpleButton buttonClearBacking;
        private GroupControl groupBoxSubstrate;
        private TextEdit substrateTextBox;
        private SimpleButton buttonSelectBacking;
        private GroupControl groupBoxWhiteBase;
        private ColorPreviewControl colorPreviewWhiteBase;
        private SimpleButton buttonRemoveWhiteBase;
        private TextEdit whiteBaseTextBox;
        private SimpleButton selectWhiteBaseButton;
        private GroupControl groupBoxBreakdowns;
        private SimpleButton buttonCIELab;
        private IlluminantControl illuminantControl;
        private LabelControl labelControl1;
        private SimpleButton simpleButtonEditSubstrate;
        private SimpleButton simpleButtonEditWhitebase;
        private LabelControl labelControlPrintType;

        public StandardColorDefControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Decides whether the average button is visible for the current user, then subscribes to
        /// illuminant changes at load time rather than in the constructor.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            this.ShowAverageSampleButton();
            illuminantControl.IlluminantModel.OnValueChanged += illuminantControl1_OnValueChanged;
            base.OnLoad(e);
        }

        /// <summary>
        /// The current illuminant/observer condition of the illuminant control, passed to every
        /// measurement control and to the CIELab dialog.
        /// </summary>
        public ICoordCalcCondition CoordCalcCondition
        {
            get
            {
                return illuminantControl.IlluminantModel.CoordCalcCondition;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public StandardDefForm StandardDefForm
        {
            [DebuggerStepThrough]
            get { return this.standardDefForm; }
            [DebuggerStepThrough]
            set { this.standardDefForm = value; }
        }

        /// <summary>
        /// Writes the chosen illuminant and observer into the first blob row, then rebuilds the
        /// view so that measurement controls are recreated with the new condition.
        /// </summary>
        private void illuminantControl1_OnValueChanged(object sender, ValueChangedEvent ev)
        {
            Standard.BlobSampleDS.Blob[0].Illuminant = CoordCalcCondition.Illuminant;
            Standard.BlobSampleDS.Blob[0].Observer = CoordCalcCondition.Observer;
            UpdateData();
        }

        /// <summary>
        /// Pushes the working lists, the print type and the measure-type checkbox into the
        /// standard's first blob row. Every path returns true, including the one where no standard
        /// is loaded.
        /// </summary>
        public bool AcceptData()
        {
            if (null == this.StandardData?.Standard)
            {
                return true;
            }

            this.AcceptBreakdownLevels();
            this.AcceptTargetValues();
            this.AcceptPrintType();

            // For a measured, non-default standard, copies levels positionally onto its dependent
            // standards. With levels [25, 50] and three dependents, the first two get 25 and 50,
            // and the method returns at the third without storing the measure type.
            if (!Standard.IsDefaultStandard && Standard.HasSpectrumMeasCollection)
            {
                IEnumerator<IDependentStandard> en = Standard.BreakdownLevelEnum;
                int i = 0;
                while (en.MoveNext())
                {
                    IDependentStandard breakdown = en.Current;
                    if (i >= this.breakdownLevels.Count)
                    {
                        return true;
                    }

                    breakdown.BreakdownLevel = this.breakdownLevels[i];
                    i++;
                }
            }

            // Reached only when every dependent standard received a level, or when the standard is
            // default or has no measured spectra.
            Standard.BlobSampleDS.Blob[0].MeasureType = this.checkEditMeasureType.Checked;

            return true;
        }

        /// <summary>
        /// Shows the current levels in the viewer control and stores them in the blob as the string
        /// produced by DoubleListToString.
        /// </summary>
        private void AcceptBreakdownLevels()
        {
            breakdownLevelViewerControl1.BreakdownLevels = this.breakdownLevels;
            string sBreakdown = this.editSampleService.DoubleListToString(this.breakdownLevels);
            Standard.BlobSampleDS.Blob[0].BreakdownLevels = sBreakdown;
        }

        /// <summary>
        /// Serializes the target dot gains and the two density lists, each into its own blob
        /// column.
        /// </summary>
        private void AcceptTargetValues()
        {
            string sTviValues = this.editSampleService.DoubleListToString(this.targetDotGains);
            Standard.BlobSampleDS.Blob[0].TargetTviValues = sTviValues;
            string sDensityIsoE = this.editSampleService.DoubleListToString(this.targetDensityIsoEValues);
            Standard.BlobSampleDS.Blob[0].TargetDensityIsoEValues = sDensityIsoE;
            string sDensityIsoT = this.editSampleService.DoubleListToString(this.targetDensityIsoTValues);
            Standard.BlobSampleDS.Blob[0].TargetDensityIsoTValues = sDensityIsoT;
        }

        /// <summary>
        /// Stores the print type's enum value on the standard and on every dependent standard that
        /// has at least one blob row, so all levels share one print type.
        /// </summary>
        private void AcceptPrintType()
        {
            Standard.BlobSampleDS.Blob[0].PrintType = (int)classicPrintType.TypeEnum;

            if (!Standard.HasBreakdownLevels)
            {
                return;
            }
            foreach (IDependentStandard u in Standard.BreakdownLevels)
            {
                if (u.HasBlobSampleDS)
                {
                    if (u.BlobSampleDS.Blob.Any())
                    {
                        u.BlobSampleDS.Blob[0].PrintType = (int)classicPrintType.TypeEnum;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole view from the standard, and does nothing when no standard is set.
        /// Order matters: print type and target values are read first, then breakdown levels.
        /// AcceptBreakdownLevels and AcceptPrintType write them back before the measurement panels,
        /// substrate, white base and measure-type checkbox are refreshed.
        /// </summary>
        public void UpdateData()
        {
            if (null == this.StandardData?.Standard)
            {
                return;
            }

            // A missing blob row falls back to the default print type.
            this.classicPrintType = Standard.BlobSampleDS?.Blob?.FirstOrDefault()?.GetPrintType() ?? ClassicPrintType.Default();

            this.UpdateTargetValues();
            this.breakdownLevels.Clear();

            // Default standards and standards without measured spectra keep their levels only as a
            // string in the blob, and the user may change the level count. Otherwise the levels
            // are read from the existing dependent standards and the count is fixed.
            if (Standard.IsDefaultStandard || !Standard.HasSpectrumMeasCollection)
            {
                IEnumerator<IDependentStandard> enumerator = Standard.BreakdownLevelEnum;
                if (null != enumerator)
                {
                    // Breakdown samples are deleted before the levels are parsed from the blob
                    // string, so in this branch only that string defines the levels.
                    Standard.DeleteAllBreakdownSamples();

                    string breakdownSet = Standard.BlobSampleDS.Blob[0].GetBreakdownLevels();
                    List<double> breakdownLevelList = this.editSampleService.StringToDoubleList(breakdownSet);

                    this.breakdownLevels.AddRange(breakdownLevelList);
                    this.breakdownLevelsEnabled = true;
                }
            }
            else
            {
                this.CountBreakdowns();
                this.breakdownLevelsEnabled = false;
            }

            // Writes back the levels just loaded, which also refreshes the viewer control, and
            // copies the print type to all dependent standards.
            this.AcceptBreakdownLevels();
            this.AcceptPrintType();

            // Old panels are detached and disposed before new ones are added, so the flow panel
            // never mixes old and new measurement controls.
            this.RemoveMeasurementDelegates();

            try
            {
                // The illuminant control is overwritten only when the blob holds both an
                // illuminant and an observer; otherwise it keeps its current condition.
                if (!Standard.BlobSampleDS.Blob[0].IsIlluminantNull() &&
                    !Standard.BlobSampleDS.Blob[0].IsObserverNull())
                {
                    illuminantControl.CoordCalcCondition = new CoordCalcConditionImpl(
                      new IlluminantObserverImpl(
                        Standard.BlobSampleDS.Blob[0].Illuminant,
                        Standard.BlobSampleDS.Blob[0].Observer));
                }
            }
            catch (Exception)
            {
            }

            // Builds one MeasurementControl inside a FoldablePanel per spectrum measurement.
            // Deleting or changing one triggers OnChangedMeasurement, which stores the edits and
            // rebuilds the view.
            IEnumerator<ISpectrumMeas> en = Standard.SpectrumMeasCollection.AllSpectrumMeasEnum;

            while (en.MoveNext())
            {
                MeasurementControl uc = new MeasurementControl();
                uc.StandardDefForm = this.standardDefForm;
                uc.Deleted += this.OnChangedMeasurement;
                uc.Changed += this.OnChangedMeasurement;

                uc.Meas = en.Current;
                uc.CoordCalcCondition = illuminantControl.IlluminantModel.CoordCalcCondition;
                // ReadOnly is applied here because the ReadOnly setter only reaches panels that
                // existed when it ran.
                if (this.readOnly)
                {
                    uc.ReadOnly = true;
                }
                FoldablePanel fp = new FoldablePanel();
                fp.UserControl = uc;
                fp.Caption = uc.Caption;
                this.measureFlowLayoutPanel.Controls.Add(fp);
            }
            this.UpdateVisibility();

            // Substrate and white base are shown by name, or by ID when the name is blank after
            // trimming: a name of "  " with ID "S1" displays "S1".
            var bk = StandardData.Standard.Substrate;

            // Backing Substrate
            this.substrateTextBox.Text = bk == null ? "" :
                                          bk.Name.Trim().Length == 0 ? bk.ID : bk.Name;
            this.colorPreviewBacking.SetSample(bk);

            // whiteBase
            var wb = StandardData.Standard.WhiteBase;
            this.whiteBaseTextBox.Text = wb == null ? "" :
                                          wb.Name.Trim().Length == 0 ? wb.ID : wb.Name;
            this.colorPreviewWhiteBase.SetSample(wb);

            try
            {
                this.checkEditMeasureType.Checked = Standard.BlobSampleDS.Blob[0].MeasureType;
            }
            catch (Exception)
            {
            }
            // Runs after the checkbox was set from the blob, so a substrate with measured spectra
            // can override the stored value.
            this.UpdateMeasureType();
        }

        /// <summary>
        /// Refills the three target lists from the first blob row; a missing row passes null to
        /// StringToDoubleList.
        /// </summary>
        private void UpdateTargetValues()
        {
            this.targetDotGains.Clear();
            string sTviValues = Standard.BlobSampleDS?.Blob?.FirstOrDefault()?.GetTargetTviValues();
            List<double> tviList = this.editSampleService.StringToDoubleList(sTviValues);
            this.targetDotGains.AddRange(tviList);

            this.targetDensityIsoEValues.Clear();
            string sDensityIsoE = Standard.BlobSampleDS?.Blob?.FirstOrDefault()?.GetTargetDensityIsoEValues();
            List<double> eList = this.editSampleService.StringToDoubleList(sDensityIsoE);
            this.targetDensityIsoEValues.AddRange(eList);

            this.targetDensityIsoTValues.Clear();
            string sDensityIsoT = Standard.BlobSampleDS?.Blob?.FirstOrDefault()?.GetTargetDensityIsoTValues();
            List<double> tList = this.editSampleService.StringToDoubleList(sDensityIsoT);
            this.targetDensityIsoTValues.AddRange(tList);
        }

        /// <summary>
        /// Repeatedly removes index 0 until the panel is empty. Each measurement control's events
        /// are unhooked before its panel is disposed, so disposed controls no longer call
        /// OnChangedMeasurement.
        /// </summary>
        private void RemoveMeasurementDelegates()
        {
            if (null == this.measureFlowLayoutPanel)
            {
                return;
            }

            while (this.measureFlowLayoutPanel.Controls.Count > 0)
            {
                Control control = this.measureFlowLayoutPanel.Controls[0];
                MeasurementControl uc = (control as FoldablePanel)?.UserControl as MeasurementControl;
                if (uc != null)
                {
                    uc.Deleted -= this.OnChangedMeasurement;
                    uc.Changed -= this.OnChangedMeasurement;
                }
                this.measureFlowLayoutPanel.Controls.RemoveAt(0);
                control.Dispose();
            }
        }

        /// <summary>
        /// Shows or hides groups for the current standard and then applies its visibility table.
        /// When IgnoreVisibility is set, every listed control is enabled and nothing else changes.
        /// </summary>
        public void UpdateVisibility()
        {
            IList<Control> controls = this.VisibilityControlledControls;
            if (this.standardData.IgnoreVisibility)
            {
                Selratia.RecipeCalculation.VisibilityPopups.VisibilityControl.EnableControls(controls);
                return;
            }

            // A measured, non-default standard with no dependent standards has no breakdowns to
            // show. CountBreakdowns also refills breakdownLevels from the dependents as a side
            // effect.
            if (!this.Standard.IsDefaultStandard && this.Standard.HasSpectrumMeasCollection && this.CountBreakdowns() == 0)
            {
                this.groupBoxBreakdowns.Visible = false;
                this.labelControlPrintType.Visible = false;
            }
            else
            {
                this.groupBoxBreakdowns.Visible = true;
                this.labelControlPrintType.Visible = true;
                ClassicPrintType printType = Standard.BlobSampleDS?.Blob?.FirstOrDefault()?.GetPrintType();
                this.labelControlPrintType.Text = printType?.DisplayName ?? "";
            }

            // A substrate standard never shows the white base, substrate or breakdown groups,
            // overriding the choice made above.
            if (Standard.IsSubstrate)
            {
                this.groupBoxWhiteBase.Visible = false;
                this.groupBoxSubstrate.Visible = false;
                this.groupBoxBreakdowns.Visible = false;
            }

            // The visibility table is applied last, so it can switch controls that the lines above
            // made visible.
            if (controls != null)
            {
                Selratia.RecipeCalculation.VisibilityPopups.VisibilityControl.ApplyDataTableToControls(Standard.BlobSampleDS.Visibility, controls, true);
            }
        }

        /// <summary>
        /// Disables the edit groups and the illuminant selection, and forwards the flag to every
        /// existing measurement control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ReadOnly
        {
            get { return readOnly; }
            set
            {
                this.groupBox1.Enabled = !value;
                this.groupBoxBreakdowns.Enabled = !value;
                this.groupBoxWhiteBase.Enabled = !value;
                this.groupBoxSubstrate.Enabled = !value;
                this.illuminantControl.Enabled = !value;
                for (int i = 0; i < this.measureFlowLayoutPanel.Controls.Count; i++)
                {
                    if (this.measureFlowLayoutPanel.Controls[i] is FoldablePanel fp)
                    {
                        if (fp.UserControl is MeasurementControl mc)
                        {
                            mc.ReadOnly = value;
                        }
                    }
                }

                readOnly = value;
            }
        }

        /// <summary>
        /// Replaces breakdownLevels with the levels of the dependent standards, in enumeration
        /// order, and returns their count; returns 0 when Standard is null.
        /// </summary>
        private int CountBreakdowns()
        {
            if (null == this.Standard)
            {
                return 0;
            }

            this.breakdownLevels.Clear();
            IEnumerator<IDependentStandard> enumerator = this.Standard.BreakdownLevelEnum;
            while (enumerator.MoveNext())
            {
                this.breakdownLevels.Add(enumerator.Current.BreakdownLevel);
            }
            return this.breakdownLevels.Count;
        }

        /// <summary>
        /// Without a measured substrate, the user may choose the measure type freely. With one, the
        /// checkbox is locked and is checked exactly when the substrate has any over-black
        /// spectrum.
        /// </summary>
        private void UpdateMeasureType()
        {
            ISubstrate substrate = StandardData.Standard.Substrate;
            // indicated whether image or substrate could have none zero black
            if (null == substrate || !substrate.HasSpectrumMeasCollection)
            {
                this.checkEditMeasureType.Properties.ReadOnly = false;
                this.checkEditMeasureType.Enabled = true;
                return;
            }

            this.checkEditMeasureType.Properties.ReadOnly = true;
            this.checkEditMeasureType.Enabled = false;
            this.checkEditMeasureType.Checked = !HasOnlyOverWhite(substrate);
        }

        /// <summary>
        /// Returns true when no measurement of the sample has an over-black spectrum, including
        /// when the sample has no measurements at all.
        /// </summary>
        private static bool HasOnlyOverWhite(ISample sample)
        {
            bool hasOnlyOverWhite = true;

            IEnumerator<ISpectrumMeas> en = sample.SpectrumMeasCollection.AllSpectrumMeasEnum;
            while (en.MoveNext())
            {
                if (en.Current.HasOverBlackSpectrum)
                {
                    hasOnlyOverWhite = false;
                    break;
                }
            }
            return hasOnlyOverWhite;
        }

        /// <summary>
        /// Persists through StandardData, then rereads everything so the view reflects the saved
        /// state.
        /// </summary>
        public void Save()
        {
            if (null == this.StandardData?.Standard)
            {
                return;
            }
            StandardData.Save();
            UpdateData();
        }

        /// <summary>
        /// Reloads the standard only; the view is not refreshed here.
        /// </summary>
        public void Reload()
        {
            if (null == this.StandardData?.Standard)
            {
                return;
            }
            StandardData.Standard.Reload();
        }

        /// <summary>
        /// Moves the OnValueChanged subscription from the old data object to the new one, so each
        /// change notification calls UpdateData once and a replaced object no longer refreshes this
        /// control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public StandardData StandardData
        {
            [DebuggerStepThrough]
            get { return this.standardData; }
            [DebuggerStepThrough]
            set
            {
                if (this.standardData != null)
                {
                    this.standardData.OnValueChanged -= this._standardData_OnValueChanged;
                }

                this.standardData = value;

                if (this.standardData != null)
                {
                    this.standardData.OnValueChanged += this._standardData_OnValueChanged;
                }
            }
        }

        /// <summary>
        /// Detaches the measurement controls and the data subscription before disposing the
        /// designer components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.RemoveMeasurementDelegates();
                    if (null != this.standardData)
                    {
                        this.standardData.OnValueChanged -= this._standardData_OnValueChanged;
                    }

                components?.Dispose();
            }

            base.Dispose(disposing);
        }

        private void _standardData_OnValueChanged(object sender, ValueChangedEvent ev)
        {
            this.UpdateData();
        }

        /// <summary>
        /// Throws when StandardData is unset; callers that may run without data test
        /// StandardData?.Standard first.
        /// </summary>
        public IStandard Standard
        {
            [DebuggerStepThrough]
            get { return this.standardData.Standard; }
        }

        /// <summary>
        /// Measures the standard with the instrument and stores the readings as a full tone plus
        /// breakdowns. The wait cursor is set on the form and reset on each early return and at the
        /// end.
        /// </summary>
        private void buttonMeasureStandard_Click(object sender, EventArgs e)
        {
            if (null == this.StandardData?.Standard)
            {
                return;
            }

            this.FindForm().Cursor = Cursors.WaitCursor;

            // With a current driver, measuring is refused when the standard already holds a
            // measurement for the driver's conditions, or when no slot exists for them. With no
            // driver, both checks are skipped.
            SpectrumConditionsDS requestedCondition = CurrentSpectroDriverHelperClass.GetCurrentDriver()?.SpectrumConditions;
            if (requestedCondition != null)
            {
                ISpectrumMeas sp = Standard.SpectrumMeasCollection.GetMeasurement(requestedCondition);
                if (sp != null)
                {
                    MessageBoxHelper.Instance.Warning("CANNOT_ADD_EXISTING_MESUREMENT");

                    this.FindForm().Cursor = Cursors.Default;
                    return;
                }

                if (SlotImpl.GetSlot(requestedCondition) == null)
                {
                    MessageBoxHelper.Instance.Warning("NO_SLOT_FOR_MEASUREMENT");

                    this.FindForm().Cursor = Cursors.Default;
                    return;
                }
            }

            // The checkbox decides whether readings are requested over white only, or over white
            // and black.
            MEASURE_TYPE requestMeasureType = MEASURE_TYPE.WHITE;
            if (this.checkEditMeasureType.Checked)
            {
                requestMeasureType = MEASURE_TYPE.WHITE_BLACK;
            }

            EMeasForm emf = new EMeasForm();
            emf.RequestMeasureType = requestMeasureType;

            if (Standard.Substrate != null)
            {
                emf.BackingBo = ((SampleImpl)Standard.Substrate).SampleBO;
            }

            // When both breakdown levels and target dot gains are present, only the full tone is
            // measured and the breakdowns are computed. For example, 3 levels and 3 targets give 1
            // reading; 3 levels and no targets give 4 readings (full tone plus one per level); 3
            // levels and 2 targets stop with an error.
            int numberOfBreakdowns = breakdownLevels.Count;
            int numberOfTargetTviValues = this.targetDotGains.Count;
            bool onlyMeasureFulltones = numberOfTargetTviValues > 0 && numberOfBreakdowns > 0;

            int nrOfMeasurements;
            if (onlyMeasureFulltones)
            {
                logger.Debug("Only measure fulltone! User would like to generate breakdowns for given DotGain levels.");

                if (numberOfTargetTviValues != numberOfBreakdowns)
                {
                    logger.Error("Unequal number of breakdown-levels and target-DotGain values!");
                    MessageBoxHelper.Instance.Error(String.Format(LiteralsResx.UnequalNumberOfBreakdownLevels0AndTargetTviValues1, numberOfBreakdowns, numberOfTargetTviValues));
                    this.FindForm().Cursor = Cursors.Default;
                    return;
                }

                nrOfMeasurements = 1;
            }
            else
            {
                nrOfMeasurements = numberOfBreakdowns + 1;
            }

            emf.MinNumberOfReadings = nrOfMeasurements;
            emf.MaxNumberOfReadings = nrOfMeasurements;

            // An invalid measure form aborts before any dialog is shown.
            if (!emf.Valid)
            {
                this.FindForm().Cursor = Cursors.Default;
                return;
            }

            // Any result other than Cancel continues with the readings collected by the form.
            DialogResult result = emf.ShowDialog(null);
            emf.Dispose();
            if (result == DialogResult.Cancel)
            {
                this.FindForm().Cursor = Cursors.Default;
                return;
            }

            List<ISample> list = SampleImpl.CreateSamples(emf.GetAllSamples());

            // The service creates breakdown spectra from the single full-tone reading. Its message
            // is shown even when it succeeds, and only a failure aborts.
            if (onlyMeasureFulltones)
            {
                logger.Debug("Calculate breakdowns.");

                //Calculate breakdows -> that is, spectra for breakdowns
                (bool isSuccess, string errorMessage) = this.editSampleService.CalculateAndAddBreakdownByGivenTargetDotGain(list, this.breakdownLevels, this.targetDotGains, this.standardData);
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    MessageBoxHelper.Instance.Warning(errorMessage);
                }
                if (!isSuccess)
                {
                    this.FindForm().Cursor = Cursors.Default;
                    return;
                }
            }

            // A separate copy of the levels is passed, so the standard does not receive the
            // working list object itself.
            List<double> breakDown = new List<double>();
            foreach (double d in breakdownLevels)
            {
                breakDown.Add(d);
            }

            string reply = default;
            Standard.AddBreakdownMeasurements(list, breakDown, true, out reply);
            this.UpdateData();

            this.FindForm().Cursor = Cursors.Default;
        }

        /// <summary>
        /// Copies the spectrum of the first sample picked from the catalog into the standard and
        /// refreshes the view. Later samples are never used, and a failed copy leaves the view
        /// unchanged.
        /// </summary>
        private void buttonCatalog_Click(object sender, EventArgs e)
        {
            StandardSelectionForm nssf = new StandardSelectionForm();
            nssf.BrowseBacking = true;
            nssf.ShowDialog();
            nssf.Dispose();
            if (nssf.Samples != null)
            {
                SampleBO sbo = new SampleBO(nssf.Samples);
                foreach (SampleDS.SampleRow sRow in sbo.Sample)
                {
                    SampleImpl sample = new SampleImpl(sbo, sRow);
                    bool retValue = Standard.CopySpectrumFrom(sample, true);
                    if (!retValue)
                    {
                        break;
                    }

                    this.UpdateData();
                    return;
                }
            }
        }

        /// <summary>
        /// Stores the current edits before rebuilding, because UpdateData refills the working lists
        /// from the blob.
        /// </summary>
        private void OnChangedMeasurement(object sender, EventArgs e)
        {
            this.AcceptData();
            this.UpdateData();
        }

        /// <summary>
        /// Opens manual spectrum entry, prefilled from the existing measurement that best matches
        /// the current instrument's spectrum conditions, and copies the entered spectrum into the
        /// standard on OK.
        /// </summary>
        private void buttonManualSpectrumInput_Click(object sender, EventArgs e)
        {
            var popup = new Selratia.RecipeCalculation.PopupDialogs.ManualSpectrumInputForm();
            popup.SampleBO = new SampleBO();

            // Initial Spectrum waehlen - bevorzuge die von der Spektrometer-Konfiguration unterstuetzten Spektren!
            var supportedSpectrumConditions = Selratia.Spectrometer.Legacy.Biz.CurrentSpectroDriverHelperClass.GetCurrentDriver()?.SpectrumConditions;

            var en = Standard.SpectrumMeasCollection.AllSpectrumMeasEnum;

            if (en != null)
            {
                ISpectrumMeas curSM = null;
                // A measurement replaces the current pick only when its warning compares strictly
                // lower, so ties keep the earlier one. Without a driver, every measurement gets
                // LEVEL_0, and the first one is chosen if LEVEL_0 compares below the LEVEL_10
                // start.
                SPECTRUM_COMPATIBILITY_WARNING curBestWarning = SPECTRUM_COMPATIBILITY_WARNING.LEVEL_10;
                while (en.MoveNext())
                {
                    var measSM = en.Current;
                    SPECTRUM_COMPATIBILITY_WARNING warning = SPECTRUM_COMPATIBILITY_WARNING.LEVEL_0;

                    if (supportedSpectrumConditions != null)
                    {
                        var spectrumConditions = new SpectrumConditionsImpl(supportedSpectrumConditions);
                        warning = BusinessLayerHelper.GetSpectrumConditionsWarningLevel(spectrumConditions, measSM.SpectrumConditions, this.instrumentTypeService, true);
                    }

                    if (warning < curBestWarning)
                    {
                        curBestWarning = warning;
                        curSM = measSM;
                    }
                }

                if (curSM != null)
                {
                    var spectrum = curSM.DefaultOverWhiteSpectrum;
                    SampleDS.Sample_SpectrumRow measRow = null;
                    if (spectrum != null)
                    {
                        measRow = popup.SampleBO.SetOverWhiteSpectrum(spectrum.SpectrumDS);
                    }
                    var blackSpectrum = curSM.DefaultOverBlackSpectrum;
                    // The over-black spectrum is attached to the row created for over-white, so it
                    // is added only when an over-white spectrum existed.
                    if (measRow != null && blackSpectrum != null)
                    {
                        popup.SampleBO.SetOverBlackSpectrum(blackSpectrum.SpectrumDS, measRow);
                    }
                }
            }

            popup.NeedOverWhite = true;
            // Over-black input is required only when the measure-type checkbox asks for white and
            // black.
            popup.NeedOverBlack = this.checkEditMeasureType.Checked;
            DialogResult dlgR = popup.ShowDialog(this.FindForm());
            popup.Dispose();
            if (dlgR == DialogResult.OK)
            {
                // Only the first entered sample is considered; the view is refreshed only when the
                // copy succeeds.
                foreach (SampleDS.SampleRow sRow in popup.SampleBO.Sample)
                {
                    SampleImpl sample = new SampleImpl(popup.SampleBO, sRow);
                    if (Standard.CopySpectrumFrom(sample, true))
                    {
                        this.UpdateData();
                        return;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Shows the average button only when an object factory exists and the current user holds
        /// the CombineSamples permission.
        /// </summary>
        private void ShowAverageSampleButton()
        {
            var canAverageSamples = ServiceLocator.ObjectFactory != null &&
                ServiceLocator.ObjectFactory.Create<IUserState>().Principal
                 .HasColibriPermission(Selratia.Permissions.Permission.CombineSamples);
            this.simpleButtonAverage.Visible = canAverageSamples;
        }

        /// <summary>
        /// On OK, copies the averaged sample into the standard and raises the data's change
        /// notification instead of calling UpdateData directly.
        /// </summary>
        private void simpleButtonAverage_Click(object sender, EventArgs e)
        {
            var save = new StandardCloudForm();
            save.ShowDialog();
            if (save.DialogResult == DialogResult.OK)
            {
                Standard.CopySpectrumFrom(save.AverageSample, true);
                StandardData.FireValueChanged(null);
            }   
            save.Dispose();
        }

        /// <summary>
        /// Creates a spectrum from entered CIELab values, starting from all zeros and from the
        /// illuminant and observer currently selected, and copies it into the standard on OK.
        /// </summary>
        private void buttonCIELab_Click(object sender, EventArgs e)
        {
            var sc = CurrentSpectroDriverHelperClass.GetCurrentDriver()?.SpectrumConditions;
            LabChInputDialog dlg = new LabChInputDialog(sc);
            dlg.SetInitialValues(0d, 0d, 0d, 0d, 0d);
            dlg.Illuminant = this.CoordCalcCondition.Illuminant;
            dlg.Observer = this.CoordCalcCondition.Observer;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                Standard.CopySpectrumFrom(new SampleImpl(dlg.Sample, dlg.Sample.Sample[0]), true);
                StandardData.FireValueChanged(null);
            }
            dlg.Dispose();
        }

        /// <summary>
        /// Edits breakdown levels, target lists and print type in a dialog. On OK, the returned
        /// lists replace the working lists; AcceptData writes them and UpdateData rereads them.
        /// </summary>
        private void buttonEditBreakdownLevels_Click(object sender, EventArgs e)
        {
            BreakdownLevelForm breakdownLevelForm = new BreakdownLevelForm();
            // The level count can change only for standards whose breakdowns are not taken from
            // measured dependent standards.
            breakdownLevelForm.AllowChangeNumberOfBreakdowns = this.breakdownLevelsEnabled;
            breakdownLevelForm.BreakdownLevels = this.breakdownLevels;
            breakdownLevelForm.TargetTviValues = this.targetDotGains;
            breakdownLevelForm.TargetDensityIsoEValues = this.targetDensityIsoEValues;
            breakdownLevelForm.TargetDensityIsoTValues = this.targetDensityIsoTValues;
            breakdownLevelForm.SetClassicPrintType(this.classicPrintType);
            if (breakdownLevelForm.ShowDialog(this) == DialogResult.OK)
            {
                this.breakdownLevels = breakdownLevelForm.BreakdownLevels;
                this.targetDotGains = breakdownLevelForm.TargetTviValues;
                this.targetDensityIsoEValues = breakdownLevelForm.TargetDensityIsoEValues;
                this.targetDensityIsoTValues = breakdownLevelForm.TargetDensityIsoTValues;
                this.classicPrintType = breakdownLevelForm.GetClassicPrintType();
                this.AcceptData();
                this.UpdateData();
            }
            breakdownLevelForm.Dispose();
        }

        /// <summary>
        /// Clears the substrate and unlocks the measure-type checkbox; unlike selecting a
        /// substrate, this does not save.
        /// </summary>
        private void buttonClearBacking_Click(object sender, EventArgs e)
        {
            this.StandardData.Standard.Substrate = null;
            this.substrateTextBox.Text = null;
            this.colorPreviewBacking.SetSample(null);
            this.UpdateMeasureType();
        }

        /// <summary>
        /// Selects a substrate and saves at once. A white-only substrate is rejected for a standard
        /// whose measurements include over-black spectra.
        /// </summary>
        private void buttonSelectBacking_Click(object sender, EventArgs e)
        {
            if (null == this.StandardData?.Standard)
            {
                return;
            }

            BackingSelectionForm nssf = new BackingSelectionForm();
            // For a standard with a white base, the selection form is set to the B03 sample type.
            if (StandardData.Standard.SampleType == SAMPLE_TYPE.B02_STANDARD_WITH_WHITEBASE)
            {
                nssf.SampleType = SAMPLE_TYPE.B03_ONLY_STANDARD;
            }
            nssf.ShowDialog();
            nssf.Dispose();

            // Closing the dialog with no selection, or with an empty one, leaves the substrate
            // unchanged.
            if (nssf.Backing == null || nssf.Backing.Sample.Count < 1)
            {
                return;
            }

            ISubstrate substrate = new SampleImpl(nssf.Backing);

            if (this.Standard.HasSpectrumMeasCollection)
            {
                bool sampleHasWhiteOnly = HasOnlyOverWhite(substrate);
                bool standardHasWhiteOnly = HasOnlyOverWhite(this.Standard);
                if (sampleHasWhiteOnly && !standardHasWhiteOnly)
                {
                    MessageBoxHelper.Instance.Warning("NEED_BLACK_WHITE_SUBSTRATE");
                    return;
                }
            }

            this.StandardData.Standard.Substrate = substrate;
            this.colorPreviewBacking.SetSample(substrate);
            this.substrateTextBox.Text = substrate.Name;
            // Save also calls UpdateData, which refreshes the measure-type checkbox for the new
            // substrate.
            this.Save();
        }

        /// <summary>
        /// Clears the white base and its display without saving.
        /// </summary>
        private void buttonRemoveWhiteBase_Click(object sender, EventArgs e)
        {
            this.Standard.WhiteBase = null;
            this.whiteBaseTextBox.Text = null;
            this.colorPreviewWhiteBase.SetSample(null);
        }

        /// <summary>
        /// Links the first selected sample as the white base by writing its OID into the standard's
        /// row. The selection is wrapped in a SampleBO when it is not one already.
        /// </summary>
        private void selectWhiteBaseButton_Click(object sender, EventArgs e)
        {
            StandardSelectionForm nssf = new StandardSelectionForm();
            nssf.ShowDialog();
            nssf.Dispose();
            if (nssf.Samples != null && nssf.Samples.Sample.Count > 0)
            {
                SampleBO sbo;
                if (nssf.Samples is SampleBO)
                {
                    sbo = (SampleBO)nssf.Samples;
                }
                else
                {
                    sbo = new SampleBO(nssf.Samples);
                }
                ((SampleImpl)this.Standard).SampleRow.Whitebase_SampleOID = sbo.Sample[0].Sample_OID;
                this.UpdateData();
            }
        }

        /// <summary>
        /// The controls the visibility table may switch; a new list is built on each call.
        /// </summary>
        public IList<Control> VisibilityControlledControls
        {
            get
            {
                return new List<Control>()
                {
                    this.groupBoxWhiteBase,
                    this.groupBoxSubstrate,
                    this.groupBoxBreakdowns,
                    this.checkEditMeasureType,
                    this.simpleButtonAverage,
                    this.buttonCIELab,
                    this.buttonManualSpectrumInput,
                    this.buttonCatalog
                };
            }
        }

        /// <summary>
        /// Exposes this control to the navigation bar.
        /// </summary>
        public UserControl UserControl
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Opens the white base in a separate standard dialog and refreshes only when Edit returns
        /// true.
        /// </summary>
        private void simpleButtonEditWhitebase_Click(object sender, EventArgs e)
        {
            if (this.Standard.WhiteBase != null)
            {
                var dialog = new StandardDefForm(); // new standardForm
                if (dialog.Edit(this.Standard.WhiteBase, TRI_STATE_BOOL.DONT_CARE))
                {
                    UpdateData();
                }
            }
        }

        /// <summary>
        /// Works like the white base edit, for the substrate.
        /// </summary>
        private void simpleButtonEditSubstrate_Click(object sender, EventArgs e)
        {
            if (this.Standard.Substrate != null)
            {
                var dialog = new StandardDefForm(); // new standardForm
                if (dialog.Edit(this.Standard.Substrate, TRI_STATE_BOOL.DONT_CARE))
                {
                    UpdateData();
                }
            }
        }

        /// <summary>
        /// Designer layout: builds the child controls, applies localized resources and wires every
        /// button's Click handler. The measurement panel starts empty and is filled by UpdateData.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StandardColorDefControl));
            this.buttonEditBreakdownLevels = new SimpleButton();
            this.measureFlowLayoutPanel = new FlowLayoutPanel();
            this.groupBox1 = new GroupControl();
            this.buttonCIELab = new SimpleButton();
            this.simpleButtonAverage = new SimpleButton();
            this.checkEditMeasureType = new CheckEdit();
            this.buttonCatalog = new SimpleButton();
            this.buttonMeasureStandard = new SimpleButton();
            this.buttonManualSpectrumInput = new SimpleButton();
            this.buttonClearBacking = new SimpleButton();
            this.groupBoxSubstrate = new GroupControl();
            this.simpleButtonEditSubstrate = new SimpleButton();
            this.colorPreviewBacking = new ColorPreviewControl();
            this.substrateTextBox = new TextEdit();
            this.buttonSelectBacking = new SimpleButton();
            this.groupBoxWhiteBase = new GroupControl();
            this.simpleButtonEditWhitebase = new SimpleButton();
            this.colorPreviewWhiteBase = new ColorPreviewControl();
            this.buttonRemoveWhiteBase = new SimpleButton();
            this.whiteBaseTextBox = new TextEdit();
            this.selectWhiteBaseButton = new SimpleButton();
            this.groupBoxBreakdowns = new GroupControl();
            this.breakdownLevelViewerControl1 = new BreakdownLevelViewerControl();
            this.labelControl1 = new LabelControl();
            this.illuminantControl = new IlluminantControl();
            this.labelControlPrintType = new LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditMeasureType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxSubstrate)).BeginInit();
            this.groupBoxSubstrate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.substrateTextBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxWhiteBase)).BeginInit();
            this.groupBoxWhiteBase.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.whiteBaseTextBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxBreakdowns)).BeginInit();
            this.groupBoxBreakdowns.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonEditBreakdownLevels
            // 
            resources.ApplyResources(this.buttonEditBreakdownLevels, "buttonEditBreakdownLevels");
            this.buttonEditBreakdownLevels.Name = "buttonEditBreakdownLevels";
            this.buttonEditBreakdownLevels.Click += new System.EventHandler(this.buttonEditBreakdownLevels_Click);
            // 
            // measureFlowLayoutPanel
            // 
            resources.ApplyResources(this.measureFlowLayoutPanel, "measureFlowLayoutPanel");
            this.measureFlowLayoutPanel.BackColor = Color.Transparent;
            this.measureFlowLayoutPanel.Name = "measureFlowLayoutPanel";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.buttonCIELab);
            this.groupBox1.Controls.Add(this.simpleButtonAverage);
            this.groupBox1.Controls.Add(this.checkEditMeasureType);
            this.groupBox1.Controls.Add(this.buttonCatalog);
            this.groupBox1.Controls.Add(this.buttonMeasureStandard);
            this.groupBox1.Controls.Add(this.buttonManualSpectrumInput);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            // 
            // buttonCIELab
            // 
            resources.ApplyResources(this.buttonCIELab, "buttonCIELab");
            this.buttonCIELab.Name = "buttonCIELab";
            this.buttonCIELab.Click += new System.EventHandler(this.buttonCIELab_Click);
            // 
            // simpleButtonAverage
            // 
            resources.ApplyResources(this.simpleButtonAverage, "simpleButtonAverage");
            this.simpleButtonAverage.Name = "simpleButtonAverage";
            this.simpleButtonAverage.Click += new System.EventHandler(this.simpleButtonAverage_Click);
            // 
            // checkEditMeasureType
            // 
            resources.ApplyResources(this.checkEditMeasureType, "checkEditMeasureType");
            this.checkEditMeasureType.Name = "checkEditMeasureType";
            this.checkEditMeasureType.Properties.Caption = resources.GetString("checkEditMeasureType.Properties.Caption");
            // 
            // buttonCatalog
            // 
            resources.ApplyResources(this.buttonCatalog, "buttonCatalog");
            this.buttonCatalog.Name = "buttonCatalog";
            this.buttonCatalog.Click += new System.EventHandler(this.buttonCatalog_Click);
            // 
            // buttonMeasureStandard
            // 
            resources.ApplyResources(this.buttonMeasureStandard, "buttonMeasureStandard");
            this.buttonMeasureStandard.Name = "buttonMeasureStandard";
            this.buttonMeasureStandard.Click += new System.EventHandler(this.buttonMeasureStandard_Click);
            // 
            // buttonManualSpectrumInput
            // 
            resources.ApplyResources(this.buttonManualSpectrumInput, "buttonManualSpectrumInput");
            this.buttonManualSpectrumInput.Name = "buttonManualSpectrumInput";
            this.buttonManualSpectrumInput.Click += new System.EventHandler(this.buttonManualSpectrumInput_Click);
            // 
            // buttonClearBacking
            // 
            resources.ApplyResources(this.buttonClearBacking, "buttonClearBacking");
            this.buttonClearBacking.Name = "buttonClearBacking";
            this.buttonClearBacking.Click += new System.EventHandler(this.buttonClearBacking_Click);
            // 
            // groupBoxSubstrate
            // 
            this.groupBoxSubstrate.Appearance.BackColor = Color.Transparent;
            this.groupBoxSubstrate.Appearance.Options.UseBackColor = true;
            this.groupBoxSubstrate.Controls.Add(this.simpleButtonEditSubstrate);
            this.groupBoxSubstrate.Controls.Add(this.colorPreviewBacking);
            this.groupBoxSubstrate.Controls.Add(this.buttonClearBacking);
            this.groupBoxSubstrate.Controls.Add(this.substrateTextBox);
            this.groupBoxSubstrate.Controls.Add(this.buttonSelectBacking);
            resources.ApplyResources(this.groupBoxSubstrate, "groupBoxSubstrate");
            this.groupBoxSubstrate.Name = "groupBoxSubstrate";
            // 
            // simpleButtonEditSubstrate
            // 
            resources.ApplyResources(this.simpleButtonEditSubstrate, "simpleButtonEditSubstrate");
            this.simpleButtonEditSubstrate.Name = "simpleButtonEditSubstrate";
            this.simpleButtonEditSubstrate.Click += new System.EventHandler(this.simpleButtonEditSubstrate_Click);
            // 
            // colorPreviewBacking
            // 
            this.colorPreviewBacking.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(this.colorPreviewBacking, "colorPreviewBacking");
            this.colorPreviewBacking.Name = "colorPreviewBacking";
            // 
            // substrateTextBox
            // 
            resources.ApplyResources(this.substrateTextBox, "substrateTextBox");
            this.substrateTextBox.Name = "substrateTextBox";
            this.substrateTextBox.Properties.ReadOnly = true;
            this.substrateTextBox.TabStop = false;
            // 
            // buttonSelectBacking
            // 
            resources.ApplyResources(this.buttonSelectBacking, "buttonSelectBacking");
            this.buttonSelectBacking.Name = "buttonSelectBacking";
            this.buttonSelectBacking.Click += new System.EventHandler(this.buttonSelectBacking_Click);
            // 
            // groupBoxWhiteBase
            // 
            this.groupBoxWhiteBase.Appearance.BackColor = Color.Transparent;
            this.groupBoxWhiteBase.Appearance.Options.UseBackColor = true;
            this.groupBoxWhiteBase.Controls.Add(this.simpleButtonEditWhitebase);
            this.groupBoxWhiteBase.Controls.Add(this.colorPreviewWhiteBase);
            this.groupBoxWhiteBase.Controls.Add(this.buttonRemoveWhiteBase);
            this.groupBoxWhiteBase.Controls.Add(this.whiteBaseTextBox);
            this.groupBoxWhiteBase.Controls.Add(this.selectWhiteBaseButton);
            resources.ApplyResources(this.groupBoxWhiteBase, "groupBoxWhiteBase");
            this.groupBoxWhiteBase.Name = "groupBoxWhiteBase";
            // 
            // simpleButtonEditWhitebase
            // 
            resources.ApplyResources(this.simpleButtonEditWhitebase, "simpleButtonEditWhitebase");
            this.simpleButtonEditWhitebase.Name = "simpleButtonEditWhitebase";
            this.simpleButtonEditWhitebase.Click += new System.EventHandler(this.simpleButtonEditWhitebase_Click);
            // 
            // colorPreviewWhiteBase
            // 
            this.colorPreviewWhiteBase.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(this.colorPreviewWhiteBase, "colorPreviewWhiteBase");
            this.colorPreviewWhiteBase.Name = "colorPreviewWhiteBase";
            // 
            // buttonRemoveWhiteBase
            // 
            resources.ApplyResources(this.buttonRemoveWhiteBase, "buttonRemoveWhiteBase");
            this.buttonRemoveWhiteBase.Name = "buttonRemoveWhiteBase";
            this.buttonRemoveWhiteBase.Click += new System.EventHandler(this.buttonRemoveWhiteBase_Click);
            // 
            // whiteBaseTextBox
            // 
            resources.ApplyResources(this.whiteBaseTextBox, "whiteBaseTextBox");
            this.whiteBaseTextBox.Name = "whiteBaseTextBox";
            this.whiteBaseTextBox.Properties.ReadOnly = true;
            this.whiteBaseTextBox.TabStop = false;
            // 
            // selectWhiteBaseButton
            // 
            resources.ApplyResources(this.selectWhiteBaseButton, "selectWhiteBaseButton");
            this.selectWhiteBaseButton.Name = "selectWhiteBaseButton";
            this.selectWhiteBaseButton.Click += new System.EventHandler(this.selectWhiteBaseButton_Click);
            // 
            // groupBoxBreakdowns
            // 
            this.groupBoxBreakdowns.Controls.Add(this.labelControlPrintType);
            this.groupBoxBreakdowns.Controls.Add(this.breakdownLevelViewerControl1);
            this.groupBoxBreakdowns.Controls.Add(this.buttonEditBreakdownLevels);
            resources.ApplyResources(this.groupBoxBreakdowns, "groupBoxBreakdowns");
            this.groupBoxBreakdowns.Name = "groupBoxBreakdowns";
            // 
            // breakdownLevelViewerControl1
            // 
            resources.ApplyResources(this.breakdownLevelViewerControl1, "breakdownLevelViewerControl1");
            this.breakdownLevelViewerControl1.Name = "breakdownLevelViewerControl1";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // illuminantControl
            // 
            resources.ApplyResources(this.illuminantControl, "illuminantControl");
            this.illuminantControl.LookAndFeel.UseDefaultLookAndFeel = false;
            this.illuminantControl.Name = "illuminantControl";
            this.illuminantControl.ObserverVisible = true;
            // 
            // labelControlPrintType
            // 
            resources.ApplyResources(this.labelControlPrintType, "labelControlPrintType");
            this.labelControlPrintType.Name = "labelControlPrintType";
            // 
            // StandardColorDefControl
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.illuminantControl);
            this.Controls.Add(this.groupBoxBreakdowns);
            this.Controls.Add(this.groupBoxWhiteBase);
            this.Controls.Add(this.groupBoxSubstrate);
            this.Controls.Add(this.measureFlowLayoutPanel);
            this.Controls.Add(this.groupBox1);
            this.Name = "StandardColorDefControl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditMeasureType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxSubstrate)).EndInit();
            this.groupBoxSubstrate.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.substrateTextBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxWhiteBase)).EndInit();
            this.groupBoxWhiteBase.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.whiteBaseTextBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxBreakdowns)).EndInit();
            this.groupBoxBreakdowns.ResumeLayout(false);
            this.groupBoxBreakdowns.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

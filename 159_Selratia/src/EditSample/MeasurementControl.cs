/*
 * Shows one spectral measurement of a standard in an editor panel, with buttons to add an
 * over-black spectrum (from the instrument or typed in), measure the substrate or white base,
 * delete the measurement, open a QC job, start colour matching, or build a profiled copy. Setting
 * Meas feeds the details child control and calls UpdateData, which refreshes the preview and
 * decides which buttons are enabled or visible. Each action that changes data saves the sample and
 * calls UpdateData again, so button states follow the stored data. Match and profiling also work
 * through the hosting StandardDefForm, which must be assigned first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Client;
using Selratia.Controls.UI;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;
using ISpectrumConditions = Selratia.Biz.Interfaces.ISpectrumConditions;
using Selratia.Factory;
using Selratia.Framework;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.RecipeCalculation;
using Selratia.RecipeCalculation.PopupDialogs;
using Selratia.Spectrometer.Legacy.Biz;
using Selratia.Spectrometer.Legacy.UI;
using Selratia.Ui.Message.Windows;

using DevExpress.XtraEditors;

namespace Selratia.EditSample
{
    public class MeasurementControl : XtraUserControl, ISupportsMaximize, IReadOnly
    {
        /// <summary>
        /// Backing field for Meas; most handlers and UpdateData dereference it without a null
        /// check, so it must be set before any button is used.
        /// </summary>
        private ISpectrumMeas meas;

        private System.ComponentModel.IContainer components;
        private SimpleButton measureOverBlackButton;
        private SimpleButton deleteMeasButton;
        private MeasurementPreviewControl measurementPreviewControl;
        private SimpleButton simpleButtonQC;
        private MeasurementDetailsControl measurementDetailsControl1;
        private SimpleButton simpleButtonSubstrate;
        private SimpleButton simpleButtonWhiteBase;
        private SimpleButton simpleButtonMatch;
        private SimpleButton buttonManualOverBlack;
        private SimpleButton simpleButtonProfiling;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ISpectrumMeas Meas
        {
            get
            {
                return meas;
            }
            set
            {
                // The order matters: the field is stored first because UpdateData reads it, so
                // assigning null here throws inside UpdateData.
                meas = value;
                measurementDetailsControl1.Meas = value;
                UpdateData();
            }
        }

        public string Caption
        {
            get
            {
                // Builds "InstrumentType (Geometry)"; with a null instrument type and geometry G
                // the result is " (G)", with a leading space.
                ISpectrumConditions spectrumConditions = meas.SpectrumConditions;
                return spectrumConditions == null
                    ? "[no spectrum conditions]"
                    : (spectrumConditions.SpectrumConditionsRow.IsInstrumentTypeNull() ? "" : spectrumConditions.SpectrumConditionsRow.InstrumentType)
                    + " (" + spectrumConditions.SpectrumConditionsRow.Geometry + ")";
            }
        }

        private bool readOnly;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ReadOnly
        {
            get { return readOnly; }
            set
            {
                // Each action button follows the flag, but UpdateData sets the two over-black
                // buttons again from data, so call order affects their final state.
                simpleButtonQC.Enabled = !value;
                simpleButtonMatch.Enabled = !value;
                simpleButtonProfiling.Enabled = !value;
                deleteMeasButton.Enabled = !value;
                measureOverBlackButton.Enabled = !value;
                buttonManualOverBlack.Enabled = !value;
                simpleButtonSubstrate.Enabled = !value;
                simpleButtonWhiteBase.Enabled = !value;

                measurementDetailsControl1.ReadOnly = value;

                readOnly = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ICoordCalcCondition CoordCalcCondition
        {
            // No storage of its own; the value lives only in the details child control.
            get { return measurementDetailsControl1.CoordCalcCondition; }
            set { measurementDetailsControl1.CoordCalcCondition = value; }
        }

        /// <summary>
        /// called when user hits delete button
        /// </summary>
        public EventHandler Deleted;

        /// <summary>
        /// called when data changed
        /// </summary>
        public EventHandler Changed;

        public MeasurementControl()
        {
            InitializeComponent();

            measurementDetailsControl1.OnChanged += Changed;

            // Without an object factory no permission lookup is possible, and every button stays
            // in place.
            if (Domain.Abstractions.Factory.ServiceLocator.ObjectFactory != null)
            {
                if (!Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal.HasColibriPermission(Permission.RecipeCalculationFromTemplateAllowed))
                {
                    // Removing the button from its parent hides it for the control's lifetime;
                    // later Enabled changes still reach it but it is never shown.
                    simpleButtonMatch.Parent.Controls.Remove(simpleButtonMatch);
                }
                // QC is removed only when both job-creation permissions are missing; either one
                // keeps it.
                if (!Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal.HasColibriPermission(Permission.JobCreateFromTemplate)
                    && !Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal.HasColibriPermission(Permission.JobCreateFromDefault))
                {
                    simpleButtonQC.Parent.Controls.Remove(simpleButtonQC);
                }
                if (!Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal.HasColibriPermission(Permission.ProfilingLite))
                {
                    simpleButtonProfiling.Parent.Controls.Remove(simpleButtonProfiling);
                }
            }
        }

        /// <summary>
        /// Hosting form; Match saves through it and profiling adds the new measurement to its
        /// Standard, so both need it assigned.
        /// </summary>
        private StandardDefForm standardDefForm;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public StandardDefForm StandardDefForm
        {
            get { return standardDefForm; }
            set { standardDefForm = value; }
        }

        public void UpdateData()
        {
            // The spectrum conditions drive both the preview and the lookups below, so the
            // substrate and white base are checked for a measurement under these same conditions.
            ISpectrumConditions sc = meas.SpectrumConditions;

            // The cast throws InvalidCastException if the measured sample is not an IStandard.
            measurementPreviewControl.SetStandard((IStandard)meas.Sample, sc);

            // Over-black can be added only once and not for a standard with breakdown levels; for
            // example a measurement that already has an over-black spectrum disables both the
            // measure and the manual button.
            bool overBlackButtonEnabled = !meas.HasOverBlackSpectrum && !((IStandard)meas.Sample).HasBreakdownLevels;
            measureOverBlackButton.Enabled = overBlackButtonEnabled;
            buttonManualOverBlack.Enabled = overBlackButtonEnabled;

            ISubstrate substrate = meas.Sample.Substrate;
            IStandard whiteBase = meas.Sample.WhiteBase;

            if (substrate == null)
            {
                simpleButtonSubstrate.Visible = false;
            }
            else
            {
                // The substrate button appears only when a substrate exists and has no measurement
                // yet under these conditions; once one is stored it hides on the next refresh.
                simpleButtonSubstrate.Visible = substrate.SpectrumMeasCollection.GetMeasurement(sc) == null;
            }

            if (whiteBase == null)
            {
                simpleButtonWhiteBase.Visible = false;
            }
            else
            {
                simpleButtonWhiteBase.Visible = whiteBase.SpectrumMeasCollection.GetMeasurement(sc) == null;
            }
        }

        /// <summary>
        /// A null target (no substrate or white base) ends the method without a dialog.
        /// </summary>
        private void Measure(ISample measureTarget, MEASURE_TYPE measureType)
        {
            if (measureTarget == null)
            {
                return;
            }

            if (!CheckDevice())
            {
                return;
            }

            // Minimum and maximum of one reading make the dialog return a single measurement.
            EMeasForm measForm = new EMeasForm()
            {
                RequestMeasureType = measureType,
                MinNumberOfReadings = 1,
                MaxNumberOfReadings = 1
            };

            if (measForm.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }

            List<ISample> measuredSamples = SampleImpl.CreateSamples((SampleDS)measForm.GetAllSamples());
            // The spectrum is copied and saved only when exactly one sample comes back; any other
            // count leaves the target unchanged but still refreshes.
            if (measuredSamples.Count == 1)
            {
                measureTarget.CopySpectrumFrom(measuredSamples[0], true);
                measureTarget.Save();
            }

            UpdateData();
        }

        /// <summary>
        /// Returns false only when a driver reports conditions the measurement rejects; no driver,
        /// or a driver without conditions, lets the measurement go ahead.
        /// </summary>
        private bool CheckDevice()
        {
            var driver = CurrentSpectroDriverHelperClass.GetCurrentDriver();
            if (driver != null)
            {
                SpectrumConditionsDS sc = driver.SpectrumConditions;
                if (sc != null)
                {
                    SpectrumConditionsImpl scImpl = new SpectrumConditionsImpl(sc);
                    if (!Meas.SpectrumConditions.IsCompatibleWarningLevel(scImpl))
                    {
                        MessageBoxHelper.Instance.Warning("INCOMPATIBLE_GEOMETRY");
                        return false;
                    }
                }
            }
            return true;
        }

        private void measureOverBlackButton_Click(object sender, EventArgs e)
        {
            if (!CheckDevice())
            {
                return;
            }

            // Only the first returned spectrum is used; null or empty results change nothing.
            IList<SpectrumBO> measuredSpectra = EMeasApi.MeasureSpectrum(MEASURE_TYPE.WHITE);
            if (measuredSpectra != null && measuredSpectra.Count > 0)
            {
                meas.AddOverBlackMeasurement(measuredSpectra[0]);
                // Saving right away stores the sample, and UpdateData then re-evaluates the
                // over-black buttons.
                meas.Sample.Save();     // save automatically
                UpdateData();
            }
        }

        private void buttonManualOverBlack_Click(object sender, EventArgs e)
        {
            // The dialog works on a new SampleBO built from the sample's dataset and asks only for
            // the over-black spectrum.
            ManualSpectrumInputForm dialog = new ManualSpectrumInputForm()
            {
                Text = Literals.Instance.GetLiteral("SAMPLE_OVER_BLACK"),
                NeedOverWhite = false,
                NeedOverBlack = true,
                SampleBO = new SampleBO(meas.Sample.SampleDS),
                SpectrumConditions = meas.SpectrumConditions,
            };
            if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
            {
                // manual spectrum form may add a blank over white, remove
                if (dialog.SampleBO.Spectrum.Count > 1)
                {
                    dialog.SampleBO.Spectrum.RemoveSpectrumRow(dialog.SampleBO.Spectrum[1]);
                }
                meas.AddOverBlackMeasurement(dialog.SpectrumDS);
                meas.Sample.Save();         // save is needed here; otherwise the edit control won't get its backing populated if it wants to screw around with matching
                UpdateData();
            }
        }

        private void deleteMeasButton_Click(object sender, EventArgs e)
        {
            // The measurement is deleted before the delegate runs, so a handler sees it already
            // gone; with no handler set nothing else happens.
            Meas.Delete();
            Deleted?.Invoke(this, new EventArgs());
        }

        private void simpleButtonQC_Click(object sender, EventArgs e)
        {
            // The wait cursor is reset only at the end of this method.
            FindForm().Cursor = Cursors.WaitCursor;
            // The job comes from the default job template, and the cast below throws if the sample
            // is not an IDependentStandard.
            IJob job = ColibriBusinessObjectFactory.GetDefaultJobTemplate().CreateJobFromTemplate();
            IDependentStandard d = (IDependentStandard)Meas.Sample;
            job.AddDependentStandard(d);

            // automatically add BDLVL
            var bdlEnum = d.BreakdownLevelEnum;
            // Each breakdown level of the standard becomes a further dependent standard in the
            // same job.
            while (bdlEnum.MoveNext())
            {
                job.AddDependentStandard(bdlEnum.Current);
            }

            ISlot[] slots = ColibriBusinessObjectFactory.GetAllSlots();
            ISpectrumConditions spectrumConditions = meas.SpectrumConditions;
            // The first slot that contains the measurement's conditions wins; if none match, the
            // job keeps whatever slot the template gave it.
            foreach (ISlot slot in slots)
            {
                if (slot.Contains(spectrumConditions))
                {
                    job.Slot = slot;
                    break;
                }
            }

            var jobForm = SelratiaInstanceFactory.CreateInstanceQCMainForm();
            jobForm.BO = job;
            jobForm.MyShow();
            FindForm().Cursor = Cursors.Default;
        }

        private void simpleButtonMatch_Click(object sender, EventArgs e)
        {
            var myForm = FindForm();
            myForm.Cursor = Cursors.WaitCursor;
            var mySample = Meas.Sample;
            DataSet ds = mySample.SampleRow.Table.DataSet;
            // A new sample, or one whose dataset has pending changes, is saved through the host
            // form first, because the match form gets only the sample's OID.
            if (mySample.IsNew || ds.HasChanges())
            {
                standardDefForm.Save();
            }

            Guid sid = mySample.OID;

            // Holding Shift when clicking passes true as the third argument to ShowColormatch.
            bool shiftMod = (ModifierKeys & Keys.Shift) == Keys.Shift;
            Selratia.RecipeCalculation.RecipeCalculationForm.ShowColormatch(sid, ColibriMainForm.Instance, shiftMod);
            myForm.Cursor = Cursors.Default;
        }

        private void simpleButtonSubstrate_Click(object sender, EventArgs e)
        {
            ISample backingStandard = meas.Sample.Substrate;
            // The substrate is measured in black mode when this measurement already has an
            // over-black spectrum, otherwise in white mode.
            Measure(backingStandard, meas.HasOverBlackSpectrum ? MEASURE_TYPE.BLACK : MEASURE_TYPE.WHITE);
        }

        private void simpleButtonWhiteBase_Click(object sender, EventArgs e)
        {
            ISample backingStandard = meas.Sample.WhiteBase;
            Measure(backingStandard, MEASURE_TYPE.WHITE);
        }

        private void simpleButtonProfiling_Click(object sender, EventArgs e)
        {
            ISpectrumMeas defStandard;
            ISpectrumMeas srcStandard;

            var spectrumMeas = Meas;
            // The slot for the current conditions is the filter used to pick a compatible
            // measurement from the first chosen sample.
            var slot = SlotImpl.GetSlot(spectrumMeas.SpectrumConditions);
            using var myForm = new Selratia.DataBrowser.SelectionForms.BatchCalculator.StandardSelectionForm();
            myForm.BrowseBacking = true;
            myForm.ShowDialog();
            // First pick: the chosen sample's first measurement compatible with the slot becomes
            // defStandard; no selection or no compatible measurement shows a warning and stops.
            if (myForm.Samples != null)
            {
                SampleImpl srcSample = new SampleImpl(new SampleBO(myForm.Samples));
                IList<ISpectrumMeas> measList = srcSample.SpectrumMeasCollection.GetCompatibleSpectrumMeas(slot);
                if (measList.Count > 0)
                {
                    defStandard = measList[0];
                }
                else
                {
                    // there are no compatible spectral conditions for this sample.
                    MessageBoxHelper.Instance.Warning("INCOMPATIBLE_SAMPLE_SELECTED");
                    return;
                }
            }
            else
            {
                MessageBoxHelper.Instance.Warning("INCOMPATIBLE_SAMPLE_SELECTED");
                return;
            }

            using var standardSelectionForm = new Selratia.DataBrowser.SelectionForms.BatchCalculator.StandardSelectionForm();
            standardSelectionForm.BrowseBacking = true;
            standardSelectionForm.ShowDialog();
            if (standardSelectionForm.Samples != null)
            {
                SampleImpl destSample = new SampleImpl(new SampleBO(standardSelectionForm.Samples));
                int index = 0;
                // Second pick: all of the chosen sample's measurements count, unfiltered; with one
                // measurement index stays 0, with several the user picks one by its display name.
                IList<ISpectrumMeas> measList = destSample.SpectrumMeasCollection.GetSpectrumMeas(null);
                if (measList.Count > 1)
                {
                    // open a dialog for selecting the spectrum conditions
                    List<string> conditionDisplayNameList = new List<string>();
                    foreach (var m in measList)
                    {
                        conditionDisplayNameList.Add(m.SpectrumConditions.DisplayName);
                    }
                    using SpectrumConditionsSelectionForm scForm = new SpectrumConditionsSelectionForm(conditionDisplayNameList);
                    scForm.ShowDialog();
                    index = scForm.SelectedIndex;
                }
                // A negative index from the chooser, or an empty list, shows the warning and stops
                // before any profile is built.
                if (measList.Count > 0 && index >= 0)
                {
                    srcStandard = measList[index];
                }
                else
                {
                    // there are no compatible spectral conditions for this sample.
                    MessageBoxHelper.Instance.Warning("INCOMPATIBLE_SAMPLE_SELECTED");
                    return;
                }
            }
            else
            {
                MessageBoxHelper.Instance.Warning("INCOMPATIBLE_SAMPLE_SELECTED");
                return;
            }

            // Create a copy as a new spectrum
            List<ISpectrumMeas> standards = new List<ISpectrumMeas>();
            standards.Add(defStandard);

            List<ISpectrumMeas> backingStandards = new List<ISpectrumMeas>();
            backingStandards.Add(srcStandard);

            // srcStandard alone forms the backing profile, which is then nested inside the profile
            // built from defStandard.
            ISpectrometerProfile spectrumProfile = new SpectrometerProfileImpl(backingStandards);
            ISpectrometerProfile profile = new SpectrometerProfileImpl(standards, spectrumProfile);
            if (profile.IsValid)
            {
                // The profile is applied to the current measurement, and the result is copied into
                // a new SpectrumBO instead of being added directly.
                var tgtSpectrumMeas = profile.GetProfiledSpectrum(spectrumMeas);
                SpectrumBO bo = new SpectrumBO();
                // Every condition field is copied, but the row gets a fresh sequential GUID, so
                // the copy has its own conditions row.
                SpectrumDS.SpectrumConditionsRow conditions = bo.SpectrumConditions.AddSpectrumConditionsRow(
                    Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid(),
                    tgtSpectrumMeas.SpectrumConditions.SpectrumConditionsRow.Mode,
                    tgtSpectrumMeas.SpectrumConditions.SpectrumConditionsRow.Geometry,
                    tgtSpectrumMeas.SpectrumConditions.SpectrumConditionsRow.Specular,
                    tgtSpectrumMeas.SpectrumConditions.SpectrumConditionsRow.FirstValue,
                    tgtSpectrumMeas.SpectrumConditions.SpectrumConditionsRow.Step,
                    tgtSpectrumMeas.SpectrumConditions.SpectrumConditionsRow.ValuesCount,
                    tgtSpectrumMeas.SpectrumConditions.SpectrumConditionsRow.XUnit,
                    tgtSpectrumMeas.SpectrumConditions.SpectrumConditionsRow.YUnit,
                    tgtSpectrumMeas.SpectrumConditions.SpectrumConditionsRow.Origin,
                    tgtSpectrumMeas.SpectrumConditions.SpectrumConditionsRow.InstrumentSupplier,
                    tgtSpectrumMeas.SpectrumConditions.SpectrumConditionsRow.InstrumentType,
                    tgtSpectrumMeas.SpectrumConditions.SpectrumConditionsRow.InstrumentSerialNumber,
                    tgtSpectrumMeas.SpectrumConditions.SpectrumConditionsRow.OriginInfo,
                    tgtSpectrumMeas.SpectrumConditions.SpectrumConditionsRow.Aperture,
                    tgtSpectrumMeas.SpectrumConditions.SpectrumConditionsRow.CutOff,
                    (int)tgtSpectrumMeas.SpectrumConditions.SpectrumConditionsRow.GetBandpassCorrectedState());

                ISpectrumLegacy overWhiteSpectrum = tgtSpectrumMeas.OverWhiteSpectrum.GetSpectrum(1);
                // The over-white spectrum is stored with index 1 and the over-black, if present,
                // with index 2, both tied to the new conditions row.
                bo.AddSpectrum(overWhiteSpectrum.YData, 1, true, conditions);

                if (tgtSpectrumMeas.HasOverBlackSpectrum)
                {
                    ISpectrumLegacy overBlackSpectrum = tgtSpectrumMeas.OverBlackSpectrum.GetSpectrum(1);
                    bo.AddSpectrum(overBlackSpectrum.YData, 2, true, conditions);
                }

                // The copy goes into the host form's standard, not into this measurement's sample,
                // and the host form refreshes itself.
                standardDefForm.Standard.SpectrumMeasCollection.AddMeasurement(bo, false);
                standardDefForm.UpdateData();
            }
            else
            {
                MessageBoxHelper.Instance.Warning("PROFILE_NOT_VALID");
            }
        }

        /// <summary>
        /// Releases the designer components container before the base control is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (measurementDetailsControl1 != null)
                {
                    measurementDetailsControl1.OnChanged -= Changed;
                }
                components?.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the child controls; positions, sizes and texts come from the resource file
        /// through ApplyResources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MeasurementControl));
            measureOverBlackButton = new SimpleButton();
            deleteMeasButton = new SimpleButton();
            simpleButtonQC = new SimpleButton();
            simpleButtonSubstrate = new SimpleButton();
            simpleButtonWhiteBase = new SimpleButton();
            simpleButtonMatch = new SimpleButton();
            buttonManualOverBlack = new SimpleButton();
            simpleButtonProfiling = new SimpleButton();
            measurementDetailsControl1 = new MeasurementDetailsControl();
            measurementPreviewControl = new MeasurementPreviewControl();
            SuspendLayout();
            // 
            // measureOverBlackButton
            // 
            resources.ApplyResources(measureOverBlackButton, "measureOverBlackButton");
            measureOverBlackButton.Name = "measureOverBlackButton";
            measureOverBlackButton.TabStop = false;
            measureOverBlackButton.Click += measureOverBlackButton_Click;
            // 
            // deleteMeasButton
            // 
            resources.ApplyResources(deleteMeasButton, "deleteMeasButton");
            deleteMeasButton.Name = "deleteMeasButton";
            deleteMeasButton.Click += deleteMeasButton_Click;
            // 
            // simpleButtonQC
            // 
            resources.ApplyResources(simpleButtonQC, "simpleButtonQC");
            simpleButtonQC.Name = "simpleButtonQC";
            simpleButtonQC.Click += simpleButtonQC_Click;
            // 
            // simpleButtonSubstrate
            // 
            resources.ApplyResources(simpleButtonSubstrate, "simpleButtonSubstrate");
            simpleButtonSubstrate.Name = "simpleButtonSubstrate";
            simpleButtonSubstrate.Click += simpleButtonSubstrate_Click;
            // 
            // simpleButtonWhiteBase
            // 
            resources.ApplyResources(simpleButtonWhiteBase, "simpleButtonWhiteBase");
            simpleButtonWhiteBase.Name = "simpleButtonWhiteBase";
            simpleButtonWhiteBase.Click += simpleButtonWhiteBase_Click;
            // 
            // simpleButtonMatch
            // 
            resources.ApplyResources(simpleButtonMatch, "simpleButtonMatch");
            simpleButtonMatch.Name = "simpleButtonMatch";
            simpleButtonMatch.Click += simpleButtonMatch_Click;
            // 
            // buttonManualOverBlack
            // 
            resources.ApplyResources(buttonManualOverBlack, "buttonManualOverBlack");
            buttonManualOverBlack.Name = "buttonManualOverBlack";
            buttonManualOverBlack.Click += buttonManualOverBlack_Click;
            // 
            // simpleButtonProfiling
            // 
            resources.ApplyResources(simpleButtonProfiling, "simpleButtonProfiling");
            simpleButtonProfiling.Name = "simpleButtonProfiling";
            simpleButtonProfiling.Click += simpleButtonProfiling_Click;
            // 
            // measurementDetailsControl1
            // 
            resources.ApplyResources(measurementDetailsControl1, "measurementDetailsControl1");
            measurementDetailsControl1.Meas = null;
            measurementDetailsControl1.Name = "measurementDetailsControl1";
            // 
            // measurementPreviewControl
            // 
            resources.ApplyResources(measurementPreviewControl, "measurementPreviewControl");
            measurementPreviewControl.BorderStyle = BorderStyle.FixedSingle;
            measurementPreviewControl.Name = "measurementPreviewControl";
            // 
            // MeasurementControl
            // 
            AutoScaleMode = AutoScaleMode.None;
            BorderStyle = BorderStyle.FixedSingle;
            Controls.Add(simpleButtonProfiling);
            Controls.Add(buttonManualOverBlack);
            Controls.Add(simpleButtonMatch);
            Controls.Add(simpleButtonWhiteBase);
            Controls.Add(simpleButtonSubstrate);
            Controls.Add(measurementDetailsControl1);
            Controls.Add(simpleButtonQC);
            Controls.Add(measureOverBlackButton);
            Controls.Add(deleteMeasButton);
            Controls.Add(measurementPreviewControl);
            MaximumSize = new System.Drawing.Size(757, 400);
            Name = "MeasurementControl";
            resources.ApplyResources(this, "$this");
            ResumeLayout(false);
        }
    }
}

/*
 * Shows and edits one QC job's attributes: name, ID, memo, status, pass/fail override, result
 * strategy, measurement flags, the spectrum-condition slot, save path template, report template
 * and custom properties. Assigning QCData subscribes the control to that object's OnValueChanged,
 * and the handler routes each event to UpdateData (job into controls) or AcceptData (controls into
 * job). Navigate calls AcceptData when the user leaves this control and fires an update-slot event
 * if the slot changed. The field currentSlot is shared by UpdateData, the slot combo handler and
 * the Slot getter. The name, override, result strategy and report template handlers also write
 * straight to the job as the user edits.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.BatchCalculator;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Controls.UI;
using Selratia.DataBrowser.Explorer.Interfaces;
using Selratia.DataBrowser.SelectionForms;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Notification;
using Selratia.Permissions;
using Selratia.QC.Interfaces;
using Selratia.QC.Model;
using Selratia.RecipeCalculation.VisibilityPopups;
using Selratia.Services.Enumerations;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.Interfaces;
using Selratia.Spectrometer.Services;
using Selratia.Utils;
using Selratia.Utils.Converters;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
namespace Selratia.QC;

/// <summary>
/// Implements the accessor, validator, navigation-bar and read-only contracts, so a host can hand
/// it a QcData, ask whether the entries are valid, switch it to read-only and notify it when the
/// user navigates between controls.
/// </summary>
public class JobAttributesControl : XtraUserControl, IQCDataAccessor, IValidator, INavigationBarControl, IReadOnly, INavigationBarListener
{
    /// <summary>
    /// Resolved once per process through the service locator. The null-conditional leaves it null
    /// when no object factory exists at type initialization. UpdateData casts it to the concrete
    /// InstrumentTypeService to list instruments.
    /// </summary>
    private static readonly IInstrumentTypeService InstrumentTypeService = ServiceLocator.ObjectFactory?.Create<IInstrumentTypeService>();

    private QcData qcData;
    /// <summary>
    /// The slot whose conditions fill the spectrum editors. UpdateData seeds it only when it is
    /// null or the undefined placeholder. The combo handler replaces it on each selection, and the
    /// Slot getter clears it to null after building a custom slot.
    /// </summary>
    private ISlot currentSlot;
    /// <summary>
    /// Backing field for ReadOnly. Enable changes Enabled only, so this flag keeps its last value
    /// afterwards.
    /// </summary>
    private bool readOnly;
    private IContainer components;
    private GroupControl jobAttributesGroupBox;
    private LabelControl label1;
    private TextEdit ownerTextBox;
    private TextEdit idTextBox;
    private TextEdit nameTextBox;
    private ComboBoxEdit statusComboBox;
    private LabelControl label4;
    private LabelControl label3;
    private ComboBoxEdit overrideComboBox;
    private LabelControl label5;
    private LabelControl labelSpectrumConditions;
    private ComboBoxEdit resultStrategyComboBox;
    private ComboBoxEdit SpectrumConditionsComboBox;
    private CheckEdit measureStandardCheckBox;
    private CheckEdit measureBlackWhiteCheckBox;
    private CheckEdit allowEditSamplesCheckEdit;
    private LabelControl label2;
    private GroupControl groupBoxCustomProperties;
    private LabelControl label10;
    private MemoEdit memoEdit1;
    private CheckEdit allowSwapStandardCheckEdit;
    private CheckEdit omitPostMeasureWindowCheckEdit;
    private CheckEdit multiStandardSamplesCheckEdit;
    private GroupControl groupBoxUserAction;
    private GroupControl groupBoxPassFail;
    private GroupControl groupBoxWorkflow;
    private GroupControl groupBoxMeasurementControl;
    private PanelControl panelControlCustomProps;
    private ComboBoxEdit colorimertySampleTypeComboBox;
    private LabelControl label6;
    private PanelControl statusPanel;
    private LabelControl labelQCMethodName;
    private TextEdit textEditQCMethodName;
    private CheckEdit configureSpectrumConditions;
    private GroupControl groupBoxSpectrumConditions;
    private LabelControl labelResolution;
    private ComboBoxEdit comboBoxResolution;
    private LabelControl labelSpecular;
    private ComboBoxEdit comboBoxSpecular;
    private LabelControl labelGeometry;
    private ComboBoxEdit comboBoxGeometry;
    private LabelControl labelFilter;
    private ComboBoxEdit comboBoxFilter;
    private LabelControl labelInstrument;
    private ComboBoxEdit comboBoxInstrument;
    private TextEdit textEditSlotName;
    private LabelControl labelSlotName;
    private GroupControl groupControlSavePath;
    internal ComboBoxEdit comboBoxEditRecipeSavePath;
    private GroupControl groupControlReportTemplate;
    private ButtonEdit buttonEditTemplate;
    private CustomPropertiesControl customPropertiesControl1;

    public JobAttributesControl()
    {
        InitializeComponent();

        if (!DesignMode && SelratiaPersistenceManager.IsInitialized)
        {
            // Binds the custom properties editor to a container fetched for Guid.Empty, so the
            // editor has property definitions before any job is loaded. UpdateData later rebinds
            // it to the job's own container.
            var cpc = (CustomPropertyContainerImpl)ColibriBusinessObjectFactory.GetCustomPropertyContainerForJob(Guid.Empty);
            cpc.CreatePropertyValuesIfNeeded();
            customPropertiesControl1.PropertiesBO = cpc.PropertiesBo;
            customPropertiesControl1.CustomPropertiesType = CustomPropertiesType.JOB;
            if (QCData?.Job != null)
            {
                customPropertiesControl1.ValidatePrivateProperties = !QCData.Job.IsTemplate;
            }
            customPropertiesControl1.Update();
        }
    }

    /// <summary>
    /// Copies the job into the controls. It returns without touching anything when there is no job.
    /// Each combo list is cleared before it is refilled, so repeated calls never duplicate items.
    /// It can change job.Status itself, and it ends with UpdateVisibility.
    /// </summary>
    public void UpdateData()
    {
        if (QCData?.Job == null)
        {
            return;
        }

        var job = QCData.Job;
        // Both casts require the concrete JobImpl and CustomPropertyContainerImpl types; any other
        // implementation throws InvalidCastException here.
        var cpc = (CustomPropertyContainerImpl)((JobImpl)job).Properties;
        cpc.CreatePropertyValuesIfNeeded();
        customPropertiesControl1.PropertiesBO = cpc.PropertiesBo;
        customPropertiesControl1.CustomPropertiesType = CustomPropertiesType.JOB;
        customPropertiesControl1.ValidatePrivateProperties = !job.IsTemplate;
        customPropertiesControl1.Update();

        nameTextBox.Text = job.Name;

        var enhancedNamePathFactoryInstance = ServiceLocator.ObjectFactory.Create<IEnhancedNamePathFactory>();
        var namePathHandler = enhancedNamePathFactoryInstance.GetCurrentEnhancedNamePathHandler();
        // The name box is editable only when the current naming handler reports that this job's
        // name may be chosen by the user.
        nameTextBox.Enabled = namePathHandler.IsNameUserChooseable(job);

        ownerTextBox.Text = job.UserName;
        textEditQCMethodName.Text = job.QCMethodName;
        // The QC method name row is shown only for jobs that are not templates.
        var showQCMethodName = !job.IsTemplate;
        textEditQCMethodName.Visible = showQCMethodName;
        labelQCMethodName.Visible = showQCMethodName;
        idTextBox.Text = job.ID;
        memoEdit1.Text = job.Memo;

        statusComboBox.Properties.Items.Clear();
        comboBoxGeometry.Properties.Items.Clear();
        comboBoxGeometry.Properties.Items.AddRange(GeometryType.GeometryCollection.ToList());

        comboBoxSpecular.Properties.Items.Clear();
        comboBoxSpecular.Properties.Items.AddRange(SpecularType.SpecularTypeCollection.ToList());

        comboBoxResolution.Properties.Items.Clear();
        comboBoxResolution.Properties.Items.AddRange(SpectrumFormat.GetColibriSpectrumFormats().ToList());

        comboBoxInstrument.Properties.Items.Clear();
        comboBoxInstrument.Properties.Items.AddRange(((Selratia.Spectrometer.Services.InstrumentTypeService)InstrumentTypeService).InstrumentCollection.ToList());

        comboBoxFilter.Properties.Items.Clear();
        comboBoxFilter.Properties.Items.AddRange(FilterType.FilterCollection.ToList());

        var claimsPrincipal = ServiceLocator.ObjectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal;

        if (job != null)
        {
            // Changes the job object, not just the display. An UNDEFINED or CREATION job is moved
            // to IN_PROGRESS as soon as it is shown, but only for a user who holds the
            // status-handling permission.
            if ((job.Status == LifeCycleStatus.UNDEFINED) || (job.Status == LifeCycleStatus.CREATION))
            {
                if (claimsPrincipal.HasColibriPermission(Permission.UsePelnenexQcjobStatushandling))
                {
                    job.Status = LifeCycleStatus.IN_PROGRESS;
                }
            }
        }

        var jobStatus = job.Status;
        statusComboBox.Properties.Items.Clear();
        // Target states depend on the current status and the user's claims. When none are allowed,
        // the list falls back to the current status alone, so the combo can still show it.
        var allowedTargetStates = jobStatus.GetAllowedTargetStates(claimsPrincipal);

        if (allowedTargetStates.Length == 0)
        {
            allowedTargetStates = new ILifeCycleStatus[] { LifeCycleStatus.GetStatus(jobStatus.Code) };
        }

        // With the status-handling permission, the list is cut down to IN_PROGRESS, COMPLETED and
        // ARCHIVED. For example, allowed states of IN_PROGRESS, COMPLETED and one other state
        // leave only the first two.
        if (claimsPrincipal.HasColibriPermission(Permission.UsePelnenexQcjobStatushandling))
        {
            var overriddenTargetStates = new List<ILifeCycleStatus>();
            foreach (var ats in allowedTargetStates)
            {
                if (ats.Equals(LifeCycleStatus.IN_PROGRESS) || ats.Equals(LifeCycleStatus.COMPLETED) || ats.Equals(LifeCycleStatus.ARCHIVED))
                {
                    overriddenTargetStates.Add(ats);
                }
            }
            allowedTargetStates = overriddenTargetStates.ToArray();
        }

        statusComboBox.Properties.Items.AddRange(allowedTargetStates.ToList());
        statusComboBox.SelectedItem = jobStatus;

        overrideComboBox.Properties.Items.Clear();
        overrideComboBox.Properties.Items.AddRange(Passed.OVERRIDE_CODES.ToList());
        overrideComboBox.SelectedItem = job.OverridePassed;

        SpectrumConditionsComboBox.Properties.Items.Clear();
        // An inactive job slot is listed first so it can be selected. The undefined placeholder
        // comes next, followed by every slot that GetAllSlots returns.
        if (job.Slot is { Active: false })
        {
            SpectrumConditionsComboBox.Properties.Items.Add(job.Slot);
        }

        SpectrumConditionsComboBox.Properties.Items.Add(SlotImpl.UNDEFINED_SLOT);
        SpectrumConditionsComboBox.Properties.Items.AddRange(ColibriBusinessObjectFactory.GetAllSlots().ToList());
        // A real slot already in currentSlot is kept, so a selection survives a refresh. Otherwise
        // currentSlot is seeded from the job's slot, or from the placeholder when the job has
        // none.
        if (currentSlot == null || currentSlot == SlotImpl.UNDEFINED_SLOT)
        {
            currentSlot = job.Slot ?? SlotImpl.UNDEFINED_SLOT;
        }

        // The entry is matched by OID, not by reference, so a different instance of the same slot
        // still selects it. Setting SelectedItem can raise
        // SpectrumConditionsComboBox_SelectedIndexChanged, which reassigns currentSlot and the
        // condition editors.
        foreach (var o in SpectrumConditionsComboBox.Properties.Items)
        {
            var slot = (ISlot)o;
            if (slot.OID == currentSlot.OID)
            {
                SpectrumConditionsComboBox.SelectedItem = slot;
                break;
            }
        }

        textEditSlotName.Text = currentSlot.Name;

        resultStrategyComboBox.Properties.Items.Clear();
        resultStrategyComboBox.Properties.Items.AddRange(ResultStrategy.ALL_RESULT_STRATEGIES.ToList());
        resultStrategyComboBox.SelectedItem = job.ResultStrategyAttribute;

        colorimertySampleTypeComboBox.Properties.Items.Clear();
        colorimertySampleTypeComboBox.Properties.Items.AddRange(ColorimetrySampleType.ALL_TYPES.ToList());
        colorimertySampleTypeComboBox.SelectedItem = job.ColorimetrySampleType;

        measureStandardCheckBox.Checked = job.MeasureStandard;
        measureBlackWhiteCheckBox.Checked = job.MeasureBlackWhite;
        allowEditSamplesCheckEdit.Checked = job.AllowEditSamples;
        allowSwapStandardCheckEdit.Checked = job.AllowSwapStandard;
        omitPostMeasureWindowCheckEdit.Checked = job.OmitPostMeasureWindow;
        comboBoxEditRecipeSavePath.EditValue = job.SavePathTemplate;
        // For non-template jobs the save path group is hidden and the custom properties panel
        // moves up into its place. Nothing in this control shows the group again or moves the
        // panel back.
        if (!job.IsTemplate)
        {
            groupControlSavePath.Visible = false;
            panelControlCustomProps.Top = groupControlSavePath.Top;
        }
        multiStandardSamplesCheckEdit.Checked = job.MultiStandardSamples;
        
        // The undefined slot clears all five condition editors. Any other slot fills each editor
        // from its conditions row and leaves it empty where the column is null. Unlike the combo
        // handler, this branch also ticks configureSpectrumConditions for an inactive slot, which
        // enables the editor group through its CheckedChanged handler.
        if (currentSlot == SlotImpl.UNDEFINED_SLOT)
        {
            comboBoxGeometry.SelectedItem = null;
            comboBoxSpecular.SelectedItem = null;
            comboBoxResolution.SelectedItem = null;
            comboBoxInstrument.SelectedItem = null;
            comboBoxFilter.SelectedItem = null;
        }
        else
        {
            configureSpectrumConditions.Checked = !currentSlot.Active;
            comboBoxGeometry.SelectedItem = currentSlot.GeometryType;
            if (!currentSlot.SpectrumConditionsRow.IsSpecularNull())
            {
                comboBoxSpecular.SelectedItem = SpecularType.GetSpecularTypeByCode(currentSlot.SpectrumConditionsRow.Specular);
            }
            else
            {
                comboBoxSpecular.SelectedItem = null;
            }

            var spectrumConditionsRow = currentSlot.SpectrumConditionsRow;
            // A resolution is chosen only when the first value, step, values count and x unit are
            // all present; if any one is null the combo stays empty.
            if (!spectrumConditionsRow.IsFirstValueNull() &&
                !spectrumConditionsRow.IsStepNull() &&
                !spectrumConditionsRow.IsValuesCountNull() &&
                !spectrumConditionsRow.IsXUnitNull())
            {
                comboBoxResolution.SelectedItem = SpectrumConverterDS.GetSpectrumFormat(currentSlot.SpectrumConditionsRow);
            }
            else
            {
                comboBoxResolution.SelectedItem = null;
            }

            if (!currentSlot.SpectrumConditionsRow.IsInstrumentTypeNull())
            {
                // The stored instrument id is mapped to the closest known instrument type rather
                // than an exact match.
                comboBoxInstrument.SelectedItem = InstrumentTypeService.GetClosestInstrumentType(currentSlot.SpectrumConditionsRow.InstrumentType);
            }
            else
            {
                comboBoxInstrument.SelectedItem = null;
            }

            if (!currentSlot.SpectrumConditionsRow.IsCutOffNull())
            {
                comboBoxFilter.SelectedItem = FilterType.GetFilterTypeByCode(currentSlot.SpectrumConditionsRow.CutOff);
            }
            else
            {
                comboBoxFilter.SelectedItem = null;
            }
        }

        // Looks up the template name for this job's OID across the advanced job report and job
        // report types; the template button handler repeats this lookup after a template is
        // chosen.
        buttonEditTemplate.Text = ((JobImpl)QCData.Job).ReportSettingsBO.GetTemplateName(QCData.Job.OID, new List<ReportTypeEnum>
        {
                ReportTypeEnum.AdvancedJobReport,
                ReportTypeEnum.JobReport,
        });

        UpdateVisibility();
    }

    /// <summary>
    /// With IgnoreVisibility set, every visibility-controlled control is enabled and the method
    /// returns, so the permission checks below are skipped. Otherwise the job's Visibility table is
    /// applied to those controls. With no QCData, only the permission checks run.
    /// </summary>
    public void UpdateVisibility()
    {
        if (QCData != null)
        {
            var list = VisibilityControlledControls;
            if (QCData.IgnoreVisibility)
            {
                VisibilityControl.EnableControls(list);
                return;
            }
            else
            {
                if (list != null)
                {
                    VisibilityControl.ApplyDataTableToControls(QCData.Job.BlobQCJobDS.Visibility, list, true);
                }
            }
        }

        var claimsPrincipal = ServiceLocator.ObjectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal;
        // The report template group and button are shown for either AdvancedJobReport or
        // JobReport. Enabling the button also requires ReportTemplateViewUse and JobReport, so a
        // user with AdvancedJobReport and ReportTemplateViewUse but not JobReport sees it
        // disabled.
        groupControlReportTemplate.Visible = claimsPrincipal.HasColibriPermission(Permission.AdvancedJobReport) ||
                                             claimsPrincipal.HasColibriPermission(Permission.JobReport);

        buttonEditTemplate.Visible = claimsPrincipal.HasColibriPermission(Permission.AdvancedJobReport) ||
                                     claimsPrincipal.HasColibriPermission(Permission.JobReport);
        buttonEditTemplate.Enabled = (claimsPrincipal.HasColibriPermission(Permission.AdvancedJobReport) ||
                                      claimsPrincipal.HasColibriPermission(Permission.JobReport)) &&
                                     claimsPrincipal.HasColibriPermission(Permission.ReportTemplateViewUse) &&
                                     claimsPrincipal.HasColibriPermission(Permission.JobReport);
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool ReadOnly
    {
        get { return readOnly; }
        // Read-only is done by disabling the whole control, children included.
        set
        {
            Enabled = !value;
            readOnly = value;
        }
    }

    public void Enable()
    {
        Enabled = true;
    }

    /// <summary>
    /// Copies the controls back into the job. It returns false without writing anything when there
    /// is no job or the custom properties fail to collect. Otherwise every field is written, but
    /// the return value reports only whether the slot differs according to CompareSlot. Navigate
    /// relies on that result to decide whether to fire FireUpdateSlot.
    /// </summary>
    public bool AcceptData()
    {
        if (QCData.Job == null)
        {
            return false;
        }

        var validData = customPropertiesControl1.CollectData();
        if (!validData)
        {
            return false;
        }

        // The name is written, and the path update fired, only when the text differs.
        // nameTextBox_EditValueChanged already does this on every edit, so the two are usually
        // equal here.
        if (QCData.Job.Name != nameTextBox.Text)
        {
            QCData.Job.Name = nameTextBox.EditValue.ToString();
            QCData.FireUpdatePath();
        }

        QCData.Job.ID = idTextBox.Text;
        QCData.Job.Memo = memoEdit1.Text;
        QCData.Job.Status = (ILifeCycleStatus)statusComboBox.SelectedItem;
        QCData.Job.SetOverridePassed((IPassed)overrideComboBox.SelectedItem);
        QCData.Job.ResultStrategyAttribute = (IResultStrategy)resultStrategyComboBox.SelectedItem;

        // Reading Slot can build a brand-new custom slot and clear currentSlot. Choosing the
        // undefined placeholder sets the job's slot to null. Any other slot replaces the job's
        // slot only when CompareSlot reports a difference, so a slot with equal content keeps the
        // existing object.
        var slot = Slot;
        var somethingChanged = !SpectrumConditionsImpl.CompareSlot(slot, QCData.Job.Slot);
        if(slot == SlotImpl.UNDEFINED_SLOT)
        {
            QCData.Job.Slot = null;
        }
        else if (somethingChanged)
        {
            QCData.Job.Slot = slot;
        }
        
        QCData.Job.ColorimetrySampleType = (ColorimetrySampleType)colorimertySampleTypeComboBox.SelectedItem;
        QCData.Job.MeasureStandard = measureStandardCheckBox.Checked;
        QCData.Job.MeasureBlackWhite = measureBlackWhiteCheckBox.Checked;
        QCData.Job.AllowEditSamples = allowEditSamplesCheckEdit.Checked;
        QCData.Job.AllowSwapStandard = allowSwapStandardCheckEdit.Checked;
        QCData.Job.OmitPostMeasureWindow = omitPostMeasureWindowCheckEdit.Checked;
        QCData.Job.MultiStandardSamples = multiStandardSamplesCheckEdit.Checked;
        // The save path is stored as text, or as null when the editor has no value.
        QCData.Job.SavePathTemplate = comboBoxEditRecipeSavePath.EditValue?.ToString();

        return somethingChanged;
    }

    /// <summary>
    /// Has two modes. With custom conditions ticked, it builds a one-row SpectrumConditionsDS and a
    /// slot from the editors, using fresh sequential GUIDs, so two reads return two distinct slots.
    /// Otherwise it returns the combo selection, which may be the undefined placeholder or null.
    /// </summary>
    public ISlot Slot
    {
        get
        {
            ISlot slot;

            if (configureSpectrumConditions.Checked)
            {
                var spectrumConditionsDs = new SpectrumConditionsDS();

                var spectrumConditionsGuid = Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid();
                var slotGuid = Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid();

                string geometryType;
                string reflectionTransmission;
                // With no geometry chosen, the code is empty and the mode is reflectance. A
                // transmission geometry switches the mode string to transmission.
                if (comboBoxGeometry.SelectedItem == null || !(comboBoxGeometry.SelectedItem is GeometryType geType))
                {
                    geometryType = "";
                    reflectionTransmission = "Reflectance";
                }
                else
                {
                    geometryType = geType.Code;
                    reflectionTransmission = geType.IsTransmission ? "Transmission" : "Reflectance";
                }

                string specular = null;
                if (comboBoxSpecular.SelectedItem != null && comboBoxSpecular.SelectedItem is SpecularType sType)
                {
                    specular = sType.SpecularTypeCode;
                }
                
                // These zero and null placeholders only satisfy AddSpectrumConditionsRow. When no
                // resolution is chosen, the numeric columns are set to DB null after the row is
                // added.
                int firstValueSpectrum = 0;
                int stepSpectrum = 0;
                int valuesCountSpectrum = 0;
                string xUnitSpectrum = null;
                if (comboBoxResolution.SelectedItem != null && comboBoxResolution.SelectedItem is SpectrumFormat spectrumFormat)
                {
                    firstValueSpectrum = spectrumFormat.FirstValue;
                    stepSpectrum = spectrumFormat.Step;
                    valuesCountSpectrum = spectrumFormat.ValuesCount;
                    xUnitSpectrum = spectrumFormat.XUnit;
                }
                
                string instrumentType = null;
                if (comboBoxInstrument.SelectedItem != null && comboBoxInstrument.SelectedItem is InstrumentType instrument)
                {
                    instrumentType = instrument.InstrumentId;
                }

                var cutOffs = 0;
                if (comboBoxFilter.SelectedItem != null && comboBoxFilter.SelectedItem is FilterType filterType)
                {
                    // Only the first code of the chosen filter type is stored as the cut-off. The
                    // zero placeholder becomes DB null when no filter is chosen.
                    cutOffs = filterType.FilterCodes[0];
                }

                // The bandpass-corrected state is guessed from the instrument type. Having no
                // instrument, or an id that is not recognized, falls back to
                // InstrumentType.UNKNOWN.
                var bandpassCorrectedState = (int)(InstrumentType.FromIdOrDefault(instrumentType) ?? InstrumentType.UNKNOWN).GuessBandpassCorrectedState();
                spectrumConditionsDs.SpectrumConditions.AddSpectrumConditionsRow(
                    spectrumConditionsGuid, reflectionTransmission, geometryType, specular,
                    firstValueSpectrum, stepSpectrum, valuesCountSpectrum, xUnitSpectrum, null, SpectrumOriginType.Measured,
                    null, instrumentType, null, null, null, cutOffs, bandpassCorrectedState);
                // An empty slot name falls back to the job name. For example, a blank box on a job
                // named A gives a slot named A.
                var name = textEditSlotName.Text;
                if (string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(QCData.Job.Name))
                {
                    name = QCData.Job.Name;
                }
                // Adds the slot row against the single conditions row, then sets its sort order to
                // null.
                spectrumConditionsDs.Slot.AddSlotRow(slotGuid, spectrumConditionsDs.SpectrumConditions[0], name, false, 0);
                spectrumConditionsDs.Slot[0].SetSortOrderNull();
                if(comboBoxResolution.SelectedItem == null || !(comboBoxResolution.SelectedItem is SpectrumFormat))
                {
                    spectrumConditionsDs.SpectrumConditions[0].SetFirstValueNull();
                    spectrumConditionsDs.SpectrumConditions[0].SetStepNull();
                    spectrumConditionsDs.SpectrumConditions[0].SetValuesCountNull();
                }

                if(comboBoxFilter.SelectedItem == null || !(comboBoxFilter.SelectedItem is FilterType))
                {
                    spectrumConditionsDs.SpectrumConditions[0].SetCutOffNull();
                }

                slot = new SlotImpl(spectrumConditionsDs, spectrumConditionsDs.Slot[0]);
                // Clearing currentSlot makes the next UpdateData seed it from the job's slot
                // again, which AcceptData may just have set to this new slot.
                currentSlot = null;
            }
            else
            {
                slot = (ISlot)SpectrumConditionsComboBox.SelectedItem;
            }
            return slot;
        }
    }

    /// <summary>
    /// Unsubscribes from the previous QcData before subscribing to the new one, so only one source
    /// drives the control. Assigning null leaves it unsubscribed. The setter does not call
    /// UpdateData.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public QcData QCData
    {
        get { return qcData; }
        set
        {
            if (qcData != null)
            {
                qcData.OnValueChanged -= _qcData_OnValueChanged;
            }
            qcData = value;
            if (qcData == null)
            {
                return;
            }
            qcData.OnValueChanged += _qcData_OnValueChanged;
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        // Unsubscribing here stops the QcData from holding a reference to the disposed control or
        // raising events into it.
        if (qcData != null)
        {
            qcData.OnValueChanged -= _qcData_OnValueChanged;
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The order of the checks matters. Accept, update-standard and update-slot events are handled
    /// first and return. Events for the whole data or for the job itself reload everything, status
    /// events also reload everything, and path events refresh only the name and ID boxes.
    /// </summary>
    void _qcData_OnValueChanged(object sender, ValueChangedEvent ev)
    {
        if (qcData.IsAcceptDataEvent(ev))
        {
            AcceptData();
            return;
        }
        if (qcData.IsUpdateStandardEvent(ev))
        {
            UpdateData();
            return;
        }
        if (qcData.IsUpdateSlotEvent(ev))
        {
            // Reloads only when the job gained a slot while none is current, or when its OID
            // differs from currentSlot's. After a custom slot is accepted, currentSlot is null, so
            // the first condition reloads the view from the new job slot. A job slot that became
            // null, or one with the same OID, reloads nothing.
            if ((currentSlot == null && QCData.Job.Slot != null ||
                 currentSlot != null &&
                 QCData.Job.Slot != null &&
                 !currentSlot.OID.Equals(QCData.Job.Slot.OID)))
            {
                UpdateData();
            }
            return;
        }
        if (ev.child == null || ev.child == QCData.Job)
        {
            UpdateData();
        }
        else if (qcData.IsUpdateStatusEvent(ev))
        {
            UpdateData();
        }
        else if (qcData.IsUpdatePathEvent(ev))
        {
            nameTextBox.Text = QCData.Job.Name;
        }
        else if (qcData.IsUpdatePathAndIdEvent(ev))
        {
            nameTextBox.Text = QCData.Job.Name;
            idTextBox.Text = QCData.Job.ID;
        }
    }

    #region IValidator Members

    /// <summary>
    /// Validity depends on the custom properties editor alone; no other field is checked here.
    /// </summary>
    public bool IsValid()
    {
        var result = customPropertiesControl1.CollectData();
        return result;
    }

    #endregion

    #region INavigationBarControl Members

    /// <summary>
    /// Builds a new list on each call. These are the controls that the job's Visibility table hides
    /// or enables; the spectrum-condition editors, name and save path are not among them.
    /// </summary>
    public IList<Control> VisibilityControlledControls
    {
        get
        {
            return new List<Control>
            {
                    statusPanel,
                    groupBoxPassFail,
                    groupBoxWorkflow,
                    groupBoxUserAction,
                    groupBoxCustomProperties,
                    resultStrategyComboBox,
                    measureBlackWhiteCheckBox,
                    multiStandardSamplesCheckEdit,
                    omitPostMeasureWindowCheckEdit,
                    measureStandardCheckBox,
                    allowEditSamplesCheckEdit,
                    allowSwapStandardCheckEdit,
            };
        }
    }

    #endregion

    #region INavigationBarControl Members

    public UserControl UserControl
    {
        get { return this; }
    }

    #endregion

    #region IControlInteractions Members

    /// <summary>
    /// A null selection maps to the undefined placeholder. The slot name box follows the selection
    /// only while custom conditions are off, so a typed custom name survives picking a slot. The
    /// editors are then loaded the same way as in UpdateData, but the custom-conditions checkbox is
    /// left alone.
    /// </summary>
    private void SpectrumConditionsComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
        currentSlot = (ISlot)SpectrumConditionsComboBox.SelectedItem ?? SlotImpl.UNDEFINED_SLOT;

        if (!configureSpectrumConditions.Checked)
        {
            textEditSlotName.Text = currentSlot.Name;
        }

        if (currentSlot == SlotImpl.UNDEFINED_SLOT)
        {
            comboBoxGeometry.SelectedItem = null;
            comboBoxSpecular.SelectedItem = null;
            comboBoxResolution.SelectedItem = null;
            comboBoxInstrument.SelectedItem = null;
            comboBoxFilter.SelectedItem = null;
        }
        else
        {
            comboBoxGeometry.SelectedItem = currentSlot.GeometryType;
            if (!currentSlot.SpectrumConditionsRow.IsSpecularNull())
            {
                comboBoxSpecular.SelectedItem = SpecularType.GetSpecularTypeByCode(currentSlot.SpectrumConditionsRow.Specular);
            }
            else
            {
                comboBoxSpecular.SelectedItem = null;
            }

            var spectrumConditionsRow = currentSlot.SpectrumConditionsRow;
            if (!spectrumConditionsRow.IsFirstValueNull() &&
                !spectrumConditionsRow.IsStepNull() &&
                !spectrumConditionsRow.IsValuesCountNull() &&
                !spectrumConditionsRow.IsXUnitNull())
            {
                comboBoxResolution.SelectedItem = SpectrumConverterDS.GetSpectrumFormat(currentSlot.SpectrumConditionsRow);
            }
            else
            {
                comboBoxResolution.SelectedItem = null;
            }

            if (!currentSlot.SpectrumConditionsRow.IsInstrumentTypeNull())
            {
                comboBoxInstrument.SelectedItem = InstrumentTypeService.GetClosestInstrumentType(currentSlot.SpectrumConditionsRow.InstrumentType);
            }
            else
            {
                comboBoxInstrument.SelectedItem = null;
            }

            if (!currentSlot.SpectrumConditionsRow.IsCutOffNull())
            {
                comboBoxFilter.SelectedItem = FilterType.GetFilterTypeByCode(currentSlot.SpectrumConditionsRow.CutOff);
            }
            else
            {
                comboBoxFilter.SelectedItem = null;
            }
        }
    }

    private void configureSpectrumConditions_CheckedChanged(object sender, EventArgs e)
    {
        // The editor group is usable only while custom conditions are ticked. The name box shows
        // an inactive current slot's name; otherwise it defaults to the job name, which is null
        // when there is no QCData or job.
        groupBoxSpectrumConditions.Enabled = configureSpectrumConditions.Checked;
        if (currentSlot != null && !currentSlot.Active)
        {
            textEditSlotName.Text = currentSlot.Name;
            return;
        }

        textEditSlotName.Text = QCData?.Job?.Name;
    }
    #endregion

    private void comboBoxEditRecipeSavePath_ButtonClick(object sender, ButtonPressedEventArgs evt)
    {
        // Only the button captioned "?" acts. It opens the naming help without blocking, as an MDI
        // child of the parent form's MDI parent when a parent form exists.
        if (evt.Button.Caption == "?")
        {
            NamingHelpForm namingHelpForm = new NamingHelpForm();
            if (this.ParentForm != null)
            {
                namingHelpForm.MdiParent = this.ParentForm.MdiParent;
            }
            namingHelpForm.Show();
        }
    }

    private void buttonEditTemplate_ButtonClick(object sender, ButtonPressedEventArgs e)
    {
        // Changes go to ReportSettingsBO straight away, not through AcceptData. Delete removes the
        // job's report templates and clears the text. Ellipsis opens a modal picker limited to job
        // report templates and adds only the first chosen row.
        if (e.Button.Kind == ButtonPredefines.Delete)
        {
            ((JobImpl)QCData.Job).ReportSettingsBO.RemoveReportTemplatesFromJob(QCData.Job.OID);
            buttonEditTemplate.Text = "";
        }
        else if (e.Button.Kind == ButtonPredefines.Ellipsis)
        {
            var reportPath = new ReportSettingsSelectionForm
            {
                BrowseAdvancedJobReportTemplate = true,
                BrowseJobReportTemplate = true,
                BrowseStandardReportTemplate = false,
                BrowseAdvancedStandardReportTemplate = false,
                BrowseRecipeReportTemplate = false,
                BrowseAdvancedRecipeReportTemplate = false,
            };
            var result = reportPath.ShowDialog();
            if (result == DialogResult.OK && reportPath.ReportSettingsRows != null && reportPath.ReportSettingsRows.Length>0)
            {
                ((JobImpl)QCData.Job).ReportSettingsBO.AddReportTemplate(QCData.Job.OID, reportPath.ReportSettingsRows[0], true);
                buttonEditTemplate.Text = ((JobImpl)QCData.Job).ReportSettingsBO.GetTemplateName(QCData.Job.OID, new List<ReportTypeEnum>
                {
                        ReportTypeEnum.AdvancedJobReport,
                        ReportTypeEnum.JobReport
                });
            }
        }
    }

    private void overrideComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Writes to the job and fires the pass/fail strategy update as soon as the selection
        // changes. The comparison is by reference, and UpdateData's own SelectedItem assignments
        // can also trigger it.
        if (QCData.Job.OverridePassed != overrideComboBox.SelectedItem)
        {
            QCData.Job.SetOverridePassed((IPassed)overrideComboBox.SelectedItem);
            QCData.FireUpdatePassedFailedStrategy();
        }
    }

    private void resultStrategyComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Works the same way as the override handler: the job is updated immediately and listeners
        // are notified only when the selected object differs.
        if (QCData.Job.ResultStrategyAttribute != resultStrategyComboBox.SelectedItem)
        {
            QCData.Job.ResultStrategyAttribute = (IResultStrategy)resultStrategyComboBox.SelectedItem;
            QCData.FireUpdatePassedFailedStrategy();
        }
    }

    private void nameTextBox_EditValueChanged(object sender, EventArgs e)
    {
        // Each edit writes the job name and fires the path update. Path events routed back to this
        // control then only set the box to the same text.
        if (QCData.Job.Name != nameTextBox.Text)
        {
            QCData.Job.Name = nameTextBox.EditValue.ToString();
            QCData.FireUpdatePath();
        }
    }

    #region INavigationBarListener Members

    /// <summary>
    /// Always returns true, so navigation is never blocked. Only when leaving this control are the
    /// entries accepted, and slot listeners are notified when the slot changed. With no job,
    /// nothing is written.
    /// </summary>
    public bool Navigate(System.Windows.Forms.UserControl from, System.Windows.Forms.UserControl to)
    {
        if (QCData.Job == null)
        {
            return true;
        }

        if (from == this)
        {
            var changed = AcceptData();
            if (changed)
            {
                QCData.FireUpdateSlot();
            }
        }
        return true;
    }
    #endregion

    /// <summary>
    /// Builds the layout. Texts, positions and button kinds come from resources. It wires the name
    /// edit, the override, result strategy and slot combo changes, the custom-conditions checkbox,
    /// the save path buttons and the template buttons. Owner and QC method name are read-only, and
    /// the template editor shows buttons only, with no text entry.
    /// </summary>
    private void InitializeComponent()
    {
        var resources = new ComponentResourceManager(typeof(JobAttributesControl));
        var editorButtonImageOptions1 = new EditorButtonImageOptions();
        var serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
        var serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
        var serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
        var serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
        jobAttributesGroupBox = new GroupControl();
        textEditQCMethodName = new TextEdit();
        labelQCMethodName = new LabelControl();
        statusPanel = new PanelControl();
        label4 = new LabelControl();
        statusComboBox = new ComboBoxEdit();
        colorimertySampleTypeComboBox = new ComboBoxEdit();
        label6 = new LabelControl();
        label10 = new LabelControl();
        memoEdit1 = new MemoEdit();
        label2 = new LabelControl();
        label3 = new LabelControl();
        ownerTextBox = new TextEdit();
        idTextBox = new TextEdit();
        nameTextBox = new TextEdit();
        label1 = new LabelControl();
        allowSwapStandardCheckEdit = new CheckEdit();
        measureStandardCheckBox = new CheckEdit();
        allowEditSamplesCheckEdit = new CheckEdit();
        multiStandardSamplesCheckEdit = new CheckEdit();
        omitPostMeasureWindowCheckEdit = new CheckEdit();
        measureBlackWhiteCheckBox = new CheckEdit();
        resultStrategyComboBox = new ComboBoxEdit();
        SpectrumConditionsComboBox = new ComboBoxEdit();
        labelSpectrumConditions = new LabelControl();
        overrideComboBox = new ComboBoxEdit();
        label5 = new LabelControl();
        groupBoxCustomProperties = new GroupControl();
        customPropertiesControl1 = new CustomPropertiesControl();
        groupBoxUserAction = new GroupControl();
        groupBoxPassFail = new GroupControl();
        groupBoxWorkflow = new GroupControl();
        groupBoxMeasurementControl = new GroupControl();
        groupBoxSpectrumConditions = new GroupControl();
        textEditSlotName = new TextEdit();
        labelSlotName = new LabelControl();
        labelFilter = new LabelControl();
        comboBoxFilter = new ComboBoxEdit();
        labelInstrument = new LabelControl();
        comboBoxInstrument = new ComboBoxEdit();
        labelResolution = new LabelControl();
        comboBoxResolution = new ComboBoxEdit();
        labelSpecular = new LabelControl();
        comboBoxSpecular = new ComboBoxEdit();
        labelGeometry = new LabelControl();
        comboBoxGeometry = new ComboBoxEdit();
        configureSpectrumConditions = new CheckEdit();
        panelControlCustomProps = new PanelControl();
        groupControlSavePath = new GroupControl();
        comboBoxEditRecipeSavePath = new ComboBoxEdit();
        groupControlReportTemplate = new GroupControl();
        buttonEditTemplate = new ButtonEdit();
        ((ISupportInitialize)jobAttributesGroupBox).BeginInit();
        jobAttributesGroupBox.SuspendLayout();
        ((ISupportInitialize)textEditQCMethodName.Properties).BeginInit();
        ((ISupportInitialize)statusPanel).BeginInit();
        statusPanel.SuspendLayout();
        ((ISupportInitialize)statusComboBox.Properties).BeginInit();
        ((ISupportInitialize)colorimertySampleTypeComboBox.Properties).BeginInit();
        ((ISupportInitialize)memoEdit1.Properties).BeginInit();
        ((ISupportInitialize)ownerTextBox.Properties).BeginInit();
        ((ISupportInitialize)idTextBox.Properties).BeginInit();
        ((ISupportInitialize)nameTextBox.Properties).BeginInit();
        ((ISupportInitialize)allowSwapStandardCheckEdit.Properties).BeginInit();
        ((ISupportInitialize)measureStandardCheckBox.Properties).BeginInit();
        ((ISupportInitialize)allowEditSamplesCheckEdit.Properties).BeginInit();
        ((ISupportInitialize)multiStandardSamplesCheckEdit.Properties).BeginInit();
        ((ISupportInitialize)omitPostMeasureWindowCheckEdit.Properties).BeginInit();
        ((ISupportInitialize)measureBlackWhiteCheckBox.Properties).BeginInit();
        ((ISupportInitialize)resultStrategyComboBox.Properties).BeginInit();
        ((ISupportInitialize)SpectrumConditionsComboBox.Properties).BeginInit();
        ((ISupportInitialize)overrideComboBox.Properties).BeginInit();
        ((ISupportInitialize)groupBoxCustomProperties).BeginInit();
        groupBoxCustomProperties.SuspendLayout();
        ((ISupportInitialize)groupBoxUserAction).BeginInit();
        groupBoxUserAction.SuspendLayout();
        ((ISupportInitialize)groupBoxPassFail).BeginInit();
        groupBoxPassFail.SuspendLayout();
        ((ISupportInitialize)groupBoxWorkflow).BeginInit();
        groupBoxWorkflow.SuspendLayout();
        ((ISupportInitialize)groupBoxMeasurementControl).BeginInit();
        groupBoxMeasurementControl.SuspendLayout();
        ((ISupportInitialize)groupBoxSpectrumConditions).BeginInit();
        groupBoxSpectrumConditions.SuspendLayout();
        ((ISupportInitialize)textEditSlotName.Properties).BeginInit();
        ((ISupportInitialize)comboBoxFilter.Properties).BeginInit();
        ((ISupportInitialize)comboBoxInstrument.Properties).BeginInit();
        ((ISupportInitialize)comboBoxResolution.Properties).BeginInit();
        ((ISupportInitialize)comboBoxSpecular.Properties).BeginInit();
        ((ISupportInitialize)comboBoxGeometry.Properties).BeginInit();
        ((ISupportInitialize)configureSpectrumConditions.Properties).BeginInit();
        ((ISupportInitialize)panelControlCustomProps).BeginInit();
        panelControlCustomProps.SuspendLayout();
        ((ISupportInitialize)groupControlSavePath).BeginInit();
        groupControlSavePath.SuspendLayout();
        ((ISupportInitialize)comboBoxEditRecipeSavePath.Properties).BeginInit();
        ((ISupportInitialize)groupControlReportTemplate).BeginInit();
        groupControlReportTemplate.SuspendLayout();
        ((ISupportInitialize)buttonEditTemplate.Properties).BeginInit();
        SuspendLayout();
        // jobAttributesGroupBox
        jobAttributesGroupBox.Controls.Add(textEditQCMethodName);
        jobAttributesGroupBox.Controls.Add(labelQCMethodName);
        jobAttributesGroupBox.Controls.Add(statusPanel);
        jobAttributesGroupBox.Controls.Add(colorimertySampleTypeComboBox);
        jobAttributesGroupBox.Controls.Add(label6);
        jobAttributesGroupBox.Controls.Add(label10);
        jobAttributesGroupBox.Controls.Add(memoEdit1);
        jobAttributesGroupBox.Controls.Add(label2);
        jobAttributesGroupBox.Controls.Add(label3);
        jobAttributesGroupBox.Controls.Add(ownerTextBox);
        jobAttributesGroupBox.Controls.Add(idTextBox);
        jobAttributesGroupBox.Controls.Add(nameTextBox);
        jobAttributesGroupBox.Controls.Add(label1);
        resources.ApplyResources(jobAttributesGroupBox, "jobAttributesGroupBox");
        jobAttributesGroupBox.Name = "jobAttributesGroupBox";
        // textEditQCMethodName
        resources.ApplyResources(textEditQCMethodName, "textEditQCMethodName");
        textEditQCMethodName.Name = "textEditQCMethodName";
        textEditQCMethodName.Properties.ReadOnly = true;
        textEditQCMethodName.TabStop = false;
        // labelQCMethodName
        resources.ApplyResources(labelQCMethodName, "labelQCMethodName");
        labelQCMethodName.Name = "labelQCMethodName";
        // statusPanel
        statusPanel.BorderStyle = BorderStyles.NoBorder;
        statusPanel.Controls.Add(label4);
        statusPanel.Controls.Add(statusComboBox);
        resources.ApplyResources(statusPanel, "statusPanel");
        statusPanel.Name = "statusPanel";
        // label4
        resources.ApplyResources(label4, "label4");
        label4.Name = "label4";
        // statusComboBox
        resources.ApplyResources(statusComboBox, "statusComboBox");
        statusComboBox.Name = "statusComboBox";
        statusComboBox.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton((ButtonPredefines)resources.GetObject("statusComboBox.Properties.Buttons")) });
        // colorimertySampleTypeComboBox
        resources.ApplyResources(colorimertySampleTypeComboBox, "colorimertySampleTypeComboBox");
        colorimertySampleTypeComboBox.Name = "colorimertySampleTypeComboBox";
        colorimertySampleTypeComboBox.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton((ButtonPredefines)resources.GetObject("colorimertySampleTypeComboBox.Properties.Buttons")) });
        // label6
        resources.ApplyResources(label6, "label6");
        label6.Name = "label6";
        // label10
        resources.ApplyResources(label10, "label10");
        label10.Name = "label10";
        // memoEdit1
        resources.ApplyResources(memoEdit1, "memoEdit1");
        memoEdit1.Name = "memoEdit1";
        // label2
        resources.ApplyResources(label2, "label2");
        label2.Name = "label2";
        // label3
        resources.ApplyResources(label3, "label3");
        label3.Name = "label3";
        // ownerTextBox
        resources.ApplyResources(ownerTextBox, "ownerTextBox");
        ownerTextBox.Name = "ownerTextBox";
        ownerTextBox.Properties.ReadOnly = true;
        ownerTextBox.TabStop = false;
        // idTextBox
        resources.ApplyResources(idTextBox, "idTextBox");
        idTextBox.Name = "idTextBox";
        idTextBox.TabStop = false;
        // nameTextBox
        resources.ApplyResources(nameTextBox, "nameTextBox");
        nameTextBox.Name = "nameTextBox";
        nameTextBox.EditValueChanged += nameTextBox_EditValueChanged;
        // label1
        resources.ApplyResources(label1, "label1");
        label1.Name = "label1";
        // allowSwapStandardCheckEdit
        resources.ApplyResources(allowSwapStandardCheckEdit, "allowSwapStandardCheckEdit");
        allowSwapStandardCheckEdit.Name = "allowSwapStandardCheckEdit";
        allowSwapStandardCheckEdit.Properties.Caption = resources.GetString("allowSwapStandardCheckEdit.Properties.Caption");
        // measureStandardCheckBox
        resources.ApplyResources(measureStandardCheckBox, "measureStandardCheckBox");
        measureStandardCheckBox.Name = "measureStandardCheckBox";
        measureStandardCheckBox.Properties.Caption = resources.GetString("measureStandardCheckBox.Properties.Caption");
        // allowEditSamplesCheckEdit
        resources.ApplyResources(allowEditSamplesCheckEdit, "allowEditSamplesCheckEdit");
        allowEditSamplesCheckEdit.Name = "allowEditSamplesCheckEdit";
        allowEditSamplesCheckEdit.Properties.Caption = resources.GetString("allowEditSamplesCheckEdit.Properties.Caption");
        // multiStandardSamplesCheckEdit
        resources.ApplyResources(multiStandardSamplesCheckEdit, "multiStandardSamplesCheckEdit");
        multiStandardSamplesCheckEdit.Name = "multiStandardSamplesCheckEdit";
        multiStandardSamplesCheckEdit.Properties.Caption = resources.GetString("multiStandardSamplesCheckEdit.Properties.Caption");
        // omitPostMeasureWindowCheckEdit
        resources.ApplyResources(omitPostMeasureWindowCheckEdit, "omitPostMeasureWindowCheckEdit");
        omitPostMeasureWindowCheckEdit.Name = "omitPostMeasureWindowCheckEdit";
        omitPostMeasureWindowCheckEdit.Properties.Caption = resources.GetString("omitPostMeasureWindowCheckEdit.Properties.Caption");
        // measureBlackWhiteCheckBox
        resources.ApplyResources(measureBlackWhiteCheckBox, "measureBlackWhiteCheckBox");
        measureBlackWhiteCheckBox.Name = "measureBlackWhiteCheckBox";
        measureBlackWhiteCheckBox.Properties.Caption = resources.GetString("measureBlackWhiteCheckBox.Properties.Caption");
        // resultStrategyComboBox
        resources.ApplyResources(resultStrategyComboBox, "resultStrategyComboBox");
        resultStrategyComboBox.Name = "resultStrategyComboBox";
        resultStrategyComboBox.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton((ButtonPredefines)resources.GetObject("resultStrategyComboBox.Properties.Buttons")) });
        resultStrategyComboBox.SelectedIndexChanged += resultStrategyComboBox_SelectedIndexChanged;
        // SpectrumConditionsComboBox
        resources.ApplyResources(SpectrumConditionsComboBox, "SpectrumConditionsComboBox");
        SpectrumConditionsComboBox.Name = "SpectrumConditionsComboBox";
        SpectrumConditionsComboBox.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton((ButtonPredefines)resources.GetObject("SpectrumConditionsComboBox.Properties.Buttons")) });
        SpectrumConditionsComboBox.SelectedIndexChanged += SpectrumConditionsComboBox_SelectedIndexChanged;
        // labelSpectrumConditions
        resources.ApplyResources(labelSpectrumConditions, "labelSpectrumConditions");
        labelSpectrumConditions.Name = "labelSpectrumConditions";
        // overrideComboBox
        resources.ApplyResources(overrideComboBox, "overrideComboBox");
        overrideComboBox.Name = "overrideComboBox";
        overrideComboBox.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton((ButtonPredefines)resources.GetObject("overrideComboBox.Properties.Buttons")) });
        overrideComboBox.SelectedIndexChanged += overrideComboBox_SelectedIndexChanged;
        // label5
        resources.ApplyResources(label5, "label5");
        label5.Name = "label5";
        // groupBoxCustomProperties
        groupBoxCustomProperties.Controls.Add(customPropertiesControl1);
        resources.ApplyResources(groupBoxCustomProperties, "groupBoxCustomProperties");
        groupBoxCustomProperties.Name = "groupBoxCustomProperties";
        // customPropertiesControl1
        resources.ApplyResources(customPropertiesControl1, "customPropertiesControl1");
        customPropertiesControl1.CustomPropertiesType = null;
        customPropertiesControl1.LookAndFeel.UseDefaultLookAndFeel = false;
        customPropertiesControl1.Name = "customPropertiesControl1";
        customPropertiesControl1.ValidatePrivateProperties = false;
        // groupBoxUserAction
        groupBoxUserAction.Controls.Add(allowSwapStandardCheckEdit);
        groupBoxUserAction.Controls.Add(measureStandardCheckBox);
        groupBoxUserAction.Controls.Add(allowEditSamplesCheckEdit);
        resources.ApplyResources(groupBoxUserAction, "groupBoxUserAction");
        groupBoxUserAction.Name = "groupBoxUserAction";
        // groupBoxPassFail
        groupBoxPassFail.Controls.Add(label5);
        groupBoxPassFail.Controls.Add(resultStrategyComboBox);
        groupBoxPassFail.Controls.Add(overrideComboBox);
        resources.ApplyResources(groupBoxPassFail, "groupBoxPassFail");
        groupBoxPassFail.Name = "groupBoxPassFail";
        // groupBoxWorkflow
        groupBoxWorkflow.Controls.Add(multiStandardSamplesCheckEdit);
        groupBoxWorkflow.Controls.Add(omitPostMeasureWindowCheckEdit);
        resources.ApplyResources(groupBoxWorkflow, "groupBoxWorkflow");
        groupBoxWorkflow.Name = "groupBoxWorkflow";
        // groupBoxMeasurementControl
        resources.ApplyResources(groupBoxMeasurementControl, "groupBoxMeasurementControl");
        groupBoxMeasurementControl.Controls.Add(groupBoxSpectrumConditions);
        groupBoxMeasurementControl.Controls.Add(configureSpectrumConditions);
        groupBoxMeasurementControl.Controls.Add(labelSpectrumConditions);
        groupBoxMeasurementControl.Controls.Add(SpectrumConditionsComboBox);
        groupBoxMeasurementControl.Controls.Add(measureBlackWhiteCheckBox);
        groupBoxMeasurementControl.Name = "groupBoxMeasurementControl";
        // groupBoxSpectrumConditions
        resources.ApplyResources(groupBoxSpectrumConditions, "groupBoxSpectrumConditions");
        groupBoxSpectrumConditions.Controls.Add(textEditSlotName);
        groupBoxSpectrumConditions.Controls.Add(labelSlotName);
        groupBoxSpectrumConditions.Controls.Add(labelFilter);
        groupBoxSpectrumConditions.Controls.Add(comboBoxFilter);
        groupBoxSpectrumConditions.Controls.Add(labelInstrument);
        groupBoxSpectrumConditions.Controls.Add(comboBoxInstrument);
        groupBoxSpectrumConditions.Controls.Add(labelResolution);
        groupBoxSpectrumConditions.Controls.Add(comboBoxResolution);
        groupBoxSpectrumConditions.Controls.Add(labelSpecular);
        groupBoxSpectrumConditions.Controls.Add(comboBoxSpecular);
        groupBoxSpectrumConditions.Controls.Add(labelGeometry);
        groupBoxSpectrumConditions.Controls.Add(comboBoxGeometry);
        groupBoxSpectrumConditions.Name = "groupBoxSpectrumConditions";
        // textEditSlotName
        resources.ApplyResources(textEditSlotName, "textEditSlotName");
        textEditSlotName.Name = "textEditSlotName";
        // labelSlotName
        resources.ApplyResources(labelSlotName, "labelSlotName");
        labelSlotName.Name = "labelSlotName";
        // labelFilter
        resources.ApplyResources(labelFilter, "labelFilter");
        labelFilter.Name = "labelFilter";
        // comboBoxFilter
        resources.ApplyResources(comboBoxFilter, "comboBoxFilter");
        comboBoxFilter.Name = "comboBoxFilter";
        comboBoxFilter.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton((ButtonPredefines)resources.GetObject("comboBoxFilter.Properties.Buttons")) });
        // labelInstrument
        resources.ApplyResources(labelInstrument, "labelInstrument");
        labelInstrument.Name = "labelInstrument";
        // comboBoxInstrument
        resources.ApplyResources(comboBoxInstrument, "comboBoxInstrument");
        comboBoxInstrument.Name = "comboBoxInstrument";
        comboBoxInstrument.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton((ButtonPredefines)resources.GetObject("comboBoxInstrument.Properties.Buttons")) });
        // labelResolution
        resources.ApplyResources(labelResolution, "labelResolution");
        labelResolution.Name = "labelResolution";
        // comboBoxResolution
        resources.ApplyResources(comboBoxResolution, "comboBoxResolution");
        comboBoxResolution.Name = "comboBoxResolution";
        comboBoxResolution.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton((ButtonPredefines)resources.GetObject("comboBoxResolution.Properties.Buttons")) });
        // labelSpecular
        resources.ApplyResources(labelSpecular, "labelSpecular");
        labelSpecular.Name = "labelSpecular";
        // comboBoxSpecular
        resources.ApplyResources(comboBoxSpecular, "comboBoxSpecular");
        comboBoxSpecular.Name = "comboBoxSpecular";
        comboBoxSpecular.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton((ButtonPredefines)resources.GetObject("comboBoxSpecular.Properties.Buttons")) });
        // labelGeometry
        resources.ApplyResources(labelGeometry, "labelGeometry");
        labelGeometry.Name = "labelGeometry";
        // comboBoxGeometry
        resources.ApplyResources(comboBoxGeometry, "comboBoxGeometry");
        comboBoxGeometry.Name = "comboBoxGeometry";
        comboBoxGeometry.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton((ButtonPredefines)resources.GetObject("comboBoxGeometry.Properties.Buttons")) });
        // configureSpectrumConditions
        resources.ApplyResources(configureSpectrumConditions, "configureSpectrumConditions");
        configureSpectrumConditions.Name = "configureSpectrumConditions";
        configureSpectrumConditions.Properties.Caption = resources.GetString("configureSpectrumConditions.Properties.Caption");
        configureSpectrumConditions.CheckedChanged += configureSpectrumConditions_CheckedChanged;
        // panelControlCustomProps
        resources.ApplyResources(panelControlCustomProps, "panelControlCustomProps");
        panelControlCustomProps.Appearance.Options.UseBackColor = true;
        panelControlCustomProps.BorderStyle = BorderStyles.NoBorder;
        panelControlCustomProps.Controls.Add(groupBoxCustomProperties);
        panelControlCustomProps.Name = "panelControlCustomProps";
        // groupControlSavePath
        resources.ApplyResources(groupControlSavePath, "groupControlSavePath");
        groupControlSavePath.Controls.Add(comboBoxEditRecipeSavePath);
        groupControlSavePath.Name = "groupControlSavePath";
        // comboBoxEditRecipeSavePath
        resources.ApplyResources(comboBoxEditRecipeSavePath, "comboBoxEditRecipeSavePath");
        comboBoxEditRecipeSavePath.Name = "comboBoxEditRecipeSavePath";
        comboBoxEditRecipeSavePath.Properties.Buttons.AddRange(new EditorButton[]
        {
            new EditorButton((ButtonPredefines)resources.GetObject("comboBoxEditRecipeSavePath.Properties.Buttons")),
            new EditorButton(
                (ButtonPredefines)resources.GetObject("comboBoxEditRecipeSavePath.Properties.Buttons1"),
                resources.GetString("comboBoxEditRecipeSavePath.Properties.Buttons2"),
                (int)resources.GetObject("comboBoxEditRecipeSavePath.Properties.Buttons3"),
                (bool)resources.GetObject("comboBoxEditRecipeSavePath.Properties.Buttons4"),
                (bool)resources.GetObject("comboBoxEditRecipeSavePath.Properties.Buttons5"),
                (bool)resources.GetObject("comboBoxEditRecipeSavePath.Properties.Buttons6"),
                editorButtonImageOptions1,
                new DevExpress.Utils.KeyShortcut(Keys.None),
                serializableAppearanceObject1,
                serializableAppearanceObject2,
                serializableAppearanceObject3,
                serializableAppearanceObject4,
                resources.GetString("comboBoxEditRecipeSavePath.Properties.Buttons7"),
                resources.GetObject("comboBoxEditRecipeSavePath.Properties.Buttons8"),
                (DevExpress.Utils.SuperToolTip)resources.GetObject("comboBoxEditRecipeSavePath.Properties.Buttons9"),
                (DevExpress.Utils.ToolTipAnchor)resources.GetObject("comboBoxEditRecipeSavePath.Properties.Buttons10"))
        });
        comboBoxEditRecipeSavePath.Properties.Items.AddRange(new object[]
        {
            resources.GetString("comboBoxEditRecipeSavePath.Properties.Items"),
            resources.GetString("comboBoxEditRecipeSavePath.Properties.Items1"),
            resources.GetString("comboBoxEditRecipeSavePath.Properties.Items2")
        });
        comboBoxEditRecipeSavePath.ButtonClick += comboBoxEditRecipeSavePath_ButtonClick;
        // groupControlReportTemplate
        groupControlReportTemplate.Controls.Add(buttonEditTemplate);
        resources.ApplyResources(groupControlReportTemplate, "groupControlReportTemplate");
        groupControlReportTemplate.Name = "groupControlReportTemplate";
        // buttonEditTemplate
        resources.ApplyResources(buttonEditTemplate, "buttonEditTemplate");
        buttonEditTemplate.Name = "buttonEditTemplate";
        buttonEditTemplate.Properties.Buttons.AddRange(new EditorButton[]
        {
            new EditorButton(),
            new EditorButton((ButtonPredefines)resources.GetObject("buttonEditTemplate.Properties.Buttons"))
        });
        buttonEditTemplate.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
        buttonEditTemplate.ButtonClick += buttonEditTemplate_ButtonClick;
        // JobAttributesControl
        Appearance.Options.UseBackColor = true;
        AutoScaleMode = AutoScaleMode.None;
        resources.ApplyResources(this, "$this");
        Controls.Add(groupControlReportTemplate);
        Controls.Add(groupControlSavePath);
        Controls.Add(panelControlCustomProps);
        Controls.Add(groupBoxUserAction);
        Controls.Add(groupBoxMeasurementControl);
        Controls.Add(groupBoxWorkflow);
        Controls.Add(groupBoxPassFail);
        Controls.Add(jobAttributesGroupBox);
        Name = "JobAttributesControl";
        ((ISupportInitialize)jobAttributesGroupBox).EndInit();
        jobAttributesGroupBox.ResumeLayout(false);
        jobAttributesGroupBox.PerformLayout();
        ((ISupportInitialize)textEditQCMethodName.Properties).EndInit();
        ((ISupportInitialize)statusPanel).EndInit();
        statusPanel.ResumeLayout(false);
        statusPanel.PerformLayout();
        ((ISupportInitialize)statusComboBox.Properties).EndInit();
        ((ISupportInitialize)colorimertySampleTypeComboBox.Properties).EndInit();
        ((ISupportInitialize)memoEdit1.Properties).EndInit();
        ((ISupportInitialize)ownerTextBox.Properties).EndInit();
        ((ISupportInitialize)idTextBox.Properties).EndInit();
        ((ISupportInitialize)nameTextBox.Properties).EndInit();
        ((ISupportInitialize)allowSwapStandardCheckEdit.Properties).EndInit();
        ((ISupportInitialize)measureStandardCheckBox.Properties).EndInit();
        ((ISupportInitialize)allowEditSamplesCheckEdit.Properties).EndInit();
        ((ISupportInitialize)multiStandardSamplesCheckEdit.Properties).EndInit();
        ((ISupportInitialize)omitPostMeasureWindowCheckEdit.Properties).EndInit();
        ((ISupportInitialize)measureBlackWhiteCheckBox.Properties).EndInit();
        ((ISupportInitialize)resultStrategyComboBox.Properties).EndInit();
        ((ISupportInitialize)SpectrumConditionsComboBox.Properties).EndInit();
        ((ISupportInitialize)overrideComboBox.Properties).EndInit();
        ((ISupportInitialize)groupBoxCustomProperties).EndInit();
        groupBoxCustomProperties.ResumeLayout(false);
        ((ISupportInitialize)groupBoxUserAction).EndInit();
        groupBoxUserAction.ResumeLayout(false);
        ((ISupportInitialize)groupBoxPassFail).EndInit();
        groupBoxPassFail.ResumeLayout(false);
        groupBoxPassFail.PerformLayout();
        ((ISupportInitialize)groupBoxWorkflow).EndInit();
        groupBoxWorkflow.ResumeLayout(false);
        ((ISupportInitialize)groupBoxMeasurementControl).EndInit();
        groupBoxMeasurementControl.ResumeLayout(false);
        groupBoxMeasurementControl.PerformLayout();
        ((ISupportInitialize)groupBoxSpectrumConditions).EndInit();
        groupBoxSpectrumConditions.ResumeLayout(false);
        groupBoxSpectrumConditions.PerformLayout();
        ((ISupportInitialize)textEditSlotName.Properties).EndInit();
        ((ISupportInitialize)comboBoxFilter.Properties).EndInit();
        ((ISupportInitialize)comboBoxInstrument.Properties).EndInit();
        ((ISupportInitialize)comboBoxResolution.Properties).EndInit();
        ((ISupportInitialize)comboBoxSpecular.Properties).EndInit();
        ((ISupportInitialize)comboBoxGeometry.Properties).EndInit();
        ((ISupportInitialize)configureSpectrumConditions.Properties).EndInit();
        ((ISupportInitialize)panelControlCustomProps).EndInit();
        panelControlCustomProps.ResumeLayout(false);
        ((ISupportInitialize)groupControlSavePath).EndInit();
        groupControlSavePath.ResumeLayout(false);
        ((ISupportInitialize)comboBoxEditRecipeSavePath.Properties).EndInit();
        ((ISupportInitialize)groupControlReportTemplate).EndInit();
        groupControlReportTemplate.ResumeLayout(false);
        ((ISupportInitialize)buttonEditTemplate.Properties).EndInit();
        ResumeLayout(false);
    }
}

/*
 * A DevExpress user control that edits one limit: its name, illuminant and observer, spectrum
 * adjustment mode, gloss subtraction, instrument offset and factor, measuring angle, inner-limit
 * mode, and a panel with one sub-control per attribute group. Data flows in two directions:
 * setting Limit rebuilds the group panel with InitLimitGroups and copies the limit into the
 * editors with UpdateView, while AcceptData copies the editors back into the limit, its blob and
 * its Sample_Limits row. The add, remove and inner-limit handlers call AcceptData before they
 * change the limit and rebuild the view afterwards, so typed values survive the rebuild. Slot
 * decides whether the angle selector is shown, and ValueChanged is raised after most edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Sample;
using Selratia.BusinessObject;
using Selratia.Colorimetry;
using Selratia.Domain.Constants;
using Selratia.Framework.Interfaces;
using DevExpress.XtraEditors;
using DevExpress.Utils;
using Selratia.Domain.Computation;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using Selratia.Computation.Colorimetry;
using Selratia.Ui.Message.DevExpressTranslation;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Utils;

namespace Selratia.EditSample;

public partial class LimitAttributesControl : XtraUserControl
{
    /// <summary>
    /// Can be null when no object factory is set, which is why it is only used with the
    /// null-conditional call.
    /// </summary>
    private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

    /// <summary>
    /// Handlers and data sources are attached only when DesignMode is false, so the designer
    /// surface gets bare editors.
    /// </summary>
    public LimitAttributesControl()
    {
        InitializeComponent();

        LiteralsService.UntranslateLookUpEdits(this, illuminantLookUpEdit);
        LiteralsService.UntranslateLookUpEdits(this, correctionModeLookUpEdit);

        //set the control's events
        if (!DesignMode)
        {
            limitNameTextBox.LostFocus += nameTextBox_LostFocus;
            // Illuminant and observer share one handler because IlluminantObserver is built from
            // both editors together.
            illuminantLookUpEdit.EditValueChanged += illuminant_EditValueChanged;
            observerRadioGroup.EditValueChanged += illuminant_EditValueChanged;

            //associate lists
            IList<SpectrumAdjustmentMode> backingValues = SpectrumAdjustmentMode.AllSpectrumAdjustmentModesList;
            // The lookup holds every adjustment mode, and the first entry becomes the preselected
            // default.
            correctionModeLookUpEdit.Properties.DataSource = backingValues;
            correctionModeLookUpEdit.ItemIndex = 0;
            correctionModeLookUpEdit.EditValue = backingValues[0];

            var illuminantStrings = new LightFactory().GetActiveIlluminants();
            illuminantLookUpEdit.Properties.DataSource = illuminantStrings;
            // Making the row count equal the number of active illuminants shows the whole list
            // without a scroll bar.
            illuminantLookUpEdit.Properties.DropDownRows = illuminantStrings.Length;
            illuminantLookUpEdit.ItemIndex = 0;

            // This replaces the index-0 selection above with the global default illuminant; limit
            // is still null here, so illuminant_EditValueChanged writes nothing.
            illuminantLookUpEdit.EditValue = ColorimetryGlobals.ILLUMINANT;

            // as soon as something changes we must notify
            limitNameTextBox.EditValueChanged += OnCalcAttrNameChanged;
            // These subscriptions are made after the defaults above have been assigned, so filling
            // in the defaults raises no ValueChanged.
            illuminantLookUpEdit.EditValueChanged += OnCalcAttrNameChanged;
            observerRadioGroup.EditValueChanged += OnCalcAttrNameChanged;
            correctionModeLookUpEdit.EditValueChanged += OnCalcAttrNameChanged;
            checkEditGlossSubtractionStd.EditValueChanged += OnCalcAttrNameChanged;
            spinEditSubtractGlossStd.EditValueChanged += OnCalcAttrNameChanged;
            checkEditGlossSubtractionSample.EditValueChanged += OnCalcAttrNameChanged;
            spinEditSubtractGlossSample.EditValueChanged += OnCalcAttrNameChanged;
            spinEditInstrumentFactor.EditValueChanged += OnCalcAttrNameChanged;
            spinEditInstrumentOffset.EditValueChanged += OnCalcAttrNameChanged;
        }
    }

    /// <summary>
    /// Chains to the parameterless constructor first so the angle editors exist before the Slot
    /// setter fills them; limit is still null, so no angle is selected yet.
    /// </summary>
    public LimitAttributesControl(ISlot slot):this()
    {
        Slot = slot;
    }

    /// <summary>
    /// Also subscribed to each LimitSubControl in AddAttributeGroup, so edits inside the group
    /// panel surface through the same ValueChanged.
    /// </summary>
    private void OnCalcAttrNameChanged(object sender, EventArgs e)
    {
        FireValueChanged(e); 
    }

    /// <summary>
    /// A public delegate field rather than an event, so any holder can replace or invoke it
    /// directly; the Limit setter raises it with null arguments.
    /// </summary>
    public EventHandler ValueChanged;

    private void FireValueChanged(EventArgs e)
    {
        if (ValueChanged != null)
            // send the events to anyone interested in them
            ValueChanged(this, e);
    }

    /// <summary>
    /// Without a limit this does nothing, which keeps construction-time changes out of any limit.
    /// </summary>
    private void illuminant_EditValueChanged(object sender, EventArgs e)
    {
        if (limit != null)
            limit.IlluminantObserver = IlluminantObserver;
    }


    /// <summary>
    /// AcceptData writes the name again, so this only keeps Limit.Name current between commits.
    /// </summary>
    private void nameTextBox_LostFocus(object? sender, EventArgs e)
    {
        // update the limit name upon losing focus
        Limit.Name = limitNameTextBox.Text;
    }

    private readonly DataModel model = new();
    /// <summary>
    /// Used here only by RemoveLimitButton_Click, which notifies through the model instead of
    /// through ValueChanged.
    /// </summary>
    public DataModel Model => model;

    public void Clear()
    {
        // Copying into an array first matters because disposing a WinForms control removes it from
        // its parent, which would otherwise shift the collection while it is being walked.
        panelLimits.SuspendLayout();
        // Remove and dispose any found controls from panelLimits.
        var controls = new Control[panelLimits.Controls.Count];
        panelLimits.Controls.CopyTo(controls, 0);
        foreach (Control control in controls)
            control.Dispose();
        // Remove any remaining controls. This is NOT the same as disposing
        // them because they have already been disposed in the foreach loop
        panelLimits.Controls.Clear();
        panelLimits.ResumeLayout();
    }
		
    /// <summary>
    /// Rebuilds the group panel from the current limit and fills the combo with the groups it does
    /// not use yet. Example: if AllAttributeGroups has 5 groups and the limit uses 2, the panel
    /// gets a header plus 2 removable sub-controls and the combo lists the other 3. With all groups
    /// used, the combo and the add button are hidden.
    /// </summary>
    private void InitLimitGroups()
    {
        // remove the current ones
        Clear();

        IList<AttributeGroup> currentGroups = LimitAttribute.GetGroupsWithAttributes(Limit);
        IList<AttributeGroup> groupsToAdd = new List<AttributeGroup>(AttributeGroup.AllAttributeGroups);
            
        if (currentGroups.Count == 0)
        {
            // An empty limit hides the group box entirely, and no header is added.
            groupControlLimits.Visible = false;
        }
        else
        {
            groupControlLimits.Visible = true;
            panelLimits.SuspendLayout();

            var limitHeader = new LimitSubControlsHeader(Limit as LimitImpl);
            panelLimits.Controls.Add(limitHeader);

            foreach (AttributeGroup attributeGroup in currentGroups)
            {
                AddAttributeGroup(attributeGroup, true);
                // Takes used groups out of the candidate list so the combo offers only groups the
                // limit lacks; this depends on AttributeGroup equality matching the instances in
                // AllAttributeGroups.
                groupsToAdd.Remove(attributeGroup);
            }
            panelLimits.ResumeLayout();
        }

        //
        // add the other possible localized names to be added to the combobox
        //
        comboBoxLimits.Properties.Items.Clear();
        foreach (AttributeGroup attributeGroup in groupsToAdd)
        {
            var strName = attributeGroup.DisplayName;
            comboBoxLimits.Properties.Items.Add(strName);
        }
        if (comboBoxLimits.Properties.Items.Count > 0)
        {
            comboBoxLimits.SelectedIndex = 0;
            comboBoxLimits.Visible = true;
            addLimitButton.Visible = true;
        }
        else
        {
            comboBoxLimits.Visible = false;
            addLimitButton.Visible = false;
        }
    }

    private void panelLimits_SizeChanged(object sender, EventArgs e)
    {
        // The group box follows the panel's bottom edge, and the whole control follows the group
        // box. Example: panel Bottom 180 gives a group Height of 182 and a control Height of group
        // Bottom + 2; an empty panel collapses the group to 0.
        groupControlLimits.Height = panelLimits.Controls.Count == 0 ? 0 : panelLimits.Bottom + 2;
        Height = groupControlLimits.Bottom + 2;
    }

    /// <summary>
    /// Builds one sub-control whose field list is the group's value fields followed by its
    /// parameters. Example: value fields [a, b] and parameters [c] give [a, b, c], while only [c]
    /// is passed as the parameter names.
    /// </summary>
    private void AddAttributeGroup(AttributeGroup attributeGroup, bool withRemoveButton)
    {
        string[] valnames = attributeGroup.ValueFields;
        IList<string> limnames = new List<string>(attributeGroup.GroupParameters);

        var allParams = new List<string>(valnames);
        allParams.AddRange(limnames);
        var attributeGroupControl = new LimitSubControl();
        if (withRemoveButton)
        {
            attributeGroupControl.HasRemoveButton = true;
            attributeGroupControl.RemoveClicked += limitSubControl_RemoveClicked;
        }

        attributeGroupControl.Init2(attributeGroup, allParams, limnames, attributeGroup.DeltaType, limit);
        // Inner-limit fields are shown or hidden according to the limit's current setting;
        // UpdateView repeats this later for the whole panel.
        attributeGroupControl.ShowHideInnerLimitTextFields(limit as LimitImpl);
        attributeGroupControl.ValueChanged += OnCalcAttrNameChanged;
        panelLimits.Controls.Add(attributeGroupControl);
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ILimit Limit
    {
        get => limit;
        // Order matters: the groups are rebuilt before UpdateView, because UpdateView fills values
        // into the sub-controls that are then in the panel.
        set
        {
            limit = value;
            InitLimitGroups();
            UpdateView();
            FireValueChanged(null);
        }
    }

    private ILimit limit;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IIlluminantObserver IlluminantObserver
    {
        get
        {
            // The observer is read with an int cast, so the radio group items must carry int
            // values.
            var illuminant = (string) illuminantLookUpEdit.EditValue;
            return ColibriBusinessObjectFactory.CreateIlluminantObserver((int) observerRadioGroup.EditValue, illuminant);
        }
        set
        {
            // Each assignment raises illuminant_EditValueChanged, so the limit receives the new
            // illuminant with the old observer first and then the full pair.
            illuminantLookUpEdit.EditValue = value.Illuminant;
            observerRadioGroup.EditValue = value.Observer;
        }
    }

    private ISlot slot;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ISlot Slot
    {
        // Shows the angle selector only for multi-angle geometries. Example: NumberOfAngles 3
        // gives four items: an empty entry followed by the aspecular angles for sequences 1 to 3.
        // AcceptData turns the empty entry into Angle -1.
        set
        {
            slot = value;
            comboBoxEditAngles.Properties.Items.Clear();

            comboBoxEditAngles.Visible = false;
            labelControlAngle.Visible = false;

            if (slot != null && slot.GeometryType.IsMultiAngle)
            {
                comboBoxEditAngles.Visible = true;
                labelControlAngle.Visible = true;
                comboBoxEditAngles.Properties.Items.Add(string.Empty);
                for (var i = 1; i <= slot.GeometryType.NumberOfAngles; i++)
                {
                    comboBoxEditAngles.Properties.Items.Add(slot.GeometryType.GetAspecularAngle(i));
                }

                // An angle is selected only if a limit is already set; UpdateView selects it again
                // whenever a limit is loaded later.
                if (limit != null) comboBoxEditAngles.SelectedItem = slot.GeometryType.GetAspecularAngle(limit.Angle);
            }
        }
    }

    /// <summary>
    /// Without a limit, only illuminant and observer are reset to the global defaults. With a
    /// limit, auto limits lock the name, the add controls and every sub-control against editing.
    /// </summary>
    public void UpdateView()
    {
        if (limit == null)
        {
            // reset the control since the limit is null.
            IlluminantObserver = new IlluminantObserverImpl(ColorimetryGlobals.ILLUMINANT, ColorimetryGlobals.OBSERVER);
        }
        else
        {
            limitNameTextBox.Enabled = !limit.IsAutoLimit;
            addLimitButton.Enabled = !limit.IsAutoLimit;
            comboBoxLimits.Enabled = !limit.IsAutoLimit;
            limitNameTextBox.Text = limit.Name;

            // first get data of limit
            var limitRow = limit.Sample_LimitsRow;

            // toggle visibility of the border limit and DGbdl in control header
            foreach (Control con in panelLimits.Controls)
            {
                if (con is LimitSubControlsHeader)
                {
                    var limitHeader = con as LimitSubControlsHeader;
                    limitHeader.ShowHideInnerLimitTextFields(limit as LimitImpl);
                }

                if (con is LimitSubControl limitSubControl && limitSubControl.AttributeNames != null)
                {
                    limitSubControl.Enabled = !limit.IsAutoLimit;                        
                    // toggle visibility of controls
                    limitSubControl.ShowHideInnerLimitTextFields(limit as LimitImpl);

                    // then loop through all attributes in subcontrol
                    foreach (var attributeName in limitSubControl.AttributeNames)
                    {
                        if (limitSubControl.GetAttribute(attributeName) is BaseEdit textBox)
                        {
                            // set either "" or the value
                            if (limitRow == null || limitRow.IsNull(attributeName))
                            {
                                textBox.Text = "";
                            }
                            else
                            {
                                // Lower limits are stored negative and shown positive. Example: a
                                // stored -2.5 is shown as 2.5, and AcceptData negates it again on
                                // the way back.
                                textBox.Text = LimitImpl.IsLowerLimit(attributeName) ? 
                                        (-1.0 * (double)limitRow[attributeName]).ToString(System.Globalization.CultureInfo.CurrentCulture) :
                                        limitRow[attributeName].ToString();
                            }
                        }
                    }
                }
            }

            // When the row is null, the loop above has already blanked every sub-control field
            // before this throws.
            if (limitRow == null)
                throw new Exception("Sample_Limits row is null!");

            // This also fires illuminant_EditValueChanged, which writes the same pair back into
            // the limit.
            IlluminantObserver = new IlluminantObserverImpl(limitRow.Light, limitRow.Observer);
            correctionModeLookUpEdit.EditValue = limit.SpectrumAdjustmentModeAttribute;
            checkEditGlossSubtractionStd.Checked = limit.SubtractGlossStd;
            spinEditSubtractGlossStd.Value = (decimal) limit.GlossSubtractionStd;
            checkEditGlossSubtractionSample.Checked = limit.SubtractGlossSample;
            spinEditSubtractGlossSample.Value = (decimal) limit.GlossSubtractionSample;
            spinEditBorderlinePercent.Value = (decimal) limit.BorderlinePercent;
            if (slot != null && slot.GeometryType.IsMultiAngle)
                comboBoxEditAngles.SelectedItem = slot.GeometryType.GetAspecularAngle(limit.Angle);
            checkEditDisplay.Checked = limit.Display;
            checkEditActive.Checked = limit.Active;

            spinEditInstrumentOffset.EditValue = limit.InstrumentOffset;
            spinEditInstrumentFactor.EditValue = limit.InstrumentFactor;

            // Index 1 means explicit inner limits. If the index changes,
            // radioGroupImplicitInnerValues_SelectedIndexChanged runs AcceptData and then
            // UpdateView again.
            radioGroupImplicitInnerValues.SelectedIndex = ((bool) limit.UseExplicitInnerLimits) ? 1 : 0;
        }
    }

    /// <summary>
    /// Copies every editor back into the limit and does nothing when no limit is loaded. The order
    /// matters: scalar settings first, then the sub-control values, then the inner-limit settings,
    /// and finally the adjustment that uses them.
    /// </summary>
    public void AcceptData()
    {
        if (limit == null) return;

        var limitRow = limit.Sample_LimitsRow;
            
        limit.IlluminantObserver = IlluminantObserver;
        limit.SpectrumAdjustmentModeAttribute = (SpectrumAdjustmentMode) correctionModeLookUpEdit.EditValue;
        limit.Name = limitNameTextBox.Text;
        limit.SubtractGlossStd = checkEditGlossSubtractionStd.Checked;
        limit.GlossSubtractionStd = (double) spinEditSubtractGlossStd.Value;
        limit.SubtractGlossSample = checkEditGlossSubtractionSample.Checked;
        limit.GlossSubtractionSample = (double) spinEditSubtractGlossSample.Value;
        limit.Active = checkEditActive.Checked;
        limit.Display = checkEditDisplay.Checked;
        // Spin edits hold decimal values and allow null input, so the value goes through decimal?
        // to carry a null through; a boxed decimal cannot be unboxed straight to double.
        limit.InstrumentOffset = (double?) (decimal?) spinEditInstrumentOffset.EditValue;
        limit.InstrumentFactor = (double?) (decimal?) spinEditInstrumentFactor.EditValue;

        // An empty angle entry, or a single-angle slot, stores -1; otherwise the displayed angle
        // is mapped back to its sequence number.
        if (slot != null && slot.GeometryType.IsMultiAngle &&
            !string.IsNullOrEmpty(comboBoxEditAngles.SelectedItem.ToString()))
            limit.Angle = slot.GeometryType.GetSequenceFromAspecularAngle(comboBoxEditAngles.SelectedItem.ToString());
        else
            limit.Angle = -1;

        //parse all LimitAttributesSubControls
        foreach (Control control in panelLimits.Controls)
        {
            if (control is LimitSubControl)
            {
                var limitSubPanel = control as LimitSubControl;
                var attributeGroup = limitSubPanel.AttributeGroup;

                // For breakdown-level groups, the blob's list for the matching delta type is
                // replaced wholesale with the sub-control's list, and then the blob is stored
                // back.
                if (attributeGroup.IsBreakdownLevelLimit() == true)
                {
                    var limitBlob = limit.GetLimitBlob();

                    if (attributeGroup.DeltaType == DELTA_TYPE.DotGain)
                    {
                        // fill in dotGain breakdown limits from form
                        limitBlob.DotGainBreakdownLimits.ClearIKnowWhatIAmDoing();
                        limitBlob.DotGainBreakdownLimits.AddRange(limitSubPanel.DotGainBreakdownLevelLimits);
                    }
                    else if (attributeGroup.DeltaType == DELTA_TYPE.SpotColorToneValueIncrease)
                    {
                        // fill in SC stdev breakdown limits from form
                        limitBlob.SpotColorToneValueIncreaseBreakdownLimits.ClearIKnowWhatIAmDoing();
                        limitBlob.SpotColorToneValueIncreaseBreakdownLimits.AddRange(
                            limitSubPanel.SpotColorToneValueIncreaseBreakdownLimits);
                    }
                    else if (attributeGroup.DeltaType == DELTA_TYPE.ToneSpread)
                    {
                        // fill in Spread breakdown limits from form
                        limitBlob.ToneSpreadBreakdownLimits.ClearIKnowWhatIAmDoing();
                        limitBlob.ToneSpreadBreakdownLimits.AddRange(limitSubPanel.SpreadBreakdownLimits);
                    }
                    else if (attributeGroup.DeltaType == DELTA_TYPE.DeltaSpotColorToneValue)
                    {
                        // fill in Delta Spot Color stdev breakdown limits from form
                        limitBlob.DeltaSpotColorToneValueBreakdownLimits.ClearIKnowWhatIAmDoing();
                        limitBlob.DeltaSpotColorToneValueBreakdownLimits.AddRange(
                            limitSubPanel.DeltaSpotColorToneValueBreakdownLimits);
                    }
                    limit.SetLimitBlob(limitBlob);

                }
                else
                {
                    var attributeNames = limitSubPanel.AttributeNames;
                    // process all attributes of control
                    foreach (var attributeName in attributeNames)
                    {
                        if (limitSubPanel.GetAttribute(attributeName) is BaseEdit textBox)
                        {

                            var s = textBox.Text;
                            double val;
                            // Blank or unparsable text goes to the else branch and clears the
                            // column. Parsing uses the current culture, the same culture
                            // UpdateView uses to show values.
                            if (s != null && s.Trim().Length > 0 && double.TryParse(s, out val))
                            {
                                // Sign rule: plain attributes are stored as absolute values, lower
                                // limits are negated, and upper limits keep the typed sign.
                                // Example: lower "2.5" becomes -2.5, plain "-3" becomes 3.
                                if (!LimitImpl.IsLowerLimit(attributeName) &&
                                    !LimitImpl.IsUpperLimit(attributeName))
                                {
                                    val = Math.Abs(val);
                                }
                                else if (LimitImpl.IsLowerLimit(attributeName))
                                {
                                    val = val * (-1.0);
                                }

                                // The tolerance check means a value equal to the stored one within
                                // 1e-7 is not assigned to the row again.
                                if (limitRow.IsNull(attributeName) || Math.Abs((double) limitRow[attributeName] - val) > 0.0000001)
                                    limitRow[attributeName] = val;

                                if (attributeName.StartsWith("lL") || attributeName.StartsWith("uL"))
                                {
                                    if (val >= 0.0)
                                    {
                                        if (limitRow.IsNull(attributeName) ||
                                            Math.Abs((double)limitRow[attributeName] - val) > 0.0000001)
                                            limitRow[attributeName] = val;
                                        
                                    }
                                }
                            }
                            else
                            {
                                // nothing was specified
                                if (!limitRow.IsNull(attributeName))
                                    limitRow[attributeName] = DBNull.Value;
                            }
                        }
                    }
                }
            }
        }

        // Set after the sub-control values are written, so that
        // AdjustInnerLimitsToBorderlinePercent, called last, sees the new flag, the new percent
        // and the new row values.
        limit.UseExplicitInnerLimits = radioGroupImplicitInnerValues.SelectedIndex == 1;
        limit.BorderlinePercent = (double) spinEditBorderlinePercent.Value;
        limit.AdjustInnerLimitsToBorderlinePercent();
    }

    private void RemoveLimitButton_Click(object sender, EventArgs e)
    {
        // Removes this limit from its standard by OID; the notification goes to the model rather
        // than to ValueChanged.
        limit.Standard.RemoveLimit(limit.OID);
        model.FireValueChanged(null);
    }

    private void AddLimitButton_Click(object sender, EventArgs e)
    {
        // Commits the pending edits first, because InitLimitGroups and UpdateView below rebuild
        // the editors from the limit. The selected display name is matched back to its group by a
        // linear search.
        if (comboBoxLimits.SelectedItem != null && comboBoxLimits.SelectedItem.ToString().Length > 0)
        {
            AcceptData();

            // now determine the key from out list
            var localePrettyName = comboBoxLimits.SelectedItem.ToString();
            foreach (AttributeGroup attributeGroup in AttributeGroup.AllAttributeGroups)
            {
                if (localePrettyName == attributeGroup.DisplayName)
                {
                    limit.CopyFrom(null, attributeGroup.Name);
                    break;
                }
            }

            InitLimitGroups();
            UpdateView();
            FireValueChanged(e);
        }
    }

    private void limitSubControl_RemoveClicked(object sender, EventArgs e)
    {
        // Same order as adding: commit, change the limit, rebuild the panel, refresh, notify;
        // sender is the sub-control whose remove button was clicked.
        AcceptData();
        var con = sender as LimitSubControl;
        limit.Remove(con.AttributeGroup);
        InitLimitGroups();
        UpdateView();
        FireValueChanged(e);
    }
		
    private void checkEditGlossSubtractionStd_CheckedChanged(object sender, EventArgs e)
    {
        // The amount can be edited only while subtraction is switched on; UpdateView sets Checked,
        // which brings this state in line.
        spinEditSubtractGlossStd.Enabled = checkEditGlossSubtractionStd.Checked;
    }

    private void checkEditGlossSubtractionSample_CheckedChanged(object sender, EventArgs e)
    {
        spinEditSubtractGlossSample.Enabled = checkEditGlossSubtractionSample.Checked;
    }

    private void radioGroupImplicitInnerValues_SelectedIndexChanged(object sender, EventArgs e)
    {
        Log?.Debug("radioGroupImplicitInnerValues_SelectedIndexChanged " + radioGroupImplicitInnerValues.SelectedIndex.ToString());
        // Commits the new inner-limit mode and reloads the view, so each sub-control shows or
        // hides its inner-limit fields for that mode.
        AcceptData();
        UpdateView();
    }
}

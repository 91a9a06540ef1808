/*
 * Edits the general attributes of a standard in a DevExpress panel, moving values between the
 * controls, the standard's business object and its sample data row. The owner assigns
 * StandardData, then calls UpdateData to fill the controls and AcceptData to write edits back;
 * AcceptData returns false if any numeric or date text failed to parse. Save and Reload pass
 * through to the StandardData and its standard. UpdateVisibility runs on load and after each
 * UpdateData, and shows or hides panels from the stored visibility table, the kind of standard and
 * the user's permissions. Numbers and dates travel as text through shared static helpers that map
 * empty text to DBNull and convert dates to universal time on write and local time on read.
 */
namespace Selratia.EditSample
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using Selratia.Biz.Datasets;
    using Selratia.Biz.Interfaces;
    using Selratia.BusinessObject;
    using Selratia.Controls;
    using Selratia.Controls.UI;
    using Selratia.DataBrowser.SelectionForms;
    using Selratia.Domain.Abstractions.Factory;
    using Selratia.Domain.Constants;
    using Selratia.Domain.Interfaces.Biz.AppState;
    using Selratia.EditSample.Interfaces;
    using Selratia.EditSample.Model;
    using Selratia.RecipeCalculation.VisibilityPopups;
    using Selratia.Ui.Message.DevExpressTranslation;
    using Selratia.Ui.Validators;

    using DevExpress.Data;
    using DevExpress.LookAndFeel;
    using DevExpress.Skins;
    using DevExpress.Utils;
    using DevExpress.Utils.Localization;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using Selratia.Auth.Infrastructure.Extensions;
    using Selratia.Permissions;

    /// <summary>
    /// StandardAttributesControl UI for Standard Attributes panel
    /// </summary>
    public class StandardAttributesControl : XtraUserControl, IStandardDataAccessor, INavigationBarControl, IReadOnly
    {
        /// <summary>
        /// Backing value for ReadOnly; it only records the last value set, while the setter does
        /// the actual disabling.
        /// </summary>
        private bool readOnly;

        /// <summary>
        /// Source of attributes
        /// </summary>
        private StandardData standardData;

        /// <summary>
        /// Designer component container, disposed in Dispose when it is not null.
        /// </summary>
        private IContainer components;
        private GroupControl attributesGroupBox;
        private LabelControl label2;
        private LabelControl nameLabel;
        private TextEdit idTextBox;
        private LabelControl label7;
        private LabelControl label6;
        private LabelControl technologyLabel;
        private LabelControl label4;
        private LabelControl label3;
        private LookUpEdit technologyComboBox;
        private MemoEdit memoEdit1;
        /// <summary>
        /// Shows the standard's OID as text; the designer makes it read-only and AcceptData never
        /// reads it back.
        /// </summary>
        private TextEdit uidTextBox;
        private TextEdit creationDateTextBox;
        private TextEdit modificationDateTextBox;
        private LabelControl label11;
        private LabelControl label10;
        private LabelControl thicknessLabel;
        private TextEdit titerTextBox;
        private TextEdit topCoatTextBox;
        private TextEdit viscosityTextBox;
        private SpinEdit spinEditThickness;
        private LabelControl label14;
        private LabelControl label12;
        private LabelControl label15;
        private LookUpEdit statusComboBox;
        private TextEdit textEdit1;
        /// <summary>
        /// Visible and read back only for a standard that has a Fulltone; UpdateData appends a
        /// percent sign to its text, which AcceptDouble strips before parsing.
        /// </summary>
        private TextEdit breakdownTextBox;
        private CheckEdit metallicCheckBox;
        private CheckEdit opticalContactCheckBox;
        private SplitContainerControl splitContainerControlStdAttributes;
        /// <summary>
        /// Internal rather than private, so other code in the same assembly can reach it;
        /// UpdateData makes it read-only when the name comes from the Fulltone.
        /// </summary>
        internal TextEdit nameTextBox;
        private DateEdit expirationDate;
        private SpinEdit spinEditConcentration;
        private LabelControl concentrationLabel;
        private GroupControl groupControl1;
        private LookUpEdit colorimetryTypeComboBox;
        private LabelControl colorimetryTypeLabel;
        private CustomPropertiesControl customPropertiesControl;
        private GroupControl groupControl2;
        private PanelControl panelControlStatus;
        private PanelControl panelControlThickness;
        private PanelControl panelControlColorimetryType;
        private PanelControl panelControlConcentration;
        private PanelControl panelControlTechnology;
        private PanelControl panelControlExpirationDate;
        private PanelControl panelSubstrateFactor;
        private LabelControl labelSubstracteFactorLabel;
        private LabelControl labelPercent;
        /// <summary>
        /// Internal like nameTextBox; its panel is enabled only while the technology combo holds
        /// UncoatedPaper.
        /// </summary>
        internal SnapSpinEdit spinEditSubstrateFactor;
        private OffsetInputControl offsetInputControl;
        private LabelControl labelControl1;
        private ButtonEdit buttonEditTemplate;
        private LabelControl labelControlTemplate;
        private PanelControl panelControlOffsets;
        private PanelControl panelControlBinderWeight;
        private LabelControl labelControlBinderWeight;
        private SpinEdit spinEditBinderWeight;
        private PanelControl panelControlPigmentWeight;
        private LabelControl labelControlPigmentWeight;
        private SpinEdit spinEditPigmentWeight;

        /// <summary>
        /// Constructor
        /// </summary>
        public StandardAttributesControl()
        {
            // InitializeComponent must run first, because every following line dereferences the
            // combo boxes it creates.
            this.InitializeComponent();
            LiteralsService.UntranslateLookUpEdits(this, technologyComboBox);
            LiteralsService.UntranslateLookUpEdits(this, statusComboBox);
            LiteralsService.UntranslateLookUpEdits(this, colorimetryTypeComboBox);
            // Localizer.Active is static, so each new instance replaces the DevExpress localizer
            // for the whole application, not only for this control.
            Localizer.Active = new Translator();
            this.technologyComboBox.Properties.DataSource = SampleTechnologyType.ALL_SUBSTRATE_TECHNOLOGIES_LIST;
            this.colorimetryTypeComboBox.Properties.DataSource = ColorimetrySampleType.ALL_TYPES;
            // standardData is still null here, so Standard returns null and the status list always
            // starts as AllButUndefinedHistorizedStatesList; UpdateData later replaces it with the
            // states allowed for the loaded standard.
            this.statusComboBox.Properties.DataSource = this.Standard == null
                ? SampleLifeCycleStatus.AllButUndefinedHistorizedStatesList : this.Standard.GetAllowedTargetStatesList();
        }

        /// <summary>
        /// Overrides UserControl.OnLoad.
        /// If a standard is present, update the visibility of the controls
        /// </summary>
        /// <param name="e">EventArgs arguments</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // UpdateVisibility dereferences both standardData and Standard, so at load it runs
            // only when a standard is already assigned; otherwise UpdateData runs it later.
            if (this.Standard != null)
            {
                this.UpdateVisibility();
            }
        }

        /// <summary>
        /// Accept the edited data into the Standard business object
        /// </summary>
        public bool AcceptData()
        {
            // With no standard there is nothing to write, and returning true lets the caller
            // continue as if validation passed.
            if (this.Standard == null)
            {
                // nothing to do yet
                return true;
            }

            // Validity is combined with &=, which evaluates its right side every time, so every
            // field is still written back after an earlier one fails and the result is false if
            // any single field failed.
            bool returnValue = true;

            // acceptation du Standard
            // Fullcolor : nom non saisissable
            if (this.Standard.Fulltone == null)
            {
                // Only a standard without a Fulltone takes its name from the box; with a Fulltone
                // the box shows the Fulltone's name read-only and the breakdown level is accepted
                // instead.
                this.Standard.Name = this.nameTextBox.Text;
            }
            else
            {
                returnValue &= AcceptDouble(this.breakdownTextBox, this.Standard.SampleRow, "BreakdownLevel");
            }

            // These values are copied with plain casts of EditValue and do not add to the validity
            // flag.
            this.Standard.Memo = (string)this.memoEdit1.EditValue;
            this.Standard.SampleTechnologyAttribute = (SampleTechnologyType)this.technologyComboBox.EditValue;
            this.Standard.ColorimetrySampleTypeAttribute = (ColorimetrySampleType)this.colorimetryTypeComboBox.EditValue;
            this.Standard.Status = (SampleLifeCycleStatus)this.statusComboBox.EditValue;
            this.Standard.ID = (string)this.idTextBox.EditValue;
            returnValue &= AcceptDouble(this.spinEditThickness, this.Standard.SampleRow, "Thickness");
            returnValue &= AcceptDouble(this.spinEditConcentration, this.Standard.SampleRow, "Concentration");
            returnValue &= AcceptDouble(this.spinEditPigmentWeight, this.Standard.SampleRow, "PigmentWeight");
            returnValue &= AcceptDouble(this.spinEditBinderWeight, this.Standard.SampleRow, "BinderWeight");
            returnValue &= AcceptDouble(this.viscosityTextBox, this.Standard.SampleRow, "Viscosity");
            returnValue &= AcceptDouble(this.topCoatTextBox, this.Standard.SampleRow, "Topcoat");
            returnValue &= AcceptDouble(this.titerTextBox, this.Standard.SampleRow, "Titer");
            returnValue &= AcceptDouble(this.spinEditSubstrateFactor, this.Standard.SampleRow, "SubstrateFactor");
            returnValue &= AcceptDate(this.expirationDate, this.Standard.SampleRow, "ExpirationDate");
            this.Standard.Metallic = this.metallicCheckBox.Checked;
            this.Standard.OpticalContact = this.opticalContactCheckBox.Checked;
            // Custom properties and offsets collect their own data and fold their results into the
            // same flag.
            returnValue &= this.customPropertiesControl.CollectData();
            returnValue &= this.offsetInputControl.CollectData();
            return returnValue;
        }

        /// <summary>
        /// Update the data to the displayed attributes of a Standard business object
        /// </summary>
        public void UpdateData()
        {
            // Returns before touching any control when no standard is loaded, leaving the previous
            // display unchanged.
            if (this.StandardData.Standard == null)
            {
                return;
            }

            // Every numeric and date field below reads from this one row, the same row AcceptData
            // writes back to.
            SampleDS.SampleRow sourceSample = this.Standard.SampleRow;

            if (this.Standard.Fulltone == null)
            {
                this.nameTextBox.Text = this.Standard.Name;
                this.nameTextBox.Properties.ReadOnly = false;
                this.breakdownTextBox.Visible = false;
            }
            else
            {
                // Example: a breakdown level of 40 in the row shows as "40%", and AcceptData
                // removes the sign and stores 40 again.
                this.nameTextBox.Text = this.Standard.Fulltone.Name;
                this.nameTextBox.Properties.ReadOnly = true;
                this.breakdownTextBox.Visible = true;
                UpdateDouble(this.breakdownTextBox, sourceSample, "BreakdownLevel");
                this.breakdownTextBox.Text = $"{this.breakdownTextBox.Text}%";
            }

            // OID, creation date and modification date are display only; AcceptData does not write
            // them back.
            this.uidTextBox.Text = this.Standard.OID.ToString();
            this.idTextBox.Text = this.Standard.ID;
            this.memoEdit1.Text = this.Standard.Memo;
            // Setting the technology raises EditValueChanged, which already recomputes
            // substrate-factor enabling before the explicit call further down.
            this.technologyComboBox.EditValue = this.Standard.SampleTechnologyAttribute;
            this.colorimetryTypeComboBox.EditValue = this.Standard.ColorimetrySampleTypeAttribute;
            this.statusComboBox.EditValue = this.Standard.Status;

            // For the expiration date, which AcceptData reads back, only the day is shown, so
            // accepting the text stores local midnight of that day converted to universal time.
            UpdateDate(this.creationDateTextBox, sourceSample, "CreationDate");
            UpdateDate(this.modificationDateTextBox, sourceSample, "ModificationDate");
            UpdateDate(this.expirationDate, sourceSample, "ExpirationDate");

            UpdateDouble(this.spinEditThickness, sourceSample, "Thickness");
            UpdateDouble(this.spinEditConcentration, sourceSample, "Concentration");
            UpdateDouble(this.spinEditPigmentWeight, sourceSample, "PigmentWeight");
            UpdateDouble(this.spinEditBinderWeight, sourceSample, "BinderWeight");
            UpdateDouble(this.viscosityTextBox, sourceSample, "Viscosity");
            UpdateDouble(this.topCoatTextBox, sourceSample, "Topcoat");
            UpdateDouble(this.titerTextBox, sourceSample, "Titer");
            UpdateDouble(this.spinEditSubstrateFactor, sourceSample, "SubstrateFactor");

            this.metallicCheckBox.Checked = this.Standard.Metallic;
            this.opticalContactCheckBox.Checked = this.Standard.OpticalContact;

            var isStandardTemplate = this.Standard.IsStandardTemplate;

            // The container is cast to its concrete type so missing property values are created
            // before its business object is handed to the custom properties control.
            var customProperty = (CustomPropertyContainerImpl)this.Standard.Properties;
            customProperty.CreatePropertyValuesIfNeeded();
            this.customPropertiesControl.PropertiesBO = customProperty.PropertiesBo;
            this.customPropertiesControl.CustomPropertiesType = CustomPropertiesType.STANDARD;
            // Private properties are validated for ordinary standards but not for standard
            // templates.
            this.customPropertiesControl.ValidatePrivateProperties = !isStandardTemplate;
            this.customPropertiesControl.Update();

            // The offsets control gets the same row and fills itself from it through PropagaData.
            this.offsetInputControl.SampleRow = sourceSample;
            this.offsetInputControl.PropagaData();
            // Looks up the template name for this OID across both standard report types; the
            // template button handler repeats the same lookup after a pick.
            this.buttonEditTemplate.Text = ((SampleImpl)this.Standard).ReportSettingsBO.GetTemplateName(
                this.Standard.OID,
                new List<ReportTypeEnum> { ReportTypeEnum.StandardReport, ReportTypeEnum.AdvancedStandardReport },
                "Sample");
            // Visibility is reapplied on every refresh because it depends on the standard just
            // loaded.
            this.UpdateVisibility();
            this.UpdateSubstrateFactorEnabling();

            // Update allowed target states
            IList<SampleLifeCycleStatus> optionalStates = this.Standard == null
                ? SampleLifeCycleStatus.AllButUndefinedHistorizedStatesList : this.Standard.GetAllowedTargetStatesList();

            // Allow historized status if none are available (typically, filling the list on a non-editable standard)
            if (optionalStates.Count == 0 && this.Standard != null)
            {
                // The current status becomes the only entry, so the list still contains the value
                // assigned to the combo earlier in this method.
                var statusCode = SampleLifeCycleStatus.GetStatus(this.Standard.Status.Code);
                optionalStates = new[] { statusCode };
            }

            // Replaces the list set in the constructor.
            this.statusComboBox.Properties.DataSource = optionalStates;
        }

        /// <summary>
        /// Shows only controls that are in the visibility table
        /// </summary>
        public void UpdateVisibility()
        {
            IList<Control> visibilityControls = this.VisibilityControlledControls;

            // When visibility is ignored, the listed controls go to
            // VisibilityControl.EnableControls and the method returns early, skipping the
            // substrate, coating and permission rules and the substrate-factor enabling below.
            if (this.standardData.IgnoreVisibility)
            {
                VisibilityControl.EnableControls(visibilityControls);
                return;
            }

            if (visibilityControls != null)
            {
                // Read visibility table data from the stored attributes to have persistence of visibility.
                // This is NOT good practice because it relies on recalcul not overwriting basic attributes.
                // But it's the only way which makes the most sense in this version of Colibri.
                VisibilityControl.ApplyDataTableToControls(this.Standard.BlobSampleDS.Visibility, visibilityControls, true);
            }

            // Specific substrate case
            if (this.Standard.IsSubstrate)
            {
                // These overrides run after the table is applied, so on a substrate thickness,
                // concentration, colorimetry type and both check boxes end up hidden whatever the
                // table holds.
                this.SetThicknessAndConcentrationVisibility(false);
                this.SetColorimetryTypeVisibility(false);
                this.metallicCheckBox.Visible = false;
                this.opticalContactCheckBox.Visible = false;
            }

            // Specific coating standards case
            if (!this.Standard.IsDefaultStandard && !this.Standard.IsSubstrate)
            {
                // degenerate display - do not show technology and substrate factor attributes
                this.SetTechnologyVisibility(false);
            }

            // Access rights
            var currentUserState = ServiceLocator.ObjectFactory.Create<IUserState>();
            // Both the template box and its label need StandardReport to be visible; clicking the
            // box also needs StandardRw and ReportTemplateViewUse.
            this.buttonEditTemplate.Visible = currentUserState.Principal.HasColibriPermission(Permission.StandardReport);
            this.labelControlTemplate.Visible = currentUserState.Principal.HasColibriPermission(Permission.StandardReport);

            this.buttonEditTemplate.Enabled = currentUserState.Principal.HasColibriPermission(Permission.StandardRw) &&
                                              currentUserState.Principal.HasColibriPermission(Permission.ReportTemplateViewUse) &&
                                              currentUserState.Principal.HasColibriPermission(Permission.StandardReport);

            // Runs last, so a substrate factor panel left visible by the table or the rules above
            // is still disabled unless the technology is UncoatedPaper.
            this.UpdateSubstrateFactorEnabling();
        }

        /// <summary>
        /// ReadOnly property to disable controls except the visibility ones
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ReadOnly
        {
            get
            {
                return this.readOnly;
            }

            set
            {
                // Disabling the group box disables every control nested in it, but the custom
                // properties control sits in a separate group and so receives ReadOnly directly.
                this.attributesGroupBox.Enabled = !value;
                this.customPropertiesControl.ReadOnly = value;
                this.readOnly = value;
            }
        }

        private void SetThicknessAndConcentrationVisibility(bool on)
        {
            // Thickness and concentration share one switch; UpdateVisibility calls it only with
            // false, for substrates.
            this.panelControlThickness.Visible = on;
            this.panelControlConcentration.Visible = on;
        }

        private void SetTechnologyVisibility(bool on)
        {
            // Technology and substrate factor are hidden together, since the factor is only
            // enabled for one technology.
            this.panelControlTechnology.Visible = on;
            this.panelSubstrateFactor.Visible = on;
        }

        private void SetColorimetryTypeVisibility(bool on)
        {
            // Hides or shows the colorimetry type label and combo as one panel.
            this.panelControlColorimetryType.Visible = on;
        }

        /// <summary>
        /// Updates a text box
        /// </summary>
        /// <param name="textBox">Named textBox</param>
        /// <param name="dataRow">DataRow source for the textbox</param>
        /// <param name="attribute">DataRow attribute</param>
        public static void UpdateDouble(TextEdit textBox, DataRow dataRow, string attribute)
        {
            // Empty text stands for a null column; other values use ToString in the current
            // culture, which double.TryParse in AcceptDouble reads back in the same culture.
            textBox.Text = dataRow.IsNull(attribute) ? string.Empty : dataRow[attribute].ToString();
        }

        /// <summary>
        /// Accepts the data of a textBox
        /// </summary>
        /// <param name="textBox">Named textBox</param>
        /// <param name="dataRow">DataRow source for the textbox</param>
        /// <param name="attribute">DataRow attribute</param>
        private static bool AcceptDouble(TextEdit textBox, DataRow dataRow, string attribute)
        {
            bool isValid = true;

            if (textBox.Text.Contains("%"))
            {
                // Every percent sign is removed from the box itself, so after a successful accept
                // the breakdown box shows the bare number until UpdateData runs again.
                textBox.Text = textBox.Text.Replace("%", string.Empty);
            }

            if (textBox.Text.Trim().Length == 0)
            {
                // Blank or whitespace-only text clears the column to DBNull rather than failing.
                dataRow[attribute] = DBNull.Value;
            }
            else if (double.TryParse(textBox.Text, out var newValue))
            {
                dataRow[attribute] = newValue;
            }
            else
            {
                // The row keeps its old value and the box is reset from it, discarding the typed
                // text; for example "abc" in the viscosity box leaves Viscosity unchanged and
                // shows it again.
                isValid = false;

                UpdateDouble(textBox, dataRow, attribute);
            }

            return isValid;
        }

        /// <summary>
        /// Updates a text box
        /// </summary>
        /// <param name="textBox">Named textBox</param>
        /// <param name="dataRow">DataRow source for the textbox</param>
        /// <param name="attribute">DataRow attribute</param>
        public static void UpdateDate(BaseEdit textBox, DataRow dataRow, string attribute)
        {
            // The stored value is converted to local time and formatted with the short date
            // pattern "d", so any time of day is not shown.
            textBox.Text = (dataRow.IsNull(attribute)) ? string.Empty : ((DateTime)dataRow[attribute]).ToLocalTime().ToString("d");
        }

        /// <summary>
        /// Accepts the data of a textBox
        /// </summary>
        /// <param name="textBox">Named textBox</param>
        /// <param name="dataRow">DataRow source for the textbox</param>
        /// <param name="attribute">DataRow attribute</param>
        private static bool AcceptDate(BaseEdit textBox, DataRow dataRow, string attribute)
        {
            bool isValid = true;

            if (textBox.Text.Trim().Length == 0)
            {
                dataRow[attribute] = DBNull.Value;
            }
            else if (DateTime.TryParse(textBox.Text, out var newValue))
            {
                // Text is parsed as local time and stored converted to universal time, the inverse
                // of UpdateDate.
                dataRow[attribute] = newValue.ToUniversalTime();
            }
            else
            {
                // Unparsable text leaves the column unchanged and redisplays the stored date.
                isValid = false;
                UpdateDate(textBox, dataRow, attribute);
            }

            return isValid;
        }

        /// <summary>
        /// Saves Standard
        /// </summary>
        public void Save()
        {
            // Only StandardData is checked; this method does not call AcceptData, so edits must be
            // accepted before saving to reach the row.
            if (this.StandardData == null)
            {
                return;
            }

            this.StandardData.Save();
        }

        /// <summary>
        /// Reloads Standard
        /// </summary>
        public void Reload()
        {
            if (this.Standard == null)
            {
                return;
            }

            // Reloads the business object only; the controls keep their old text until UpdateData
            // runs.
            this.StandardData.Standard.Reload();
        }

        /// <summary>
        /// Gets or sets the Standard's Attributes UI data accessor
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public StandardData StandardData
        {
            get
            {
                return this.standardData;
            }

            set
            {
                this.standardData = value;
            }
        }

        /// <summary>
        /// Get the Standard business object
        /// </summary>
        public IStandard Standard
        {
            get
            {
                // Returns null when no StandardData is assigned, which the constructor, OnLoad,
                // AcceptData and Reload depend on.
                if (this.standardData == null)
                {
                    return null;
                }

                return this.standardData.Standard;
            }
        }

        /// <summary>
        /// Gets the list of all controls that can be made visible or not by the visibility tables
        /// </summary>
        public IList<Control> VisibilityControlledControls
        {
            get
            {
                // A new list of twelve controls is built on each call; each panel holds a label
                // and its editor, so hiding a panel hides both.
                var list = new List<Control>
                {
                    this.metallicCheckBox,
                    this.opticalContactCheckBox,
                    this.panelControlColorimetryType,
                    this.panelControlThickness,
                    this.panelControlStatus,
                    this.panelControlConcentration,
                    this.panelControlTechnology,
                    this.panelSubstrateFactor,
                    this.panelControlExpirationDate,
                    this.panelControlOffsets,
                    this.panelControlPigmentWeight,
                    this.panelControlBinderWeight,
                };
                return list;
            }
        }

        /// <summary>
        /// Gets the Standard's Attributes UI
        /// </summary>
        public UserControl UserControl => this;

        /// <summary>
        /// The substrate factor can only be filled for the UncoatedPaper technology.
        /// </summary>
        private void technologyComboBox_EditValueChanged(object sender, System.EventArgs e)
        {
            // Runs on every technology change so the substrate factor panel follows the selection
            // at once.
            this.UpdateSubstrateFactorEnabling();
        }

        private void UpdateSubstrateFactorEnabling()
        {
            // Any technology other than UncoatedPaper, or no selection, disables the substrate
            // factor panel together with its editor.
            this.panelSubstrateFactor.Enabled = this.technologyComboBox.EditValue == SampleTechnologyType.UncoatedPaper;
        }

        private void buttonEditTemplate_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // Delete removes every report template linked to this OID and clears the name; the box
            // has no text editor, so its buttons are the only way to change it.
            if (e.Button.Kind == ButtonPredefines.Delete)
            {
                ((SampleImpl)this.Standard).ReportSettingsBO.RemoveReportTemplates(this.Standard.OID);
                this.buttonEditTemplate.Text = string.Empty;
            }

            // Ellipsis opens a selection form limited to standard and advanced standard report
            // templates; the using declaration disposes it when the block ends.
            if (e.Button.Kind == ButtonPredefines.Ellipsis)
            {
                using ReportSettingsSelectionForm reportSettingForm = new ReportSettingsSelectionForm
                {
                    BrowseAdvancedJobReportTemplate = false,
                    BrowseJobReportTemplate = false,
                    BrowseStandardReportTemplate = true,
                    BrowseAdvancedStandardReportTemplate = true,
                    BrowseRecipeReportTemplate = false,
                    BrowseAdvancedRecipeReportTemplate = false,
                };

                // A cancelled dialog, or a null or empty selection, changes nothing; otherwise
                // only the first selected row is linked.
                if (reportSettingForm.ShowDialog() == DialogResult.OK)
                {
                    if (reportSettingForm.ReportSettingsRows is { Length: > 0 })
                    {
                        ((SampleImpl)this.Standard).ReportSettingsBO.AddReportTemplate(
                            this.Standard.OID,
                            reportSettingForm.ReportSettingsRows[0],
                            "Sample");

                        // The displayed name is read back from the business object rather than
                        // taken from the chosen row.
                        this.buttonEditTemplate.Text = ((SampleImpl)this.Standard).ReportSettingsBO.GetTemplateName(
                            this.Standard.OID,
                            new List<ReportTypeEnum> { ReportTypeEnum.StandardReport, ReportTypeEnum.AdvancedStandardReport },
                            "Sample");
                    }
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container when it exists; base.Dispose then disposes the child
            // controls.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: attributesGroupBox holds a split container whose left panel carries
        /// the name, memo, check boxes and attribute panels and whose right panel carries
        /// identifiers, dates, the template box, expiration date and offsets, while groupControl2
        /// holds the custom properties control. Each BeginInit and SuspendLayout at the start is
        /// matched by EndInit and ResumeLayout at the end, and texts, sizes and look-up columns
        /// come from resources. It also wires the technology change and template button handlers,
        /// makes the OID and both date boxes read-only, formats the substrate factor with one
        /// decimal, and hides the template box's text editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(StandardAttributesControl));
            this.splitContainerControlStdAttributes = new SplitContainerControl();
            this.panelControlBinderWeight = new PanelControl();
            this.labelControlBinderWeight = new LabelControl();
            this.spinEditBinderWeight = new SpinEdit();
            this.panelControlPigmentWeight = new PanelControl();
            this.labelControlPigmentWeight = new LabelControl();
            this.spinEditPigmentWeight = new SpinEdit();
            this.panelSubstrateFactor = new PanelControl();
            this.labelSubstracteFactorLabel = new LabelControl();
            this.spinEditSubstrateFactor = new SnapSpinEdit();
            this.labelPercent = new LabelControl();
            this.panelControlTechnology = new PanelControl();
            this.technologyLabel = new LabelControl();
            this.technologyComboBox = new LookUpEdit();
            this.panelControlColorimetryType = new PanelControl();
            this.colorimetryTypeLabel = new LabelControl();
            this.colorimetryTypeComboBox = new LookUpEdit();
            this.panelControlConcentration = new PanelControl();
            this.concentrationLabel = new LabelControl();
            this.spinEditConcentration = new SpinEdit();
            this.panelControlStatus = new PanelControl();
            this.label14 = new LabelControl();
            this.statusComboBox = new LookUpEdit();
            this.panelControlThickness = new PanelControl();
            this.thicknessLabel = new LabelControl();
            this.spinEditThickness = new SpinEdit();
            this.opticalContactCheckBox = new CheckEdit();
            this.nameLabel = new LabelControl();
            this.metallicCheckBox = new CheckEdit();
            this.nameTextBox = new TextEdit();
            this.label4 = new LabelControl();
            this.memoEdit1 = new MemoEdit();
            this.panelControlOffsets = new PanelControl();
            this.labelControl1 = new LabelControl();
            this.offsetInputControl = new OffsetInputControl();
            this.buttonEditTemplate = new ButtonEdit();
            this.labelControlTemplate = new LabelControl();
            this.panelControlExpirationDate = new PanelControl();
            this.label15 = new LabelControl();
            this.expirationDate = new DateEdit();
            this.groupControl1 = new GroupControl();
            this.breakdownTextBox = new TextEdit();
            this.label3 = new LabelControl();
            this.viscosityTextBox = new TextEdit();
            this.label10 = new LabelControl();
            this.label11 = new LabelControl();
            this.topCoatTextBox = new TextEdit();
            this.titerTextBox = new TextEdit();
            this.label12 = new LabelControl();
            this.uidTextBox = new TextEdit();
            this.label2 = new LabelControl();
            this.label7 = new LabelControl();
            this.label6 = new LabelControl();
            this.creationDateTextBox = new TextEdit();
            this.modificationDateTextBox = new TextEdit();
            this.idTextBox = new TextEdit();
            this.textEdit1 = new TextEdit();
            this.groupControl2 = new GroupControl();
            this.customPropertiesControl = new CustomPropertiesControl();
            this.attributesGroupBox = new GroupControl();
            ((ISupportInitialize)this.splitContainerControlStdAttributes).BeginInit();
            ((ISupportInitialize)this.splitContainerControlStdAttributes.Panel1).BeginInit();
            this.splitContainerControlStdAttributes.Panel1.SuspendLayout();
            ((ISupportInitialize)this.splitContainerControlStdAttributes.Panel2).BeginInit();
            this.splitContainerControlStdAttributes.Panel2.SuspendLayout();
            this.splitContainerControlStdAttributes.SuspendLayout();
            ((ISupportInitialize)this.panelControlBinderWeight).BeginInit();
            this.panelControlBinderWeight.SuspendLayout();
            ((ISupportInitialize)this.spinEditBinderWeight.Properties).BeginInit();
            ((ISupportInitialize)this.panelControlPigmentWeight).BeginInit();
            this.panelControlPigmentWeight.SuspendLayout();
            ((ISupportInitialize)this.spinEditPigmentWeight.Properties).BeginInit();
            ((ISupportInitialize)this.panelSubstrateFactor).BeginInit();
            this.panelSubstrateFactor.SuspendLayout();
            ((ISupportInitialize)((SpinEdit)this.spinEditSubstrateFactor).Properties).BeginInit();
            ((ISupportInitialize)this.panelControlTechnology).BeginInit();
            this.panelControlTechnology.SuspendLayout();
            ((ISupportInitialize)this.technologyComboBox.Properties).BeginInit();
            ((ISupportInitialize)this.panelControlColorimetryType).BeginInit();
            this.panelControlColorimetryType.SuspendLayout();
            ((ISupportInitialize)this.colorimetryTypeComboBox.Properties).BeginInit();
            ((ISupportInitialize)this.panelControlConcentration).BeginInit();
            this.panelControlConcentration.SuspendLayout();
            ((ISupportInitialize)this.spinEditConcentration.Properties).BeginInit();
            ((ISupportInitialize)this.panelControlStatus).BeginInit();
            this.panelControlStatus.SuspendLayout();
            ((ISupportInitialize)this.statusComboBox.Properties).BeginInit();
            ((ISupportInitialize)this.panelControlThickness).BeginInit();
            this.panelControlThickness.SuspendLayout();
            ((ISupportInitialize)this.spinEditThickness.Properties).BeginInit();
            ((ISupportInitialize)this.opticalContactCheckBox.Properties).BeginInit();
            ((ISupportInitialize)this.metallicCheckBox.Properties).BeginInit();
            ((ISupportInitialize)this.nameTextBox.Properties).BeginInit();
            ((ISupportInitialize)((MemoEdit)this.memoEdit1).Properties).BeginInit();
            ((ISupportInitialize)this.panelControlOffsets).BeginInit();
            this.panelControlOffsets.SuspendLayout();
            ((ISupportInitialize)this.buttonEditTemplate.Properties).BeginInit();
            ((ISupportInitialize)this.panelControlExpirationDate).BeginInit();
            this.panelControlExpirationDate.SuspendLayout();
            ((ISupportInitialize)this.expirationDate.Properties).BeginInit();
            ((ISupportInitialize)this.expirationDate.Properties.CalendarTimeProperties).BeginInit();
            ((ISupportInitialize)this.groupControl1).BeginInit();
            this.groupControl1.SuspendLayout();
            ((ISupportInitialize)this.breakdownTextBox.Properties).BeginInit();
            ((ISupportInitialize)this.viscosityTextBox.Properties).BeginInit();
            ((ISupportInitialize)this.topCoatTextBox.Properties).BeginInit();
            ((ISupportInitialize)this.titerTextBox.Properties).BeginInit();
            ((ISupportInitialize)this.uidTextBox.Properties).BeginInit();
            ((ISupportInitialize)this.creationDateTextBox.Properties).BeginInit();
            ((ISupportInitialize)this.modificationDateTextBox.Properties).BeginInit();
            ((ISupportInitialize)this.idTextBox.Properties).BeginInit();
            ((ISupportInitialize)this.textEdit1.Properties).BeginInit();
            ((ISupportInitialize)this.groupControl2).BeginInit();
            this.groupControl2.SuspendLayout();
            ((ISupportInitialize)this.attributesGroupBox).BeginInit();
            this.attributesGroupBox.SuspendLayout();
            this.SuspendLayout();

            // splitContainerControlStdAttributes
            resources.ApplyResources(this.splitContainerControlStdAttributes, "splitContainerControlStdAttributes");
            this.splitContainerControlStdAttributes.FixedPanel = SplitFixedPanel.None;
            this.splitContainerControlStdAttributes.Name = "splitContainerControlStdAttributes";
            this.splitContainerControlStdAttributes.Panel1.Controls.Add(this.panelControlBinderWeight);
            this.splitContainerControlStdAttributes.Panel1.Controls.Add(this.panelControlPigmentWeight);
            this.splitContainerControlStdAttributes.Panel1.Controls.Add(this.panelSubstrateFactor);
            this.splitContainerControlStdAttributes.Panel1.Controls.Add(this.panelControlTechnology);
            this.splitContainerControlStdAttributes.Panel1.Controls.Add(this.panelControlColorimetryType);
            this.splitContainerControlStdAttributes.Panel1.Controls.Add(this.panelControlConcentration);
            this.splitContainerControlStdAttributes.Panel1.Controls.Add(this.panelControlStatus);
            this.splitContainerControlStdAttributes.Panel1.Controls.Add(this.panelControlThickness);
            this.splitContainerControlStdAttributes.Panel1.Controls.Add(this.opticalContactCheckBox);
            this.splitContainerControlStdAttributes.Panel1.Controls.Add(this.nameLabel);
            this.splitContainerControlStdAttributes.Panel1.Controls.Add(this.metallicCheckBox);
            this.splitContainerControlStdAttributes.Panel1.Controls.Add(this.nameTextBox);
            this.splitContainerControlStdAttributes.Panel1.Controls.Add(this.label4);
            this.splitContainerControlStdAttributes.Panel1.Controls.Add(this.memoEdit1);
            this.splitContainerControlStdAttributes.Panel1.MinSize = 200;
            resources.ApplyResources(this.splitContainerControlStdAttributes.Panel1, "splitContainerControlStdAttributes.Panel1");
            this.splitContainerControlStdAttributes.Panel2.Controls.Add(this.panelControlOffsets);
            this.splitContainerControlStdAttributes.Panel2.Controls.Add(this.buttonEditTemplate);
            this.splitContainerControlStdAttributes.Panel2.Controls.Add(this.labelControlTemplate);
            this.splitContainerControlStdAttributes.Panel2.Controls.Add(this.panelControlExpirationDate);
            this.splitContainerControlStdAttributes.Panel2.Controls.Add(this.groupControl1);
            this.splitContainerControlStdAttributes.Panel2.Controls.Add(this.label2);
            this.splitContainerControlStdAttributes.Panel2.Controls.Add(this.label7);
            this.splitContainerControlStdAttributes.Panel2.Controls.Add(this.label6);
            this.splitContainerControlStdAttributes.Panel2.Controls.Add(this.creationDateTextBox);
            this.splitContainerControlStdAttributes.Panel2.Controls.Add(this.modificationDateTextBox);
            this.splitContainerControlStdAttributes.Panel2.Controls.Add(this.idTextBox);
            this.splitContainerControlStdAttributes.Panel2.MinSize = 200;
            resources.ApplyResources(this.splitContainerControlStdAttributes.Panel2, "splitContainerControlStdAttributes.Panel2");
            this.splitContainerControlStdAttributes.SplitterPosition = 346;

            // panelControlBinderWeight
            resources.ApplyResources(this.panelControlBinderWeight, "panelControlBinderWeight");
            this.panelControlBinderWeight.BorderStyle = BorderStyles.NoBorder;
            this.panelControlBinderWeight.Controls.Add(this.labelControlBinderWeight);
            this.panelControlBinderWeight.Controls.Add(this.spinEditBinderWeight);
            this.panelControlBinderWeight.Name = "panelControlBinderWeight";

            // labelControlBinderWeight
            resources.ApplyResources(this.labelControlBinderWeight, "labelControlBinderWeight");
            this.labelControlBinderWeight.Name = "labelControlBinderWeight";

            // spinEditBinderWeight
            resources.ApplyResources(this.spinEditBinderWeight, "spinEditBinderWeight");
            this.spinEditBinderWeight.Name = "spinEditBinderWeight";
            this.spinEditBinderWeight.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            this.spinEditBinderWeight.Properties.EditFormat.FormatType = FormatType.Numeric;

            // panelControlPigmentWeight
            resources.ApplyResources(this.panelControlPigmentWeight, "panelControlPigmentWeight");
            this.panelControlPigmentWeight.BorderStyle = BorderStyles.NoBorder;
            this.panelControlPigmentWeight.Controls.Add(this.labelControlPigmentWeight);
            this.panelControlPigmentWeight.Controls.Add(this.spinEditPigmentWeight);
            this.panelControlPigmentWeight.Name = "panelControlPigmentWeight";

            // labelControlPigmentWeight
            resources.ApplyResources(this.labelControlPigmentWeight, "labelControlPigmentWeight");
            this.labelControlPigmentWeight.Name = "labelControlPigmentWeight";

            // spinEditPigmentWeight
            resources.ApplyResources(this.spinEditPigmentWeight, "spinEditPigmentWeight");
            this.spinEditPigmentWeight.Name = "spinEditPigmentWeight";
            this.spinEditPigmentWeight.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            this.spinEditPigmentWeight.Properties.EditFormat.FormatType = FormatType.Numeric;

            // panelSubstrateFactor
            this.panelSubstrateFactor.BorderStyle = BorderStyles.NoBorder;
            this.panelSubstrateFactor.Controls.Add(this.labelSubstracteFactorLabel);
            this.panelSubstrateFactor.Controls.Add(this.spinEditSubstrateFactor);
            this.panelSubstrateFactor.Controls.Add(this.labelPercent);
            resources.ApplyResources(this.panelSubstrateFactor, "panelSubstrateFactor");
            this.panelSubstrateFactor.Name = "panelSubstrateFactor";

            // labelSubstracteFactorLabel
            resources.ApplyResources(this.labelSubstracteFactorLabel, "labelSubstracteFactorLabel");
            this.labelSubstracteFactorLabel.Name = "labelSubstracteFactorLabel";

            // spinEditSubstrateFactor
            this.spinEditSubstrateFactor.DoubleValue = 0d;
            resources.ApplyResources(this.spinEditSubstrateFactor, "spinEditSubstrateFactor");
            this.spinEditSubstrateFactor.MaxValue = 0M;
            this.spinEditSubstrateFactor.MinValue = 0M;
            this.spinEditSubstrateFactor.Name = "spinEditSubstrateFactor";
            ((SpinEdit)this.spinEditSubstrateFactor).Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            ((SpinEdit)this.spinEditSubstrateFactor).Properties.DisplayFormat.FormatString = "f1";
            ((SpinEdit)this.spinEditSubstrateFactor).Properties.DisplayFormat.FormatType = FormatType.Numeric;
            ((SpinEdit)this.spinEditSubstrateFactor).Properties.EditFormat.FormatString = "f1";
            ((SpinEdit)this.spinEditSubstrateFactor).Properties.EditFormat.FormatType = FormatType.Numeric;
            ((SpinEdit)this.spinEditSubstrateFactor).Properties.MaxValue = 200M;

            // labelPercent
            resources.ApplyResources(this.labelPercent, "labelPercent");
            this.labelPercent.Name = "labelPercent";

            // panelControlTechnology
            resources.ApplyResources(this.panelControlTechnology, "panelControlTechnology");
            this.panelControlTechnology.BorderStyle = BorderStyles.NoBorder;
            this.panelControlTechnology.Controls.Add(this.technologyLabel);
            this.panelControlTechnology.Controls.Add(this.technologyComboBox);
            this.panelControlTechnology.Name = "panelControlTechnology";

            // technologyLabel
            resources.ApplyResources(this.technologyLabel, "technologyLabel");
            this.technologyLabel.Name = "technologyLabel";

            // technologyComboBox
            resources.ApplyResources(this.technologyComboBox, "technologyComboBox");
            this.technologyComboBox.Name = "technologyComboBox";
            this.technologyComboBox.Properties.Buttons.AddRange(new EditorButton[]
            {
                new EditorButton((ButtonPredefines)resources.GetObject("technologyComboBox.Properties.Buttons")),
            });
            this.technologyComboBox.Properties.Columns.AddRange(new LookUpColumnInfo[]
            {
                new LookUpColumnInfo(
                    resources.GetString("technologyComboBox.Properties.Columns"),
                    resources.GetString("technologyComboBox.Properties.Columns1"),
                    (int)resources.GetObject("technologyComboBox.Properties.Columns2"),
                    (FormatType)resources.GetObject("technologyComboBox.Properties.Columns3"),
                    resources.GetString("technologyComboBox.Properties.Columns4"),
                    (bool)resources.GetObject("technologyComboBox.Properties.Columns5"),
                    (HorzAlignment)resources.GetObject("technologyComboBox.Properties.Columns6"),
                    (ColumnSortOrder)resources.GetObject("technologyComboBox.Properties.Columns7"),
                    (DefaultBoolean)resources.GetObject("technologyComboBox.Properties.Columns8")),
            });
            this.technologyComboBox.Properties.NullText = resources.GetString("technologyComboBox.Properties.NullText");
            this.technologyComboBox.EditValueChanged += new EventHandler(this.technologyComboBox_EditValueChanged);

            // panelControlColorimetryType
            resources.ApplyResources(this.panelControlColorimetryType, "panelControlColorimetryType");
            this.panelControlColorimetryType.BorderStyle = BorderStyles.NoBorder;
            this.panelControlColorimetryType.Controls.Add(this.colorimetryTypeLabel);
            this.panelControlColorimetryType.Controls.Add(this.colorimetryTypeComboBox);
            this.panelControlColorimetryType.Name = "panelControlColorimetryType";

            // colorimetryTypeLabel
            resources.ApplyResources(this.colorimetryTypeLabel, "colorimetryTypeLabel");
            this.colorimetryTypeLabel.Name = "colorimetryTypeLabel";

            // colorimetryTypeComboBox
            resources.ApplyResources(this.colorimetryTypeComboBox, "colorimetryTypeComboBox");
            this.colorimetryTypeComboBox.Name = "colorimetryTypeComboBox";
            this.colorimetryTypeComboBox.Properties.Buttons.AddRange(new EditorButton[]
            {
                new EditorButton((ButtonPredefines)resources.GetObject("colorimetryTypeComboBox.Properties.Buttons")),
            });
            this.colorimetryTypeComboBox.Properties.Columns.AddRange(new LookUpColumnInfo[]
            {
                new LookUpColumnInfo(
                    resources.GetString("colorimetryTypeComboBox.Properties.Columns"),
                    resources.GetString("colorimetryTypeComboBox.Properties.Columns1"),
                    (int)resources.GetObject("colorimetryTypeComboBox.Properties.Columns2"),
                    (FormatType)resources.GetObject("colorimetryTypeComboBox.Properties.Columns3"),
                    resources.GetString("colorimetryTypeComboBox.Properties.Columns4"),
                    (bool)resources.GetObject("colorimetryTypeComboBox.Properties.Columns5"),
                    (HorzAlignment)resources.GetObject("colorimetryTypeComboBox.Properties.Columns6"),
                    (ColumnSortOrder)resources.GetObject("colorimetryTypeComboBox.Properties.Columns7"),
                    (DefaultBoolean)resources.GetObject("colorimetryTypeComboBox.Properties.Columns8")),
            });
            this.colorimetryTypeComboBox.Properties.DisplayMember = "Name";
            this.colorimetryTypeComboBox.Properties.NullText = resources.GetString("colorimetryTypeComboBox.Properties.NullText");

            // panelControlConcentration
            resources.ApplyResources(this.panelControlConcentration, "panelControlConcentration");
            this.panelControlConcentration.BorderStyle = BorderStyles.NoBorder;
            this.panelControlConcentration.Controls.Add(this.concentrationLabel);
            this.panelControlConcentration.Controls.Add(this.spinEditConcentration);
            this.panelControlConcentration.Name = "panelControlConcentration";

            // concentrationLabel
            resources.ApplyResources(this.concentrationLabel, "concentrationLabel");
            this.concentrationLabel.Name = "concentrationLabel";

            // spinEditConcentration
            resources.ApplyResources(this.spinEditConcentration, "spinEditConcentration");
            this.spinEditConcentration.Name = "spinEditConcentration";
            this.spinEditConcentration.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            this.spinEditConcentration.Properties.EditFormat.FormatType = FormatType.Numeric;

            // panelControlStatus
            resources.ApplyResources(this.panelControlStatus, "panelControlStatus");
            this.panelControlStatus.BorderStyle = BorderStyles.NoBorder;
            this.panelControlStatus.Controls.Add(this.label14);
            this.panelControlStatus.Controls.Add(this.statusComboBox);
            this.panelControlStatus.Name = "panelControlStatus";

            // label14
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";

            // statusComboBox
            resources.ApplyResources(this.statusComboBox, "statusComboBox");
            this.statusComboBox.Name = "statusComboBox";
            this.statusComboBox.Properties.Buttons.AddRange(new EditorButton[]
            {
                new EditorButton((ButtonPredefines)resources.GetObject("statusComboBox.Properties.Buttons")),
            });
            this.statusComboBox.Properties.Columns.AddRange(new LookUpColumnInfo[]
            {
                new LookUpColumnInfo(
                    resources.GetString("statusComboBox.Properties.Columns"),
                    resources.GetString("statusComboBox.Properties.Columns1"),
                    (int)resources.GetObject("statusComboBox.Properties.Columns2"),
                    (FormatType)resources.GetObject("statusComboBox.Properties.Columns3"),
                    resources.GetString("statusComboBox.Properties.Columns4"),
                    (bool)resources.GetObject("statusComboBox.Properties.Columns5"),
                    (HorzAlignment)resources.GetObject("statusComboBox.Properties.Columns6"),
                    (ColumnSortOrder)resources.GetObject("statusComboBox.Properties.Columns7"),
                    (DefaultBoolean)resources.GetObject("statusComboBox.Properties.Columns8")),
            });
            this.statusComboBox.Properties.NullText = resources.GetString("statusComboBox.Properties.NullText");

            // panelControlThickness
            resources.ApplyResources(this.panelControlThickness, "panelControlThickness");
            this.panelControlThickness.BorderStyle = BorderStyles.NoBorder;
            this.panelControlThickness.Controls.Add(this.thicknessLabel);
            this.panelControlThickness.Controls.Add(this.spinEditThickness);
            this.panelControlThickness.Name = "panelControlThickness";

            // thicknessLabel
            resources.ApplyResources(this.thicknessLabel, "thicknessLabel");
            this.thicknessLabel.Name = "thicknessLabel";

            // spinEditThickness
            resources.ApplyResources(this.spinEditThickness, "spinEditThickness");
            this.spinEditThickness.Name = "spinEditThickness";
            this.spinEditThickness.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            this.spinEditThickness.Properties.EditFormat.FormatType = FormatType.Numeric;

            // opticalContactCheckBox
            resources.ApplyResources(this.opticalContactCheckBox, "opticalContactCheckBox");
            this.opticalContactCheckBox.Name = "opticalContactCheckBox";
            this.opticalContactCheckBox.Properties.Appearance.BackColor = (Color)resources.GetObject("opticalContactCheckBox.Properties.Appearance.BackColor");
            this.opticalContactCheckBox.Properties.Appearance.Options.UseBackColor = true;
            this.opticalContactCheckBox.Properties.Caption = resources.GetString("opticalContactCheckBox.Properties.Caption");

            // nameLabel
            resources.ApplyResources(this.nameLabel, "nameLabel");
            this.nameLabel.Name = "nameLabel";

            // metallicCheckBox
            resources.ApplyResources(this.metallicCheckBox, "metallicCheckBox");
            this.metallicCheckBox.Name = "metallicCheckBox";
            this.metallicCheckBox.Properties.Appearance.BackColor = (Color)resources.GetObject("metallicCheckBox.Properties.Appearance.BackColor");
            this.metallicCheckBox.Properties.Appearance.Options.UseBackColor = true;
            this.metallicCheckBox.Properties.Caption = resources.GetString("metallicCheckBox.Properties.Caption");

            // nameTextBox
            resources.ApplyResources(this.nameTextBox, "nameTextBox");
            this.nameTextBox.Name = "nameTextBox";

            // label4
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";

            // memoEdit1
            resources.ApplyResources(this.memoEdit1, "memoEdit1");
            this.memoEdit1.Name = "memoEdit1";
            ((MemoEdit)this.memoEdit1).Properties.ScrollBars = ScrollBars.None;

            // panelControlOffsets
            this.panelControlOffsets.BorderStyle = BorderStyles.NoBorder;
            this.panelControlOffsets.Controls.Add(this.labelControl1);
            this.panelControlOffsets.Controls.Add(this.offsetInputControl);
            resources.ApplyResources(this.panelControlOffsets, "panelControlOffsets");
            this.panelControlOffsets.Name = "panelControlOffsets";

            // labelControl1
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";

            // offsetInputControl
            resources.ApplyResources(this.offsetInputControl, "offsetInputControl");
            this.offsetInputControl.Name = "offsetInputControl";

            // buttonEditTemplate
            resources.ApplyResources(this.buttonEditTemplate, "buttonEditTemplate");
            this.buttonEditTemplate.Name = "buttonEditTemplate";
            this.buttonEditTemplate.Properties.Buttons.AddRange(new EditorButton[]
            {
                new EditorButton(),
                new EditorButton((ButtonPredefines)resources.GetObject("buttonEditTemplate.Properties.Buttons")),
            });
            this.buttonEditTemplate.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            this.buttonEditTemplate.ButtonClick += new ButtonPressedEventHandler(this.buttonEditTemplate_ButtonClick);

            // labelControlTemplate
            resources.ApplyResources(this.labelControlTemplate, "labelControlTemplate");
            this.labelControlTemplate.Name = "labelControlTemplate";

            // panelControlExpirationDate
            resources.ApplyResources(this.panelControlExpirationDate, "panelControlExpirationDate");
            this.panelControlExpirationDate.BorderStyle = BorderStyles.NoBorder;
            this.panelControlExpirationDate.Controls.Add(this.label15);
            this.panelControlExpirationDate.Controls.Add(this.expirationDate);
            this.panelControlExpirationDate.Name = "panelControlExpirationDate";

            // label15
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";

            // expirationDate
            resources.ApplyResources(this.expirationDate, "expirationDate");
            this.expirationDate.Name = "expirationDate";
            this.expirationDate.Properties.Buttons.AddRange(new EditorButton[]
            {
                new EditorButton((ButtonPredefines)resources.GetObject("expirationDate.Properties.Buttons")),
            });
            this.expirationDate.Properties.CalendarTimeProperties.Buttons.AddRange(new EditorButton[] { new EditorButton() });

            // groupControl1
            resources.ApplyResources(this.groupControl1, "groupControl1");
            this.groupControl1.Controls.Add(this.breakdownTextBox);
            this.groupControl1.Controls.Add(this.label3);
            this.groupControl1.Controls.Add(this.viscosityTextBox);
            this.groupControl1.Controls.Add(this.label10);
            this.groupControl1.Controls.Add(this.label11);
            this.groupControl1.Controls.Add(this.topCoatTextBox);
            this.groupControl1.Controls.Add(this.titerTextBox);
            this.groupControl1.Controls.Add(this.label12);
            this.groupControl1.Controls.Add(this.uidTextBox);
            this.groupControl1.Name = "groupControl1";

            // breakdownTextBox
            resources.ApplyResources(this.breakdownTextBox, "breakdownTextBox");
            this.breakdownTextBox.Name = "breakdownTextBox";

            // label3
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";

            // viscosityTextBox
            resources.ApplyResources(this.viscosityTextBox, "viscosityTextBox");
            this.viscosityTextBox.Name = "viscosityTextBox";

            // label10
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";

            // label11
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";

            // topCoatTextBox
            resources.ApplyResources(this.topCoatTextBox, "topCoatTextBox");
            this.topCoatTextBox.Name = "topCoatTextBox";

            // titerTextBox
            resources.ApplyResources(this.titerTextBox, "titerTextBox");
            this.titerTextBox.Name = "titerTextBox";

            // label12
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";

            // uidTextBox
            resources.ApplyResources(this.uidTextBox, "uidTextBox");
            this.uidTextBox.Name = "uidTextBox";
            this.uidTextBox.Properties.ReadOnly = true;
            this.uidTextBox.TabStop = false;

            // label2
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";

            // label7
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";

            // label6
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";

            // creationDateTextBox
            resources.ApplyResources(this.creationDateTextBox, "creationDateTextBox");
            this.creationDateTextBox.Name = "creationDateTextBox";
            this.creationDateTextBox.Properties.ReadOnly = true;

            // modificationDateTextBox
            resources.ApplyResources(this.modificationDateTextBox, "modificationDateTextBox");
            this.modificationDateTextBox.Name = "modificationDateTextBox";
            this.modificationDateTextBox.Properties.ReadOnly = true;

            // idTextBox
            resources.ApplyResources(this.idTextBox, "idTextBox");
            this.idTextBox.Name = "idTextBox";
            this.idTextBox.Properties.Appearance.BackColor = (Color)resources.GetObject("idTextBox.Properties.Appearance.BackColor");
            this.idTextBox.Properties.Appearance.Options.UseBackColor = true;
            this.idTextBox.Properties.MaxLength = 200;

            // textEdit1
            resources.ApplyResources(this.textEdit1, "textEdit1");
            this.textEdit1.Name = "textEdit1";

            // groupControl2
            resources.ApplyResources(this.groupControl2, "groupControl2");
            this.groupControl2.Controls.Add(this.customPropertiesControl);
            this.groupControl2.Name = "groupControl2";

            // customPropertiesControl
            resources.ApplyResources(this.customPropertiesControl, "customPropertiesControl");
            this.customPropertiesControl.CustomPropertiesType = null;
            this.customPropertiesControl.LookAndFeel.UseDefaultLookAndFeel = false;
            this.customPropertiesControl.Name = "customPropertiesControl";
            this.customPropertiesControl.ValidatePrivateProperties = false;

            // attributesGroupBox
            resources.ApplyResources(this.attributesGroupBox, "attributesGroupBox");
            this.attributesGroupBox.Controls.Add(this.splitContainerControlStdAttributes);
            this.attributesGroupBox.Name = "attributesGroupBox";

            // StandardAttributesControl
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.groupControl2);
            this.Controls.Add(this.attributesGroupBox);
            this.Name = "StandardAttributesControl";
            resources.ApplyResources(this, "$this");
            ((ISupportInitialize)this.splitContainerControlStdAttributes.Panel1).EndInit();
            this.splitContainerControlStdAttributes.Panel1.ResumeLayout(false);
            this.splitContainerControlStdAttributes.Panel1.PerformLayout();
            ((ISupportInitialize)this.splitContainerControlStdAttributes.Panel2).EndInit();
            this.splitContainerControlStdAttributes.Panel2.ResumeLayout(false);
            this.splitContainerControlStdAttributes.Panel2.PerformLayout();
            ((ISupportInitialize)this.splitContainerControlStdAttributes).EndInit();
            this.splitContainerControlStdAttributes.ResumeLayout(false);
            ((ISupportInitialize)this.panelControlBinderWeight).EndInit();
            this.panelControlBinderWeight.ResumeLayout(false);
            this.panelControlBinderWeight.PerformLayout();
            ((ISupportInitialize)this.spinEditBinderWeight.Properties).EndInit();
            ((ISupportInitialize)this.panelControlPigmentWeight).EndInit();
            this.panelControlPigmentWeight.ResumeLayout(false);
            this.panelControlPigmentWeight.PerformLayout();
            ((ISupportInitialize)this.spinEditPigmentWeight.Properties).EndInit();
            ((ISupportInitialize)this.panelSubstrateFactor).EndInit();
            this.panelSubstrateFactor.ResumeLayout(false);
            this.panelSubstrateFactor.PerformLayout();
            ((ISupportInitialize)((SpinEdit)this.spinEditSubstrateFactor).Properties).EndInit();
            ((ISupportInitialize)this.panelControlTechnology).EndInit();
            this.panelControlTechnology.ResumeLayout(false);
            this.panelControlTechnology.PerformLayout();
            ((ISupportInitialize)this.technologyComboBox.Properties).EndInit();
            ((ISupportInitialize)this.panelControlColorimetryType).EndInit();
            this.panelControlColorimetryType.ResumeLayout(false);
            this.panelControlColorimetryType.PerformLayout();
            ((ISupportInitialize)this.colorimetryTypeComboBox.Properties).EndInit();
            ((ISupportInitialize)this.panelControlConcentration).EndInit();
            this.panelControlConcentration.ResumeLayout(false);
            this.panelControlConcentration.PerformLayout();
            ((ISupportInitialize)this.spinEditConcentration.Properties).EndInit();
            ((ISupportInitialize)this.panelControlStatus).EndInit();
            this.panelControlStatus.ResumeLayout(false);
            this.panelControlStatus.PerformLayout();
            ((ISupportInitialize)this.statusComboBox.Properties).EndInit();
            ((ISupportInitialize)this.panelControlThickness).EndInit();
            this.panelControlThickness.ResumeLayout(false);
            this.panelControlThickness.PerformLayout();
            ((ISupportInitialize)this.spinEditThickness.Properties).EndInit();
            ((ISupportInitialize)this.opticalContactCheckBox.Properties).EndInit();
            ((ISupportInitialize)this.metallicCheckBox.Properties).EndInit();
            ((ISupportInitialize)this.nameTextBox.Properties).EndInit();
            ((ISupportInitialize)((MemoEdit)this.memoEdit1).Properties).EndInit();
            ((ISupportInitialize)this.panelControlOffsets).EndInit();
            this.panelControlOffsets.ResumeLayout(false);
            this.panelControlOffsets.PerformLayout();
            ((ISupportInitialize)this.buttonEditTemplate.Properties).EndInit();
            ((ISupportInitialize)this.panelControlExpirationDate).EndInit();
            this.panelControlExpirationDate.ResumeLayout(false);
            this.panelControlExpirationDate.PerformLayout();
            ((ISupportInitialize)this.expirationDate.Properties.CalendarTimeProperties).EndInit();
            ((ISupportInitialize)this.expirationDate.Properties).EndInit();
            ((ISupportInitialize)this.groupControl1).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.groupControl1.PerformLayout();
            ((ISupportInitialize)this.breakdownTextBox.Properties).EndInit();
            ((ISupportInitialize)this.viscosityTextBox.Properties).EndInit();
            ((ISupportInitialize)this.topCoatTextBox.Properties).EndInit();
            ((ISupportInitialize)this.titerTextBox.Properties).EndInit();
            ((ISupportInitialize)this.uidTextBox.Properties).EndInit();
            ((ISupportInitialize)this.creationDateTextBox.Properties).EndInit();
            ((ISupportInitialize)this.modificationDateTextBox.Properties).EndInit();
            ((ISupportInitialize)this.idTextBox.Properties).EndInit();
            ((ISupportInitialize)this.textEdit1.Properties).EndInit();
            ((ISupportInitialize)this.groupControl2).EndInit();
            this.groupControl2.ResumeLayout(false);
            ((ISupportInitialize)this.attributesGroupBox).EndInit();
            this.attributesGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

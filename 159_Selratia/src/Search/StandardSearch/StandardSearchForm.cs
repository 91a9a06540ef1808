/*
 * Loads the last saved standard-search settings from an XML file into the form's controls, and
 * writes the user's choices back to the same file. When the form loads, PropagateData reads the
 * file into sampleSearchDs and copies the reference color, the name and ID filters, the status
 * checkboxes and, when a sample type is set, the custom properties into the controls. Reading the
 * SampleSearchDs property runs CollectData, which copies the controls back into the dataset's
 * rows, saves the file and returns the dataset. SampleType must therefore be set before the form
 * loads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Controls.UI;
using Selratia.DataLayer;
using Selratia.Domain.Constants;
using Selratia.Domain.WinForms.Constants;
using Selratia.Images;
using Selratia.RecipeCalculation;
using DevExpress.XtraEditors;

namespace Selratia.Search.StandardSearch
{
    public partial class StandardSearchForm : RootForm2
    {
        /// <summary>
        /// Decides in PropagateData whether custom properties are shown; Unspecified hides that
        /// group.
        /// </summary>
        private SAMPLE_TYPE sampleType;
        /// <summary>
        /// Holds the settings in memory between loading and saving; it is returned by
        /// SampleSearchDs.
        /// </summary>
        private readonly SampleSearchDS sampleSearchDs = new SampleSearchDS();

        public StandardSearchForm()
        {
            InitializeComponent();

            // Each status checkbox has a neighbouring borderless panel that shows the matching
            // status image.
            panelControlUndefined.ContentImage = ImageLoader.Instance.GetSampleUndefinedStatus();
            panelControlApproved.ContentImage = ImageLoader.Instance.GetSampleApprovedStatus();
            panelControlDevelopment.ContentImage = ImageLoader.Instance.GetSampleDevelopmentStatus();
            panelControlArchived.ContentImage = ImageLoader.Instance.GetSampleArchivedStatus();
            panelControlExpired.ContentImage = ImageLoader.Instance.GetSampleExpiredStatus();
            panelControlHistorized.ContentImage = ImageLoader.Instance.GetSampleHistorizedStatus();
        }

        private void StandardSearchForm_Load(object sender, EventArgs e)
        {
            if (!DesignMode)
            {
                PropagateData();
            }
        }

        /// <summary>
        /// Creates a default row on first access when the table is empty, for example when no
        /// settings file exists, so callers can always read and write row 0.
        /// </summary>
        private SampleSearchDS.ReferenceColorRow ReferenceColor
        {
            get
            {
                if (sampleSearchDs.ReferenceColor.Count == 0)
                {
                    sampleSearchDs.ReferenceColor.AddReferenceColorRow(0, 0.0, 0.0, 0.0, 5.0, true);
                }

                return sampleSearchDs.ReferenceColor[0];
            }
        }

        /// <summary>
        /// The default row has a null StatusList, so PropagateData then fills in the default status
        /// selection.
        /// </summary>
        private SampleSearchDS.StandardPropertiesRow StandardProperties
        {
            get
            {
                if (sampleSearchDs.StandardProperties.Count == 0)
                {
                    sampleSearchDs.StandardProperties.AddStandardPropertiesRow(0, Guid.Empty, "", "", "", "", string.Empty, false, 0).SetStatusListNull();
                }

                return sampleSearchDs.StandardProperties[0];
            }
        }

        private void PropagateData()
        {
            // Without a settings file, the lazily created default rows supply every value.
            if (File.Exists(FILES.StandardSearchSettingsFile))
            {
                sampleSearchDs.ReadXml(FILES.StandardSearchSettingsFile);
            }

            // All color values are set between BeginInit and EndInit, so the control gets the full
            // set before it applies them.
            colorSelectionControl.BeginInit();
            colorSelectionControl.L = ReferenceColor.L;
            colorSelectionControl.A = ReferenceColor.a;
            colorSelectionControl.B = ReferenceColor.b;
            colorSelectionControl.MaxDeltaE = ReferenceColor.DeltaEmax;
            colorSelectionControl.UseColorDefinition = ReferenceColor.IncludeInSearch;
            // Null Contrast and DeltaContrast columns fall back to 0 and 5, the same values the
            // designer sets.
            colorSelectionControl.Contrast = ReferenceColor.IsContrastNull() ? 0 : ReferenceColor.Contrast;
            colorSelectionControl.DeltaContrast = ReferenceColor.IsDeltaContrastNull() ? 5 : ReferenceColor.DeltaContrast;
            colorSelectionControl.UseContrast = ReferenceColor.IncludeContrastInSearch;

            // A sample stored as a compressed string is rebuilt into a SampleBO before the control
            // is given it.
            if (!String.IsNullOrEmpty(ReferenceColor.CompressedSample))
            {
                var tmp = new SampleBO(ReferenceColor.CompressedSample);
                tmp.FixRelations();
                tmp.GuessBandpassCorrectionStateIfUndefined();
                colorSelectionControl.SampleBO = tmp;
            }

            colorSelectionControl.EndInit();

            // An empty stored name leaves the filter unchecked; CollectData stores an empty name
            // for an unchecked filter, so the checkbox state survives a save and reload.
            if (string.IsNullOrEmpty(StandardProperties.Name))
            {
                checkEditSampleName.Checked = false;
                textEditSampleName.Text = "";
            }
            else
            {
                checkEditSampleName.Checked = true;
                textEditSampleName.Text = StandardProperties.Name;
            }

            if (string.IsNullOrEmpty(StandardProperties.ID))
            {
                checkEditSampleID.Checked = false;
                textEditSampleID.Text = "";
            }
            else
            {
                checkEditSampleID.Checked = true;
                textEditSampleID.Text = StandardProperties.ID;
            }

            // An empty list, which CollectData writes when every status is unchecked, is replaced
            // on the next load by the default selection of Undefined, Approved and Development.
            if (StandardProperties.IsStatusListNull() || string.IsNullOrEmpty(StandardProperties.StatusList))
            {
                StandardProperties.StatusList = SampleLifeCycleStatus.Undefined.Code + "," + SampleLifeCycleStatus.Approved.Code + "," + SampleLifeCycleStatus.Development.Code;
            }
            // Every status box is cleared first, so only the codes in the list end up checked.
            checkEditUndefined.Checked = false;
            checkEditApproved.Checked = false;
            checkEditDevelopment.Checked = false;
            checkEditArchived.Checked = false;
            checkEditHistorized.Checked = false;
            checkEditExpired.Checked = false;
            // Each comma-separated code is parsed as an integer; for example, "0,2" checks
            // Undefined and Approved. Codes outside 0 to 5 are ignored, and a non-numeric code
            // makes int.Parse throw.
            foreach (string statusCode in StandardProperties.StatusList.Split(','))
            {
                switch (int.Parse(statusCode))
                {
                    case 0:
                        checkEditUndefined.Checked = true;
                        break;
                    case 1:
                        checkEditDevelopment.Checked = true;
                        break;
                    case 2:
                        checkEditApproved.Checked = true;
                        break;
                    case 3:
                        checkEditExpired.Checked = true;
                        break;
                    case 4:
                        checkEditArchived.Checked = true;
                        break;
                    case 5:
                        checkEditHistorized.Checked = true;
                        break;

                }
            }

            if (sampleType != SAMPLE_TYPE.Unspecified)
            {
                var props = new PropertiesDS();
                // Fetches the property type definitions for the custom-properties type that
                // matches sampleType.
                props.RetrieveCriteria.AddRetrieveCriteriaRow(1, CustomPropertiesType.GetCustomPropertiesType(sampleType).Name, Guid.Empty);
                using (var propDataLayer = new CustomPropertiesDO())
                {
                    propDataLayer.GetPropertyType(props);
                }
                var cpBo = new PropertiesBO(props);
                // Missing properties are created before the saved values from the CustomProperties
                // table are applied.
                cpBo.CreateMissingProperties(Guid.Empty);
                cpBo.SetValues(sampleSearchDs.CustomProperties.Dictionary);
                customPropsStandard.PropertiesBO = cpBo;
                customPropsStandard.CustomPropertiesType = CustomPropertiesType.STANDARD;
                customPropsStandard.HasCheckBoxes = true;
                customPropsStandard.PropagateData();
            }
            else
            {
                // Hiding the group also makes CollectData skip custom properties, because it
                // checks this group's Visible flag.
                groupControlCustomProperties.Visible = false;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SAMPLE_TYPE SampleType
        {
            get { return sampleType; }
            set { sampleType = value; }
        }

        /// <summary>
        /// The designer links each name and ID checkbox to its text box through Tag. Checking a box
        /// enables the text box and focuses it; unchecking disables it.
        /// </summary>
        private void checkEdit_CheckedChanged(object sender, EventArgs e)
        {
            CheckEdit thisCheckEdit = (CheckEdit)sender;
            if (thisCheckEdit.Tag is Control)
            {
                Control thisControl = (Control)thisCheckEdit.Tag;
                thisControl.Enabled = thisCheckEdit.Checked;
                if (thisCheckEdit.Checked)
                {
                    thisControl.Focus();
                }
            }
        }

        /// <summary>
        /// A left click inside the group on a child whose Tag is a CheckEdit checks that box. For
        /// example, a click on a disabled text box turns its filter on, and the CheckedChanged
        /// handler then enables the text box.
        /// </summary>
        private void groupBox_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                GroupControl groupBox = (GroupControl)sender;
                Control control = groupBox.GetChildAtPoint(new System.Drawing.Point(e.X, e.Y));
                if (control != null)
                {
                    if (control.Tag != null)
                    {
                        if (control.Tag is CheckEdit)
                        {
                            ((CheckEdit)control.Tag).Checked = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the control values back into the rows and always saves the XML file, so every
        /// read of SampleSearchDs overwrites the stored settings.
        /// </summary>
        private void CollectData()
        {
            ReferenceColor.L = colorSelectionControl.L;
            ReferenceColor.a = colorSelectionControl.A;
            ReferenceColor.b = colorSelectionControl.B;
            ReferenceColor.DeltaEmax = colorSelectionControl.MaxDeltaE;
            ReferenceColor.IncludeInSearch = colorSelectionControl.UseColorDefinition;
            ReferenceColor.Contrast = colorSelectionControl.Contrast;
            ReferenceColor.DeltaContrast = colorSelectionControl.DeltaContrast;
            ReferenceColor.IncludeContrastInSearch = colorSelectionControl.UseContrast;
            ReferenceColor.CompressedSample = colorSelectionControl.SampleBO.GetCompressedData();
            StandardProperties.Name = checkEditSampleName.Checked ? textEditSampleName.Text : "";

            // Each checked status adds its code and a comma. The last comma is cut off, so two
            // checked codes give "x,y" and not "x,y,". No checked status gives an empty string.
            StringBuilder sb = new StringBuilder();
            if (checkEditUndefined.Checked)
            {
                sb.Append(SampleLifeCycleStatus.Undefined.Code).Append(",");
            }
            if (checkEditApproved.Checked)
            {
                sb.Append(SampleLifeCycleStatus.Approved.Code).Append(",");
            }
            if (checkEditDevelopment.Checked)
            {
                sb.Append(SampleLifeCycleStatus.Development.Code).Append(",");
            }
            if (checkEditArchived.Checked)
            {
                sb.Append(SampleLifeCycleStatus.Archived.Code).Append(",");
            }
            if (checkEditExpired.Checked)
            {
                sb.Append(SampleLifeCycleStatus.Expired.Code).Append(",");
            }
            if (checkEditHistorized.Checked)
            {
                sb.Append(SampleLifeCycleStatus.Historized.Code).Append(",");
            }
            StandardProperties.StatusList = sb.Length > 0 ? sb.ToString(0, sb.Length - 1) : string.Empty;

            StandardProperties.ID = checkEditSampleID.Checked ? textEditSampleID.Text : "";

            // Custom properties are saved only when the group was shown, that is, when a sample
            // type was set before loading.
            if (groupControlCustomProperties.Visible)
            {
                customPropsStandard.CollectData();
                CopyToTable(customPropsStandard.PropertiesBO, sampleSearchDs.CustomProperties);
            }
            sampleSearchDs.WriteXml(FILES.StandardSearchSettingsFile);
        }

        /// <summary>
        /// Reading this property has side effects: it collects the form's values and writes the
        /// settings file before returning the dataset.
        /// </summary>
        public SampleSearchDS SampleSearchDs
        {
            get
            {
                CollectData();
                return sampleSearchDs;
            }
        }

        /// <summary>
        /// Rebuilds the table from scratch with the enabled properties only. The row index counts
        /// only the rows added, so indices stay 0, 1, 2 and so on even when disabled properties are
        /// skipped in between.
        /// </summary>
        static private void CopyToTable(PropertiesBO propsBo, SampleSearchDS.CustomPropertiesDataTable custPropsTable)
        {
            custPropsTable.Clear();
            short i = 0;
            foreach (Property property in propsBo.PropertySet)
            {
                String tableName = property.DataRow.PropertyType_ID;

                if (property.DataRow.Enabled)
                {
                    custPropsTable.AddCustomPropertiesRow(i, tableName, property.PropertyType.DataRow.TableName, property.Value);
                    i++;
                }

            }
        }

        /// <summary>
        /// Disposes the designer's component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

/*
 * Shows a dialog where the user picks one search-and-correct source from five check boxes, and
 * remembers that pick for each combination of enabled boxes. Callers set the Enable properties
 * before showing the form. On Load the stored choices are parsed from user settings, the enabled
 * boxes are turned into a bitmask key, and the remembered choice for that key is checked, or else
 * the first enabled box. Pressing OK writes the current choice back under the same key.
 */
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Controls.UI;
using Selratia.Domain.Constants;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using DevExpress.XtraEditors;

namespace Selratia.Search.ExtendedSearch
{
    public class SelectCorrectionTypeForm : RootForm2
    {
        private IContainer components;
        private SimpleButton buttonCancel;
        private SimpleButton buttonOK;
        private CheckEdit checkEditOriginal;
        private CheckEdit checkEditSearchedColor;
        private CheckEdit checkEditAutoCorrected;
        private CheckEdit checkEditPhysicalSample;
        private CheckEdit checkEditCopy;
        private GroupControl groupControlWorkWithCopy;
        private GroupControl groupControl1;
        /// <summary>
        /// Maps a key from GetCombinationType to the last choice confirmed with exactly those boxes
        /// enabled, e.g. 17 (Original and Copy enabled) to COPY.
        /// </summary>
        private readonly IDictionary<int, SEARCH_AND_CORRECT_TYPE> userPreference;

        public SelectCorrectionTypeForm()
        {
            this.InitializeComponent();
            this.userPreference = new Dictionary<int, SEARCH_AND_CORRECT_TYPE>();
        }


        private void LoadUserPreference()
        {
            // Cleared first so a repeated load does not call Add on a key that is already present.
            userPreference.Clear();
            string str = UserSettings.Instance.SearchAndCorrectTypes;
            // The setting is a comma-separated list of key:value pairs such as "17:1,3:2". The
            // shortest pair has three characters, so two characters or fewer count as no stored
            // preferences.
            if (str.Length > 2)
            {
                foreach (string t in str.Split(','))
                {
                    string[] tt = t.Split(':');
                    // A pair without a colon makes tt[1] throw, and a non-numeric part makes
                    // int.Parse throw.
                    userPreference.Add(int.Parse(tt[0]), (SEARCH_AND_CORRECT_TYPE)(short)int.Parse(tt[1]));
                }
            }
        }

        private void SaveUserPreference()
        {
            // Overwrites any earlier choice for the current key and keeps the entries for other
            // keys.
            userPreference[this.GetCombinationType()] = this.SearchAndCorrectType;

            StringBuilder sb = new StringBuilder(30);
            foreach (KeyValuePair<int, SEARCH_AND_CORRECT_TYPE> t in userPreference)
            {
                sb.Append(t.Key);
                sb.Append(':');
                sb.Append((int)t.Value);
                sb.Append(',');
            }
            // Drops the comma after the last pair, so a single entry 17 mapped to 1 is written as
            // "17:1".
            if (sb.Length > 0)
                sb.Length -= 1;

            UserSettings.Instance.SearchAndCorrectTypes = sb.ToString();
        }


        /// <summary>
        /// Builds the key from which boxes are enabled, not which are checked: Original 1,
        /// SearchedColor 2, AutoCorrected 4, PhysicalSample 8, Copy 16, giving 0 to 31. For
        /// example, Original, AutoCorrected and Copy enabled give 1 + 4 + 16 = 21.
        /// </summary>
        private int GetCombinationType()
        {
            int combinationType = 0;
            if (checkEditOriginal.Enabled)
                combinationType++;
            if (checkEditSearchedColor.Enabled)
                combinationType += 2;
            if (checkEditAutoCorrected.Enabled)
                combinationType += 4;
            if (checkEditPhysicalSample.Enabled)
                combinationType += 8;
            if (checkEditCopy.Enabled)
                combinationType += 16;
            return combinationType;
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SEARCH_AND_CORRECT_TYPE SearchAndCorrectType
        {
            // Checks the boxes in a fixed priority order and falls back to AUTO_CORRECTED, which
            // is also returned when no box is checked.
            get
            {
                if (checkEditOriginal.Checked)
                    return SEARCH_AND_CORRECT_TYPE.ORIGINAL;
                if (checkEditSearchedColor.Checked)
                    return SEARCH_AND_CORRECT_TYPE.REFERENCE_COLOR;
                if (checkEditPhysicalSample.Checked)
                    return SEARCH_AND_CORRECT_TYPE.PHYSICAL_SAMPLE;
                if (checkEditCopy.Checked)
                    return SEARCH_AND_CORRECT_TYPE.COPY;
                return SEARCH_AND_CORRECT_TYPE.AUTO_CORRECTED;
            }
            set
            {
                // Only the matching box is checked here, and the CheckedChanged handlers clear
                // Original or the others. Values not listed leave every box unchanged.
                switch (value)
                {
                    case SEARCH_AND_CORRECT_TYPE.ORIGINAL:
                        checkEditOriginal.Checked = true;
                        break;
                    case SEARCH_AND_CORRECT_TYPE.REFERENCE_COLOR:
                        checkEditSearchedColor.Checked = true;
                        break;
                    case SEARCH_AND_CORRECT_TYPE.AUTO_CORRECTED:
                        checkEditAutoCorrected.Checked = true;
                        break;
                    case SEARCH_AND_CORRECT_TYPE.PHYSICAL_SAMPLE:
                        checkEditPhysicalSample.Checked = true;
                        break;
                    case SEARCH_AND_CORRECT_TYPE.COPY:
                        checkEditCopy.Checked = true;
                        break;
                }
            }
        }


        /// <summary>
        /// The Enable properties decide the combination key, so they must be set before Load runs
        /// for the right stored choice to be applied.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool EnableOriginal
        {
            get
            {
                return checkEditOriginal.Enabled;
            }
            set
            {
                checkEditOriginal.Enabled = value;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool EnableSearchedColor
        {
            get
            {
                return checkEditSearchedColor.Enabled;
            }
            set
            {
                checkEditSearchedColor.Enabled = value;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool EnableAutoCorrected
        {
            get
            {
                return checkEditAutoCorrected.Enabled;
            }
            set
            {
                checkEditAutoCorrected.Enabled = value;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool EnablePhysicalSample
        {
            get
            {
                return checkEditPhysicalSample.Enabled;
            }
            set
            {
                checkEditPhysicalSample.Enabled = value;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool EnableCopy
        {
            get
            {
                return checkEditCopy.Enabled;
            }
            set
            {
                checkEditCopy.Enabled = value;
            }
        }


        private void SelectCorrectionTypeForm_Load(object sender, EventArgs e)
        {
            LoadUserPreference();
            ApplyUserPreference();
        }


        /// <summary>
        /// Without a stored choice, checks the first enabled box in the order Original,
        /// SearchedColor, Copy, AutoCorrected, PhysicalSample, which differs from the getter's
        /// order. If no box is enabled, nothing is checked and the getter reports AUTO_CORRECTED.
        /// </summary>
        private void ApplyUserPreference()
        {
            int combinationType = GetCombinationType();
            if (userPreference.TryGetValue(combinationType, out SEARCH_AND_CORRECT_TYPE result))
                SearchAndCorrectType = result;
            else
            {
                CheckEdit[] edits = new CheckEdit[]
                {
                    checkEditOriginal,
                    checkEditSearchedColor,
                    checkEditCopy,
                    checkEditAutoCorrected,
                    checkEditPhysicalSample,
                };

                foreach (CheckEdit edit in edits)
                {
                    if (edit.Enabled)
                    {
                        edit.Checked = true;
                        return;
                    }
                }
            }
        }


        /// <summary>
        /// Only OK saves the choice; Cancel closes the dialog without writing the settings.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            SaveUserPreference();
        }


        /// <summary>
        /// Clearing the other four raises checkEditOthers_CheckedChanged for each, which does
        /// nothing because that sender is now unchecked.
        /// </summary>
        private void checkEditOriginal_CheckedChanged(object sender, EventArgs e)
        {
            if (checkEditOriginal.Checked)
            {
                checkEditCopy.Checked = false;
                checkEditSearchedColor.Checked = false;
                checkEditAutoCorrected.Checked = false;
                checkEditPhysicalSample.Checked = false;
            }
        }


        /// <summary>
        /// Shared by the four boxes other than Original: checking any of them clears Original and
        /// leaves the other three as they are.
        /// </summary>
        private void checkEditOthers_CheckedChanged(object sender, EventArgs e)
        {
            if (((CheckEdit)sender).Checked)
            {
                checkEditOriginal.Checked = false;
            }
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// All five boxes share RadioGroupIndex 1. Original sits alone in groupControl1 with its
        /// own handler, and the other four sit in groupControlWorkWithCopy and share
        /// checkEditOthers_CheckedChanged.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SelectCorrectionTypeForm));
            this.buttonCancel = new SimpleButton();
            this.buttonOK = new SimpleButton();
            this.checkEditOriginal = new CheckEdit();
            this.checkEditSearchedColor = new CheckEdit();
            this.checkEditAutoCorrected = new CheckEdit();
            this.checkEditPhysicalSample = new CheckEdit();
            this.checkEditCopy = new CheckEdit();
            this.groupControlWorkWithCopy = new GroupControl();
            this.groupControl1 = new GroupControl();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditOriginal.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditSearchedColor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditAutoCorrected.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditPhysicalSample.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditCopy.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlWorkWithCopy)).BeginInit();
            this.groupControlWorkWithCopy.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            this.SuspendLayout();
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Appearance.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.buttonCancel.Appearance.Options.UseFont = true;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Appearance.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.buttonOK.Appearance.Options.UseFont = true;
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            resources.ApplyResources(this.checkEditOriginal, "checkEditOriginal");
            this.checkEditOriginal.Name = "checkEditOriginal";
            this.checkEditOriginal.Properties.Appearance.Options.UseTextOptions = true;
            this.checkEditOriginal.Properties.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.checkEditOriginal.Properties.AutoHeight = ((bool)(resources.GetObject("checkEditOriginal.Properties.AutoHeight")));
            this.checkEditOriginal.Properties.Caption = resources.GetString("checkEditOriginal.Properties.Caption");
            this.checkEditOriginal.Properties.RadioGroupIndex = 1;
            this.checkEditOriginal.TabStop = false;
            this.checkEditOriginal.CheckedChanged += new EventHandler(this.checkEditOriginal_CheckedChanged);
            resources.ApplyResources(this.checkEditSearchedColor, "checkEditSearchedColor");
            this.checkEditSearchedColor.Name = "checkEditSearchedColor";
            this.checkEditSearchedColor.Properties.Appearance.Options.UseTextOptions = true;
            this.checkEditSearchedColor.Properties.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.checkEditSearchedColor.Properties.AutoHeight = ((bool)(resources.GetObject("checkEditSearchedColor.Properties.AutoHeight")));
            this.checkEditSearchedColor.Properties.Caption = resources.GetString("checkEditSearchedColor.Properties.Caption");
            this.checkEditSearchedColor.Properties.RadioGroupIndex = 1;
            this.checkEditSearchedColor.TabStop = false;
            this.checkEditSearchedColor.CheckedChanged += new EventHandler(this.checkEditOthers_CheckedChanged);
            resources.ApplyResources(this.checkEditAutoCorrected, "checkEditAutoCorrected");
            this.checkEditAutoCorrected.Name = "checkEditAutoCorrected";
            this.checkEditAutoCorrected.Properties.Appearance.Options.UseTextOptions = true;
            this.checkEditAutoCorrected.Properties.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.checkEditAutoCorrected.Properties.AutoHeight = ((bool)(resources.GetObject("checkEditAutoCorrected.Properties.AutoHeight")));
            this.checkEditAutoCorrected.Properties.Caption = resources.GetString("checkEditAutoCorrected.Properties.Caption");
            this.checkEditAutoCorrected.Properties.RadioGroupIndex = 1;
            this.checkEditAutoCorrected.TabStop = false;
            this.checkEditAutoCorrected.CheckedChanged += new EventHandler(this.checkEditOthers_CheckedChanged);
            resources.ApplyResources(this.checkEditPhysicalSample, "checkEditPhysicalSample");
            this.checkEditPhysicalSample.Name = "checkEditPhysicalSample";
            this.checkEditPhysicalSample.Properties.Appearance.Options.UseTextOptions = true;
            this.checkEditPhysicalSample.Properties.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.checkEditPhysicalSample.Properties.AutoHeight = ((bool)(resources.GetObject("checkEditPhysicalSample.Properties.AutoHeight")));
            this.checkEditPhysicalSample.Properties.Caption = resources.GetString("checkEditPhysicalSample.Properties.Caption");
            this.checkEditPhysicalSample.Properties.RadioGroupIndex = 1;
            this.checkEditPhysicalSample.TabStop = false;
            this.checkEditPhysicalSample.CheckedChanged += new EventHandler(this.checkEditOthers_CheckedChanged);
            resources.ApplyResources(this.checkEditCopy, "checkEditCopy");
            this.checkEditCopy.Name = "checkEditCopy";
            this.checkEditCopy.Properties.Appearance.Options.UseTextOptions = true;
            this.checkEditCopy.Properties.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.checkEditCopy.Properties.AutoHeight = ((bool)(resources.GetObject("checkEditCopy.Properties.AutoHeight")));
            this.checkEditCopy.Properties.Caption = resources.GetString("checkEditCopy.Properties.Caption");
            this.checkEditCopy.Properties.RadioGroupIndex = 1;
            this.checkEditCopy.TabStop = false;
            this.checkEditCopy.CheckedChanged += new EventHandler(this.checkEditOthers_CheckedChanged);
            resources.ApplyResources(this.groupControlWorkWithCopy, "groupControlWorkWithCopy");
            this.groupControlWorkWithCopy.Controls.Add(this.checkEditCopy);
            this.groupControlWorkWithCopy.Controls.Add(this.checkEditAutoCorrected);
            this.groupControlWorkWithCopy.Controls.Add(this.checkEditSearchedColor);
            this.groupControlWorkWithCopy.Controls.Add(this.checkEditPhysicalSample);
            this.groupControlWorkWithCopy.Name = "groupControlWorkWithCopy";
            resources.ApplyResources(this.groupControl1, "groupControl1");
            this.groupControl1.Controls.Add(this.checkEditOriginal);
            this.groupControl1.Name = "groupControl1";
            this.AcceptButton = this.buttonOK;
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.groupControl1);
            this.Controls.Add(this.groupControlWorkWithCopy);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectCorrectionTypeForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.SelectCorrectionTypeForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditOriginal.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditSearchedColor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditAutoCorrected.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditPhysicalSample.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditCopy.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlWorkWithCopy)).EndInit();
            this.groupControlWorkWithCopy.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

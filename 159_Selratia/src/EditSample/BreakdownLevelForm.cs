/*
 * Edits percentage breakdown levels, target TVI values, ISO E and ISO T density lists and a print
 * type in a modal dialog. Callers set the list properties and AllowChangeNumberOfBreakdowns, show
 * the form, and read the properties back after an OK result. Each list setter writes formatted
 * text into its text box through editSampleService, and each getter parses that text again, so a
 * read reflects whatever the user typed. Breakdown text goes through a local parser that warns and
 * yields null on bad input, while the other three lists fall back to an empty list after an error
 * box. The OK button closes the form only when the breakdown text passes that same parser.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Selratia.Controls.UI;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework;
using Selratia.Localization.Abstractions;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using LookUpColumnInfo = DevExpress.XtraEditors.Controls.LookUpColumnInfo;
using LookUpEdit = DevExpress.XtraEditors.LookUpEdit;
using SimpleButton = DevExpress.XtraEditors.SimpleButton;
using TextEdit = DevExpress.XtraEditors.TextEdit;
using Selratia.Ui.Message.Windows;

namespace Selratia.EditSample
{
    public class BreakdownLevelForm : RootForm2
    {
        /// <summary>
        /// Both services come from ServiceLocator and are null when no ObjectFactory is set; the
        /// logger is only called through ?., so logging is skipped in that case.
        /// </summary>
        private readonly EditSampleService editSampleService = ServiceLocator.ObjectFactory?.Create<EditSampleService>();
        private readonly IColibriLoggerSingleton logger = ServiceLocator.ObjectFactory?.Create<IColibriLoggerSingleton>();
        /// <summary>
        /// When false, which is the default, the parsed breakdown count must equal the count last
        /// passed to BreakdownLevels.
        /// </summary>
        private bool allowChangeNumber;
        /// <summary>
        /// Only its Count is read, by the count check in GetDoubles, so BreakdownLevels must be
        /// assigned before validation whenever allowChangeNumber is false.
        /// </summary>
        private List<double> originalLevels;
        private System.ComponentModel.IContainer components;
        private LabelControl labelControl1;
        private LabelControl labelControlDensityIsoE;
        private LabelControl labelControlDensityIsoT;
        private LabelControl labelControlPrintMeasurementClassification;
        private LabelControl labelControlTargetTvi;
        private LookUpEdit lookUpEditPrintType;
        private SimpleButton simpleButtonCancel;
        private SimpleButton simpleButtonOk;
        private TextEdit textEditBreakdowns;
        private TextEdit textEditTargetDensityIsoEValues;
        private TextEdit textEditTargetDensityIsoTValues;
        private TextEdit textEditTargetTviValues;

        public BreakdownLevelForm()
        {
            InitializeComponent();
            InitPrintType();
        }

        /// <summary>
        ///     Populates and initializes single choice option for
        ///     print types.
        /// </summary>
        private void InitPrintType()
        {
            try
            {
                // The editor holds ClassicPrintType objects themselves, which is why
                // GetClassicPrintType can cast EditValue back to that type.
                lookUpEditPrintType.Properties.DataSource = new List<ClassicPrintType>(ClassicPrintType.GetAll());
                lookUpEditPrintType.Properties.DisplayMember = nameof(ClassicPrintType.DisplayName);
                // PopulateColumns below creates one column per property of ClassicPrintType; this
                // handler hides the TypeEnum column before every popup so it stays out of the
                // dropdown.
                lookUpEditPrintType.Properties.BeforePopup += (sender, args) =>
                {
                    var typeEnumColumn = lookUpEditPrintType.Properties.Columns?.FirstOrDefault(i => i.FieldName == nameof(ClassicPrintType.TypeEnum));
                    if (typeEnumColumn != null)
                    {
                        typeEnumColumn.Visible = false;
                    }
                };
                lookUpEditPrintType.Properties.PopulateColumns();
                lookUpEditPrintType.EditValue = ClassicPrintType.Default();
                lookUpEditPrintType.Enabled = true;
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so the form still opens, possibly with an
                // empty or partly set print type list.
                logger?.Error("Could not initialize print type.", ex);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<double> BreakdownLevels
        {
            // Runs the full validation on each read: null after a warning when the text is
            // invalid, otherwise the levels sorted from high to low with 100 left out.
            get { return GetDoubles(textEditBreakdowns.Text, allowChangeNumber, originalLevels); }
            set
            {
                // Kept so a later read can compare how many levels were entered against how many
                // were given here.
                originalLevels = value;
                SetDoubles(value, textEditBreakdowns);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<double> TargetTviValues
        {
            get
            {
                // Parsing is left to the service; any exception it throws shows a generic error
                // box and yields an empty list rather than null.
                try
                {
                    return editSampleService.StringToDoubleList(textEditTargetTviValues.Text);
                }
                catch (Exception)
                {
                    MessageBoxHelper.Instance.Error(LiteralsResx.ERROR);
                    return new List<double>();
                }
            }
            set { SetDoubles(value, textEditTargetTviValues); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<double> TargetDensityIsoEValues
        {
            get
            {
                try
                {
                    return editSampleService.StringToDoubleList(textEditTargetDensityIsoEValues.Text);
                }
                catch (Exception)
                {
                    MessageBoxHelper.Instance.Error(LiteralsResx.ERROR);
                    return new List<double>();
                }
            }
            set { SetDoubles(value, textEditTargetDensityIsoEValues); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<double> TargetDensityIsoTValues
        {
            get
            {
                try
                {
                    return editSampleService.StringToDoubleList(textEditTargetDensityIsoTValues.Text);
                }
                catch (Exception)
                {
                    MessageBoxHelper.Instance.Error(LiteralsResx.ERROR);
                    return new List<double>();
                }
            }
            set { SetDoubles(value, textEditTargetDensityIsoTValues); }
        }

        public ClassicPrintType GetClassicPrintType()
        {
            // An empty editor or any value that is not a ClassicPrintType reads as Undefined
            // instead of null.
            return lookUpEditPrintType.EditValue as ClassicPrintType ?? ClassicPrintType.Undefined;
        }

        public void SetClassicPrintType(ClassicPrintType t)
        {
            // Null is stored as Undefined, matching what GetClassicPrintType returns for an empty
            // editor.
            lookUpEditPrintType.EditValue = t ?? ClassicPrintType.Undefined;
        }

        /// <summary>
        /// Formatting goes through editSampleService.DoubleListToString; the target list getters
        /// read back with its StringToDoubleList, breakdowns with GetDoubles below.
        /// </summary>
        private void SetDoubles(IEnumerable<double> value, TextEdit editBreakdowns)
        {
            var s = editSampleService.DoubleListToString(value);
            editBreakdowns.Text = s;
        }

        /// <summary>
        /// Returns null after showing one warning for the first problem found. Example: "50;
        /// 25,5;;75" splits into four parts, the empty one is skipped, " 25,5" parses as 25.5, and
        /// the result is [75, 50, 25.5]; with the count fixed this passes for three original levels
        /// and warns for any other count.
        /// </summary>
        private static List<double> GetDoubles(string text, bool allowChangeNumber, IReadOnlyCollection<double> originalLevels)
        {
            var breakdowns = new List<double>();

            var split = text.Split(';');

            foreach (var s in split)
            {
                // Blank parts from doubled or trailing separators are skipped rather than
                // rejected.
                if (s.Trim().Length == 0)
                {
                    continue;
                }

                // ParseValue has already shown its warning.
                if (!ParseValue(s, out var d))
                {
                    return null;
                }

                // Since 100 is never added to the list, a repeated 100 is not reported as a
                // duplicate.
                if (breakdowns.Contains(d))
                {
                    MessageBoxHelper.Instance.Warning(Literals.Instance.GetLiteral("MULTIPLE_BREAKDOWN_LEVEL", d));
                    return null;
                }

                // 100 is accepted as input but not returned, so "100;50" gives [50] and counts as
                // one level.
                if (d.NotEqual(100))
                {
                    breakdowns.Add(d);
                }
            }

            // The count compared is the one left after blanks and 100 are dropped.
            if (!allowChangeNumber && breakdowns.Count != originalLevels.Count)
            {
                MessageBoxHelper.Instance.Warning(Literals.Instance.GetLiteral("WRONG_NUMBER_OF_LEVELS_EXPECT", originalLevels.Count.ToString(), breakdowns.Count));
                return null;
            }

            breakdowns.Sort(new DoubleComparer());

            return breakdowns;
        }

        private static bool ParseValue(string s, out double d)
        {
            // The text is written invariant; a typed comma is taken as the decimal mark
            // (5,4444444444 reads as 5.4444444444).
            s = s.Replace(',', '.');
            // NumberStyles.Float allows surrounding whitespace, a leading sign and an exponent but
            // no thousands separator, so after the comma swap "1,000" reads as 1.
            if (!double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
                MessageBoxHelper.Instance.Warning(Literals.Instance.GetLiteral("CANNOT_PARSE_DOUBLE", s));
                return false;
            }

            // 0 and 100 themselves are allowed.
            if (d is < 0 or > 100)
            {
                MessageBoxHelper.Instance.Warning(Literals.Instance.GetLiteral("BREAKDOWN_LEVEL_RANGE", d));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Write-only switch; both the OK check and the BreakdownLevels getter read it, so it must
        /// be set before the dialog is shown.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AllowChangeNumberOfBreakdowns
        {
            set { allowChangeNumber = value; }
        }

        private void simpleButtonCancel_Click(object sender, EventArgs e)
        {
            // The designer gives this button DialogResult.Cancel, so closing here reports Cancel.
            Close();
        }

        private void simpleButtonOk_Click(object sender, EventArgs e)
        {
            // The OK button has no designer DialogResult and is also the AcceptButton, so clicks
            // and Enter both reach this check, and an invalid entry leaves the dialog open behind
            // its warning.
            if (CheckBreakdowns())
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private bool CheckBreakdowns()
        {
            // The parsed list is discarded here; callers get it by reading BreakdownLevels, which
            // parses the same text again.
            return GetDoubles(textEditBreakdowns.Text, allowChangeNumber, originalLevels) != null;
        }

        private class DoubleComparer : IComparer<double>
        {
            // Sorts in descending order.
            public int Compare(double x, double y)
            {
                // Ties return 0 through Equals, so equal values keep a consistent comparison.
                return x < y ? 1 : x.Equals(y) ? 0 : -1;
            }
        }
        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(BreakdownLevelForm));
            this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonOk = new DevExpress.XtraEditors.SimpleButton();
            this.textEditBreakdowns = new DevExpress.XtraEditors.TextEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControlTargetTvi = new DevExpress.XtraEditors.LabelControl();
            this.textEditTargetTviValues = new DevExpress.XtraEditors.TextEdit();
            this.labelControlPrintMeasurementClassification = new DevExpress.XtraEditors.LabelControl();
            this.lookUpEditPrintType = new DevExpress.XtraEditors.LookUpEdit();
            this.labelControlDensityIsoE = new DevExpress.XtraEditors.LabelControl();
            this.labelControlDensityIsoT = new DevExpress.XtraEditors.LabelControl();
            this.textEditTargetDensityIsoEValues = new DevExpress.XtraEditors.TextEdit();
            this.textEditTargetDensityIsoTValues = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditBreakdowns.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTargetTviValues.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lookUpEditPrintType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTargetDensityIsoEValues.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTargetDensityIsoTValues.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // simpleButtonCancel
            // 
            resources.ApplyResources(this.simpleButtonCancel, "simpleButtonCancel");
            this.simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.simpleButtonCancel.Name = "simpleButtonCancel";
            this.simpleButtonCancel.Click += new System.EventHandler(this.simpleButtonCancel_Click);
            // 
            // simpleButtonOk
            // 
            resources.ApplyResources(this.simpleButtonOk, "simpleButtonOk");
            this.simpleButtonOk.Name = "simpleButtonOk";
            this.simpleButtonOk.Click += new System.EventHandler(this.simpleButtonOk_Click);
            // 
            // textEditBreakdowns
            // 
            resources.ApplyResources(this.textEditBreakdowns, "textEditBreakdowns");
            this.textEditBreakdowns.Name = "textEditBreakdowns";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // labelControlTargetTvi
            // 
            resources.ApplyResources(this.labelControlTargetTvi, "labelControlTargetTvi");
            this.labelControlTargetTvi.Name = "labelControlTargetTvi";
            // 
            // textEditTargetTviValues
            // 
            resources.ApplyResources(this.textEditTargetTviValues, "textEditTargetTviValues");
            this.textEditTargetTviValues.Name = "textEditTargetTviValues";
            // 
            // labelControlPrintMeasurementClassification
            // 
            resources.ApplyResources(this.labelControlPrintMeasurementClassification, "labelControlPrintMeasurementClassification");
            this.labelControlPrintMeasurementClassification.Name = "labelControlPrintMeasurementClassification";
            // 
            // lookUpEditPrintType
            // 
            resources.ApplyResources(this.lookUpEditPrintType, "lookUpEditPrintType");
            this.lookUpEditPrintType.Name = "lookUpEditPrintType";
            this.lookUpEditPrintType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("lookUpEditPrintType.Properties.Buttons"))))});
            // 
            // labelControlDensityIsoE
            // 
            resources.ApplyResources(this.labelControlDensityIsoE, "labelControlDensityIsoE");
            this.labelControlDensityIsoE.Name = "labelControlDensityIsoE";
            // 
            // labelControlDensityIsoT
            // 
            resources.ApplyResources(this.labelControlDensityIsoT, "labelControlDensityIsoT");
            this.labelControlDensityIsoT.Name = "labelControlDensityIsoT";
            // 
            // textEditTargetDensityIsoEValues
            // 
            resources.ApplyResources(this.textEditTargetDensityIsoEValues, "textEditTargetDensityIsoEValues");
            this.textEditTargetDensityIsoEValues.Name = "textEditTargetDensityIsoEValues";
            // 
            // textEditTargetDensityIsoTValues
            // 
            resources.ApplyResources(this.textEditTargetDensityIsoTValues, "textEditTargetDensityIsoTValues");
            this.textEditTargetDensityIsoTValues.Name = "textEditTargetDensityIsoTValues";
            // 
            // BreakdownLevelForm
            // 
            this.AcceptButton = this.simpleButtonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.simpleButtonCancel;
            this.Controls.Add(this.textEditTargetDensityIsoTValues);
            this.Controls.Add(this.textEditTargetDensityIsoEValues);
            this.Controls.Add(this.labelControlDensityIsoT);
            this.Controls.Add(this.labelControlDensityIsoE);
            this.Controls.Add(this.lookUpEditPrintType);
            this.Controls.Add(this.labelControlPrintMeasurementClassification);
            this.Controls.Add(this.textEditTargetTviValues);
            this.Controls.Add(this.labelControlTargetTvi);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.textEditBreakdowns);
            this.Controls.Add(this.simpleButtonOk);
            this.Controls.Add(this.simpleButtonCancel);
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BreakdownLevelForm";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.textEditBreakdowns.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTargetTviValues.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lookUpEditPrintType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTargetDensityIsoEValues.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTargetDensityIsoTValues.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}

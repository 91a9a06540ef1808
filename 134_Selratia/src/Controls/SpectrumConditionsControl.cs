/*
 * Shows the spectrum conditions of up to five samples (standard, target, substrate, measured
 * sample and predicted) as columns of a read-only grid bound to a SpecCondDataTable. Setting any
 * sample property, or ending initialization, calls UpdateView. UpdateView picks each sample's
 * conditions row, refills that column, hides columns without data and renumbers the visible ones.
 * The target is resolved first because the standard's conditions are chosen to match it. Two grid
 * handlers size rows to the control's height and colour the final compatibility row by its score.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using C5.Windows.Utils;

using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Controls.UI;
using Selratia.Domain.Constants;
using Selratia.Domain.Localization;
using Selratia.Framework.Windows.Ui;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.Interfaces;
using Selratia.XtraGrid;

using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

using Selratia.Domain.Abstractions.Factory;
using Selratia.Biz.Datasets;

namespace Selratia.Controls {
    public class SpectrumConditionsControl : DetachableUserControl, ISupportInitialize {
        private static readonly Literals lit = Literals.Instance;
        /// <summary>
        /// Between BeginInit and EndInit this is true, and UpdateView returns at once, so
        /// assignments made during initialization don't each rebuild the grid.
        /// </summary>
        private bool inInit = false;
        private IDependentStandard target;

        private bool showTargetName;
        private string targetCaption;

        private IDependentStandard standard;

        private bool showStandardName;
        private string standardCaption;
        /// <summary>
        /// The standard's conditions from the last UpdateView, which every other column is scored
        /// against.
        /// </summary>
        private SampleDS.SpectrumConditionsRow standardSpecCondRow;
        private ISample physical;

        private string physicalCaption;
        private ISample substrate;

        private string substrateCaption;
        private ISample predicted;

        private bool showPredictedName;
        private string predictedCaption;
        /// <summary>
        /// One table for the control's lifetime. The grid stays bound to it, and only its cells
        /// change.
        /// </summary>
        private readonly SpecCondDataTable dataTable = new SpecCondDataTable();

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        private SelratiaGridControl gridControl;
        private SelratiaGridView gridView;
        /// <summary>
        /// Columns bind by FieldName to SpecCondDataRow properties: colItem to Caption, and each
        /// other column to the cell of the same name.
        /// </summary>
        private ColibriGridColumn colItem;
        private ColibriGridColumn colStandard;
        private ColibriGridColumn colTarget;
        private ColibriGridColumn colSample;
        private ColibriGridColumn colPredicted;
        private ColibriGridColumn colSubstrate;

        public SpectrumConditionsControl() {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // Set after InitializeComponent, because gridControl is created there.
            gridControl.DataSource = dataTable;
        }

        /// <summary>
        /// True when the last refresh scored any non-standard column at LEVEL_2 or above.
        /// </summary>
        public bool WarningLevelTooHigh => dataTable.WarningLevelTooHigh;


        public void UpdateView() {
            if (inInit || DesignMode) {
                return;
            }

            // Reset first, because the table only ever raises the flag.
            dataTable.WarningLevelTooHigh = false;
            // Data columns start at 1, after the caption column. Each present column takes the
            // next index, and absent ones get -1, which hides them. For example, with only
            // standard and sample present, Standard is 1 and Sample is 2.
            int VisibleIndex = 1;
            // The target comes first because its conditions decide which of the standard's
            // conditions are shown.
            var targetSpecCondRow = GetSpecCondRow(target, null);
            standardSpecCondRow = GetSpecCondRow(standard, targetSpecCondRow);
            // The standard is passed as both reference and data. The "Standard" column name keeps
            // it from being scored against itself.
            dataTable.UpdateData(standardSpecCondRow, standardSpecCondRow, "Standard");
            colStandard.VisibleIndex = standardSpecCondRow == null ? -1 : VisibleIndex++;
            dataTable.UpdateData(standardSpecCondRow, targetSpecCondRow, "Target");
            colTarget.VisibleIndex = targetSpecCondRow == null ? -1 : VisibleIndex++;
            var substrateSpecCondRow = GetSpecCondRow(substrate, null);
            dataTable.UpdateData(standardSpecCondRow, substrateSpecCondRow, "Substrate");
            colSubstrate.VisibleIndex = substrateSpecCondRow == null ? -1 : VisibleIndex++;
            var physicalSpecCondRow = GetSpecCondRow(physical, null);
            dataTable.UpdateData(standardSpecCondRow, physicalSpecCondRow, "Sample");
            colSample.VisibleIndex = physicalSpecCondRow == null ? -1 : VisibleIndex++;
            var predictedSpecCondRow = GetSpecCondRow(predicted, null);
            dataTable.UpdateData(standardSpecCondRow, predictedSpecCondRow, "Predicted");
            // This is the last column, so the counter is not advanced.
            colPredicted.VisibleIndex = predictedSpecCondRow == null ? -1 : VisibleIndex;

            // Captions fall back to a default when a sample has no data row or no name. The target
            // and predicted captions are not touched here.
            if (standard != null
                && standard.SampleRow != null
                && !string.IsNullOrEmpty(standard.Name)) {
                colStandard.Caption = standard.Name;
            } else {
                colStandard.Caption = CustomizedLiterals.Standard;
            }

            if (substrate != null
                && substrate.SampleRow != null
                && !string.IsNullOrEmpty(substrate.Name)) {
                colSubstrate.Caption = substrate.Name;
            } else {
                colSubstrate.Caption = lit.GetLiteral("SUBSTRATE");
            }

            if (physical != null
                && physical.SampleRow != null
                && !string.IsNullOrEmpty(physical.Name)) {
                colSample.Caption = physical.Name;
            } else {
                colSample.Caption = lit.GetLiteral("SAMPLE");
            }

            // The rows have no change notifications, so the grid must be told to re-read the cells
            // that were changed in place.
            gridControl.RefreshDataSource();
        }

        /// <summary>
        /// Returns the conditions of the first spectrum of the sample's first Sample_Spectrum row,
        /// or null if the sample, its data row or either list is missing or empty. Given a
        /// reference, it returns the SpectrumConditions row in the sample's dataset whose OID
        /// matches the reference. If none matches, the first spectrum's conditions are kept.
        /// </summary>
        private static SampleDS.SpectrumConditionsRow GetSpecCondRow(ISample sample, SampleDS.SpectrumConditionsRow referenceSpecCondRow) {
            if (sample == null || sample.SampleRow == null) {
                return null;
            }

            SampleDS.Sample_SpectrumRow[] PhysSampleSpectrumRow = sample.SampleRow.GetSample_SpectrumRows();
            if (PhysSampleSpectrumRow.Length == 0) {
                return null;
            }

            SampleDS.SpectrumRow[] spectrumRows = PhysSampleSpectrumRow[0].GetSpectrumRows();
            if (spectrumRows.Length == 0) {
                return null;
            }

            var specCondRow = spectrumRows[0].SpectrumConditionsRow;

            if (referenceSpecCondRow != null) {
                // When the reference table has an OldSpectrumConditonsOID column and the value is
                // filled, that OID is matched instead of the reference's own.
                var specCondGuid = referenceSpecCondRow.SpectrumConditions_OID;
                // check for adjusted spectrum conditions...

                if (referenceSpecCondRow.Table.Columns.Contains("OldSpectrumConditonsOID")
                    && !referenceSpecCondRow.IsNull("OldSpectrumConditonsOID")) {
                    specCondGuid = (Guid)referenceSpecCondRow["OldSpectrumConditonsOID"];
                }

                // Searches every SpectrumConditions row of the dataset, not only those of this
                // sample. The first match wins.
                foreach (var row in ((SampleDS)sample.SampleRow.Table.DataSet).SpectrumConditions) {
                    if (row.SpectrumConditions_OID == specCondGuid) {
                        specCondRow = row;
                        break;
                    }
                }
            }


            return specCondRow;
        }

        /// <summary>
        /// Drops all five samples and refreshes once. This hides every data column and resets the
        /// three named captions to their defaults.
        /// </summary>
        public void Clear() {
            target = null;
            predicted = null;
            physical = null;
            standard = null;
            substrate = null;
            UpdateView();
        }

        [Browsable(false),
         Category("SpectrumConditionsControl")]
        public PrintTable PrintTable {
            get {
                return gridView.PrintTable;
            }
        }

        /// <summary>
        /// Write-only. Each assignment stores the sample and rebuilds the whole grid at once.
        /// </summary>
        [DefaultValue(null),
         Browsable(false),
         Category("SpectrumConditionsControl")]
        public IDependentStandard Target {
            [DebuggerStepThrough]
            set {
                this.target = value;
                UpdateView();
            }
        }

        /// <summary>
        /// Write-only. Assigning it refreshes the grid immediately.
        /// </summary>
        [DefaultValue(null),
         Browsable(false),
         Category("SpectrumConditionsControl")]
        public ISample Predicted {
            [DebuggerStepThrough]
            set {
                this.predicted = value;
                this.UpdateView();
            }
        }

        /// <summary>
        /// DefaultValue is only a designer hint for serialization and does not initialize the
        /// field.
        /// </summary>
        [DefaultValue(false),
         Category("SpectrumConditionsControl")]
        public bool ShowTargetName {
            [DebuggerStepThrough]
            get { return showTargetName; }
            [DebuggerStepThrough]
            set { showTargetName = value; }
        }

        /// <summary>
        /// Write-only. Assigning it re-resolves the standard against the target and rescores all
        /// columns.
        /// </summary>
        [DefaultValue(null),
         Browsable(false),
         Category("SpectrumConditionsControl")]
        public IDependentStandard Standard {
            [DebuggerStepThrough]
            set {
                this.standard = value;
                this.UpdateView();
            }
        }

        [DefaultValue(false),
         Category("SpectrumConditionsControl")]
        public bool ShowStandardName {
            [DebuggerStepThrough]
            get { return showStandardName; }
            [DebuggerStepThrough]
            set { showStandardName = value; }
        }

        [DefaultValue(null),
         EditorBrowsable(EditorBrowsableState.Never),
         Category("SpectrumConditionsControl")]
        public ISample Physical {
            [DebuggerStepThrough]
            set {
                this.physical = value;
                this.UpdateView();
            }
        }


        [DefaultValue(null),
         EditorBrowsable(EditorBrowsableState.Never),
         Category("SpectrumConditionsControl")]
        public ISample Substrate {
            [DebuggerStepThrough]
            set {
                this.substrate = value;
                this.UpdateView();
            }
        }


        [DefaultValue(false),
         Category("SpectrumConditionsControl")]
        public bool ShowPredictedName {
            [DebuggerStepThrough]
            get { return showPredictedName; }
            [DebuggerStepThrough]
            set { showPredictedName = value; }
        }

        /// <summary>
        /// This is a plain stored value. Its DefaultValue does not initialize the field, which
        /// starts as null.
        /// </summary>
        [DefaultValue("Target"),
         Category("SpectrumConditionsControl")]
        public string TargetCaption {
            [DebuggerStepThrough]
            get { return targetCaption; }
            [DebuggerStepThrough]
            set { targetCaption = value; }
        }

        [DefaultValue("Standard"),
         Category("SpectrumConditionsControl")]
        public string StandardCaption {
            [DebuggerStepThrough]
            get { return standardCaption; }
            [DebuggerStepThrough]
            set { standardCaption = value; }
        }

        [DefaultValue("Sample"),
         Category("SpectrumConditionsControl")]
        public string PhysicalCaption {
            [DebuggerStepThrough]
            get { return physicalCaption; }
            [DebuggerStepThrough]
            set { physicalCaption = value; }
        }

        [DefaultValue("Substrate"),
         Category("SpectrumConditionsControl")]
        public string SubstrateCaption {
            [DebuggerStepThrough]
            get { return substrateCaption; }
            [DebuggerStepThrough]
            set { substrateCaption = value; }
        }

        [DefaultValue("Recipe"),
         Category("SpectrumConditionsControl")]
        public string PredictedCaption {
            [DebuggerStepThrough]
            get { return predictedCaption; }
            [DebuggerStepThrough]
            set { predictedCaption = value; }
        }

        /// <summary>
        /// Assigns all five samples from a recipe sequence. Each assignment triggers its own
        /// UpdateView unless inside BeginInit/EndInit, so only the last pass sees every sample.
        /// value must not be null.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RecipeSequenceImpl RecipeSequence {
            set {
                this.Target = value.TargetSample;
                this.Physical = value.PhysicalSample;
                this.Predicted = value.PredictedSample;
                this.Standard = value.StandardSample;
                this.Substrate = value.TargetBacking;
            }
        }

        #region ISupportInitialize Members
        /// <summary>
        /// Signals the object that initialization is starting.
        /// </summary>
        public void BeginInit() {
            this.inInit = true;
        }

        /// <summary>
        /// Signals the object that initialization is complete.
        /// </summary>
        public void EndInit() {
            // Runs the one refresh that was skipped while initializing.
            this.inInit = false;
            this.UpdateView();
        }
        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Applies the shared even/odd styling, then colours the compatibility row, the last in the
        /// table, by its score. Scores below 5 are red bold, 5 or 6 dark orange bold, and 7 or more
        /// unchanged. For example, warning level 6 gives a score of 4, which shows red.
        /// </summary>
        private void gridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs eventArgs) {
            DevExpressHelperWin.GridView_CustomDrawCellEvenOdd(sender, eventArgs);

            // row "compatibility"
            if (gridView.GetDataSourceRowIndex(eventArgs.RowHandle) == dataTable.Count - 1 && eventArgs.CellValue != null) {
                try {
                    string val = eventArgs.CellValue.ToString();
                    // The caption cell is skipped by its text. Any other text that is not an
                    // integer makes int.Parse throw, and the empty catch leaves that cell with its
                    // default look.
                    if (!val.Contains("Compatibility")) {
                        int percentCompatible = int.Parse(val);
                        if (percentCompatible < 5) {
                            eventArgs.Appearance.ForeColor = Color.Red;
                            eventArgs.Appearance.Font = FontHelper.GetBoldFont(eventArgs.Appearance.Font);
                        }
                        else if (percentCompatible < 7) {
                            eventArgs.Appearance.ForeColor = Color.DarkOrange;
                            eventArgs.Appearance.Font = FontHelper.GetBoldFont(eventArgs.Appearance.Font);
                        }
                    }
                }
                catch (Exception) {

                }
            }
        }

        /// <summary>
        /// Spreads the rows over the control's height. The table's twelve rows plus one, with 0.6
        /// extra, divide the grid height, and the result is clamped between 1.1 and 1.4 font
        /// heights. For example, with a font height of 16 and a grid height of 300, 300 / 13.6 ≈ 22
        /// lies within 17..22, so rows get 22 and the compatibility row gets 35.
        /// </summary>
        private void gridView_CalcRowHeight(object sender, RowHeightEventArgs eventArgs) {
            int maxHeight = (int)(1.4 * gridControl.Font.GetHeight());
            int minHeight = (int)(1.1 * gridControl.Font.GetHeight());
            int rowCount = dataTable.Count + 1;

            int rowHeight = (int)(gridControl.Height / (rowCount + 0.6));

            rowHeight = Math.Min(maxHeight, rowHeight);
            rowHeight = Math.Max(minHeight, rowHeight);

            // increase last row height to make it look more important
            if (gridView.GetDataSourceRowIndex(eventArgs.RowHandle) == dataTable.Count - 1) {
                rowHeight = (int)(rowHeight * 1.6);
            }

            eventArgs.RowHeight = rowHeight;
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SpectrumConditionsControl));
            this.gridControl = new Selratia.XtraGrid.SelratiaGridControl();
            this.gridView = new Selratia.XtraGrid.SelratiaGridView();
            this.colItem = new Selratia.XtraGrid.ColibriGridColumn();
            this.colStandard = new Selratia.XtraGrid.ColibriGridColumn();
            this.colTarget = new Selratia.XtraGrid.ColibriGridColumn();
            this.colSubstrate = new Selratia.XtraGrid.ColibriGridColumn();
            this.colSample = new Selratia.XtraGrid.ColibriGridColumn();
            this.colPredicted = new Selratia.XtraGrid.ColibriGridColumn();
            ((ISupportInitialize)(this.gridControl)).BeginInit();
            ((ISupportInitialize)(this.gridView)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl
            // 
            resources.ApplyResources(this.gridControl, "gridControl");
            this.gridControl.MainView = this.gridView;
            this.gridControl.Name = "gridControl";
            this.gridControl.ViewCollection.AddRange(new BaseView[] {
            this.gridView});
            // 
            // gridView
            // 
            this.gridView.AllowAnyRowHeight = true;
            this.gridView.Appearance.EvenRow.BackColor = Color.White;
            this.gridView.Appearance.EvenRow.Options.UseBackColor = true;
            this.gridView.Appearance.OddRow.BackColor = Color.LightYellow;
            this.gridView.Appearance.OddRow.Options.UseBackColor = true;
            this.gridView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colItem,
            this.colStandard,
            this.colTarget,
            this.colSubstrate,
            this.colSample,
            this.colPredicted});
            this.gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridView.GridControl = this.gridControl;
            this.gridView.Name = "gridView";
            this.gridView.OptionsBehavior.Editable = false;
            this.gridView.OptionsCustomization.AllowColumnMoving = false;
            this.gridView.OptionsCustomization.AllowFilter = false;
            this.gridView.OptionsCustomization.AllowGroup = false;
            this.gridView.OptionsCustomization.AllowSort = false;
            this.gridView.OptionsPrint.PrintHorzLines = false;
            this.gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridView.OptionsSelection.EnableAppearanceHideSelection = false;
            this.gridView.OptionsSelection.UseIndicatorForSelection = false;
            this.gridView.OptionsView.ShowDetailButtons = false;
            this.gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
            this.gridView.OptionsView.ShowIndicator = false;
            this.gridView.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
            this.gridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView_CustomDrawCell);
            this.gridView.CalcRowHeight += new DevExpress.XtraGrid.Views.Grid.RowHeightEventHandler(this.gridView_CalcRowHeight);
            // 
            // colItem
            // 
            this.colItem.AppearanceCell.BackColor = SystemColors.Control;
            this.colItem.AppearanceCell.Options.UseBackColor = true;
            this.colItem.AppearanceHeader.BackColor = SystemColors.Control;
            this.colItem.AppearanceHeader.Options.UseBackColor = true;
            resources.ApplyResources(this.colItem, "colItem");
            this.colItem.FieldName = "Caption";
            this.colItem.Name = "colItem";
            // 
            // colStandard
            // 
            this.colStandard.AppearanceCell.BackColor = Color.White;
            this.colStandard.AppearanceCell.Options.UseBackColor = true;
            this.colStandard.AppearanceHeader.BackColor = SystemColors.Control;
            this.colStandard.AppearanceHeader.Options.UseBackColor = true;
            resources.ApplyResources(this.colStandard, "colStandard");
            this.colStandard.FieldName = "Standard";
            this.colStandard.Name = "colStandard";
            // 
            // colTarget
            // 
            this.colTarget.AppearanceCell.BackColor = Color.White;
            this.colTarget.AppearanceCell.Options.UseBackColor = true;
            this.colTarget.AppearanceHeader.BackColor = SystemColors.Control;
            this.colTarget.AppearanceHeader.Options.UseBackColor = true;
            resources.ApplyResources(this.colTarget, "colTarget");
            this.colTarget.FieldName = "Target";
            this.colTarget.Name = "colTarget";
            // 
            // colSubstrate
            // 
            this.colSubstrate.AppearanceCell.BackColor = Color.White;
            this.colSubstrate.AppearanceCell.Options.UseBackColor = true;
            this.colSubstrate.AppearanceHeader.BackColor = SystemColors.Control;
            this.colSubstrate.AppearanceHeader.Options.UseBackColor = true;
            resources.ApplyResources(this.colSubstrate, "colSubstrate");
            this.colSubstrate.FieldName = "Substrate";
            this.colSubstrate.Name = "colSubstrate";
            // 
            // colSample
            // 
            this.colSample.AppearanceCell.BackColor = Color.LightGray;
            this.colSample.AppearanceCell.Options.UseBackColor = true;
            this.colSample.AppearanceHeader.BackColor = Color.Gray;
            this.colSample.AppearanceHeader.Options.UseBackColor = true;
            resources.ApplyResources(this.colSample, "colSample");
            this.colSample.FieldName = "Sample";
            this.colSample.Name = "colSample";
            // 
            // colPredicted
            // 
            this.colPredicted.AppearanceCell.BackColor = Color.White;
            this.colPredicted.AppearanceCell.Options.UseBackColor = true;
            this.colPredicted.AppearanceHeader.BackColor = SystemColors.Control;
            this.colPredicted.AppearanceHeader.Options.UseBackColor = true;
            resources.ApplyResources(this.colPredicted, "colPredicted");
            this.colPredicted.FieldName = "Predicted";
            this.colPredicted.Name = "colPredicted";
            // 
            // SpectrumConditionsControl
            // 
            this.Appearance.BackColor = Color.Transparent;
            this.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridControl);
            this.Name = "SpectrumConditionsControl";
            this.Controls.SetChildIndex(this.gridControl, 0);
            ((ISupportInitialize)(this.gridControl)).EndInit();
            ((ISupportInitialize)(this.gridView)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}

/*
 * Builds a filter panel of public check boxes, spin edits, date pickers and a button, with no
 * event handlers of its own, so other code reads their states and wires their events. The controls
 * fall into a last-samples group with OK, border and failed limit options, a date-range group, and
 * free-standing paging, sequential, inactive and top-standard options. Both spin edits take whole
 * numbers from 1 to 300 in steps of 10, starting at 100.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Controls.UI;
using DevExpress.XtraEditors;

namespace Selratia.QC
{
    public class QCFilterControl : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public DevExpress.XtraEditors.CheckEdit checkEditLimitFailedSamples;
        public DevExpress.XtraEditors.CheckEdit checkEditLimitBorderSamples;
        public DevExpress.XtraEditors.CheckEdit checkEditLimitOKSamples;
        public DevExpress.XtraEditors.CheckEdit checkEditShowLastFilterActive;
        public DevExpress.XtraEditors.CheckEdit sequentialModeCheckEdit;
        public DevExpress.XtraEditors.SimpleButton simpleButton1;
        public DevExpress.XtraEditors.CheckEdit checkEditShowInactiveSamples;
        public SnapSpinEdit spinEditNumLastSamplesToShow;
        public SnapSpinEdit spinEditItemsPerPage;
        private DevExpress.XtraEditors.LabelControl labelPagingSamples;
        private DevExpress.XtraEditors.GroupControl groupControlLast;
        public DevExpress.XtraEditors.CheckEdit checkEditEnablePaging;
        private DevExpress.XtraEditors.LabelControl labelFrom;
        private DevExpress.XtraEditors.LabelControl labelTo;
        private DevExpress.XtraEditors.GroupControl groupControlDate;
        public DevExpress.XtraEditors.DateEdit toPicker;
        public DevExpress.XtraEditors.DateEdit fromPicker;
        public DevExpress.XtraEditors.CheckEdit checkEditDate;

        public DevExpress.XtraEditors.CheckEdit checkEditShowOnlyTopStandard;
            
         public QCFilterControl()
         {
             // This call is required by the Windows.Forms Designer.
             InitializeComponent();

             // Runs after InitializeComponent, so these settings take effect on top of the
             // designer's; the date check box and the last-samples check box get a fixed, fully
             // opaque light grey back colour (230, 230, 230).
             this.checkEditDate.Properties.AutoWidth = true;
             this.checkEditShowLastFilterActive.Properties.AutoWidth = true;

             this.checkEditShowLastFilterActive.BackColor = Color.FromArgb(0xff, 230, 230, 230);
             this.checkEditDate.BackColor = Color.FromArgb(0xff, 230, 230, 230);
         }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here, and the base disposal releases the
            // child controls.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QCFilterControl));
            this.sequentialModeCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.checkEditShowInactiveSamples = new DevExpress.XtraEditors.CheckEdit();
            this.labelPagingSamples = new DevExpress.XtraEditors.LabelControl();
            this.checkEditEnablePaging = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditShowOnlyTopStandard = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditShowLastFilterActive = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditLimitFailedSamples = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditLimitBorderSamples = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditLimitOKSamples = new DevExpress.XtraEditors.CheckEdit();
            this.spinEditNumLastSamplesToShow = new Selratia.Controls.UI.SnapSpinEdit();
            this.spinEditItemsPerPage = new Selratia.Controls.UI.SnapSpinEdit();
            this.groupControlLast = new DevExpress.XtraEditors.GroupControl();
            this.toPicker = new DevExpress.XtraEditors.DateEdit();
            this.fromPicker = new DevExpress.XtraEditors.DateEdit();
            this.checkEditDate = new DevExpress.XtraEditors.CheckEdit();
            this.labelFrom = new DevExpress.XtraEditors.LabelControl();
            this.labelTo = new DevExpress.XtraEditors.LabelControl();
            this.groupControlDate = new DevExpress.XtraEditors.GroupControl();
            ((System.ComponentModel.ISupportInitialize)(this.sequentialModeCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowInactiveSamples.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditEnablePaging.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowOnlyTopStandard.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowLastFilterActive.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditLimitFailedSamples.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditLimitBorderSamples.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditLimitOKSamples.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditNumLastSamplesToShow.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditItemsPerPage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlLast)).BeginInit();
            this.groupControlLast.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.toPicker.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.toPicker.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fromPicker.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fromPicker.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditDate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlDate)).BeginInit();
            this.groupControlDate.SuspendLayout();
            this.SuspendLayout();
            // 
            // sequentialModeCheckEdit
            // 
            resources.ApplyResources(this.sequentialModeCheckEdit, "sequentialModeCheckEdit");
            this.sequentialModeCheckEdit.Name = "sequentialModeCheckEdit";
            this.sequentialModeCheckEdit.Properties.AutoWidth = true;
            this.sequentialModeCheckEdit.Properties.Caption = resources.GetString("sequentialModeCheckEdit.Properties.Caption");
            // 
            // simpleButton1
            // 
            resources.ApplyResources(this.simpleButton1, "simpleButton1");
            this.simpleButton1.Name = "simpleButton1";
            // 
            // checkEditShowInactiveSamples
            // 
            resources.ApplyResources(this.checkEditShowInactiveSamples, "checkEditShowInactiveSamples");
            this.checkEditShowInactiveSamples.Name = "checkEditShowInactiveSamples";
            this.checkEditShowInactiveSamples.Properties.AutoWidth = true;
            this.checkEditShowInactiveSamples.Properties.Caption = resources.GetString("checkEditShowInactiveSamples.Properties.Caption");
            // 
            // labelPagingSamples
            // 
            resources.ApplyResources(this.labelPagingSamples, "labelPagingSamples");
            this.labelPagingSamples.Name = "labelPagingSamples";
            // 
            // checkEditEnablePaging
            // 
            resources.ApplyResources(this.checkEditEnablePaging, "checkEditEnablePaging");
            this.checkEditEnablePaging.Name = "checkEditEnablePaging";
            this.checkEditEnablePaging.Properties.AutoWidth = true;
            this.checkEditEnablePaging.Properties.Caption = resources.GetString("checkEditEnablePaging.Properties.Caption");
            // 
            // checkEditShowOnlyTopStandard
            // 
            resources.ApplyResources(this.checkEditShowOnlyTopStandard, "checkEditShowOnlyTopStandard");
            this.checkEditShowOnlyTopStandard.Name = "checkEditShowOnlyTopStandard";
            this.checkEditShowOnlyTopStandard.Properties.AutoWidth = true;
            this.checkEditShowOnlyTopStandard.Properties.Caption = resources.GetString("checkEditShowOnlyTopStandard.Properties.Caption");
            // 
            // checkEditShowLastFilterActive
            // 
            resources.ApplyResources(this.checkEditShowLastFilterActive, "checkEditShowLastFilterActive");
            this.checkEditShowLastFilterActive.Name = "checkEditShowLastFilterActive";
            this.checkEditShowLastFilterActive.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("checkEditShowLastFilterActive.Properties.Appearance.BackColor")));
            this.checkEditShowLastFilterActive.Properties.Appearance.Options.UseBackColor = true;
            this.checkEditShowLastFilterActive.Properties.AutoWidth = true;
            this.checkEditShowLastFilterActive.Properties.Caption = resources.GetString("checkEditShowLastFilterActive.Properties.Caption");
            // 
            // checkEditLimitFailedSamples
            // 
            resources.ApplyResources(this.checkEditLimitFailedSamples, "checkEditLimitFailedSamples");
            this.checkEditLimitFailedSamples.Name = "checkEditLimitFailedSamples";
            this.checkEditLimitFailedSamples.Properties.AutoWidth = true;
            this.checkEditLimitFailedSamples.Properties.Caption = resources.GetString("checkEditLimitFailedSamples.Properties.Caption");
            // 
            // checkEditLimitBorderSamples
            // 
            resources.ApplyResources(this.checkEditLimitBorderSamples, "checkEditLimitBorderSamples");
            this.checkEditLimitBorderSamples.Name = "checkEditLimitBorderSamples";
            this.checkEditLimitBorderSamples.Properties.AutoWidth = true;
            this.checkEditLimitBorderSamples.Properties.Caption = resources.GetString("checkEditLimitBorderSamples.Properties.Caption");
            // 
            // checkEditLimitOKSamples
            // 
            resources.ApplyResources(this.checkEditLimitOKSamples, "checkEditLimitOKSamples");
            this.checkEditLimitOKSamples.Name = "checkEditLimitOKSamples";
            this.checkEditLimitOKSamples.Properties.AutoWidth = true;
            this.checkEditLimitOKSamples.Properties.Caption = resources.GetString("checkEditLimitOKSamples.Properties.Caption");
            // 
            // spinEditNumLastSamplesToShow
            // 
            resources.ApplyResources(this.spinEditNumLastSamplesToShow, "spinEditNumLastSamplesToShow");
            this.spinEditNumLastSamplesToShow.DoubleValue = 100D;
            this.spinEditNumLastSamplesToShow.IntValue = 100;
            this.spinEditNumLastSamplesToShow.Name = "spinEditNumLastSamplesToShow";
            this.spinEditNumLastSamplesToShow.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditNumLastSamplesToShow.Properties.DisplayFormat.FormatString = "f0";
            this.spinEditNumLastSamplesToShow.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditNumLastSamplesToShow.Properties.EditFormat.FormatString = "f0";
            this.spinEditNumLastSamplesToShow.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditNumLastSamplesToShow.Properties.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spinEditNumLastSamplesToShow.Properties.IsFloatValue = false;
            this.spinEditNumLastSamplesToShow.Properties.Mask.EditMask = resources.GetString("spinEditNumLastSamplesToShow.Properties.Mask.EditMask");
            this.spinEditNumLastSamplesToShow.Properties.MaxValue = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.spinEditNumLastSamplesToShow.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // spinEditItemsPerPage
            // 
            this.spinEditItemsPerPage.DoubleValue = 100D;
            resources.ApplyResources(this.spinEditItemsPerPage, "spinEditItemsPerPage");
            this.spinEditItemsPerPage.IntValue = 100;
            this.spinEditItemsPerPage.Name = "spinEditItemsPerPage";
            this.spinEditItemsPerPage.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditItemsPerPage.Properties.DisplayFormat.FormatString = "f0";
            this.spinEditItemsPerPage.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditItemsPerPage.Properties.EditFormat.FormatString = "f0";
            this.spinEditItemsPerPage.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditItemsPerPage.Properties.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spinEditItemsPerPage.Properties.IsFloatValue = false;
            this.spinEditItemsPerPage.Properties.Mask.EditMask = resources.GetString("spinEditItemsPerPage.Properties.Mask.EditMask");
            this.spinEditItemsPerPage.Properties.MaxValue = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.spinEditItemsPerPage.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // groupControlLast
            // 
            resources.ApplyResources(this.groupControlLast, "groupControlLast");
            this.groupControlLast.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("groupControlLast.Appearance.BackColor")));
            this.groupControlLast.Appearance.Options.UseBackColor = true;
            this.groupControlLast.Controls.Add(this.spinEditNumLastSamplesToShow);
            this.groupControlLast.Controls.Add(this.checkEditLimitOKSamples);
            this.groupControlLast.Controls.Add(this.checkEditLimitBorderSamples);
            this.groupControlLast.Controls.Add(this.checkEditLimitFailedSamples);
            this.groupControlLast.Controls.Add(this.checkEditShowLastFilterActive);
            this.groupControlLast.Name = "groupControlLast";
            // 
            // toPicker
            // 
            resources.ApplyResources(this.toPicker, "toPicker");
            this.toPicker.Name = "toPicker";
            this.toPicker.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("toPicker.Properties.Buttons"))))});
            this.toPicker.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            // 
            // fromPicker
            // 
            resources.ApplyResources(this.fromPicker, "fromPicker");
            this.fromPicker.Name = "fromPicker";
            this.fromPicker.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("fromPicker.Properties.Buttons"))))});
            this.fromPicker.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            // 
            // checkEditDate
            // 
            resources.ApplyResources(this.checkEditDate, "checkEditDate");
            this.checkEditDate.Name = "checkEditDate";
            this.checkEditDate.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("checkEditDate.Properties.Appearance.BackColor")));
            this.checkEditDate.Properties.Appearance.Options.UseBackColor = true;
            this.checkEditDate.Properties.AutoWidth = true;
            this.checkEditDate.Properties.Caption = resources.GetString("checkEditDate.Properties.Caption");
            // 
            // labelFrom
            // 
            resources.ApplyResources(this.labelFrom, "labelFrom");
            this.labelFrom.Name = "labelFrom";
            // 
            // labelTo
            // 
            resources.ApplyResources(this.labelTo, "labelTo");
            this.labelTo.Name = "labelTo";
            // 
            // groupControlDate
            // 
            resources.ApplyResources(this.groupControlDate, "groupControlDate");
            this.groupControlDate.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("groupControlDate.Appearance.BackColor")));
            this.groupControlDate.Appearance.Options.UseBackColor = true;
            this.groupControlDate.Controls.Add(this.checkEditDate);
            this.groupControlDate.Controls.Add(this.toPicker);
            this.groupControlDate.Controls.Add(this.labelTo);
            this.groupControlDate.Controls.Add(this.fromPicker);
            this.groupControlDate.Controls.Add(this.labelFrom);
            this.groupControlDate.Name = "groupControlDate";
            // 
            // QCFilterControl
            // 
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.checkEditShowOnlyTopStandard);
            this.Controls.Add(this.groupControlDate);
            this.Controls.Add(this.checkEditEnablePaging);
            this.Controls.Add(this.groupControlLast);
            this.Controls.Add(this.spinEditItemsPerPage);
            this.Controls.Add(this.labelPagingSamples);
            this.Controls.Add(this.checkEditShowInactiveSamples);
            this.Controls.Add(this.simpleButton1);
            this.Controls.Add(this.sequentialModeCheckEdit);
            this.Name = "QCFilterControl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.sequentialModeCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowInactiveSamples.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditEnablePaging.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowOnlyTopStandard.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowLastFilterActive.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditLimitFailedSamples.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditLimitBorderSamples.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditLimitOKSamples.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditNumLastSamplesToShow.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditItemsPerPage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlLast)).EndInit();
            this.groupControlLast.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.toPicker.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.toPicker.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fromPicker.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fromPicker.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditDate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlDate)).EndInit();
            this.groupControlDate.ResumeLayout(false);
            this.groupControlDate.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}

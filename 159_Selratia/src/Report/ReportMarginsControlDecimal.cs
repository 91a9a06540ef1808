/*
 * Lets the user edit a report's four page margins through four spin editors, converting between
 * the report's stored hundredths of an inch and its measuring unit. Assigning ReportImpl loads the
 * current margins into the editors, and each editor's change handler then writes its value back in
 * hundredths of an inch. Assign the report before the user can edit, since the handlers
 * dereference it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Selratia.BusinessObject;
using Selratia.Controls.UI;

namespace Selratia.Report
{
	/// <summary>
	/// Summary description for ReportMarginsControlDecimal.
	/// </summary>
	public class ReportMarginsControlDecimal : XtraUserControl
	{
		/// <summary>
		/// Report whose margins are edited; it stays null until the ReportImpl setter runs.
		/// </summary>
		private ReportImpl reportImpl;
		private System.ComponentModel.IContainer components;
		private Selratia.Controls.UI.SnapSpinEdit spinEditTop;
		private Selratia.Controls.UI.SnapSpinEdit spinEditLeft;
		private Selratia.Controls.UI.SnapSpinEdit spinEditRight;
		private Selratia.Controls.UI.SnapSpinEdit spinEditBottom;

		public ReportMarginsControlDecimal()
		{
			// Creates the editors with defaults of 10 for top and bottom and 20 for left and
			// right, a maximum of 100 and two-decimal formatting, and wires their change handlers.
			InitializeComponent();
		}

		#region PROPERTIES

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ReportImpl ReportImpl
		{
			set
			{
				reportImpl = value;
				// The report is stored before the editors are set, so any change handler raised by
				// these assignments already has a report to write to.
				spinEditTop.Value = reportImpl.MeasuringUnit.HundrethInchToMeasuringUnit(reportImpl.MarginTop);
				spinEditLeft.Value = reportImpl.MeasuringUnit.HundrethInchToMeasuringUnit(reportImpl.MarginLeft);
				spinEditBottom.Value = reportImpl.MeasuringUnit.HundrethInchToMeasuringUnit(reportImpl.MarginBottom);
				spinEditRight.Value = reportImpl.MeasuringUnit.HundrethInchToMeasuringUnit(reportImpl.MarginRight);
			}
		}

		#endregion 

		#region Event Handlers

		// LEFT: numeric up-down value change
		private void spinEditLeft_EditValueChanged(object sender, EventArgs e)
		{
			// Converts back to hundredths of an inch, the unit the report keeps its margins in.
			reportImpl.MarginLeft = reportImpl.MeasuringUnit.MeasuringUnitToHundrethInch(spinEditLeft.Value);
		}

		// TOP: numeric up-down value change
		private void spinEditTop_EditValueChanged(object sender, EventArgs e)
		{
			reportImpl.MarginTop = reportImpl.MeasuringUnit.MeasuringUnitToHundrethInch(spinEditTop.Value);
		}

		// RIGHT: numeric up-down value change
		private void spinEditRight_EditValueChanged(object sender, EventArgs e)
		{
			reportImpl.MarginRight = reportImpl.MeasuringUnit.MeasuringUnitToHundrethInch(spinEditRight.Value);
		}

		// BOTTOM: numeric up-down value change
		private void spinEditBottom_EditValueChanged(object sender, EventArgs e)
		{
			reportImpl.MarginBottom = reportImpl.MeasuringUnit.MeasuringUnitToHundrethInch(spinEditBottom.Value);
		}

		#endregion 

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            this.spinEditTop = new Selratia.Controls.UI.SnapSpinEdit();
            this.spinEditLeft = new Selratia.Controls.UI.SnapSpinEdit();
            this.spinEditRight = new Selratia.Controls.UI.SnapSpinEdit();
            this.spinEditBottom = new Selratia.Controls.UI.SnapSpinEdit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditTop.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditLeft.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditRight.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditBottom.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // spinEditTop
            // 
            this.spinEditTop.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.spinEditTop.DoubleValue = 10D;
            this.spinEditTop.EditValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spinEditTop.IntValue = ((int)(10));
            this.spinEditTop.Location = new System.Drawing.Point(49, 3);
            this.spinEditTop.Name = "spinEditTop";
            this.spinEditTop.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditTop.Properties.DisplayFormat.FormatString = "n2";
            this.spinEditTop.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditTop.Properties.EditFormat.FormatString = "n2";
            this.spinEditTop.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditTop.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.spinEditTop.Size = new System.Drawing.Size(50, 20);
            this.spinEditTop.TabIndex = 0;
            this.spinEditTop.EditValueChanged += new System.EventHandler(this.spinEditTop_EditValueChanged);
            // 
            // spinEditLeft
            // 
            this.spinEditLeft.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.spinEditLeft.DoubleValue = 20D;
            this.spinEditLeft.EditValue = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.spinEditLeft.IntValue = ((int)(20));
            this.spinEditLeft.Location = new System.Drawing.Point(3, 41);
            this.spinEditLeft.Name = "spinEditLeft";
            this.spinEditLeft.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditLeft.Properties.DisplayFormat.FormatString = "n2";
            this.spinEditLeft.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditLeft.Properties.EditFormat.FormatString = "n2";
            this.spinEditLeft.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditLeft.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.spinEditLeft.Size = new System.Drawing.Size(50, 20);
            this.spinEditLeft.TabIndex = 1;
            this.spinEditLeft.EditValueChanged += new System.EventHandler(this.spinEditLeft_EditValueChanged);
            // 
            // spinEditRight
            // 
            this.spinEditRight.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.spinEditRight.DoubleValue = 20D;
            this.spinEditRight.EditValue = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.spinEditRight.IntValue = ((int)(20));
            this.spinEditRight.Location = new System.Drawing.Point(97, 41);
            this.spinEditRight.Name = "spinEditRight";
            this.spinEditRight.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditRight.Properties.DisplayFormat.FormatString = "n2";
            this.spinEditRight.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditRight.Properties.EditFormat.FormatString = "n2";
            this.spinEditRight.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditRight.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.spinEditRight.Size = new System.Drawing.Size(50, 20);
            this.spinEditRight.TabIndex = 2;
            this.spinEditRight.EditValueChanged += new System.EventHandler(this.spinEditRight_EditValueChanged);
            // 
            // spinEditBottom
            // 
            this.spinEditBottom.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.spinEditBottom.DoubleValue = 10D;
            this.spinEditBottom.EditValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spinEditBottom.IntValue = ((int)(10));
            this.spinEditBottom.Location = new System.Drawing.Point(49, 79);
            this.spinEditBottom.Name = "spinEditBottom";
            this.spinEditBottom.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditBottom.Properties.DisplayFormat.FormatString = "n2";
            this.spinEditBottom.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditBottom.Properties.EditFormat.FormatString = "n2";
            this.spinEditBottom.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditBottom.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.spinEditBottom.Size = new System.Drawing.Size(50, 20);
            this.spinEditBottom.TabIndex = 3;
            this.spinEditBottom.EditValueChanged += new System.EventHandler(this.spinEditBottom_EditValueChanged);
            // 
            // ReportMarginsControlDecimal
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.spinEditBottom);
            this.Controls.Add(this.spinEditRight);
            this.Controls.Add(this.spinEditLeft);
            this.Controls.Add(this.spinEditTop);
            this.Name = "ReportMarginsControlDecimal";
            this.Size = new System.Drawing.Size(150, 102);
            ((System.ComponentModel.ISupportInitialize)(this.spinEditTop.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditLeft.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditRight.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditBottom.Properties)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}

/*
 * Dialog that lets the user collect measured samples, shows their average as L, a, b, C and h
 * values with a colour preview, and plots all of them on a CIE Lab chart and a spectrum chart. The
 * constructor wires the model, grid and limits control together. Changes to grid rows, the
 * illuminant or the limits all go through the row-change handler. That handler fires the model's
 * notification and then redraws the charts through ShowChart. After an OK close, callers read
 * AverageSample and SaveAsStandard, which tells which of the two OK buttons was used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Controls;
using Selratia.Controls.UI;
using Selratia.Domain.Notification;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using Selratia.BusinessObject;
using Selratia.DataBrowser.SelectionForms.BatchCalculator;

namespace Selratia.StandardCloud
{
	public class StandardCloudForm : RootForm2
	{
		private readonly Literals lit = Literals.Instance;
	    private readonly StandardCloudModel model;
		private DELTA_TYPE deltaType;

		private bool saveAsStandard = false;

		private IContainer components;
		private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
		private StandardSampleGrid standardSampleGrid1;
		private CIELabChartStatic cieLabChart1;
		private DevExpress.XtraEditors.SimpleButton btnAdd;
		private DevExpress.XtraEditors.LabelControl label1;
		private DevExpress.XtraEditors.GroupControl groupBoxAverage;
		private DevExpress.XtraEditors.TextEdit textBoxL;
		private DevExpress.XtraEditors.TextEdit textBoxb;
		private DevExpress.XtraEditors.LabelControl label4;
		private DevExpress.XtraEditors.LabelControl label3;
		private DevExpress.XtraEditors.TextEdit textBoxa;
		private ColorPreviewControl colorPreviewControl;
		private DevExpress.XtraTab.XtraTabControl xtraTabControlCIELabChart;
		private DevExpress.XtraTab.XtraTabPage xtraTabCIELab;
		private DevExpress.XtraTab.XtraTabPage xtraTabSpectra;
		private DevExpress.XtraEditors.SimpleButton simpleButtonSaveInStdFolder;
		private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
		private StandardCloudLimints standardCloudLimints1;
		private QCSpectrumChart standardCloudSpectrumChart;
		private DevExpress.XtraEditors.TextEdit textBoxh;
		private DevExpress.XtraEditors.LabelControl label2;
		private DevExpress.XtraEditors.LabelControl label5;
		private DevExpress.XtraEditors.TextEdit textBoxC;
		private DevExpress.XtraEditors.SimpleButton simpleButtonAddToQcJob;
		private DevExpress.XtraEditors.LabelControl labelControlAvgSampleName;
		private DevExpress.XtraEditors.TextEdit textEditAverageSampleName;

		/// <summary>
		/// Passing null makes the other constructor create its own empty StandardCloudModel.
		/// </summary>
		public StandardCloudForm() : this(null)
		{
			
		}

		public StandardCloudForm(StandardCloudModel standardCloudModel)
		{
			InitializeComponent();
			Icon = ImageLoader.Instance.GetStandardIcon();

			if (standardCloudModel == null)
				model = new StandardCloudModel();
			else
				model = standardCloudModel;

			standardSampleGrid1.DataSource = model.Samples;
			cieLabChart1.Autoupdate = true;
			cieLabChart1.ShowLabels = true;
			cieLabChart1.ShowSettings = false;

			// Set standard label text for 'Average' as it's non existing
			standardCloudSpectrumChart.SetStandardLabelText(lit.GetLiteral("AVERAGE"));

			// Each subscription made here has a matching removal in Dispose, so keep the two lists
			// in step when adding handlers.
			model.OnValueChanged += model_OnValueChanged;
			standardSampleGrid1.OnRowValueChanged += standardSampleGrid1_OnRowValueChanged;

			standardCloudLimints1.IlluminantModel.OnValueChanged += StandardCloudForm_OnIlluminantChanged;
			standardCloudLimints1.LimitModel.OnValueChanged += StandardCloudForm_OnLimitsChanged;
			standardCloudLimints1.SetSample(model.AverageSample);

			this.xtraTabCIELab.Text = global::Selratia.Localization.Abstractions.Literals.Instance.GetLiteral("CIELabChart");
			this.xtraTabSpectra.Text = global::Selratia.Localization.Abstractions.Literals.Instance.GetLiteral("QCSpectrumChart");
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
					components.Dispose();
			}
			// These removals run even when disposing is false, because a caller-supplied model can
			// outlive the form and would otherwise keep it reachable through the handler.
			if (model != null)
				model.OnValueChanged -= model_OnValueChanged;

			if (standardCloudLimints1 != null)
			{
				if (standardCloudLimints1.IlluminantModel != null)
					standardCloudLimints1.IlluminantModel.OnValueChanged -= StandardCloudForm_OnIlluminantChanged;
				if (standardCloudLimints1.LimitModel != null)
					standardCloudLimints1.LimitModel.OnValueChanged -= StandardCloudForm_OnLimitsChanged;
			}

			base.Dispose( disposing );
		}


		private void StandardCloudForm_OnLimitsChanged(object sender, ValueChangedEvent ev)
		{
			// Limit changes reuse the row-change path; that handler ignores both of its arguments,
			// so null is passed.
			standardSampleGrid1_OnRowValueChanged(null, null);
		}

		private void StandardCloudForm_OnIlluminantChanged(object sender, ValueChangedEvent ev)
		{
		    // The limit takes the illuminant's calculation condition before the refresh, so the
		    // recomputed values and charts use the new illuminant. The limits control then
		    // notifies its own listeners.
		    standardCloudLimints1.LimitModel.Limit.CoordCalcCondition = standardCloudLimints1.IlluminantModel.CoordCalcCondition;
			standardSampleGrid1_OnRowValueChanged(null, null);
			standardCloudLimints1.FireValueChanged();
		}

		private void standardSampleGrid1_OnRowValueChanged(object sender, RowValueChangedArgs rowValue)
		{
			// The model notification comes before ShowChart so that model_OnValueChanged can
			// refresh deltaType, the average and the grid before the charts read them.
			model.FireValueChanged(null);
			ShowChart();
		}

		private void model_OnValueChanged(object sender, ValueChangedEvent ev)
		{
			// deltaType is cached here because SelectGridRow and ShowChart both read this field,
			// so it must be set before either runs.
			deltaType = standardCloudLimints1.StandardCloudDeltaType;
			UpdateAverage();

			if (!DesignMode)
				SelectGridRow();
			standardSampleGrid1.UpdateData();
			double coordinateL;
			double coordinateA;
			double coordinateB;
			double coordinateC;
			double coordinateH;
			// The model's largest coordinate values are handed to the limits control.
			model.GetMaxValues(out coordinateL,out coordinateA, out coordinateB, out coordinateC,out coordinateH);
			standardCloudLimints1.SetMaxValues(coordinateL,coordinateA,coordinateB,coordinateC,coordinateH);
			// Only an empty model is redrawn here. Otherwise redrawing is left to the row-change
			// handler and btnAdd_Click, which call ShowChart themselves.
			if (model.Length  == 0)
				ShowChart();
			standardCloudLimints1.UpdateModel();
		}

		/// <summary>
		/// Despite the name, this only binds the grid's L, a, b and delta columns to the fields for
		/// the current deltaType. L, a and b are reset first, so switching away from Hunter
		/// restores the plain columns.
		/// </summary>
		private void SelectGridRow()
		{
			standardSampleGrid1.LColumn.Caption = lit.GetLiteral("Coord L");
			standardSampleGrid1.LColumn.FieldName = "L";

			standardSampleGrid1.AColumn.Caption = lit.GetLiteral("Coord a");
			standardSampleGrid1.AColumn.FieldName = "A";

			standardSampleGrid1.BColumn.Caption = lit.GetLiteral("Coord b");
			standardSampleGrid1.BColumn.FieldName = "B";

			switch (deltaType)
			{
				// Any delta type not listed below falls back to the plain DeltaE column.
				default:
					standardSampleGrid1.DeltaColumn.Caption = lit.GetLiteral("Delta dE");
					standardSampleGrid1.DeltaColumn.FieldName = "DeltaE";
					break;
				case DELTA_TYPE.CMC:
					standardSampleGrid1.DeltaColumn.Caption = lit.GetLiteral("Delta CMC");
					standardSampleGrid1.DeltaColumn.FieldName = "CMC";
					break;
				case DELTA_TYPE.Hunter:
					standardSampleGrid1.DeltaColumn.Caption = lit.GetLiteral("Delta dE_Hunter");
					standardSampleGrid1.DeltaColumn.FieldName = "Hunter";

					// In fact also L, a and b are overwritten but this isn't the only situation 
					// where we have altered coordinates ...
					standardSampleGrid1.LColumn.Caption = lit.GetLiteral("Coord L_hunter");
					standardSampleGrid1.LColumn.FieldName = "L_Hunter";

					standardSampleGrid1.AColumn.Caption = lit.GetLiteral("Coord a_hunter");
					standardSampleGrid1.AColumn.FieldName = "A_Hunter";

					standardSampleGrid1.BColumn.Caption = lit.GetLiteral("Coord b_hunter");
					standardSampleGrid1.BColumn.FieldName = "B_Hunter";
					break;
				case DELTA_TYPE.E2000:
					standardSampleGrid1.DeltaColumn.Caption = lit.GetLiteral("Delta E00");
					standardSampleGrid1.DeltaColumn.FieldName = "E2000";
					break;
				case DELTA_TYPE.E94:
					standardSampleGrid1.DeltaColumn.Caption = lit.GetLiteral("Delta E94");
					standardSampleGrid1.DeltaColumn.FieldName = "E94";
					break;
				case DELTA_TYPE.FMC2:
					standardSampleGrid1.DeltaColumn.Caption = lit.GetLiteral("FMC2");
					standardSampleGrid1.DeltaColumn.FieldName = "FMC2";
					break;
			}
		}


		private void btnAdd_Click(object sender, EventArgs e)
		{
			// The samples the user picks are wrapped row by row as SampleImpl and added to the
			// model. If nothing is returned, ShowChart still runs.
			StandardSelectionForm standardSelectionForm = new StandardSelectionForm();
			standardSelectionForm.ShowDialog();
			standardSelectionForm.Dispose();
			if (standardSelectionForm.Samples != null)
			{
				SampleBO sBO = new SampleBO(standardSelectionForm.Samples);
				foreach (SampleDS.SampleRow row in sBO.Sample)
				{
					ISample newSample = new SampleImpl(sBO, row);
					model.Add(newSample, true);
				}
			}
			ShowChart();
		}

		public void ShowChart()
		{
			if (model != null)
			{
				// BeginInit and EndInit bracket the chart update so the standard, samples, limit
				// and selected index are applied as one change.
				cieLabChart1.BeginInit();
				// The cast throws InvalidCastException if the model's average sample does not
				// implement IDependentStandard.
				cieLabChart1.Standard = (IDependentStandard)model.AverageSample;
				cieLabChart1.SetPhysicalSamples(
					model.Slot,
					model.Limit,
					deltaType,
					model.GetSamplesList(),
					model.GetIndexList(),
					standardSampleGrid1.IndexOfSelectedRow);
				cieLabChart1.EndInit();
				cieLabChart1.Visible = true;

				standardCloudSpectrumChart.SetPhysicalSamples(model.Slot,
					model.GetSamplesList(),
					model.GetIndexList(),
					model.AverageSample,
					standardSampleGrid1.IndexOfSelectedRow);

				standardSampleGrid1.Update();
			}
		}

		public void UpdateAverage()
		{
			// With no samples, the average fields are blanked and the group is disabled instead of
			// reading a non-existent average.
			if (model.GetSamplesList().Count == 0)
			{
				colorPreviewControl.SetSample(null);
				textBoxL.Text = "";
				textBoxa.Text = "";
				textBoxb.Text = "";
				textBoxC.Text = "";
				textBoxh.Text = "";
				groupBoxAverage.Enabled = false;
			}
			else
			{
				colorPreviewControl.Visible = true;
				groupBoxAverage.Enabled = true;

				// Only the first measurement for the current slot is used. Its over-white
				// coordinates under the model's condition are shown with one decimal, for example
				// 52.347 is shown as "52.3".
				IEnumerator<ISpectrumMeas> i = model.AverageSample.SpectrumMeasCollection.GetSpectrumMeasEnum(model.Slot);
				if (i.MoveNext())
				{
					ColorCoordinateDS.ColorCoordinateRow row =	i.Current.OverWhiteSpectrum.GetColorCoordinate(model.CoordCalcCondition).ColorCoordinate[0];
					textBoxL.Text = row.L.ToString("f1");
					textBoxa.Text = row.a.ToString("f1");
					textBoxb.Text = row.b.ToString("f1");
					textBoxC.Text = row.C.ToString("f1");
					textBoxh.Text = row.h.ToString("f1");
					colorPreviewControl.SetSample(model.AverageSample);
				}
				else
				{
					// An average with no measurement for this slot blanks the fields but leaves
					// the group enabled and the preview unchanged.
					textBoxL.Text = "";
					textBoxa.Text = "";
					textBoxb.Text = "";
					textBoxC.Text = "";
					textBoxh.Text = "";
				}
			}
		}


		/// <summary>
		/// Read by the caller after the dialog closes; the name typed in the dialog has already
		/// been applied to it.
		/// </summary>
		public ISample AverageSample
		{
			get{return  model.AverageSample;}
		}

		/// <summary>
		/// True only after a close through the save-in-standard-folder button; false after Cancel
		/// or Add to QC job.
		/// </summary>
		public bool SaveAsStandard
		{
			get{return saveAsStandard;}
		}

		/// <summary>
		/// Method called when the dialog is closed
		/// </summary>
		/// <param name="saveAvgStdAsStandard">If true, the calculated average sample is saved as a standard</param>
		private void UpdateModelAndClose(bool saveAvgStdAsStandard)
		{
			// The limits control commits its values before closing, so the caller sees the final
			// limits.
			standardCloudLimints1.UpdateModel();

			// Add the modified name if the user added a new one
			if (!string.IsNullOrWhiteSpace(this.textEditAverageSampleName.Text))
			{
				AverageSample.Name = textEditAverageSampleName.Text;
			}

			saveAsStandard = saveAvgStdAsStandard;
			// Set explicitly even though both OK buttons also carry DialogResult.OK from the
			// designer.
			DialogResult = DialogResult.OK;
			Close();
		}

		private void simpleButtonSaveInStdFolder_Click(object sender, EventArgs e)
		{
			UpdateModelAndClose(true);
		}

		private void simpleButtonAddToQcJob_Click(object sender, EventArgs e)
		{
			UpdateModelAndClose(false);
		}

		private void simpleButtonCancel_Click(object sender, EventArgs e)
		{
			// The button's DialogResult is Cancel. saveAsStandard stays false and no typed name is
			// applied.
			Close();
		}

		/// <summary>
		/// Designer layout with sizes and texts taken from resources. AcceptButton is the Add to QC
		/// job button, so pressing Enter closes with SaveAsStandard false.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(StandardCloudForm));
			this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
			this.groupBoxAverage = new DevExpress.XtraEditors.GroupControl();
			this.textBoxh = new DevExpress.XtraEditors.TextEdit();
			this.label2 = new DevExpress.XtraEditors.LabelControl();
			this.label5 = new DevExpress.XtraEditors.LabelControl();
			this.textBoxC = new DevExpress.XtraEditors.TextEdit();
			this.colorPreviewControl = new ColorPreviewControl();
			this.textBoxL = new DevExpress.XtraEditors.TextEdit();
			this.textBoxb = new DevExpress.XtraEditors.TextEdit();
			this.label1 = new DevExpress.XtraEditors.LabelControl();
			this.label4 = new DevExpress.XtraEditors.LabelControl();
			this.label3 = new DevExpress.XtraEditors.LabelControl();
			this.textBoxa = new DevExpress.XtraEditors.TextEdit();
			this.standardSampleGrid1 = new StandardSampleGrid();
			this.btnAdd = new DevExpress.XtraEditors.SimpleButton();
			this.xtraTabControlCIELabChart = new DevExpress.XtraTab.XtraTabControl();
			this.xtraTabCIELab = new DevExpress.XtraTab.XtraTabPage();
			this.standardCloudLimints1 = new StandardCloudLimints();
			this.cieLabChart1 = new CIELabChartStatic();
			this.xtraTabSpectra = new DevExpress.XtraTab.XtraTabPage();
			this.standardCloudSpectrumChart = new QCSpectrumChart();
			this.simpleButtonSaveInStdFolder = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButtonAddToQcJob = new DevExpress.XtraEditors.SimpleButton();
			this.labelControlAvgSampleName = new DevExpress.XtraEditors.LabelControl();
			this.textEditAverageSampleName = new DevExpress.XtraEditors.TextEdit();
			((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
			this.splitContainerControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxAverage)).BeginInit();
			this.groupBoxAverage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxh.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxC.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxL.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxb.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxa.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.xtraTabControlCIELabChart)).BeginInit();
			this.xtraTabControlCIELabChart.SuspendLayout();
			this.xtraTabCIELab.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.cieLabChart1)).BeginInit();
			this.xtraTabSpectra.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textEditAverageSampleName.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// splitContainerControl1
			// 
			resources.ApplyResources(this.splitContainerControl1, "splitContainerControl1");
			this.splitContainerControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.splitContainerControl1.Name = "splitContainerControl1";
			// 
			// splitContainerControl1.Panel1
			// 
			this.splitContainerControl1.Panel1.Controls.Add(this.groupBoxAverage);
			this.splitContainerControl1.Panel1.Controls.Add(this.standardSampleGrid1);
			this.splitContainerControl1.Panel1.Controls.Add(this.btnAdd);
			this.splitContainerControl1.Panel1.MinSize = 402;
			resources.ApplyResources(this.splitContainerControl1.Panel1, "splitContainerControl1.Panel1");
			// 
			// splitContainerControl1.Panel2
			// 
			this.splitContainerControl1.Panel2.Controls.Add(this.xtraTabControlCIELabChart);
			this.splitContainerControl1.Panel2.MinSize = 455;
			resources.ApplyResources(this.splitContainerControl1.Panel2, "splitContainerControl1.Panel2");
			this.splitContainerControl1.SplitterPosition = 408;
			// 
			// groupBoxAverage
			// 
			resources.ApplyResources(this.groupBoxAverage, "groupBoxAverage");
			this.groupBoxAverage.Controls.Add(this.textBoxh);
			this.groupBoxAverage.Controls.Add(this.label2);
			this.groupBoxAverage.Controls.Add(this.label5);
			this.groupBoxAverage.Controls.Add(this.textBoxC);
			this.groupBoxAverage.Controls.Add(this.colorPreviewControl);
			this.groupBoxAverage.Controls.Add(this.textBoxL);
			this.groupBoxAverage.Controls.Add(this.textBoxb);
			this.groupBoxAverage.Controls.Add(this.label1);
			this.groupBoxAverage.Controls.Add(this.label4);
			this.groupBoxAverage.Controls.Add(this.label3);
			this.groupBoxAverage.Controls.Add(this.textBoxa);
			this.groupBoxAverage.Name = "groupBoxAverage";
			// 
			// textBoxh
			// 
			resources.ApplyResources(this.textBoxh, "textBoxh");
			this.textBoxh.Name = "textBoxh";
			this.textBoxh.Properties.ReadOnly = true;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// textBoxC
			// 
			resources.ApplyResources(this.textBoxC, "textBoxC");
			this.textBoxC.Name = "textBoxC";
			this.textBoxC.Properties.ReadOnly = true;
			// 
			// colorPreviewControl
			// 
			resources.ApplyResources(this.colorPreviewControl, "colorPreviewControl");
			this.colorPreviewControl.Name = "colorPreviewControl";
			// 
			// textBoxL
			// 
			resources.ApplyResources(this.textBoxL, "textBoxL");
			this.textBoxL.Name = "textBoxL";
			this.textBoxL.Properties.ReadOnly = true;
			// 
			// textBoxb
			// 
			resources.ApplyResources(this.textBoxb, "textBoxb");
			this.textBoxb.Name = "textBoxb";
			this.textBoxb.Properties.ReadOnly = true;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// textBoxa
			// 
			resources.ApplyResources(this.textBoxa, "textBoxa");
			this.textBoxa.Name = "textBoxa";
			this.textBoxa.Properties.ReadOnly = true;
			// 
			// standardSampleGrid1
			// 
			resources.ApplyResources(this.standardSampleGrid1, "standardSampleGrid1");
			this.standardSampleGrid1.DataSource = null;
			this.standardSampleGrid1.IndexOfSelectedRow = 0;
			this.standardSampleGrid1.Name = "standardSampleGrid1";
			// 
			// btnAdd
			// 
			resources.ApplyResources(this.btnAdd, "btnAdd");
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
			// 
			// xtraTabControlCIELabChart
			// 
			this.xtraTabControlCIELabChart.Appearance.BorderColor = ((System.Drawing.Color)(resources.GetObject("xtraTabControlCIELabChart.Appearance.BorderColor")));
			this.xtraTabControlCIELabChart.Appearance.Options.UseBorderColor = true;
			this.xtraTabControlCIELabChart.Appearance.Options.UseForeColor = true;
			this.xtraTabControlCIELabChart.AppearancePage.Header.BorderColor = ((System.Drawing.Color)(resources.GetObject("xtraTabControlCIELabChart.AppearancePage.Header.BorderColor")));
			this.xtraTabControlCIELabChart.AppearancePage.Header.Options.UseBorderColor = true;
			resources.ApplyResources(this.xtraTabControlCIELabChart, "xtraTabControlCIELabChart");
			this.xtraTabControlCIELabChart.Name = "xtraTabControlCIELabChart";
			this.xtraTabControlCIELabChart.SelectedTabPage = this.xtraTabCIELab;
			this.xtraTabControlCIELabChart.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] { this.xtraTabCIELab, this.xtraTabSpectra });
			// 
			// xtraTabCIELab
			// 
			this.xtraTabCIELab.Appearance.PageClient.BackColor = ((System.Drawing.Color)(resources.GetObject("xtraTabCIELab.Appearance.PageClient.BackColor")));
			this.xtraTabCIELab.Appearance.PageClient.Options.UseBackColor = true;
			this.xtraTabCIELab.Controls.Add(this.standardCloudLimints1);
			this.xtraTabCIELab.Controls.Add(this.cieLabChart1);
			this.xtraTabCIELab.Name = "xtraTabCIELab";
			resources.ApplyResources(this.xtraTabCIELab, "xtraTabCIELab");
			// 
			// standardCloudLimints1
			// 
			resources.ApplyResources(this.standardCloudLimints1, "standardCloudLimints1");
			this.standardCloudLimints1.Name = "standardCloudLimints1";
			// 
			// cieLabChart1
			// 
			resources.ApplyResources(this.cieLabChart1, "cieLabChart1");
			this.cieLabChart1.Autoupdate = true;
			this.cieLabChart1.Limit = null;
			this.cieLabChart1.Name = "cieLabChart1";
			this.cieLabChart1.SelectHandler = null;
			this.cieLabChart1.ShowMultiAngle = false;
			// 
			// xtraTabSpectra
			// 
			this.xtraTabSpectra.Controls.Add(this.standardCloudSpectrumChart);
			this.xtraTabSpectra.Name = "xtraTabSpectra";
			resources.ApplyResources(this.xtraTabSpectra, "xtraTabSpectra");
			// 
			// standardCloudSpectrumChart
			// 
			resources.ApplyResources(this.standardCloudSpectrumChart, "standardCloudSpectrumChart");
			this.standardCloudSpectrumChart.Name = "standardCloudSpectrumChart";
			this.standardCloudSpectrumChart.SelectedSampleOids = null;
			this.standardCloudSpectrumChart.SettingsName = "StandardCloudSpectrumChart";
			// 
			// simpleButtonSaveInStdFolder
			// 
			resources.ApplyResources(this.simpleButtonSaveInStdFolder, "simpleButtonSaveInStdFolder");
			this.simpleButtonSaveInStdFolder.DialogResult = DialogResult.OK;
			this.simpleButtonSaveInStdFolder.Name = "simpleButtonSaveInStdFolder";
			this.simpleButtonSaveInStdFolder.Click += new EventHandler(this.simpleButtonSaveInStdFolder_Click);
			// 
			// simpleButtonCancel
			// 
			resources.ApplyResources(this.simpleButtonCancel, "simpleButtonCancel");
			this.simpleButtonCancel.DialogResult = DialogResult.Cancel;
			this.simpleButtonCancel.Name = "simpleButtonCancel";
			this.simpleButtonCancel.Click += new EventHandler(this.simpleButtonCancel_Click);
			// 
			// simpleButtonAddToQcJob
			// 
			resources.ApplyResources(this.simpleButtonAddToQcJob, "simpleButtonAddToQcJob");
			this.simpleButtonAddToQcJob.DialogResult = DialogResult.OK;
			this.simpleButtonAddToQcJob.Name = "simpleButtonAddToQcJob";
			this.simpleButtonAddToQcJob.Click += new EventHandler(this.simpleButtonAddToQcJob_Click);
			// 
			// labelControlAvgSampleName
			// 
			resources.ApplyResources(this.labelControlAvgSampleName, "labelControlAvgSampleName");
			this.labelControlAvgSampleName.Name = "labelControlAvgSampleName";
			// 
			// textEditAverageSampleName
			// 
			resources.ApplyResources(this.textEditAverageSampleName, "textEditAverageSampleName");
			this.textEditAverageSampleName.Name = "textEditAverageSampleName";
			// 
			// StandardCloudForm
			// 
			this.AcceptButton = this.simpleButtonAddToQcJob;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.textEditAverageSampleName);
			this.Controls.Add(this.labelControlAvgSampleName);
			this.Controls.Add(this.simpleButtonAddToQcJob);
			this.Controls.Add(this.simpleButtonCancel);
			this.Controls.Add(this.simpleButtonSaveInStdFolder);
			this.Controls.Add(this.splitContainerControl1);
			this.Name = "StandardCloudForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
			this.splitContainerControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupBoxAverage)).EndInit();
			this.groupBoxAverage.ResumeLayout(false);
			this.groupBoxAverage.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxh.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxC.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxL.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxb.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxa.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.xtraTabControlCIELabChart)).EndInit();
			this.xtraTabControlCIELabChart.ResumeLayout(false);
			this.xtraTabCIELab.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.cieLabChart1)).EndInit();
			this.xtraTabSpectra.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textEditAverageSampleName.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

	}
}

/*
 * A dialog lists a job's dependent standards and the physical samples of their result sequences in
 * a grid, and on OK builds a separate SampleDS holding only the chosen samples. Setting Job fills
 * sampleList through UpdateData and binds it to the grid. The OK handler maps selected grid rows
 * back to list entries, renames unnamed selections in the copy, and passes their OIDs to
 * FilterSampleDsByGuids, which removes every other sample together with its spectrum rows. Cancel
 * leaves SampleDS null.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.XtraEditors;
using System.Drawing;
using System.Resources;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.Utils;
using DevExpress.Utils.Extensions;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using C5.Windows.Utils;
using Selratia.XtraGrid;
using Selratia.Images;
using Selratia.Localization.Abstractions;

namespace Selratia.Controls.UI;

/// <summary>
/// Form to pick samples from a job
/// </summary>
public class JobSamplePickerForm : RootForm2
{
	/// <summary>
	/// Constructor to create a new instance of this form
	/// </summary>
	public JobSamplePickerForm()
		: this(false)
	{
	}

	/// <summary>
	/// Holds each dependent standard's entry followed by one entry per result sequence that has a
	/// physical sample; the grid's data source row indexes point into this list.
	/// </summary>
	private readonly IList<SimpleSample> sampleList = new List<SimpleSample>();

	/// <summary>
	/// Constructor to create a new instance of this form
	/// </summary>
	/// <param name="allowMultiSelection">Indicates whether the user can pick multiple samples at once</param>
	public JobSamplePickerForm(bool allowMultiSelection = false)
	{
		InitializeComponent();

		Icon = ImageLoader.Instance.GetQualityControlIcon();

		// Only decides how many rows GetSelectedRows can return in the OK handler.
		gridViewSamples.OptionsSelection.MultiSelect = allowMultiSelection;
	}

	private IJob job;
	/// <summary>
	/// Get the job to be utilized to pick the samples
	/// </summary>
	[DefaultValue(null)]
	public IJob Job
	{
		[System.Diagnostics.DebuggerStepThrough]
		get
		{
			return job;
		}
		[System.Diagnostics.DebuggerStepThrough]
		set
		{
			job = value;
			// The list is rebuilt on every assignment, so setting Job again rebinds the grid.
			UpdateData();
		}
	}

	#region Methods

	private void UpdateData()
	{
		if (DesignMode) return;

		// Cleared before the null check, so setting Job to null leaves an empty list.
		sampleList.Clear();

		if (job == null) return;

		var abbreviationStandard = Literals.Instance["Abbreviation.Standard"];
		var title = Literals.Instance["SAMPLE_PICKER_TITLE"];

		// The localized title is a format string whose placeholder receives the job name.
		Text = string.Format(title, job.Name);

		var dependentStandards = job.DependentStandardEnum;

		while (dependentStandards.MoveNext())
		{
			IDependentStandard dependentStandard = dependentStandards.Current;

			// A standard's row shows the standard abbreviation in the Number column, while its
			// samples show their sequence number; a standard with sequences 1 and 2, both holding
			// samples, yields three rows: the standard, "1" and "2".
			var simpleSample = new SimpleSample(dependentStandard, abbreviationStandard);
			sampleList.Add(simpleSample);

			var resultSequences = job.GetResult(dependentStandard).GetResultSequenceEnum();

			while (resultSequences.MoveNext())
			{
				var resultSeque = resultSequences.Current;

				var sample = resultSeque.PhysicalSample;

				// Sequences without a physical sample get no row, so rows can be fewer than
				// sequences.
				if (sample != null)
				{
					simpleSample = new(sample, resultSeque.Sequence.ToString());
					sampleList.Add(simpleSample);
				}
			}
		}

		gridControlSamples.DataSource = sampleList;
	}

	private SampleDS sampleDS;
	/// <summary>
	/// Get the sample which was picked
	/// </summary>
	[DefaultValue(null)]
	public SampleDS SampleDS
	{
		[System.Diagnostics.DebuggerStepThrough]
		get
		{
			return sampleDS;
		}
	}

	private void simpleButtonCancel_Click(object sender, EventArgs e)
	{
		sampleDS = null;
		DialogResult = DialogResult.Cancel;
		Close();
	}

	private void simpleButtonOK_Click(object sender, EventArgs e)
	{
		var rows = gridViewSamples.GetSelectedRows();
		var selectedSampleGuids = new HashSet<Guid>();

		// With an empty list no copy is built and sampleDS keeps its earlier value, yet the dialog
		// still closes with OK.
		if ((sampleList != null) && (sampleList.Count > 0))
		{
			sampleDS = new();
			// Only the first entry's dataset is copied.
			sampleDS.Merge(sampleList[0].SampleDS);

			for (int i = 0; i < rows.Length; i++)
			{
				// Selected rows are view handles; converting them to data source indexes keeps the
				// lookup right after the user sorts the grid.
				int listIndex = gridViewSamples.GetDataSourceRowIndex(rows[i]);
				var simpleSample = sampleList[listIndex];

				// An unnamed sample takes the job's name in the copy only.
				if (simpleSample.Sample.Name.Length == 0)
				{
					var sampleRow = sampleDS.Sample.FindBySample_OID(simpleSample.Sample.OID);
					if (sampleRow != null)
						sampleRow.Name = job.Name;
				}

				selectedSampleGuids.Add(simpleSample.Sample.OID);
			}

			// AcceptChanges marks the merged rows unchanged before the filter deletes from this copy.
			sampleDS.AcceptChanges();
			// If nothing is selected the set is empty, the filter's outer loop never runs, and the
			// full merged copy is returned.
			JobSamplePickerService.FilterSampleDsByGuids(sampleDS, selectedSampleGuids);
		}

		DialogResult = DialogResult.OK;
		Close();
	}

	#endregion

	#region Event Handling

	private void gridViewSamples_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
	{
		if (e.Column == gridColumnPreviewColor)
		{
			// Paints the colour swatch for the preview column instead of its default cell content.
			DevExpressHelperWin.DrawColorPreview(e);
		}
	}

	#endregion

	#region Dispose

	/// <summary>
	/// Implements the true dispose method
	/// </summary>
	/// <param name="disposing"></param>
	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	#endregion

	#region Initialize Components

	private IContainer components;
	private SimpleButton simpleButtonOK;
	private SimpleButton simpleButtonCancel;
	private Selratia.XtraGrid.SelratiaGridControl gridControlSamples;
	private Selratia.XtraGrid.SelratiaGridView gridViewSamples;
	private Selratia.XtraGrid.ColibriGridColumn gridColumnPassed;
	private Selratia.XtraGrid.ColibriGridColumn gridColumnName;
	private Selratia.XtraGrid.ColibriGridColumn gridColumnPreviewColor;
	private Selratia.XtraGrid.ColibriGridColumn gridColumnNumber;
	private ColibriGridColumn gridColumnDate;
	private ColibriGridColumn gridColumnID;

	private void InitializeComponent()
	{
		ComponentResourceManager resources = new ComponentResourceManager(typeof(JobSamplePickerForm));
		this.simpleButtonOK = new DevExpress.XtraEditors.SimpleButton();
		this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
		this.gridControlSamples = new Selratia.XtraGrid.SelratiaGridControl();
		this.gridViewSamples = new Selratia.XtraGrid.SelratiaGridView();
		this.gridColumnPreviewColor = new Selratia.XtraGrid.ColibriGridColumn();
		this.gridColumnNumber = new Selratia.XtraGrid.ColibriGridColumn();
		this.gridColumnName = new Selratia.XtraGrid.ColibriGridColumn();
		this.gridColumnID = new Selratia.XtraGrid.ColibriGridColumn();
		this.gridColumnDate = new Selratia.XtraGrid.ColibriGridColumn();
		this.gridColumnPassed = new Selratia.XtraGrid.ColibriGridColumn();
		((System.ComponentModel.ISupportInitialize)(this.gridControlSamples)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.gridViewSamples)).BeginInit();
		this.SuspendLayout();
		// 
		// simpleButtonOK
		// 
		resources.ApplyResources(this.simpleButtonOK, "simpleButtonOK");
		this.simpleButtonOK.Name = "simpleButtonOK";
		this.simpleButtonOK.Click += new System.EventHandler(this.simpleButtonOK_Click);
		// 
		// simpleButtonCancel
		// 
		resources.ApplyResources(this.simpleButtonCancel, "simpleButtonCancel");
		this.simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.simpleButtonCancel.Name = "simpleButtonCancel";
		this.simpleButtonCancel.Click += new System.EventHandler(this.simpleButtonCancel_Click);
		// 
		// gridControlSamples
		// 
		resources.ApplyResources(this.gridControlSamples, "gridControlSamples");
		this.gridControlSamples.MainView = this.gridViewSamples;
		this.gridControlSamples.Name = "gridControlSamples";
		this.gridControlSamples.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { this.gridViewSamples });
		// 
		// gridViewSamples
		// 
		this.gridViewSamples.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { this.gridColumnPreviewColor, this.gridColumnNumber, this.gridColumnName, this.gridColumnID, this.gridColumnDate });
		this.gridViewSamples.GridControl = this.gridControlSamples;
		this.gridViewSamples.Name = "gridViewSamples";
		this.gridViewSamples.OptionsBehavior.Editable = false;
		this.gridViewSamples.OptionsView.ShowGroupPanel = false;
		this.gridViewSamples.OptionsView.ShowIndicator = false;
		this.gridViewSamples.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewSamples_CustomDrawCell);
		// 
		// gridColumnPreviewColor
		// 
		this.gridColumnPreviewColor.FieldName = "ColorPreview";
		this.gridColumnPreviewColor.MaxWidth = 50;
		this.gridColumnPreviewColor.MinWidth = 50;
		this.gridColumnPreviewColor.Name = "gridColumnPreviewColor";
		this.gridColumnPreviewColor.OptionsColumn.AllowEdit = false;
		this.gridColumnPreviewColor.OptionsColumn.AllowFocus = false;
		this.gridColumnPreviewColor.OptionsColumn.AllowIncrementalSearch = false;
		this.gridColumnPreviewColor.OptionsColumn.AllowSize = false;
		this.gridColumnPreviewColor.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
		this.gridColumnPreviewColor.OptionsColumn.FixedWidth = true;
		this.gridColumnPreviewColor.OptionsColumn.ReadOnly = true;
		this.gridColumnPreviewColor.OptionsColumn.ShowCaption = false;
		resources.ApplyResources(this.gridColumnPreviewColor, "gridColumnPreviewColor");
		// 
		// gridColumnNumber
		// 
		resources.ApplyResources(this.gridColumnNumber, "gridColumnNumber");
		this.gridColumnNumber.FieldName = "Number";
		this.gridColumnNumber.MaxWidth = 80;
		this.gridColumnNumber.MinWidth = 40;
		this.gridColumnNumber.Name = "gridColumnNumber";
		this.gridColumnNumber.OptionsColumn.AllowEdit = false;
		this.gridColumnNumber.OptionsColumn.AllowFocus = false;
		this.gridColumnNumber.OptionsColumn.ReadOnly = true;
		// 
		// gridColumnName
		// 
		resources.ApplyResources(this.gridColumnName, "gridColumnName");
		this.gridColumnName.FieldName = "Name";
		this.gridColumnName.MinWidth = 50;
		this.gridColumnName.Name = "gridColumnName";
		this.gridColumnName.OptionsColumn.AllowEdit = false;
		this.gridColumnName.OptionsColumn.AllowFocus = false;
		this.gridColumnName.OptionsColumn.ReadOnly = true;
		// 
		// gridColumnID
		// 
		resources.ApplyResources(this.gridColumnID, "gridColumnID");
		this.gridColumnID.FieldName = "ID";
		this.gridColumnID.MinWidth = 40;
		this.gridColumnID.Name = "gridColumnID";
		this.gridColumnID.OptionsColumn.AllowEdit = false;
		this.gridColumnID.OptionsColumn.AllowFocus = false;
		this.gridColumnID.OptionsColumn.ReadOnly = true;
		// 
		// gridColumnDate
		// 
		resources.ApplyResources(this.gridColumnDate, "gridColumnDate");
		this.gridColumnDate.FieldName = "Date";
		this.gridColumnDate.MinWidth = 50;
		this.gridColumnDate.Name = "gridColumnDate";
		this.gridColumnDate.OptionsColumn.AllowEdit = false;
		this.gridColumnDate.OptionsColumn.AllowFocus = false;
		this.gridColumnDate.OptionsColumn.ReadOnly = true;
		// 
		// gridColumnPassed
		// 
		resources.ApplyResources(this.gridColumnPassed, "gridColumnPassed");
		this.gridColumnPassed.FieldName = "Passed";
		this.gridColumnPassed.Name = "gridColumnPassed";
		this.gridColumnPassed.OptionsColumn.AllowEdit = false;
		this.gridColumnPassed.OptionsColumn.AllowFocus = false;
		this.gridColumnPassed.OptionsColumn.AllowSize = false;
		this.gridColumnPassed.OptionsColumn.FixedWidth = true;
		this.gridColumnPassed.OptionsColumn.ReadOnly = true;
		// 
		// JobSamplePickerForm
		// 
		this.AcceptButton = this.simpleButtonOK;
		this.Appearance.Options.UseBackColor = true;
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.CancelButton = this.simpleButtonCancel;
		this.Controls.Add(this.gridControlSamples);
		this.Controls.Add(this.simpleButtonCancel);
		this.Controls.Add(this.simpleButtonOK);
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "JobSamplePickerForm";
		this.ShowInTaskbar = false;
		this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
		((System.ComponentModel.ISupportInitialize)(this.gridControlSamples)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.gridViewSamples)).EndInit();
		this.ResumeLayout(false);

	}

	#endregion

}

#region Internal Class

internal class SimpleSample
{
	private readonly ISample sample;
	private readonly string number;

	public SimpleSample(ISample sample, string number)
	{
		this.sample = sample;
		this.number = number;
	}

	public SampleDS SampleDS
	{
		// The as cast yields null when the row's dataset is not a SampleDS.
		get { return sample.SampleRow.Table.DataSet as SampleDS; }
	}

	public string ColorPreview
	{
		[System.Diagnostics.DebuggerStepThrough]
		get
		{
			return sample.ColorPreview;
		}
	}

	public string Name
	{
		get
		{
			var name = sample.Name;
			// A null or empty name falls back to the creation date text.
			if (string.IsNullOrEmpty(name))
				name = sample.CreationDateAsString;
			return name;
		}
	}

	public string ID
	{
		[System.Diagnostics.DebuggerStepThrough]
		get
		{
			return sample.ID;
		}
	}

	public string Date
	{
		get
		{
			return sample.ModificationDateAsString;
		}
	}

	public string Number
	{
		[System.Diagnostics.DebuggerStepThrough]
		get
		{
			return number;
		}
	}

	public ISample Sample
	{
		[System.Diagnostics.DebuggerStepThrough]
		get
		{
			return sample;
		}
	}
}

/// <summary>
/// Extracted service class for sample dataset filtering.
/// </summary>
public class JobSamplePickerService
{
	public static void FilterSampleDsByGuids(SampleDS sampleDs, ISet<Guid> guids)
	{
		// Runs once per selected OID, and each pass rescans every sample row; after the first pass
		// no unselected rows remain to delete.
		for (var i = 0; i < guids.Count; i++)
		{
			// Walks backwards because AcceptChanges after each delete removes the row and shifts
			// the rows behind it.
			for (var j = sampleDs.Sample.Count - 1; j >= 0; j--)
			{
				SampleDS.SampleRow sample = sampleDs.Sample[j];
				if (!guids.Contains(sample.Sample_OID))
				{
					SampleDS.Sample_SpectrumRow[] sampleSpecRows = sample.GetSample_SpectrumRows();
					if (sampleSpecRows.Length > 0)
					{
						foreach (var sampleSpecRow in sampleSpecRows)
						{
							SampleDS.SpectrumRow[] specRows = sampleSpecRow.GetSpectrumRows();
							if (specRows.Length > 0)
							{
								// Deletion goes from the leaves upward: rows under each spectrum,
								// then the spectra, then the link row, then the sample.
								Array.ForEach(specRows, r =>
								{
									r.GetSpectrumRows().ForEach(s =>
									{
										s.Delete();
									});
								});
								Array.ForEach(specRows, r =>
								{
									r.Delete();
								});
							}
							sampleSpecRow.Delete();
						}
					}
					sample.Delete();
					// Accepting here detaches the deleted sample, so the table's Count shrinks as
					// the loop proceeds.
					sampleDs.AcceptChanges();
				}
			}
		}
	}
}

#endregion

using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Localization.Abstractions;
using Selratia.XtraGrid;

namespace Selratia.Spectrometer.Legacy.UI;

/// <summary>
/// The measure screen's sample list when it measures for a job: each reading becomes a physical
/// sample in the AssignSampleContainer of the job's multi-colour sample (MultiColorSampleIndex),
/// checked at the first dependent standard that has none yet. The rows are the container's
/// Items; SampleListChanged passes their ListChanged on with the list as sender.
/// </summary>
public class SampleAssignmentControl : DevExpress.XtraEditors.XtraUserControl
{
	private readonly SelratiaGridControl gridControl = new();
	private readonly SelratiaGridView gridView = new();
	private IJob? job;
	private int multiColorSampleIndex = -1;
	private AssignSampleContainer? assignSampleContainer;
	private AssignSample? currentSample;

	public event ListChangedEventHandler? SampleListChanged;

	public SampleAssignmentControl()
	{
		gridControl.MainView = gridView;
		gridControl.Dock = DockStyle.Fill;
		gridControl.Name = "gridControl";
		gridView.Columns.AddVisible("SampleNumber", "#").OptionsColumn.AllowEdit = false;
		gridView.Columns.AddVisible("SampleName", LiteralsResx.NAME);
		gridView.Columns.AddVisible("Passed").OptionsColumn.AllowEdit = false;
		gridView.Columns.AddVisible("Error").OptionsColumn.AllowEdit = false;
		Controls.Add(gridControl);
	}

	[DefaultValue(null)]
	public string[]? ProposedNames { get; set; }

	[DefaultValue(null)]
	public string? AllCategories { get; set; }

	[DefaultValue(null)]
	public string? InactiveCategories { get; set; }

	[DefaultValue(null)]
	public IJob? Job
	{
		[DebuggerStepThrough]
		get => job;
		set
		{
			job = value;
			LoadContainer();
		}
	}

	[DefaultValue(-1)]
	public int MultiColorSampleIndex
	{
		[DebuggerStepThrough]
		get => multiColorSampleIndex;
		set
		{
			multiColorSampleIndex = value;
			if (job is not null) LoadContainer();
		}
	}

	public AssignSampleContainer? AssignSampleContainer => assignSampleContainer;

	/// <summary>Rows in the list (the samples already assigned count too).</summary>
	public int NumberOfSamples => assignSampleContainer?.Items.Count ?? 0;

	public int NumberOfStandards => assignSampleContainer?.DependentStandards.Count ?? 0;

	/// <summary>The assignment as a DataSet: the Assignment table and the assigned samples.</summary>
	public SampleBO AssignedSampleDs => assignSampleContainer is not null ? assignSampleContainer.GetSampleDS() : new SampleBO();

	/// <summary>Writes the checked rows back to the job's multi-colour sample.</summary>
	public List<IResultSequence> CollectData()
	{
		gridView.CloseEditor();
		return assignSampleContainer is not null ? assignSampleContainer.AcceptAssignment() : new List<IResultSequence>();
	}

	/// <summary>
	/// The first reading of a sample adds a row (named from ProposedNames by the row count, else
	/// its number); later readings of the same sample replace its averaged spectrum.
	/// </summary>
	public void UpdateOrAddSpectrum(SpectrumBO spOverWhiteAverage, SpectrumBO spOverBlackAverage)
	{
		if (assignSampleContainer is null) return;

		if (spOverBlackAverage.Count > 0 && spOverWhiteAverage.Count == 0)
		{
			spOverWhiteAverage = spOverBlackAverage;
			spOverBlackAverage = new SpectrumBO();
		}

		if (spOverWhiteAverage.Spectrum.Count == 0) return;

		if (currentSample is null)
		{
			var count = assignSampleContainer.Items.Count;
			var sample = ColibriBusinessObjectFactory.CreatePhysicalSample();
			sample.Name = ProposedNames is not null && ProposedNames.Length > count
				? ProposedNames[count]
				: (count + 1).ToString(CultureInfo.CurrentUICulture);
			sample.SpectrumMeasCollection.AddMeasurement(spOverWhiteAverage).AddOverBlackMeasurement(spOverBlackAverage);
			sample.CalculateLabAndColorPreview(true);
			currentSample = assignSampleContainer.AddSample(sample, FirstFreeColumn());
			gridView.FocusedRowHandle = 0;
		}
		else
		{
			currentSample.UpdateSpectrum(spOverWhiteAverage).AddOverBlackMeasurement(spOverBlackAverage);
			currentSample.Sample.CalculateLabAndColorPreview(true);
			assignSampleContainer.Items.FireChangeEvent(currentSample);
		}
	}

	/// <summary>Merges the sample data the driver added at the end of a reading into the current row.</summary>
	public void EndMeasure(SpectrumBO spectrum)
	{
		if (currentSample is null || spectrum.SampleBO is null) return;
		if (spectrum.SampleBO.Sample_Spectrum_Ext.Count == 0 && spectrum.SampleBO.Sample_Spectrum.Count == 0) return;
		if (currentSample.Sample is not SampleImpl { SampleBO: SampleBO sampleBo }) return;

		if (spectrum.SampleBO.Sample_Spectrum_Ext.Count > 0)
		{
			sampleBo.Sample_Spectrum_Ext.Merge(spectrum.SampleBO.Sample_Spectrum_Ext);
		}

		if (spectrum.SampleBO.Sample_Spectrum.Count > 0)
		{
			sampleBo.Sample_Spectrum.Merge(spectrum.SampleBO.Sample_Spectrum);
		}
	}

	public void SetCurrentSampleToNone() => currentSample = null;

	private int FirstFreeColumn()
	{
		for (var i = 0; i < assignSampleContainer!.DependentStandards.Count; i++)
		{
			if (assignSampleContainer.GetCheckedAssignSample(i) is null) return i;
		}

		return AssignSample.CheckedIndexNoCheck;
	}

	private void LoadContainer()
	{
		if (assignSampleContainer is not null)
		{
			assignSampleContainer.Items.ListChanged -= Items_ListChanged;
		}

		currentSample = null;
		assignSampleContainer = job is not null ? AssignSampleContainer.GetAssignSampleList(job, multiColorSampleIndex) : null;
		if (assignSampleContainer is not null)
		{
			assignSampleContainer.Items.ListChanged += Items_ListChanged;
		}

		gridControl.DataSource = assignSampleContainer?.Items;
	}

	private void Items_ListChanged(object? sender, ListChangedEventArgs e)
	{
		if (e.ListChangedType == ListChangedType.ItemDeleted && currentSample is not null && !assignSampleContainer!.Items.Contains(currentSample))
		{
			currentSample = null;
		}

		SampleListChanged?.Invoke(sender, e);
	}
}

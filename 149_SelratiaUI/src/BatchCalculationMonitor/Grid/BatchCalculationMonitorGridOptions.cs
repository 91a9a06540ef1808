/*
 * Turns an observable list of recipe calculation tasks into grid rows. Every change to the source
 * list rebuilds all the rows from scratch, and Dispose unhooks that handler. The constructor
 * starts with an empty row list and does not fill it, so rows first appear when the source list
 * first changes.
 */
namespace Selratia.Ui.BatchCalculationMonitor.Grid;

using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using Selratia.Domain.DbEntities.ColibriTasks;
using Selratia.Framework.Collections;
using Selratia.Ui.Grid.uiGrid;

internal sealed class BatchCalculationMonitorGridOptions : GenericAbstractGridOptions<BatchCalculationMonitorData>, IDisposable
{
	private readonly ImprovedObservableCollection<RecipeCalculationTask> recipeCalculationTasks;
	private ImprovedObservableCollection<BatchCalculationMonitorData> privateData;

	public BatchCalculationMonitorGridOptions(ObservableCollection<ColumnDefiniton> columnDefinitions, ImprovedObservableCollection<RecipeCalculationTask> data)
		: base(columnDefinitions)
	{
		this.recipeCalculationTasks = data;
		this.data = new ImprovedObservableCollection<BatchCalculationMonitorData>();
		data.CollectionChanged += this.CreateUiData;
	}

	public override ImprovedObservableCollection<BatchCalculationMonitorData> data
	{
		get 
		{
			return this.privateData; 
		} 
			
		set 
		{
			this.SetValue(value: value, field: ref this.privateData);
		} 
	}


	/// <summary>
	/// The rows are cleared first and then added in one AddRange call, so the grid ends with
	/// exactly one row per task, in source order.
	/// </summary>
	private void CreateUiData(object sender, NotifyCollectionChangedEventArgs e)
	{
		this.data.Clear();
		var newElements = new System.Collections.Generic.List<BatchCalculationMonitorData>();
		foreach (var recipeCalculationTask in this.recipeCalculationTasks)
		{
			var toAdd = new BatchCalculationMonitorData(recipeCalculationTask.Oid,
				recipeCalculationTask.ColibriTaskStatus.DisplayName,
				recipeCalculationTask.Name,
				recipeCalculationTask.ColibriUser,
				recipeCalculationTask.LocalTimeStarted,
				recipeCalculationTask.LocalTimeFinished,
				recipeCalculationTask.RecipeCalculationTaskResult?.RecipeCalculationTimeEstimate,
				recipeCalculationTask.IsCancellable,
				recipeCalculationTask.IsDeletable);
			newElements.Add(toAdd);
		}
		
		this.data.AddRange(newElements);
	}


	public void Dispose()
	{
		this.recipeCalculationTasks.CollectionChanged -= this.CreateUiData;
	}
}

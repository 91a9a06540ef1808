/*
 * Backs an editable gridster tab in the layout wizard. Init supplies the data context, the page
 * item and the add and remove handlers. CreateContentViewModel then builds one GridsterViewModel
 * with all editing controls shown, caches it, and returns the same instance on later calls.
 * DeleteContentViewModel writes the current grid back into the page item through the item service
 * and drops the cache, so the next creation rebuilds from the stored items.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.DataContext;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Ui.Gridster.Models;
using Selratia.Ui.Gridster.ViewModels;
using ObriLin.Core;
using Selratia.Framework.Architecture;
using Selratia.Ui.ColorQualityEditor.Service;
using Selratia.Ui.TabMenu.Models;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;

namespace Selratia.Ui.ColorQualityEditor.Models.Tabs;

public class ColorQualityWizardTabSubMenuModel : TabSubMenuModel
{
	public ColorQualityWizardTabSubMenuModel(TabModel parent, int newIndex, String newTitle, JobGridsterItemService jobGridsterItemService)
		: base(parent, newIndex, newTitle)
	{
		this.jobGridsterItemService = jobGridsterItemService;
	}

	/// <summary>
	/// All four arguments are checked before any field is set. CreateContentViewModel needs every
	/// one of them.
	/// </summary>
	public void Init(IColibriDataContext newColibriDataContext, JobLayoutPageItem newJobLayoutPageItem,
		AddGridsterElementHandler newAddGridsterElementHandler, RemoveGridsterElementHandler newRemoveGridsterElementHandler)
	{
		Check.ArgumentNullCheck(newColibriDataContext, nameof(newColibriDataContext), nameof(Init));
		Check.ArgumentNullCheck(newJobLayoutPageItem, nameof(newJobLayoutPageItem), nameof(Init));
		Check.ArgumentNullCheck(newAddGridsterElementHandler, nameof(newAddGridsterElementHandler), nameof(Init));
		Check.ArgumentNullCheck(newRemoveGridsterElementHandler, nameof(newRemoveGridsterElementHandler), nameof(Init));

		colorQualityDataContext = newColibriDataContext;
		jobLayoutPageItem = newJobLayoutPageItem;
		onGridsterElementAdded = newAddGridsterElementHandler;
		onGridsterElementRemoved = newRemoveGridsterElementHandler;
	}

	[DoNotSerializeToUi]
	public Guid JobLayoutTabTypeOid
	{
		get { return jobLayoutTabTypeOid; }
		set { SetValue(ref jobLayoutTabTypeOid, value); }
	}

	public override RamphastosViewModel CreateContentViewModel()
	{
		// Throws NullReferenceException while any value from Init is still missing.
		if (jobLayoutPageItem == null
		    || colorQualityDataContext == null
		    || onGridsterElementAdded == null
		    || onGridsterElementRemoved == null)
		{
			throw new NullReferenceException();
		}

		// Returning the cached instance keeps edits made in the grid across repeated calls until
		// DeleteContentViewModel clears the cache.
		if(gridsterViewModel != null)
			return gridsterViewModel;

		JobLayoutTabType? jobLayoutTabType = JobLayoutTabType.TryGetFromGuid(jobLayoutTabTypeOid);

		if (jobLayoutTabType == null)
		{
			throw new InvalidOperationException($"Unknown job layout tab type '{jobLayoutTabTypeOid}'.");
		}

		// The handlers from Init go into the constructor; the non-wizard tab model uses the
		// parameterless form instead.
		gridsterViewModel = new GridsterViewModel(onGridsterElementAdded, onGridsterElementRemoved);
		gridsterViewModel.ShowAddElementButton = true;
		gridsterViewModel.ShowGridTypeSelection = true;
		gridsterViewModel.ShowRemoveElementButtons = true;
		gridsterViewModel.ShowLockGridster = true;
		gridsterViewModel.ShowUnlockGridster = true;
		gridsterViewModel.ShowClearGridster = true;
		gridsterViewModel.ShowResetGridster = true;
		gridsterViewModel.SelectedGridsterGridType = jobLayoutPageItem.GridsterGridType;

		// Uses the widget-chooser variant of the item service, still limited to the widget types
		// the tab type authorizes.
		var gridsterItems = jobGridsterItemService.CreateGridsterItemsWidgetChooser(
			jobLayoutPageItem.JobGridsterItems,
			colorQualityDataContext,
			new List<WidgetType>(jobLayoutTabType.AuthorizedWidgets()));

		gridsterViewModel.GridsterItems = new Framework.Collections.ImprovedObservableCollection<GridsterItem>(gridsterItems);

		return gridsterViewModel;
	}

	public override void DeleteContentViewModel()
	{
		// The copy must run before the field is cleared, because it reads gridsterViewModel and
		// returns early when that field is null.
		CopyGridsterViewModelToJobLayoutPageItem();

		this.gridsterViewModel = null;
	}

	/// <summary>
	/// Does nothing when no view model is cached. Otherwise it passes the page item, this tab's
	/// Title and the grid to the item service. A cached view model exists only after Init, which is
	/// why the page item can be used with the null-forgiving operator.
	/// </summary>
	public void CopyGridsterViewModelToJobLayoutPageItem()
	{
		if (gridsterViewModel == null)
		{
			return;
		}

		jobGridsterItemService.CopyGridsterViewModelToJobLayoutPageItem(jobLayoutPageItem!, Title, gridsterViewModel);
	}

	/// <summary>
	/// Returns the page item set by Init. Before Init this returns null, despite the non-nullable
	/// return type.
	/// </summary>
	public JobLayoutPageItem JobLayoutPageItem()
	{
		return jobLayoutPageItem!;
	}

	public override void Dispose()
	{
	}

	private readonly JobGridsterItemService jobGridsterItemService;
	private IColibriDataContext? colorQualityDataContext;
	private JobLayoutPageItem? jobLayoutPageItem;

	private AddGridsterElementHandler? onGridsterElementAdded;
	private RemoveGridsterElementHandler? onGridsterElementRemoved;
	private GridsterViewModel? gridsterViewModel;
	private Guid jobLayoutTabTypeOid;
}

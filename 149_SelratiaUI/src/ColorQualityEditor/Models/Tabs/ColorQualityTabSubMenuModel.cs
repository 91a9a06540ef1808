/*
 * Builds the gridster content of one color quality tab from a stored job layout page. Init must
 * supply the data context and the page item before CreateContentViewModel is called. The tab type
 * looked up from JobLayoutTabTypeOid limits which widget types the item service may place. Each
 * call builds a new GridsterViewModel with none of the editing controls set, and both delete and
 * dispose do nothing.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.DataContext;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Ui.Gridster.ViewModels;
using ObriLin.Core;
using Selratia.Framework.Architecture;
using Selratia.Ui.ColorQualityEditor.Service;
using Selratia.Ui.TabMenu.Models;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;

namespace Selratia.Ui.ColorQualityEditor.Models.Tabs;

public class ColorQualityTabSubMenuModel : TabSubMenuModel
{
	public ColorQualityTabSubMenuModel(TabModel parent, int newIndex, string newTitle, JobGridsterItemService jobGridsterItemService)
		:base(parent, newIndex, newTitle)
	{
		this.jobGridsterItemService = jobGridsterItemService;
	}

	/// <summary>
	/// Both arguments are checked before either field is assigned, so a failing call leaves any
	/// earlier values in place.
	/// </summary>
	public void Init(IColibriDataContext newColibriDataContext, JobLayoutPageItem newJobLayoutPageItem)
	{
		Check.ArgumentNullCheck(newColibriDataContext, nameof(newColibriDataContext), nameof(Init));
		Check.ArgumentNullCheck(newJobLayoutPageItem, nameof(newJobLayoutPageItem), nameof(Init));

		colorQualityDataContext = newColibriDataContext;
		jobLayoutPageItem = newJobLayoutPageItem;
	}

	[DoNotSerializeToUi]
	public Guid JobLayoutTabTypeOid
	{
		get { return jobLayoutTabTypeOid; }
		set { SetValue(ref jobLayoutTabTypeOid, value); }
	}

	public override RamphastosViewModel CreateContentViewModel()
	{
		// Calling this before Init throws NullReferenceException here, before any lookup is done.
		if (colorQualityDataContext == null
		    || jobLayoutPageItem == null)
		{
			throw new NullReferenceException();
		}

		// An Oid that matches no known tab type is reported with its value in the exception
		// message.
		JobLayoutTabType? jobLayoutTabType = JobLayoutTabType.TryGetFromGuid(jobLayoutTabTypeOid);

		if (jobLayoutTabType == null)
		{
			throw new InvalidOperationException($"Unknown job layout tab type '{jobLayoutTabTypeOid}'.");
		}

		GridsterViewModel gridsterViewModel = new GridsterViewModel
																						{
																							SelectedGridsterGridType = jobLayoutPageItem.GridsterGridType
																						};

		// Only widget types authorized for this tab type are passed on, so the item service is
		// limited to that set.
		var gridsterItems = jobGridsterItemService.CreateGridsterItems(
			jobLayoutPageItem.JobGridsterItems,
			colorQualityDataContext,
			new List<WidgetType>(jobLayoutTabType.AuthorizedWidgets()));

		gridsterViewModel.GridsterItems = new Framework.Collections.ImprovedObservableCollection<Gridster.Models.GridsterItem>(gridsterItems);

		return gridsterViewModel;
	}

	public override void DeleteContentViewModel()
	{
	}

	public override void Dispose()
	{
	}

	private readonly JobGridsterItemService jobGridsterItemService;
	private IColibriDataContext? colorQualityDataContext;
	private JobLayoutPageItem? jobLayoutPageItem;
	private Guid jobLayoutTabTypeOid;
}

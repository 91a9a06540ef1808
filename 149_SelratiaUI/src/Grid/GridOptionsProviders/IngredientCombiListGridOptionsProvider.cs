/*
 * Defines the grid for ingredient combination list previews, with five columns: name, colorant
 * set, colour group combinations, ingredient combinations and modification date. The provider also
 * sets its own grid options instead of the shared base settings.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Grid.uiGrid;

namespace Selratia.Ui.Grid.GridOptionsProviders;

public class IngredientCombiListGridOptionsProvider : GridOptionsProvider<IngredientCombiListPreview>
{
	public IngredientCombiListGridOptionsProvider
	(
		IColibriLoggerSingleton logger,
		IPropertyTypeCache propertyTypeCache,
		FilterOptionFactory filterOptionFactory
	) : base(logger, propertyTypeCache, filterOptionFactory)
	{
	}

	/// <summary>
	/// The order of the list is the column order. Two columns carry an initial ascending sort:
	/// colorant set with priority 0 and name with priority 1, so rows are ordered by colorant set
	/// first and by name within each set.
	/// </summary>
	public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
	{
		var colDefs = new ImprovedObservableCollection<ColumnDefiniton>();

		colDefs.Add(new ColumnDefiniton
		{
			name = nameof(IngredientCombiListPreview.Name),
			displayName = LiteralsResx.NAME,
			enableSorting = true,
			enableColumnMenu = false,
			sort = new SortOptions
			{
				SortDirection = SortOptions.Direction.Ascending,
				priority = 1
			}
		});

		colDefs.Add(new ColumnDefiniton
		{
			name = nameof(IngredientCombiListPreview.ColorantSetName),
			displayName = LiteralsResx.COLORANTSET,
			enableSorting = true,
			enableColumnMenu = false,
			sort = new SortOptions
			{
				SortDirection = SortOptions.Direction.Ascending,
				priority = 0
			}
		});
		colDefs.Add(new ColumnDefiniton
		{
			name = nameof(IngredientCombiListPreview.ColorGroupCombisString),
			displayName = LiteralsResx.ColorGroupCombinations,
			enableSorting = true,
			enableColumnMenu = false
		});
		colDefs.Add(new ColumnDefiniton
		{
			name = nameof(IngredientCombiListPreview.IngredientCombisString),
			displayName = LiteralsResx.IngredientCombinations,
			enableSorting = true,
			enableColumnMenu = false
		});
		// The date data type and the date-time sorting algorithm make this column sort by date
		// rather than by the default comparison.
		colDefs.Add(new ColumnDefiniton
		{
			name = nameof(IngredientCombiListPreview.ModificationDate),
			displayName = LiteralsResx.MODIFICATION_DATE,
			DataType = UiGridDataType.Date,
			SortingAlgorithmType = UiGridSortingAlgorithmType.DateTimeSorting,
			enableSorting = true,
			enableColumnMenu = false,
		});
		return colDefs;
	}

	/// <summary>
	/// Builds the options directly instead of calling base.GetGridOptions. The grid menu is off,
	/// and the vertical scrollbar appears only when needed. Settings the base applies, such as
	/// noUnselect, column moving, the horizontal scrollbar and the search result visibility step,
	/// are not set here. Null data still becomes an empty collection.
	/// </summary>
	public override GridOptions<IngredientCombiListPreview> GetGridOptions(ImprovedObservableCollection<IngredientCombiListPreview> data = null)
	{
		data ??= [];
		return new GridOptions<IngredientCombiListPreview>(this.GetColumnDefinitions(), data)
		{
			enableGridMenu = false,
			enableExpandable = false,
			flatEntityAccess = false,
			fastWatch = true,
			excessRows = 30,
			enableColumnResizing = true,
			enableRowHeaderSelection = false,
			enableRowSelection = true,
			multiSelect = true,
			enableFiltering = true,
			modifierKeysToMultiSelect = true,
			enableVerticalScrollbar = GridOptions<IngredientCombiListPreview>.ScrollConstants.WhenNeeded,
			rowTemplate = "ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/doubleClickRowTemplate.html",
		};
	}
}

/*
 * Defines the grid for recipe ingredient rows, generic over the ingredient type. Two closed
 * subclasses only pass their dependencies through for recipe and job recipe ingredients.
 * GetColumnDefinitions assembles the full column set from private factory methods, several of them
 * hidden, while GetGridOptionsForPhysical produces a reduced four-column layout. Amount columns
 * sum their values into a footer formatted to three decimals, and that footer shows because the
 * GetGridOptions override turns it on over the base settings.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Ui.ProductionAssessment.Models;

namespace Selratia.Ui.Grid.GridOptionsProviders;

/// <summary>
/// Adds nothing beyond the constructor; all columns and options come from the generic base.
/// </summary>
public class RecipeIngredientUiModelGridOptionsProvider : IngredientUiModelGridOptionsProvider<RecipeIngredient>
{
	public RecipeIngredientUiModelGridOptionsProvider
	(
		IColibriLoggerSingleton logger,
		IPropertyTypeCache propertyTypeCache,
		FilterOptionFactory filterOptionFactory
	) : base(logger, propertyTypeCache, filterOptionFactory) { }
}

public class JobRecipeIngredientUiModelGridOptionsProvider : IngredientUiModelGridOptionsProvider<Domain.DbEntities.ColorQualityAggregate.JobRecipeIngredient>
{
	public JobRecipeIngredientUiModelGridOptionsProvider
	(
		IColibriLoggerSingleton logger,
		IPropertyTypeCache propertyTypeCache,
		FilterOptionFactory filterOptionFactory
	) : base(logger, propertyTypeCache, filterOptionFactory) { }
}

public class IngredientUiModelGridOptionsProvider<TIngredient> : GridOptionsProvider<IngredientUiModel<TIngredient>>
	where TIngredient : class, IRecipeIngredient
{
	public IngredientUiModelGridOptionsProvider
	(
		IColibriLoggerSingleton logger,
		IPropertyTypeCache propertyTypeCache,
		FilterOptionFactory filterOptionFactory
	) : base(logger, propertyTypeCache, filterOptionFactory) { }

	/// <summary>
	/// The order of these calls is the column order. Product code, last physical amount, its
	/// addition, fix and remove start hidden. That leaves colour preview, sequence, name, physical,
	/// predicted and addition visible at first.
	/// </summary>
	public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
	{
		var colDefs = new ImprovedObservableCollection<ColumnDefiniton>();

		colDefs.Add(GetColorPreviewColumn());
		colDefs.Add(GetSequenceColumn());
		colDefs.Add(GetIngredientNameColumn());
		colDefs.Add(GetProductCodeColumn());
		colDefs.Add(GetLastPhysicalAmountInUserUnitsColumn());
		colDefs.Add(GetAdditionPhysicalAmountInUserUnitsColumn());
		colDefs.Add(GetPhysicalAmountInUserUnitsColumn());
		colDefs.Add(GetPredictedAmountInUserUnitsColumn());
		colDefs.Add(GetAdditionAmountInUserUnitsColumn());
		colDefs.Add(GetFixColumn());
		colDefs.Add(GetRemoveButtonColumn());

		return colDefs;
	}

	/// <summary>
	/// Calls the overridden GetGridOptions, so the footer and scrollbar settings apply. It then
	/// discards the full column list built there and substitutes the four physical columns.
	/// </summary>
	public virtual GridOptions<IngredientUiModel<TIngredient>> GetGridOptionsForPhysical(ImprovedObservableCollection<IngredientUiModel<TIngredient>> data = null)
	{
		var options = this.GetGridOptions(data);
		options.columnDefs = GetColumnDefinitonsForPhysical();
		return options;
	}

	/// <summary>
	/// Each factory method creates a new ColumnDefiniton, so these instances are not shared with
	/// the full column list or with earlier calls.
	/// </summary>
	public ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitonsForPhysical()
	{
		var colDefs = new ImprovedObservableCollection<ColumnDefiniton>
		{
			GetColorPreviewColumn(),
			GetSequenceColumn(),
			GetIngredientNameColumn(),
			GetPhysicalAmountInUserUnitsColumn()
		};

		return colDefs;
	}
	/// <summary>
	/// Sum aggregation with the label hidden puts a bare total under the column. The same
	/// three-decimal filter formats both cells and footer, so the two match.
	/// </summary>
	private static ColumnDefiniton GetAdditionAmountInUserUnitsColumn()
	{
		return new ColumnDefiniton
		{
			name = "AdditionAmountInUserUnits",
			displayName = "+",
			enableSorting = true,
			enableColumnMenu = false,
			enableFiltering = false,
			DataType = UiGridDataType.Number,
			aggregationType = UiGridConstants.AggregationTypes.Sum,
			aggregationHideLabel = true,
			maxWidth = 120,
			cellFilter = UiGridConstants.NumberFilter(decimals: 3),
			footerCellFilter = UiGridConstants.NumberFilter(decimals: 3)
		};
	}
	/// <summary>
	/// Built like the addition column, but its header shows the predicted label.
	/// </summary>
	private static ColumnDefiniton GetPredictedAmountInUserUnitsColumn()
	{
		return new ColumnDefiniton
		{
			name = "PredictedAmountInUserUnits",
			displayName = LiteralsResx.Predicted2,
			enableSorting = true,
			enableColumnMenu = false,
			enableFiltering = false,
			DataType = UiGridDataType.Number,
			aggregationType = UiGridConstants.AggregationTypes.Sum,
			aggregationHideLabel = true,
			maxWidth = 120,
			cellFilter = UiGridConstants.NumberFilter(decimals: 3),
			footerCellFilter = UiGridConstants.NumberFilter(decimals: 3)
		};
	}
	private static ColumnDefiniton GetPhysicalAmountInUserUnitsColumn()
	{
		return new ColumnDefiniton
		{
			name = "PhysicalAmountInUserUnits",
			displayName = LiteralsResx.Physical,
			enableSorting = true,
			enableColumnMenu = false,
			enableFiltering = false,
			DataType = UiGridDataType.Number,
			aggregationType = UiGridConstants.AggregationTypes.Sum,
			aggregationHideLabel = true,
			maxWidth = 120,
			cellFilter = UiGridConstants.NumberFilter(decimals: 3),
			footerCellFilter = UiGridConstants.NumberFilter(decimals: 3)
		};
	}
	/// <summary>
	/// Hidden by default; it sums and formats like the other amount columns.
	/// </summary>
	private static ColumnDefiniton GetLastPhysicalAmountInUserUnitsColumn()
	{
		return new ColumnDefiniton
		{
			name = "LastPhysicalAmountInUserUnits",
			displayName = LiteralsResx.LastRecipe,
			enableSorting = true,
			enableColumnMenu = false,
			enableFiltering = false,
			DataType = UiGridDataType.Number,
			aggregationType = UiGridConstants.AggregationTypes.Sum,
			aggregationHideLabel = true,
			maxWidth = 120,
			cellFilter = UiGridConstants.NumberFilter(decimals: 3),
			footerCellFilter = UiGridConstants.NumberFilter(decimals: 3),
			visible = false,
		};
	}
	/// <summary>
	/// The only editable amount column: editing starts on focus and uses the editable number cell
	/// template. It binds to LastPhysicalAdditionAmountInUserUnits and is hidden by default.
	/// </summary>
	private static ColumnDefiniton GetAdditionPhysicalAmountInUserUnitsColumn()
	{
		return new ColumnDefiniton
		{
			name = "LastPhysicalAdditionAmountInUserUnits",
			displayName = "+",
			enableSorting = true,
			enableColumnMenu = false,
			enableFiltering = false,
			DataType = UiGridDataType.Number,
			aggregationType = UiGridConstants.AggregationTypes.Sum,
			aggregationHideLabel = true,
			maxWidth = 120,
			cellFilter = UiGridConstants.NumberFilter(decimals: 3),
			footerCellFilter = UiGridConstants.NumberFilter(decimals: 3),
			enableCellEditOnFocus = true,
			enableCellEdit = true,
			editableCellTemplate = "ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/editableNumberCell.html",
			visible = false,
		};
	}

	/// <summary>
	/// Renders through the raw cell with tooltip template, which the product code column also uses.
	/// </summary>
	private static ColumnDefiniton GetIngredientNameColumn()
	{
		return new ColumnDefiniton
		{
			name = "IngredientName",
			displayName = LiteralsResx.NAME,
			enableSorting = true,
			aggregationHideLabel = true,
			cellTemplate = "ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/rawCellWithTooltip.html",
			enableColumnMenu = false,
			enableFiltering = false
		};
	}

	private static ColumnDefiniton GetProductCodeColumn()
	{
		return new ColumnDefiniton
		{
			name = "ProductCode",
			displayName = LiteralsResx.PRODUCT_CODE,
			enableSorting = true,
			cellTemplate = "ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/rawCellWithTooltip.html",
			enableColumnMenu = false,
			enableFiltering = true,
			visible = false
		};
	}


	/// <summary>
	/// An ascending sort with priority 0 makes sequence the initial row order. The 25-pixel cap
	/// keeps the column narrow.
	/// </summary>
	private static ColumnDefiniton GetSequenceColumn()
	{
		return new ColumnDefiniton
		{
			name = "Sequence",
			displayName = LiteralsResx.SEQUENCE,
			headerTooltip = LiteralsResx.SEQUENCE,
			enableSorting = true,
			enableColumnMenu = false,
			enableFiltering = false,
			maxWidth = 25,
			sort = new SortOptions
			{
				SortDirection = SortOptions.Direction.Ascending,
				priority = 0
			}
		};
	}

	/// <summary>
	/// Uses the shared base width cap of 31 and can be neither resized nor sorted. Its footer cell
	/// uses the total display template, in the footer row where the amount columns show their sums.
	/// </summary>
	private static ColumnDefiniton GetColorPreviewColumn()
	{
		return new ColumnDefiniton
		{
			name = "ColorPreview",
			displayName = LiteralsResx.ColorPreview,
			headerTooltip = LiteralsResx.ColorPreview,
			enableSorting = false,
			enableColumnMenu = false,
			cellTemplate = "ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/colorCellSingleColumn.html",
			maxWidth = GridOptionsProvider<IngredientUiModel<TIngredient>>.ColorPreviewMaxWidth,
			enableFiltering = false,
			footerCellTemplate = UiGridConstants.TotalDisplayFooterCellTemplate,
			enableColumnResizing = false
		};
	}

	/// <summary>
	/// Boolean column drawn by an editable checkbox template; hidden by default and capped at a
	/// width of 50.
	/// </summary>
	private static ColumnDefiniton GetFixColumn()
	{
		return new ColumnDefiniton
		{
			name = "Fix",
			displayName = LiteralsResx.FIX,
			enableSorting = false,
			enableColumnMenu = false,
			enableFiltering = false,
			DataType = UiGridDataType.Boolean,
			cellTemplate = "ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/editableCheckboxIngredientUiFixCell.html",
			visible = false,
			maxWidth = 50
		};
	}

	/// <summary>
	/// Bound to IngredientOid but rendered as a remove button through its template; hidden by
	/// default.
	/// </summary>
	private static ColumnDefiniton GetRemoveButtonColumn()
	{
		return new ColumnDefiniton
		{
			name = "IngredientOid",
			displayName = LiteralsResx.REMOVE,
			enableSorting = true,
			enableColumnMenu = false,
			enableFiltering = false,
			visible = false,
			cellTemplate = "ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/removeButtonCell.html",
			maxWidth = 50
		};
	}

	/// <summary>
	/// Starts from the base options, then turns on the column footer for the amount sums. It also
	/// replaces the base's always-visible vertical scrollbar with Never.
	/// </summary>
	public override GridOptions<IngredientUiModel<TIngredient>> GetGridOptions(ImprovedObservableCollection<IngredientUiModel<TIngredient>> data = null)
	{
		var gridOptions = base.GetGridOptions(data);
		gridOptions.showColumnFooter = true;
		gridOptions.enableVerticalScrollbar = GridOptions<IngredientUiModel<TIngredient>>.ScrollConstants.Never;
		return gridOptions;
	}
}

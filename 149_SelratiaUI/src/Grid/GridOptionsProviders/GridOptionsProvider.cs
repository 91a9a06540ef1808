/*
 * Builds ui-grid options for a grid of entities of type T. Derived classes supply the fixed column
 * list through GetColumnDefinitions, and GetGridOptions combines it with the data and a shared set
 * of grid settings. For search results, the columns then get their visibility set from the data.
 * The protected async helpers turn cached custom property types into extra hidden, sortable,
 * filterable columns that derived classes can add to their own lists. Those helpers use the
 * property type cache, filter option factory and logger held in the readonly fields.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Search;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Grid.uiGrid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace Selratia.Ui.Grid.GridOptionsProviders;

public abstract class GridOptionsProvider<T> where T : INotifyPropertyChanged, IEntity<Guid>
{
	/// <summary>
	/// Shared width cap for colour preview columns; the ingredient provider uses it as its colour
	/// column maxWidth.
	/// </summary>
	public const int ColorPreviewMaxWidth = 31;

	protected readonly IColibriLoggerSingleton logger;
	protected readonly IPropertyTypeCache propertyTypeCache;
	protected readonly FilterOptionFactory filterOptionFactory;

	protected GridOptionsProvider(IColibriLoggerSingleton logger, IPropertyTypeCache propertyTypeCache, FilterOptionFactory filterOptionFactory)
	{
		this.logger = logger;
		this.propertyTypeCache = propertyTypeCache;
		this.filterOptionFactory = filterOptionFactory;
	}

	/// <summary>
	/// Null data becomes an empty collection, so the grid always gets a non-null data source. The
	/// column list is built anew on every call through the abstract GetColumnDefinitions.
	/// </summary>
	public virtual GridOptions<T> GetGridOptions(ImprovedObservableCollection<T> data = null)
	{
		data ??= [];

		var gridOptions = new GridOptions<T>(this.GetColumnDefinitions(), data)
		{
			enableGridMenu = true,
			enableExpandable = false,
			flatEntityAccess = false,
			fastWatch = true,
			excessRows = 30,
			enableColumnResizing = true,
			enableRowHeaderSelection = false,
			enableRowSelection = true,
			noUnselect = true,
			multiSelect = true,
			enableFiltering = true,
			modifierKeysToMultiSelect = true,
			enableColumnMoving = true,
			enableVerticalScrollbar = GridOptions<T>.ScrollConstants.Always,
			enableHorizontalScrollbar = GridOptions<T>.ScrollConstants.WhenNeeded,
			rowTemplate = "ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/doubleClickRowTemplate.html"
		};

		// This runs only when T is exactly SearchResult. The data is then the same collection
		// type, so the cast yields it rather than null, and the search result provider sets column
		// visibility from it.
		if (typeof(T) == typeof(SearchResult))
		{
			SearchResultGridOptionsProvider.SetVisibilityBasedOnData(gridOptions.columnDefs, data as ImprovedObservableCollection<SearchResult>);
		}

		return gridOptions;
	}

	public abstract ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions();

	/// <summary>
	/// Wraps the single type in a one-element collection and delegates to the list overload.
	/// </summary>
	protected Task<List<ColumnDefiniton>> GetColumnDefinitionListForPropertyTypesAsync(CustomPropertiesType customPropertiesType, string prefix = "")
	{
		return this.GetColumnDefinitionListForPropertyTypesAsync([customPropertiesType], prefix);
	}

	protected async Task<List<ColumnDefiniton>> GetColumnDefinitionListForPropertyTypesAsync(IReadOnlyCollection<CustomPropertiesType> customPropertiesTypes, string prefix = "")
	{
		// All cached property types are read once per call. A null or empty result gives an empty
		// column list, not an error.
		var customPropertyTypeReadOnlyModels = await this.propertyTypeCache.GetAllAsync(CancellationToken.None).ConfigureAwait(false);
		var customPropertiesCols = new List<ColumnDefiniton>();

		if (customPropertyTypeReadOnlyModels is null or { Count: 0 })
		{
			return customPropertiesCols;
		}

		// Each requested type is mapped to its entity type, and a property type is kept when its
		// Entities contains at least one of them.
		var entityTypes = customPropertiesTypes.Select(i => CustomPropertiesType.Map(i)).ToArray();

		var entityTypesPropertyTypes = customPropertyTypeReadOnlyModels
			.Where(i => entityTypes.Any(j => i.Entities.Contains(j)))
			.ToArray();

		// Holds the property type ids already handled, so a later entry with the same id is
		// skipped entirely, even when the first one produced no column.
		var columnDefinitons = new HashSet<string>();

		foreach (var col in entityTypesPropertyTypes)
		{
			if (!columnDefinitons.Contains(col.PropertyTypeId))
			{
				columnDefinitons.Add(col.PropertyTypeId);

				// Example: id X with prefix "Job" gives the name
				// Job.CustomPropertiesAsReadOnly.X.DisplayValue, while an empty prefix leaves
				// CustomPropertiesAsReadOnly.X.DisplayValue.
				ColumnDefiniton colDefinition = new ColumnDefiniton()
				{
					PropertyTypeId = col.PropertyTypeId,
					name = $"CustomPropertiesAsReadOnly.{col.PropertyTypeId}.DisplayValue"
				};

				if (prefix != "")
				{
					colDefinition.name = $"{prefix}.{colDefinition.name}";
				}

				colDefinition.displayName = col.DisplayLabel();
				colDefinition.enableSorting = true;
				colDefinition.enableColumnMenu = false;
				colDefinition.enableFiltering = true;
				// Custom property columns start hidden.
				colDefinition.visible = false;

				// The data type decides the grid data type, cell filter or enum filter options.
				// Composite types get no column, and list, relation, complex and similar types
				// keep a plain column with no data type set. Unknown values are only logged at
				// debug level and still get a column.
				switch (col.DataType)
				{
					case CustomPropertyDataTypeEnum.Bool:
						colDefinition.DataType = UiGridDataType.Boolean;
						break;
					case CustomPropertyDataTypeEnum.Real:
						colDefinition.cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat;
						colDefinition.DataType = UiGridDataType.Number;
						break;
					case CustomPropertyDataTypeEnum.Integer:
						colDefinition.DataType = UiGridDataType.Number;
						break;
					case CustomPropertyDataTypeEnum.Date:
					case CustomPropertyDataTypeEnum.Timestamp:
						colDefinition.DataType = UiGridDataType.Date;
						break;
					case CustomPropertyDataTypeEnum.Composite:
						colDefinition = null;
						break;
					case CustomPropertyDataTypeEnum.Enum:
						colDefinition.filter = this.filterOptionFactory.GetEnumPropertyTypeFilteringOptions(col);
						break;
					case CustomPropertyDataTypeEnum.List:
						break;
					case CustomPropertyDataTypeEnum.ManyToManyRelation:
						break;
					case CustomPropertyDataTypeEnum.CustomListValue:
						break;
					case CustomPropertyDataTypeEnum.ListValue:
						break;
					case CustomPropertyDataTypeEnum.Complex:
						break;
					case CustomPropertyDataTypeEnum.ComplexList:
						break;
					case CustomPropertyDataTypeEnum.NotDefined:
					case CustomPropertyDataTypeEnum.NAND:
					default:
						this.logger.DebugFormat("Unknown data type: '{0}' on '{1}'", col.DataType, col.PropertyTypeId);
						break;
				}

				// The name set is rebuilt from the columns collected so far on each iteration. A
				// column is added only when it is non-null and its name is not yet taken.
				var colDefinitionNames = new HashSet<string>(customPropertiesCols.Select(i => i.name));

				if (colDefinition is not null && !colDefinitionNames.Contains(colDefinition.name))
				{
					customPropertiesCols.Add(colDefinition);
				}
			}
		}

		return customPropertiesCols;
	}
}

/*
 * Builds the five columns of a grid of colorant-set Ingredient rows: a color swatch, then type,
 * name, trade name and product code. The class derives from GenericGridOptionsProvider instead of
 * GridOptionsProvider. Filtering is switched off on every column. Type holds the only initial
 * sort.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Grid.uiGrid;

namespace Selratia.Ui.Grid.GridOptionsProviders;

public class ColorantSetIngredientGridOptionsProvider : GenericGridOptionsProvider<Ingredient>
{
    public ColorantSetIngredientGridOptionsProvider(IColibriLoggerSingleton logger, IPropertyTypeCache propertyTypeCache, FilterOptionFactory filterOptionFactory) : base(
        logger, propertyTypeCache, filterOptionFactory)
    {
    }

    public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
    {
        var columnDefinitions = new ImprovedObservableCollection<ColumnDefiniton>();

        // The swatch binds to DisplayColorOverWhiteBlack and is drawn through the single-column
        // color template. Sorting, filtering and resizing are off, and it is capped at 31 wide, as
        // the ColorQuality swatch is.
        columnDefinitions.Add(new ColumnDefiniton
        {
            name = nameof(Ingredient.DisplayColorOverWhiteBlack),
            displayName = LiteralsResx.ColorPreview,
            headerTooltip = LiteralsResx.ColorPreview,
            enableSorting = false,
            enableColumnMenu = false,
            cellTemplate = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/colorCellSingleColumn.html",
            maxWidth = 31,
            enableFiltering = false,
            enableColumnResizing = false
        });
        // nameof on a member access yields only the last name, so this builds "IngredientTypeSafe"
        // + "." + "DisplayName" = "IngredientTypeSafe.DisplayName", a dotted path to the type's
        // display name. Sorted ascending at priority 0, this column sets the grid's initial order.
        columnDefinitions.Add(new ColumnDefiniton
        {
            name = nameof(Ingredient.IngredientTypeSafe) + "." + nameof(Ingredient.IngredientTypeSafe.DisplayName),
            displayName = LiteralsResx.Type,
            enableSorting = true,
            enableColumnMenu = false,
            enableFiltering = false,
            sort = new SortOptions { SortDirection = SortOptions.Direction.Ascending, priority = 0 }
        });
        // Name, trade name and product code can be sorted but not filtered, like the type column
        // above.
        columnDefinitions.Add(new ColumnDefiniton
        {
            name = nameof(Ingredient.Name),
            displayName = LiteralsResx.NAME,
            enableSorting = true,
            enableColumnMenu = false,
            enableFiltering = false
        });
        columnDefinitions.Add(new ColumnDefiniton
        {
            name = nameof(Ingredient.TradeName),
            displayName = LiteralsResx.INGREDIENTGRID_TRADE_NAME,
            enableSorting = true,
            enableColumnMenu = false,
            enableFiltering = false
        });
        columnDefinitions.Add(new ColumnDefiniton
        {
            name = nameof(Ingredient.ProductCode),
            displayName = LiteralsResx.PRODUCT_CODE,
            enableSorting = true,
            enableColumnMenu = false,
            enableFiltering = false
        });

        return columnDefinitions;
    }
}

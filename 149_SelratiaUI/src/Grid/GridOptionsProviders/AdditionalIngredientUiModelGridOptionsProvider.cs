/*
 * Defines the grid for picking additional recipe ingredients. It shows four fixed columns (a color
 * swatch, the ingredient name, a product code hidden by default, and an add button) over rows of
 * AdditionalIngredientUiModel for any ingredient type implementing IRecipeIngredient. Unlike the
 * sample, brand and can grids, it appends no custom property columns. GetGridOptions takes the
 * base options and changes only the vertical scrollbar setting.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using Selratia.Framework.Collections;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.Grid.GridOptionsProviders;
/// <summary>
/// The class is generic so that each recipe kind can close it with its own ingredient class. The
/// class constraint keeps TIngredient a reference type.
/// </summary>
public class AdditionalIngredientUiModelGridOptionsProvider<TIngredient>
    : GridOptionsProvider<AdditionalIngredientUiModel<TIngredient>>
    where TIngredient : class, IRecipeIngredient
{
    public AdditionalIngredientUiModelGridOptionsProvider(
        IColibriLoggerSingleton logger,
        IPropertyTypeCache propertyTypeCache,
        FilterOptionFactory filterOptionFactory
    )
        : base(logger, propertyTypeCache, filterOptionFactory) { }

    public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
    {
        var columnDefinitions = new ImprovedObservableCollection<ColumnDefiniton>
        {
            GetColorPreviewColumn(),
            GetIngredientNameColumn(),
            GetProductCodeColumn(),
            GetAddButtonColumn(),
        };

        return columnDefinitions;
    }

    /// <summary>
    /// The name column and the product code column both render through the rawCellWithTooltip.html
    /// template rather than the default cell.
    /// </summary>
    private static ColumnDefiniton GetIngredientNameColumn()
    {
        return new ColumnDefiniton
        {
            name = "IngredientName",
            displayName = LiteralsResx.NAME,
            enableSorting = true,
            cellTemplate = "ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/rawCellWithTooltip.html",
            enableColumnMenu = false,
            enableFiltering = true,
        };
    }

    /// <summary>
    /// Setting visible to false hides the column initially. It still keeps sorting and filtering
    /// enabled.
    /// </summary>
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
            visible = false,
        };
    }

    /// <summary>
    /// This differs from the sample grid's color column in two ways: it uses the
    /// colorCellSingleColumn.html template, and it carries the total-display footer template from
    /// UiGridConstants.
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
            maxWidth = 31,
            enableFiltering = false,
            footerCellTemplate = UiGridConstants.TotalDisplayFooterCellTemplate,
            enableColumnResizing = false,
        };
    }

    /// <summary>
    /// The column's name points at IngredientOid, but its cell is drawn by
    /// addIngredientButtonCell.html. Filtering is off and width is capped at 50, while sorting
    /// stays enabled.
    /// </summary>
    private static ColumnDefiniton GetAddButtonColumn()
    {
        return new ColumnDefiniton
        {
            name = "IngredientOid",
            displayName = LiteralsResx.ADD,
            enableSorting = true,
            enableColumnMenu = false,
            enableFiltering = false,
            cellTemplate = "ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/addIngredientButtonCell.html",
            maxWidth = 50,
        };
    }

    /// <summary>
    /// Passes data, including a null default, straight to the base implementation. It then
    /// overrides only enableVerticalScrollbar, setting it to ScrollConstants.Never.
    /// </summary>
    public override GridOptions<AdditionalIngredientUiModel<TIngredient>> GetGridOptions(
        ImprovedObservableCollection<AdditionalIngredientUiModel<TIngredient>>? data = null
    )
    {
        var gridOptions = base.GetGridOptions(data);

        gridOptions.enableVerticalScrollbar = AbstractGridOptionsBase.ScrollConstants.Never;

        return gridOptions;
    }
}

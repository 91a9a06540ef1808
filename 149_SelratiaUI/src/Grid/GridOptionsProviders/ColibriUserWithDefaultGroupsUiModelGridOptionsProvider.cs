/*
 * Defines the one column of a grid of ColibriUserWithDefaultGroupsUiModel rows: the user id, under
 * the localized name header. It can be sorted but has no column menu, and it sets no filtering
 * option.
 */
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Administration.Models;
using Selratia.Ui.Grid.uiGrid;

namespace Selratia.Ui.Grid.GridOptionsProviders;

public class ColibriUserWithDefaultGroupsUiModelGridOptionsProvider : GridOptionsProvider<ColibriUserWithDefaultGroupsUiModel>
{
    public ColibriUserWithDefaultGroupsUiModelGridOptionsProvider(IColibriLoggerSingleton logger, IPropertyTypeCache propertyTypeCache, FilterOptionFactory filterOptionFactory) : base(
        logger, propertyTypeCache, filterOptionFactory)
    {
    }

    public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
    {
        var columnDefinitions = new ImprovedObservableCollection<ColumnDefiniton>();

        // This is the only column that carries a sort, so the grid starts ordered ascending by
        // UserId. Its priority of 1 still leaves it the sole sort key, because no other column
        // sets one.
        columnDefinitions.Add(new ColumnDefiniton
        {
            name = nameof(ColibriUserWithDefaultGroupsUiModel.UserId),
            displayName = LiteralsResx.NAME,
            enableSorting = true,
            enableColumnMenu = false,
            sort = new SortOptions { SortDirection = SortOptions.Direction.Ascending, priority = 1 }
        });
        return columnDefinitions;
    }
}

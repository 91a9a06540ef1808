/*
 * Builds the seven columns of a grid of ColorantSet rows: name, memo, info, the two dates, solvent
 * and technical binder. Each column can be sorted and filtered, and none has a column menu. No
 * custom property lookup is done, so the list never grows beyond these seven entries.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Grid.uiGrid;

namespace Selratia.Ui.Grid.GridOptionsProviders;

public class ColorantSetGridOptionsProvider : GridOptionsProvider<ColorantSet>
{
    public ColorantSetGridOptionsProvider(IColibriLoggerSingleton logger, IPropertyTypeCache propertyTypeCache, FilterOptionFactory filterOptionFactory) : base(
        logger, propertyTypeCache, filterOptionFactory)
    {
    }

    public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
    {
        var columnDefinitions = new ImprovedObservableCollection<ColumnDefiniton>();

        // Name carries the only sort, ascending at priority 0, which gives the grid its initial
        // order.
        columnDefinitions.Add(new ColumnDefiniton
        {
            name = nameof(ColorantSet.Name),
            displayName = LiteralsResx.NAME,
            enableSorting = true,
            enableColumnMenu = false,
            enableFiltering = true,
            sort = new SortOptions { SortDirection = SortOptions.Direction.Ascending, priority = 0 }
        });
        columnDefinitions.Add(new ColumnDefiniton
        {
            name = nameof(ColorantSet.Memo),
            displayName = LiteralsResx.MEMO,
            enableSorting = true,
            enableColumnMenu = false,
            enableFiltering = true
        });
        columnDefinitions.Add(new ColumnDefiniton
        {
            name = nameof(ColorantSet.Info),
            displayName = LiteralsResx.Info,
            enableSorting = true,
            enableColumnMenu = false,
            enableFiltering = true
        });
        // This column uses the CREATION_DATE header rather than the Created text of the
        // ColorQuality grid. Both date columns here set the Date data type without a
        // SortingAlgorithmType, so that setting keeps whatever value ColumnDefiniton holds by
        // default.
        columnDefinitions.Add(new ColumnDefiniton
        {
            name = nameof(ColorantSet.CreationDate),
            displayName = LiteralsResx.CREATION_DATE,
            enableSorting = true,
            enableColumnMenu = false,
            enableFiltering = true,
            DataType = UiGridDataType.Date
        });
        columnDefinitions.Add(new ColumnDefiniton
        {
            name = nameof(ColorantSet.ModificationDate),
            displayName = LiteralsResx.MODIFICATION_DATE,
            enableSorting = true,
            enableColumnMenu = false,
            enableFiltering = true,
            DataType = UiGridDataType.Date
        });
        // Solvent and binder bind directly to the SolventName and TechnicalBinderName properties,
        // so unlike the status or type columns elsewhere they need no dotted path.
        columnDefinitions.Add(new ColumnDefiniton
        {
            name = nameof(ColorantSet.SolventName),
            displayName = LiteralsResx.SOLVENT,
            enableSorting = true,
            enableColumnMenu = false,
            enableFiltering = true
        });
        columnDefinitions.Add(new ColumnDefiniton
        {
            name = nameof(ColorantSet.TechnicalBinderName),
            displayName = LiteralsResx.TECHNICAL_BINDER,
            enableSorting = true,
            enableColumnMenu = false,
            enableFiltering = true
        });

        return columnDefinitions;
    }

}

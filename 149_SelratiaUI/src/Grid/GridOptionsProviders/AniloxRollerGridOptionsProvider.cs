/*
 * Configures the grid that lists anilox rollers: seven columns named with nameof, so the bindings
 * follow property renames, and a GetGridOptions that builds its options directly instead of
 * calling the base implementation. No custom property columns are added. A null data argument is
 * replaced with an empty collection before the options are created. The options allow row
 * selection with modifier-key multi-select and use the doubleClickRowTemplate.html row template.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.Grid.GridOptionsProviders;
public class AniloxRollerGridOptionsProvider : GridOptionsProvider<AniloxRoller>
{
    public AniloxRollerGridOptionsProvider(
        IColibriLoggerSingleton logger,
        IPropertyTypeCache propertyTypeCache,
        FilterOptionFactory filterOptionFactory
    )
        : base(logger, propertyTypeCache, filterOptionFactory) { }

    public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
    {
        var columnDefinitions = new ImprovedObservableCollection<ColumnDefiniton>
        {
            new()
            {
                // Each column sets only a few properties and leaves the rest at ColumnDefiniton
                // defaults. Only the two display-string columns switch sorting off explicitly.
                // Press ID and Print Unit use literal text rather than LiteralsResx entries for
                // their labels.
                name = nameof(AniloxRoller.Name),
                displayName = LiteralsResx.NAME,
                enableFiltering = true,
            },
            new()
            {
                name = nameof(AniloxRoller.LinesDisplayString),
                displayName = LiteralsResx.Lines,
                enableSorting = false,
            },
            new()
            {
                name = nameof(AniloxRoller.VolumeDisplayString),
                displayName = LiteralsResx.VOLUME,
                enableSorting = false,
            },
            new()
            {
                name = nameof(AniloxRoller.PrintingPressId),
                displayName = "Press ID",
                enableFiltering = true,
            },
            new()
            {
                name = nameof(AniloxRoller.PrintUnitNumber),
                displayName = "Print Unit",
                enableFiltering = true,
            },
            new()
            {
                name = nameof(AniloxRoller.Supplier),
                displayName = LiteralsResx.Supplier,
                enableFiltering = true,
            },
            new()
            {
                name = nameof(AniloxRoller.SupplierId),
                displayName = LiteralsResx.SupplierId,
                enableFiltering = true,
            },
        };
        return columnDefinitions;
    }

    public override GridOptions<AniloxRoller> GetGridOptions(
        ImprovedObservableCollection<AniloxRoller>? data = null
    )
    {
        // Replacing null up front means the GridOptions constructor always receives a collection,
        // even when the caller passes nothing.
        data ??= new ImprovedObservableCollection<AniloxRoller>();

        // Column definitions are rebuilt on every call. Row-header selection is off while row
        // selection is on, multiSelect is enabled only together with modifierKeysToMultiSelect,
        // and excessRows is 30.
        return new GridOptions<AniloxRoller>(GetColumnDefinitions(), data)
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
            enableScrollbars = AbstractGridOptionsBase.ScrollConstants.WhenNeeded,
            rowTemplate = "ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/doubleClickRowTemplate.html",
        };
    }
}

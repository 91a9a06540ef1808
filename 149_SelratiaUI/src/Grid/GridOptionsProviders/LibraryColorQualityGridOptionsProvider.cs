/*
 * Builds the library colour quality grid from the column list of the injected
 * ColorQualityGridOptionsProvider, then appends the ColorQualityJob custom property columns,
 * fetched by blocking on the inherited async lookup.
 */
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Ui.Grid.uiGrid;

namespace Selratia.Ui.Grid.GridOptionsProviders;

public class LibraryColorQualityGridOptionsProvider(
        IColibriLoggerSingleton logger,
        IPropertyTypeCache propertyTypeCache,
        FilterOptionFactory filterOptionFactory,
        ColorQualityGridOptionsProvider colorQualityGridOptionsProvider)
    : GridOptionsProvider<LibraryColorQualityDto>(logger, propertyTypeCache, filterOptionFactory)
{
    public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
    {
        // The custom columns are appended to whatever collection that provider returns.
        var columnDefinitions = colorQualityGridOptionsProvider.GetColumnDefinitions();

        // Failures from this lookup are not caught here, so they reach the caller.
        columnDefinitions.AddRange(Task.Run(async () =>
                await
                    GetColumnDefinitionListForPropertyTypesAsync(CustomPropertiesType.ColorQualityJob)).Result);

        return columnDefinitions;
    }
}

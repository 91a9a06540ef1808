/*
 * Takes the whole column layout from LibraryStandardGenericGridOptionsProvider and changes only
 * the custom property type, setting it to catalogue.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Ui.Grid.GridOptionsProviders;

public class LibraryCatalogGridOptionsProvider(
        IColibriLoggerSingleton logger,
        IPropertyTypeCache propertyTypeCache,
        FilterOptionFactory filterOptionFactory,
        AbstractSampleGridOptionsProvider abstractSampleGridOptionsProvider)
    : LibraryStandardGenericGridOptionsProvider(logger, propertyTypeCache, filterOptionFactory, abstractSampleGridOptionsProvider)
{
    /// <summary>
    /// Always returns CATALOG. This override is the only member the class adds.
    /// </summary>
    protected override CustomPropertiesType CustomPropertiesType => CustomPropertiesType.CATALOG;
}

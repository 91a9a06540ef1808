using Selratia.Domain.Interfaces.Services;

namespace Selratia.Ui.Grid.GridOptionsProviders;

/// <summary>
/// Column layout for the standard template grid. Standard templates carry the standard custom
/// property types, and the library shows its template folders with the standard layout too, so
/// this provider keeps the standards grid's columns unchanged.
/// </summary>
public class StandardTemplateGridOptionsProvider : StandardGridOptionsProvider
{
    public StandardTemplateGridOptionsProvider(
        IColibriLoggerSingleton logger,
        IPropertyTypeCache propertyTypeCache,
        FilterOptionFactory filterOptionFactory,
        AbstractSampleGridOptionsProvider abstractSampleGridOptionsProvider
    ) : base(logger, propertyTypeCache, filterOptionFactory, abstractSampleGridOptionsProvider)
    {
    }
}

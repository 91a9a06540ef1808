/*
 * Lists custom property types from the injected provider, either all of them or only those that
 * apply to a given kind of entity.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Services.Database;

public class WebPropertyTypeService : BasePropertyTypeService
{
    private ICustomPropertyTypeProvider customPropertyTypeProvider;

    public WebPropertyTypeService(IObjectFactory objectFactory, IColibriLoggerSingleton logger,
        ICustomPropertyTypeProvider customPropertyTypeProvider) : base(objectFactory, logger)
    {
        this.customPropertyTypeProvider = customPropertyTypeProvider;
    }

    public override async Task<IReadOnlyCollection<CustomPropertyTypeReadOnlyModel>> GetCustomPropertiesAsync(
        CustomPropertiesType customPropertiesType, CancellationToken ct)
    {
        if (customPropertiesType == null)
        {
            // A null type yields an empty list instead of an exception.
            return new List<CustomPropertyTypeReadOnlyModel>();
        }

        IReadOnlyCollection<CustomPropertyTypeReadOnlyModel> availableCustomPropertyTypes =
            await customPropertyTypeProvider.GetAllTypesReadonly(false, ct);
        // The requested kind is mapped to an entity type enum, and a property type is kept when
        // its Entities collection contains that value; provider order is preserved.
        CustomPropertyEntityTypeEnum entityType = customPropertiesType.ToEntityTypeEnum();

        List<CustomPropertyTypeReadOnlyModel> filteredPropertyTypes = [];
        foreach (CustomPropertyTypeReadOnlyModel customPropertyType in availableCustomPropertyTypes.Where(i =>
                     i.Entities.Contains(entityType)))
        {
            filteredPropertyTypes.Add(customPropertyType);
        }

        return filteredPropertyTypes;
    }

    public override async Task<IReadOnlyCollection<CustomPropertyTypeReadOnlyModel>> GetAllCustomPropertiesAsync(
        CancellationToken ct)
    {
        // Unlike the filtered method, this returns the provider's collection as is, with the same
        // false argument.
        return await customPropertyTypeProvider.GetAllTypesReadonly(false, ct).ConfigureAwait(false);
    }
}

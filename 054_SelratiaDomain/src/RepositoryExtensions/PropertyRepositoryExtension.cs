/*
 * Creates the result custom properties of a recipe and loads the stored custom properties of a
 * record. The properties of a template record in the "Result" table are loaded through the public
 * loader, which uses the default record sequence. They are copied onto the recipe, and any result
 * property type the copies lack is added with its default value before one save call. The internal
 * loader filters by table name and record oid in the repository, then keeps only rows that match
 * both the oid and the requested sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tracking;
using Selratia.Framework.Interfaces;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;

namespace Selratia.Domain.RepositoryExtensions;

public static class PropertyRepositoryExtension
{
    public static async Task<bool> TrySaveResultCustomPropertiesAsync(this IPropertyRepository propertyRepository, IPropertyTypeService propertyTypeService, Guid recipeGuid, Guid templateGuid, CancellationToken cancellationToken)
    {
        var logger = ObjectFactory.CreateLogger(typeof(ResultRepositoryExtension));
        try
        {
            var templateProperties = await LoadPropertiesFromDatabaseAsync(propertyRepository, "Result", templateGuid, cancellationToken).ConfigureAwait(false);
            // The copy service is only resolved and called when the template has properties;
            // otherwise the list starts empty.
            var propertiesToSave = templateProperties.Count == 0
                ? new List<Property>()
                : ObjectFactory.Create<ICustomPropertyBizService>().CopyProperties(templateProperties, recipeGuid).ToList();

            var resultCustomPropertyTypes = await propertyTypeService
                .GetCustomPropertiesAsync(CustomPropertiesType.RESULT, cancellationToken)
                .ConfigureAwait(false);
            // Property type ids already covered by copied properties are collected so that those
            // types are not added a second time. Example: copies for types A and B, and result
            // types A, B, C and one with an empty id, add only C.
            var existingPropertyTypeIds = new HashSet<string>(propertiesToSave.Select(p => p.PropertyTypeId));
            foreach (var propertyType in resultCustomPropertyTypes
                         .Where(pt => !string.IsNullOrEmpty(pt.PropertyTypeId) && !existingPropertyTypeIds.Contains(pt.PropertyTypeId)))
            {
                // The third argument is always null here, and a type without a default value gets
                // an empty string instead of null.
                var domainProperty = new DomainCustomProperty(
                    propertyType.PropertyTypeId,
                    recipeGuid,
                    null,
                    propertyType.DefaultValue ?? "");
                propertiesToSave.Add(Property.FromDomainCustomProperty(domainProperty));
            }

            // Having nothing to save counts as success, and the repository is not called.
            if (propertiesToSave.Count == 0)
            {
                return true;
            }
            int affectedRows = await propertyRepository.SaveAsync(propertiesToSave, cancellationToken).ConfigureAwait(false);
            // The affected row count is only logged; any count, zero included, returns true.
            logger.DebugFormat("Save of result custom properties affected {0} row(s).", affectedRows);
            return true;
        }
        catch (OperationCanceledException)
        {
            // Cancellation is rethrown rather than reported as false, so callers can tell it apart
            // from a failed save.
            throw;
        }
        catch (Exception exception)
        {
            logger.Error($"Could not save custom properties for recipe with oid {recipeGuid}", exception);
            // Any other failure, whether in loading, copying, type lookup or saving, is logged
            // with the recipe oid and turned into false.
            return false;
        }
    }

    public static async Task<IList<Property>> LoadPropertiesFromDatabaseAsync(this IPropertyRepository propertyRepository, string tableName, Guid recordOid, CancellationToken cancellationToken)
    {
        // The public overload always reads the default record sequence.
        return await LoadPropertiesFromDatabaseAsync(propertyRepository, tableName, recordOid, CustomPropertyConstants.DEFAULT_SEQUENCE, cancellationToken).ConfigureAwait(false);
    }

    internal static async Task<IList<Property>> LoadPropertiesFromDatabaseAsync(this IPropertyRepository propertyRepository, string tableName, Guid recordOid, int recordSequence, CancellationToken cancellationToken)
    {
        var log = ObjectFactory.CreateLogger(typeof(ResultRepositoryExtension));
        log.DebugFormat("Load properties with tableName '{0}' and recordOid '{1}' from the database.", tableName, recordOid);

        var filterSet = new PropertyFilterSet();
        filterSet.AddTableNames(tableName);
        filterSet.AddRecordOids(recordOid);
        var propertiesFromDb = await propertyRepository.GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);

        // The capacity is sized to the row count from the database, which is an upper bound once
        // rows are dropped below.
        var properties = new List<Property>(propertiesFromDb.Count);
        foreach (Property p in propertiesFromDb)
        {
            // Rows whose record oid differs from the requested one are dropped even if the filter
            // returned them, and so are rows of another record sequence, which the filter set cannot
            // express (a row without one counts as the default sequence, as in PropertyFactory). The
            // result holds only that record's properties of that sequence.
            if (p.RecordOid != recordOid || (p.RecordSequence ?? CustomPropertyConstants.DEFAULT_SEQUENCE) != recordSequence)
            {
                continue;
            }

            properties.Add(p);
        }

        return properties;
    }
}

/*
 * Reads and saves Property rows through Entity Framework 6, with searches over property type,
 * value, record and several related filters. Filter searches build a list of LINQ predicates with
 * LinqKit's PredicateBuilder and hand them to the injected entity repository; loaded properties
 * are then passed to the custom property type cache before they are returned. The folder lookup
 * calls a stored procedure on the read-only connection and turns the rows into entities with
 * ObjectContext.Translate. The type-and-value searches open a new read-only context for each
 * requested property type, collect the matches per type, and then either union them (quick search)
 * or keep only records that matched every requested type. The synchronous methods run their async
 * counterparts with Task.Run and block on Result.
 */
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.SqlServer;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Selratia.Domain.Constants;
using Selratia.Domain.Abstractions.ExecutionContexts;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Persistence.Ef6Persistence.Context;
using System.Data.Entity.Core;
using LinqKit;

namespace Selratia.Persistence.Ef6Persistence.Repositories;
#nullable disable
public class PropertyEf6Repository : Ef6RepositoryBase<Property>, IPropertyRepository
{
    /// <summary>
    /// Filled in after every read path here, so loaded properties carry their custom property type
    /// data.
    /// </summary>
    private readonly IOldCustomPropertyTypeCache customPropertyTypeCache;
    /// <summary>
    /// Used only on the save path, over the whole batch, before the base save runs.
    /// </summary>
    private readonly ICustomPropertyValidatorService customPropertyValidatorService;
    /// <summary>
    /// Supplies the read-only connection that the folder and type-and-value searches use to build
    /// their own contexts.
    /// </summary>
    private readonly IUserDbConnection userDbConnection;

    public PropertyEf6Repository(IEntityRepository<Property, Guid> entityRepository,
        IOldCustomPropertyTypeCache customPropertyTypeCache,
        ICustomPropertyValidatorService customPropertyValidatorService,
        IUserDbConnection userDbConnection) : base(entityRepository)
    {
        this.customPropertyTypeCache = customPropertyTypeCache;
        this.customPropertyValidatorService = customPropertyValidatorService;
        this.userDbConnection = userDbConnection;
    }

    /// <summary>
    /// Eager-load paths for single reads: the property type, and its enumeration reached through
    /// the type.
    /// </summary>
    protected override Expression<Func<Property, object>>[] GetIncludesFull()
    {
        return new Expression<Func<Property, object>>[]
        {
            s => s.PropertyType,
            s => s.PropertyType.PropertyEnumeration,
        };
    }

    /// <summary>
    /// Base-level filter: strips empty GUIDs from the filter set, then returns only the primary-key
    /// predicates from the base class; the PropertyFilterSet overload below starts from this list.
    /// </summary>
    protected override IList<Expression<Func<Property, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
    {
        RemoveEmptyGuids(filterSet);
        return GetPrimaryKeyExpressions(filterSet);
    }

    /// <summary>
    /// Builds the predicate list for a PropertyFilterSet; within one filter group the entries are
    /// OR-ed, and each group is then AND-ed onto every predicate in the list.
    /// </summary>
    private IList<Expression<Func<Property, bool>>> GetPredicateExpression(PropertyFilterSet filterSet, CancellationToken cancellationToken)
    {
        if (filterSet.WildcardSearch)
        {
            // Must run before the value predicates below read PropertyTypeIdValues, because in
            // wildcard mode those values are handed to PATINDEX as patterns.
            PrepareWildcardSearch(filterSet.PropertyTypeIdValues);
        }

        var expressions = base.GetPredicateExpression(filterSet, cancellationToken);

        // The seed is false when RecordOids is given, so OR-ing each oid starts from nothing
        // (false OR a OR b), and true when it is null, so this part then restricts nothing. The
        // split is called with 200 and can return several predicates.
        var recordOidsToSplit = GetSplitExpressions(
            (filterSet.RecordOids != null ? PredicateBuilder.New<Property>(false) : PredicateBuilder.New<Property>(true)),
            filterSet.RecordOids,
            (current, propertyRecord) => current.Or(property => property.RecordOid == propertyRecord),
            200);

        // Only one of the two lists may hold several predicates; when both do, the combination is
        // refused with an EntityCommandExecutionException.
        if (expressions.Count > 1 && recordOidsToSplit.Count > 1)
        {
            throw new EntityCommandExecutionException(
                "Combined query with both of primary keys and record oids split is not supported");
        }

        // When the record oids come back as several predicates, that list becomes the result and
        // the first primary-key predicate is AND-ed onto each of them.
        if (recordOidsToSplit.Count > 1)
        {
            var primaryKeyExpressions = expressions;
            expressions = recordOidsToSplit;
            AttachToExpressionsAnd(ref expressions, primaryKeyExpressions[0]);
        }
        else
        {
            // Otherwise the single record-oid predicate, or the true seed when no oids were given,
            // is AND-ed onto every primary-key predicate.
            AttachToExpressionsAnd(ref expressions, recordOidsToSplit[0]);
        }

        // In wildcard mode a type/value pair matches on an exact value or, for STRING and Text
        // types, when SQL Server PATINDEX finds the value as a pattern in PropertyValue; PATINDEX
        // returns a 1-based position or 0, hence the > 0 test. Outside wildcard mode only exact
        // equality counts.
        var propertyTypeIdValuePredicates = filterSet.WildcardSearch
            ? GetCollectionExpression(filterSet.PropertyTypeIdValues,
                (current, propertyTypeIdValue) => current.Or(property =>
                        (property.PropertyTypeId == propertyTypeIdValue.Key &&
                         property.PropertyValue == propertyTypeIdValue.Value)
                        // PropertyDataType has no alphanumeric-code type, so only the two string types are matched by pattern.
                        || ((property.PropertyType.DataType == PropertyDataType.STRING
                             || property.PropertyType.DataType == PropertyDataType.Text) &&
                            property.PropertyTypeId == propertyTypeIdValue.Key &&
                            SqlFunctions.PatIndex(propertyTypeIdValue.Value, property.PropertyValue) > 0)),
                false)
            : GetCollectionExpression(filterSet.PropertyTypeIdValues,
                (current, propertyTypeIdValue) => current.Or(property =>
                    property.PropertyTypeId == propertyTypeIdValue.Key && property.PropertyValue == propertyTypeIdValue.Value),
                false);

        // Matches a property by its pair of type id and record oid.
        var propertyTypeIdRecordOidPredicates = GetCollectionExpression(filterSet.PropertyTypeIdRecordOid,
            (current, propertyTypeRecord) => current.Or(property =>
                property.PropertyTypeId == propertyTypeRecord.Key && property.RecordOid == propertyTypeRecord.Value), false);

        var propertyTypeIdPredicates = GetCollectionExpression(filterSet.PropertyTypeIds,
            (current, propertyTypeId) => current.Or(property => property.PropertyTypeId == propertyTypeId), false);

        // String Contains becomes a SQL LIKE substring match; types with a null TableName never
        // match.
        var tableNamePredicates = GetCollectionExpression(filterSet.TableNames,
            (current, propertyTableName) => current.Or(property =>
                property.PropertyType.TableName != null && property.PropertyType.TableName.Contains(propertyTableName)), false);

        // A null entry adds a branch that is always false, so it matches nothing; the mandatory
        // filter below behaves the same way.
        var privatePropertyPredicates = GetCollectionExpression(filterSet.PrivateProperty,
            (current, propertyTypeRecord) => current.Or(property =>
                propertyTypeRecord != null && property.PropertyType.Private == propertyTypeRecord.Value), false);

        var mandatoryPropertyPredicates = GetCollectionExpression(filterSet.MandatoryProperty,
            (current, propertyTypeRecord) => current.Or(property =>
                propertyTypeRecord != null && property.PropertyType.Mandatory == propertyTypeRecord.Value), false);

        var colorQualityOidPredicates = GetCollectionExpression(filterSet.ColorQualityOids,
            (current, colorQualityOid) =>
                current.Or(property => property.ColorQualityOid == colorQualityOid), false);

        // All filter groups are AND-ed onto each predicate, so a row must satisfy every group that
        // was given.
        AttachToExpressionsAnd(ref expressions,
            propertyTypeIdValuePredicates,
            propertyTypeIdRecordOidPredicates,
            propertyTypeIdPredicates,
            tableNamePredicates,
            privatePropertyPredicates,
            mandatoryPropertyPredicates,
            colorQualityOidPredicates);

        return expressions;
    }

    /// <summary>
    /// Runs the predicates with the includes chosen for this filter set and caps the result at
    /// MaxResults. The cache call comes last because it needs the loaded list.
    /// </summary>
    public async Task<IList<Property>> GetByFilterAsync(PropertyFilterSet filterSet, CancellationToken cancellationToken)
    {

        var properties = await Repository.GetByFilterAsync<Property>(
                cancellationToken,
                GetPredicateExpression(filterSet, cancellationToken),
                GetIncludes(filterSet),
                orderBy: null,
                skipResults: null,
                maxResults: filterSet.MaxResults,
                groupBy: null,
                havingMax: null, false)
            .ConfigureAwait(false);

        await customPropertyTypeCache.AddCustomPropertiesTypeToPropertiesAsync(properties, cancellationToken).ConfigureAwait(false);
        return properties;
    }

    public IList<Property> GetByFilter(PropertyFilterSet filterSet, CancellationToken cancellationToken)
    {
        // Task.Run runs the async body on the thread pool while this thread blocks on Result, so a
        // failure surfaces wrapped in an AggregateException; Count and GetByFolder do the same.
        var task = Task.Run(async () => { return await GetByFilterAsync(filterSet, cancellationToken); }, cancellationToken);
        return task.Result;
    }

    public async Task<int> CountAsync(PropertyFilterSet filterSet, CancellationToken cancellationToken)
    {
        // Uses the same predicates as GetByFilterAsync but applies no includes or result cap.
        return await Repository.CountAsync(cancellationToken, GetPredicateExpression(filterSet, cancellationToken)).ConfigureAwait(false);
    }

    public override async Task<Property> GetSingleAsync(Guid oid, CancellationToken cancellationToken)
    {
        // Single reads always use the full include set, then attach the custom property type to
        // the one entity.
        var property = await Repository.GetSingleAsync(cancellationToken, oid, GetIncludesFull()).ConfigureAwait(false);
        await customPropertyTypeCache.AddCustomPropertiesTypeToPropertyAsync(property, cancellationToken).ConfigureAwait(false);
        return property;
    }

    public int Count(PropertyFilterSet filterSet, CancellationToken cancellationToken)
    {
        var task = Task.Run(async () => { return await CountAsync(filterSet, cancellationToken); }, cancellationToken);
        return task.Result;
    }

    public async Task<IList<Property>> GetByFolderAsync(Guid folderOid, bool excludePrivateCustomProperties, CancellationToken cancellationToken)
    {
        // The context is disposed at the end of the method; the objects returned are detached
        // because of NoTracking below.
        using var context = new ColibriDbContext(userDbConnection.ReadonlyColibriDbConnection);
        var cmd = context.Database.Connection.CreateCommand();
        cmd.CommandType = System.Data.CommandType.StoredProcedure;
        cmd.CommandText = "[dbo].[usp_ef_Select_Property_ByFolder]";

        var param = cmd.CreateParameter();
        param.ParameterName = "@Folder_OID";
        param.Value = folderOid;
        var param2 = cmd.CreateParameter();
        param2.ParameterName = "@ExcludePrivateCustomProperties";
        param2.Value = excludePrivateCustomProperties;
        cmd.Parameters.Add(param);
        cmd.Parameters.Add(param2);

        // The connection is opened explicitly because the raw command runs outside EF's own
        // connection handling; CloseConnection then closes it when the reader closes.
        context.Database.Connection.Open();
        var reader = await cmd.ExecuteReaderAsync(System.Data.CommandBehavior.CloseConnection, cancellationToken).ConfigureAwait(false);

        var objectContext = ((IObjectContextAdapter)context).ObjectContext;
        // Translate maps reader columns onto the Property entity set and reads lazily from the
        // reader, so ToList has to finish before the reader is closed on the next line.
        var properties = objectContext.Translate<Property>(reader, "Property", MergeOption.NoTracking).ToList();
        reader.Close();

        await customPropertyTypeCache.AddCustomPropertiesTypeToPropertiesAsync(properties, cancellationToken).ConfigureAwait(false);
        return properties;
    }

    public IList<Property> GetByFolder(Guid folderOid, bool excludePrivateCustomProperties, CancellationToken cancellationToken)
    {
        var task = Task.Run(async () => { return await GetByFolderAsync(folderOid, excludePrivateCustomProperties, cancellationToken); }, cancellationToken);
        return task.Result;
    }

    public override async Task<int> SaveAsync(Property property, CancellationToken cancellationToken)
    {
        // Wraps the single item in a list so it goes through the same batch steps as the list
        // overload.
        return await SaveAsync(new List<Property> { property }, cancellationToken).ConfigureAwait(false);
    }

    public override async Task<int> SaveAsync(IList<Property> properties, CancellationToken cancellationToken)
    {
        // A null or empty batch returns 0 without touching the validator or the base save.
        if (properties == null || !properties.Any())
        {
            return 0;
        }

        // The validator receives a new list that holds the same Property objects, so any change it
        // makes to them carries into the base save.
        customPropertyValidatorService.SetIdenticalPropertyTypeToTheSameInstance(properties.ToList());

        return await base.SaveAsync(properties, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Lightweight projection for the recipe searches; only these two columns are read from the
    /// database.
    /// </summary>
    public class PropertyTypeAndRecordOid
    {
        public string PropertyTypeId { get; set; }

        public Guid RecordOid { get; set; }
    }

    /// <summary>
    /// For each type id and value, finds properties whose record is a folder sample (joined on
    /// SampleOid) or a dependent standard (joined on Oid). A property that joins to several
    /// FolderSample rows appears once per joined row.
    /// </summary>
    public async Task<IReadOnlyCollection<Property>> GetRecordOidsByTypeIdAndValueForStandardsAndDependentStandardsInFoldersAsync(Dictionary<string, string> typeIdsAndValues, bool quickSearch, CancellationToken ct = default)
    {
        using var _ = new DataLoadingContext();
        try
        {
            var propertyDictionary = new Dictionary<string, List<Property>>();
            foreach (var (propertyTypeId, currentPropertyValue) in typeIdsAndValues)
            {
                // A new context for each requested type, disposed at the end of each loop
                // iteration.
                using var ctx = new ColibriDbContext(userDbConnection.ReadonlyColibriDbConnection);
                var searchWithWildCards = false;
                var currentPropertyValue2 = currentPropertyValue;
                // A value wrapped in asterisks becomes a substring search, so "*abc*" searches for
                // "abc" with LIKE; a lone "*" has length 1, so it stays an exact match on "*".
                if (currentPropertyValue.StartsWith('*') && currentPropertyValue.EndsWith('*') && currentPropertyValue.Length > 1)
                {
                    currentPropertyValue2 = currentPropertyValue.Substring(1, currentPropertyValue.Length - 2);
                    searchWithWildCards = true;
                }

                var propertiesForType = await ctx.GetSet<Property>()
                    .Where(p => propertyTypeId == p.PropertyTypeId && (searchWithWildCards ? (p.PropertyValue.Contains(currentPropertyValue2)) : (currentPropertyValue2 == p.PropertyValue)))
                    .Join(ctx.GetSet<FolderSample>(), p => p.RecordOid, fs => fs.SampleOid, (p, fs) => new { p, fs })
                    .Select(pfs => pfs.p).ToListAsync(ct).ConfigureAwait(false);

                propertiesForType.AddRange(await ctx.GetSet<Property>()
                    .Where(p => propertyTypeId == p.PropertyTypeId && (searchWithWildCards ? (p.PropertyValue.Contains(currentPropertyValue2)) : (currentPropertyValue2 == p.PropertyValue)))
                    .Join(ctx.GetSet<DependentStandard>(), p => p.RecordOid, fs => fs.Oid, (p, fs) => new { p, fs })
                    .Select(pfs => pfs.p).ToListAsync(ct).ConfigureAwait(false));

                // The keys come from a dictionary and are therefore unique, so Add cannot fail on
                // a duplicate key.
                propertyDictionary.Add(propertyTypeId, propertiesForType);
            }

            if (quickSearch)
            {
                // Quick search returns the union: a record counts if any one requested type
                // matched.
                return propertyDictionary.Values.SelectMany(i => i).ToList();
            }

            // Groups the matches by record and keeps a group only when its distinct type ids equal
            // the number of requested types. Every match came from a requested type, so equal
            // counts mean all types matched: with A and B requested, a record matching both is
            // kept with all its properties, and a record matching only A is dropped.
            var sharedProperties = propertyDictionary.Values.SelectMany(i => i).GroupBy(i => i.RecordOid).ToList();
            var typeIdDictionary = new HashSet<string>(typeIdsAndValues.Keys);
            var result = new List<Property>();
            foreach (var first in sharedProperties)
            {
                var propertyTypeIds = new HashSet<string>(first.Select(i => i.PropertyTypeId));
                if (typeIdDictionary.Count == propertyTypeIds.Count)
                {
                    result.AddRange(first);
                }
            }
            return result;

        }
        catch (EntityCommandExecutionException e)
        {
            // A failed EF command is reported as cancellation when the token was cancelled; any
            // other failure is rethrown with its stack intact.
            if (ct.IsCancellationRequested)
            {
                throw new OperationCanceledException();
            }

            throw;
        }
    }

    /// <summary>
    /// Chooses between union (quick) and all-types-required (normal) matching within the given
    /// record oids.
    /// </summary>
    public Task<HashSet<Guid>> GetRecordOidsByTypeIdAndValueForRecipesAsync(bool quickSearch, HashSet<Guid> recordOids, Dictionary<string, string> typeIdsAndValues, CancellationToken ct = default)
    {
        return quickSearch ?
            GetRecordOidsByTypeIdAndValueForRecipesForQuickSearchAsync(recordOids, typeIdsAndValues, ct)
            : GetRecordOidsByTypeIdAndValueForRecipesForNormalSearchAsync(recordOids, typeIdsAndValues, ct);
    }

    /// <summary>
    /// Like the standards search, but each query is limited to the given recordOids (Contains
    /// translates to SQL IN) and only projects the type id and record oid.
    /// </summary>
    private async Task<HashSet<Guid>> GetRecordOidsByTypeIdAndValueForRecipesForNormalSearchAsync(HashSet<Guid> recordOids, Dictionary<string, string> typeIdsAndValues, CancellationToken ct = default)
    {
        using var _ = new DataLoadingContext();
        try
        {
            var propertyDictionary = new Dictionary<string, List<PropertyTypeAndRecordOid>>();
            foreach (var (propertyTypeId, currentPropertyValue) in typeIdsAndValues)
            {
                using var ctx = new ColibriDbContext(userDbConnection.ReadonlyColibriDbConnection);
                var searchWithWildCards = false;
                var currentPropertyValue2 = currentPropertyValue;
                if (currentPropertyValue.StartsWith('*') && currentPropertyValue.EndsWith('*') && currentPropertyValue.Length > 1)
                {
                    currentPropertyValue2 = currentPropertyValue.Substring(1, currentPropertyValue.Length - 2);
                    searchWithWildCards = true;
                }

                var propertyList = await ctx.GetSet<Property>()
                    .Where(p => propertyTypeId == p.PropertyTypeId && recordOids.Contains(p.RecordOid) && (searchWithWildCards ?  (p.PropertyValue.Contains(currentPropertyValue2)): (currentPropertyValue2 == p.PropertyValue)))
                    .Select(p => new PropertyTypeAndRecordOid { PropertyTypeId = p.PropertyTypeId, RecordOid = p.RecordOid })
                    .ToListAsync(ct);


                propertyDictionary.Add(propertyTypeId, propertyList);
            }

            var sharedRecords = propertyDictionary.Values.SelectMany(i => i).GroupBy(i => i.RecordOid).ToList();
            var typeIdDictionary = new HashSet<string>(typeIdsAndValues.Keys);
            var propertyRecordsCollection = new List<PropertyTypeAndRecordOid>();
            foreach (var first in sharedRecords)
            {
                // Type ids are collected for this record, ignoring nulls; the flag below is set as
                // soon as a requested type id is missing from them.
                var propertyTypeIds = new HashSet<string>(first.Where(i => i.PropertyTypeId != null).Select(i => i.PropertyTypeId));
                var propertyExists = false;
                foreach (var propertyTypeId in typeIdDictionary)
                {
                    if (!propertyTypeIds.Contains(propertyTypeId))
                    {
                        propertyExists = true;
                        break;
                    }
                }

                // Only records with no missing requested type are kept.
                if (!propertyExists)
                {
                    propertyRecordsCollection.AddRange(first);
                }
            }


            // The set collapses repeated oids, because a kept record contributes one entry per
            // matching property.
            return new HashSet<Guid>(propertyRecordsCollection.Select(i => i.RecordOid));
        }
        catch (EntityCommandExecutionException e)
        {
            if (ct.IsCancellationRequested)
            {
                throw new OperationCanceledException();
            }

            throw;
        }
    }

    /// <summary>
    /// Quick variant: the same per-type queries within recordOids, without the all-types check.
    /// </summary>
    private async Task<HashSet<Guid>> GetRecordOidsByTypeIdAndValueForRecipesForQuickSearchAsync(HashSet<Guid> recordOids, Dictionary<string, string> typeIdsAndValues, CancellationToken ct = default)
    {
        using var _ = new DataLoadingContext();
        try
        {
            var propertyDictionary = new Dictionary<string, List<PropertyTypeAndRecordOid>>();
            foreach (var (propertyTypeId, currentPropertyValue) in typeIdsAndValues)
            {
                using var ctx = new ColibriDbContext(userDbConnection.ReadonlyColibriDbConnection);
                var searchWithWildCards = false;
                var currentPropertyValue2 = currentPropertyValue;
                if (currentPropertyValue.StartsWith('*') && currentPropertyValue.EndsWith('*') && currentPropertyValue.Length > 1)
                {
                    currentPropertyValue2 = currentPropertyValue.Substring(1, currentPropertyValue.Length - 2);
                    searchWithWildCards = true;
                }
                 var propertyList = await ctx.GetSet<Property>()
                    .Where(p => propertyTypeId == p.PropertyTypeId && recordOids.Contains(p.RecordOid) && (searchWithWildCards ?  (p.PropertyValue.Contains(currentPropertyValue2)): (currentPropertyValue2 == p.PropertyValue)))
                    .Select(p => new PropertyTypeAndRecordOid { PropertyTypeId = p.PropertyTypeId, RecordOid = p.RecordOid })
                    .ToListAsync(ct);

                propertyDictionary.Add(propertyTypeId, propertyList);
            }

            // The union of the record oids matched by any requested type, with duplicates removed
            // by the set.
            return new HashSet<Guid>(propertyDictionary.Values.SelectMany(i => i).ToList().Select(i => i.RecordOid));
        }
        catch (EntityCommandExecutionException e)
        {
            if (ct.IsCancellationRequested)
            {
                throw new OperationCanceledException();
            }

            throw;
        }
    }
}

/*
 * Runs the universal search for one page of entries and keeps the database-specific SQL needed
 * around it: building the query, generating the next numeric Id, and creating or dropping
 * JSON-backed indexes on custom properties. FindAllPagedFilteredAsync turns a SearchFilter into
 * one LinqKit predicate, combining conditions with AND in normal mode or OR in quick-search mode.
 * Some conditions first run lookups: brand tables, the external folder API, raw SQL over JSON
 * property data, and the standard repository. Only then are ordering and paging applied and the
 * page is trimmed to folders the caller's user groups can access. Every public async method opens
 * its own short-lived DbContext and disposes it before returning; the static query builders
 * produce FormattableStrings, so EF sends their arguments as parameters.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.BrandAndDesign.Backend.Adapters;
using Selratia.BrandAndDesign.Backend.Domain;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext.Interfaces;
using Selratia.BrandAndDesign.Backend.Infrastructure.Repositories.Interfaces;
using Selratia.BrandAndDesign.Backend.Resources.Request;
using Selratia.Framework;
using Selratia.Library.Backend.Abstractions.Interfaces.ExternalApi;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace Selratia.BrandAndDesign.Backend.Infrastructure.Repositories;

using System;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;

public partial class UniversalSearchEfRepository(
    ILogger<UniversalSearchEfRepository> logger,
    IFromColibriStandardRepository fromSelratiaStandardRepository,
    IExternalFolderApi externalFolderApi,
    IMaintenanceRepository maintenanceRepository,
    IFolderApi folderApi,
    IColibriPrincipalProvider claimsPrincipalProvider,
    IShortLivingDbContextProvider dbContextProvider) : IUniversalSearchRepository
{
    /// <inheritdoc />
    public async Task<IList<UniversalSearch>> FindAllPagedFilteredAsync(
        int pageSize,
        int pageNumber,
        SearchFilter searchFilter,
        CancellationToken ct = default)
    {
        // The database type is read before the context is created because every raw SQL builder
        // below needs it to decide between the schema-qualified MsSql form and the unqualified
        // form.
        var databaseType = dbContextProvider.GetDatabaseType();
        using var dbContext = await dbContextProvider.CreateNewDbContextAsync();

        // Any exception in the whole search, including the ArgumentException from ApplyOrdering
        // for an unknown sort key, is logged and turned into an empty list, so callers cannot tell
        // a failure from a search with no hits.
        try
        {
            // Build predicate expression tree
            var predicate = PredicateBuilder.New<UniversalSearch>(true);

            // The predicate starts as a LinqKit starter whose default true stands only until the
            // first And or Or replaces it. In quick-search mode the first condition therefore
            // becomes the whole predicate and later ones are OR-ed to it, while a filter with no
            // conditions matches everything.
            if (searchFilter.Name is not null)
            {
                // The raw filter text is normalised by the shared framework helper before LIKE
                // uses it, the same way the Description and Id filters and the custom property
                // values are handled.
                var prepared = PrepareSearchString(searchFilter.Name);
                Expression<Func<UniversalSearch, bool>> predName = (UniversalSearch entity) => EF.Functions.Like(entity.Name!, prepared);
                predicate = searchFilter.QuickSearch ? predicate.Or(predName) : predicate.And(predName);
            }

            if (searchFilter.Description is not null)
            {
                var prepared = PrepareSearchString(searchFilter.Description);
                Expression<Func<UniversalSearch, bool>> predDesc = (UniversalSearch entity) => EF.Functions.Like(entity.Description!, prepared);
                predicate = searchFilter.QuickSearch ? predicate.Or(predDesc) : predicate.And(predDesc);
            }

            if (searchFilter.Status is not null)
            {
                // Status is matched with Contains, not with a prepared LIKE pattern like the other
                // text fields, so it takes no extra wildcard preparation.
                Expression<Func<UniversalSearch, bool>> predStatus = entity => entity.Status!.Contains(searchFilter.Status);
                predicate = searchFilter.QuickSearch ? predicate.Or(predStatus) : predicate.And(predStatus);
            }

            if (searchFilter.Id is not null)
            {
                var prepared = PrepareSearchString(searchFilter.Id);
                Expression<Func<UniversalSearch, bool>> predId = (UniversalSearch entity) => EF.Functions.Like(entity.Id!, prepared);
                predicate = searchFilter.QuickSearch ? predicate.Or(predId) : predicate.And(predId);
            }

            // Folder OID filter
            if (searchFilter.FolderOid.HasValue)
            {
                // The value is copied to a local so EF sees a plain captured Guid it can send as a
                // parameter, not a nullable member access on the filter.
                var refFolderOid = searchFilter.FolderOid.Value;
                Expression<Func<UniversalSearch, bool>> predFolderOid = (UniversalSearch entity) => entity.FolderOid == refFolderOid;
                predicate = searchFilter.QuickSearch ? predicate.Or(predFolderOid) : predicate.And(predFolderOid);
            }

            // BrandItem OID filter
            if (searchFilter.BrandItemOid.HasValue)
            {
                // The brand item is read first to find its brand. If no item has that Oid, no
                // condition is added and this filter is ignored, not turned into an empty result.
                var brandItems = dbContext.BrandItems?.AsNoTracking().AsQueryable() ??
                                 throw new NullReferenceException("BrandItem db set");
                var brandItemByBrandItemOid = await brandItems.FirstOrDefaultAsync(i => i.Oid == searchFilter.BrandItemOid, ct);
                if (brandItemByBrandItemOid?.BrandOid is not null)
                {
                    var brands = dbContext.SubBrands?.AsNoTracking().AsQueryable() ??
                                 throw new NullReferenceException("Brand db set");

                    var brand = await brands.FirstOrDefaultAsync(i => i.Oid == brandItemByBrandItemOid.BrandOid, ct);

                    // The set starts with the item's own brand and may gain that brand's parent,
                    // so entries under either brand match. For example, item X under sub-brand S
                    // whose parent is P matches entries whose ParentBrandOid is S or P.
                    var brandOids = new HashSet<Guid>
                    {
                        brandItemByBrandItemOid.BrandOid,
                    };

                    if (brand is not null && brand.ParentBrandOid is not null)
                    {
                        brandOids.Add(brand.ParentBrandOid.Value);
                    }

                    Expression<Func<UniversalSearch, bool>> predBrand = (UniversalSearch entity) => brandOids.Contains(entity.ParentBrandOid);
                    predicate = searchFilter.QuickSearch ? predicate.Or(predBrand) : predicate.And(predBrand);
                }
            }

            // Brand OID filter
            if (searchFilter.BrandOid.HasValue)
            {
                // Unlike the brand item filter, the requested brand Oid always enters the set,
                // even if no brand row has that Oid. Parents of the matching rows are added beside
                // it.
                var brands = dbContext.SubBrands?.AsNoTracking().AsQueryable() ??
                             throw new NullReferenceException("SubBrand db set");
                var brandsByBrandOid = await brands.Where(i => i.Oid == searchFilter.BrandOid).ToListAsync(ct);
                var parentBrandOids = new HashSet<Guid>
                {
                    searchFilter.BrandOid.Value,
                };
                if (brandsByBrandOid is not null && brandsByBrandOid.Count > 0)
                {
                    // Only rows with a parent reach the Select because of the Where, so the
                    // Guid.Empty fallback is never added.
                    parentBrandOids.UnionWith(brandsByBrandOid
                        .Where(i => i.ParentBrandOid.HasValue)
                        .Select(i => i.ParentBrandOid ?? Guid.Empty));
                }

                Expression<Func<UniversalSearch, bool>> predBrand = (UniversalSearch entity) => parentBrandOids.Contains(entity.ParentBrandOid);
                predicate = searchFilter.QuickSearch ? predicate.Or(predBrand) : predicate.And(predBrand);
            }

            // Group OID filter
            if (searchFilter.GroupOid.HasValue)
            {
                // The group is expanded through the external folder API into its flat folder list,
                // and entries match when their folder is one of those Oids. A null FolderOid
                // becomes Guid.Empty in the comparison.
                var folders = await externalFolderApi.GetFoldersFlatAsync(new List<Guid> { searchFilter.GroupOid.Value });

                var folderOids = new HashSet<Guid>(folders.Select(f => f.Oid));
                Expression<Func<UniversalSearch, bool>> predGroup = (UniversalSearch entity) =>
                    folderOids.Contains(entity.FolderOid ?? Guid.Empty);
                predicate = searchFilter.QuickSearch ? predicate.Or(predGroup) : predicate.And(predGroup);
            }

            // Date filters
            if (searchFilter.CreationDateAfter.HasValue)
            {
                var refDate = searchFilter.CreationDateAfter.Value;
                // The date bounds are strict: an entry created exactly at CreationDateAfter or
                // CreationDateBefore is excluded, and the same holds for the modification bounds
                // below.
                Expression<Func<UniversalSearch, bool>> pred = (UniversalSearch entity) => entity.CreatedAt > refDate;
                predicate = searchFilter.QuickSearch ? predicate.Or(pred) : predicate.And(pred);
            }

            if (searchFilter.CreationDateBefore.HasValue)
            {
                var refDate = searchFilter.CreationDateBefore.Value;
                Expression<Func<UniversalSearch, bool>> pred = (UniversalSearch entity) => entity.CreatedAt < refDate;
                predicate = searchFilter.QuickSearch ? predicate.Or(pred) : predicate.And(pred);
            }

            if (searchFilter.ModificationDateAfter.HasValue)
            {
                var refDate = searchFilter.ModificationDateAfter.Value;
                Expression<Func<UniversalSearch, bool>> pred = (UniversalSearch entity) => entity.ModifiedAt > refDate;
                predicate = searchFilter.QuickSearch ? predicate.Or(pred) : predicate.And(pred);
            }

            if (searchFilter.ModificationDateBefore.HasValue)
            {
                var refDate = searchFilter.ModificationDateBefore.Value;
                Expression<Func<UniversalSearch, bool>> pred = (UniversalSearch entity) => entity.ModifiedAt < refDate;
                predicate = searchFilter.QuickSearch ? predicate.Or(pred) : predicate.And(pred);
            }

            // Custom property filters via SQL subqueries
            if (searchFilter.CustomProperties is not null && searchFilter.CustomProperties.Count > 0)
            {
                // Both calls pass true for quickSearch, so within each query the custom properties
                // are OR-joined whatever the filter's QuickSearch value is. Only the resulting Oid
                // list is then AND-ed or OR-ed into the main predicate.
                FormattableString subQueryAbstractBrandsFormattable = SelectOidByCustomProperties(
                    databaseType,
                    true,
                    Constants.AbstractBrandTableName,
                    searchFilter.CustomProperties);
                // The raw SQL returns only the Oid column and is projected straight to Oids. The
                // abstract brand table and the brand item table are queried separately and their
                // hits merged below.
                var abstractBrandOids = await dbContext.UniversalSearches
                    .FromSqlInterpolated(subQueryAbstractBrandsFormattable)
                    .Select(i => i.Oid)
                    .ToListAsync(ct);

                FormattableString subQueryBrandItemsFormattable = SelectOidByCustomProperties(
                    databaseType,
                    true,
                    Constants.BrandItemTableName,
                    searchFilter.CustomProperties);
                var brandItemOids = await dbContext.UniversalSearches
                    .FromSqlInterpolated(subQueryBrandItemsFormattable)
                    .Select(i => i.Oid)
                    .ToListAsync(ct);

                // Union removes duplicates across the two tables, and the merged list is captured
                // so EF can translate the Contains into an IN list.
                var allRelevantOids = abstractBrandOids.Union(brandItemOids).ToList();
                Expression<Func<UniversalSearch, bool>> predCustomProp = (UniversalSearch entity) => allRelevantOids.Contains(entity.Oid);
                predicate = searchFilter.QuickSearch ? predicate.Or(predCustomProp) : predicate.And(predCustomProp);
            }

            // Standard (LAB XTY) criteria with CIE LAB conditions
            // Only execute standard searches if standard-specific criteria are actually provided
            bool hasStandardCriteria = searchFilter.StandardName is not null ||
                                        searchFilter.StandardId is not null ||
                                        (searchFilter.CieL is not null &&
                                         searchFilter.CieA is not null &&
                                         searchFilter.CieB is not null &&
                                         (searchFilter.DeltaE is not null || searchFilter.DeltaE00 is not null));

            // A CIE colour search needs all three of L, a and b plus at least one of DeltaE or
            // DeltaE00. A partial colour triple with no name or id skips the standard lookup
            // entirely.
            if (hasStandardCriteria)
            {
                // The page size and page number given to the standard search are the same ones
                // used for the universal search page, so only that page of matching standards
                // feeds the brand item lookup.
                var standards = await fromSelratiaStandardRepository.SearchAsync(
                    searchFilter.StandardName,
                    searchFilter.StandardId,
                    null,
                    null,
                    null,
                    searchFilter.CieL,
                    searchFilter.CieA,
                    searchFilter.CieB,
                    searchFilter.DeltaE,
                    searchFilter.DeltaE00,
                    null,
                    null,
                    null,
                    null,
                    null,
                    pageSize,
                    pageNumber,
                    ct);
                // Standards without an Oid are dropped, and the rest become strings because
                // SelectByStandardOid matches them as text inside the brand item's StandardOids
                // column.
                var standardOidsStrings = standards
                    .Where(s => s.Oid != null)
                    .Select(i => i.Oid.Value.ToString())
                    .ToHashSet();
                if (standardOidsStrings.Count > 0)
                {
                    // This call is reached only when at least one standard Oid exists, which is
                    // the precondition SelectByStandardOid relies on to produce a WHERE with at
                    // least one condition.
                    FormattableString subQueryBrandItemsFormattable = SelectByStandardOid(
                        databaseType,
                        standardOidsStrings);
                    // The raw query returns brand item Oids. These are then mapped through the
                    // universal search view to their parent brands, so the final condition selects
                    // everything under a brand that owns a matching item.
                    var brandItemOids = await dbContext.BrandItems
                        .FromSqlInterpolated(subQueryBrandItemsFormattable)
                        .Select(i => i.Oid)
                        .ToListAsync(ct);

                    // wouldn't work with EF - does not support JSON_CONTAINS
                    var parentBrandOids = await dbContext.UniversalSearches
                        .Where(i => brandItemOids.Contains(i.Oid))
                        .Select(i => i.ParentBrandOid)
                        .ToListAsync(ct);

                    Expression<Func<UniversalSearch, bool>> predStandard = (UniversalSearch entity) => parentBrandOids.Contains(entity.ParentBrandOid);
                    predicate = searchFilter.QuickSearch ? predicate.Or(predStandard) : predicate.And(predStandard);
                }
                else if (!searchFilter.QuickSearch)
                {
                    // If standard search criteria were set but no standard look ups could be performed,
                    // because of the search filter or no present standards,
                    // return an empty result set
                    return [];
                }
            }

            // Discriminator filter
            var finalPredicate = PredicateBuilder.New<UniversalSearch>(true);
            // Discriminators are kept in a separate predicate that is always AND-ed, so in
            // quick-search mode they still narrow the result instead of becoming one more OR
            // alternative.
            if (searchFilter.Discriminators is not null)
            {
                Expression<Func<UniversalSearch, bool>> discrimPred = (UniversalSearch entity) => searchFilter.Discriminators.Contains(entity.Discriminator);
                finalPredicate = finalPredicate.And(discrimPred);
            }

            // Execute paging and ordering on DbSet query
            var factualPageNumber = Repository<UniversalSearch>.SanitizePageNumber(pageNumber);
            // The skip count below uses (page number - 1) * page size, so pages are 1-based. For
            // example, page 3 with size 20 skips 40 rows and takes 20.
            var factualPageSize = Repository<UniversalSearch>.SanitizePageSize(pageSize);

            // Apply WHERE conditions to get filtered results
            var filteredQuery = dbContext.UniversalSearches
                .AsNoTracking()
                .Where(finalPredicate)
                .Where(predicate);

            // Apply ordering
            filteredQuery = ApplyOrdering(filteredQuery, searchFilter.OrderBy);

            // Apply pagination  
            var pagedResults = await filteredQuery
                .Skip((factualPageNumber - 1) * factualPageSize)
                .Take(factualPageSize)
                .ToListAsync(ct);

            // The access check runs only after paging, against the caller's user groups and the
            // folders those groups may reach. Because entries outside those folders are removed
            // from the already-cut page, a page can hold fewer entries than the page size. Entries
            // with a null FolderOid are compared as Guid.Empty.
            var identity = claimsPrincipalProvider.GetClaimsPrincipal();
            var userGroups = ((System.Security.Claims.ClaimsPrincipal)identity).UserGroupsFromClaims();

            if (logger.IsEnabled(LogLevel.Debug))
            {
                logger.LogDebug("user groups: '{number}", userGroups.Count);
            }

            // Get accessible folders and filter results
            var accessibleFolderOids = await folderApi.AccessibleFolderOidsAsync(userGroups.ToArray(), ct);

            // Convert accessible folders to HashSet for faster lookup
            var accessibleFolderOidsSet = new HashSet<Guid>(accessibleFolderOids);

            // Filter: include if FolderOid is in accessible folders
            return pagedResults
                .Where(i => accessibleFolderOidsSet.Contains(i.FolderOid ?? Guid.Empty))
                .ToList();
        }
        catch (Exception e)
        {
            // The error is logged with its exception, and the empty list keeps the method's
            // contract of always returning a list.
            logger.LogError(e, "Could not fetch paged and filtered entities.");
            return [];
        }
    }

    /// <summary>
    /// Creates the query string with params to find variants by standard we.
    /// </summary>
    /// <param name="databaseTypeEnum">Db</param>
    /// <param name="standardOids">Collection of referenced standard Oids. At least one is request.
    /// </param>
    /// <returns>Query</returns>
    public static FormattableString SelectByStandardOid(
        DatabaseTypeEnum databaseTypeEnum,
        IEnumerable<string> standardOids)
    {
        // The query text holds only fixed identifiers and numbered placeholders. The Oid values
        // travel separately as format arguments, which FromSqlInterpolated turns into parameters.
        var queryParts = new Queue<string>();
        // Only MsSql gets the schema-qualified table name; the other database type uses the bare
        // table name.
        var selectWhereQuery = databaseTypeEnum == DatabaseTypeEnum.MsSql
            ? $"SELECT [{nameof(BrandItem.Oid)}] FROM [{Constants.BdSchema}].[{Constants.BrandItemTableName}] WHERE "
            : $"SELECT [{nameof(BrandItem.Oid)}] FROM [{Constants.BrandItemTableName}] WHERE ";
        queryParts.Enqueue(selectWhereQuery);

        // The sequence is materialised once so the placeholder count and the argument list come
        // from the same array and cannot drift apart.
        var standardOidsArr = standardOids.ToArray();
        for (var i = 0; i < standardOidsArr.Length; i++)
        {
            // The tripled braces emit a literal placeholder. For two Oids the text becomes "...
            // WHERE [StandardOids] LIKE {0} OR [StandardOids] LIKE {1}", and the " OR " separator
            // is skipped after the last term.
            queryParts.Enqueue($"[{nameof(BrandItem.StandardOids)}] LIKE {{{i}}}");
            if (i != standardOidsArr.Length - 1)
            {
                queryParts.Enqueue(" OR ");
            }
        }

        var sanitizedSql = string.Concat(queryParts);
        // Each argument is wrapped in percent signs, so an Oid matches anywhere inside the
        // StandardOids text. Argument i matches placeholder i.
        var formattableQuery =
            System.Runtime.CompilerServices.FormattableStringFactory.Create(
                sanitizedSql,
                standardOidsArr.Select(i => (object)("%" + i + "%")).ToArray());

        return formattableQuery;
    }

    /// <summary>
    /// Creates the query string with params to find variants by property name and value.
    /// </summary>
    /// <param name="databaseTypeEnum">Db</param>
    /// <param name="quickSearch">Or all 'AND' parts</param>
    /// <param name="tableOrViewName">Targeted object</param>
    /// <param name="customProperties">Dictionary of name/value-key-pairs</param>
    /// <returns>Query</returns>
    public static FormattableString SelectOidByCustomProperties(
        DatabaseTypeEnum databaseTypeEnum,
        bool quickSearch,
        string tableOrViewName,
        IReadOnlyDictionary<string, string> customProperties)
    {
        // Same layout as SelectByStandardOid: identifiers go straight into the text, and the JSON
        // paths and search values go into the argument list.
        var queryParts = new Queue<string>();
        // Only MsSql gets the schema-qualified name, and the selected column is always named Oid
        // whichever table or view is targeted.
        var selectWhereQuery = databaseTypeEnum == DatabaseTypeEnum.MsSql
            ? $"SELECT [{nameof(BrandItem.Oid)}] FROM [{Constants.BdSchema}].[{tableOrViewName}] WHERE "
            : $"SELECT [{nameof(BrandItem.Oid)}] FROM [{tableOrViewName}] WHERE ";
        queryParts.Enqueue(selectWhereQuery);

        // less overhead but -> no validation
        queryParts.Enqueue(databaseTypeEnum == DatabaseTypeEnum.MsSql
            ? $"ISJSON([{nameof(BrandItem.PropertyData)}]) > 0 AND ( "
            : $"JSON_VALID([{nameof(BrandItem.PropertyData)}]) > 0 AND ( ");

        // Placeholders 0..n-1 hold the JSON paths and n..2n-1 the values. With {color: red, size:
        // L} the text becomes "JSON_VALUE([PropertyData], {0}) like {2} OR
        // JSON_VALUE([PropertyData], {1}) like {3}", with arguments $."color", $."size" and the
        // prepared red and L.
        var customPropertiesKvpArr = customProperties.ToArray();
        for (var i = 0; i < customPropertiesKvpArr.Length; i++)
        {
            // first section of search
            queryParts.Enqueue(databaseTypeEnum == DatabaseTypeEnum.MsSql
                ? $"JSON_VALUE([{nameof(BrandItem.PropertyData)}], {{{i}}}) like {{{customPropertiesKvpArr.Length + i}}}"
                : $"JSON_EXTRACT([{nameof(BrandItem.PropertyData)}], {{{i}}}) like {{{customPropertiesKvpArr.Length + i}}}");

            // putAND or OR between?
            if (i != customPropertiesKvpArr.Length - 1)
            {
                // quickSearch decides the connector, and the closing parenthesis added afterwards
                // keeps the whole group behind the JSON validity check.
                queryParts.Enqueue(quickSearch ? " OR " : " AND ");
            }
        }

        // An empty dictionary leaves "AND (  ) " with nothing inside. The search method only calls
        // this when at least one property is present.
        queryParts.Enqueue(" ) ");

        // Keys are quoted inside the JSON path so names with spaces or dots still address one
        // top-level property. Values go through the same preparation as the other LIKE filters.
        var argumentList = new List<string>(customPropertiesKvpArr.Select(kvp => $"$.\"{kvp.Key}\""));
        argumentList.AddRange(customPropertiesKvpArr.Select(kvp => PrepareSearchString(kvp.Value)));

        var sanitizedSql = string.Concat(queryParts);
        var formattableQuery =
            System.Runtime.CompilerServices.FormattableStringFactory.Create(
                sanitizedSql,
                argumentList.Select(i => (object)i).ToArray());

        return formattableQuery;
    }

    /// <inheritdoc />
    public async Task<int> GetNewIdAsync(CancellationToken ct = default)
    {
        // The same short-lived context pattern as the search: one context per call, disposed when
        // the method returns.
        var databaseType = dbContextProvider.GetDatabaseType();
        using var dbContext = await dbContextProvider.CreateNewDbContextAsync();

        try
        {
            // The query is executed through a raw command on the context's connection, not through
            // a DbSet, because it reads a single scalar.
            var sql = GetNewIdQuery(databaseType);

            int? maxId = null;
            await using var command = dbContext.Database.GetDbConnection().CreateCommand();
            command.CommandText = sql;
            // The connection is opened explicitly because the command is created from the raw
            // DbConnection, which does not open itself.
            await dbContext.Database.OpenConnectionAsync(ct);
            await using var dataReader = command.ExecuteReader();
            if (dataReader.Read())
            {
                // MAX yields NULL when the view is empty or no Id converts to int, and that NULL
                // is treated as 0.
                var value = dataReader.IsDBNull(0) ? (int?)null : dataReader.GetInt32(0);
                maxId = value ?? 0;
            }

            // The new Id is the largest numeric Id plus one, so an empty view gives 1 and a view
            // whose largest numeric Id is 41 gives 42.
            var newId = (maxId ?? 0) + 1;
            return newId;
        }
        catch (Exception e)
        {
            // On failure the method logs and returns 0 instead of throwing.
            logger.LogError(e, "Could not create new ID.");
            return 0;
        }
    }

    /// <summary>
    /// Builds the scalar query for GetNewIdAsync; only MsSql gets the schema-qualified view name.
    /// </summary>
    public static string GetNewIdQuery(DatabaseTypeEnum databaseTypeEnum)
    {
        var view = databaseTypeEnum == DatabaseTypeEnum.MsSql
            ? $"[{Constants.BdSchema}].[{Constants.UniversalSearchViewName}]"
            : $"[{Constants.UniversalSearchViewName}]";
        // TRY_CAST leaves non-numeric Id values as NULL, so MAX ignores them instead of failing
        // the query.
        var sql = "SELECT MAX(TRY_CAST(Id AS int)) FROM " + view;
        return sql;
    }

    /// <inheritdoc />
    public async Task ReCreateCustomPropertyIndexAsync(
        string tableName,
        string propertyTypeId,
        CancellationToken ct = default)
    {
        // The tuple holds the column DDL and the index DDL in that order. They must run in that
        // order because the MsSql index is built on the computed column.
        var databaseType = dbContextProvider.GetDatabaseType();
        using var dbContext = await dbContextProvider.CreateNewDbContextAsync();

        var (addColumnQuery, addIndexQuery) = ReCreateCustomPropertyIndexQuery(databaseType, tableName, propertyTypeId);
        // The longer timeout applies to this context's commands, because building an index over an
        // existing table can run past the default timeout.
        dbContext.Database.SetCommandTimeout(
            Constants.DefaultSqlExecutionTimeout); // because adding the index could last long
        // For the non-MsSql database the column statement is empty and is skipped, because its
        // index is built directly on the JSON expression.
        if (!string.IsNullOrEmpty(addColumnQuery.ToString()))
        {
            dbContext.Database.ExecuteSqlInterpolated(addColumnQuery);
        }

        if (!string.IsNullOrEmpty(addIndexQuery.ToString()))
        {
            dbContext.Database.ExecuteSqlInterpolated(addIndexQuery);
        }
    }

    /// <summary>
    /// Builds idempotent DDL: on MsSql a computed column over the JSON property plus an index on
    /// it, each guarded by an existence check; on the other database a single CREATE INDEX IF NOT
    /// EXISTS over JSON_EXTRACT.
    /// </summary>
    public static Tuple<FormattableString, FormattableString> ReCreateCustomPropertyIndexQuery(
        DatabaseTypeEnum databaseTypeEnum,
        string tableName,
        string propertyTypeId)
    {
        var isMsSql = databaseTypeEnum == DatabaseTypeEnum.MsSql;
        var viewName = isMsSql ? $"[{Constants.BdSchema}].[{tableName}]" : $"[{tableName}]";

        // Two forms of the id are kept apart: the cleaned one goes into column and index names,
        // and the quote-escaped original goes into the JSON path literal so it still points at the
        // real property key.
        var cleanedPropertyTypeId = CleanPropertyTypeId(propertyTypeId);
        var escapedPropertyTypeId = EscapeSqlLiteral(propertyTypeId);
        // For table BrandItem and property id color-code this gives index
        // IX_BrandItem_PropertyData_color_code_JSON and column VIRTUAL_color_code.
        var indexName = $"IX_{tableName}_PropertyData_{cleanedPropertyTypeId}_JSON";
        var sqlIndexName = $"[{indexName}]";
        var columnName = $"VIRTUAL_{cleanedPropertyTypeId}";
        var sqlColumnName = $"[{columnName}]";

        // MariaDb (MySql) does not have the concept of featured indexes...
        // it must have been a gift to the poor suckers that have to deal with that system
        var addColumnQuery = isMsSql
            ? $"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE COLUMN_NAME = '{columnName}' AND TABLE_NAME = '{tableName}') \n" +
              $"ALTER TABLE {viewName} \n" +
              $"ADD {sqlColumnName} AS JSON_VALUE(PropertyData,'$.\"{escapedPropertyTypeId}\"') \n"
            : string.Empty;

        // The MsSql index includes Oid so a lookup by property value can return the Oid from the
        // index alone.
        var addIndexQuery = isMsSql
            ? $"IF NOT EXISTS (SELECT * FROM sys.indexes WHERE object_id = object_id('{viewName}') AND NAME = '{indexName}') \n" +
              $"CREATE INDEX {sqlIndexName} \n" +
              $"ON {viewName}({columnName}) INCLUDE({nameof(UniversalSearch.Oid)})  \n"
            : $"CREATE INDEX IF NOT EXISTS {sqlIndexName} ON {viewName}(JSON_EXTRACT(PropertyData, '$.\"{escapedPropertyTypeId}\"'));";

        // The FormattableStrings carry no arguments, so EF runs the prepared text as it stands. An
        // empty string marks a statement the caller must skip.
        var addColumnFormattableQuery =
            System.Runtime.CompilerServices.FormattableStringFactory.Create(
                addColumnQuery);
        var addIndexFormattableQuery =
            System.Runtime.CompilerServices.FormattableStringFactory.Create(addIndexQuery);

        var tpl = Tuple.Create(addColumnFormattableQuery, addIndexFormattableQuery);
        return tpl;
    }

    /// <summary>
    /// Cleans the property type id for use as a column/index name in SQL.
    /// </summary>
    private static string CleanPropertyTypeId(string propertyTypeId)
    {
        // Replace any non-alphanumeric characters with underscores
        // Replace a leading digit with an underscore
        if (propertyTypeId.Length == 0)
        {
            // An empty id is returned as is, since the leading-character check below would
            // otherwise index past the end.
            return propertyTypeId;
        }

        // Every character that is not a Unicode letter, a decimal digit or an underscore becomes
        // an underscore, so "color-code 2" becomes "color_code_2".
        var cleaned = RegexCleanName().Replace(propertyTypeId, "_");

        // Column/index names must not start with a digit in MsSql
        if (char.IsDigit(cleaned[0]))
        {
            // A leading digit is replaced by the underscore, not prefixed, so "3d.size" becomes
            // "_d_size".
            return $"_{cleaned[1..]}";
        }

        return cleaned;
    }

    /// <inheritdoc/>
    public async Task RemoveCustomPropertyVirtualColumnAndIndexAsync(string tableName, CancellationToken ct = default)
    {
        // The context is created before the database check, and the using still disposes it when
        // the method returns early.
        var databaseType = dbContextProvider.GetDatabaseType();
        using var dbContext = await dbContextProvider.CreateNewDbContextAsync();
        var isMsSql = databaseType == DatabaseTypeEnum.MsSql;
        // Only MsSql has the virtual columns and indexes to drop; for any other database the
        // method does nothing.
        if (!isMsSql)
        {
            // Not supported in other databases... where retry strategy is automatically applied
            // on hosted environments ==> everything gets f..ed up then
            return;
        }

        // The optimisation timeout is set because each drop may take long on large tables.
        dbContext.Database.SetCommandTimeout(Constants.DbOptimizationSqlExecutionTimeout);
        var view = $"[{Constants.BdSchema}].[{tableName}]";
        // Indexes are dropped before columns, because MsSql refuses to drop a computed column
        // while an index still refers to it.
        var virtualColumnIndices = maintenanceRepository.GetVirtualColumnIndices(tableName);
        foreach (var virtualColumnIndex in virtualColumnIndices)
        {
            var dropIndexQuery = MaintenanceEfRepository.DropIndexQuery(virtualColumnIndex, view);
            dbContext.Database.ExecuteSqlRaw(dropIndexQuery);
        }

        // The column names are read after the index drops, and each column is then removed with
        // its own statement built by the maintenance repository.
        var virtualColumns = maintenanceRepository.GetVirtualColumnNames(tableName);
        foreach (var virtualColumnName in virtualColumns)
        {
            var dropColumnIndexQuery = MaintenanceEfRepository.DropColumnQuery(virtualColumnName, view);
            dbContext.Database.ExecuteSqlRaw(dropColumnIndexQuery);
        }
    }

    /// <summary>
    /// Applies dynamic ordering to the queryable based on the provided OrderBy dictionary.
    /// Property names and directions are already validated in SearchFilter property setter.
    /// Returns the source unchanged when no OrderBy is specified.
    /// </summary>
    /// <param name="source">The queryable to apply ordering to</param>
    /// <param name="orderBy">Dictionary of property names to ordering directions</param>
    /// <returns>Ordered queryable</returns>
    public static IQueryable<UniversalSearch> ApplyOrdering(
        IQueryable<UniversalSearch> source,
        Dictionary<string, string>? orderBy)
    {
        // With no sort keys the source keeps its current order, and paging then runs over the
        // unordered query.
        if (orderBy is null || orderBy.Count == 0)
        {
            return source;
        }

        // The loop threads this value through, so the first key starts the ordering and every
        // later key refines it with ThenBy.
        IOrderedQueryable<UniversalSearch>? orderedQuery = null;

        // Apply ordering in order for SQL Server sequence support
        foreach (var (propertyName, direction) in orderBy)
        {
            // Keys are compared case-insensitively, and dictionary enumeration order decides
            // precedence. {"name":"asc","createdAt":"desc"} gives
            // OrderBy(Name).ThenByDescending(CreatedAt). Any other key throws, which the search
            // method catches and turns into an empty result.
            orderedQuery = propertyName.ToLowerInvariant() switch
            {
                "modifiedat" => ApplyOrder(source, orderedQuery, x => x.ModifiedAt, direction),
                "createdat" => ApplyOrder(source, orderedQuery, x => x.CreatedAt, direction),
                "name" => ApplyOrder(source, orderedQuery, x => x.Name, direction),
                "id" => ApplyOrder(source, orderedQuery, x => x.Id, direction),
                "status" => ApplyOrder(source, orderedQuery, x => x.Status, direction),
                _ => throw new ArgumentException($"Ordering by {propertyName} is not allowed.")
            };
        }

        // Since the dictionary is non-empty here and every iteration either assigns or throws, the
        // fallback only satisfies the nullable type.
        return orderedQuery ?? source;
    }

    /// <summary>
    /// Helper method to apply ordering to a queryable
    /// </summary>
    public static IOrderedQueryable<UniversalSearch> ApplyOrder<TKey>(
        IQueryable<UniversalSearch> source,
        IOrderedQueryable<UniversalSearch>? orderedQuery,
        Expression<Func<UniversalSearch, TKey>> keySelector,
        string orderDirection)
    {
        // Only the literal "DESC", in any letter case, sorts descending; every other direction
        // string, including an unexpected one, sorts ascending.
        if (orderedQuery is null)
        {
            return orderDirection.Equals("DESC", StringComparison.OrdinalIgnoreCase)
                ? source.OrderByDescending(keySelector)
                : source.OrderBy(keySelector);
        }

        // A later key uses ThenBy so it breaks ties of the earlier keys instead of replacing their
        // order.
        return orderDirection.Equals("DESC", StringComparison.OrdinalIgnoreCase)
            ? orderedQuery.ThenByDescending(keySelector)
            : orderedQuery.ThenBy(keySelector);
    }

    /// <summary>
    /// Cleans up or constructs a valid search string. Finalizes already present wildcards.
    /// Does not construct a function in order to allow method chaining.
    /// </summary>
    /// <param name="searchString">Value to finalize</param>
    /// <returns>Searchable string</returns>
    private static string PrepareSearchString(string searchString)
    {
        // Kept as one private entry point so the Name, Description and Id filters and the custom
        // property values all prepare their LIKE patterns the same way.
        return Selratia.Framework.SearchUtils.Preparation.PrepareSearchString(searchString);
    }

    /// <summary>
    /// Escapes single quotes so the value can be placed inside a SQL string literal.
    /// </summary>
    private static string EscapeSqlLiteral(string value)
    {
        // Each single quote is doubled, so it's becomes it''s. A null value becomes an empty
        // string.
        return value?.Replace("'", "''") ?? string.Empty;
    }

    /// <summary>
    /// The pattern matches one character that is not a Unicode letter, a decimal digit or an
    /// underscore, and is generated at build time for CleanPropertyTypeId.
    /// </summary>
    [GeneratedRegex(@"[^\p{L}\p{Nd}_]")]
    private static partial Regex RegexCleanName();
}

/*
 * Tests the domain's property-loading repository extension against an in-memory
 * IPropertyRepository. The fake keeps (table name, Property) pairs and answers only the filter
 * queries, so the extension gets its rows through GetByFilter or GetByFilterAsync. The test stores
 * two rows for one record and checks which one the extension returns.
 */
namespace Enterprise.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Microsoft.Extensions.DependencyInjection;
    using Selratia.Domain.DbEntities.CustomProperties;
    using Selratia.Domain.EntitySearchParameters;
    using Selratia.Domain.Interfaces.Persistence.Repositories;
    using Selratia.Domain.RepositoryExtensions;
    using Selratia.Framework.DependencyInjection;
    using Selratia.Framework.Logging;
    using Selratia.Framework.MicrosoftDependencyInjection.BindingExtensions;
    using Xunit;

    /// <summary>
    /// The domain's repository extensions over a repository held in memory (SQL Server is not here).
    /// </summary>
    [Collection("ServiceLocator")]
    public class DomainRepositoryTests
    {
        /// <summary>The Property table in memory: rows by table name, read by the filter's table names and record oids.</summary>
        private sealed class InMemoryPropertyRepository : IPropertyRepository
        {
            /// <summary>
            /// Rows are kept in insertion order; duplicate rows and several rows for one record are
            /// allowed.
            /// </summary>
            public readonly List<(string TableName, Property Row)> Rows = new List<(string, Property)>();

            /// <summary>
            /// A null TableNames or RecordOids list does not filter on that column; when both are
            /// given, a row must match both. No filter by RecordSequence is applied here, so any
            /// choice between sequences is made by the extension.
            /// </summary>
            public IList<Property> GetByFilter(PropertyFilterSet filterSet, CancellationToken cancellationToken) =>
                Rows.Where(r => (filterSet.TableNames == null || filterSet.TableNames.Contains(r.TableName))
                                && (filterSet.RecordOids == null || filterSet.RecordOids.Contains(r.Row.RecordOid)))
                    .Select(r => r.Row).ToList();
            /// <summary>
            /// The async form wraps the synchronous result in a completed task, so awaiting it
            /// never yields.
            /// </summary>
            public Task<IList<Property>> GetByFilterAsync(PropertyFilterSet filterSet, CancellationToken cancellationToken) => Task.FromResult(GetByFilter(filterSet, cancellationToken));
            public Task<int> CountAsync(PropertyFilterSet filterSet, CancellationToken cancellationToken) => throw new NotSupportedException();
            public int Count(PropertyFilterSet filterSet, CancellationToken cancellationToken) => throw new NotSupportedException();
            public Task<IList<Property>> GetByFolderAsync(Guid folderOid, bool excludePrivateCustomProperties, CancellationToken cancellationToken) => throw new NotSupportedException();
            public Task<Property> GetSingleAsync(Guid id, CancellationToken cancellationToken) => throw new NotSupportedException();
            public Property GetSingle(Guid id, CancellationToken cancellationToken) => throw new NotSupportedException();
            public Task<IList<Property>> GetAllAsync(CancellationToken cancellationToken) => throw new NotSupportedException();
            public IList<Property> GetAll(CancellationToken cancellationToken) => throw new NotSupportedException();
            public Task<int> SaveAsync(Property entity, CancellationToken cancellationToken) => throw new NotSupportedException();
            public int Save(Property entity, CancellationToken cancellationToken) => throw new NotSupportedException();
            public Task<int> SaveAsync(IList<Property> entities, CancellationToken cancellationToken) => throw new NotSupportedException();
            public int Save(IList<Property> entities, CancellationToken cancellationToken) => throw new NotSupportedException();
            public Task<int> CountAsync(FilterSet filterSet, CancellationToken cancellationToken) => throw new NotSupportedException();
            public int Count(FilterSet filterSet, CancellationToken cancellationToken) => throw new NotSupportedException();
        }

        [Fact]
        public async Task LoadingARecordsPropertiesGivesOnlyThoseOfTheDefaultSequence()
        {
            // The base bindings are registered as the service locator before the extension runs;
            // no further bindings are added.
            new ServiceCollection().UseSelratiaBindings(new DummyLogger(), LifeStyle.Scoped, useAsServiceLocator: true);
            var template = Guid.NewGuid();
            var repository = new InMemoryPropertyRepository();
            // Both rows belong to the same record, table and property type and differ only in
            // RecordSequence: 9999 and 1.
            repository.Rows.Add(("Result", new Property { RecordOid = template, RecordSequence = 9999, PropertyTypeId = "Customer", PropertyValue = "default" }));
            repository.Rows.Add(("Result", new Property { RecordOid = template, RecordSequence = 1, PropertyTypeId = "Customer", PropertyValue = "sequence 1" }));

            // Table name "Result" matches the table name stored with both rows, so the filter
            // hands both to the extension.
            var properties = await repository.LoadPropertiesFromDatabaseAsync("Result", template, CancellationToken.None);

            // Exactly one property comes back, the one stored with RecordSequence 9999; the row
            // with sequence 1 is left out.
            Assert.Equal("default", Assert.Single(properties).PropertyValue);
        }
    }
}

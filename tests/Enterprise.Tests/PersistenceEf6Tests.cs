using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Mapping;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Linq;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.FileEntities.Settings;
using Selratia.Persistence.Ef6Persistence.Context;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// 188's EF6 model of ColibriDbContext, built without SQL Server: DbContextInfo hands EF the
    /// provider and manifest token (SQL Server 2008) it would otherwise ask the server for, so the
    /// connection is never opened.
    /// </summary>
    public class PersistenceEf6Tests
    {
        private sealed class OfflineColibriDbContext : ColibriDbContext
        {
            public OfflineColibriDbContext()
                : base(new ColibriDatabaseConnection(new ColibriDbConnectionStringBuilder(), null)
                    { Server = "offline", Catalog = "Colibri" })
            {
            }
        }

        [Fact]
        public void ColibriDbContextModelBuildsOfflineAndMapsTheTablesOfTheScripts()
        {
            Database.SetInitializer<OfflineColibriDbContext>(null);
            var info = new DbContextInfo(typeof(OfflineColibriDbContext), new DbProviderInfo("System.Data.SqlClient", "2008"));
            using (var ctx = info.CreateInstance())
            {
                var mappings = (StorageMappingItemCollection)((IObjectContextAdapter)ctx).ObjectContext
                    .MetadataWorkspace.GetItemCollection(DataSpace.CSSpace);

                // Generating the mapping views checks every entity against its table.
                var errors = new List<EdmSchemaError>();
                mappings.GenerateViews(errors);
                Assert.True(errors.Count == 0, string.Join(Environment.NewLine, errors.Select(e => e.Message)));

                string TableOf<T>() => mappings.GetItems<EntityContainerMapping>().Single().EntitySetMappings
                    .SelectMany(s => s.EntityTypeMappings)
                    .Where(m => (m.EntityType ?? m.IsOfEntityTypes.First()).Name == typeof(T).Name)
                    .SelectMany(m => m.Fragments)
                    .Select(f => f.StoreEntitySet.Schema + "." + f.StoreEntitySet.Table)
                    .First();

                // The tables 188's backup list (ColibriDatabaseHelper.BackupTableOrder) names.
                Assert.Equal("dbo.Sample_Limits", TableOf<Limit>());
                Assert.Equal("dbo.Folder_Sample", TableOf<FolderSample>());
                Assert.Equal("dbo.JobMeasurementEvaluation", TableOf<JobMeasurementEvaluation>());
                Assert.Equal("dbo.CanPrice", TableOf<CanPrice>());
            }
        }
    }
}

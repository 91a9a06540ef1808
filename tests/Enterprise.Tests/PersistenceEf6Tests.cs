/*
 * Tests of the persistence layer. The EF6 model of the Colibri database context is built and
 * checked without a server. The template-data save handler is run twice on one result. The Web API
 * data monitor is given a save that gets cancelled. The EF test turns off the database initializer
 * and supplies the provider through DbContextInfo. The handler test uses a compressor that returns
 * a fixed string, so the saved blob's content is the same in both runs.
 */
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
    /// The EF6 model of ColibriDbContext, built without SQL Server: DbContextInfo hands EF the
    /// provider and manifest token (SQL Server 2008) it would otherwise ask the server for, so the
    /// connection is never opened.
    /// </summary>
    public class PersistenceEf6Tests
    {
        /// <summary>
        /// The connection object names a server and catalog but is never opened. The parameterless
        /// constructor is what lets DbContextInfo create the context.
        /// </summary>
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
            // A null initializer stops EF from checking or creating the database when the context
            // is first used, which would need a server.
            Database.SetInitializer<OfflineColibriDbContext>(null);
            // The provider name and manifest token 2008 let EF build the store model without
            // asking the server for them.
            var info = new DbContextInfo(typeof(OfflineColibriDbContext), new DbProviderInfo("System.Data.SqlClient", "2008"));
            using (var ctx = info.CreateInstance())
            {
                var mappings = (StorageMappingItemCollection)((IObjectContextAdapter)ctx).ObjectContext
                    .MetadataWorkspace.GetItemCollection(DataSpace.CSSpace);

                // Generating the mapping views checks every entity against its table.
                var errors = new List<EdmSchemaError>();
                // GenerateViews collects mapping errors in the list instead of throwing. The
                // assertion message joins them, one per line, so a failure shows each one.
                mappings.GenerateViews(errors);
                Assert.True(errors.Count == 0, string.Join(Environment.NewLine, errors.Select(e => e.Message)));

                // Finds the mappings of entity type T by name, falling back to the first
                // IsOfEntityTypes entry when EntityType is null, and returns schema.table of the
                // first fragment. Single fails unless there is exactly one container mapping.
                string TableOf<T>() => mappings.GetItems<EntityContainerMapping>().Single().EntitySetMappings
                    .SelectMany(s => s.EntityTypeMappings)
                    .Where(m => (m.EntityType ?? m.IsOfEntityTypes.First()).Name == typeof(T).Name)
                    .SelectMany(m => m.Fragments)
                    .Select(f => f.StoreEntitySet.Schema + "." + f.StoreEntitySet.Table)
                    .First();

                // The tables the backup list (ColibriDatabaseHelper.BackupTableOrder) names.
                Assert.Equal("dbo.Sample_Limits", TableOf<Limit>());
                Assert.Equal("dbo.Folder_Sample", TableOf<FolderSample>());
                Assert.Equal("dbo.JobMeasurementEvaluation", TableOf<JobMeasurementEvaluation>());
                Assert.Equal("dbo.CanPrice", TableOf<CanPrice>());
            }
        }

        /// <summary>A compressor that gives the same text for any input.</summary>
        private sealed class FixedCompressor : Selratia.Domain.Interfaces.Services.IStreamCompressor
        {
            /// <summary>
            /// Each Compress overload returns blob, so two saves of the same data give equal
            /// compressed text. DeCompress of a string returns its input unchanged.
            /// </summary>
            public string Compress(string strInput) => "blob";
            public string Compress(Action<System.IO.Stream> writeAction) => "blob";
            public string Compress(System.Data.DataSet dataSet) => "blob";
            public void DeCompress(System.Data.DataSet dataSet, string base64String) { }
            public string DeCompress(string base64String) => base64String;
            public System.IO.Stream DeCompressIntoStream(string base64String) => new System.IO.MemoryStream();
            public Td DeCompressToDataSet<Td>(string base64String) where Td : System.Data.DataSet, new() => new Td();
            public Td DeCompressToDataSet<Td>(string base64String, System.Data.XmlReadMode mode) where Td : System.Data.DataSet, new() => new Td();
        }

        /// <summary>
        /// Saving a result whose template data is unchanged keeps its shared blob, even when the
        /// stored key was written by another process (string hashes differ between processes).
        /// </summary>
        [Fact]
        public void SaveTemplateDataHandlerKeepsAnUnchangedBlobWhoseStoredKeyDiffers()
        {
            var handler = new Selratia.Persistence.Common.Handlers.ResultHandler.SaveTemplateDataHandler<Selratia.Domain.DbEntities.JobAggregate.Result>(
                new FixedCompressor(), null);
            var result = new Selratia.Domain.DbEntities.JobAggregate.Result { TemplateData = new Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob.ColormatchTemplateData() };
            // The first Process call creates the shared blob that is kept in stored below.
            handler.Process(new List<Selratia.Domain.DbEntities.JobAggregate.Result> { result });
            var stored = result.SharedBlobTemplateData;
            // The stored key is overwritten, as a key written by another process would differ.
            stored.Hashkey = "key-from-another-process";

            handler.Process(new List<Selratia.Domain.DbEntities.JobAggregate.Result> { result });

            // Same checks reference identity: the handler must keep the existing blob object
            // rather than replace it.
            Assert.Same(stored, result.SharedBlobTemplateData);
        }

        /// <summary>A cancelled save counts as finished (failed), so the monitor does not stay busy.</summary>
        [Fact]
        public async System.Threading.Tasks.Task DataMonitorCountsACancelledSaveAsFinished()
        {
            var monitor = new Selratia.Persistence.WebApiPersistence.Client.DataMonitor();
            // The save's task is completed by hand, so the test decides when and how it ends.
            var save = new System.Threading.Tasks.TaskCompletionSource<System.Net.Http.HttpResponseMessage>();
            monitor.MonitorSave(typeof(CanPrice), save.Task);

            // Cancelled, not faulted. The count is polled up to 100 times at 20 ms, about 2
            // seconds, in case the monitor registers the end on another thread.
            save.SetCanceled();
            for (var i = 0; i < 100 && monitor.NoOfRunningTasks > 0; i++)
                await System.Threading.Tasks.Task.Delay(20);

            Assert.Equal(0, monitor.NoOfRunningTasks);
            // A cancelled save is counted as Failed.
            Assert.Equal(Selratia.Domain.Constants.MonitorStatus.Failed, monitor.Status);
        }
    }
}

/*
 * Runs once per database as a code migration, rewriting a bandpass state value inside the
 * compressed JSON blobs of the JobMeasurementData table. It first looks for a marker row in the
 * Status table, then loads every row key, splits the keys into chunks of 100 and queues them. One
 * worker per processor takes chunks from the queue. For each chunk a fresh EF6 context loads the
 * rows, decompresses and parses each blob, and writes back state 1 wherever the instrument type is
 * listed and the state is 2, then saves the chunk. A separate loop reports progress from the queue
 * length, and a failing chunk is retried up to ten times.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.ModelConfiguration;
using System.Text.Json.Nodes;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Persistence.Ef6Persistence.GenericContext;
using Selratia.Framework.Collections;

namespace Selratia.Persistence.SqlServer.Migration.MigrationScripts
{
    /// <summary>
    /// This code migration corrects the bandpass correction state stored in the job measurement data blobs.
    /// For the affected instrument types, rows whose stored bandpass correction state is 2 are rewritten with the state 1.
    /// </summary>
    public class V1008BandpassCorrectionSelveraWithoutPrefix : ICodeMigration
    {
        /// <summary>
        /// JSON property names looked up in the parsed blob; values are read and written under
        /// these exact names.
        /// </summary>
        private const string BandpassCorrectedStatePropertyName = "BaPa";

        private const string InstrumentTypePropertyName = "InTy";

        /// <summary>
        /// Ordinal comparison makes the match exact and case-sensitive, so a type stored with other
        /// casing or spacing is left unchanged.
        /// </summary>
        private static readonly HashSet<string> AffectedInstrumentTypeIds = new HashSet<string>(StringComparer.Ordinal)
        {
            "DC3890", "Microflash", "Mercury 2000", "Dataflash 100", "Elrepho",
            "SF300", "SF400", "SF450", "SF500", "SF600", "500UV"
        };

        private readonly IStreamCompressor streamCompressor;

        private readonly IColibriLoggerSingleton logger;
        
        private readonly IDotProgressor dotProgressor;

        public V1008BandpassCorrectionSelveraWithoutPrefix(IStreamCompressor streamCompressor, IColibriLoggerSingleton logger, IDotProgressor dotProgressor)
        {
            this.streamCompressor = streamCompressor;
            this.logger = logger;
            this.dotProgressor = dotProgressor;
        }

        public async Task MigrateAfterSqlScriptMigrationAsync(IReadonlyColibriDbConnection dbConnection, IProgress<ProgressInformation> progress, CancellationToken ct = default)
        {
            logger.Debug($"Starting {nameof(V1008BandpassCorrectionSelveraWithoutPrefix)} migration.");

            if (await IsMigrationAlreadyAppliedAsync(dbConnection, ct).ConfigureAwait(false))
            {
                logger.Debug($"{nameof(V1008BandpassCorrectionSelveraWithoutPrefix)} skipped: Migration already applied previously.");
                return;
            }

            // All keys are loaded before any work starts, so the chunking below works on a fixed
            // list and rows added later are not visited.
            List<Guid> allJobMeasurementDataOids = await GetAllJobMeasurementDataOidsAsync(dbConnection, ct).ConfigureAwait(false);
            await MigrateJobMeasurementDataAsync(dbConnection, allJobMeasurementDataOids, progress, ct).ConfigureAwait(false);
            
            logger.Debug($"Finished {nameof(V1008BandpassCorrectionSelveraWithoutPrefix)} migration.");
        }

        private async Task MigrateJobMeasurementDataAsync(IReadonlyColibriDbConnection dbConnection, List<Guid> allOids, IProgress<ProgressInformation> progress, CancellationToken ct = default)
        {
            ConcurrentQueue<Guid[]> concurrentQueue = new ConcurrentQueue<Guid[]>();
            
            // Split collection in smaller chunks to process
            const int sizeOfChunks = 100;
            // With 250 keys this gives chunks of 100, 100 and 50, queued as three arrays. An empty
            // key list gives an empty queue, and then every worker and the progress loop exit at
            // once.
            IEnumerable<IEnumerable<Guid>> oidChunks = allOids.SplitInChunks(sizeOfChunks);
            foreach (IEnumerable<Guid> chunk in oidChunks)
            {
                concurrentQueue.Enqueue(chunk.ToArray());
            }

            // The progress loop takes the queue length it sees at its start as 100 percent of the
            // work.
            Task progressUpdater = Task.Run(() => ProgressUpdater(concurrentQueue, progress, ct), ct);

            // Parallel work of chunks
            int processorCount = Environment.ProcessorCount;
            // One worker per logical processor, all sharing the queue and the connection, each
            // opening its own context per chunk.
            await Task.WhenAll(Enumerable.Range(0, processorCount).Select((_) => WorkerTask(concurrentQueue, dbConnection, ct)))
                .ConfigureAwait(false);
            // Awaited after the workers, so an exception from the progress loop, such as a
            // cancelled Task.Delay, still surfaces here.
            await progressUpdater.ConfigureAwait(false);
        }

        private async Task ProgressUpdater(ConcurrentQueue<Guid[]> concurrentQueue, IProgress<ProgressInformation> progress, CancellationToken ct = default)
        {
            int dotCounter = 0;
            // The percentage counts dequeued chunks, not finished ones: with 3 chunks and 1 still
            // queued, (1 - 1/3) * 100 rounds to 67. It reaches 100 as soon as the last chunk is
            // taken, while that chunk may still be running. The loop does not run on an empty
            // queue, so a zero maximum is never divided by.
            int progressMax = concurrentQueue.Count;
            while (!ct.IsCancellationRequested && !concurrentQueue.IsEmpty)
            {
                // Just keep an eye on this and report...
                await Task.Delay(TimeSpan.FromSeconds(1), ct).ConfigureAwait(false);

                int progressPercent = Convert.ToInt32((1 - concurrentQueue.Count * 1d / progressMax) * 100);
                // Report is skipped when progress is null; the dot string changes with the tick
                // count.
                progress?.Report(new($"V1008 {dotProgressor.GetProgressDotString(++dotCounter)}", ProgressInfoType.Ok, progressPercent));
            }
        }

        private async Task WorkerTask(ConcurrentQueue<Guid[]> concurrentQueue, IReadonlyColibriDbConnection dbConnection, CancellationToken ct = default)
        {
            // A worker stops as soon as the queue is empty, even while other workers still hold
            // chunks. On cancellation, the loop condition ends it or the cancelled Task.Delay
            // throws.
            while (!ct.IsCancellationRequested && !concurrentQueue.IsEmpty)
            {
                if (!concurrentQueue.TryDequeue(out Guid[]? oids))
                {
                    // Wait for a while, maybe other worker are just still working on the queue.
                    // Otherwise, we are done here
                    await Task.Delay(TimeSpan.FromSeconds(1), ct).ConfigureAwait(false);
                    continue;
                }
                
                // MigrateChunkAsync removes each key it decides needs no change, but keys of rows
                // it rewrote stay in the set. After a successful save the next try reloads those
                // rows, finds state 1 and removes them, so a chunk with rewritten rows takes at
                // least two passes. Keys with no row left in the table are never removed, so that
                // chunk runs all ten tries.
                HashSet<Guid> oidsHash = new HashSet<Guid>(oids);
                const int maxTries = 10;
                // After ten tries the chunk is given up, with only the logged errors left and no
                // failure returned to the caller.
                for (int tryCounter = 0; tryCounter < maxTries; tryCounter++)
                {
                    // Try to do migration for all rows on this chunk. If a exception occurs, retry up to maxTries times
                    try
                    {
                        await MigrateChunkAsync(dbConnection, oidsHash, ct).ConfigureAwait(false);
                        if (oidsHash.Count == 0)
                        {
                            // All rows in oidsHash were worked on and removed from hash (i.e. did not need migration or where successfully updated) -> break
                            break;
                        }
                    }
                    catch (Exception e)
                    {
                        // The set keeps every removal made before the exception, and rewritten
                        // keys were never removed, so the next try reloads exactly the rows still
                        // pending whether or not a save went through.
                        logger.Error(e);
                        // Task.Delay with the token throws on cancellation, which ends this worker
                        // and fails Task.WhenAll.
                        await Task.Delay(TimeSpan.FromSeconds(5), ct).ConfigureAwait(false);
                    }
                }
            }
        }

        /// <summary>
        /// This just does the work for one chunk of database rows
        /// </summary>
        private async Task MigrateChunkAsync(IReadonlyColibriDbConnection dbConnection, HashSet<Guid> oids, CancellationToken ct = default)
        {
            using V1008DbContext context = new V1008DbContext(dbConnection);
            // A null DbSet makes this pass return without touching the set, so the caller counts
            // it as one try and runs the chunk again.
            IQueryable<V1008JobMeasurementData>? v1008JobMeasurementData1 = context.JobMeasurementData?.AsQueryable();
            if (v1008JobMeasurementData1 is null)
            {
                logger.WarnFormat("No JobMeasurementData DataSet, trying again later.");
                await Task.Delay(TimeSpan.FromSeconds(5), ct).ConfigureAwait(false);
                return;
            }
            
            // Loads only this chunk's rows; EF6 translates Contains on the key set into an IN
            // list.
            List<V1008JobMeasurementData> affectedRows = await v1008JobMeasurementData1.Where(jmd => oids.Contains(jmd.Oid)).ToListAsync(ct).ConfigureAwait(false);
            foreach (V1008JobMeasurementData? jmd in affectedRows)
            {
                try
                {
                    // Read blob and check bandpass correction state and instrument type
                    DbEntityEntry<V1008JobMeasurementData> dbEntityEntry = context.Entry(jmd);
                    // A null blob is treated as empty, and its key is removed like an empty one.
                    string blob = dbEntityEntry.Entity.JobMeasurementDataBlob ?? "";
                    if (string.IsNullOrWhiteSpace(blob))
                    {
                        // Nothing to do...
                        oids.Remove(jmd.Oid);
                        continue;
                    }
                    
                    using Stream? stream = streamCompressor.DeCompressIntoStream(blob);
                    // An unusable stream drops the row from the set, and it is logged only at
                    // debug level.
                    if (stream is null || !stream.CanRead)
                    {
                        oids.Remove(jmd.Oid);
                        logger.DebugFormat("Could not read JobMeasurementData blob on row with Oid {0}, skipping V1008 migration for it.", jmd.Oid);
                        continue;
                    }
                    
                    JsonNode? instrumentDataNode = await JsonNode.ParseAsync(stream, cancellationToken: ct);
                    if (instrumentDataNode is null)
                    {
                        oids.Remove(jmd.Oid);
                        logger.DebugFormat("Could not get JSON on row with Oid {0}, skipping V1008 migration for it.", jmd.Oid);
                        continue;
                    }
                    
                    // A missing property gives null and the row is skipped. A value of another
                    // JSON type makes GetValue throw, which fails the whole chunk for this try.
                    int? bandpassCorrected = instrumentDataNode[BandpassCorrectedStatePropertyName]?.GetValue<int>();
                    string? instrumentTypeId = instrumentDataNode[InstrumentTypePropertyName]?.GetValue<string>();
                    // Only state 2 together with a listed type is rewritten: state 2 with type
                    // SF500 changes, while state 2 with an unlisted type, or state 3 with SF500,
                    // does not.
                    if (bandpassCorrected is not 2 || instrumentTypeId is null || !AffectedInstrumentTypeIds.Contains(instrumentTypeId))
                    {
                        // No wrong bandpass correction state -> skip work for this row
                        oids.Remove(jmd.Oid);
                        continue;
                    }

                    instrumentDataNode[BandpassCorrectedStatePropertyName] = 1; // Apply correct bandpass correction state to JSON
                    // The whole parsed JSON tree is serialised and compressed again, so the other
                    // properties are written back as they were parsed.
                    dbEntityEntry.Entity.JobMeasurementDataBlob = streamCompressor.Compress(instrumentDataNode.ToJsonString()); // Write JSON back to row
                    // Marks the row for update. Its key stays in the set until a later pass sees
                    // state 1.
                    dbEntityEntry.State = EntityState.Modified; // Make sure to write modified info to SQL
                }
                catch(Exception e)
                {
                    logger.ErrorFormat($"Issue during migration {nameof(V1008BandpassCorrectionSelveraWithoutPrefix)}" +
                                       " for JobMeasurementData with Oid {0}: {1}", jmd.Oid, e);
                    // Rethrown so that SaveChanges is skipped for the whole chunk and WorkerTask
                    // retries it.
                    throw;
                }
            }

            // One save per chunk. EF6 wraps the updates of a single SaveChanges call in a
            // transaction, so a chunk is written completely or not at all.
            await context.SaveChangesAsync(ct);
        }
        
        
        private static async Task<bool> IsMigrationAlreadyAppliedAsync(IReadonlyColibriDbConnection dbConnection, CancellationToken ct)
        {
            using V1008DbContext context = new V1008DbContext(dbConnection);
            // COUNT(1) returns one row; a value above zero means the marker pair is already
            // stored.
            const string sqlStatement = $"SELECT COUNT(1) FROM [dbo].[Status] WHERE [StatusKey] = '42159EC4-8D66-4A7F-999E-25268EE3F821' AND [StatusValue] = 'D7D2673F-0AA1-49B6-92ED-A2AFF82EEC7A'";
            List<int> r = await context.Database.SqlQuery<int>(sqlStatement).ToListAsync(ct).ConfigureAwait(false);
            return r.Count > 0 && r[0] > 0;
        }

        private static async Task<List<Guid>> GetAllJobMeasurementDataOidsAsync(IReadonlyColibriDbConnection dbConnection, CancellationToken ct)
        {
            using V1008DbContext context = new V1008DbContext(dbConnection);
            // AsNoTracking and the projection to Oid read only the key column and track no
            // entities.
            return await context.JobMeasurementData.AsNoTracking()
                .Select(i => i.Oid)
                .ToListAsync(ct);
        }

        /// <summary>
        /// Minimal context mapping just the key and blob columns of dbo.JobMeasurementData, so
        /// loads and saves here touch only those two columns.
        /// </summary>
        private class V1008DbContext : EntitiesContext
        {
            private const string Schema = "dbo";
            
            public DbSet<V1008JobMeasurementData> JobMeasurementData { set; get; }
            
            public V1008DbContext(IReadOnlyDbConnection conn)
                : base(conn, false)
            {
            }

            protected override void OnModelCreating(DbModelBuilder modelBuilder)
            {
                modelBuilder.HasDefaultSchema(Schema);
                
                modelBuilder.Entity<V1008JobMeasurementData>().ToTable("JobMeasurementData", Schema);

                modelBuilder.Configurations.Add(new V1008JobMeasurementDataMap(Schema));
            }
        }

        private class V1008JobMeasurementData
        {
            public Guid Oid { get; set; }
            
            public string JobMeasurementDataBlob { get; set; }
        }
        
        /// <summary>
        /// Sets the key and the column names and order explicitly, so the mapping does not depend
        /// on naming conventions.
        /// </summary>
        private class V1008JobMeasurementDataMap : EntityTypeConfiguration<V1008JobMeasurementData>
        {
            public V1008JobMeasurementDataMap(string dbSchema)
            {
                HasKey(t => t.Oid);

                ToTable("JobMeasurementData", dbSchema);

                Property(jobMeasurementData => jobMeasurementData.Oid).HasColumnName("Oid").HasColumnOrder(0);
                Property(jobMeasurementData => jobMeasurementData.JobMeasurementDataBlob).HasColumnName("JobMeasurementDataBlob").HasColumnOrder(1);
            }
        }
    }
}

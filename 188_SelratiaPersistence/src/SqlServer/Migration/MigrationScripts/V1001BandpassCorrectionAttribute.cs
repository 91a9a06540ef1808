/*
 * Rewrites the compressed JSON blob of every row in dbo.JobMeasurementData so that its "BaPa"
 * attribute holds a bandpass-corrected state. The oids are read once, chunked into a
 * ConcurrentQueue, and drained by one worker per processor. Meanwhile a separate task reports a
 * percentage and animated dots until the queue is empty. Each worker migrates a chunk in a fresh
 * EF6 context and retries up to ten times. The oid set it passes in shrinks as rows are saved or
 * fail, which tells the worker when the chunk is done.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.ModelConfiguration;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Persistence.Ef6Persistence.GenericContext;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Persistence.SqlServer.Migration.MigrationScripts;

using System.Text.Json;

/// <summary>
///     Inserts <c>BandpassCorrectionAttribute</c> into the JobMeasurement blobs
/// </summary>
public class V1001BandpassCorrectionAttribute : ICodeMigration
{
	/// <summary>
	/// Decompresses each blob into a readable stream and compresses the rewritten JSON string back
	/// into the column value.
	/// </summary>
	readonly IStreamCompressor streamCompressor;
	readonly IColibriLoggerSingleton logger;
	readonly IDotProgressor dotProgressor;

	public V1001BandpassCorrectionAttribute( IStreamCompressor streamCompressor, IColibriLoggerSingleton logger, IDotProgressor dotProgressor )
	{
		this.streamCompressor = streamCompressor;
		this.logger = logger;
		this.dotProgressor = dotProgressor;
	}

	/// <summary>
	/// Takes a snapshot of all oids first, so rows inserted after this query are not migrated by
	/// this run.
	/// </summary>
	public async Task MigrateAfterSqlScriptMigrationAsync( IReadonlyColibriDbConnection dbConnection, IProgress<ProgressInformation> progress, CancellationToken ct = default )
	{
		logger.Debug( "Starting V1001BandpassCorrectionAttribute migration." );

		var allOids = await GetAllJobMeasurementDataOidsAsync( dbConnection, ct );
		await MigrateJobMeasurementDataAsync( dbConnection, allOids, progress, ct );
		
		logger.Debug( "Finished V1001BandpassCorrectionAttribute migration." );
	}

	async Task MigrateJobMeasurementDataAsync( IReadonlyColibriDbConnection dbConnection, List<Guid> allOids, IProgress<ProgressInformation> progress, CancellationToken ct = default )
	{
		var chunks = allOids.SplitInChunks( 100 ).ToList();

		var concurrentQueue = new ConcurrentQueue<Guid[]>();
		foreach ( var chunk in chunks )
		{
			concurrentQueue.Enqueue( chunk.ToArray() );
		}

		// The updater reads the queue's starting count as 100 percent. It ends once the queue is
		// empty, which happens when the last chunk is taken, not when it is finished. It is
		// awaited after the workers, so both complete before returning.
		var progressUpdater = Task.Run( () => ProgressUpdater( concurrentQueue, progress, ct ), ct );

		// Select is lazy, so the workers start when Task.WhenAll enumerates it. They all dequeue
		// from the same queue, so each chunk goes to exactly one worker.
		var tasks = Enumerable.Range( 0, Environment.ProcessorCount )
			.Select( _ => WorkerTask( concurrentQueue, dbConnection, ct ) );

		await Task.WhenAll( tasks ).ConfigureAwait( false );
		await progressUpdater.ConfigureAwait( false );
	}

	async Task ProgressUpdater( ConcurrentQueue<Guid[]> concurrentQueue, IProgress<ProgressInformation> progress, CancellationToken ct = default )
	{
		var dotCounter = 0;
		// This is read once. If the queue is already empty the loop never runs, so the division
		// below never meets a zero progressMax.
		var progressMax = concurrentQueue.Count;

		while ( !ct.IsCancellationRequested && !concurrentQueue.IsEmpty )
		{
			// Wait then check back
			await Task.Delay( TimeSpan.FromSeconds( 1 ), ct ).ConfigureAwait( false );

			// This is the share of chunks already dequeued. For example, 50 chunks with 20 left
			// gives (1 - 20/50) * 100 = 60.
			var progressPercent = Convert.ToInt32( ( 1.0 - concurrentQueue.Count * 1.0 / progressMax ) * 100 );
			var progressString = "V1001 " + dotProgressor.GetProgressDotString( ++dotCounter );
			
			progress?.Report( new ProgressInformation( progressString, ProgressInfoType.Ok, progressPercent ) );
		}
	}

	async Task WorkerTask( ConcurrentQueue<Guid[]> concurrentQueue, IReadonlyColibriDbConnection dbConnection, CancellationToken ct = default )
	{
		while ( !ct.IsCancellationRequested && !concurrentQueue.IsEmpty )
		{
			// Another worker may take the last chunk between the IsEmpty check and this call. The
			// wait then returns to the check, which ends the loop.
			if ( !concurrentQueue.TryDequeue( out var oidsAry ) )
			{
				await Task.Delay( TimeSpan.FromSeconds( 1 ), ct ).ConfigureAwait( false );
				continue;
			}

			// The set is mutable so MigrateChunkAsync can remove the oids it saved or that failed.
			// Whatever remains decides whether another attempt is needed.
			var oids = new HashSet<Guid>( oidsAry );

			// An attempt that leaves oids in the set counts like a failed one, for example when
			// the DbSet was null or an oid has no matching row. After the tenth attempt the worker
			// moves on and the remaining oids stay unmigrated.
			for ( int i = 0; i < 10; i++ )
			{
				try
				{
					await MigrateChunkAsync( dbConnection, oids, ct ).ConfigureAwait( false );

					// success
					if ( oids.Count == 0 )
					{
						break;
					}
				}
				catch ( Exception e )
				{
					// An exception from loading, saving or a single blob is logged and followed by
					// a five-second pause before the next attempt.
					logger.Error( e );

					// Wait 5 sec
					await Task.Delay( TimeSpan.FromSeconds( 5 ), ct ).ConfigureAwait( false );
				}
			}
		}
	}

	async Task MigrateChunkAsync( IReadonlyColibriDbConnection dbConnection, HashSet<Guid> oids, CancellationToken ct = default )
	{
		// A new context per attempt means entities tracked by a failed attempt are discarded with
		// it.
		using var context = new V1000DbContext( dbConnection );

		var jobMeasuremntSet = context.JobMeasurementData?.AsQueryable();

		if ( jobMeasuremntSet == null ) // JobMeasurementData DataSet could not be initialized. Try again later.
		{
			logger.WarnFormat( "No JobMeasurementData DataSet, trying again later." );
			await Task.Delay( TimeSpan.FromSeconds( 5 ), ct ).ConfigureAwait( false );
			return;
		}

		// Loads only the rows whose oid is still in the set, so a retry after a failure skips the
		// oid that was removed.
		var jobMeasurementDataList = await jobMeasuremntSet.Where( jmd => oids.Contains( jmd.Oid ) ).ToListAsync( ct ).ConfigureAwait( false );

		if ( jobMeasurementDataList == null )
		{
			logger.WarnFormat( "No JobMeasurementData found for {0} Oids.", oids.Count );
			return;
		}

		foreach ( var jobMeasurementData in jobMeasurementDataList ?? new List<V1000JobMeasurementData>() )
		{
			try
			{
				var jmdTracker = context.Entry( jobMeasurementData );
				// A missing or whitespace blob is skipped, but its oid still leaves the set after
				// the save, so it is not retried.
				var blob = jmdTracker.Entity.JobMeasurementDataBlob ?? "";

				if ( string.IsNullOrWhiteSpace( blob ) )
				{
					logger.DebugFormat( "No blob found for JobMeasurementData with Oid {0}, skipping V1001BandpassCorrectionAttribute migration for it.", jobMeasurementData.Oid );
					continue;
				}

				using var stream = streamCompressor.DeCompressIntoStream( blob );

				if ( stream == null || !stream.CanRead )
				{
					logger.DebugFormat( "Could not get JobMeasurementData on row with Oid {0}, skipping V1001BandpassCorrectionAttribute migration for it.", jobMeasurementData.Oid );
					continue;
				}

				var node = await JsonNode.ParseAsync( stream, cancellationToken: ct );

				if ( node == null )
				{
					logger.DebugFormat( "Could not get JSON on row with Oid {0}, skipping V1001BandpassCorrectionAttribute migration for it.", jobMeasurementData.Oid );
					continue;
				}

				// A missing attribute gives null and takes the branch below, as does any value
				// other than the two accepted states. A row that already holds Corrected or
				// NotCorrected is neither changed nor marked modified, so a rerun leaves it
				// untouched.
				var baPa = node[ "BaPa" ]?.GetValue<int>();
				if ( baPa is not ( (int) ColorQualityBandpassCorrectedState.Corrected or (int) ColorQualityBandpassCorrectedState.NotCorrected ) )
				{
					var id = node[ "InTy" ]?.GetValue<string>();
					// The state is derived from the instrument type id stored under "InTy".
					// FromIdOrDefault receives null when that key is absent.
					var instrumentType = InstrumentType.FromIdOrDefault( id );
					var padropCalibrations = instrumentType.GuessBandpassCorrectedState().ConvertToColorQuality();

					node[ "BaPa" ] = (int) padropCalibrations;
					var uncompressed = node.ToJsonString();
					var compressed = streamCompressor.Compress( uncompressed );
					jmdTracker.Entity.JobMeasurementDataBlob = compressed;

					// Marking the entry Modified makes SaveChangesAsync write the new blob. The
					// model maps only Oid and the blob, so the blob is the only column updated.
					jmdTracker.State = EntityState.Modified;
				}
			}
			catch ( Exception e )
			{
				logger.ErrorFormat( "Issue during migration V1001BandpassCorrectionAttribute for JobMeasurementData with Oid {0}: {1}", jobMeasurementData.Oid, e );
				// Rethrowing abandons the whole chunk without saving; only the failing oid leaves
				// the set, so the next attempt covers the rest of the chunk again.
				oids.Remove( jobMeasurementData.Oid );
				throw; // transaction may be corrupted
			}
		}

		// Save all; only then are the chunk's loaded oids marked as processed
		await context.SaveChangesAsync( ct );
		// This runs only after a successful save. Loaded oids leave the set whether they were
		// rewritten or skipped, while oids with no loaded row stay in it.
		oids.ExceptWith( jobMeasurementDataList.Select( jmd => jmd.Oid ) );
	}

	static async Task<List<Guid>> GetAllJobMeasurementDataOidsAsync( IReadonlyColibriDbConnection dbConnection, CancellationToken ct )
	{
		using var context = new V1000DbContext( dbConnection );
		var oidList = await context.JobMeasurementData.AsNoTracking()
			.Select( i => i.Oid )
			.ToListAsync( ct );
		return oidList;
	}

	#region EFModel

	/// <summary>
	/// A minimal EF6 context that maps dbo.JobMeasurementData with only the two columns this
	/// migration reads and writes.
	/// </summary>
	class V1000DbContext : EntitiesContext
	{
		const string Schema = "dbo";

		public V1000DbContext( IReadOnlyDbConnection conn ) : base( conn, false )
		{
		}

		public DbSet<V1000JobMeasurementData> JobMeasurementData { get; set; }

		protected override void OnModelCreating( DbModelBuilder modelBuilder )
		{
			// Defaults
			modelBuilder.HasDefaultSchema( Schema );
			modelBuilder.Entity<V1000JobMeasurementData>().ToTable( "JobMeasurementData", Schema );

			// Mapping
			modelBuilder.Configurations.Add( new V1000JobMeasurementDataMap( Schema ) );
		}
	}

	class V1000JobMeasurementData
	{
		public Guid Oid { get; set; }
		public string JobMeasurementDataBlob { get; set; }
	}

	class V1000JobMeasurementDataMap : EntityTypeConfiguration<V1000JobMeasurementData>
	{
		public V1000JobMeasurementDataMap( string dbSchema )
		{
			// Primary Key
			HasKey( t => t.Oid );

			// Table & Column Mappings
			ToTable( "JobMeasurementData", dbSchema );

			Property( jobMeasurementData => jobMeasurementData.Oid ).HasColumnName( "Oid" ).HasColumnOrder( 0 );
			Property( jobMeasurementData => jobMeasurementData.JobMeasurementDataBlob ).HasColumnName( "JobMeasurementDataBlob" ).HasColumnOrder( 1 );
		}
	}

	#endregion
}

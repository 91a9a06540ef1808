/*
 * Reads a folder's recipe library from the read-only database connection and shapes it into DTOs
 * for display. One query method returns one row per result with its colour values, colorant set
 * name and custom properties. Another returns calculation parameters per result, read from
 * compressed shared blobs. Each query method opens its own context and stops after five minutes or
 * when the caller's token cancels, whichever is first. The warning lookup is passed on to a helper
 * that uses the same read-only connection.
 */
using Selratia.Domain.DbModelFragments.SpectralPrediction;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.SharedBlob;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Persistence.Common;
using Selratia.Persistence.Ef6Persistence.Context;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using System.Data.Entity;
using DbContext = System.Data.Entity.DbContext;

namespace Selratia.Persistence.Ef6Persistence.Repositories
{
	public class LibraryRecipeEf6Repository : IEf6Repository, ILibraryRecipeRepository
	{
		private ICustomPropertyService _customPropertyService;
		private IUserDbConnection _userDbConnection;
		private IStreamCompressor _streamCompressor;
		private readonly ResultCodeWarningEf6 resultCodeWarningEf6;
		/// <summary>
		/// Upper bound on how many blob Oids go into one Contains query. This keeps each generated
		/// IN list bounded.
		/// </summary>
		private const int BlobOidChunkSize = 500;

		public LibraryRecipeEf6Repository(ICustomPropertyService customPropertyService,
			IUserDbConnection userDbConnection, IStreamCompressor streamCompressor)
		{
			_customPropertyService = customPropertyService;
			_userDbConnection = userDbConnection;
			_streamCompressor = streamCompressor;
			resultCodeWarningEf6 = new ResultCodeWarningEf6();
		}


		/// <summary>
		/// Returns one DTO per result Oid in the folder. When a result has several rows with
		/// different Sequence values, the row with the highest Sequence is the one kept.
		/// </summary>
		public async Task<IReadOnlyCollection<LibraryRecipeDto>> GetRecipeByFolderAsync(Guid folderOid,
			CancellationToken ct = default)
		{
			using (var readonlySelratiaDbContext =
				   new ColibriDbContext(_userDbConnection.ReadonlyColibriDbConnection))
			using (var readonlyContext = new ReadonlyRepositoryContext())
			using (var timeoutCts = new CancellationTokenSource(TimeSpan.FromMinutes(5)))
			using (var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(ct, timeoutCts.Token))
			{
				// This token cancels when the caller's token cancels or the five-minute timer
				// fires. Both queries and the custom-property load use it.
				var cancellationToken = linkedCts.Token;

				// Each GroupJoin plus SelectMany with DefaultIfEmpty is a left join. Results with
				// no physical, predicted or target sample still appear, with null values for that
				// sample. Colour values come from the physical sample first and fall back to the
				// predicted one. Null RecipeType becomes 0, null ResultType becomes 1, and a null
				// colorant set becomes Guid.Empty.
				var results = await readonlySelratiaDbContext.Results
					.AsNoTracking()
					.Where(r => r.FolderOid == folderOid)
					.GroupJoin(readonlySelratiaDbContext.AbstractSamples,
						r => r.PhysicalSampleOid,
						s => s.Oid,
						(r, ps) => new { r, ps })
					.SelectMany(x => x.ps.DefaultIfEmpty(), (x, physical) => new { x.r, physical })
					.GroupJoin(readonlySelratiaDbContext.AbstractSamples,
						x => x.r.PredictedSampleOid,
						s => s.Oid,
						(x, ps) => new { x.r, x.physical, ps })
					.SelectMany(x => x.ps.DefaultIfEmpty(), (x, predicted) => new { x.r, x.physical, predicted })
					.GroupJoin(readonlySelratiaDbContext.AbstractSamples,
						x => x.r.TargetSampleOid,
						s => s.Oid,
						(x, ts) => new { x.r, x.physical, x.predicted, ts })
					.SelectMany(x => x.ts.DefaultIfEmpty(), (x, target) => new { x.r, x.physical, x.predicted, target })
					.Select(r => new LibraryRecipeDto
					{
						Oid = r.r.Oid,
						Name = r.r.Name,
						Sequence = r.r.Sequence,
						ColorPreview = r.r.ColorPreview,
						CreationDate = r.r.CreationDate,
						ModificationDate = r.r.ModificationDate,
						RecipeId = r.r.ResultCode,
						FolderOid = r.r.FolderOid,
						StandardSampleOid = r.r.StandardSampleOid,
						PhysicalSampleOid = r.r.PhysicalSampleOid,
						PredictedSampleOid = r.r.PredictedSampleOid,
						RecipeType = (RECIPE_TYPE)(r.r.RecipeType ?? 0),
						ResultType = (RESULT_TYPE)(r.r.ResultType ?? 1),
						ColorantSetOid = r.r.ColorantSetOid ?? Guid.Empty,
						L = r.physical != null ? r.physical.L : (r.predicted != null ? r.predicted.L : null),
						A = r.physical != null ? r.physical.a : (r.predicted != null ? r.predicted.a : null),
						B = r.physical != null ? r.physical.b : (r.predicted != null ? r.predicted.b : null),
						C = r.physical != null ? r.physical.C : (r.predicted != null ? r.predicted.C : null),
						H = r.physical != null ? r.physical.h : (r.predicted != null ? r.predicted.h : null),
						TargetL = r.target != null ? r.target.L : null,
						TargetA = r.target != null ? r.target.a : null,
						TargetB = r.target != null ? r.target.b : null,
						TargetC = r.target != null ? r.target.C : null,
						TargetH = r.target != null ? r.target.h : null
					})
					.ToListAsync(cancellationToken);

				// The set removes duplicate Oids before they become the Contains list. Guid.Empty
				// is included when any result had no colorant set.
				var colorantSetOids = new HashSet<Guid>(results.Select(i => i.ColorantSetOid));
				var resolvedColorantSets = await readonlySelratiaDbContext.ColorantSets
					.AsNoTracking()
					.Where(i => colorantSetOids.Contains(i.Oid))
					.ToListAsync(cancellationToken);
				var colorantSetNameMap = resolvedColorantSets.ToDictionary(i => i.Oid, i => i.Name);
				// A result whose colorant set was not found, including Guid.Empty, gets an empty
				// name rather than null.
				foreach (var result in results)
					result.ColorantSetName = colorantSetNameMap.TryGetValue(result.ColorantSetOid, out var name)
						? name
						: "";

				var removeMultipleVersions = new List<LibraryRecipeDto>();
				// Example: rows with Sequence 1, 2 and 3 share an Oid. The row with Sequence 3 is
				// kept and takes the CreationDate of the Sequence 1 row. A group with a single row
				// keeps that row unchanged.
				foreach (var items in results.GroupBy(r => r.Oid))
				{
					var versionNewest = items.OrderBy(i => i.Sequence).First();
					var versionOldest = items.OrderBy(i => i.Sequence).Last();
					versionOldest.CreationDate = versionNewest.CreationDate;
					removeMultipleVersions.Add(versionOldest);
				}

				// Custom properties are loaded only for the rows that were kept, not for the
				// dropped versions.
				await _customPropertyService.LoadCustomPropertiesAsync(removeMultipleVersions, false, cancellationToken)
					.ConfigureAwait(false);

				return removeMultipleVersions;
			}
		}

		/// <summary>
		/// Maps each result Oid in the folder to the parameters stored in its
		/// calculation-parameters blob. Results with no blob, an empty blob or a blob with no
		/// parameter rows are left out.
		/// </summary>
		public async Task<IReadOnlyDictionary<Guid, LibraryRecipeCalculationParametersDto>>
			GetCalculationParametersByFolderAsync(Guid folderOid, CancellationToken ct = default)
		{
			using (var readonlySelratiaDbContext =
				   new ColibriDbContext(_userDbConnection.ReadonlyColibriDbConnection))
			using (var readonlyContext = new ReadonlyRepositoryContext())
			using (var timeoutCts = new CancellationTokenSource(TimeSpan.FromMinutes(5)))
			using (var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(ct, timeoutCts.Token))
			{
				var cancellationToken = linkedCts.Token;

				var resultPairs = await readonlySelratiaDbContext.Results
					.AsNoTracking()
					.Where(r => r.FolderOid == folderOid && r.CalculationParametersOid != null)
					.Select(r => new { Oid = r.Oid, CalcParamsBlobOid = r.CalculationParametersOid!.Value })
					.ToListAsync(cancellationToken)
					.ConfigureAwait(false);

				// Several results can point to the same blob. Removing duplicates means each blob
				// is fetched and decompressed only once.
				var distinctBlobOids = resultPairs.Select(r => r.CalcParamsBlobOid).Distinct()
					.ToList();

				var blobDataMap = new Dictionary<Guid, string>(distinctBlobOids.Count);
				// Example: 1,200 distinct blob Oids are fetched in three queries of 500, 500 and
				// 200 Oids.
				foreach (var chunk in distinctBlobOids.Chunk(BlobOidChunkSize))
				{
					var chunkList = chunk.ToList();
					var fetched = await readonlySelratiaDbContext.SharedBlobs
						.AsNoTracking()
						.Where(b => chunkList.Contains(b.Oid))
						.Select(b => new { b.Oid, b.Data })
						.ToListAsync(cancellationToken)
						.ConfigureAwait(false);
					foreach (var blob in fetched)
						blobDataMap[blob.Oid] = blob.Data;
				}

				var paramsPerBlob = new Dictionary<Guid, LibraryRecipeCalculationParametersDto>(blobDataMap.Count);
				foreach (var kv in blobDataMap)
				{
					// Null or empty blob data is skipped. Results that point to such a blob will
					// have no entry in the returned dictionary.
					if (string.IsNullOrEmpty(kv.Value))
						continue;

					var dataSet = new CalculationParametersDS();
					_streamCompressor.DeCompress(dataSet, kv.Value);

					// Only the first parameter row of the decompressed data set is read.
					if (dataSet.CalculationParameters.Count == 0)
						continue;

					var paramsRow = dataSet.CalculationParameters[0];
					paramsPerBlob[kv.Key] = new LibraryRecipeCalculationParametersDto
					{
						DeltaType = (DELTA_TYPE)paramsRow.DeltaType,
						K1 = paramsRow.K1,
						K2 = paramsRow.K2,
						K3 = paramsRow.K3
					};
				}

				// Each result gets its own DTO with ResultOid set. A shared blob's DTO therefore
				// never carries a single result's Oid.
				var resultDict = new Dictionary<Guid, LibraryRecipeCalculationParametersDto>(resultPairs.Count);
				foreach (var pair in resultPairs)
				{
					if (paramsPerBlob.TryGetValue(pair.CalcParamsBlobOid, out var dto))
						resultDict[pair.Oid] = new LibraryRecipeCalculationParametersDto
						{
							ResultOid = pair.Oid,
							DeltaType = dto.DeltaType,
							K1 = dto.K1,
							K2 = dto.K2,
							K3 = dto.K3
						};
				}

				return resultDict;
			}
		}

		/// <summary>
		/// The read-only connection is passed on, and the caller's token is passed through without
		/// the five-minute limit.
		/// </summary>
		public Task<string> GetLongResultCodeWarningAsync(CancellationToken ct = default)
		{
			return resultCodeWarningEf6.GetLongResultCodeWarningAsync(_userDbConnection.ReadonlyColibriDbConnection,
				ct);
		}
	}
}

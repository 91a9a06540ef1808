/*
 * Wraps the status repository so that single-status lookups within a request read from one
 * dictionary of all statuses, built through the request-scoped cache under a fixed key. Each save
 * goes to the base repository and then removes that cached dictionary, so a later lookup in the
 * same request reloads it.
 */
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Persistence.Ef6Persistence.Repositories;
using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Caching;

namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Services;

public class RequestCachedStatusRepository(
	IEntityRepository<Status, Guid> entityRepository,
	IColibriLoggerSingleton log, RequestScopedCache cache
	) : StatusEf6Repository(entityRepository, log)
{
	private readonly RequestScopedCache requestCache = cache;
	private const string StatusTable = "StatusTable";

	public override async Task<Status?> GetSingleAsync(Guid id,
		CancellationToken cancellationToken)
	{
		  var statusTable =
			  await requestCache.GetOrAddAsync(
				  StatusTable,
				  () => LoadTableAsync(cancellationToken)
			  ).ConfigureAwait(false)
		;

		// An id missing from the table yields null rather than an exception.
		return statusTable.GetValueOrDefault(id);
	}

	private async Task<Dictionary<Guid, Status>> LoadTableAsync(CancellationToken cancellationToken)
	{
		var statusList = (
			await GetAllAsync(cancellationToken).ConfigureAwait(false)
		).ToList();

		// ToDictionary throws if two statuses share an Oid.
		return statusList.ToDictionary(status => status.Oid);
	}

	public override async Task<int> SaveAsync(Status entity,
		CancellationToken cancellationToken)
	{
		try
		{
			return await base.SaveAsync(entity, cancellationToken).ConfigureAwait(false);
		}
		finally
		{
			// Runs in finally so the table is dropped even when the save throws, since a partial
			// write could have changed rows.
			ForgetTable();
		}
	}

	public override async Task<int> SaveAsync(IList<Status> entities,
		CancellationToken cancellationToken)
	{
		try
		{
			return await base.SaveAsync(entities, cancellationToken).ConfigureAwait(false);
		}
		finally
		{
			ForgetTable();
		}
	}

	private void ForgetTable()
	{
		requestCache.Remove<Dictionary<Guid, Status>>(StatusTable);
	}
}

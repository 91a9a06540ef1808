using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Library.Backend.Adapters.Contexts;
using Selratia.Library.Backend.Adapters.Repositories;
using Selratia.Library.Backend.Infrastructure.Persister.Models;
using Status = Selratia.Library.Backend.Infrastructure.Persister.Models.Status;

namespace Selratia.Library.Backend.Infrastructure.Persister.Repositories;

/// <summary>
/// Represents a repository that handles operations for obtaining status information
/// from the underlying data source. This repository provides methods for retrieving
/// system-wide default configurations such as illuminant, observer, and active illuminants.
/// </summary>
public class StatusRepository : IStatusRepository
{
	/// <summary>
	/// An instance of a service implementing IDbSearchContextProvider used to provide a DbSearchContext to the
	/// repository for its use when executing searches.
	/// </summary>
	private readonly IDbSearchContextProvider dbSearchContextProvider;

	/// <summary>
	/// Initializes a new instance of the <see cref="StatusRepository"/> class.
	/// </summary>
	/// <param name="dbSearchContextProvider">
	/// An instance of an implementation of <see cref="IDbSearchContextProvider"/> used to provide a DbSearchContext
	/// to the repository.
	/// </param>
	public StatusRepository(IDbSearchContextProvider dbSearchContextProvider)
	{
		this.dbSearchContextProvider = dbSearchContextProvider;
	}

	/// <inheritdoc />
	public string? GetDefaultIlluminant() => GetDefaultIlluminant(this.dbSearchContextProvider.CreateDbSearchContext().Status);

	/// <inheritdoc />
	public int? GetDefaultObserver() => GetDefaultObserver(this.dbSearchContextProvider.CreateDbSearchContext().Status);

	/// <inheritdoc />
	public Tuple<string?, int?, IEnumerable<string>?> GetDefaultIlluminantDefaultObserverAndActiveIlluminants()
	{
		// One context serves all three reads, so they share a single query source.
		var status = this.dbSearchContextProvider.CreateDbSearchContext().Status;
		string? illuminant = GetDefaultIlluminant(status);
		int? observer = GetDefaultObserver(status);
		// The value is split on commas as stored, without trimming, so "D65, A" yields " A" with a
		// leading space; a missing key or null value gives null, not an empty list.
		string[]? activeIlluminants = status.FirstOrDefault(
			s => s.StatusKey == Constants.ActiveIlluminantsKey)?.StatusValue?.Split(',');
		return new Tuple<string?, int?, IEnumerable<string>?>(illuminant, observer, activeIlluminants);
	}

	private static string? GetDefaultIlluminant(IQueryable<Status> status)
		=> status.Where(s => s.StatusKey == Constants.DefaultIlluminantKey).Select(v => v.StatusValue).FirstOrDefault();

	private static int? GetDefaultObserver(IQueryable<Status> status)
	{
		Status? defaultObserverStatus = status.FirstOrDefault(s => s.StatusKey == Constants.DefaultObserverKey);
		// int.Parse throws on a non-numeric stored value; only a missing row or null value returns
		// null.
		return defaultObserverStatus?.StatusValue is not null ? int.Parse(defaultObserverStatus.StatusValue) : null;
	}
}

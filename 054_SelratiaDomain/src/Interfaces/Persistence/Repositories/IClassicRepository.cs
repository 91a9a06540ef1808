/*
 * Declares direct query execution through IQuery objects and ADO.NET DataSets, with every member
 * taking a default timeout in seconds. It offers non-query execution, one-row and many-row reads
 * returned as object arrays, DataSet filling and updating, and a check of user credentials.
 */
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IClassicRepository
{
  public Task<int> ExecuteNonQueryAsync(IQuery query, int defaultTimeoutInSeconds, CancellationToken cancellationToken);
  /// <summary>
  /// Takes a whole list of queries and, unlike ExecuteNonQueryAsync, returns no int result.
  /// </summary>
  public Task ExecuteNonQueriesAsync(IList<IQuery> queries, int defaultTimeoutInSeconds, CancellationToken cancellationToken);
  public Task<object[]> ExecuteReaderOneRowAsync(IQuery query, int defaultTimeoutInSeconds, CancellationToken cancellationToken);
  public Task<object[][]> ExecuteReaderAsync(IQuery query, int defaultTimeoutInSeconds, CancellationToken cancellationToken);
  public Task FillDatasetAsync(IFillDataSetParameters parameters, int defaultTimeoutInSeconds, CancellationToken cancellationToken);
  /// <summary>
  /// This is the only synchronous member. Because it takes the transaction by ref, an
  /// implementation may replace the caller's transaction reference, so callers should use the
  /// variable's value after the call.
  /// </summary>
  public void UpdateDataset(ref IClassicTransaction classicTransaction, DataSet dataSet, int defaultTimeoutInSeconds, params IUpdateDatasetParameter[] parameters);
  public Task<bool> CheckColibriUserAsync(string userId, string password, int defaultTimeoutInSeconds, CancellationToken cancellationToken);
}

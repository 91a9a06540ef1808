/*
 * Implements the blocking IDataHelper calls by running the matching asynchronous
 * IClassicRepository method on the thread pool and waiting for its result. Every method except
 * UpdateDataset first creates a CancellationTokenSource that cancels after a time budget and
 * passes its token to the repository. The budget comes from the query or queries, or is five
 * minutes for the user check. The repository also receives DefaultTimeoutInSeconds as its own
 * timeout argument in every call. GetAwaiter().GetResult() rethrows the task's own exception
 * rather than an AggregateException, so callers see the repository's exceptions directly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.Architecture;

namespace Selratia.Persistence.SqlServer.Legacy
{
    public class ClassicRepositoryDataHelper : IDataHelper
    {
        private readonly IClassicRepository classicRepository;
        
        /// <summary>
        /// Passed unchanged as the timeout argument of every repository call below, separately from
        /// the token budget each method computes.
        /// </summary>
        private const int DefaultTimeoutInSeconds = 300; // Default to five minutes
        private static readonly TimeSpan DefaultTimeout = TimeSpan.FromSeconds(DefaultTimeoutInSeconds);
        
        /// <summary>
        /// Turns one query's timeout into a TimeSpan, letting SqlHelper read it from the query with
        /// 300 seconds as the fallback. A null query fails the argument check before SqlHelper is
        /// reached.
        /// </summary>
        private static TimeSpan GetTimeout(IQuery query)
        {
            Check.ArgumentNullCheck(query, nameof(query), nameof(GetTimeout));

            return TimeSpan.FromSeconds(SqlHelper.GetTimeoutValue(query, DefaultTimeoutInSeconds));
        }

        /// <summary>
        /// A batch shares one token, so its budget is the sum of the per-query budgets: if each
        /// query yields 300 seconds, three queries give 900 seconds. A null or empty list fails the
        /// check instead of summing to zero.
        /// </summary>
        private static TimeSpan GetTimeout(IList<IQuery> queries)
        {
            Check.ArgumentListIsNotNullOrEmpty(queries, nameof(queries), nameof(GetTimeout));

            TimeSpan timeout = TimeSpan.Zero;
            foreach (IQuery query in queries)
            {
                timeout += GetTimeout(query);
            }
            return timeout;
        }
        
        /// <summary>
        /// Same sum for fill queries, taken from each entry's StoredProcedureQuery. A null entry or
        /// a null StoredProcedureQuery stops the sum with the argument check.
        /// </summary>
        private static TimeSpan GetTimeout(IList<IFillDataSetQuery> queries)
        {
            Check.ArgumentListIsNotNullOrEmpty(queries, nameof(queries), nameof(GetTimeout));

            TimeSpan timeout = TimeSpan.Zero;
            foreach (IFillDataSetQuery query in queries)
            {
                Check.ArgumentNullCheck(query, nameof(query), nameof(GetTimeout));
                Check.ArgumentNullCheck(query.StoredProcedureQuery, nameof(query.StoredProcedureQuery), nameof(GetTimeout));

                timeout += GetTimeout(query.StoredProcedureQuery);
            }
            return timeout;
        }
        
        public ClassicRepositoryDataHelper(IClassicRepository classicRepository)
        {
            this.classicRepository = classicRepository;
        }

        public void FillDataset(IFillDataSetParameters parameters)
        {
            Check.ArgumentNullCheck(parameters, nameof(parameters), nameof(FillDataset));
            
            using CancellationTokenSource cancellationTokenSource = new CancellationTokenSource(GetTimeout(parameters.Queries));
            System.Threading.CancellationToken cancellationToken = cancellationTokenSource.Token;
            // Task.Run starts the asynchronous call away from the caller's synchronization context
            // before blocking on it. Because the token is also given to Task.Run, a token that is
            // already cancelled keeps the work from starting and surfaces as a cancellation
            // exception.
            Task.Run(() => classicRepository.FillDatasetAsync(parameters, DefaultTimeoutInSeconds, cancellationToken), cancellationToken)
                .GetAwaiter()
                .GetResult();
        }

        /// <summary>
        /// No token and no computed budget here. The transaction is passed by ref, so whatever
        /// instance the repository leaves in it is what the caller holds afterwards.
        /// </summary>
        public void UpdateDataset(ref IClassicTransaction? classicTransaction, DataSet? dataSet, params IUpdateDatasetParameter[] parameters)
        {
            // We assume that the transaction knows its own timeout configuration and commands from there...
            classicRepository.UpdateDataset(ref classicTransaction, dataSet, DefaultTimeoutInSeconds, parameters);
        }

        public int ExecuteNonQuery(IQuery query)
        {
            using CancellationTokenSource cancellationTokenSource = new CancellationTokenSource(GetTimeout(query));
            System.Threading.CancellationToken cancellationToken = cancellationTokenSource.Token;
            // The token reaches only the repository call, not Task.Run, so the timeout acts solely
            // through the repository.
            return Task.Run(() => classicRepository.ExecuteNonQueryAsync(query, DefaultTimeoutInSeconds, cancellationToken))
                .GetAwaiter()
                .GetResult();
        }

        public object[] ExecuteReaderOneRow(IQuery query)
        {
            using CancellationTokenSource cancellationTokenSource = new CancellationTokenSource(GetTimeout(query));
            System.Threading.CancellationToken cancellationToken = cancellationTokenSource.Token;
            // The null-forgiving operator only silences the nullable warning; a null from the
            // repository still reaches the caller as null.
            return Task.Run(() => classicRepository.ExecuteReaderOneRowAsync(query, DefaultTimeoutInSeconds, cancellationToken))
                .GetAwaiter()
                .GetResult()!;
        }

        public object[][] ExecuteReader(IQuery query)
        {
            using CancellationTokenSource cancellationTokenSource = new CancellationTokenSource(GetTimeout(query));
            System.Threading.CancellationToken cancellationToken = cancellationTokenSource.Token;
            return Task.Run(() => classicRepository.ExecuteReaderAsync(query, DefaultTimeoutInSeconds, cancellationToken))
                .GetAwaiter()
                .GetResult()!;
        }

        public void ExecuteNonQueries(IList<IQuery> queries)
        {
            using CancellationTokenSource cancellationTokenSource = new CancellationTokenSource(GetTimeout(queries));
            System.Threading.CancellationToken cancellationToken = cancellationTokenSource.Token;
            // The whole list runs under one token whose budget is the summed per-query timeouts.
            Task.Run(() => classicRepository.ExecuteNonQueriesAsync(queries, DefaultTimeoutInSeconds, cancellationToken), cancellationToken)
                .GetAwaiter()
                .GetResult();
        }

        /// <summary>
        /// No query carries a timeout here, so the token uses the five-minute default.
        /// </summary>
        public bool CheckColibriUser(string? userId, string? password)
        {
            using CancellationTokenSource cancellationTokenSource = new CancellationTokenSource(DefaultTimeout);
            System.Threading.CancellationToken cancellationToken = cancellationTokenSource.Token;

            return Task.Run(() => classicRepository.CheckColibriUserAsync(userId, password, DefaultTimeoutInSeconds, cancellationToken), cancellationToken)
                .GetAwaiter()
                .GetResult();
        }
    }
}

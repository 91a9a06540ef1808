/*
 * Runs classic SQL work through SqlHelper against the connection string taken from the user's
 * readonly connection. All methods that return a task do their work synchronously and return an
 * already completed task. For most of them, a SqlException is logged and replaced by
 * OperationFailed, thrown straight from the method rather than stored in the task. UpdateDataset
 * writes DataSet changes through insert, update and delete stored procedures inside a
 * ClassicSqlTransaction. The caller's transaction is reused, or a new one is created and returned
 * through the ref argument, so later calls can share it.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;
using Selratia.Persistence.SqlServer.Legacy;

#pragma warning disable IDE0130
namespace Selratia.Persistence.Ef6Persistence.Repositories
#pragma warning restore IDE0130
{
    public class ClassicRepositoryDirectAccess : IClassicRepository
    {
        private readonly IColibriLoggerSingleton logger;
        private readonly IUserDbConnection userDbConnection;

        public ClassicRepositoryDirectAccess(IColibriLoggerSingleton logger, IUserDbConnection userDbConnection)
        {
            this.logger = logger;
            this.userDbConnection = userDbConnection;
        }

        /// <summary>
        /// Every operation here, including the transaction for dataset updates, uses this string.
        /// The cast throws InvalidCastException if the connection is not an IReadOnlyDbConnection.
        /// </summary>
        private string GetConnectionString()
        {
            return ((IReadOnlyDbConnection)userDbConnection.ReadonlyColibriDbConnection).ConnectionString;
        }

        public Task<int> ExecuteNonQueryAsync(IQuery query, int defaultTimeoutInSeconds, CancellationToken cancellationToken)
        {
            try
            {
                // The query runs before the task is created, so the caller's thread waits for the
                // database.
                return Task.FromResult(ExecuteNonQueryInternal(GetConnectionString(), query, defaultTimeoutInSeconds));
            }
            catch (Microsoft.Data.SqlClient.SqlException e)
            {
                logger.Error(e);
                throw new OperationFailed();
            }
        }

        public Task ExecuteNonQueriesAsync(IList<IQuery> queries, int defaultTimeoutInSeconds, CancellationToken cancellationToken)
        {
            try
            {
                // The connection string is read once and reused for the whole batch.
                var connectionString = GetConnectionString();

                // Queries run in list order. If one fails, the loop stops and the rest are not
                // run. Nothing done earlier is undone by this method.
                foreach (var query in queries)
                {
                    ExecuteNonQueryInternal(connectionString, query, defaultTimeoutInSeconds);
                }
                return Task.CompletedTask;
            }
            catch (Microsoft.Data.SqlClient.SqlException e)
            {
                logger.Error(e);
                throw new OperationFailed();
            }
        }

        /// <summary>
        /// Shared by both non-query methods so they run a query the same way.
        /// </summary>
        private static int ExecuteNonQueryInternal(string connectionString, IQuery query, int defaultTimeout)
        {
            return SqlHelper.ExecuteNonQuery(connectionString, query, defaultTimeout);
        }

        public Task<object[]> ExecuteReaderOneRowAsync(IQuery query, int defaultTimeoutInSeconds, CancellationToken cancellationToken)
        {
            try
            {
                // Returns the row's column values as a single object array.
                return Task.FromResult(SqlHelper.ExecuteReaderOneRow(GetConnectionString(), query, defaultTimeoutInSeconds));
            }
            catch (Microsoft.Data.SqlClient.SqlException e)
            {
                logger.Error(e);
                throw new OperationFailed();
            }
        }

        /// <summary>
        /// Each row becomes one object array inside the outer array.
        /// </summary>
        public Task<object[][]> ExecuteReaderAsync(IQuery query, int defaultTimeoutInSeconds, CancellationToken cancellationToken)
        {
            try
            {
                return Task.FromResult(SqlHelper.ExecuteReader(GetConnectionString(), query, defaultTimeoutInSeconds));
            }
            catch (Microsoft.Data.SqlClient.SqlException e)
            {
                logger.Error(e);
                throw new OperationFailed();
            }
        }

        public Task FillDatasetAsync(IFillDataSetParameters parameters, int defaultTimeoutInSeconds, CancellationToken cancellationToken)
        {
            try
            {
                // The dataset to fill and the query details travel in the parameters object.
                // Nothing is returned.
                SqlHelper.FillDataset(GetConnectionString(), parameters, defaultTimeoutInSeconds);
                return Task.CompletedTask;
            }
            catch (Microsoft.Data.SqlClient.SqlException e)
            {
                logger.Error(e);
                throw new OperationFailed();
            }
        }

        /// <summary>
        /// A null parameters array is rejected. An empty one returns before any transaction is
        /// created, so classicTransaction stays as passed, possibly null. Otherwise the transaction
        /// is begun if needed and each parameter is applied in order. This method never commits.
        /// </summary>
        public void UpdateDataset(ref IClassicTransaction classicTransaction, DataSet dataSet, int defaultTimeoutInSeconds, params IUpdateDatasetParameter[] parameters)
        {
            Check.ArgumentNullCheck(parameters, nameof(parameters), nameof(UpdateDataset));

            if (!parameters.Any())
            {
                return;
            }

            CreateClassicTransactionIfNeeded(ref classicTransaction);

            // The "as" cast yields null for any other IClassicTransaction type, and the next check
            // then rejects it.
            var classicSqlTransaction = classicTransaction as ClassicSqlTransaction;
            Check.ArgumentNullCheck(classicSqlTransaction, nameof(classicSqlTransaction), nameof(UpdateDataset));

            Check.ArgumentNullCheck(dataSet, nameof(dataSet), nameof(UpdateDataset));

            // The Began check lets a transaction shared across several calls be started only once.
            if (!classicSqlTransaction.Began)
            {
                logger.Debug("UpdateDataset with SqlColibriTransaction -> BeginSqlTransaction()");
                classicSqlTransaction.Begin();
            }
            foreach (var parameter in parameters)
            {
                UpdateDataset(classicSqlTransaction, dataSet, parameter, defaultTimeoutInSeconds);
            }
        }

        /// <summary>
        /// Validates one table's command settings, then calls UnchangeChanges for that table before
        /// checking for work.
        /// </summary>
        private void UpdateDataset(ClassicSqlTransaction classicSqlTransaction, DataSet dataSet, IUpdateDatasetParameter parameter, int defaultTimeout)
        {
            Check.ArgumentNullCheck(parameter.Insert, nameof(parameter.Insert), nameof(UpdateDataset));
            Check.ArgumentNullCheck(parameter.Update, nameof(parameter.Update), nameof(UpdateDataset));
            Check.ArgumentNullCheck(parameter.Delete, nameof(parameter.Delete), nameof(UpdateDataset));
            Check.ArgumentStringIsNotNullOrEmpty(parameter.TableName, nameof(parameter.TableName), nameof(UpdateDataset));

            UpdatePreparation.UnchangeChanges(dataSet, parameter.TableName);
            // DataSet.HasChanges looks at every table, so changes left in another table still lead
            // to commands being built for this one.
            if (!dataSet.HasChanges())
            {
                return;
            }

            // All three commands are bound to the transaction's connection and transaction, so the
            // insert, update and delete writes are part of one transaction.
            var cmdInsert = CreateStoredProcedureCommand(defaultTimeout, classicSqlTransaction, parameter.Insert.StoredProcedureName,
                parameter.Insert.SourceColumns);

            var cmdUpdate = CreateStoredProcedureCommand(defaultTimeout, classicSqlTransaction, parameter.Update.StoredProcedureName,
                parameter.Update.SourceColumns);

            var cmdDelete = CreateStoredProcedureCommand(defaultTimeout, classicSqlTransaction, parameter.Delete.StoredProcedureName,
                parameter.Delete.SourceColumns);

            SqlHelper.UpdateDataset(cmdInsert, cmdUpdate, cmdDelete, dataSet, parameter.TableName);
        }

        /// <summary>
        /// An existing transaction is kept as is. Otherwise a new one is built from the shared
        /// connection string and written back to the caller's variable.
        /// </summary>
        private void CreateClassicTransactionIfNeeded(ref IClassicTransaction transaction)
        {
            if (transaction != null)
            {
                // no need
                return;
            }
            logger.DebugFormat("CreateClassicTransactionIfNeeded");

            transaction = new ClassicSqlTransaction(GetConnectionString(), logger);
        }

        /// <summary>
        /// A null or empty procedure name is rejected. The source columns are passed to SqlHelper
        /// as given.
        /// </summary>
        Microsoft.Data.SqlClient.SqlCommand CreateStoredProcedureCommand(int defaultTimeout, ClassicSqlTransaction classicSqlTransaction, string storedProcedureName, params string[] sourceColumns)
        {
            Check.ArgumentStringIsNotNullOrEmpty(storedProcedureName, nameof(storedProcedureName), nameof(CreateStoredProcedureCommand));

            return SqlHelper.CreateStoredProcedureCommand(classicSqlTransaction.SqlConnection, classicSqlTransaction.SqlTransaction, storedProcedureName, defaultTimeout, sourceColumns);
        }


        public Task<bool> CheckColibriUserAsync(string userId, string password, int defaultTimeoutInSeconds, CancellationToken cancellationToken)
        {
            // No catch here, so a SqlException reaches the caller untranslated.
            return Task.FromResult(SqlHelper.CheckSelratiaUser(GetConnectionString(), userId, password, defaultTimeoutInSeconds));
        }
    }
}

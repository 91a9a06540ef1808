/*
 * Exposes HTTP endpoints that read rows into a DataSet through stored procedures and write DataSet
 * changes back inside a transaction that spans several requests. FillDataSet validates the
 * request, builds an empty DataSet from the client's schema, fills it, then serializes and
 * compresses it for the caller. Updates follow a fixed call order using one client-chosen Guid:
 * UpdateDataSetBeginTransaction opens a connection and transaction, any number of UpdateDataSet
 * calls write through it, and UpdateDataSetCommitTransaction or UpdateDataSetRollbackTransaction
 * ends it. The open transactions live in a static dictionary shared by all requests of the
 * process, so later calls may arrive on any controller instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Framework.Architecture;
using Selratia.Persistence.SqlServer.Legacy;
using Selratia.Persistence.WebApiPersistence.RequestModels.Server;
using Selratia.Persistence.WebApiPersistence.Server;
using Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Data.SqlClient;
using log4net;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers
{
    [Authorize]
    [Route("api/DataSet")]
    public class DataSetController : ControllerBase
    {
        /// <summary>
        /// Every stored procedure name passes through this check before it runs, both in
        /// FillDataSet and in PrepareSqlCommand.
        /// </summary>
        private readonly StoredProcedureValidationService storedProcedureValidationService;
        /// <summary>
        /// Supplies the connection string for reads and, through CreateContext, for the update
        /// transactions as well; both use ReadonlyColibriDbConnection.
        /// </summary>
        private readonly IUserDbConnection userDbConnection;
        private static readonly ILog Log = LogManager.GetLogger(typeof (DataSetController));
        /// <summary>
        /// Static, so one formatter created through ObjectFactory is shared by every request and
        /// controller instance.
        /// </summary>
        private static readonly DataSetFormatterServerService DataSetFormatterServerService = ObjectFactory.Create<DataSetFormatterServerService>();

        public DataSetController(StoredProcedureValidationService storedProcedureValidationService, IUserDbConnection userDbConnection)
        {
            this.storedProcedureValidationService = storedProcedureValidationService;
            this.userDbConnection = userDbConnection;
        }

        /// <summary>
        /// Used by FillDataSet only; CreateContext reads the same connection string itself.
        /// </summary>
        private string GetConnectionString()
        {
            return userDbConnection.ReadonlyColibriDbConnection.ConnectionString;
        }

        [HttpPost("FillDataSet")]
        public ActionResult<string> FillDataSet([FromBody] FillDatasetParametersWithDefaultTimeoutServerSide postParameters, CancellationToken cancellationToken)
        {
            try
            {
                // All names are validated before any SQL runs, so a single invalid query fails the
                // whole request without partial reads.
                Check.ArgumentNullCheck(postParameters, "postParameters", "FillDataSet");
                Check.ArgumentStringIsNotNullOrEmpty(postParameters.SchemaData, "SchemaData", "FillDataSet");
                Check.ArgumentListIsNotNullOrEmpty(postParameters.Queries, "Queries", "FillDataSet");
                foreach (FillDataSetQuery fillDataSetQuery in postParameters.Queries)
                {
                    Check.ArgumentNullCheck(fillDataSetQuery, "fillDataSetQuery", "FillDataSet");
                    Check.ArgumentNullCheck(fillDataSetQuery.StoredProcedureQuery, "StoredProcedureQuery", "FillDataSet");
                    Check.ArgumentStringIsNotNullOrEmpty(fillDataSetQuery.StoredProcedureQuery.StoredProcedureName, "StoredProcedureName", "FillDataSet");
                    storedProcedureValidationService.Check(fillDataSetQuery.StoredProcedureQuery.StoredProcedureName);
                }
                // PrepareDataSet returns null for a schema it rejects; the caller then gets the
                // string "IllegalSchemaReference" as a normal result, not an error status.
                var dataSet = DataSetFormatterServerService.PrepareDataSet(postParameters.SchemaData);
                if (dataSet == null)
                {
                    return "IllegalSchemaReference";
                }
                var fillDataSetParameters = new FillDataSetParameters(dataSet, postParameters.Queries.ToArray());
                // Fills the DataSet in place, with DefaultTimeout handed to SqlHelper as the
                // timeout.
                SqlHelper.FillDataset(GetConnectionString(), fillDataSetParameters, postParameters.DefaultTimeout);
                var dataSetString = DataSetFormatterServerService.DataSetToString(dataSet);
                // The response is the serialized DataSet compressed with ClientId as an argument,
                // so the client must reverse both steps.
                return DataSetFormatterServerService.CompressString(dataSetString, postParameters.ClientId);
            }
            catch (Exception e)
            {
                // Logged and rethrown so the framework still produces an error response; every
                // action here follows this pattern.
                Log.Error(e);
                throw;
            }
        }

        [HttpPost("UpdateDataSetBeginTransaction")]
        public IActionResult UpdateDataSetBeginTransaction([FromBody] Guid transactionOid, CancellationToken cancellationToken)
        {
            try
            {
                // The Guid comes from the client and becomes the key that every later update,
                // commit or rollback call must reuse.
                Check.ArgumentIsNotEmpty(transactionOid, "transactionOid", "UpdateDataSetBeginTransaction");
                Log.DebugFormat("UpdateDataSetBeginTransaction for transaction {0}", transactionOid);
                // The connection and transaction stay open after this request returns; reusing a
                // Guid overwrites the stored entry.
                UpdateDataSetContextManager.CreateContext(transactionOid, userDbConnection);
                return Ok();
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw;
            }
        }

        [HttpPost("UpdateDataSet")]
        public IActionResult UpdateDataSet([FromBody] UpdateDataSetWithDefaultTimeoutServerSide postParameters, CancellationToken cancellationToken)
        {
            try
            {
                Check.ArgumentNullCheck(postParameters, "postParameters", "UpdateDataSet");
                Check.ArgumentIsNotEmpty(postParameters.TransactionOid, "TransactionOid", "UpdateDataSet");
                Log.DebugFormat("UpdateDataSet for transaction {0}", postParameters.TransactionOid);
                // Looked up before the other checks, so an unknown Guid fails here with
                // KeyNotFoundException from the dictionary.
                var transaction = UpdateDataSetContextManager.GetContext(postParameters.TransactionOid).Transaction;
                Check.ArgumentStringIsNotNullOrEmpty(postParameters.SchemaData, "SchemaData", "UpdateDataSet");
                Check.ArgumentListIsNotNullOrEmpty(postParameters.DiffGramData, "DiffGramData", "UpdateDataSet");
                Check.ArgumentListIsNotNullOrEmpty(postParameters.Parameters, "Parameters", "UpdateDataSet");
                // Parameters[i] is paired with DiffGramData[i] by index; for example, two entries
                // in Parameters read DiffGramData[0] and DiffGramData[1].
                for (int i = 0; i < postParameters.Parameters.Count; i++)
                {
                    var dataSet = postParameters.Parameters[i];
                    Check.ArgumentNullCheck(dataSet.Insert, "Insert", "UpdateDataSet");
                    Check.ArgumentNullCheck(dataSet.Update, "Update", "UpdateDataSet");
                    Check.ArgumentNullCheck(dataSet.Delete, "Delete", "UpdateDataSet");
                    Check.ArgumentStringIsNotNullOrEmpty(dataSet.TableName, "TableName", "UpdateDataSet");

                    // A fresh DataSet is built for each entry, so changes of one table are never
                    // applied again for the next.
                    var originalDataSet = DataSetFormatterServerService.PrepareDataSet(postParameters.SchemaData);
                    if (originalDataSet == null)
                    {
                        // Earlier loop passes have already written through the transaction;
                        // returning here leaves that work uncommitted until the client commits or
                        // rolls back.
                        return Ok("IllegalSchemaReference");
                    }
                    // The DiffGram carries the row states that decide which of the three commands
                    // each row goes to.
                    DataSetFormatterServerService.AddDiffGramData(originalDataSet, postParameters.DiffGramData[i]);
                    // All three commands run on the shared transaction's connection, and their
                    // names are validated in PrepareSqlCommand.
                    var sqlCommandInsert = PrepareSqlCommand(transaction, dataSet.Insert.StoredProcedureName, dataSet.Insert.SourceColumns, postParameters.DefaultTimeout);
                    var sqlCommandUpdate = PrepareSqlCommand(transaction, dataSet.Update.StoredProcedureName, dataSet.Update.SourceColumns, postParameters.DefaultTimeout);
                    var sqlCommandDelete = PrepareSqlCommand(transaction, dataSet.Delete.StoredProcedureName, dataSet.Delete.SourceColumns, postParameters.DefaultTimeout);
                    // Nothing written here is committed until UpdateDataSetCommitTransaction is
                    // called.
                    SqlHelper.UpdateDataset(sqlCommandInsert, sqlCommandUpdate, sqlCommandDelete, originalDataSet, dataSet.TableName);
                }
                return Ok("Ok");
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw;
            }
        }

        [HttpPost("UpdateDataSetCommitTransaction")]
        public IActionResult UpdateDataSetCommitTransaction([FromBody] Guid transactionOid, CancellationToken cancellationToken)
        {
            try
            {
                Check.ArgumentIsNotEmpty(transactionOid, "transactionOid", "UpdateDataSetCommitTransaction");
                Log.DebugFormat("UpdateDataSetCommitTransaction for transaction {0}", transactionOid);
                var context = UpdateDataSetContextManager.GetContext(transactionOid);
                // If Commit throws, the catch rethrows before RemoveContext runs, so the entry
                // stays registered.
                context.Transaction.Commit();
                // Removal also disposes the transaction and its connection.
                UpdateDataSetContextManager.RemoveContext(transactionOid);
                return Ok();
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw;
            }
        }

        [HttpPost("UpdateDataSetRollbackTransaction")]
        public IActionResult UpdateDataSetRollbackTransaction([FromBody] Guid transactionOid, CancellationToken cancellationToken)
        {
            try
            {
                Check.ArgumentIsNotEmpty(transactionOid, "transactionOid", "UpdateDataSetRollbackTransaction");
                Log.DebugFormat("UpdateDataSetRollbackTransaction for transaction {0}", transactionOid);
                var context = UpdateDataSetContextManager.GetContext(transactionOid);
                // Ends the transaction the same way as commit: the context is removed and disposed
                // afterwards.
                context.Transaction.Rollback();
                UpdateDataSetContextManager.RemoveContext(transactionOid);
                return Ok();
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw;
            }
        }

        /// <summary>
        /// Builds the command on the transaction's own connection and attaches the transaction,
        /// which SqlClient requires while a local transaction is open on that connection.
        /// </summary>
        private SqlCommand PrepareSqlCommand(SqlTransaction transaction, string storedProcedureName, string[] parameters, int timeout)
        {
            storedProcedureValidationService.Check(storedProcedureName);
            return SqlHelper.CreateStoredProcedureCommand(transaction.Connection, transaction, storedProcedureName, timeout, parameters);
        }

        /// <summary>
        /// Registry of open update transactions keyed by client Guid; every access locks Contexts
        /// because requests run concurrently.
        /// </summary>
        private static class UpdateDataSetContextManager
        {
            private static readonly Dictionary<Guid, UpdateDataSetContext> Contexts = new Dictionary<Guid, UpdateDataSetContext>();

            public class UpdateDataSetContext
            {
                /// <summary>
                /// Recorded in UTC when the transaction is opened.
                /// </summary>
                public readonly DateTime CreationTime;
                public SqlTransaction Transaction { get; }
                public SqlConnection Connection { get; }

                /// <summary>
                /// Opens the connection and begins the transaction immediately; the context owns
                /// both until RemoveContext disposes them.
                /// </summary>
                public UpdateDataSetContext(string connectionString)
                {
                    var connection = SqlHelper.GetConnection(connectionString);
                    connection.Open();
                    Transaction = connection.BeginTransaction();
                    Connection = connection;
                    CreationTime = DateTime.UtcNow;
                }
            }

            public static void CreateContext(Guid transactionOid, IUserDbConnection userDbConnection)
            {
                Log.DebugFormat("CreateContext for transaction {0}", transactionOid);
                // Created outside the lock, so opening a connection does not block lookups by
                // other requests.
                var updateDataSetContext = new UpdateDataSetContext(userDbConnection.ReadonlyColibriDbConnection.ConnectionString);
                lock (Contexts)
                {
                    Contexts[transactionOid] = updateDataSetContext;
                    CheckContexts();
                }
            }

            public static UpdateDataSetContext GetContext(Guid transactionOid)
            {
                lock (Contexts)
                {
                    // Logs whether the key exists; the indexer below throws KeyNotFoundException
                    // when it does not.
                    Log.DebugFormat("GetContext for transaction {0} found: {1}", transactionOid, (Contexts.ContainsKey(transactionOid)));
                    return Contexts[transactionOid];
                }
            }

            public static void RemoveContext(Guid transactionOid)
            {
                lock (Contexts)
                {
                    Log.DebugFormat("RemoveContext for transaction {0} found: {1}", transactionOid, (Contexts.ContainsKey(transactionOid)));
                    // GetContext takes the same lock again, which works because a C# lock is
                    // reentrant for the thread holding it.
                    UpdateDataSetContext updateDataSetContext = GetContext(transactionOid);
                    Contexts.Remove(transactionOid);
                    // The transaction is disposed before the connection it runs on.
                    updateDataSetContext.Transaction.Dispose();
                    updateDataSetContext.Connection.Dispose();
                }
            }

            private static void CheckContexts()
            {
            }
        }
    }
}

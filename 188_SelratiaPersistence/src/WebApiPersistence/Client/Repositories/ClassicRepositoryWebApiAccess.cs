/*
 * Implements the classic repository contract by posting each operation as JSON to a Web API. The
 * address is rebuilt for every call from the current user's database connection, under the
 * QueryExecutor/, DataSet/ or ClassicUserLogin/ route. Query methods send the query with its
 * timeout, check the status and deserialize the body into a count, a row or a row array. Dataset
 * fill and update send a schema string from a static formatter shared by all instances. When the
 * server answers "IllegalSchemaReference", they resend once with the schema converted with its
 * second argument true. Updates run inside a ClassicWebApiTransaction that is created and begun on
 * demand.
 */
namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Persistence.SqlServer.Legacy;
using Selratia.Persistence.WebApiPersistence.RequestModels.Client;
using Selratia.Framework.Architecture;
using Newtonsoft.Json;

/// <summary>
/// The classic repository. Wraps document underlying classic repository
/// </summary>
    /// <inheritDoc />
    public class ClassicRepositoryWebApiAccess : IClassicRepository
    {
        /// <summary>
        /// Static, so every instance sends the same value with each FillDataSet request. It is
        /// replaced only by GenerateNewIdentity, after the formatter reports a missing cache entry.
        /// </summary>
        static System.Guid clientId;
        /// <summary>
        /// Created once through the service locator when the type initializes, and shared by all
        /// instances. Its caches are cleared together with the change of clientId in
        /// FillDatasetAsync.
        /// </summary>
        static readonly DataSetFormatterClientService DataSetFormatterClientService = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<DataSetFormatterClientService>();
        private readonly IColibriLoggerSingleton logger;
        private readonly IColibriHttpClient httpClient;
        private readonly IWebApiDbAccessDefaultPathProvider webApiDbAccessDefaultPathProvider;
        private readonly UriCreationService uriCreationService;
        private readonly IObjectFactory objectFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="ClassicRepositoryWebApiAccess" /> class.
        /// </summary>
        /// <param name="logger">
        /// The logger.
        /// </param>
        public ClassicRepositoryWebApiAccess(IColibriLoggerSingleton logger, UriCreationService uriCreationService, IObjectFactory objectFactory, IWebApiDbAccessDefaultPathProvider webApiDbAccessDefaultPathProvider)
        {
            this.logger = logger;
            this.uriCreationService = uriCreationService;
            this.objectFactory = objectFactory;
            // The HTTP client comes from the object factory, not from the constructor arguments,
            // and every request in this class goes through it.
            this.httpClient = objectFactory.Create<IColibriHttpClient>();
            this.webApiDbAccessDefaultPathProvider = webApiDbAccessDefaultPathProvider;
        }

        private System.Uri CreateDefaultUriForAction(string baseRoute)
        {
            // The current user is resolved anew on each call. A base address changed by
            // AdjustBaseWepApiUriAsync through SetWebApiDbAccessUri is therefore used by the next
            // request.
            return this.uriCreationService.CreateRequestUri(this.objectFactory.Create<IUserState>().GetCurrentUserDbConnection(), baseRoute);
        }

        private static void CheckStatusCode(HttpResponseMessage response)
        {
            // Any non-success status becomes a bare OperationFailed, without the status code or
            // body. The query methods catch it, log it and throw a fresh OperationFailed.
            if (!response.IsSuccessStatusCode)
        {
                 throw new OperationFailed(); 
            }
        }
        
        private static void GenerateNewIdentity()
        {
            // Because clientId is static, the new sequential Guid applies to fill requests from
            // every instance, not just this one.
            clientId = Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid();
        }           

        /// <summary>
        /// For example, "FillDataSet" becomes the route "DataSet/FillDataSet" before the current
        /// connection turns it into a full URI.
        /// </summary>
        private System.Uri CreateDataSetUriForAction(string operation) => CreateDefaultUriForAction("DataSet/" + operation);

        #region IClassicRepository members

        /// <summary>
        /// The execute non query.
        /// </summary>
        /// <param name="query">
        /// The query.
        /// </param>
        /// <param name="defaultTimeoutInSeconds">
        /// The default timeout in seconds.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// The impacted rows count.
        /// </returns>
        public async Task<int> ExecuteNonQueryAsync(IQuery query, int defaultTimeoutInSeconds, CancellationToken cancellationToken)
        {
            // A null query throws here, before any URI is built or request is sent.
            Check.ArgumentNullCheck(query, nameof(query), nameof(ExecuteNonQueryAsync));

            var requestUri = CreateQueryExecutorUriForAction("ExecuteNonQuery");
            var requestParameters = new QueryWithDefaultTimeoutClientSide(query, defaultTimeoutInSeconds);
            try
            {
                // The using declaration disposes the response when the method exits, including on
                // exceptions.
                using var response = await this.httpClient.PostAsync(requestUri, Serialize(requestParameters), cancellationToken).ConfigureAwait(false);
                CheckStatusCode(response);
                var stringResponse = await response.Content.ReadAsStringAsync();
                    try
                {
                    // The body is JSON for the affected row count. For example, a body of 3
                    // returns 3.
                    var ret = Newtonsoft.Json.JsonConvert.DeserializeObject<int>(stringResponse);
                    return ret;
                }
                    catch (System.Exception ex)
                    {
                        // Deserialization errors are logged here and rethrown to the outer catch,
                        // which logs them again and replaces them with OperationFailed.
                        this.logger.ErrorFormat("failed: {0}", ex);
                        throw;
                    }
            }
            catch (System.Exception exception)
            {
                // Every exception is logged and replaced by a new OperationFailed that does not
                // carry the original as its inner exception. This includes a cancellation and the
                // OperationFailed from CheckStatusCode.
                this.logger.Error(exception);
                throw new OperationFailed();
            }
        }

        /// <summary>
        /// The execute non queries.
        /// </summary>
        /// <param name="queries">
        /// The queries.
        /// </param>
        /// <param name="defaultTimeoutInSeconds">
        /// The default timeout in seconds.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        public async Task ExecuteNonQueriesAsync(IList<IQuery> queries, int defaultTimeoutInSeconds, CancellationToken cancellationToken)
        {
            // A null or empty list throws before the request, so the server never receives an
            // empty batch.
            Check.ArgumentListIsNotNullOrEmpty(queries, nameof(queries), nameof(ExecuteNonQueriesAsync));

            var requestUri = CreateQueryExecutorUriForAction("ExecuteNonQueries");
            var requestParameters = new QueriesWithDefaultTimeoutClientSide(queries, defaultTimeoutInSeconds);
            try
            {
                using var response = await this.httpClient.PostAsync(requestUri, Serialize(requestParameters), cancellationToken).ConfigureAwait(false);
                // Success is judged only by the status code. The response body is never read.
                CheckStatusCode(response);
                return;
            }
            catch (System.Exception exception)
            {
                this.logger.Error(exception);
                throw new OperationFailed();
            }
        }

        /// <summary>
        /// The execute reader one row.
        /// </summary>
        /// <param name="query">
        /// The query.
        /// </param>
        /// <param name="defaultTimeoutInSeconds">
        /// The default timeout in seconds.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// The results in object array.
        /// </returns>
        public async Task<object[]> ExecuteReaderOneRowAsync(IQuery query, int defaultTimeoutInSeconds, CancellationToken cancellationToken)
        {
            Check.ArgumentNullCheck(query, nameof(query), nameof(ExecuteReaderOneRowAsync));

            var requestUri = CreateQueryExecutorUriForAction("ExecuteReaderOneRow");
            var requestParameters = new QueryWithDefaultTimeoutClientSide(query, defaultTimeoutInSeconds);
            try
            {
                using var response = await this.httpClient.PostAsync(requestUri, Serialize(requestParameters), cancellationToken).ConfigureAwait(false);
                CheckStatusCode(response);

                var stringResponse = await response.Content.ReadAsStringAsync();
                try
                {
                    // Newtonsoft deserializes each untyped element to its JSON kind. For example,
                    // an integer column comes back as a long and a decimal as a double, so callers
                    // must convert the values themselves.
                    var ret = Newtonsoft.Json.JsonConvert.DeserializeObject<object[]>(stringResponse);
                    return ret;
                }
                    catch (System.Exception ex)
                    {
                        this.logger.ErrorFormat("failed: {0}", ex);
                        throw;
                    }
            }
            catch (System.Exception exception)
            {
                this.logger.Error(exception);
                throw new OperationFailed();
            }
        }

        /// <summary>
        /// The execute reader.
        /// </summary>
        /// <param name="query">
        /// The query.
        /// </param>
        /// <param name="defaultTimeoutInSeconds">
        /// The default timeout in seconds.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// The results in object array.
        /// </returns>
        public async Task<object[][]> ExecuteReaderAsync(IQuery query, int defaultTimeoutInSeconds, CancellationToken cancellationToken)
        {
            Check.ArgumentNullCheck(query, nameof(query), nameof(ExecuteReaderAsync));

            var requestUri = CreateQueryExecutorUriForAction("ExecuteReader");
            var requestParameters = new QueryWithDefaultTimeoutClientSide(query, defaultTimeoutInSeconds);
             try
            {
                using var response = await this.httpClient.PostAsync(requestUri, Serialize(requestParameters), cancellationToken).ConfigureAwait(false);
                CheckStatusCode(response);

                var stringResponse = await response.Content.ReadAsStringAsync();
                try
                {
                    // Each inner array is one result row in column order. An empty result set
                    // arrives as an outer array with no rows.
                    var ret = Newtonsoft.Json.JsonConvert.DeserializeObject<object[][]>(stringResponse);
                    return ret;
                }
                    catch (System.Exception ex)
                    {
                        this.logger.ErrorFormat("failed: {0}", ex);
                        throw;
                    }
                }
            catch (System.Exception exception)
            {
                this.logger.Error(exception);
                throw new OperationFailed();
            }
        }

        /// <summary>
        /// For example, "ExecuteReader" becomes the route "QueryExecutor/ExecuteReader".
        /// </summary>
        private System.Uri CreateQueryExecutorUriForAction(string operation) => CreateDefaultUriForAction("QueryExecutor/" + operation);

        /// <summary>
        /// The fill datasetAsync.
        /// </summary>
        /// <param name="parameters">
        /// The parameters.
        /// </param>
        /// <param name="defaultTimeoutInSeconds">
        /// The default timeout in seconds.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        public async Task FillDatasetAsync(IFillDataSetParameters parameters, int defaultTimeoutInSeconds, CancellationToken cancellationToken)
        {
            Check.ArgumentNullCheck(parameters, nameof(parameters), nameof(FillDatasetAsync));
            // Only the parameters object and its query list are validated. Target is passed
            // straight to the formatter.
            Check.ArgumentListIsNotNullOrEmpty(parameters.Queries, nameof(parameters.Queries), nameof(FillDatasetAsync));

            var requestUri = CreateDataSetUriForAction("FillDataSet");

            {
                // The first attempt converts the schema with the second argument false. The retry
                // branches below convert it again with true.
                var schemaData = DataSetFormatterClientService.ConvertDsSchemaToString(parameters.Target, false);
                // The current static clientId is captured here. The queries are copied into a list
                // so the request owns its own collection.
                var requestParameters = new FillDatasetParametersWithDefaultTimeoutClientSide(clientId, schemaData, parameters.Queries.ToList(), defaultTimeoutInSeconds);
                try
                {
                    var stringResponse = await this.FillDatasetAsync(requestUri, requestParameters, cancellationToken);

                     if (stringResponse == "IllegalSchemaReference")
                    {
                        this.logger.Error("FillDatasetAsync: server lost cache entry: resent full schema data");
                        var schemaDataBal = DataSetFormatterClientService.ConvertDsSchemaToString(parameters.Target, true);
                        requestParameters.SchemaData = schemaDataBal;
                        stringResponse = await this.FillDatasetAsync(requestUri, requestParameters, cancellationToken);
                    }

                    try
                    {
                        // The response string is loaded into parameters.Target in place. Nothing
                        // is returned to the caller.
                        DataSetFormatterClientService.FillDataSetFromString(parameters.Target, stringResponse);
                    }
                    catch (CacheEntryNotFoundException)
                    {
                        // When the formatter reports a missing cache entry, its caches are cleared
                        // and a new clientId is generated. A fresh request is then sent with the
                        // rebuilt schema. A failure during that second attempt propagates.
                        DataSetFormatterClientService.ClearCaches();
                        GenerateNewIdentity();
                        var schemaDataBal = DataSetFormatterClientService.ConvertDsSchemaToString(parameters.Target, true);
                        var requestParametersBal = new FillDatasetParametersWithDefaultTimeoutClientSide(clientId, schemaDataBal, parameters.Queries.ToList(),
                            defaultTimeoutInSeconds);
                        stringResponse = await this.FillDatasetAsync(requestUri, requestParametersBal, cancellationToken);
                        DataSetFormatterClientService.FillDataSetFromString(parameters.Target, stringResponse);
                    }
                }
                catch (System.Exception exception)
                {
                    // Unlike the query methods, this catch logs the exception and rethrows the
                    // original, so callers see its real type.
                    this.logger.ErrorFormat("failed: {0}", exception);
                    throw;
                }
            }
        }

        /// <summary>
        /// A non-success status throws OperationFailed. Otherwise the raw response body is returned
        /// for the caller to interpret.
        /// </summary>
        private async Task<string> FillDatasetAsync(System.Uri requestUri, FillDatasetParametersWithDefaultTimeoutClientSide requestParameters, CancellationToken cancellationToken)
        {
            using var response = await this.httpClient.PostAsync(requestUri, Serialize(requestParameters), cancellationToken).ConfigureAwait(false);
            CheckStatusCode(response);
            return await response.Content.ReadAsStringAsync(cancellationToken);
        }
                 
        public async Task UpdateDataSetBeginTransactionAsync(Guid transactionOid, CancellationToken cancellationToken)
        {
            var requestUri = CreateDataSetUriForAction("UpdateDataSetBeginTransaction");
            // The transaction Guid alone is the JSON body. UpdateDataset sends the same Guid as
            // Oid to tie its updates to this transaction.
            using (var response = await this.httpClient.PostAsync(requestUri, Serialize(transactionOid), cancellationToken).ConfigureAwait(false))
            {
                CheckStatusCode(response);
            }
        }

        /// <summary>
        /// Updates dataset using <see cref="System.Data.Common.DbDataAdapter.Update()"/>
        /// </summary>
        /// <param name="transaction">A transaction to use. If null is passed, then a new transaction is created</param>
        /// <param name="dataSet">
        /// The dataset to update. Only Added, Modified, Deleted rows are taken in account</param>
        /// <param name="defaultTimeoutInSeconds">Sets the default query timeout in Seconds</param>
        /// <param name="parameters">
        /// Parameters to use. It determines which table, data and how is used to build the DBCommands
        /// </param>
        public void UpdateDataset(ref IClassicTransaction transaction, System.Data.DataSet dataSet, int defaultTimeoutInSeconds , params IUpdateDatasetParameter[] parameters)
        {
            Check.ArgumentNullCheck(dataSet, nameof(dataSet), nameof(UpdateDataset));
            // A dataset without changes returns before parameters is checked, so even a null
            // parameters array is accepted in that case.
            if (!dataSet.HasChanges())
            {
                return;
            }

            Check.ArgumentNullCheck(parameters, nameof(parameters), nameof(UpdateDataset));
            // An empty array is a no-op: no transaction is created and no request is sent.
            if (!parameters.Any())
            {
                return;
            }

            // The ref parameter is passed through so a transaction created in the overload reaches
            // the caller.
            UpdateDataset(ref transaction, dataSet, parameters.ToList(), defaultTimeoutInSeconds);
        }

       private void UpdateDataset(ref IClassicTransaction transaction, System.Data.DataSet dataSet, IEnumerable<IUpdateDatasetParameter> parameters, int defaultTimeoutInSeconds)
        {
            // The two lists grow together, so the i-th string is the changes of the table named by
            // usedParameters[i].
            var updateDatasetStringParameters = new List<string>();
            var usedParameters = new List<IUpdateDatasetParameter>();
                        
            foreach (var updateDatasetParameter in parameters)
            {
                // These checks run on every parameter before it can be skipped. An incomplete
                // parameter throws even when its table has no rows.
                Check.ArgumentNullCheck(updateDatasetParameter.Insert, "Insert", nameof(UpdateDataset));
                Check.ArgumentNullCheck(updateDatasetParameter.Update, "Update", nameof(UpdateDataset));
                Check.ArgumentNullCheck(updateDatasetParameter.Delete, "Delete", nameof(UpdateDataset));
                Check.ArgumentStringIsNotNullOrEmpty(updateDatasetParameter.TableName, "TableName", nameof(UpdateDataset));
   
                {
                    var tableName = updateDatasetParameter.TableName;
                    // Only Insert.SourceColumns supplies the column list. Update and Delete are
                    // checked but not read here.
                    var collection = Convert(updateDatasetParameter.Insert.SourceColumns);

                    var classicDs = UpdatePreparation.GetUpdateDataSet(dataSet, tableName, collection);
                    // Tables with no rows are skipped, and so are tables whose GetChanges returns
                    // null because nothing was added, modified or deleted.
                    if (classicDs.Tables[tableName].Rows.Count <= 0)
                    {
                        continue;
                    }

                    var changesDs = classicDs.GetChanges();
                    if (changesDs == null)
                    {
                        continue;
                    }

                    usedParameters.Add(updateDatasetParameter);
                    // Only the changed rows are serialized, one string per parameter that has
                    // changes.
                    updateDatasetStringParameters.Add(DataSetFormatterClientService.ConvertDataSetAsString(changesDs));
                }
            } // foreach

            // If no table had changes, the method returns before any transaction is created or
            // begun.
            if (!usedParameters.Any())
                {
                    return;
                }

            CreateClassicTransactionIfNeeded(ref transaction);
                // A caller-supplied transaction of another type becomes null after this cast, and
                // the check below then throws.
                var classicWsTransaction = transaction as ClassicWebApiTransaction;
                Check.ArgumentNullCheck(classicWsTransaction, nameof(classicWsTransaction), nameof(UpdateDataset));
                // Begin runs only once per transaction, so several UpdateDataset calls can share
                // one server-side transaction.
                if (!classicWsTransaction.Began)
                {
                    classicWsTransaction.Begin();
                }
            
                // The schema covers the whole dataset, while the per-table strings carry only the
                // changes.
                var updateSchemaData = DataSetFormatterClientService.ConvertDsSchemaToString(dataSet, false);
                var requestParameters = new UpdateDataSetWithDefaultTimeoutClientSide(classicWsTransaction.Oid, updateSchemaData, updateDatasetStringParameters, usedParameters, defaultTimeoutInSeconds);
                // The calling thread blocks until the request finishes. The timeout is enforced
                // inside UpdateDatasetAsync through its own token.
                var stringResponse = Task.Run(() => this.UpdateDatasetAsync(requestParameters, defaultTimeoutInSeconds)).Result;

                // On "IllegalSchemaReference", the request is resent once with the schema
                // converted with true. The second response is only waited on, not read. Nothing
                // here commits: commit and rollback go through the methods that take the
                // transaction Oid.
                if (stringResponse.Equals("IllegalSchemaReference"))
                {
                    requestParameters.SchemaData = DataSetFormatterClientService.ConvertDsSchemaToString(dataSet, true);
                    Task.Run(() => this.UpdateDatasetAsync(requestParameters, defaultTimeoutInSeconds)).Wait();
                }
               
        }

        /// <summary>
        /// No caller token is used. A defaultTimeoutInSeconds of 30 gives one 30-second window that
        /// covers both the POST and the body read.
        /// </summary>
        private async Task<string> UpdateDatasetAsync(UpdateDataSetWithDefaultTimeoutClientSide requestParameters,int defaultTimeoutInSeconds)
            {
            var requestUri = CreateDataSetUriForAction("UpdateDataSet");
            var timeout = TimeSpan.FromSeconds(defaultTimeoutInSeconds);
            using (var timeoutTokenSource = new System.Threading.CancellationTokenSource(timeout))
            using (var response = await this.httpClient.PostAsync(requestUri, Serialize(requestParameters), timeoutTokenSource.Token).ConfigureAwait(false))
            {
                CheckStatusCode(response);
                
                return await response.Content.ReadAsStringAsync(timeoutTokenSource.Token);
            }
        }

        private void CreateClassicTransactionIfNeeded(ref IClassicTransaction transaction)
        {
            // Only a null transaction is replaced, with a new one bound to this repository and
            // logger. An existing one is passed through unchanged.
            if (transaction == null)
            {
                transaction = new ClassicWebApiTransaction(this, this.logger);
            }
        }

        private static WsColibriParameterCollection Convert(params string[] sourceColumns)
        {
            var collection = new WsColibriParameterCollection();
            // A null or empty column list yields an empty collection.
            if (sourceColumns == null || sourceColumns.Length < 1)
            {
                return collection;
            }

            // Each column name serves as both source column and parameter name, with a DBNull
            // value. For example, {"Id","Name"} gives two parameters named Id and Name.
            foreach (var sourceColumn in sourceColumns)
            {
                var parameter = new WsColibriParameter();
                parameter.SourceColumn = sourceColumn;
                parameter.ParameterName = sourceColumn;
                parameter.Value = DBNull.Value;
                collection.Add(parameter);
            }

            return collection;
        }

        public async Task UpdateDataSetCommitTransactionAsync(Guid transactionOid, CancellationToken cancellationToken)
        {
            var requestUri = CreateDataSetUriForAction("UpdateDataSetCommitTransaction");
            // Commit is identified only by the transaction Guid in the body. A non-success status
            // throws OperationFailed.
            using (var response = await this.httpClient.PostAsync(requestUri, Serialize(transactionOid), cancellationToken).ConfigureAwait(false))
            {
                CheckStatusCode(response);
            }
        }

        public async Task UpdateDataSetRollBackTransactionAsync(Guid transactionOid, CancellationToken cancellationToken)
        {
            var requestUri = CreateDataSetUriForAction("UpdateDataSetRollbackTransaction");
            // Rollback uses the same Guid-only body as commit and begin.
            using (var response = await this.httpClient.PostAsync(requestUri, Serialize(transactionOid), cancellationToken).ConfigureAwait(false))
            {
                CheckStatusCode(response);
            }
        }

        /// <summary>
        /// Probes the helloworld route. If the probe does not answer OK, the base path is rebuilt
        /// from the connection's BaseUri plus DefaultPath and stored on the connection. The probe
        /// is then repeated, and the method returns whether the second probe answered OK.
        /// </summary>
        private async Task<bool> AdjustBaseWepApiUriAsync(CancellationToken cancellationToken)
        {
            var uri = CreateHelloWorldUri();
            using (var response = await this.httpClient.GetAsync(uri, cancellationToken).ConfigureAwait(false))
            {
            // A non-OK status does not throw here and only triggers the rebuild. Network
            // exceptions from GetAsync propagate.
            if (response.StatusCode == HttpStatusCode.OK)
                return true;

            var userConnection = this.objectFactory.Create<IUserState>().GetCurrentUserDbConnection();

            // A root path "/" is dropped so the result does not begin with a doubled slash. With a
            // BaseUri path "/app" and a DefaultPath of "/db", the new path would be "/app/db".
            string relativeUriWithoutWebApiSuffix = userConnection.ReadonlyColibriDbConnection.BaseUri.AbsolutePath == "/" ? String.Empty : userConnection.ReadonlyColibriDbConnection.BaseUri.AbsolutePath;
            
            var uriBuilder = new System.UriBuilder(userConnection.ReadonlyColibriDbConnection.BaseUri.Scheme,
                                                   userConnection.ReadonlyColibriDbConnection.BaseUri.Host,
                                                   userConnection.ReadonlyColibriDbConnection.BaseUri.Port,
                                                   relativeUriWithoutWebApiSuffix + webApiDbAccessDefaultPathProvider.DefaultPath);

            // The path and port are stored on the user's connection. The helloworld URI is then
            // rebuilt so the second probe goes through that connection again.
            userConnection.SetWebApiDbAccessUri(uriBuilder.Uri.AbsolutePath, uriBuilder.Uri.Port);
            uri = CreateHelloWorldUri();

             using (var responseBal = await this.httpClient.GetAsync(uri, cancellationToken).ConfigureAwait(false))
            {
                    // The result is false only when the probe against the rebuilt address also
                    // fails.
                    return responseBal.StatusCode == HttpStatusCode.OK;
                }
            }
        }

        private System.Uri CreateHelloWorldUri() => this.CreateDefaultUriForAction("helloworld");
  
        /// <summary>
        /// Checks credential against Colibri System. false for failure, true for success
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="password"></param>
        /// <param name="defaultTimeoutInSeconds"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>true when the credentials are accepted</returns>
        public async Task<bool> CheckColibriUserAsync(string userId, string password, int defaultTimeoutInSeconds, CancellationToken cancellationToken)
        {
            Check.ArgumentStringIsNotNullOrEmpty(userId, nameof(userId), nameof(CheckColibriUserAsync));
            Check.ArgumentStringIsNotNullOrEmpty(password, nameof(password), nameof(CheckColibriUserAsync));

            // A failed adjustment is only logged, and the login request is still sent to whatever
            // address the connection now holds.
            var adjusted = await AdjustBaseWepApiUriAsync(cancellationToken);
            if (!adjusted)
                { this.logger.Error("Cannot adjust webApi uri"); }

            var requestUri = CreateClassicUserLoginUriForAction("CheckColibriUser");
            // The user id, password and timeout travel together in the JSON request body.
            var requestParameters = new Selratia.Persistence.WebApiPersistence.RequestModels.CheckSelratiaUserParameters(userId,password, defaultTimeoutInSeconds);

            using var response = await this.httpClient.PostAsync(requestUri, Serialize(requestParameters), cancellationToken).ConfigureAwait(false);
            // A non-success status throws OperationFailed without the logging that the query
            // methods add.
            CheckStatusCode(response);

                var stringResponse = await response.Content.ReadAsStringAsync();
                try
                {
                    // The body is expected to be a JSON boolean, such as "true" for accepted
                    // credentials. Any other body throws after being logged.
                    var ret = JsonConvert.DeserializeObject<bool>(stringResponse);
                    return ret;
                }
                    catch (System.Exception ex)
                    {
                        this.logger.ErrorFormat("failed: {0}", ex);
                        throw;
                    }
            
        }

        /// <summary>
        /// For example, "CheckColibriUser" becomes the route "ClassicUserLogin/CheckColibriUser".
        /// </summary>
        private System.Uri CreateClassicUserLoginUriForAction(string operation) => CreateDefaultUriForAction("ClassicUserLogin/" + operation);

        /// <summary>
        /// Newtonsoft's default settings apply, so a bare Guid, such as a transaction Oid, is sent
        /// as a quoted JSON string.
        /// </summary>
        private string Serialize(object o) => Newtonsoft.Json.JsonConvert.SerializeObject(o);
        #endregion
    }

/*
 * Runs caller-supplied Query objects through SqlHelper for authenticated callers under
 * api/QueryExecutor, using the connection string of the current user's read-only database
 * connection. Each action null-checks the request and passes every stored procedure name to
 * StoredProcedureValidationService before anything executes. It then runs the query with the
 * request's DefaultTimeout. Results go back as a 200 OK: an int result, an empty body, one row as
 * object[] or a jagged object[][]. Any exception is logged and rethrown.
 */
using System;
using System.Linq;
using System.Threading;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;
using Selratia.Persistence.SqlServer.Legacy;
using Selratia.Persistence.WebApiPersistence.RequestModels.Server;
using log4net;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers
{
	[Authorize]
	[Route("api/QueryExecutor")]
	public class QueryExecutorController : ControllerBase
	{
		/// <summary>
		/// One static logger is shared by all instances and requests.
		/// </summary>
		private static readonly ILog Log = LogManager.GetLogger(typeof(QueryExecutorController));
		private readonly IObjectFactory objectFactory;
		private readonly StoredProcedureValidationService storedProcedureValidationService;

		public QueryExecutorController(IObjectFactory objectFactory, StoredProcedureValidationService storedProcedureValidationService)
		{
			this.objectFactory = objectFactory;
			this.storedProcedureValidationService = storedProcedureValidationService;
		}

		/// <summary>
		/// Resolves IUserState through the object factory on every call, so the connection string
		/// is looked up afresh for each query rather than cached in the controller; it is read from
		/// the read-only connection cast to IReadOnlyDbConnection.
		/// </summary>
		private string GetConnectionString()
		{
			return ((IReadOnlyDbConnection)objectFactory.Create<IUserState>().GetCurrentUserDbConnection().ReadonlyColibriDbConnection).ConnectionString;
		}

		[HttpPost("ExecuteNonQuery")]
		public IActionResult ExecuteNonQuery([FromBody] QueryWithDefaultTimeoutServerSide requestModel, CancellationToken cancellationToken)
		{
			try
			{
				Check.NullCheck(requestModel, "requestModel", nameof(ExecuteNonQuery));
				Check.NullCheck(requestModel.Query, "Query", nameof(ExecuteNonQuery));

				// Validation comes before the connection lookup and before SqlHelper runs, so if
				// the service throws for a name, that query never reaches the database.
				storedProcedureValidationService.Check(requestModel.Query.StoredProcedureName);

				int result = SqlHelper.ExecuteNonQuery(GetConnectionString(), requestModel.Query, requestModel.DefaultTimeout);
				return Ok(result);
			}
			catch (Exception e)
			{
				Log.Error(e);
				// A bare throw keeps the original stack trace after logging.
				throw;
			}
		}

		[HttpPost("ExecuteNonQueries")]
		public IActionResult ExecuteNonQueries([FromBody] QueriesWithDefaultTimeoutServerSide requestModel, CancellationToken cancellationToken)
		{
			try
			{
				Check.NullCheck(requestModel, "requestModel", nameof(ExecuteNonQueries));
				Check.ArgumentListIsNotNullOrEmpty(requestModel.Queries, "Queries", nameof(ExecuteNonQueries));

				// Every name is checked before any query runs, so one rejected procedure stops the
				// whole batch with nothing executed.
				foreach (Query query in requestModel.Queries)
				{
					Check.NullCheck(query, "query", nameof(ExecuteNonQueries));
					storedProcedureValidationService.Check(query.StoredProcedureName);
				}

				// The queries are cast to IQuery and copied into a new list for SqlHelper; all of
				// them share the one DefaultTimeout.
				SqlHelper.ExecuteNonQueries(GetConnectionString(), requestModel.Queries.Cast<IQuery>().ToList(), requestModel.DefaultTimeout);
				return Ok();
			}
			catch (Exception e)
			{
				Log.Error(e);
				throw;
			}
		}

		[HttpPost("ExecuteReaderOneRow")]
		public IActionResult ExecuteReaderOneRow([FromBody] QueryWithDefaultTimeoutServerSide requestModel, CancellationToken cancellationToken)
		{
			try
			{
				Check.NullCheck(requestModel, "requestModel", nameof(ExecuteReaderOneRow));
				Check.NullCheck(requestModel.Query, "Query", nameof(ExecuteReaderOneRow));

				storedProcedureValidationService.Check(requestModel.Query.StoredProcedureName);

				object[] result = SqlHelper.ExecuteReaderOneRow(GetConnectionString(), requestModel.Query, requestModel.DefaultTimeout);
				return Ok(result);
			}
			catch (Exception e)
			{
				Log.Error(e);
				throw;
			}
		}

		[HttpPost("ExecuteReader")]
		public IActionResult ExecuteReader([FromBody] QueryWithDefaultTimeoutServerSide requestModel, CancellationToken cancellationToken)
		{
			try
			{
				Check.NullCheck(requestModel, "requestModel", nameof(ExecuteReader));
				Check.NullCheck(requestModel.Query, "Query", nameof(ExecuteReader));

				storedProcedureValidationService.Check(requestModel.Query.StoredProcedureName);
				object[][] result = SqlHelper.ExecuteReader(GetConnectionString(), requestModel.Query, requestModel.DefaultTimeout);
				return Ok(result);
			}
			catch (Exception e)
			{
				Log.Error(e);
				throw;
			}
		}
	}
}

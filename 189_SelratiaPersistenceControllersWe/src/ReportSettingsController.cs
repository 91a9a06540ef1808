/*
 * Answers ReportSettingsFilterSet queries over ReportSettings entities for authenticated callers:
 * POST api/ReportSettings returns the matching settings and POST api/ReportSettings/PostCount
 * returns how many match. Each repository call is awaited with the request's cancellation token
 * inside a LoadSaveHandlersDisabledContext, so the scope lasts until the result is in.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.Reporting;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers
{
	[Authorize]
	[Route("api/[controller]")]
	public class ReportSettingsController : ControllerBase<ReportSettings>
	{
		/// <summary>
		/// The base constructor receives the same repository; this typed field serves the filter
		/// calls.
		/// </summary>
		private readonly IReportSettingsRepository reportSettingsRepository;

		public ReportSettingsController(IReportSettingsRepository reportSettingsRepository) : base(reportSettingsRepository)
		{
			this.reportSettingsRepository = reportSettingsRepository;
		}

		[HttpPost]
		public async Task<IEnumerable<ReportSettings>> Post([FromBody] ReportSettingsFilterSet filter, CancellationToken cancellationToken)
		{
			using (new LoadSaveHandlersDisabledContext())
			{
				return await reportSettingsRepository.GetByFilterAsync(filter, cancellationToken);
			}
		}

		[HttpPost("PostCount")]
		public async Task<int> PostCountAsync([FromBody] ReportSettingsFilterSet filter, CancellationToken cancellationToken)
		{
			using (new LoadSaveHandlersDisabledContext())
			{
				return await reportSettingsRepository.CountAsync(filter, cancellationToken);
			}
		}
	}
}

/*
 * Publishes ColorQualityReportTemplate entities at api/ColorQualityReportTemplate. Beyond the
 * inherited get and save actions, one POST returns the templates that match a
 * ColorQualityReportTemplateFilterSet and PostCount returns only their number. Both wrap the
 * repository call in a LoadSaveHandlersDisabledContext that is disposed when the block exits, on
 * success or on an exception.
 */
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers
{
    [Authorize]
    [Route("api/[controller]")]
    public class ColorQualityReportTemplateController(IColorQualityReportTemplateRepository repository) : ControllerBase<ColorQualityReportTemplate>(repository)
    {
        /// <summary>
        /// The typed view of the constructor's repository; the base class sees the same object only
        /// as IRepository&lt;ColorQualityReportTemplate&gt;.
        /// </summary>
        private readonly IColorQualityReportTemplateRepository colorQualityReportTemplateRepository = repository;

        [HttpPost]
        public async Task<IEnumerable<ColorQualityReportTemplate>> Post([FromBody] ColorQualityReportTemplateFilterSet filter, CancellationToken cancellationToken)
        {
            using (new LoadSaveHandlersDisabledContext())
            {
                var entities = await colorQualityReportTemplateRepository.GetByFilterAsync(filter, cancellationToken);
                return entities;
            }
        }

        [HttpPost("PostCount")]
        public async Task<int> PostCountAsync([FromBody] ColorQualityReportTemplateFilterSet filter, CancellationToken cancellationToken)
        {
            using (new LoadSaveHandlersDisabledContext())
            {
                // An empty match set yields a count of zero rather than an error, as long as the
                // repository returns zero.
                var count = await colorQualityReportTemplateRepository.CountAsync(filter, cancellationToken);
                return count;
            }
        }
    }
}

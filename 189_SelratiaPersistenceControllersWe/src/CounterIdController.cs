/*
 * Hands out integer identifiers through three POST endpoints under api/CounterId, for samples,
 * user groups and folders. Each action returns the task from the matching CounterIdEf6Repository
 * call directly, without awaiting it, and that call produces the integer.
 */
using Selratia.Persistence.Ef6Persistence.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers
{
    [Authorize]
    [Route("api/CounterId")]
    public class CounterIdController(CounterIdEf6Repository counterIdEf6Repository) : ControllerBase
    {
        private readonly CounterIdEf6Repository counterIdEf6Repository = counterIdEf6Repository;

        [HttpPost("SampleId")]
        public Task<int> SampleIdAsync(CancellationToken ct = default)
        {
            // POST is used even though nothing is sent in the body.
            var result = counterIdEf6Repository.GetAndUpdateSampleIdAsync(ct);
            return result;
        }

        [HttpPost("ColibriUserGroupId")]
        public Task<int> ColibriUserGroupIdAsync(CancellationToken ct = default)
        {
            var result = counterIdEf6Repository.GetAndUpdateColibriUserGroupIdAsync(ct);
            return result;
        }

        [HttpPost("FolderId")]
        public Task<int> FolderIdAsync(CancellationToken ct = default)
        {
            var result = counterIdEf6Repository.GetAndUpdateFolderIdAsync(ct);
            return result;
        }
    }
}

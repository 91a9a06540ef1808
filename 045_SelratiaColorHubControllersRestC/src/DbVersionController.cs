/*
 * Exposes two platform-scoped maintenance endpoints over the migration service: one reports how
 * the database's schema version compares with the running assembly, the other runs migrations when
 * needed. Both set the platform from the route first, so the migration service call follows it.
 */
using Asp.Versioning;
using System;
using System.Threading.Tasks;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.ColorHub.Dtos;
using Microsoft.AspNetCore.Authorization;
using Selratia.ColorHub.Services;
using Selratia.Framework.Abstractions.Dtos;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.ColorHub.Controllers.RestControllers
{
    [ApiController]
    [Authorize]
    [ApiVersion("1.0")]
    [Route("api")]
    public class DbVersionController : ControllerBase
    {
        readonly IColibriPlatformProvider platformProvider;
        /// <summary>
        /// Injected as the concrete MigrationService rather than through an interface.
        /// </summary>
        readonly MigrationService versionService;


        public DbVersionController(
            IColibriPlatformProvider platformProvider,
            MigrationService versionService)
        {
            this.platformProvider = platformProvider;
            this.versionService = versionService;
        }

        [HttpGet("{platform}/compare-db-version")]
        [ProducesResponseType(200)]
        [ProducesResponseType(401)]
        [ProducesResponseType(500)]
        [ApiExplorerSettings(GroupName = "privateServices")]
        public async Task<DatabaseVersionState> DbVersionsMatch(
            string platform)
        {
            this.platformProvider.SetPlatformId(platform);

            var result = await versionService.CompareAssemblyVersionToCurrentDb();

            return result;
        }
        
        /// <summary>
        /// Although this is a GET, it can change the database by applying pending migrations.
        /// </summary>
        [HttpGet("{platform}/update-database")]
        [ProducesResponseType(200)]
        [ProducesResponseType(401)]
        [ProducesResponseType(500)]
        [ApiExplorerSettings(GroupName = "privateServices")]
        public async Task<bool> MigrateIfRequired(
                    string platform)
        {
            this.platformProvider.SetPlatformId(platform);

            // The service's boolean is returned directly as the response body.
            var result = await versionService.MigrateIfRequired();

            return result;
        }
    }
}

/*
 * Supplies the shared endpoints for every entity controller: list all, fetch by id, and save a
 * batch via PUT or POST Save. Each action delegates to an IRepository<TEntity> and wraps the
 * repository work in a LoadSaveHandlersDisabledContext. After a save, it returns the affected
 * count and, when TEntity carries timestamps, the entities' TimeStamp values.
 */
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers
{
    public abstract class ControllerBase<TEntity> : Microsoft.AspNetCore.Mvc.ControllerBase
        where TEntity : class, ITrackable
    {
        /// <summary>
        /// Set once by the constructor; derived controllers keep their own typed reference to the
        /// same instance.
        /// </summary>
        protected readonly IRepository<TEntity> Repository;

        protected ControllerBase(IRepository<TEntity> repository)
        {
            this.Repository = repository;
        }

        [HttpGet]
        public async Task<IEnumerable<TEntity>> Get(CancellationToken cancellationToken)
        {
            using (new LoadSaveHandlersDisabledContext())
            {
                var entities = await Repository.GetAllAsync(cancellationToken);
                return entities;
            }
        }

        [HttpGet("{id}")]
        public async Task<List<TEntity>> Get(System.Guid id, CancellationToken cancellationToken)
        {
            using (new LoadSaveHandlersDisabledContext())
            {
                var entity = await Repository.GetSingleAsync(id, cancellationToken);
                // Wraps the single result in a one-element list, so this action returns the same
                // list shape as the other read actions.
                return [entity];
            }
        }

        [HttpPut]
        public Task<ActionResult<WebApiSaveResponse>> Put([FromBody] List<TEntity> entities, CancellationToken cancellationToken)
        {
            // Returns Save's task without awaiting it, so PUT and POST Save have identical
            // validation, scope and response.
            return Save(entities, cancellationToken);
        }

        [HttpPost("Save")]
        public async Task<ActionResult<WebApiSaveResponse>> Save([FromBody] List<TEntity> entities, CancellationToken cancellationToken)
        {
            using (new LoadSaveHandlersDisabledContext())
            {
                // An invalid model returns 400 before SaveAsync runs, so nothing is written.
                if (!ModelState.IsValid)
                {
                    return BadRequest();
                }

                var countAffected = await Repository.SaveAsync(entities, cancellationToken);
                var response = new WebApiSaveResponse { Count = countAffected };

                // Decided from the generic type, not per entity; when TEntity lacks ITimeStamp,
                // TimeStamps is left unset.
                if (typeof(ITimeStamp).IsAssignableFrom(typeof(TEntity)))
                {
                    // Pre-sized to the batch: saving three timestamped entities yields three
                    // arrays in the order sent.
                    response.TimeStamps = new List<byte[]>(entities.Count);
                    foreach (var trackable in entities)
                    {
                        // TimeStamp is read from the same list objects after SaveAsync returns, so
                        // any value the repository wrote onto them is what the client receives;
                        // null elements are skipped.
                        if (trackable is ITimeStamp asTimeStamped)
                        {
                            response.TimeStamps.Add(asTimeStamped.TimeStamp);
                        }
                    }
                }

                return response;
            }
        }
    }
}

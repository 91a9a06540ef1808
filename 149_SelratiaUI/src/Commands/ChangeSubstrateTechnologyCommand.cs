/*
 * Changes the technology type of a single stored substrate. The substrate is looked up through a
 * SampleFilterSet built from its oid, and the first match is taken. Its Technology is overwritten
 * with the enum value of the given SampleTechnologyType, and the entity is saved through the same
 * repository. A missing substrate raises an exception instead of returning a failed result.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Ui.Commands
{
    public class ChangeSubstrateTechnologyCommand : BaseCommandAsyncWithBaseResult<ChangeSubstrateTechnologyCommand.Parameters> 
    {
        private readonly ISubstrateRepository substrateRepository;

        public ChangeSubstrateTechnologyCommand(
            IColibriLoggerSingleton logger,
            ISubstrateRepository substrateRepository,
            IObjectFactory objectFactory) : base(logger, objectFactory)
        {
            this.substrateRepository = substrateRepository;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.ChangeSubstrateTechnology;

        protected override async Task<ICommandResultBase> OnExecuteAsync(
            Parameters parameters,
            CancellationToken cancellationToken)
        {
            Check.ArgumentNullCheck(parameters, nameof(parameters), nameof(OnExecuteAsync));
            var substrateOid = parameters.SubstrateOid;
            // The filter is built from the oid alone; if several substrates matched, only the
            // first would be changed.
            var filterSet = new SampleFilterSet(substrateOid);
            var substrate = (await this.substrateRepository.GetByFilterAsync(
                    filterSet,
                    cancellationToken)
                .ConfigureAwait(false)).FirstOrDefault();
            // An unknown oid throws, so callers see an exception rather than a failed
            // CommandResult.
            if (substrate == null)
            {
                throw new Exception($"Could not load substrate '{substrateOid}'.");
            }

            // Only the enum value is stored on the entity, not the SampleTechnologyType object
            // itself.
            substrate.Technology = parameters.SubstrateTechnology.EnumType;
            await this.substrateRepository.SaveAsync(
                    substrate,
                    cancellationToken)
                .ConfigureAwait(false);
            return CommandResult.CreateSuccessCommandResult();
        }

        /// <summary>
        /// Immutable input bundle: both values are fixed by the constructor and have no setters.
        /// </summary>
        public class Parameters
        {
            public Parameters(Guid substrateOid, SampleTechnologyType substrateTechnology)
            {
                SubstrateOid = substrateOid;
                SubstrateTechnology = substrateTechnology;
            }

            public Guid SubstrateOid { get; }

            public SampleTechnologyType SubstrateTechnology { get; }
        }
    }
}

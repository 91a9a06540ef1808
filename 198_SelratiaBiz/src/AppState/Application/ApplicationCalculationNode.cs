/*
 * Application variant whose startup runs the inherited pre-login sequence against itself and then
 * awaits initialization of the injected status object.
 */
using System.Threading;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Domain.Interfaces.Biz;
using System.Threading.Tasks;

namespace Selratia.Biz.AppState.Application
{
    public class ApplicationCalculationNode : ApplicationLocalService
    {
        private readonly IColibriStatusPoco colibriStatusPoco;
        public ApplicationCalculationNode(IObjectFactory objectFactory, IColibriStatusPoco colibriStatusPoco, IConfigurationManager configurationManager, ApplicationBaseKeeper applicationBaseKeeper)
            : base(objectFactory, configurationManager, applicationBaseKeeper)
        {
            this.colibriStatusPoco = colibriStatusPoco;
        }

        public override async Task StartUpAsync(CancellationToken ct = default)
        {
            // The pre-login step runs synchronously and finishes before initialization starts. The
            // cancellation token reaches only the awaited initialization.
            PreLoginSequence.Process(this);
            await colibriStatusPoco.AssureInitializationAsync(ct);
        }
    }
}

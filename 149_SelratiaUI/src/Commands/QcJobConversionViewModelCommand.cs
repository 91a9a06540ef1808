/*
 * Command that creates a QcJobConversionViewModel through the object factory, initializes it, and
 * installs it as the ConversionTool of the ConversionViewModel passed in, returning that same
 * instance.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ConversionTools.Parent.ViewModels;
using Selratia.Ui.ConversionTools.QcJobConversion.ViewModels;
using Selratia.Ui.Interfaces;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
    public class QcJobConversionViewModelCommand : BaseCommandSync<ConversionViewModel, QcJobConversionViewModel>, IConversionCommand<ConversionViewModel, QcJobConversionViewModel>
    {
        private readonly IObjectFactory objectFactory;

        public QcJobConversionViewModelCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory)
            : base(logger, objectFactory) => this.objectFactory = objectFactory;

        protected override QcJobConversionViewModel OnExecute(ConversionViewModel parameters)
        {
            var vm = objectFactory.Create<QcJobConversionViewModel>();
            // Runs InitializeAsync on a thread-pool thread and blocks until it completes, so its
            // continuations do not need the calling thread, which is waiting here. If
            // initialization faults, Wait throws an AggregateException and the tool is never
            // assigned.
            Task.Run(() => vm.InitializeAsync()).Wait();
            parameters.ConversionTool = vm;
            return vm;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenClassicQcJobConversionCommand;

        public System.Func<string> DisplayNameDelegate() => () => LiteralsResx.ClassicQcJobConversion;
    }
}

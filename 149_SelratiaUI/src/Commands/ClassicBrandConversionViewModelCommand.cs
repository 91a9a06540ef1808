/*
 * Conversion-tool command that creates a ClassicBrandConversionViewModel, initializes it, installs
 * it as the current tool of the parent ConversionViewModel and returns it. DisplayNameDelegate
 * supplies its localized menu caption lazily.
 */
using System;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ConversionTools.ClassicBrandConversion.ViewModels;
using Selratia.Ui.ConversionTools.Parent.ViewModels;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands
{
    public class ClassicBrandConversionViewModelCommand: BaseCommandSync<ConversionViewModel, ClassicBrandConversionViewModel>, IConversionCommand<ConversionViewModel, ClassicBrandConversionViewModel>
    {
        // fields
        private readonly IObjectFactory objectFactory;

        public ClassicBrandConversionViewModelCommand(
            IColibriLoggerSingleton logger,
            IObjectFactory objectFactory) : base(logger, objectFactory)
        {
            this.objectFactory = objectFactory;
        }


        protected override ClassicBrandConversionViewModel OnExecute(ConversionViewModel parameters)
        {
            var vm = this.objectFactory.Create<ClassicBrandConversionViewModel>();
            // Blocks until InitializeAsync completes; running it through Task.Run keeps its awaits
            // off the blocked caller's context, and any failure surfaces as an AggregateException
            // from Wait.
            Task.Run(() => vm.InitializeAsync()).Wait();
            // The parent is switched to the new tool only after initialization has finished.
            parameters.ConversionTool = vm;
            return vm;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenClassicBrandConversionCommand;
        
        /// <summary>
        /// Returns a delegate rather than a string, so the caption is read from the resources each
        /// time it is shown.
        /// </summary>
        public Func<string> DisplayNameDelegate()
        {
            return () => LiteralsResx.ClassicBrandConversion;
        }
    }
}

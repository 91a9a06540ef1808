/*
 * User-settings command that creates a ColorQualityUserSettingsViewModel, waits for its
 * asynchronous initialization and returns the ready view model.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Settings.UserSettings.ColorQualityUserSettings.ViewModels;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
    public class ColorQualityUserSettingsCommand: BaseCommandSync<ColorQualityUserSettingsViewModel>, IUserSettingsCommand<ColorQualityUserSettingsViewModel>
    {
        private readonly IObjectFactory objectFactory;
        
        public ColorQualityUserSettingsCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
        {
            this.objectFactory = objectFactory;
        }
        
        
        public override ColibriCommandType ColibriCommandType => ColibriCommandType.ColorQualityUserSettingsCommand;

        
        protected override ColorQualityUserSettingsViewModel OnExecute()
        {
            var vm = this.objectFactory.Create<ColorQualityUserSettingsViewModel>();
            // Blocks the caller until InitAsync finishes; Task.Run moves it to the thread pool,
            // and a failure surfaces as an AggregateException from Wait.
            Task.Run(()=>vm.InitAsync()).Wait();
            return vm;
        }
    }
}

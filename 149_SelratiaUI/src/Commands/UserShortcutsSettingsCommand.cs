/*
 * A settings command that creates the user shortcut settings view model and returns it only after
 * its asynchronous initialization has finished.
 */
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Settings.UserSettings.UserShortcutSettings.ViewModels;

namespace Selratia.Ui.Commands;

public class UserShortcutsSettingsCommand : BaseCommandSync<UserShortcutSettingsViewModel>, IUserSettingsCommand<UserShortcutSettingsViewModel>
{
    private readonly IObjectFactory objectFactory;

    public UserShortcutsSettingsCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
    {
        this.objectFactory = objectFactory;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.UserShortcutsSettingsCommand;

    protected override UserShortcutSettingsViewModel OnExecute()
    {
        UserShortcutSettingsViewModel vm = objectFactory.Create<UserShortcutSettingsViewModel>();
        // InitializeAsync runs on the thread pool while the calling thread blocks until it
        // completes. A failure surfaces from Wait as an AggregateException.
        Task.Run(() => vm.InitializeAsync()).Wait();
        return vm;
    }
}

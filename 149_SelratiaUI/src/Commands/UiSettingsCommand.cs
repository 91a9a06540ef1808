/*
 * A settings command that produces the UI settings view model. It creates the view model through
 * the object factory and calls Initialize on it before returning, so callers receive it already
 * initialized.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Settings.UserSettings.UiSettings.ViewModels;

namespace Selratia.Ui.Commands;

public class UiSettingsCommand : BaseCommandSync<UiSettingsViewModel>, IUserSettingsCommand<UiSettingsViewModel>
{
    private readonly IObjectFactory objectFactory;

    public UiSettingsCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
    {
        this.objectFactory = objectFactory;
    }
    public override ColibriCommandType ColibriCommandType => ColibriCommandType.UiSettingsColibriCommand;

    protected override UiSettingsViewModel OnExecute()
    {
        UiSettingsViewModel vm = objectFactory.Create<UiSettingsViewModel>();
        // Initialize runs synchronously on the calling thread, before the view model leaves this
        // method.
        vm.Initialize();
        return vm;
    }
}

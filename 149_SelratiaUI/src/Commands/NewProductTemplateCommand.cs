/*
 * Opens the product template editor on a new template. The service creates the template and adds
 * one sequential group of type Calculate. The current user's permissions for remote calculation,
 * local calculation and editing are then read from the user state. The editor view model is
 * initialized with those flags, made the current view and finally checked for warnings.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Permissions;
using Selratia.Ui.Interfaces;
using Selratia.Ui.ProductTemplateEditor.ViewModels;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Extensions;

namespace Selratia.Ui.Commands;

public class NewProductTemplateCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IMainMenuCommand
{
    private readonly IProductTemplateService productTemplateService;
    private readonly IObjectFactory objectFactory;

    public NewProductTemplateCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory, IProductTemplateService productTemplateService) : base(logger, objectFactory)
    {
        this.productTemplateService = productTemplateService;
        this.objectFactory = objectFactory;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.NewProductTemplateColibriCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        var productTemplate = productTemplateService.Create();
        // The group is added before the editor receives the template, so the editor opens with it
        // already in place.
        productTemplateService.AddNewSequentialGroup(productTemplate, SequentialGroupType.Calculate);

        var userState = objectFactory.Create<IUserState>();
        var allowRemote = userState.Principal.HasColibriPermission(Permission.ProductTemplateRemoteCalculationAllowed);
        var allowLocal = userState.Principal.HasColibriPermission(Permission.ProductTemplateLocalCalculationAllowed);
        var allowEdit = userState.Principal.HasColibriPermission(Permission.ProductTemplateEdit);
        
        var vm = objectFactory.Create<ProductTemplateEditorBaseViewModel>();
        // InitAsync takes the template and the remote and local calculation flags, then true and
        // false (their meaning is set by the editor), and the edit flag last. A user who lacks a
        // permission gets false for that flag.
        await vm.InitAsync(productTemplate, allowRemote, allowLocal, true, false, allowEdit).ConfigureAwait(false);

        await parameters.SetCurrentViewModelAsync(vm, cancellationToken).ConfigureAwait(false);
        // Warnings are checked only after the editor has become the current view model.
        await vm.CheckForWarningsAsync().ConfigureAwait(false);

        return CommandResult.CreateSuccessCommandResult();
    }
}

/*
 * Provides the shared flow for opening a product template by Oid. It loads the entity through the
 * business service, reads three permissions from the current user's principal, initialises a
 * product-template editor view model with them and makes it current on the main view model, then
 * checks for warnings. Subclasses decide only IsInProductionMode, which sets two editor flags at
 * once.
 */
namespace Selratia.Ui.Commands
{
    using System.Threading;
    using System.Threading.Tasks;
    using Selratia.Auth.Infrastructure.Extensions;
    using Selratia.Domain.Commands;
    using Selratia.Domain.Constants;
    using Selratia.Domain.Interfaces.Biz;
    using Selratia.Domain.Interfaces.Biz.AppState;
    using Selratia.Domain.Interfaces.Services;
    using Selratia.Framework.DependencyInjection;
    using Selratia.Permissions;
    using Selratia.Ui.Interfaces;
    using Selratia.Ui.ProductTemplateEditor.ViewModels;

    /// <summary>
    /// Takes entity-open parameters (an Oid plus the main view model) rather than the main view
    /// model alone.
    /// </summary>
    public abstract class OpenProductTemplateBaseCommand : BaseCommandAsyncWithBaseResult<IOpenEntityCommandParameters>, IOpenEntityCommand
    {
        /// <summary>
        /// Loads the template entity by Oid at the start of each execution.
        /// </summary>
        private readonly IProductTemplateBizService productTemplateBizService;
        /// <summary>
        /// Creates the user state for the permission checks and the editor view model.
        /// </summary>
        private readonly IObjectFactory objectFactory;

        protected OpenProductTemplateBaseCommand(IColibriLoggerSingleton logger, IProductTemplateBizService productTemplateBizService, IObjectFactory objectFactory)
            : base(logger, objectFactory)
        {
            this.productTemplateBizService = productTemplateBizService;
            this.objectFactory = objectFactory;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenProductTemplateColibriCommand;

        /// <summary>
        /// The single point of variation; edit mode is always its negation.
        /// </summary>
        protected abstract bool IsInProductionMode { get; }

        protected override async Task<ICommandResultBase> OnExecuteAsync(IOpenEntityCommandParameters parameters, CancellationToken cancellationToken)
        {
            // Not followed by ConfigureAwait, so the method continues on the captured context. The
            // loaded entity goes to InitAsync with no null check here.
            var entity = await this.productTemplateBizService.LoadAsync(parameters.Oid, cancellationToken);
            // The principal is read once per execution, so each opening reflects the current
            // permissions.
            var principal = this.objectFactory.Create<IUserState>().Principal;
            var permissionRemoteCalculationAllowed = principal.HasColibriPermission(Permission.ProductTemplateRemoteCalculationAllowed);
            var permissionLocalCalculationAllowed = principal.HasColibriPermission(Permission.ProductTemplateLocalCalculationAllowed);
            var permissionEdit = principal.HasColibriPermission(Permission.ProductTemplateEdit);
            // A new editor view model is requested on every execution.
            var vm = this.objectFactory.Create<ProductTemplateEditorBaseViewModel>();
            // Example: IsInProductionMode true gives isInEditMode false and isInProductionMode
            // true, and false gives the reverse. The edit permission is passed separately, so edit
            // mode and the right to edit are independent inputs.
            await vm.InitAsync(
                entity,
                permissionRemoteCalculationAllowed,
                permissionLocalCalculationAllowed,
                isInEditMode: !IsInProductionMode,
                isInProductionMode: IsInProductionMode,
                permissionEdit).ConfigureAwait(false);
            // The editor is made current only after initialisation has finished.
            await parameters.MainViewModel
                .SetCurrentViewModelAsync(vm, cancellationToken)
                .ConfigureAwait(false);
            // Warnings are checked only after the editor is the current view model, and success is
            // returned only after this check finishes.
            await vm.CheckForWarningsAsync().ConfigureAwait(false);
            return CommandResult.CreateSuccessCommandResult();
        }
    }
}

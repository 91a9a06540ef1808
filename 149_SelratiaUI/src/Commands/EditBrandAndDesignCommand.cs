/*
 * Context-menu command that opens the brand and design editor for a selected preview brand.
 * CanExecute requires that the current user's principal holds the command's Permissions, that a
 * main view model exists, and that an element was supplied; it logs at debug level when one of the
 * last two is missing. Execution clears the user state's ExternalUrlLastPath, creates an editor
 * view model keyed by the element's Oid, and makes it the current view. The parameter class pairs
 * the preview brand with the host view model and builds the menu link from that brand.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.BrandAndDesign.ViewModels;
using Selratia.Ui.ContextMenu;
using Selratia.Ui.Interfaces;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
    public class EditBrandAndDesignCommand
    : BaseCommandAsyncWithBaseResult<EditBrandAndDesignCommandParameters>, IContextMenuCommand<EditBrandAndDesignCommandParameters>
    {
        /// <summary>
        /// Used both to obtain the current user state and to create the editor view model.
        /// </summary>
        private readonly IObjectFactory objectFactory;

        public EditBrandAndDesignCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory)
        : base(logger, objectFactory)
        {
            this.objectFactory = objectFactory;
        }

        public override ColibriCommandType ColibriCommandType
        {
            get { return ColibriCommandType.EditBrandAndDesignCommand; }
        }

        public bool CanExecute(EditBrandAndDesignCommandParameters parameters)
        {
            // The user state is resolved from the factory on each call rather than cached in a
            // field.
            var userState = objectFactory.Create<IUserState>();

            // A user without the command's Permissions gets false before any parameter property is
            // consulted.
            if (!userState.Principal.HasColibriPermissions(Permissions))
            {
                return false;
            }

            if (parameters.MainViewModel == null)
            {
                Logger.Debug("No MainViewModel available.");
                return false;
            }

            if (parameters == null)
            {
                throw new ArgumentNullException(nameof(parameters));
            }

            // A missing element yields false rather than an exception, so the menu entry is simply
            // disabled.
            if (parameters.Element == null)
            {
                Logger.Debug("No element selected.");
                return false;
            }

            return true;
        }

        protected override async Task<ICommandResultBase> OnExecuteAsync(EditBrandAndDesignCommandParameters parameters, CancellationToken cancellationToken)
        {
            var userState = objectFactory.Create<IUserState>();
            // The stored external path is cleared each time the editor is opened through this
            // command, before the new view model is created.
            userState.ExternalUrlLastPath = string.Empty;

            var viewModel = objectFactory.Create<EditBrandAndDesignViewModel>();

            // Oid has to be assigned before SetCurrentViewModelAsync, so the view model is already
            // keyed to the chosen brand when it is handed to the host.
            viewModel.Oid = parameters.Element.Oid;

            await parameters.MainViewModel.SetCurrentViewModelAsync(viewModel, cancellationToken).ConfigureAwait(false);

            return CommandResult.CreateSuccessCommandResult();
        }
    }

    /// <summary>
    /// Parameter object linking a preview brand to the host view model and an optional folder type;
    /// the latter two are passed straight to the base class.
    /// </summary>
    public class EditBrandAndDesignCommandParameters : OpenPreviewElementCommandParametersBase
    {
        public EditBrandAndDesignCommandParameters(IPreviewBrand previewBrand, IModalStackProviderAndMainViewModel mainViewModel, FolderType optionalFolderType)
        : base(mainViewModel, optionalFolderType)
        {
            Element = previewBrand;
        }

        public IPreviewBrand Element { get; }

        /// <summary>
        /// Recomputed on every read from the current Element through the base class's GetMenuLink.
        /// </summary>
        public override MenuLink MenuLink
        {
            get { return GetMenuLink(Element); }
        }
    }
}

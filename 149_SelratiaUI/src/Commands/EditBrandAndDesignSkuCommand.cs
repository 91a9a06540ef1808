/*
 * Context-menu command that opens the brand and design editor for a single SKU item rather than a
 * whole brand. CanExecute checks the user's Permissions, then the presence of a main view model
 * and an element, logging at debug level for the two missing-value cases. Execution clears the
 * user state's ExternalUrlLastPath, creates a brand item editor view model, and gives it both the
 * SKU's Oid and the Oid of its root brand. It then makes that view model the current view. The
 * parameter class carries the preview SKU and builds the menu link from it.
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
    public class EditBrandAndDesignSkuCommand
    : BaseCommandAsyncWithBaseResult<EditBrandAndDesignSkuCommandParameters>, IContextMenuCommand<EditBrandAndDesignSkuCommandParameters>
    {
        /// <summary>
        /// Factory used for the user state lookup and for creating the brand item view model.
        /// </summary>
        private readonly IObjectFactory objectFactory;

        public EditBrandAndDesignSkuCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory)
        : base(logger, objectFactory)
        {
            this.objectFactory = objectFactory;
        }

        public override ColibriCommandType ColibriCommandType
        {
            get { return ColibriCommandType.EditBrandAndDesignCommand; }
        }

        public bool CanExecute(EditBrandAndDesignSkuCommandParameters parameters)
        {
            // The user state is resolved from the factory on every call, not held in a field.
            var userState = objectFactory.Create<IUserState>();

            // A failed permission check returns false before any parameter is looked at.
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

            // With no SKU selected the command reports false, so the menu entry is disabled rather
            // than raising an error.
            if (parameters.Element == null)
            {
                Logger.Debug("No element selected.");
                return false;
            }

            return true;
        }

        protected override async Task<ICommandResultBase> OnExecuteAsync(EditBrandAndDesignSkuCommandParameters parameters, CancellationToken cancellationToken)
        {
            var userState = objectFactory.Create<IUserState>();
            // The stored external path is emptied whenever a SKU editor is opened here.
            userState.ExternalUrlLastPath = string.Empty;

            var viewModel = objectFactory.Create<EditBrandAndDesignBrandItemViewModel>();

            // The editor needs two keys: the item's own Oid and, on the next line, the Oid of the
            // brand it belongs to, read from RootBrandOid.
            viewModel.BrandItemOid = parameters.Element.Oid;
            viewModel.BrandOid = parameters.Element.RootBrandOid;
            
            // Both Oids are assigned before the view model is handed to the host, so it never
            // receives a partly keyed instance.
            await parameters.MainViewModel.SetCurrentViewModelAsync(viewModel, cancellationToken).ConfigureAwait(false);

            return CommandResult.CreateSuccessCommandResult();
        }
    }

    /// <summary>
    /// Pairs a preview SKU with the host view model and an optional folder type; the constructor
    /// argument named previewBrand is stored as the SKU Element.
    /// </summary>
    public class EditBrandAndDesignSkuCommandParameters : OpenPreviewElementCommandParametersBase
    {
        public EditBrandAndDesignSkuCommandParameters(IPreviewSku previewBrand, IModalStackProviderAndMainViewModel mainViewModel, FolderType optionalFolderType)
        : base(mainViewModel, optionalFolderType)
        {
            Element = previewBrand;
        }

        public IPreviewSku Element { get; }

        /// <summary>
        /// Recomputed on each read from Element through the base class's GetMenuLink.
        /// </summary>
        public override MenuLink MenuLink
        {
            get { return GetMenuLink(Element); }
        }
    }
}

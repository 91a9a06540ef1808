/*
 * Starts a new color quality from an existing one. The selected element's color quality is loaded,
 * cloned through the factory's template method, and the clone is opened in the color quality
 * wizard. CanExecute limits the context menu entry to an element with a non-empty Oid in the
 * color-quality folder while a main view model is available. When the element is a search result,
 * OnExecuteAsync first resolves the folder type and the item Oid from it, then awaits the wizard
 * command before reporting success.
 */
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Search;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Ui.ContextMenu;
using Selratia.Ui.Interfaces;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands;

public class RepeatColorQualityCommand : BaseCommandAsyncWithBaseResult<RepeatColorQualityCommand.RepeatColorQualityCommandParameters>,  IContextMenuCommand<RepeatColorQualityCommand.RepeatColorQualityCommandParameters>
{
    private readonly IWhiteLabelService whiteLabelService;
    private readonly IColorQualityFactory colorQualityFactory;
    private readonly Selratia.Domain.Interfaces.Persistence.Repositories.IColorQualityRepository colorQualityRepository;
    private readonly Selratia.Ui.Commands.OpenColorQualityWizardCommand openColorQualityWizardCommand;

    public RepeatColorQualityCommand(IColibriLoggerSingleton logger,
                                     IWhiteLabelService whiteLabelService,
                                     IColorQualityFactory colorQualityFactory,
                                     OpenColorQualityWizardCommand openColorQualityWizardCommand,
                                     IColorQualityRepository colorQualityRepository,
                                     IObjectFactory objectFactory)
        : base(logger, objectFactory)
    {
        this.whiteLabelService = whiteLabelService;
        this.colorQualityFactory = colorQualityFactory;
        this.openColorQualityWizardCommand = openColorQualityWizardCommand;
        this.colorQualityRepository = colorQualityRepository;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.RepeatColorQualityCommand;

    /// <summary>
    /// Checks run in order and the first failing one returns false. The parameters object itself
    /// goes to Check.ArgumentNullCheck before any of its members is read.
    /// </summary>
    public bool CanExecute(RepeatColorQualityCommandParameters contextMenuParameters)
    {
        Check.ArgumentNullCheck(contextMenuParameters, nameof(contextMenuParameters), nameof(CanExecute));

        // Covers both a missing element, whose Oid reads as null through the null-conditional, and
        // an element whose Oid is Guid.Empty.
        if (contextMenuParameters.Element?.Oid == Guid.Empty || contextMenuParameters.Element?.Oid == null)
        {
            Logger.Debug("No element selected.");
            return false;
        }
        // Any folder type other than ColorQuality, including null, returns false.
        if (contextMenuParameters.FolderType != FolderType.ColorQuality)
        {
            return false;
        }


        if (contextMenuParameters.MainViewModel == null)
        {
            Logger.Debug("No MainViewModel available.");
            return false;
        }

        return true;
    }

    /// <summary>
    /// The menu label comes from the white-label service rather than from a fixed resource string.
    /// </summary>
    public override string DisplayName => whiteLabelService.RepeatColorQuality();

    protected override async Task<ICommandResultBase> OnExecuteAsync(RepeatColorQualityCommandParameters parameters, CancellationToken cancellationToken)
    {
        Check.ArgumentNullCheck(parameters.Element.Oid, nameof(IEntity<Guid>.Oid), nameof(OnExecuteAsync));
        Check.ArgumentNullCheck(parameters.MainViewModel, nameof(parameters.MainViewModel), nameof(OnExecuteAsync));

        // OnExecuteAsync does not call CanExecute, so FolderType can be null here. In that case it
        // is derived from a search result's data type.
        var folderType = parameters.FolderType;
        var oid = parameters.Element.Oid;
        if (parameters.Element is IPreviewSearchResult previewSearchResult)
        {
            if (folderType == null)
            {
                folderType = FolderType.GetFolderType(previewSearchResult.SearchDataTypeSafe.TypeEnum);
            }

            // A color-quality search hit refers to the stored item through ItemOid. For any other
            // search data type the element's own Oid is kept.
            if (previewSearchResult.SearchDataTypeSafe == SearchDataType.ColorQuality)
            {
                oid = previewSearchResult.ItemOid;
            }
        }

        // If neither the parameters nor a search result yielded a folder type, execution stops at
        // this check before anything is loaded.
        Check.NullCheck(folderType, nameof(folderType), nameof(OnExecuteAsync));

        var colorQuality = await colorQualityRepository.GetSingleAsync(oid, cancellationToken).ConfigureAwait(false);

        // The wizard receives the clone built from the loaded color quality, not the loaded
        // instance itself.
        var clone = colorQualityFactory.CreateFromTemplate(colorQuality, null, null);

        await openColorQualityWizardCommand.ExecuteAsync(new ColorQualityWizardOpenFileCommandParameters(clone, parameters.MainViewModel, folderType, false, false), cancellationToken).ConfigureAwait(false);

        return CommandResult.CreateSuccessCommandResult();
    }

    /// <summary>
    /// Context menu parameters for this command. The file download and upload members always return
    /// null.
    /// </summary>
    public class RepeatColorQualityCommandParameters : IContextMenuParameters
    {
        public RepeatColorQualityCommandParameters(IPreviewElement previewElement, IMainViewModel mainViewModel, FolderType folderType, MenuLink menuLink)
        {
            Element = previewElement;
            MainViewModel = mainViewModel;
            FolderType = folderType;
            MenuLink = menuLink;
        }

        public IPreviewElement Element
        {
            get;
        }

        public IMainViewModel MainViewModel
        {
            get;
        }

        public FolderType FolderType
        {
            get;
        }

        public MenuLink MenuLink
        {
            get;
        }

        public FileDownload FileDownload => null;

        public FileUpload FileUpload => null;
    }
}

/*
 * Exports the selected library items or folders to a text file as a context-menu command.
 * OnExecuteAsync resolves the folder type and classifies the first item through ExtractType into
 * an element type and, for folders, a content type. It loads search results into preview elements,
 * then either hands colorant sets to a separate command or serializes the data through the
 * stringifier or the folder exporter. The resulting string is saved as UTF-8 through the UI file
 * service. CanExecute runs the same classification and permission checks through
 * IsExportToFileAllowed without loading any data.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Permissions;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Library.Backend.Abstractions.Enums;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Main.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Standard = Selratia.Domain.DbEntities.SampleAggregate.Standard;

namespace Selratia.Ui.Commands;

public abstract class AbstractExportToFileCommand : BaseCommandAsyncWithBaseResult<ExportToFileCommandParameters>,
    IContextMenuCommand<ExportToFileCommandParameters>
{
    /// <summary>
    /// Decides whether a folder type with a given element type and content type may be exported;
    /// both execution and CanExecute consult it.
    /// </summary>
    private readonly IClipboardPermissionMap clipboardPermissionMap;
    private readonly IFolderWrapperRepository folderWrapperRepository;
    private readonly IColibriUiFileService selratiaUiFileService;
    private readonly IEntityStringifier entityStringifier;
    private readonly IDataBrowserBizService dataBrowserBizService;
    /// <summary>
    /// Takes over every colorant-set export, whether the selection holds colorant sets or folders
    /// of them; its IsEnabled also decides CanExecute for that case.
    /// </summary>
    private readonly ExportColorantSetDsToFileCommand exportColorantSetDsToFileCommand;
    /// <summary>
    /// Exports a whole folder by oid, used for folders of standards, recipes, jobs and substrates.
    /// </summary>
    private readonly IFolderDsExportToFile exportFolderToFile;
    /// <summary>
    /// Used by IsExportToFileAllowed; OnExecuteAsync logs through the inherited Logger instead.
    /// </summary>
    private readonly IColibriLoggerSingleton logger;

    public AbstractExportToFileCommand(IClipboardPermissionMap clipboardPermissionMap,
        IFolderWrapperRepository folderWrapperRepository,
        IColibriLoggerSingleton logger,
        IColibriUiFileService selratiaUiFileService,
        IEntityStringifier entityStringifier,
        ExportColorantSetDsToFileCommand exportColorantSetDsToFileCommand,
        IDataBrowserBizService dataBrowserBizService,
        IObjectFactory objectFactory,
        IFolderDsExportToFile exportFolderToFile) : base(logger, objectFactory)
    {
        this.clipboardPermissionMap = clipboardPermissionMap;
        this.folderWrapperRepository = folderWrapperRepository;
        this.logger = logger;
        this.selratiaUiFileService = selratiaUiFileService;
        this.entityStringifier = entityStringifier;
        this.exportColorantSetDsToFileCommand = exportColorantSetDsToFileCommand;
        this.dataBrowserBizService = dataBrowserBizService;
        this.exportFolderToFile = exportFolderToFile;
    }

    protected override async Task<ICommandResultBase> OnExecuteAsync(ExportToFileCommandParameters parameters,
        CancellationToken cancellationToken)
    {
        // An empty or missing selection fails with an empty message before any lookup or loading.
        if (parameters.Items == null || parameters.Items.Count < 1)
        {
            return new CommandResult(false, LiteralsResx.EMPTY);
        }

        IPreviewSearchResult previewSearchResult =
            parameters.Items.FirstOrDefault() as IPreviewSearchResult;

        FolderType folderType = parameters.FolderType;

        // Without a folder type from the caller, it is derived from the data type of the first
        // item if that item is a search result; otherwise it stays null and ExtractType receives
        // null.
        if (folderType == null && previewSearchResult != null)
        {
            folderType = FolderType.GetFolderType(previewSearchResult.SearchDataTypeSafe.TypeEnum);
        }

        // A single root folder anywhere in the selection stops the whole export.
        if (parameters.Items.IgnoringCast<IPreviewFolder>().Any(i => i.IsRootFolder))
        {
            return new CommandResult(false, LiteralsResx.EMPTY);
        }

        string data;

        // Classification uses the items as passed in, before search results are loaded, so it
        // reflects the first original item.
        ExtractType(out Type type, parameters, folderType, out Type contentType);

        // Search results are turned into loaded preview elements here, while other selections come
        // back unchanged; every later branch works on this list.
        IReadOnlyCollection<IPreviewElement> loadDataAsync =
            await LoadDataAsync(parameters.Items, cancellationToken);

        // Colorant sets, as items or as folder content, go to the dedicated command with the
        // loaded elements and its result is returned as is, so the permission check below is not
        // applied on this path.
        if (type == typeof(ColorantSet) || contentType == typeof(ColorantSet))
        {
            return await exportColorantSetDsToFileCommand.ExecuteAsync(
                    new ExportColorantSetDsToFileCommandParameters(folderType, loadDataAsync,
                        parameters.MainViewModel),
                    cancellationToken)
                .ConfigureAwait(false);
        }

        // A denied permission logs the type pair and returns the no-permission message before
        // anything is loaded from the repository.
        if (!HasExportToFilePermission(folderType, type, contentType))
        {
            Logger.WarnFormat(
                "Copy is not allowed for type " + type?.Name + " and contentType " + contentType?.Name);

            return new CommandResult(false, LiteralsResx.USER_HAS_NO_PERMISSIONS);
        }

        // Every branch below sets objectName and data or throws; objectName becomes the suggested
        // file name.
        string objectName;
        FileDialogFilter filter;

        // Folders of color qualities, report templates or product templates: the wrappers for all
        // selected folder oids are loaded and stringified together, with the last argument true
        // here and false in the item branches.
        if (type == typeof(FolderWrapper)
            && (contentType == typeof(ColorQuality) || contentType == typeof(ColorQualityReportTemplate) ||
                contentType == typeof(ProductTemplate)))
        {
            IEnumerable<Guid> folderOids = loadDataAsync.OfType<IPreviewFolder>().Select(f => f.Oid);
            IList<FolderWrapper> folderWrappers = await folderWrapperRepository
                .GetByFoldersAsync(contentType, folderOids, cancellationToken).ConfigureAwait(false);

            data = entityStringifier.GetStringifiedElements(folderWrappers,
                ClipboardCommandType.ExportToClipboard, parameters.FolderType, true);
            objectName = folderWrappers.FirstOrDefault()?.Name ?? "";
        }
        else if (type == typeof(FolderWrapper) && (contentType == typeof(Standard) || contentType == typeof(Recipe) ||
                                                   contentType == typeof(JobBase) ||
                                                   contentType == typeof(Substrate)))
        {
            // Folders of standards, recipes, jobs or substrates go through the folder exporter
            // instead, and only the first loaded wrapper is exported even when several folders
            // were selected.
            IEnumerable<Guid> folderOids = loadDataAsync.OfType<IPreviewFolder>().Select(f => f.Oid);
            IList<FolderWrapper> folderWrappers = await folderWrapperRepository
                .GetByFoldersAsync(contentType, folderOids, cancellationToken).ConfigureAwait(false);
            if (folderWrappers.Any())
            {
                FolderWrapper folderWrapper = folderWrappers.First();
                // The wrapper's folder type class is mapped back to the DTO enum that the folder
                // exporter takes.
                FolderTypeDtoEnum folderTypeDto = FolderTypeDtoMap.Reverse(folderWrapper.FolderTypeClass);

                // Whenever the exporter invokes the callback, it throws a no-permission error, so
                // the export ends with an exception rather than a failed result.
                data = exportFolderToFile.ExportFolder(folderWrapper.Oid,
                    folderTypeDto,
                    _ => throw new InvalidOperationException(LiteralsResx.USER_HAS_NO_PERMISSIONS));
                objectName = folderWrappers.FirstOrDefault()?.Name ?? "";
            }
            else
            {
                // Finding no wrappers for the selected folders is an error, not an empty file.
                throw new InvalidOperationException("Could not load any folder wrappers");
            }
        }
        else if (type == typeof(ColorQuality) || type == typeof(IPreviewColorQuality))
        {
            // Item exports load the preview elements as full entities and cast them to the entity
            // type before stringifying; the type may be either the entity or its preview
            // interface.
            List<ColorQuality> colorQualities = (await dataBrowserBizService.LoadElementsAsync(loadDataAsync,
                cancellationToken).ConfigureAwait(false)).IgnoringCast<ColorQuality>();
            data = entityStringifier.GetStringifiedElements(colorQualities,
                ClipboardCommandType.ExportToClipboard, parameters.FolderType, false);
            objectName = colorQualities.FirstOrDefault()?.Name ?? "";
        }
        else if (type == typeof(ColorQualityReportTemplate) || type == typeof(IPreviewColorQualityReportTemplate))
        {
            List<ColorQualityReportTemplate> templates = (await dataBrowserBizService
                .LoadElementsAsync(loadDataAsync,
                    cancellationToken).ConfigureAwait(false)).IgnoringCast<ColorQualityReportTemplate>();
            data = entityStringifier.GetStringifiedElements(templates,
                ClipboardCommandType.ExportToClipboard, parameters.FolderType, false);

            objectName = templates.FirstOrDefault()?.Name ?? "";
        }
        else if (type == typeof(ProductTemplate) || type == typeof(IPreviewProductTemplate))
        {
            List<ProductTemplate> templates = (await dataBrowserBizService.LoadElementsAsync(loadDataAsync,
                cancellationToken).ConfigureAwait(false)).IgnoringCast<ProductTemplate>();
            data = entityStringifier.GetStringifiedElements(templates, ClipboardCommandType.ExportToClipboard,
                parameters.FolderType, false);

            objectName = templates.FirstOrDefault()?.Name ?? "";
        }
        else
        {
            // Any other combination, including folders of other content types, throws instead of
            // returning a failed result.
            throw new NotSupportedException("Export to file is not supported for type " + type?.Name);
        }

        // The filter depends on the tree-or-grid flag and on the resolved folder type, which may
        // differ from parameters.FolderType used for stringifying.
        filter = FileDialogFilter.TryGetFromFolderType(parameters.CalledFromTreeButNotFromGrid, folderType);

        // Without a name, the file is called the localized export word, an underscore and the UTC
        // date in yyyy-MM-dd form; with a name, the name alone is used.
        string currentDate = $"{DateTime.UtcNow:yyyy-MM-dd}";
        var fileName =
            string.IsNullOrEmpty(objectName) ? LiteralsResx.EXPORT + "_" + currentDate : objectName;
        // The stream factory encodes the whole string as UTF-8 in memory each time it is called,
        // and the save result maps directly to success or failure.
        bool successful = await selratiaUiFileService.SaveFileAsync(parameters.MainViewModel, filter, fileName,
            () => new System.IO.MemoryStream(Encoding.UTF8.GetBytes(data)));

        return successful ? CommandResult.CreateSuccessCommandResult() : CommandResult.CreateFailedCommandResult("?");
    }

    /// <summary>
    /// Only the first item decides: if it is a search result, every item is cast to a search result
    /// and loaded through the business service, otherwise the input is returned unchanged.
    /// </summary>
    private async Task<IReadOnlyCollection<IPreviewElement>> LoadDataAsync(
        IReadOnlyCollection<IPreviewElement> parametersItems, CancellationToken cancellationToken)
    {
        if (!(parametersItems.FirstOrDefault() is IPreviewSearchResult)) return parametersItems;

        return await dataBrowserBizService.LoadSearchedPreviewElementsAsync(
                parametersItems.Select(i => i as IPreviewSearchResult).ToList() as
                    IReadOnlyCollection<IPreviewSearchResult>,
                cancellationToken);
    }

    /// <summary>
    /// Folders (AbstractFolder or IPreviewFolder) give FolderWrapper as type and the folder type's
    /// content type as contentType, while anything else, including a JobBase that also passes the
    /// folder test, gives the content type as type and null as contentType. Example: a folder whose
    /// folder type maps to Recipe yields (FolderWrapper, Recipe) and takes the folder-exporter
    /// branch; a color quality item yields (ColorQuality, null) and takes an item branch.
    /// </summary>
    private void ExtractType(
        out Type type,
        ExportToFileCommandParameters parameters,
        FolderType folderType,
        out Type contentType)
    {
        IPreviewElement firstItem =
            parameters.Items.FirstOrDefault();

        if ((firstItem is AbstractFolder || firstItem is IPreviewFolder)
            && !(firstItem is JobBase))
        {
            type = typeof(FolderWrapper);
            contentType = entityStringifier.GetContentTypeByFolderType(folderType);
        }
        else
        {
            type = entityStringifier.GetContentTypeByFolderType(folderType);
            contentType = null;
        }
    }

    /// <summary>
    /// Shared by execution and CanExecute so both ask the permission map the same question.
    /// </summary>
    private bool HasExportToFilePermission(FolderType folderType, Type type, Type contentType)
    {
        return clipboardPermissionMap.HasExportPermission(folderType, type, contentType);
    }

    /// <summary>
    /// Mirrors the checks of OnExecuteAsync without loading data and adds a few of its own.
    /// </summary>
    private bool IsExportToFileAllowed(ExportToFileCommandParameters parameters)
    {
        IPreviewSearchResult previewSearchResult =
            parameters.Items?.FirstOrDefault() as IPreviewSearchResult;

        FolderType folderType = parameters.FolderType;

        if (folderType == null && previewSearchResult != null)
        {
            folderType = FolderType.GetFolderType(previewSearchResult.SearchDataTypeSafe.TypeEnum);
        }

        // A folder type that cannot be resolved disables the command.
        if (folderType == null || parameters.Items == null || parameters.Items.Count < 1)
        {
            return false;
        }

        // Calls from the grid export single items, so folder types that the import command lists
        // as lacking item file support are disabled there; calls from the tree are not affected.
        if (!parameters.CalledFromTreeButNotFromGrid &&
            AbstractImportFromFileCommand.FolderTypesWithoutItemFileSupport.Contains(folderType.Enum))
        {
            logger.DebugFormat("Exporting files for type '{0}' as item is not supported.", folderType);
            return false;
        }

        List<IPreviewFolder> items = parameters.Items.IgnoringCast<IPreviewFolder>();
        // Folders of colorant sets are disabled here, while colorant-set items fall through to the
        // dedicated command's IsEnabled below.
        if (items.Count > 0 && folderType == FolderType.ColorantSet)
        {
            return false;
        }

        if (items.Any(i => i.IsRootFolder))
        {
            return false;
        }

        ExtractType(out Type type, parameters, folderType, out Type contentType);

        if (type == typeof(ColorantSet) || contentType == typeof(ColorantSet))
        {
            // For colorant sets, availability follows the dedicated command's IsEnabled instead of
            // the permission map.
            return exportColorantSetDsToFileCommand.IsEnabled;
        }

        return HasExportToFilePermission(folderType, type, contentType);
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.ExportToFileColibriCommand;


    /// <summary>
    /// Context-menu check for enabling the command; it only evaluates IsExportToFileAllowed.
    /// </summary>
    public bool CanExecute(ExportToFileCommandParameters contextMenuParameters)
    {
        return IsExportToFileAllowed(contextMenuParameters);
    }
}

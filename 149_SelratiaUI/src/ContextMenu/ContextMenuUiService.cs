/*
 * Builds the right-click context menu for a library browser and runs whichever entry the user
 * picks. InitContextMenu assembles a MenuBranch of MenuGroups, each holding ContextMenuItems that
 * pair a parameters object built from the current items, folder type and view models with an
 * injected command and that command's Identifier. When an entry is chosen,
 * ExecuteContextMenuCommandsAsync receives only its string id. It compares the id with each
 * command's Identifier in a fixed order and rebuilds fresh parameters from the DataViewModel's
 * current selection and folder, rather than reusing the ones stored in the menu. Ids it does not
 * recognise go to ExecuteColorQualityContextMenuCommandsAsync, and an id left unmatched there ends
 * in an InvalidOperationException.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Commands;
using Selratia.Ui.Data.ViewModels;
using Selratia.Ui.Hub.Services;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Main.Models;
using Selratia.Ui.Modal;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.Modal.Services;
using Selratia.Ui.Toastr;
using Selratia.Ui.Utilities;
using ObriLin.Core;
using ObriLin.Core.MessageBox;
using ObriLin.Core.Node;
using Time = Selratia.Framework.Time;

namespace Selratia.Ui.ContextMenu;

/// <summary>
/// Holds no per-call state beyond its injected commands and services, so one instance can serve
/// repeated menu builds and executions. The command instances stored here are the same objects
/// whose Identifier values link a built menu item to its branch in the dispatcher.
/// </summary>
public class ContextMenuUiService
{
    /// <summary>
    /// Used only in the background delete task, to record a failed delete result and to report
    /// exceptions.
    /// </summary>
    private readonly IColibriLogger log;
    private readonly CopyCommand copyCommand;
    private readonly CutCommand cutCommand;
    private readonly ExportToClipboardCommand exportToClipboardCommand;
    private readonly DeleteCommand deleteCommand;
    private readonly OpenElementCommand openElementCommand;
    private readonly ShowInFolderCommand showInFolderCommand;
    private readonly QuickColorQualityJobFromDefaultTemplateCommand quickColorQualityJobFromDefaultTemplateCommand;
    private readonly PreQuickColorQualityJobFromTemplateCommand preQuickColorQualityJobFromTemplateCommand;
    /// <summary>
    /// Held through an interface rather than a concrete class, which is why its Identifier is read
    /// through a cast to ICommand when the menu is built.
    /// </summary>
    private readonly IQuickColorQualityCorrectionJobCommand quickColorQualityCorrectionJobCommand;
    private readonly QuickCreateReportFromColorQualityContextMenuCommand quickCreateReportFromColorQualityContextMenuCommand;
    private readonly QuickCreateReportFromColorQualityReportTemplateContextMenuCommand quickCreateReportFromColorQualityReportTemplateContextMenuCommand;
    private readonly RepeatColorQualityCommand repeatColorQualityCommand;
    private readonly SaveColorQualityJobAsTemplateCommand saveColorQualityJobAsTemplateCommand;
    private readonly ILibraryUiService libraryUiService;
    private readonly IDataBrowserBizService dataBrowserBizService;
    private readonly ExportItemToFileCommand exportToFileCommand;
    private readonly ImportItemFromFileCommand importFromFileCommand;
    private readonly PrePasteCommand prePasteCommand;
    private readonly PreRenameElementCommand preRenameElementCommand;
    private readonly ExportReportTemplateDsToClipboardCommand exportReportTemplateDsToClipboardCommand;
    private readonly PasteReportTemplateDsFromClipboardCommand pasteReportTemplateDsFromClipboardCommand;
    private readonly PushRecipeToHubCommand pushRecipeToHubCommand;
    private readonly PushRecipeToHubAndForwardCommand pushRecipeToHubAndForwardCommand;
    private readonly PushRecipeToHubAndAssignCommand pushRecipeToHubAndAssignCommand;
    private readonly PushProductToHubCommand pushProductToHubCommand;
    private readonly PushStandardToHubCommand pushStandardToHubCommand;
    private readonly PushStandardToHubAndForwardCommand pushStandardToHubAndForwardCommand;
    private readonly PushStandardToHubWithNewCollectionCommand pushStandardToHubWithNewCollectionCommand;
    private readonly PushAndForwardRecipeAndShadePhysicalCommand pushAndForwardRecipeAndShadePhysicalCommand;
    private readonly PushAndForwardRecipeAndShadeStandardCommand pushAndForwardRecipeAndShadeStandardCommand;
    private readonly GenerateLinkCommand generateLinkCommand;
    private readonly PreBrandSaveAsCommand preBrandSaveAsCommand;
    /// <summary>
    /// Supplies a new PermissionCheck each time the repeat menu entry is built, so permission is
    /// evaluated afresh for every menu.
    /// </summary>
    private readonly IObjectFactory objectFactory;



    /// <summary>
    /// Stores every dependency as given, with no null checks. The parameter order differs from the
    /// field declaration order, so a new command must be added as a parameter, a field and an
    /// assignment.
    /// </summary>
    public ContextMenuUiService(
        IColibriLogger log,
        CopyCommand copyCommand,
        CutCommand cutCommand,
        ExportToClipboardCommand exportToClipboardCommand,
        DeleteCommand deleteCommand,
        OpenElementCommand openElementCommand,
        ShowInFolderCommand showInFolderCommand,
        PrePasteCommand prePasteCommand,
        PreRenameElementCommand preRenameElementCommand,
        QuickColorQualityJobFromDefaultTemplateCommand quickColorQualityJobFromDefaultTemplateCommand,
        PreQuickColorQualityJobFromTemplateCommand preQuickColorQualityJobFromTemplateCommand,
        IQuickColorQualityCorrectionJobCommand quickColorQualityCorrectionJobCommand,
        QuickCreateReportFromColorQualityContextMenuCommand quickCreateReportFromColorQualityContextMenuCommand,
        QuickCreateReportFromColorQualityReportTemplateContextMenuCommand
            quickCreateReportFromColorQualityReportTemplateContextMenuCommand,
        ILibraryUiService libraryUiService,
        RepeatColorQualityCommand repeatColorQualityCommand,
        ExportReportTemplateDsToClipboardCommand exportReportTemplateDsToClipboardCommand,
        PasteReportTemplateDsFromClipboardCommand pasteReportTemplateDsFromClipboardCommand,
        IDataBrowserBizService dataBrowserBizService,
        ExportItemToFileCommand exportToFileCommand,
        ImportItemFromFileCommand importFromFileCommand,
        PreBrandSaveAsCommand preBrandSaveAsCommand,
        PushAndForwardRecipeAndShadeStandardCommand pushAndForwardRecipeAndShadeStandardCommand,
        PushAndForwardRecipeAndShadePhysicalCommand pushAndForwardRecipeAndShadePhysicalCommand,
        SaveColorQualityJobAsTemplateCommand saveColorQualityJobAsTemplateCommand,
        PushProductToHubCommand pushProductToHubCommand,
        PushStandardToHubCommand pushStandardToHubCommand,
        PushStandardToHubWithNewCollectionCommand pushStandardToHubWithNewCollectionCommand,
        PushStandardToHubAndForwardCommand pushStandardToHubAndForwardCommand,
        PushRecipeToHubCommand pushRecipeToHubCommand,
        PushRecipeToHubAndForwardCommand pushRecipeToHubAndForwardCommand,
        PushRecipeToHubAndAssignCommand pushRecipeToHubAndAssignCommand,
        GenerateLinkCommand generateLinkCommand,
        IObjectFactory objectFactory)
    {
        this.log = log;
        this.copyCommand = copyCommand;
        this.cutCommand = cutCommand;
        this.exportToClipboardCommand = exportToClipboardCommand;
        this.deleteCommand = deleteCommand;
        this.openElementCommand = openElementCommand;
        this.showInFolderCommand = showInFolderCommand;
        this.prePasteCommand = prePasteCommand;
        this.preRenameElementCommand = preRenameElementCommand;
        this.quickColorQualityJobFromDefaultTemplateCommand = quickColorQualityJobFromDefaultTemplateCommand;
        this.preQuickColorQualityJobFromTemplateCommand = preQuickColorQualityJobFromTemplateCommand;
        this.quickColorQualityCorrectionJobCommand = quickColorQualityCorrectionJobCommand;
        this.quickCreateReportFromColorQualityContextMenuCommand = quickCreateReportFromColorQualityContextMenuCommand;
        this.quickCreateReportFromColorQualityReportTemplateContextMenuCommand =
            quickCreateReportFromColorQualityReportTemplateContextMenuCommand;
        this.libraryUiService = libraryUiService;
        this.repeatColorQualityCommand = repeatColorQualityCommand;
        this.exportReportTemplateDsToClipboardCommand = exportReportTemplateDsToClipboardCommand;
        this.pasteReportTemplateDsFromClipboardCommand = pasteReportTemplateDsFromClipboardCommand;
        this.dataBrowserBizService = dataBrowserBizService;
        this.exportToFileCommand = exportToFileCommand;
        this.importFromFileCommand = importFromFileCommand;
        this.preBrandSaveAsCommand = preBrandSaveAsCommand;
        this.pushAndForwardRecipeAndShadePhysicalCommand = pushAndForwardRecipeAndShadePhysicalCommand;
        this.pushAndForwardRecipeAndShadeStandardCommand = pushAndForwardRecipeAndShadeStandardCommand;
        this.saveColorQualityJobAsTemplateCommand = saveColorQualityJobAsTemplateCommand;
        this.pushProductToHubCommand = pushProductToHubCommand;
        this.pushStandardToHubCommand = pushStandardToHubCommand;
        this.pushStandardToHubWithNewCollectionCommand = pushStandardToHubWithNewCollectionCommand;
        this.pushStandardToHubAndForwardCommand = pushStandardToHubAndForwardCommand;
        this.pushRecipeToHubCommand = pushRecipeToHubCommand;
        this.pushRecipeToHubAndForwardCommand = pushRecipeToHubAndForwardCommand;
        this.pushRecipeToHubAndAssignCommand = pushRecipeToHubAndAssignCommand;
        this.generateLinkCommand = generateLinkCommand;
        this.objectFactory=objectFactory;
    }


    /// <summary>
    /// Returns the full menu for the current selection. The default groups always come first, and
    /// the colour-quality report group is appended only when
    /// InitContextMenuColorQualityGroupSpecial accepts the selection.
    /// </summary>
    public MenuBranch InitContextMenu(IModalStackProviderAndMainViewModel mainViewModel,
        IDataViewModel dataViewModel,
        bool multiSelectActive,
        Guid? currentFolderOid,
        FolderType folderType,
        IReadOnlyCollection<IPreviewElement> items,
        RamphastosMessageBox messageBox,
        ICustomModalDialogProvider customModalDialogProvider)
    {
        // The default groups come back as a mutable list, so the optional special group can be
        // appended to them.
        IList<MenuGroup> menuGroups =
            InitDefaultContextMenu(mainViewModel, dataViewModel, currentFolderOid, folderType, items, messageBox,
                customModalDialogProvider);
        // Null means the selection does not qualify for the quick-report entries, and then no
        // empty group is added.
        MenuGroup? menuGroupSpecial = InitContextMenuColorQualityGroupSpecial(mainViewModel, items);
        if (menuGroupSpecial != null)
        {
            menuGroups.Add(menuGroupSpecial);
        }

        // The root branch is keyed "ContextMenu" and its title delegate returns an empty string,
        // so only the groups carry visible content.
        return new MenuBranch("ContextMenu", () => "", menuGroups);
    }

    /// <summary>
    /// Creates the groups in display order: paste, open/repeat/save-as-template, show-in-folder,
    /// recipe pushes, product push, link, standard pushes, correction job, brand save-as, quick
    /// jobs, clipboard, file import/export, and delete/rename. Every item except the repeat entry
    /// is created whatever the selection holds. The parameters captured here are shown with the
    /// menu, but execution rebuilds its own parameters from the DataViewModel.
    /// </summary>
    private List<MenuGroup> InitDefaultContextMenu(IModalStackProviderAndMainViewModel mainViewModel,
        IDataViewModel dataViewModel,
        Guid? currentFolderOid,
        FolderType folderType,
        IReadOnlyCollection<IPreviewElement> items,
        RamphastosMessageBox messageBox,
        ICustomModalDialogProvider customModalDialogProvider)
    {
        // Collection-expression syntax gives an empty List<MenuGroup>, which the caller later
        // extends.
        List<MenuGroup> menuGroups = [];

        // Paste targets the current folder. When there is no current folder, Guid.Empty is passed
        // as the folder id instead of null.
        menuGroups.Add(new MenuGroup([..new List<MenuNode>
        {
            // The final false is the same flag the dispatcher passes when it executes paste, so a
            // menu item and its executed command agree on it.
            new ContextMenuItem<PrePasteCommandParameters>(
                new PrePasteCommandParameters(currentFolderOid ?? Guid.Empty, folderType,
                    customModalDialogProvider, mainViewModel, dataViewModel, false), prePasteCommand, prePasteCommand.Identifier),
            new ContextMenuItem<PasteReportTemplateDsFromClipboardCommandParameters>(
                new PasteReportTemplateDsFromClipboardCommandParameters(mainViewModel, messageBox,
                    currentFolderOid ?? Guid.Empty), pasteReportTemplateDsFromClipboardCommand,
                pasteReportTemplateDsFromClipboardCommand.Identifier)
        }]));
        // Spreading the filtered list lets a null node, which the repeat helper returns when
        // permission is denied, drop out of the group instead of reaching the menu.
        menuGroups.Add(new MenuGroup([..new List<MenuNode>
            {
                // The open entry receives the whole selection, so several elements can be opened
                // at once.
                new ContextMenuItem<OpenPreviewElementsCommandParameters>(
                    new OpenPreviewElementsCommandParameters(items, mainViewModel, folderType), openElementCommand,
                    openElementCommand.Identifier),
                GetRepeatColorQualityMenuNodeWithPermission(items, mainViewModel, folderType, repeatColorQualityCommand),
                new ContextMenuItem<SaveColorQualityJobAsTemplateCommand.SaveColorQualityJobAsTemplateCommandParameters>(
                    new SaveColorQualityJobAsTemplateCommand.SaveColorQualityJobAsTemplateCommandParameters(
                        items.FirstOrDefault(),
                        folderType, mainViewModel, null,
                        (items.FirstOrDefault() as IPreviewColorQuality)?.Name), saveColorQualityJobAsTemplateCommand,
                    saveColorQualityJobAsTemplateCommand.Identifier),
            }
            .Where(i => i != null)]));
        // The DataViewModel is passed with an as-cast, so a view model of another concrete type
        // yields a null argument rather than an exception.
        menuGroups.Add(new MenuGroup([..new List<MenuNode>
            {
                new ContextMenuItem<ShowInFolderCommandParameters>(
                    new ShowInFolderCommandParameters(items, mainViewModel, dataViewModel as DataViewModel), showInFolderCommand,
                    showInFolderCommand.Identifier)
            }
            .Where(i => i != null)]));
        // Every recipe push here uses Guid.Empty as its folder id. The physical and standard
        // push-and-forward variants share one parameter type and differ only in the trailing
        // boolean, true for physical and false for standard.
        menuGroups.Add(new MenuGroup([
            new ContextMenuItem<PushRecipeToHubCommandParameters>(
                new PushRecipeToHubCommandParameters(items, Guid.Empty, folderType, mainViewModel), pushRecipeToHubCommand,
                pushRecipeToHubCommand.Identifier),
            new ContextMenuItem<PushRecipeToHubCommandParameters>(
                new PushRecipeToHubCommandParameters(items, Guid.Empty, folderType, mainViewModel), pushRecipeToHubAndForwardCommand,
                pushRecipeToHubAndForwardCommand.Identifier),
            new ContextMenuItem<PushAndAssignRecipesCommandParameters>(
                new PushAndAssignRecipesCommandParameters(items, Guid.Empty, folderType, mainViewModel, mainViewModel,
                    mainViewModel), pushRecipeToHubAndAssignCommand,
                pushRecipeToHubAndAssignCommand.Identifier),
            new ContextMenuItem<SendRecipeToDestinationParameters>(
                new SendRecipeToDestinationParameters(mainViewModel, mainViewModel, mainViewModel,
                    items, Guid.Empty, folderType, true), pushAndForwardRecipeAndShadePhysicalCommand,
                pushAndForwardRecipeAndShadePhysicalCommand.Identifier),
            new ContextMenuItem<SendRecipeToDestinationParameters>(
                new SendRecipeToDestinationParameters(mainViewModel, mainViewModel, mainViewModel,
                    items, Guid.Empty, folderType, false), pushAndForwardRecipeAndShadeStandardCommand,
                pushAndForwardRecipeAndShadeStandardCommand.Identifier)
        ]));
        // The product push takes the message box so the command can ask the user questions
        // directly.
        menuGroups.Add(new MenuGroup([
            new ContextMenuItem<PushProductToHubCommandParameters>(
                new PushProductToHubCommandParameters(items, folderType, mainViewModel,
                    mainViewModel, messageBox),
                pushProductToHubCommand,
                pushProductToHubCommand.Identifier)
        ]));

        // The link entry receives the whole selection together with the folder type.
        menuGroups.Add(new MenuGroup([
            new ContextMenuItem<GenerateLinkCommandParameters>(
                new GenerateLinkCommandParameters(items, folderType,
                    mainViewModel),
                generateLinkCommand,
                generateLinkCommand.Identifier)
        ]));
        // All three standard-push items use Guid.Empty as the target id, and push-to-hub and
        // push-and-forward share one parameter type and differ only in the command instance.
        menuGroups.Add(new MenuGroup([
            new ContextMenuItem<PushStandardToNewCollectionCommandParameters>(
                new PushStandardToNewCollectionCommandParameters(items, folderType, mainViewModel,
                    mainViewModel, messageBox, Guid.Empty),
                pushStandardToHubWithNewCollectionCommand,
                pushStandardToHubWithNewCollectionCommand.Identifier),
            new ContextMenuItem<PushStandardToHubCommandParameters>(
                new PushStandardToHubCommandParameters(items, folderType, mainViewModel,
                    mainViewModel, Guid.Empty, mainViewModel), pushStandardToHubCommand,
                pushStandardToHubCommand.Identifier),
            new ContextMenuItem<PushStandardToHubCommandParameters>(
                new PushStandardToHubCommandParameters(items, folderType, mainViewModel,
                    mainViewModel, Guid.Empty, mainViewModel), pushStandardToHubAndForwardCommand,
                pushStandardToHubAndForwardCommand.Identifier),
        ]));
        // Wrapped in a filtered list like the other groups, although the single item built here is
        // never null.
        menuGroups.Add(new MenuGroup([
            ..new List<MenuNode>
            {
                // The correction job gets plain open-preview parameters rather than
                // ContextMenuCommandParameters, unlike the two quick-job entries below.
                new ContextMenuItem<OpenPreviewElementsCommandParameters>(
                    new OpenPreviewElementsCommandParameters(items, mainViewModel, folderType),
                    quickColorQualityCorrectionJobCommand,
                    ((ICommand)quickColorQualityCorrectionJobCommand).Identifier),
            }.Where(i => i != null)
        ]));
        // Brand save-as works on the first selected element only. The main and data view models
        // are passed with as-casts, so a mismatched type yields null arguments.
        menuGroups.Add(new MenuGroup([
            new ContextMenuItem<PreBrandSaveAsCommand.PreBrandSaveAsCommandParameters>(
                new PreBrandSaveAsCommand.PreBrandSaveAsCommandParameters(
                    items.FirstOrDefault(), currentFolderOid ?? Guid.Empty, mainViewModel as RamphastosViewModel, dataViewModel,
                    dataViewModel as Selratia.Ui.Toastr.IToastProvider), preBrandSaveAsCommand,
                preBrandSaveAsCommand.Identifier)
        ]));
        // Both quick-job entries come from the shared helper, which stamps each command's own
        // Identifier into its parameters.
        menuGroups.Add(new MenuGroup([
            ..new List<MenuNode>
            {
                GetContextMenuNode(items, mainViewModel, folderType, quickColorQualityJobFromDefaultTemplateCommand),
                GetContextMenuNode(items, mainViewModel, folderType, preQuickColorQualityJobFromTemplateCommand)
            }
            .Where(i => i != null)
        ]));

        // Cut, copy, generic clipboard export and report-template clipboard export share one
        // group. Cut's parameters carry no view model, while the others need the main view model
        // for dialogs.
        menuGroups.Add(new MenuGroup([new ContextMenuItem<CutCommand.Parameters>(
                new CutCommand.Parameters(items, folderType), cutCommand, cutCommand.Identifier),
            new ContextMenuItem<CopyCommand.Parameters>(
                new CopyCommand.Parameters(items, folderType, mainViewModel),
                copyCommand, copyCommand.Identifier),
            new ContextMenuItem<ExportToClipboardCommand.Parameters>(
                new ExportToClipboardCommand.Parameters(items, folderType, mainViewModel, mainViewModel), exportToClipboardCommand,
                exportToClipboardCommand.Identifier),
            new ContextMenuItem<ExportReportTemplateDsToClipboardCommandParameters>(
                new ExportReportTemplateDsToClipboardCommandParameters(mainViewModel, items), exportReportTemplateDsToClipboardCommand,
                exportReportTemplateDsToClipboardCommand.Identifier)
            ]
        ));
        // The export flag here is false, but execution passes true, so the menu's stored
        // parameters and the ones actually executed differ in that argument. Import targets the
        // current folder, or Guid.Empty when there is none.
        menuGroups.Add(new MenuGroup([new ContextMenuItem<ExportToFileCommandParameters>(
                new ExportToFileCommandParameters(items, folderType, mainViewModel, false), exportToFileCommand,
                exportToFileCommand.Identifier),
            new ContextMenuItem<ImportFromFileCommandParameters>(
                new ImportFromFileCommandParameters(currentFolderOid ?? Guid.Empty, folderType, customModalDialogProvider,
                    mainViewModel, false), importFromFileCommand, importFromFileCommand.Identifier)
        ]));

        // Delete receives the main view model's current view model and Guid.Empty as toast id,
        // while execution builds its own parameters with a real toast id. Rename acts on the first
        // selected element only.
        menuGroups.Add(new MenuGroup([
            new ContextMenuItem<DeleteCommandParameters>(
                new DeleteCommandParameters(items, mainViewModel.CurrentViewModel, folderType, Guid.Empty), deleteCommand,
                deleteCommand.Identifier),
            new ContextMenuItem<PreRenameElementCommandParameters>(
                new PreRenameElementCommandParameters(items.FirstOrDefault(), folderType, dataViewModel, mainViewModel),
                preRenameElementCommand,
                preRenameElementCommand.Identifier)
        ]));
        // The returned list is owned by the caller, which may append the special group to it.
        return menuGroups;
    }

    /// <summary>
    /// Wraps any command that takes ContextMenuCommandParameters. The command's Identifier is
    /// copied into the parameters as well as the menu item, so the executed command can tell which
    /// entry invoked it.
    /// </summary>
    private ContextMenuItem<ContextMenuCommandParameters>? GetContextMenuNode(IReadOnlyCollection<IPreviewElement> items,
        IModalStackProviderAndMainViewModel mainViewModel,
        FolderType folderType,
        Selratia.Ui.Interfaces.IContextMenuCommand<ContextMenuCommandParameters> command)
    {
        return new ContextMenuItem<ContextMenuCommandParameters>(
            new ContextMenuCommandParameters(items, mainViewModel, folderType, command.Identifier), command,
            command.Identifier);
    }

    /// <summary>
    /// Builds the repeat-job entry only when it may be used, and otherwise returns null for the
    /// caller to filter out.
    /// </summary>
    private ContextMenuItem<RepeatColorQualityCommand.RepeatColorQualityCommandParameters>?
        GetRepeatColorQualityMenuNodeWithPermission(IReadOnlyCollection<IPreviewElement> items,
            IModalStackProviderAndMainViewModel mainViewModel,
            FolderType folderType,
            Selratia.Ui.Interfaces.IContextMenuCommand<RepeatColorQualityCommand.RepeatColorQualityCommandParameters> command)
    {
        // The as-cast targets the ColorQuality entity type. A preview element of another type, or
        // an empty selection, gives null here.
        ColorQuality? previewElement = items.FirstOrDefault() as ColorQuality;
        ContextMenuItem<RepeatColorQualityCommand.RepeatColorQualityCommandParameters>? node = null;
        // A fresh PermissionCheck is requested from the factory on every menu build rather than
        // cached.
        PermissionCheck permissionCheck = objectFactory.Create<PermissionCheck>();
        // A null element skips the permission check and the entry is shown. For example, with an
        // empty selection the node is still created and its parameters hold a null element.
        if (previewElement == null || permissionCheck.JobTypeCanBeStarted(previewElement))
        {
            // A null folder type falls back to FolderType.ColorQuality, so the repeat command
            // always receives a folder type.
            node = new ContextMenuItem<RepeatColorQualityCommand.RepeatColorQualityCommandParameters>(
                new RepeatColorQualityCommand.RepeatColorQualityCommandParameters(items.FirstOrDefault(), mainViewModel,
                    folderType ?? FolderType.ColorQuality, null), command,
                command.Identifier);
        }

        // Null only when the first item is a ColorQuality and JobTypeCanBeStarted returned false.
        return node;
    }

    /// <summary>
    /// Decides whether the two quick-report entries are offered, based only on the first item and
    /// the item count.
    /// </summary>
    private MenuGroup? InitContextMenuColorQualityGroupSpecial(IMainViewModel mainViewModel,
        IReadOnlyCollection<IPreviewElement> items)
    {
        // Because && binds tighter than ||, the condition reads (exactly one item and it is an
        // IPreviewColorQuality) or (the first item is an IPreviewSearchResult). For example, three
        // items led by a search result qualify, while two colour-quality items do not.
        if (items.Count == 1 && items.FirstOrDefault() is IPreviewColorQuality ||
            items.FirstOrDefault() is IPreviewSearchResult)
        {
            // Both report entries act on this first element alone, even when several search
            // results are selected.
            var element = items.FirstOrDefault();
            return new MenuGroup(new List<MenuNode>
            {
                new ContextMenuItem<QuickCreateReportFromColorQualityContextMenuCommandParameters>(
                    new QuickCreateReportFromColorQualityContextMenuCommandParameters(element),
                    quickCreateReportFromColorQualityContextMenuCommand,
                    quickCreateReportFromColorQualityContextMenuCommand.Identifier),
                new ContextMenuItem<QuickCreateReportFromColorQualityReportTemplateContextMenuCommandParameters>(
                    new QuickCreateReportFromColorQualityReportTemplateContextMenuCommandParameters(mainViewModel, element),
                    quickCreateReportFromColorQualityReportTemplateContextMenuCommand,
                    quickCreateReportFromColorQualityReportTemplateContextMenuCommand.Identifier)
            });
        }

        // Null tells InitContextMenu to add no special group.
        return null;
    }


    /// <summary>
    /// Dispatches a chosen menu id to its command. Each branch compares itemId with a command
    /// Identifier in order, and the first match runs and returns. The parameters are rebuilt from
    /// the DataViewModel's SelectedElementsForPreview and CurrentSelectedFolder at call time, and
    /// the view models passed in are used for dialogs. Any exception is written to the console and
    /// rethrown unchanged.
    /// </summary>
    public async Task<ICommandResultBase> ExecuteContextMenuCommandsAsync(string? itemId,
        Ui.Interfaces.IModalStackProviderAndMainViewModel mainViewModel,
        DataViewModel dataViewModel, RamphastosMessageBox messageBox,
        ICustomModalDialogProvider customModalDialogProvider,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // Validates the DataViewModel first, since nearly every branch reads its selection or
            // current folder.
            Check.ArgumentNullCheck(dataViewModel, nameof(dataViewModel), nameof(ExecuteContextMenuCommandsAsync));
            // The linked source is cancelled either by the caller's token or by the toast cancel
            // callbacks below. Only the branches that pass cancellationTokenSource.Token, not
            // cancellationToken, can be stopped from the toast.
            var cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);

            // Paste reads the current folder's Oid and FolderTypeClass directly, so it expects a
            // folder to be selected.
            if (itemId.Equals(prePasteCommand.Identifier))
            {
                // Creates a blocking information toast at step 1 of 2 whose cancel action cancels
                // the linked source. The returned Guid identifies the toast for the progress
                // update after the command.
                Guid toastr = await dataViewModel.CreateToastrAsync(LiteralsResx.PastingElements, LiteralsResx.PASTING, ToastrTypeEnum.Information, ToastrMessageTypeEnum.Blocking, 2, 1, () => cancellationTokenSource.Cancel()).ConfigureAwait(false);
                // Waits for the loading animation using the caller's token rather than the linked
                // one. ConfigureAwait(true) resumes on the captured context before the command
                // runs.
                await Time.SleepService.WaitForLoadingAnimationAsync(cancellationToken).ConfigureAwait(true);
                // The modal provider and main view model come from the DataViewModel's Root
                // through as-casts, not from the method's arguments. A Root of another type
                // therefore hands null to the command.
                var commandResult = await prePasteCommand.ExecuteAsync(
                    new PrePasteCommandParameters(dataViewModel.CurrentSelectedFolder.Oid, dataViewModel.CurrentSelectedFolder.FolderTypeClass,
                        ((RamphastosObject)dataViewModel).Root as ICustomModalDialogProvider,
                        ((RamphastosObject)dataViewModel).Root as IMainViewModel, dataViewModel, false),
                    cancellationTokenSource.Token).ConfigureAwait(false);
                // Marks the toast 2 of 2 and appends DONE to the message.
                await dataViewModel.UpdateToastrProgressAsync(toastr, LiteralsResx.PastingElements + " " + LiteralsResx.DONE, 2, 2).ConfigureAwait(false);
                return commandResult;
            }

            // Open asks the library UI service to build its parameters from the selection, Root
            // and current folder type. A missing folder gives a null folder type.
            if (itemId.Equals(openElementCommand.Identifier))
            {
                await Time.SleepService.WaitForLoadingAnimationAsync(cancellationToken).ConfigureAwait(true);
                var openPreviewElementsCommandParameters = libraryUiService.CreateOpenPreviewElementsCommandParameters(
                    dataViewModel.SelectedElementsForPreview, ((RamphastosObject)dataViewModel).Root
                        as Selratia.Ui.Interfaces.IModalStackProviderAndMainViewModel,dataViewModel.CurrentSelectedFolder?.FolderTypeClass);
                return await openElementCommand
                    .ExecuteAsync(
                        openPreviewElementsCommandParameters, cancellationToken)
                    .ConfigureAwait(false);
            }

            // Show-in-folder follows the same pattern as open, but also passes the DataViewModel
            // so the command can navigate.
            if (itemId.Equals(showInFolderCommand.Identifier))
            {
                await Time.SleepService.WaitForLoadingAnimationAsync(cancellationToken).ConfigureAwait(true);
                var commandParams = libraryUiService.CreateShowInFolderCommandParameters(
                    dataViewModel.SelectedElementsForPreview
                    , ((RamphastosObject)dataViewModel).Root
                        as Selratia.Ui.Interfaces.IModalStackProviderAndMainViewModel, dataViewModel.CurrentSelectedFolder?.FolderTypeClass,
                    dataViewModel);
                return await showInFolderCommand
                    .ExecuteAsync(
                        commandParams, cancellationToken)
                    .ConfigureAwait(false);
            }

            // Repeat runs on the first selected element with the caller's main view model. A null
            // folder type is passed through as null, unlike the ColorQuality fallback used when
            // the menu is built.
            if (itemId.Equals(repeatColorQualityCommand.Identifier))
            {
                await Time.SleepService.WaitForLoadingAnimationAsync(cancellationToken).ConfigureAwait(true);
                var commandParams =
                    new RepeatColorQualityCommand.RepeatColorQualityCommandParameters(dataViewModel.SelectedElementsForPreview.FirstOrDefault(),
                        mainViewModel, dataViewModel.CurrentSelectedFolder?.FolderTypeClass, null);
                return await repeatColorQualityCommand
                    .ExecuteAsync(commandParams, cancellationToken)
                    .ConfigureAwait(false);
            }

            // The only branch that compares with == instead of Equals. The result is the same for
            // strings and also tolerates a null itemId.
            if (itemId == saveColorQualityJobAsTemplateCommand.Identifier)
            {
                // Delegates to a helper that rebuilds the save-as-template parameters from the
                // current selection.
                return await SaveJobAsTemplateAsync(mainViewModel, dataViewModel, cancellationToken);
            }

            // Copy runs only when both a selection and a current folder exist. Otherwise it
            // returns an unsuccessful CommandResult instead of throwing.
            if (itemId.Equals(copyCommand.Identifier))
            {
                if (dataViewModel.SelectedElementsForPreview != null && dataViewModel.CurrentSelectedFolder != null)
                {
                    var count = dataViewModel.SelectedElementsForPreview.Count;
                    // The toast text formats the selection count into CopyingNElements. For
                    // example, 4 selected items put 4 in the message, shown at step 1 of 2.
                    Guid toastrOid = await dataViewModel.CreateToastrAsync(
                        string.Format(LiteralsResx.CopyingNElements, count), LiteralsResx.Copying, ToastrTypeEnum.Information, ToastrMessageTypeEnum.Blocking, 2, 1,
                        () => cancellationTokenSource.Cancel()).ConfigureAwait(false);
                    // The loading overlay and ShowNotLoading bracket the command. If the command
                    // throws, the catch block rethrows without calling ShowNotLoading, so the
                    // overlay stays on.
                    dataViewModel.ShowLoading(LiteralsResx.Copying);
                    var commandResult = await copyCommand.ExecuteAsync(
                        new CopyCommand.Parameters(dataViewModel.SelectedElementsForPreview,
                            dataViewModel.CurrentSelectedFolder.FolderTypeClass, mainViewModel),
                        cancellationTokenSource.Token).ConfigureAwait(false);
                    // Runs only after a normal return from the copy command.
                    dataViewModel.ShowNotLoading();
                    await dataViewModel.UpdateToastrProgressAsync(toastrOid, string.Format(LiteralsResx.CopyingNElements, count) + " " + LiteralsResx.DONE, 2, 2).ConfigureAwait(false);
                    return commandResult;
                }

                // Reached when the selection or current folder is null, and reports failure with
                // the EMPTY text.
                return new CommandResult(false, LiteralsResx.EMPTY);
            }

            // Cut needs only a selection, not a folder, because its folder type may be null.
            if (itemId.Equals(cutCommand.Identifier))
            {
                if (dataViewModel.SelectedElementsForPreview != null)
                {
                    int count = dataViewModel.SelectedElementsForPreview.Count;
                    Guid toastrOid = await dataViewModel.CreateToastrAsync(
                        string.Format(LiteralsResx.CuttingNElements, count), LiteralsResx.Cutting, ToastrTypeEnum.Information, ToastrMessageTypeEnum.Blocking, 2, 1,
                        () => cancellationTokenSource.Cancel()).ConfigureAwait(false);
                    dataViewModel.ShowLoading(LiteralsResx.Cutting);
                    // Cut runs through a helper that passes CancellationToken.None, so neither the
                    // caller's token nor the toast's cancel action reaches the cut command.
                    var commandResult =
                        await CutSelectedElementsAsync(dataViewModel.SelectedElementsForPreview, dataViewModel.CurrentSelectedFolder?.FolderTypeClass)
                            .ConfigureAwait(false);
                    dataViewModel.ShowNotLoading();
                    await dataViewModel.UpdateToastrProgressAsync(toastrOid, string.Format(LiteralsResx.CuttingNElements, count) + " " + LiteralsResx.DONE, 2, 2).ConfigureAwait(false);
                    return commandResult;
                }

                return new CommandResult(false, LiteralsResx.EMPTY);
            }

            // Clipboard export is handled entirely by the helper, including its own null and empty
            // checks and progress toast.
            if (itemId.Equals(exportToClipboardCommand.Identifier))
            {
                return await ExportSelectedElementsToClipboardAsync(mainViewModel, dataViewModel, cancellationTokenSource);
            }

            // Rename needs a folder type that has a ContentType and a first selected element, and
            // throws NoElementSelectedException otherwise.
            if (itemId.Equals(preRenameElementCommand.Identifier))
            {
                // FirstOrDefault is called on the selection without a null check here, unlike the
                // copy and cut branches.
                var previewElement = dataViewModel.SelectedElementsForPreview.FirstOrDefault();
                FolderType folderType = dataViewModel.CurrentSelectedFolder?.FolderTypeClass;
                // Search results can appear without a current folder, so the folder type is
                // recovered from the result's data type enum.
                if (folderType == null && previewElement is IPreviewSearchResult searchResult)
                {
                    folderType = FolderType.GetFolderType(searchResult.SearchDataTypeSafe.TypeEnum);
                }
                // The check covers both a missing folder type and a folder type without a
                // ContentType, as well as an empty selection.
                if (folderType?.ContentType == null||previewElement == null)
                {
                    throw new NoElementSelectedException();
                }

                return await preRenameElementCommand
                    .ExecuteAsync(
                        new PreRenameElementCommandParameters(previewElement, folderType, dataViewModel, mainViewModel),
                        cancellationToken).ConfigureAwait(false);
            }

            // Delete does not await anything here. ExecuteDelete only opens a confirmation dialog
            // and returns at once.
            if (itemId.Equals(deleteCommand.Identifier))
            {
                // The linked source is handed on so the background delete can still observe the
                // caller's token.
                return ExecuteDelete(dataViewModel, cancellationTokenSource);
            }

            // Built for every id that reaches this point, including the file, clipboard and hub
            // branches below that never use it. The folder type is fixed to ColorQuality whatever
            // folder is open.
            var previewElementsCommandParameters = libraryUiService.CreateOpenPreviewElementsCommandParameters(
                dataViewModel.SelectedElementsForPreview,
                ((RamphastosObject)dataViewModel).Root as
                    Selratia.Ui.Interfaces.IModalStackProviderAndMainViewModel, FolderType.ColorQuality);
            // The quick job from the default template wraps the open-preview parameters with its
            // own Identifier in ContextMenuCommandParameters.
            if (itemId.Equals(quickColorQualityJobFromDefaultTemplateCommand.Identifier))
            {
                // These quick-job branches resume with ConfigureAwait(false) after the animation
                // wait, unlike the open, show and repeat branches above.
                await Time.SleepService.WaitForLoadingAnimationAsync(cancellationToken).ConfigureAwait(false);
                var commandParams = previewElementsCommandParameters;
                return await quickColorQualityJobFromDefaultTemplateCommand
                    .ExecuteAsync(new ContextMenuCommandParameters(commandParams!,
                        quickColorQualityJobFromDefaultTemplateCommand.Identifier), cancellationToken)
                    .ConfigureAwait(false);
            }

            // Same wrapping as the default-template quick job, but invokes the command that lets a
            // template be chosen.
            if (itemId.Equals(preQuickColorQualityJobFromTemplateCommand.Identifier))
            {
                await Time.SleepService.WaitForLoadingAnimationAsync(cancellationToken).ConfigureAwait(false);
                return await preQuickColorQualityJobFromTemplateCommand
                    .ExecuteAsync(new ContextMenuCommandParameters(previewElementsCommandParameters!,
                        preQuickColorQualityJobFromTemplateCommand.Identifier), cancellationToken)
                    .ConfigureAwait(false);
            }

            // The correction job takes the open-preview parameters directly, without a
            // ContextMenuCommandParameters wrapper.
            if (itemId.Equals(quickColorQualityCorrectionJobCommand.Identifier))
            {
                await Time.SleepService.WaitForLoadingAnimationAsync(cancellationToken).ConfigureAwait(false);
                return await quickColorQualityCorrectionJobCommand
                    .ExecuteAsync(previewElementsCommandParameters!,
                        cancellationToken)
                    .ConfigureAwait(false);
            }

            // The trailing true differs from the false stored in the menu item, so the executed
            // export always receives true.
            if (itemId.Equals(exportToFileCommand.Identifier))
            {
                return await exportToFileCommand.ExecuteAsync(
                        new ExportToFileCommandParameters(
                            dataViewModel.SelectedElementsForPreview,
                            dataViewModel.CurrentSelectedFolder?.FolderTypeClass,
                            mainViewModel, true), cancellationToken)
                    .ConfigureAwait(false);
            }

            // Import targets the current folder, or Guid.Empty when none is selected.
            if (itemId.Equals(importFromFileCommand.Identifier))
            {
                var commandResult = await importFromFileCommand.ExecuteAsync(
                        new ImportFromFileCommandParameters(dataViewModel.CurrentSelectedFolder?.Oid ?? Guid.Empty,
                            dataViewModel.CurrentSelectedFolder?.FolderTypeClass, customModalDialogProvider, mainViewModel, false),
                        cancellationToken)
                    .ConfigureAwait(false);
                // Reloads the current folder afterwards so imported items appear. This runs
                // whatever the command result was.
                await dataViewModel.SetFolderAsync(dataViewModel.CurrentSelectedFolder, cancellationToken)
                    .ConfigureAwait(false);
                return commandResult;
            }

            // Report-template clipboard export passes the whole selection and the main view model
            // for dialogs.
            if (itemId.Equals(exportReportTemplateDsToClipboardCommand.Identifier))
            {
                await Time.SleepService.WaitForLoadingAnimationAsync(cancellationToken)
                    .ConfigureAwait(false);
                return await exportReportTemplateDsToClipboardCommand.ExecuteAsync(
                        new ExportReportTemplateDsToClipboardCommandParameters(mainViewModel,
                            dataViewModel.SelectedElementsForPreview), cancellationToken)
                    .ConfigureAwait(false);
            }

            // Pasting report templates also refreshes the current folder afterwards, so new
            // templates become visible.
            if (itemId.Equals(pasteReportTemplateDsFromClipboardCommand.Identifier))
            {
                await Time.SleepService.WaitForLoadingAnimationAsync(cancellationToken)
                    .ConfigureAwait(false);
                var commandResult = await pasteReportTemplateDsFromClipboardCommand.ExecuteAsync(
                        new PasteReportTemplateDsFromClipboardCommandParameters(mainViewModel, messageBox,
                            dataViewModel.CurrentSelectedFolder?.Oid ?? Guid.Empty), cancellationToken)
                    .ConfigureAwait(false);
                await dataViewModel.SetFolderAsync(dataViewModel.CurrentSelectedFolder, cancellationToken)
                    .ConfigureAwait(false);
                return commandResult;
            }

            // The hub pushes below share one shape: wait for the loading animation, then build
            // parameters from the selection, the current folder's Oid or Guid.Empty, and its
            // folder type.
            if (itemId.Equals(pushRecipeToHubCommand.Identifier))
            {
                await Time.SleepService.WaitForLoadingAnimationAsync(cancellationToken)
                    .ConfigureAwait(false);
                return await pushRecipeToHubCommand.ExecuteAsync(
                        new PushRecipeToHubCommandParameters(dataViewModel.SelectedElementsForPreview,
                            dataViewModel.CurrentSelectedFolder?.Oid ?? Guid.Empty,
                            dataViewModel.CurrentSelectedFolder?.FolderTypeClass, mainViewModel),
                        cancellationToken)
                    .ConfigureAwait(false);
            }

            if (itemId.Equals(pushRecipeToHubAndForwardCommand.Identifier))
            {
                await Time.SleepService.WaitForLoadingAnimationAsync(cancellationToken)
                    .ConfigureAwait(false);
                return await pushRecipeToHubAndForwardCommand.ExecuteAsync(
                        new PushRecipeToHubCommandParameters(dataViewModel.SelectedElementsForPreview,
                            dataViewModel.CurrentSelectedFolder?.Oid ?? Guid.Empty,
                            dataViewModel.CurrentSelectedFolder?.FolderTypeClass, mainViewModel),
                        cancellationToken)
                    .ConfigureAwait(false);
            }

            // Unlike the other recipe pushes, assign always passes Guid.Empty as its id, even when
            // a folder is selected. The main view model fills three separate parameter slots.
            if (itemId.Equals(pushRecipeToHubAndAssignCommand.Identifier))
            {
                await Time.SleepService.WaitForLoadingAnimationAsync(cancellationToken)
                    .ConfigureAwait(false);
                return await pushRecipeToHubAndAssignCommand.ExecuteAsync(
                        new PushAndAssignRecipesCommandParameters(dataViewModel.SelectedElementsForPreview,
                            Guid.Empty,
                            dataViewModel.CurrentSelectedFolder?.FolderTypeClass, mainViewModel, mainViewModel, mainViewModel),
                        cancellationToken)
                    .ConfigureAwait(false);
            }

            // Physical and standard forwarding share one parameter type, and the final true or
            // false chooses the variant, matching the flags used when the menu is built.
            if (itemId.Equals(pushAndForwardRecipeAndShadePhysicalCommand.Identifier))
            {
                await Time.SleepService.WaitForLoadingAnimationAsync(cancellationToken)
                    .ConfigureAwait(false);
                return await pushAndForwardRecipeAndShadePhysicalCommand.ExecuteAsync(
                        new SendRecipeToDestinationParameters(mainViewModel, mainViewModel, mainViewModel,
                            dataViewModel.SelectedElementsForPreview,
                            dataViewModel.CurrentSelectedFolder?.Oid ?? Guid.Empty,
                            dataViewModel.CurrentSelectedFolder?.FolderTypeClass, true),
                        cancellationToken)
                    .ConfigureAwait(false);
            }

            if (itemId.Equals(pushAndForwardRecipeAndShadeStandardCommand.Identifier))
            {
                await Time.SleepService.WaitForLoadingAnimationAsync(cancellationToken)
                    .ConfigureAwait(false);
                return await pushAndForwardRecipeAndShadeStandardCommand.ExecuteAsync(
                        new SendRecipeToDestinationParameters(mainViewModel, mainViewModel, mainViewModel,
                            dataViewModel.SelectedElementsForPreview,
                            dataViewModel.CurrentSelectedFolder?.Oid ?? Guid.Empty,
                            dataViewModel.CurrentSelectedFolder?.FolderTypeClass, false),
                        cancellationToken)
                    .ConfigureAwait(false);
            }

            // The product push receives the message box so the command can interact with the user.
            if (itemId.Equals(pushProductToHubCommand.Identifier))
            {
                await Time.SleepService.WaitForLoadingAnimationAsync(cancellationToken)
                    .ConfigureAwait(false);
                return await pushProductToHubCommand.ExecuteAsync(
                        new PushProductToHubCommandParameters(dataViewModel.SelectedElementsForPreview,
                            dataViewModel.CurrentSelectedFolder?.FolderTypeClass, mainViewModel,
                            mainViewModel, messageBox),
                        cancellationToken)
                    .ConfigureAwait(false);
            }

            // Link generation needs only the selection, folder type and main view model.
            if (itemId.Equals(generateLinkCommand.Identifier))
            {
                await Time.SleepService.WaitForLoadingAnimationAsync(cancellationToken)
                    .ConfigureAwait(false);
                return await generateLinkCommand.ExecuteAsync(
                        new GenerateLinkCommandParameters(dataViewModel.SelectedElementsForPreview,
                            dataViewModel.CurrentSelectedFolder?.FolderTypeClass, mainViewModel),
                        cancellationToken)
                    .ConfigureAwait(false);
            }

            // Pushing standards to a new collection passes Guid.Empty as the collection id, so the
            // command is given no existing collection.
            if (itemId.Equals(pushStandardToHubWithNewCollectionCommand.Identifier))
            {
                await Time.SleepService.WaitForLoadingAnimationAsync(cancellationToken)
                    .ConfigureAwait(false);
                return await pushStandardToHubWithNewCollectionCommand.ExecuteAsync(
                        new PushStandardToNewCollectionCommandParameters(dataViewModel.SelectedElementsForPreview,
                            dataViewModel.CurrentSelectedFolder?.FolderTypeClass, mainViewModel,
                            mainViewModel, messageBox, Guid.Empty),
                        cancellationToken)
                    .ConfigureAwait(false);
            }

            // Push and push-and-forward for standards build identical parameters and differ only
            // in the command instance.
            if (itemId.Equals(pushStandardToHubCommand.Identifier))
            {
                await Time.SleepService.WaitForLoadingAnimationAsync(cancellationToken)
                    .ConfigureAwait(false);
                return await pushStandardToHubCommand.ExecuteAsync(
                        new PushStandardToHubCommandParameters(
                            dataViewModel.SelectedElementsForPreview,
                            dataViewModel.CurrentSelectedFolder?.FolderTypeClass, mainViewModel,
                            mainViewModel, Guid.Empty, mainViewModel),
                        cancellationToken)
                    .ConfigureAwait(false);
            }

            if (itemId.Equals(pushStandardToHubAndForwardCommand.Identifier))
            {
                await Time.SleepService.WaitForLoadingAnimationAsync(cancellationToken)
                    .ConfigureAwait(false);
                return await pushStandardToHubAndForwardCommand.ExecuteAsync(
                        new PushStandardToHubCommandParameters(
                            dataViewModel.SelectedElementsForPreview,
                            dataViewModel.CurrentSelectedFolder?.FolderTypeClass, mainViewModel,
                            mainViewModel, Guid.Empty, mainViewModel),
                        cancellationToken)
                    .ConfigureAwait(false);
            }

            // Brand save-as acts on the first selected element. Because SelectedElementsForPreview
            // is accessed with ?., a null selection gives a null element rather than an exception.
            if (itemId.Equals(preBrandSaveAsCommand.Identifier))
            {
                await Time.SleepService.WaitForLoadingAnimationAsync(cancellationToken)
                    .ConfigureAwait(false);
                // The DataViewModel is passed twice, once as the data view model and once as the
                // toast provider. The main view model is as-cast to RamphastosViewModel, so a
                // different type becomes null.
                return await preBrandSaveAsCommand.ExecuteAsync(
                        new PreBrandSaveAsCommand.PreBrandSaveAsCommandParameters(
                            dataViewModel.SelectedElementsForPreview?.FirstOrDefault(),
                            dataViewModel.CurrentSelectedFolder?.Oid ?? Guid.Empty,
                            mainViewModel as RamphastosViewModel, dataViewModel, dataViewModel),
                        cancellationToken)
                    .ConfigureAwait(false);
            }

            // Ids not handled above are tried against the colour-quality report commands. That
            // method returns null for ids it also does not know.
            var commandResultBase = await ExecuteColorQualityContextMenuCommandsAsync(itemId,
                mainViewModel, dataViewModel, messageBox, cancellationToken).ConfigureAwait(false);
            if (commandResultBase != null)
            {
                return commandResultBase;
            }

            // Reached only when no branch and no colour-quality command matched. The exception
            // text includes the id to help trace an unregistered menu entry.
            throw new InvalidOperationException($"Unknown command id '{itemId}'");
        }
        catch (Exception exception)
        {
            // Writes the exception to the console and rethrows with throw, which keeps the
            // original stack trace for the caller.
            System.Console.WriteLine(exception);
            throw;
        }
    }

    /// <summary>
    /// Builds save-as-template parameters from the current selection rather than the menu snapshot.
    /// The first element supplies both the job and, when it is an IPreviewColorQuality, the default
    /// template name.
    /// </summary>
    private async Task<ICommandResultBase> SaveJobAsTemplateAsync(Ui.Interfaces.IMainViewModel mainViewModel,
        DataViewModel dataViewModel,
        CancellationToken cancellationToken)
    {
        // Waits for the loading animation before the save dialog appears, using the caller's
        // token.
        await Time.SleepService.WaitForLoadingAnimationAsync(cancellationToken).ConfigureAwait(true);
        // A selection led by an element that is not an IPreviewColorQuality produces a null name,
        // and the command then receives no suggested name.
        var commandParams =
            new SaveColorQualityJobAsTemplateCommand.SaveColorQualityJobAsTemplateCommandParameters(
                dataViewModel.SelectedElementsForPreview.FirstOrDefault(),
                dataViewModel.CurrentSelectedFolder?.FolderTypeClass,
                mainViewModel, null,
                (dataViewModel.SelectedElementsForPreview.FirstOrDefault() as IPreviewColorQuality)
                ?.Name);
        return await saveColorQualityJobAsTemplateCommand
            .ExecuteAsync(commandParams, cancellationToken)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Shows a yes/no confirmation and returns success immediately, before the user answers. The
    /// actual delete runs later on a background task only when Yes is chosen, so the returned
    /// result means the dialog was shown, not that anything was deleted.
    /// </summary>
    private ICommandResultBase ExecuteDelete(DataViewModel dataViewModel,
        CancellationTokenSource cancellationTokenSource)
    {
        // A null selection counts as 0, so the confirmation text can still be formatted. For
        // example, it asks about deleting 0 items.
        int count = dataViewModel.SelectedElementsForPreview?.Count ?? 0;
        var message = string.Format(LiteralsResx.DoYouReallyWantDelete0Items, count);

        // The dialog callback captures the DataViewModel and the linked cancellation source. Both
        // must stay usable after this method has returned.
        dataViewModel.PushCustomModalDialog(CustomDialogUiService.YesNo(
             LiteralsResx.DELETE,
            message, result =>
            {
                // Any response other than Yes does nothing, and the earlier success result stands.
                if (result.MyResponse == YesNoDialogSettings.Yes)
                {
                     // The delete work is queued through nested Task.Run calls and not awaited, so
                     // its failures are handled only by the try/catch inside the lambda.
                     Task.Run(() => Task.Run(async () =>
                    {
                        try
                        {
                            // The loading overlay is shown before the toast is created. On an
                            // exception the catch reports the error but does not call
                            // ShowNotLoading.
                            dataViewModel.ShowLoading(LiteralsResx.Deleting);
                            // A missing folder type becomes FolderType.Unknown, so FromFolderType
                            // always receives a value.
                            FolderType? folderType = dataViewModel.CurrentSelectedFolder?.FolderTypeClass ??
                                                     FolderType.Unknown;
                            // The module mapped from the folder type sets the toast's type through
                            // ToastModel.FromColibriModule.
                            ColibriModule colibriModule = FolderModuleType.FromFolderType(folderType);
                            // A blocking toast with 1 total step at progress 0 and no cancel
                            // action. Its Guid is passed into the delete parameters so the command
                            // can refer to the same toast.
                            var toastrOidCreated = await dataViewModel.CreateToastrAsync(LiteralsResx.Deleting, LiteralsResx.INFORMATION,
                                ToastModel.FromColibriModule(colibriModule).TypeEnum, ToastrMessageTypeEnum.Blocking, 1, 0, null);
                            // The selection is read again here at confirmation time, so it
                            // reflects whatever is selected when the user presses Yes.
                            var options = new DeleteCommandParameters(dataViewModel.SelectedElementsForPreview,
                                dataViewModel, folderType, toastrOidCreated); 

                            // Uses the linked token, so cancelling the caller's token before or
                            // during the delete also reaches the command.
                            var commandResult = await deleteCommand
                                .ExecuteAsync(options, cancellationTokenSource.Token).ConfigureAwait(false);
                            dataViewModel.ShowNotLoading();
                            // On success the toast moves to 1 of 1 and the current folder reloads
                            // to remove the deleted items. On failure the folder is left as it is.
                            if (commandResult.Success)
                            {
                                await dataViewModel.UpdateToastrProgressAsync(toastrOidCreated, LiteralsResx.Success, 1, 1);
                                await dataViewModel
                                    .SetFolderAsync(dataViewModel.CurrentSelectedFolder).ConfigureAwait(false);
                            }
                            else
                            {
                                // Logs the command's failure message, then shows the same message
                                // to the user as a non-blocking notice with the ERROR title.
                                log.ErrorFormat(
                                    "Could not successfully delete the selected entities. Reason: '{0}.",
                                    commandResult.Message);
                                dataViewModel.ShowMessage(commandResult.Message, LiteralsResx.ERROR,
                                    ToastrTypeEnum.Information, ToastrMessageTypeEnum.NonBlocking);
                            }
                        }
                        catch (Exception e)
                        {
                            // Any exception in the background work is shown and logged, tagged
                            // with the context-menu module and this method's name, since nothing
                            // awaits this task.
                            dataViewModel.ShowErrorAndLogDetails(log, e, ColibriModule.ColibriModuleEnum.ContextMenu,
                                nameof(ExecuteDelete));
                        }
                    }, cancellationTokenSource.Token), cancellationTokenSource.Token);
                }
            }, false, ColibriModule.General));
        // Success is returned while the dialog is still open.
        return CommandResult.CreateSuccessCommandResult();
    }

    /// <summary>
    /// Loads the full models of the selected elements, then exports them to the clipboard with a
    /// three-step progress toast. An empty or null selection returns an unsuccessful result without
    /// loading anything.
    /// </summary>
    private async Task<ICommandResultBase> ExportSelectedElementsToClipboardAsync(Ui.Interfaces.IMainViewModel mainViewModel,
        DataViewModel dataViewModel, CancellationTokenSource cancellationTokenSource)
    {
        // Both null and zero-length selections skip the export.
        if (dataViewModel.SelectedElementsForPreview != null && dataViewModel.SelectedElementsForPreview.Count > 0)
        {
            // The folder type falls back to the data type of a search result when no folder is
            // selected, as in rename.
            FolderType? folderType = dataViewModel.CurrentSelectedFolder?.FolderTypeClass;
            if (folderType == null && dataViewModel.SelectedElementsForPreview.FirstOrDefault() is
                    IPreviewSearchResult searchResult)
            {
                folderType = FolderType.GetFolderType(searchResult.SearchDataTypeSafe.TypeEnum);
            }
            int count = dataViewModel.SelectedElementsForPreview.Count;
            // The toast starts at step 1 of 3, and its cancel action cancels the linked source
            // used for loading.
            Guid toastrOid = await dataViewModel.CreateToastrAsync(
                string.Format(LiteralsResx.ExportingNElementsToClipboard, count), LiteralsResx.Exporting,
                ToastrTypeEnum.Information, ToastrMessageTypeEnum.Blocking, 3, 1,
                () => cancellationTokenSource.Cancel()).ConfigureAwait(false);
            dataViewModel.ShowLoading(LiteralsResx.Exporting);
            // Loads complete elements for the preview items. Only this load observes the linked
            // token.
            IReadOnlyCollection<ModelBase>
                loadedElements = await dataBrowserBizService.LoadElementsAsync(
                    dataViewModel.SelectedElementsForPreview, cancellationTokenSource.Token).ConfigureAwait(false);
            await dataViewModel.UpdateToastrProgressAsync(toastrOid, string.Format(LiteralsResx.ExportingNElementsToClipboard, count) + " " + LiteralsResx.DONE, 3, 3).ConfigureAwait(false);
            // The loaded models are filtered to IPreviewElement with IgnoringCast and wrapped in a
            // read-only collection. The export runs with CancellationToken.None, so the toast's
            // cancel action cannot stop it.
            ICommandResultBase commandResult = await exportToClipboardCommand.ExecuteAsync(
                new ExportToClipboardCommand.Parameters(new System.Collections.ObjectModel.ReadOnlyCollection<IPreviewElement>(loadedElements.IgnoringCast<IPreviewElement>().ToList()), folderType, mainViewModel, mainViewModel as IModalStackProvider),
                CancellationToken.None).ConfigureAwait(false);
            dataViewModel.ShowNotLoading();
            // Sets the toast to 3 of 3 with DONE once the export has returned, the same update
            // already sent after loading.
            await dataViewModel.UpdateToastrProgressAsync(toastrOid, string.Format(LiteralsResx.ExportingNElementsToClipboard, count) + " " + LiteralsResx.DONE, 3, 3).ConfigureAwait(false);
            return commandResult;
        }

        // Returned when nothing was selected.
        return new CommandResult(false, LiteralsResx.EMPTY);
    }

    /// <summary>
    /// Handles the colour-quality report ids that the main dispatcher leaves over. It returns null
    /// for any other id, and the caller turns that null into an InvalidOperationException.
    /// </summary>
    public async Task<ICommandResultBase?> ExecuteColorQualityContextMenuCommandsAsync(string? itemId,
        Ui.Interfaces.IMainViewModel mainViewModel,
        DataViewModel dataViewModel, RamphastosMessageBox messageBox,
        CancellationToken cancellationToken = default)
    {
        if (itemId.Equals("QuickCreateReportFromColorQualityCommandId"))
        {
            throw new NotImplementedException("QuickCreateReportFromColorQualityCommandId");
        }

        // The report-template branch acts on the first selected element and the caller's main view
        // model.
        if (itemId.Equals(quickCreateReportFromColorQualityReportTemplateContextMenuCommand.Identifier))
        {
            // FirstOrDefault is called on the selection directly, so an empty selection passes a
            // null element to the command.
            return await quickCreateReportFromColorQualityReportTemplateContextMenuCommand.ExecuteAsync(
                    new QuickCreateReportFromColorQualityReportTemplateContextMenuCommandParameters(mainViewModel,
                        dataViewModel.SelectedElementsForPreview.FirstOrDefault()), cancellationToken)
                .ConfigureAwait(false);
        }

        // Null signals an unknown id rather than a failed command.
        return null;
    }

    /// <summary>
    /// Runs the cut command on the given elements and folder type. A null folder type is passed
    /// through unchanged.
    /// </summary>
    private async Task<ICommandResultBase> CutSelectedElementsAsync(IReadOnlyCollection<IPreviewElement> selectedElements,
        FolderType folderType)
    {
        // Uses CancellationToken.None, so the cut cannot be cancelled once started.
        var commandResult = await cutCommand
            .ExecuteAsync(new CutCommand.Parameters(selectedElements, folderType), CancellationToken.None)
            .ConfigureAwait(false);
        return commandResult;
    }
}

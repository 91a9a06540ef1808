/*
 * Context-menu copy command that checks whether the selected preview items may be copied and then
 * writes them to the clipboard. Both the availability check and the execution classify the items
 * through ExtractType, which gets a content type for the folder type from the clipboard helper,
 * and both then ask the permission map. Folders are copied as given and flagged as folder
 * wrappers, while other items are first loaded through the data browser service. The execution
 * repeats the permission check but not the root-folder, job and report exclusions.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Permissions;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.Reporting;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

public class CopyCommand :
  BaseCommandAsyncWithBaseResult<CopyCommand.Parameters>, IContextMenuCommand<CopyCommand.Parameters>
{
  private readonly IClipboardPermissionMap clipboardPermissionMap;
  private readonly IColibriLogger logger;
  private readonly IClipboardHelper clipboardHelper;
  private readonly IDataBrowserBizService dataBrowserBizService;

  public CopyCommand(
    IClipboardPermissionMap clipboardPermissionMap,
    IColibriLoggerSingleton logger,
    IClipboardHelper clipboardHelper,
    IObjectFactory objectFactory,
    IDataBrowserBizService dataBrowserBizService
  ) : base(
    logger,
    objectFactory)
  {
    this.clipboardPermissionMap = clipboardPermissionMap;
    this.logger = logger;
    this.clipboardHelper = clipboardHelper;
    this.dataBrowserBizService = dataBrowserBizService;
  }

  public bool CanExecute(Parameters contextMenuParameters)
  {
    // Reduces the result to a bool and discards its message.
    return IsCopyAllowed(contextMenuParameters).Success;
  }
  
  private CommandResult IsCopyAllowed(Parameters contextMenuParameters)
  {
    try
    {
      // A missing folder type or an empty item list makes the command unavailable before
      // ExtractType reads the first item.
      if (contextMenuParameters.FolderType == null || contextMenuParameters.Items == null ||
          contextMenuParameters.Items.Count < 1)
        return new CommandResult(false, LiteralsResx.INVALID);

      // Any selected root folder blocks the copy.
      var containsRootFolder = contextMenuParameters.Items.IgnoringCast<IPreviewFolder>()
        .Any(i => i.IsRootFolder);

      if (containsRootFolder)
        return new CommandResult(false, LiteralsResx.NOT_ROOT_FOLDER);

      ExtractType(out var type, contextMenuParameters, out var contentType);

      // Jobs and report settings are refused whether they appear as the item type or as the
      // folder's content type.
      if (type == typeof(JobBase) || contentType == typeof(JobBase))
        return new CommandResult(false, LiteralsResx.INVALID);

      if (type == typeof(ReportSettings) || contentType == typeof(ReportSettings))
        return new CommandResult(false, LiteralsResx.INVALID);

      if (!HasCopyPermission(contextMenuParameters.FolderType, type, contentType))
        return new CommandResult(false, LiteralsResx.USER_HAS_NO_PERMISSIONS);

      return CommandResult.CreateSuccessCommandResult();
    }
    catch (Exception e)
    {
      logger.Error($"CanExecute {nameof(CopyCommand)}", e);
      return new CommandResult(false, LiteralsResx.ERROR);
    }
  }

  protected override async Task<ICommandResultBase> OnExecuteAsync(Parameters parameters,
    CancellationToken cancellationToken)
  {
    // Unlike the availability check, this does not reject a null folder type.
    if (parameters.Items == null || parameters.Items.Count < 1)
      return new CommandResult(false, LiteralsResx.EMPTY);

    ExtractType(out var type, parameters, out var contentType);

    if (!HasCopyPermission(parameters.FolderType, type, contentType))
    {
      logger.WarnFormat(
        "Copy is not allowed for type " + type?.Name + " and contentType " +
        contentType?.Name);
      return new CommandResult(false, LiteralsResx.USER_HAS_NO_PERMISSIONS);
    }

    // Folder items are written as they are; other items are replaced by the elements loaded for
    // them.
    var isFolderWrapper = type == typeof(FolderWrapper);

    IReadOnlyCollection<IPreviewElement> elementsInItemFolderTypeOrder = null;

    if (isFolderWrapper)
      elementsInItemFolderTypeOrder = parameters.Items;
    else
    {
      elementsInItemFolderTypeOrder =
        (await dataBrowserBizService
          .LoadElementsAsync(parameters.Items, cancellationToken)
          .ConfigureAwait(false)).IgnoringCast<IPreviewElement>();
    }

    clipboardHelper.WriteToClipboard(elementsInItemFolderTypeOrder, ClipboardCommandType.Copy, parameters.FolderType, isFolderWrapper);

    return new CommandResult(true, string.Empty);
  }

  /// <summary>
  /// Only the first item is inspected. For a folder that is not a job, type becomes FolderWrapper
  /// and contentType becomes the folder type's content type. Otherwise that content type becomes
  /// type and contentType is null.
  /// </summary>
  private void ExtractType(out Type type, Parameters parameters, out Type contentType)
  {
    var first = parameters.Items.FirstOrDefault();
    if (first is AbstractFolder && first is not JobBase)
    {
      type = typeof(FolderWrapper);
      contentType = clipboardHelper.GetContentTypeByFolderType(parameters.FolderType);
      return;
    }

    type = clipboardHelper.GetContentTypeByFolderType(parameters.FolderType);
    contentType = null;
  }

  private bool HasCopyPermission(FolderType folderType, Type type, Type contentType)
  {
    return clipboardPermissionMap.HasCopyPermission(folderType, type, contentType);
  }

  public override ColibriCommandType ColibriCommandType => ColibriCommandType.CopyColibriCommand;
    
    
  /// <summary>
  /// Items, folder type and view model are stored as given; nothing is validated until CanExecute
  /// or execution.
  /// </summary>
  public class Parameters : ContextMenuParameters
  {
    public Parameters(IReadOnlyCollection<IPreviewElement> items, FolderType folderType,
      IMainViewModel mainViewModel)
    {
      Items = items;
      FolderType = folderType;
      MainViewModel = mainViewModel;
    }


    public IReadOnlyCollection<IPreviewElement> Items { get; }

    public IMainViewModel MainViewModel { get; }

    public FolderType FolderType { get; }
  }
}

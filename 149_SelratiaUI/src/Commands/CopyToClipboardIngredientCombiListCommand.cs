/*
 * Copies the ingredient combi lists selected in an editor grid to the clipboard. It marks the
 * editor as loading, loads the selected lists from the repository by their oids, converts them
 * into an import/export model through the service and writes that model as a copy with no folder
 * type. The loading flag is reset in a finally block, so it clears even when loading or writing
 * throws, and the exception still propagates.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.EditIngredientCombiList.ViewModels;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

public class CopyToClipboardIngredientCombiListCommand :
  BaseCommandAsyncWithBaseResult<CopyToClipboardIngredientCombiListCommand.Parameters>,
  IContextMenuCommand<CopyToClipboardIngredientCombiListCommand.Parameters>
{
  private readonly IClipboardHelper clipboardHelper;
  private readonly IIngredientCombiListService ingredientCombiListService;
  private readonly IIngredientCombiListRepository ingredientCombiListRepository;

  public CopyToClipboardIngredientCombiListCommand(
    IColibriLoggerSingleton logger,
    IIngredientCombiListRepository ingredientCombiListRepository,
    IIngredientCombiListService ingredientCombiListService,
    IClipboardHelper clipboardHelper,
    IObjectFactory objectFactory) : base(logger, objectFactory)
  {
    this.ingredientCombiListRepository = ingredientCombiListRepository;
    this.ingredientCombiListService = ingredientCombiListService;
    this.clipboardHelper = clipboardHelper;
  }

  protected override async Task<ICommandResultBase> OnExecuteAsync(Parameters parameters,
    CancellationToken cancellationToken)
  {
    try
    {
      parameters.IngredientCombiListViewModel.Loading = true;
      // The selection is read from the grid when the command runs.
      var filterSet =
        new IngredientCombiListFilterSet(parameters.IngredientCombiListViewModel.IngredientCombiListGridViewModel
          .AllSelectedElementOids);
      var ingredientCombiListsFromDb =
        await ingredientCombiListRepository.GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);

      var dataTransferContainerModel = ingredientCombiListService.ToImportExportModel(ingredientCombiListsFromDb);
      // A null folder type and a false folder-wrapper flag mark this as plain data rather than
      // folder items.
      clipboardHelper.WriteToClipboard(dataTransferContainerModel, ClipboardCommandType.Copy, null,
        false);
    }
    finally
    {
      parameters.IngredientCombiListViewModel.Loading = false;
    }

    // Reached only if nothing threw; this method builds no failure result of its own.
    return CommandResult.CreateSuccessCommandResult();
  }

  public bool CanExecute(Parameters contextMenuParameters)
  {
    // Needs at least one selected oid; with zero selected rows Count is 0 and this returns false.
    return contextMenuParameters.IngredientCombiListViewModel.IngredientCombiListGridViewModel
      .AllSelectedElementOids.Count > 0;
  }

  public override ColibriCommandType ColibriCommandType =>
    ColibriCommandType.CopyToClipboardIngredientCombiListColibriCommand;


  /// <summary>
  /// Holds only the editor view model; all selection state is read from it at run time.
  /// </summary>
  public class Parameters : ContextMenuParameters
  {
    public Parameters(IngredientCombiListEditorViewModel ingredientCombiListViewModel)
    {
      IngredientCombiListViewModel = ingredientCombiListViewModel;
    }

    public IngredientCombiListEditorViewModel IngredientCombiListViewModel { get; }
  }
}

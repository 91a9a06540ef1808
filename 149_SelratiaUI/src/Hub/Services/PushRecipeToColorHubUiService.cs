/*
 * Pushes local recipes to ColorHub in two stages: a simulation reports errors and which recipes
 * already exist on the hub, then a commit sends the chosen recipes. PushRecipesToHubAsync works
 * from either a list of items or a folder, and both go through ConfirmThenPushAsync. That method
 * shows toasts when a toast provider is present and can open a modal that asks which existing
 * recipes to replace. When the modal opens, the commit runs in a background task after the user
 * answers. PushRecipeItemAsyncFromClassic handles one recipe with a synchronous confirm delegate
 * and reports through its returned result only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Abstractions.Dtos.DirectTrack;
using Selratia.Domain;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples.ColorManager;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Commands;
using Selratia.Ui.ContextMenu;
using Selratia.Ui.Hub.ViewModels;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.MultipleSelection.Models;

namespace Selratia.Ui.Hub.Services;

/// <summary>
/// The injected service does both simulation and commit; this class decides what to push between
/// those two calls and how the outcome is reported.
/// </summary>
public class PushRecipeToColorHubUiService
{
    private readonly ISendRecipeToColorHubDestinationService sendRecipeToColorHubDestinationService;

    private readonly IColibriLogger logger;

    public PushRecipeToColorHubUiService(
        IColibriLogger logger,
        ISendRecipeToColorHubDestinationService sendRecipeToColorHubDestinationService)
    {
        this.logger = logger;
        this.sendRecipeToColorHubDestinationService = sendRecipeToColorHubDestinationService;
    }

    /// <summary>
    /// A non-empty Items list takes priority; if Items is null or empty, the push falls back to the
    /// folder in parameters.FolderOid.
    /// </summary>
    public async Task<ICommandResultBase> PushRecipesToHubAsync(
        PushRecipeToHubCommandParameters parameters,
        HubRecipePushMode mode,
        CancellationToken cancellationToken)
    {
        if (parameters.Items != null && parameters.Items.Count > 0)
        {
            return await PushRecipeItemsAsync(parameters, mode, cancellationToken)
                .ConfigureAwait(false);
        }

        return await PushRecipeFolderAsync(parameters, mode, cancellationToken)
            .ConfigureAwait(false);
    }
    
    /// <summary>
    /// Runs the same simulate-then-commit sequence as the hub path for a single recipe, but asks
    /// about replacement through confirmReplace instead of a modal. It shows no toasts, and any
    /// exception becomes a failed result carrying the exception message.
    /// </summary>
    public async Task<ICommandResultBase> PushRecipeItemAsyncFromClassic(
        Guid recipeOid, HubRecipePushMode mode, ConfirmReplaceRecipe confirmReplace, CancellationToken cancellationToken)
    {
        try
        {
            var recipeOids = new List<Guid> { recipeOid };

            var (simulated, simulateReason, result) = await this.sendRecipeToColorHubDestinationService
                .SimulatePushRecipeOnlyToColorHubAsync(recipeOids, cancellationToken)
                .ConfigureAwait(false);
            
            // Both checks are needed, because the simulation can return no result even when the
            // flag is set. Returning here means nothing is committed.
            if (!simulated || result == null)
            {
                this.logger.ErrorFormat("Could not simulate the push: '{0}'", simulateReason);
                return CommandResult
                    .CreateFailedCommandResult(simulateReason);
            }

            var response = result.Response;
            if (response.ErrorMessages != null && response.ErrorMessages.Count > 0)
            {
                // Each message is followed by a pipe, so ["A", "B"] becomes "A|B|".
                return CommandResult.CreateFailedCommandResult(string.Concat(
                    response.ErrorMessages
                        .Select(i => i + "|")));
            }

            // A null AlreadyExistingRecipes list is treated as "nothing exists yet", so the push
            // continues without asking.
            var hasDuplicate = (response.AlreadyExistingRecipes ?? new List<PosRecipeDto>())
                .Any(r => r.SourceId == recipeOid);
            
            if (hasDuplicate)
            {
                // If the simulation has no local preview, the Guid text stands in for the name and
                // the SKU is empty.
                result.LocalRecipesBySourceId.TryGetValue(recipeOid, out var preview);
                var name = preview?.Name ?? recipeOid.ToString();
                var sku = preview?.Sku ?? string.Empty;
            
                // A refusal is returned as a result built with true and the cancellation text, not
                // through CreateFailedCommandResult.
                if (!confirmReplace.Invoke(name, sku))
                {
                    // user cancelled — do not replace this time
                    return new CommandResult(
                        true,
                        LiteralsResx.PushCancelledByUser);
                }
            }
            
            // The commit gets a new Progress instance with no handler, so progress reports from
            // the service are not shown anywhere.
            var (commitSuccessfull, commitReason, responseObject) = await this.sendRecipeToColorHubDestinationService
                .PushRecipeOnlyToColorHubAsync(recipeOids, mode, new Progress<ProgressInformation>(), cancellationToken)
                .ConfigureAwait(false);
            // On this path a commit only counts as successful if its flag is set and its response
            // carries no error messages. If it fails, commitReason is only logged; the caller
            // receives the joined error messages.
            if (commitSuccessfull && responseObject.ErrorMessages.Count <= 0)
            {
                return CommandResult.CreateSuccessCommandResult();
            }

            this.logger.ErrorFormat("Push failed: '{0}'", commitReason);
            return CommandResult.CreateFailedCommandResult(
                string.Concat(responseObject.ErrorMessages.Select(i => i + "|")));
        }
        catch (Exception exception)
        {
            this.logger.Error("Could not push recipe from classic.", exception);
            return CommandResult
                .CreateFailedCommandResult(exception.Message);
        }
    }

    private async Task<ICommandResultBase> PushRecipeItemsAsync(
        PushRecipeToHubCommandParameters parameters,
        HubRecipePushMode mode,
        CancellationToken cancellationToken)
    {
        var recipeOids = parameters.Items
            .Select(i => i.Oid)
            .ToList();

        return await ConfirmThenPushAsync(
            parameters,
            mode,
            () => this.sendRecipeToColorHubDestinationService
                .SimulatePushRecipeOnlyToColorHubAsync(recipeOids, cancellationToken),
            cancellationToken).ConfigureAwait(false);
    }

    private async Task<ICommandResultBase> PushRecipeFolderAsync(
        PushRecipeToHubCommandParameters parameters,
        HubRecipePushMode mode,
        CancellationToken cancellationToken)
    {
        return await ConfirmThenPushAsync(
            parameters,
            mode,
            () => this.sendRecipeToColorHubDestinationService
                .SimulatePushRecipeOnlyFolderToColorHubAsync(parameters.FolderOid, cancellationToken),
            cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// simulate is passed as a delegate so that the "validating" toast is shown before the
    /// simulation starts and completed after it ends. The returned success only means the push was
    /// committed or the confirmation modal was opened.
    /// </summary>
    private async Task<ICommandResultBase> ConfirmThenPushAsync(
        PushRecipeToHubCommandParameters parameters,
        HubRecipePushMode mode,
        Func<Task<Tuple<bool, string, SimulatePushRecipeOnlyResult>>> simulate,
        CancellationToken cancellationToken)
    {
        // Guid.Empty marks that no validating toast exists, so the update below runs only when a
        // toast was actually created.
        var validatingToastrOid = Guid.Empty;
        if (parameters.ToastProvider != null)
        {
            validatingToastrOid = await parameters.ToastProvider.CreateToastrAsync(
                LiteralsResx.ValidatingRecipes,
                LiteralsResx.Info,
                ToastrTypeEnum.Ui,
                ToastrMessageTypeEnum.ToastInfo, 1, 0).ConfigureAwait(false);
        }

        var (simulated, simulateReason, result) = await simulate().ConfigureAwait(false);

        if (validatingToastrOid != Guid.Empty)
        {
            await parameters.ToastProvider
                .UpdateToastrProgressAsync(validatingToastrOid, LiteralsResx.COMPLETED, 1, 1)
                .ConfigureAwait(false);
        }

        if (!simulated || result == null)
        {
            this.logger.ErrorFormat("Could not simulate the push: '{0}'", simulateReason);
            parameters.ToastProvider?.CreateToastr(
                simulateReason,
                LiteralsResx.ERROR,
                ToastrTypeEnum.Ui,
                ToastrMessageTypeEnum.ToastError);
            return CommandResult.CreateFailedCommandResult(simulateReason);
        }

        var response = result.Response;

        // Each simulation error gets its own error toast, and the result joins them with pipes,
        // just like the classic path.
        if (response.ErrorMessages != null && response.ErrorMessages.Count > 0)
        {
            foreach (var errorMessage in response.ErrorMessages)
            {
                parameters.ToastProvider?.CreateToastr(
                    errorMessage,
                    LiteralsResx.ERROR,
                    ToastrTypeEnum.Ui,
                    ToastrMessageTypeEnum.ToastError);
            }

            return CommandResult.CreateFailedCommandResult(string.Concat(
                response.ErrorMessages.Select(i => i + "|")));
        }

        // The HashSet removes repeated SourceIds and makes the Contains lookups inside the modal
        // callback cheap.
        var duplicateOids = new HashSet<Guid>(
            (response.AlreadyExistingRecipes ?? new List<PosRecipeDto>()).Select(r => r.SourceId));

        // With no duplicates, or with no modal provider to ask the user, every simulated recipe is
        // committed directly, including any that already exist on the hub.
        if (duplicateOids.Count == 0 || parameters.ModalStackProvider == null)
        {
            return await CommitPushAsync(parameters, mode, result.RecipeOids, cancellationToken)
                .ConfigureAwait(false);
        }

        // Builds one selection row per duplicate, sorted by name without regard to case. Rows with
        // no local preview get an empty color hint and SKU.
        var duplicates = duplicateOids
            .Select(
                oid =>
                {
                    result.LocalRecipesBySourceId.TryGetValue(oid, out var preview);
                    var name = preview?.Name ?? oid.ToString();
                    var colorHint = preview == null ? string.Empty : PackColorPreview(preview.R, preview.G, preview.B);
                    return new SelectionModel(oid, name, colorHint, true, preview?.Sku ?? string.Empty);
                })
            .OrderBy(s => s.Name, StringComparer.OrdinalIgnoreCase)
            .ToList();

        var viewModel = new ConfirmReplaceRecipesViewModel();
        viewModel.Initialize(
            LiteralsResx.REPLACE_RECIPE_QUESTION,
            duplicates,
            selectedDuplicateOids =>
            {
                // Keeps every non-duplicate and only the duplicates the user selected, in the
                // simulation's order. For example, RecipeOids [A, B, C] with duplicates {B, C} and
                // selection {C} gives [A, C]. Selecting nothing when every recipe is a duplicate
                // gives an empty list, which CommitPushAsync handles.
                var finalOids = result.RecipeOids
                    .Where(oid => !duplicateOids.Contains(oid) || selectedDuplicateOids.Contains(oid))
                    .ToList();
                // The modal callback starts the commit without awaiting it, so its result is not
                // observed here; exceptions are logged inside the task, and the outcome reaches
                // the user only through toasts.
                _ = Task.Run(async () =>
                {
                    try
                    {
                        await this.CommitPushAsync(parameters, mode, finalOids, cancellationToken)
                            .ConfigureAwait(false);
                    }
                    catch (Exception exception)
                    {
                        this.logger.Error("Could not push recipes to the hub.", exception);
                        parameters.ToastProvider?.CreateToastr(
                            LiteralsResx.PushFailed,
                            LiteralsResx.ERROR,
                            ToastrTypeEnum.Ui,
                            ToastrMessageTypeEnum.ToastError);
                    }
                });
            });

        // The modal is only pushed here; the method returns before the user answers, and the
        // callback above performs the commit later.
        parameters.ModalStackProvider.ModalStackViewModel.PushHeadlessModalDialog(
            viewModel,
            ModalDialogSize.Medium);

        return CommandResult.CreateSuccessCommandResult();
    }

    /// <summary>
    /// Packs the three channels into a single integer. The shifts bind tighter than the pipes, so
    /// r=255, g=128, b=0 gives 16711680 | 32768 | 0 = 16744448.
    /// </summary>
    private static string PackColorPreview(int r, int g, int b)
    {
        return (r << 16 | g << 8 | b).ToString();
    }

    /// <summary>
    /// Shared by the direct and modal paths. It reports the outcome through toasts and also returns
    /// it as a result.
    /// </summary>
    private async Task<ICommandResultBase> CommitPushAsync(
        PushRecipeToHubCommandParameters parameters,
        HubRecipePushMode mode,
        IReadOnlyList<Guid> recipeOids,
        CancellationToken cancellationToken)
    {
        // An empty list sends nothing to the service; an info toast is shown and the result counts
        // as a success.
        if (recipeOids.Count == 0)
        {
            parameters.ToastProvider?.CreateToastr(
                LiteralsResx.EMPTY,
                LiteralsResx.Info,
                ToastrTypeEnum.Ui,
                ToastrMessageTypeEnum.ToastInfo);
            return CommandResult.CreateSuccessCommandResult();
        }

        // The progress reporter is built from the toast provider, so the service's progress during
        // the commit can appear to the user.
        var progress = await LibraryUiProgressService
            .CreateProgressAsync(parameters.ToastProvider)
            .ConfigureAwait(false);

        var (commitSuccessful, reason, responseObject) = await this.sendRecipeToColorHubDestinationService
            .PushRecipeOnlyToColorHubAsync(recipeOids, mode, progress, cancellationToken);

        // Here success depends only on the commit flag; error messages are looked at only on
        // failure.
        if (commitSuccessful)
        {
            parameters.ToastProvider?.CreateToastr(
                LiteralsResx.PushSuccessful,
                LiteralsResx.Success,
                ToastrTypeEnum.Ui,
                ToastrMessageTypeEnum.ToastSuccess);

            return CommandResult.CreateSuccessCommandResult();
        }

        return ReportPushFailure(parameters, responseObject, reason);
    }

    /// <summary>
    /// When the response has no error messages, the user sees a generic failure toast and the
    /// result carries the service's reason. Otherwise each message gets its own toast and the
    /// result holds them joined with pipes.
    /// </summary>
    private static ICommandResultBase ReportPushFailure(
        PushRecipeToHubCommandParameters parameters,
        CreatedColorHubRecipesAfterPushResponseDto responseObject,
        string reason)
    {
        if (responseObject.ErrorMessages == null || responseObject.ErrorMessages.Count == 0)
        {
            parameters.ToastProvider?.CreateToastr(
                LiteralsResx.PushFailed,
                LiteralsResx.ERROR,
                ToastrTypeEnum.Ui,
                ToastrMessageTypeEnum.ToastError);
            return CommandResult.CreateFailedCommandResult(reason);
        }

        foreach (var errorMessage in responseObject.ErrorMessages)
        {
            parameters.ToastProvider?.CreateToastr(
                errorMessage,
                LiteralsResx.ERROR,
                ToastrTypeEnum.Ui,
                ToastrMessageTypeEnum.ToastError);
        }

        return CommandResult.CreateFailedCommandResult(
            string.Concat(responseObject.ErrorMessages.Select(i => i + "|")));
    }
}

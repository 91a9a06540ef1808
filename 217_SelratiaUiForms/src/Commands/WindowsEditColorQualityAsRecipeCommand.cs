/*
 * Windows command that forwards a color quality, a sample id and a target id to the edit-as-recipe
 * service.
 */
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.WinForms.Interfaces.Services;
using Selratia.Ui.Commands;

namespace Selratia.Ui.Forms.Commands;

public class WindowsEditColorQualityAsRecipeCommand : IEditColorQualityAsRecipeCommand
{
    private readonly IEditColorQualityAsRecipeService editColorQualityAsRecipeService;

    public WindowsEditColorQualityAsRecipeCommand(IEditColorQualityAsRecipeService editColorQualityAsRecipeService)
    {
        this.editColorQualityAsRecipeService = editColorQualityAsRecipeService;
    }
    /// <summary>
    /// Always reports success once the service call returns, and the cancellation token is not
    /// consulted. The method is not async, so an exception from the service is thrown directly
    /// instead of being returned as a faulted task.
    /// </summary>
    public Task<ICommandResultBase> ExecuteAsync(EditColorQualityAsRecipeCommandParameters parameters, System.Threading.CancellationToken cancellationToken = default)
    {
        editColorQualityAsRecipeService.EditAsRecipe(parameters.ColorQuality, parameters.SampleId, parameters.TargetId);
        return Task.FromResult<ICommandResultBase>(CommandResult.CreateSuccessCommandResult());
    }
}

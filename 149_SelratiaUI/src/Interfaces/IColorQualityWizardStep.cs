/*
 * Wizard step lifecycle: entering receives the color quality, exiting takes nothing, and IsValid
 * checks a given one synchronously.
 */
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Ui.Interfaces
{
    public interface IColorQualityWizardStep
    {
        Task OnEnterStepAsync(ColorQuality aColorQuality);
        Task OnExitStepAsync();
        bool IsValid(ColorQuality aColorQuality);
    }
}

/*
 * Two contracts: an asynchronous save of UI values into a color quality, and a settings model's
 * type and display name.
 */
using Selratia.Domain.Constants;
using System.Threading.Tasks;

namespace Selratia.Ui.GlobalSettings.ViewModels
{
    public interface ISavableUiToColorQuality
    {
        Task SaveUiValuesToColorQualityAsync();
    }

    public interface IGlobalSettingsModel
    {
        GlobalSettingsTypeEnum TypeEnum { get; }
        string DisplayName { get; }
    }
}

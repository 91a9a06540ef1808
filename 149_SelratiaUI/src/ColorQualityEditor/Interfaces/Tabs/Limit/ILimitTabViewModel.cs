using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Ui.ColorQualityEditor.Interfaces.Tabs.Limit
{
    /// <summary>
    /// This is the ViewModel for the ColorQuality Limit settings.
    /// </summary>
    public interface ILimitTabViewModel
    {
        /// <summary>
        /// Refreshes the limit settings from the given color quality.
        /// </summary>
        void Update(ColorQuality colorQuality);
        /// <summary>
        /// Called when the limit tab is selected.
        /// </summary>
        void OnSelect();
    }
}

/*
 * Updates the status bar from a UiSettings object.
 */
using Selratia.Domain.DbEntities.Settings;

namespace Selratia.Ui.Main
{
    public interface IStatusBarProvider
    {
        void UpdateStatusBar(UiSettings uiSettings);
    }
}

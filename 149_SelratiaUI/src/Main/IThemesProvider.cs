/*
 * Sets and reads the current UI style and reports whether a special style is active; both style
 * getters return nullable values.
 */
using Selratia.Domain.DbEntities.Settings;

namespace Selratia.Ui.Main
{
    public interface IThemesProvider
    {
        void SetTheme(UiStyleEnumeration styleEnumeration);
        UiStyleEnumeration? GetCurrentStyle();

        bool IsSpecialStyleActive();
        UiStyleEnumeration? GetSpecialStyle();
    }
}

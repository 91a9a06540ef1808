/*
 * Declares two CultureInfo values, a current culture and a current UI culture.
 */
using System.Globalization;

namespace ObriLin.Core.Threading
{
    public interface ICultureFactory
    {
        CultureInfo CurrentCulture { get; }
        CultureInfo CurrentUiCulture { get; }
    }
}

/*
 * Supplies the UI culture from an injected delegate and falls back to the invariant culture when
 * the delegate returns null or throws; CurrentCulture always returns null.
 */
using ObriLin.Core.Threading;

using System;
using System.Globalization;

namespace Selratia.Ui.RamphConfig;
class CultureFactory : ICultureFactory
{
    private Func<CultureInfo> ctf;

    public CultureFactory(Func<CultureInfo> cultureInfoProvider)
    {
        this.ctf = cultureInfoProvider;
    }
    public CultureInfo CurrentCulture => null;

    public CultureInfo CurrentUiCulture
    {
        get
        {
            try
            {
                return ctf.Invoke() ?? CultureInfo.InvariantCulture;
            }
            catch (Exception)
            {
                return CultureInfo.InvariantCulture;
            }
        }
    }
}

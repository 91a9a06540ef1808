/*
 * Reads color clipboard data according to settings; the optional callback, null by default,
 * receives the result as IColorCoordLabCh.
 */
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Ui.ApplicationUtils;

namespace Selratia.Ui.Interfaces
{
    public delegate void ClipboardDataConvertedToLabChCallBack(IColorCoordLabCh lab);
    
    public interface IColorClipboard
    {
       Task GetLabChAsync(ColorClipboardSettings settings, ClipboardDataConvertedToLabChCallBack callback = null);
    }
}

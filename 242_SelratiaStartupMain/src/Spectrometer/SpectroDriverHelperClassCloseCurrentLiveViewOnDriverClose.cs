/*
 * Closes the current live view form when a closing driver supports live view; other drivers cause
 * no action.
 */
using Selratia.Domain.Interfaces.Ui;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Interfaces;
using Selratia.Spectrometer.Legacy.Abstractions;

namespace Selratia.Startup.Main.Spectrometer;

public class SpectroDriverHelperClassCloseCurrentLiveViewOnDriverClose(ILiveViewFormFactory liveViewFormFactory) : ISpectroDriverHelperClassAdditionalActionOnDriverClose
{
    public void Invoke(ISpectroDriver driver)
    {
        if (driver is not ILiveViewCapableDriver)
            return;

        liveViewFormFactory.CloseCurrentLiveViewForm();
    }
}

/*
 * Reads clipboard text for the web UI and turns it into LabCh coordinates through the inherited
 * ColorClipboard parsing. The injected clipboard service is handed a local routine that does the
 * conversion and reports success as a bool.
 */
using System;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;

namespace Selratia.UI.ApplicationUtils;

public class WebColorClipboard : Ui.ApplicationUtils.ColorClipboard, Ui.Interfaces.IColorClipboard
{
    private readonly IColibriUiClipboardService webSelratiaUiClipboardService;

    public WebColorClipboard
    (
        IColibriUiClipboardService selratiaUiClipboardService,
        IClipboardHelper clipboardHelper,
        IColorCoordinateCalculator colorCoordinateCalculator,
        IColibriStatusPoco selratiaStatusPoco,
        IColibriLoggerSingleton log
    ) : base(clipboardHelper, colorCoordinateCalculator, selratiaStatusPoco, log)
    {
        ArgumentNullException.ThrowIfNull(selratiaUiClipboardService);
        webSelratiaUiClipboardService = selratiaUiClipboardService;
    }
    
     
    public async Task GetLabChAsync(Ui.ApplicationUtils.ColorClipboardSettings settings, ClipboardDataConvertedToLabChCallBack callback)
    {
        // Passed to the service as its callback; it returns false without calling the caller's
        // callback when conversion yields null, and true otherwise.
        async Task<bool> DataConvertedCallBack()
        {
            var colorCoordLabCh = ConvertClipboardDataTextToLabCh(settings.IsPercentage);

            if (colorCoordLabCh is null)
                return await Task.FromResult(false);

            // A null callback is skipped, yet the routine still reports true.
            callback?.Invoke(colorCoordLabCh);
            return await Task.FromResult(true);
        }

        await webSelratiaUiClipboardService
            .GetStringAsync(settings.ModalStackProvider, settings.MainViewModel, LiteralsResx.SPECTRUM, DataConvertedCallBack).ConfigureAwait(false);
    }
}

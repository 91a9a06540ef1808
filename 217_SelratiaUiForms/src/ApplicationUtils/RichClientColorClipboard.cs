/*
 * Gives the base color clipboard an async-style entry point. It converts the clipboard text to a
 * LabCh color coordinate and hands the result to a callback.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;
using Selratia.Services;
using Selratia.Framework;
using Selratia.Domain;
using Selratia.Ui.ApplicationUtils;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Forms.ApplicationUtils
{
    public class RichClientColorClipboard: ColorClipboard, IColorClipboard
    {
        public RichClientColorClipboard( IClipboardHelper clipboardHelper, IColorCoordinateCalculator colorCoordinateCalculator, IColibriStatusPoco colibriStatusPoco, IColibriLoggerSingleton log) : base(
            clipboardHelper, colorCoordinateCalculator,  colibriStatusPoco, log)
        {
        }
        /// <summary>
        /// Runs synchronously on the caller's thread. The callback runs before the method returns,
        /// and awaiting the completed task only fits the async signature.
        /// </summary>
        public async Task GetLabChAsync(ColorClipboardSettings settings, ClipboardDataConvertedToLabChCallBack callback)
        {
            // Only IsPercentage is taken from the settings. It is passed to the base conversion
            // unchanged.
            IColorCoordLabCh labCh = ConvertClipboardDataTextToLabCh(settings.IsPercentage);

            callback(labCh);

            await Task.CompletedTask;
        }
    }
}

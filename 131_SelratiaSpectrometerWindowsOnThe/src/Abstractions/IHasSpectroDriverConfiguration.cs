/*
 * Lets a type supply a configuration control and an instrument image.
 */
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;

namespace Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;

public interface IHasSpectroDriverConfiguration
{
    ConfigurationControlBase ConfigurationControl { get; }
    System.Drawing.Image InstrumentImage { get; }
}

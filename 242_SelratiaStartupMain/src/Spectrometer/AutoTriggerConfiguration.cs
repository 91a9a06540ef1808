/*
 * Reads the auto-skip-errors flag from the user settings singleton on every access.
 */
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;

namespace Selratia.Startup.Main.Spectrometer;

public class AutoTriggerConfiguration : IAutoTriggerConfiguration
{
    public bool AutoSkipErrors => UserSettings.Instance.AutoSkipErrors;
}

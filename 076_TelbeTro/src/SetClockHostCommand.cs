/*
 * Builds the set-clock command as the parameter type followed by the settings' own text, joined by
 * string interpolation.
 */
using TelbeTro.Tuples;

namespace TelbeTro
{
    internal class SetClockHostCommand : HostBaseCommand
    {
        public SetClockHostCommand(M3ApClockAndOtherSettings settings)
        {
            Settings = settings;
        }

        public override M3ApParameterType ParamType => M3ApParameterType.SetClock;

        public M3ApClockAndOtherSettings Settings { get; }

        protected override string GetString() => $"{ParamType}{Settings}";
    }
}

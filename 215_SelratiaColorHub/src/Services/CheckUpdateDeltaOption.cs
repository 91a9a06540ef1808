/*
 * Exposes a flag read from the CHECK_UPDATE_DELTA environment variable.
 */
using Selratia.ColorHub.Services.Interfaces;

namespace Selratia.ColorHub.Services;

public class CheckUpdateDeltaOption : ICheckUpdateDeltaOption
{
    private const string CheckUpdateDeltaKey = "CHECK_UPDATE_DELTA";
    public bool CheckUpdateDelta
    {
        get
        {
            var envVar = Environment.GetEnvironmentVariable(CheckUpdateDeltaKey);
            // Re-read on every access; unset, unparseable or false values all give false.
            return envVar != null && bool.TryParse(envVar, out var checkDelta) && checkDelta;
        }
    }
}

/*
 * Thrown by GetSetting when no source yields the requested setting.
 */
namespace Selratia.SettingsServer.Client
{
    public class SettingNotFoundException : Exception
    {
        public SettingNotFoundException(string message)
            : base(message)
        {
        }
    }
}

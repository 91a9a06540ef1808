/*
 * Chooses whether proxy credentials come from the system or are entered manually.
 */
namespace Selratia.Ui.Settings.DatabaseSettings.ViewModels
{
    public enum ProxyCredentialsEnum
    {
        SystemCredentials,
        ManualCredentials
    }
}

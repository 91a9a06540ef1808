/*
 * Contract for obtaining a new SettingsContext on each call to CreateNewContext.
 */
namespace Selratia.SettingsServer.Infrastructure.Db.Context
{ 
    public interface ISettingsContextProvider
    {
        SettingsContext CreateNewContext();
    }
}

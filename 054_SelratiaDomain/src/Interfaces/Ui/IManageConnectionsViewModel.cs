namespace Selratia.Domain.Interfaces.Ui
{
    // used by 149_SelratiaUI
    /// <summary>
    /// View model that manages the database connections on the login screen.
    /// </summary>
    public interface IManageConnectionsViewModel
    {
    }
}

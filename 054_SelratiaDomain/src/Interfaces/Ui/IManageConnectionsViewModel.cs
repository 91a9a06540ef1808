namespace Selratia.Domain.Interfaces.Ui
{
    /// <summary>
    /// View model that manages the database connections on the login screen.
    /// </summary>
    public interface IManageConnectionsViewModel
    {
    }
}

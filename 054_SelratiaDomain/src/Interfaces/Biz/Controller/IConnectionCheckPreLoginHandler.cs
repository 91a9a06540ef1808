namespace Selratia.Domain.Interfaces.Biz.Controller;

/// <summary>
/// Pre-login step that checks the application's database connections before login.
/// </summary>
public interface IConnectionCheckPreLoginHandler : IPreLoginHandler
{
}

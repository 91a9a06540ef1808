namespace Selratia.ColorHub.Infrastructure.DbContext;

public interface IContextConfiguration
{
    /// <summary>
    /// Single setup hook taking no arguments and returning nothing.
    /// </summary>
    void Configure();
}

/*
 * A command that also carries the id of its navigation target.
 */
namespace Selratia.Domain.Commands
{
    public interface INavigationCommand : ICommand
    {
        string NavigationId { get; }
    }
}

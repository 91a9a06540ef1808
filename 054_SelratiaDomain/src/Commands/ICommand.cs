/*
 * A command's enabled state, display name and identifier, all read-only.
 */
namespace Selratia.Domain.Commands;

public interface ICommand
{
    bool IsEnabled { get; }
    string DisplayName { get; }
    string Identifier { get; }
}

/*
 * Adds no members to IMainMenuCommand; it only gives this command its own type.
 */
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

public interface IOpenImportCxF3Command : IMainMenuCommand
{
}

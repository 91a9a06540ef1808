/*
 * Exposes a set of folder Guids; the HashSet keeps each Guid only once.
 */
namespace Selratia.Domain.Interfaces.Persistence;

public interface IHasFolderPk
{
   HashSet<Guid> FolderPk { get; }
}

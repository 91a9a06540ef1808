/*
 * Contract for objects that expose a read-only integer Id.
 */
namespace Selratia.Ui.Interfaces;

public interface IHasId
{
    public int Id { get; }
}

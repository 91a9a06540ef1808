/*
 * Exposes a read-write selection flag that callers can set and query.
 */
namespace Selratia.Domain.Interfaces.Ui
{
    public interface ISelectable
    {
        bool Selected { get; set; }
    }
}

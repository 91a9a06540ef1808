/*
 * Declares one method that returns a window's name as a string.
 */
namespace Selratia.Domain.Interfaces.Ui
{
    public interface IWindowName
    {
        string TryGetName();
    }
}

/*
 * Contract for objects that report their route as a string.
 */
namespace Selratia.Ui.Interfaces;

public interface IRouting
{
    string GetRoute();
}

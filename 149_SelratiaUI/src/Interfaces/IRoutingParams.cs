/*
 * Receives routing arguments as a variable-length list of strings through Set.
 */
namespace Selratia.Ui.Interfaces;

public interface IRoutingParams
{
    void Set(params string[] routingArgs);
}

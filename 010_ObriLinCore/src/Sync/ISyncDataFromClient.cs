/*
 * Declares data received from the client: a path, a property name, and debug info.
 */
namespace ObriLin.Core.Sync {
    public interface ISyncDataFromClient {
        string RamphastosPath { get; }
        string PropertyName { get; }
        string DebugInfo { get; }
    }
}

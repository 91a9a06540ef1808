namespace ObriLin.Core.Sync
{
    /// <summary>
    /// A change sent from the server to the client: the path of the view-model it belongs to.
    /// </summary>
    public interface ISyncDataToClient
    {
        string RamphastosPath { get; }
    }
}

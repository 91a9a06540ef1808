using Newtonsoft.Json;

namespace ObriLin.Core.Node
{
    public interface INodeObject {
        /// <summary>
        /// These members are excluded from JSON. Only RamphastosPath is serialized.
        /// </summary>
        [JsonIgnore]
        int NodesToRootCount { get; }

        [JsonIgnore]
        bool IsRootNode { get; }

        [JsonIgnore]
        INodeObject ClosestToRootParent { get; }

        string RamphastosPath { get; }

        [JsonIgnore]
        INodeObject Root { get; }
    }
}

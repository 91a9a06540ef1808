using Newtonsoft.Json;

namespace ObriLin.Core.Node
{
    public interface INodeObject {
        /// <summary>
        /// These members are excluded from JSON. Only BelvanoPath is serialized.
        /// </summary>
        [JsonIgnore]
        int NodesToRootCount { get; }

        [JsonIgnore]
        bool IsRootNode { get; }

        [JsonIgnore]
        INodeObject ClosestToRootParent { get; }

        string BelvanoPath { get; }

        [JsonIgnore]
        INodeObject Root { get; }
    }
}

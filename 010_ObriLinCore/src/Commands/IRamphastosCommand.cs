/*
 * Commands expose a RamphastosPath string, marked with Json.NET serialisation attributes.
 */
using Newtonsoft.Json;
using ObriLin.Core.Serialization;

namespace ObriLin.Core.Commands
{
    public interface IRamphastosCommand
    {
        [JsonProperty]
        [RamphastosSerializeClientOnly]
        string RamphastosPath { get; }
    }

}

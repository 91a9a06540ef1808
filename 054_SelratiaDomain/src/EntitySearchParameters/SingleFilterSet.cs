/*
 * Pairs a type string with one Guid key passed to the FilterSet base; the parameterless
 * constructor leaves Type null.
 */
namespace Selratia.Domain.EntitySearchParameters;

using System.Runtime.Serialization;
using Abstractions;

public class SingleFilterSet : FilterSet
{
    public SingleFilterSet()
    {
    }

    public SingleFilterSet(string type, Guid guid) : base(guid)
    {
        Type = type;
    }

    [DataMember]
    [ModelProperty(PropertyAlias = "Ty")]
    public string Type { get; set; }
}

/*
 * Holds one clipboard payload: a list of typed items plus the command type, data type names,
 * origin database, referenced object IDs and a timestamp. Each property has a short alias set by
 * its ModelProperty attribute.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;

namespace Selratia.Services.ApplicationUtils;

public class ClipboardEntry<T> : ModelBase
{
    [ModelProperty(PropertyAlias = "CoTy")]
    public ClipboardCommandType ClipboardCommandType { get; set; }

    [ModelProperty(PropertyAlias = "DaTy")] public string? DataType { get; set; }

    [ModelProperty(PropertyAlias = "CoDaTy")]
    public string? ContentDataType { get; set; }

    [ModelProperty(PropertyAlias = "OrDa")]
    public string? OriginDatabase { get; set; }

    [ModelProperty(PropertyAlias = "ReOi")]
    public IList<Guid>? ReferenceOids { get; set; }

    [ModelProperty(PropertyAlias = "Data")]
    public IList<T>? Data { get; set; }

    [ModelProperty(PropertyAlias = "Date")]
    public DateTime Date { get; set; }
}

using System.ComponentModel.DataAnnotations.Schema;
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.Abstractions;

/// <summary>
/// Marks a model property as a meta info, not tracked locally, but serialized to the Ui.
/// (So, basically you can track information locally that is not part of the main systems information, e.g. logic or not entry relevant data)
/// <br/>
/// Usage Example:
/// Only blob, not deblob because blobbing is just to the Ui not back.
/// </summary>
public class MetaInfoReferenceAttribute : OurNotMappedAttribute { }

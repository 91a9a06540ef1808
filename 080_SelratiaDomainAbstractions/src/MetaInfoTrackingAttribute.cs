using System.ComponentModel.DataAnnotations.Schema;
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.Abstractions;

/// <summary>
/// Marks a model property as a meta info, tracked, but serialized to the Ui as well.
/// (So, basically you can track information locally that is not part of the main systems information, e.g. logic or docking tracking)
/// <br/>
/// Usage Example:
/// Roles of a user. User should be able to enable the view locally to make usage easier.
/// </summary>
public class MetaInfoTrackingAttribute : OurNotMappedAttribute { }

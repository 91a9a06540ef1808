#nullable enable
using Selratia.Domain.Abstractions.Notification;

namespace Selratia.Ui.Widgets.MeasurementAssignment.Models;

/// <summary>
/// Model representing the assignment of a sample to a target.
/// </summary>
public class SampleAssignmentModel : NotifyingObject
{
    /// <summary>
    /// Both ids default to Guid.Empty until set, and each setter raises change notification.
    /// </summary>
    Guid sampleOid;
    Guid targetOid;

    public Guid SampleOid
    {
        get => sampleOid;
        set => this.SetValue(ref sampleOid, value);
    }
    public Guid TargetOid
    {
        get => targetOid;
        set => this.SetValue(ref targetOid, value);
    }
}

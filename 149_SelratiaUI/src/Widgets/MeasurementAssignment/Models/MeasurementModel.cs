/*
 * Bindable measurement entry whose Oid, preview colour and linked Oid raise change notifications
 * through SetValue. Name and the Lab/LCh coordinates are fixed at construction.
 */
using Selratia.Domain.Abstractions.Notification;
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Ui.Widgets.MeasurementAssignment.Models;

public class MeasurementModel(Guid oid, string? colorPreview, string name, IColorCoordLabCh labCh) : NotifyingObject
{
    private Guid oid = oid;
    private string? colorPreview = colorPreview;
    private Guid? linkedOid;

    public Guid Oid
    {
        get => oid;
        set => this.SetValue(ref oid, value);
    }
    public string? ColorPreview
    {
        get => colorPreview;
        set => this.SetValue(ref colorPreview, value);
    }

    public Guid? LinkedOid
    {
        get => linkedOid;
        set => this.SetValue(ref linkedOid, value);
    }

    public string Name { get; } = name;
    public IColorCoordLabCh LabCh { get; } = labCh;

    /// <summary>
    /// Each coordinate is formatted to two decimals in the current culture. For example, Name
    /// "Cyan" with L 55.123, a -37.5 and b -50 gives "Cyan (L* 55.12|a* -37.50|b* -50.00)".
    /// </summary>
    public string Tooltip => $"{Name} (L* {String.Format("{0:F2}", LabCh.L)}|a* {String.Format("{0:F2}", LabCh.a)}|b* {String.Format("{0:F2}", LabCh.b)})";
}

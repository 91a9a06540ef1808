/*
 * Guid-keyed data-context widget presenting one target's identity, dates, status and measurement
 * setup as read-only values. ModificationDate is nullable while CreationDate is not.
 */
using Selratia.Domain.DataContext.DataSource.Interface;

namespace Selratia.Domain.Interfaces.Ui.Widgets;

public interface ISingleTargetWidget : ITargetWidget, IColibriDataContextWidget<System.Guid, IHasTargetSequenceConditionsLimitPassed>
{
    string Name { get; }
    string Id { get; }
    System.DateTime? ModificationDate { get; }
    System.DateTime CreationDate { get; }
    string Status { get; }
    string User { get; }
    string Geometry { get; }
    string Instrument { get; }
    string Serial { get; }
    string Aperture { get; }
    string Specular { get; }
    string ColorPreview { get; }
}

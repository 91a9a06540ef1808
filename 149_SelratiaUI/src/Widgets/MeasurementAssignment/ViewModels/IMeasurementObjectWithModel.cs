/*
 * Adds color preview, name, CIELab/Ch values and a Guid identity to a measurement object, and
 * returns its model; covariant T lets a derived model type be used as its base.
 */
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Ui.Widgets.MeasurementAssignment.Models;

namespace Selratia.Ui.Widgets.MeasurementAssignment.ViewModels;

public interface IMeasurementObjectWithModel<out T> : IMeasurementObject, IHasColorPreviewReadonly, IHasNameReadonly, IHasCieLabCh, IEntity<Guid>
{
    public T GetModel();
}

/*
 * A modal view model that raises an event when all measurements are assigned and states whether
 * the dialog should then close automatically.
 */
using Selratia.Domain.Events;

namespace Selratia.Ui.Modal
{
	public interface IModalMeasurementsAssignedDialogViewModel : IModalDialogViewModel
	{
		event MeasurementsAssignedEventHandler OnAllMeasurementsAssigned;

		bool AutomaticallyCloseDialogWhenAllMeasurementsAreAssigned { get; }
	}
}

/*
 * A modal view model that raises OnSubmit through a SubmitEventHandler delegate.
 */
using Selratia.Domain.Events;

namespace Selratia.Ui.Modal
{
	public interface IModalSubmitDialogViewModel : IModalDialogViewModel
	{
		event SubmitEventHandler OnSubmit;
	}
}

namespace Selratia.Ui.Modal
{
	/// <summary>
	/// Modal dialog that averages target or substrate measurements; screens check for it on top of
	/// the modal stack to route incoming measurements there.
	/// </summary>
	public interface IModalAverageTargetOrSubstrateMeasurementsDialogViewModel : IModalDialogViewModel
	{
	}
}

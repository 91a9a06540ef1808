namespace Selratia.RecipeCalculation.FormulationControls
{
	/// <summary>
	/// Marks the controls that edit the parameters of one formulation type (volume, weight,
	/// masterbatch, concentrate, shot). The formulation step shows the one matching the selected
	/// type and treats validators on any other of them as inactive.
	/// </summary>
	public interface ColibriFormulationControl
	{
	}
}

namespace Selratia.RecipeCalculation.RecipeWizardSteps
{
	/// <summary>
	/// A step of the recipe wizard. The controller walks its State and calls these on every entry
	/// that is a step: defaults, wizard mode, permissions and the template's visibility are applied
	/// to all steps alike, and the navigation value names the step the wizard shows.
	/// </summary>
	public interface IRecipeWizardStep
	{
		/// <summary>
		/// Fills the step's controls with their default values.
		/// </summary>
		void InitWithDefaults();

		/// <summary>
		/// Shows or hides the step's controls for the controller's current RecipeWizardMode.
		/// </summary>
		void InitWithWizardMode();

		/// <summary>
		/// Applies the current user's permissions to the step's controls.
		/// </summary>
		void InitWithPermissions();

		/// <summary>
		/// Applies the visibility states of the current colormatch template to the step.
		/// </summary>
		void InitVisibilityWithTemplate();

		/// <summary>
		/// The navigation value (view name) of this step, compared with the controller's SelectedView.
		/// </summary>
		string GetNavigationValue();

		/// <summary>
		/// Whether the step is shown in the wizard.
		/// </summary>
		bool IsVisible();
	}
}

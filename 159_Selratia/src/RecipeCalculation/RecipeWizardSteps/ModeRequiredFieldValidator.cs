using System.ComponentModel;
using System.ComponentModel.Design;

using Selratia.Ui.Validators;
using Selratia.Domain;
using Constants = Selratia.Domain.Constants;

namespace Selratia.RecipeCalculation.RecipeWizardSteps
{
	/// <summary>
	/// Summary description for ModeRequiredFieldValidator.
	/// </summary>
	public class ModeRequiredFieldValidator : RequiredFieldValidator
	{
		#region Private Member Variables
		/// <summary>
		/// Only read in EvaluateIsValid; while it is null the base required-field check always
		/// applies.
		/// </summary>
		private RecipeCalculationController taskController;
		#endregion

		#region Public Properties
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]

		public RecipeCalculationController TaskController
		{ 
			get {return taskController; }
			set {taskController = value; } 
		}
		#endregion

		#region Validation Methods - public & protected

		/// <summary>
		/// Optional, protected method for user to evaluate whether or not validation
		/// should be considered a success.
		/// </summary>
		/// <returns>false if control does not pass defined validation criteria.</returns>
		protected override bool EvaluateIsValid()
		{
			if (taskController != null)
			{
				// In CUSTOM_MIX and FULL_MODE the field is never required, so validation passes
				// whatever it holds.
				if (taskController.RecipeWizardMode == Constants.RECIPE_WIZARD_MODE.CUSTOM_MIX||
					taskController.RecipeWizardMode == Constants.RECIPE_WIZARD_MODE.FULL_MODE )
					return true;
		}
			return base.EvaluateIsValid();
		}

		#endregion
	}
}

using System;

namespace Selratia.RecipeCalculation
{
	/// <summary>
	/// helper class with keys
	/// </summary>
	public static class RecipeCalculationHelper
	{
		#region Keys

		/// <summary>
		/// Each key is a fixed GUID string used to index the shared wizard State, so changing a
		/// value orphans whatever is stored under the old one and every reader must use the same
		/// constant.
		/// </summary>
		public const string MANUAL_RECIPE_MODE_KEY= "{2A7EBB98-985E-4121-BE91-4962BD2FD56A}";
		//true if one or more extended wizard parameter has the value of the "-"
		public const string WIZARD_MODE_KEY = "{9DE8F4DC-7FE4-4d91-B0C7-124C02C02037}";
		//true->we have to close wizard instead of Recipe window
		public const string RECIPE_WIZARD_CANCELED_KEY = "{9990EA23-AB08-4cdc-9932-3BEAB3ACC51F}";
		//UserControl, which display the step usercontrol
		public const string SELECTED_VIEW_KEY = "{855B565A-14E4-4e21-8728-404BEB1EDF4C}";
		/// <summary>
		/// Keys without a comment here are looked up by other wizard steps, so two constants must
		/// never share one GUID string or their entries would overwrite each other.
		/// </summary>
		public const string PARENT_INGREDIENT_KEY = "{BFEDDDB6-D957-4562-8501-497595C0FF80}";
		public const string BACKING_KEY = "{5ADD12F5-1175-45ed-A7DA-727BD4F634F3}";
		public const string PHYSICAL_SAMPLE_BACKING_KEY = "{A9D27BA3-031F-4e47-B5B1-61A1FF51A4B8}";
		public const string WORKING_PHYSICAL_SAMPLE_BACKING_KEY = "{DEAEBDA2-0E48-4158-B25B-6A2A6B49D7FC}";
		public const string STANDARD_KEY      = "{F343EB8B-F463-4769-9198-43D152525423}";
		public const string STANDARD_WHITE_SPECTRUM_KEY = "{C6E0507A-F600-4f90-A3A1-C03CCE40CC14}";
		public const string STANDARD_BLACK_SPECTRUM_KEY = "{AA313CE6-ADCF-46fd-B27E-25BD978B6FC1}";
		/// <summary>
		/// Target and corrected target are kept under separate keys, so a step that writes one does
		/// not change what the other holds.
		/// </summary>
		public const string TARGET_KEY        = "{ABCD4287-F090-430f-B3EF-B4F138FA59BF}";  //now from site, in auto mode !very important! contains only refl.vals
		public const string TARGET_CORRECTED_KEY = "{22C980EF-F1B6-4A42-B66F-332775252A95}";  //from sample@site, and updated with whites and blacks, in auto mode !very important!
		public const string TARGET_OID_KEY    = "{16D2AD60-8B3A-44e6-AB31-A4B4F952992A}";
		//we get back this element from wizard, this will be used to calculate the recipe.
		//also displayed in the target summary at the Recipe result step
		public const string RECIPE_SUMMARY_KEY = "{DA1BB5FE-C16D-431d-907A-806F5330A1A8}";

        //stores the current list of recipes
		public const string RECIPE_LIST_KEY = "{6B512E6D-A78C-41e3-A02F-0DC06708F0BD}";

		//stores that actual state which is the result of some modification
		//after prediction. give it back to wizard when we have to recalc the pred.recipe
		public const string PREDICTED_RECIPE_KEY = "{85171D6D-FF4E-45d8-8AB4-0B3B5D5289BA}";
		//stores the recipe which is out of tolerance/bad (posterior result). User can accept or reject.
		public const string GARBAGE_SAMPLES_KEY = "{96172D6D-004E-45d8-9AB4-1B3B5D5299BA}";
		//stores the recipe, which is out of tol. if give to wizard -> prediction even in firstshot.
		public const string FIRSTSHOT_PREDICTED_RECIPE_KEY = "{563CC08B-B913-46af-B476-4C901C01A36C}";
		//row of the recipe, which is selected in the Recipe/Result
		public const string SELECTED_RECIPE_SUMMARY_ROW_KEY = "{C9D3E5BA-068F-4918-9DBA-CF5CE8B4CB7C}";

		//for the window title
		public const string WINDOW_TITLE_KEY = "{2C7AC78C-034A-4990-A7CE-ADC29D7FAB86}";

		//colormatch template name
		public const string TEMPLATE_NAME_KEY   = "{0C14F99B-3E9D-482f-9839-0F205C4ED2DC}";
		//for the spectral curves: use here prefix (i.e. 1. or 2.) as Options->Observer1; these values are get back to
		//results.
		public const string CURRENT_COORDCALCCOND_KEY   = "{1F060FB7-30F0-459e-B613-18FB8AF6EBAE}";
		//we get from QC withe self match white spec.
		public const string LEFTOVER_SPECTRUM_KEY = "{0BE5F178-CB0E-43FC-8C1C-4A28245E5434}";
		/// <summary>
		/// The black leftover spectrum pairs with the white one above; both must be read together
		/// when a leftover is used.
		/// </summary>
		public const string LEFTOVER_BLACK_SPECTRUM_KEY = "{535B258A-7DA7-493F-8EA2-38A9E87480CF}";
		//iff we entered from QC Results, wizard pops an yes/no box: should it use that leftover or not?
		//if choosed yes: this spectrum will used in the recipe calculation. Only if we choosed : leftover,
		//and correction!
		public const string OVERRIDE_LEFTOVER_SPECTRUM_KEY = "{005AFAE7-498E-4D1D-B3BD-5A07247D3875}";
		/// <summary>
		/// Kept separate from the plain leftover keys, so a user declining the override leaves the
		/// original leftover spectra untouched.
		/// </summary>
		public const string OVERRIDE_LEFTOVER_BLACK_SPECTRUM_KEY = "{A9E5BBB2-7FE2-49CF-92A0-C81EDEDAAE43}";
		//we get back these 2 spectrum, after recipe calculation, they will be overriden with the values
		//of the Producible ingredient
		public const string OVERRIDE_LEFTOVER_INGREDIENT_OID = "{08B566B8-47C7-4DEC-A621-D62161F4733E}";

		//contains the zillions of attributes. First page: Type, IndustryMetering, formula, formformula...
		public const string TARGETPARAMETER_KEY = "{508DE357-8E70-4c8c-A43E-F6F7A6C304B3}";

		/// <summary>
		/// The physical sample, its corrected copy, its white and black spectra and its backing
		/// form one group that Load creates together.
		/// </summary>
		public const string PHYSICAL_SAMPLE_KEY = "{480C455E-B1D1-4228-8676-14A4C4659F9D}";
		public const string PHYSICAL_SAMPLE_CORRECTED_KEY = "{590C455E-B2D2-4338-8676-14A5C4659F9D}";
		public const string PHYSICAL_SAMPLE_WHITE_SPECTRUM_KEY = "{2E2331F8-2E3C-4a55-881B-1CEA3723BBDF}";
		public const string PHYSICAL_SAMPLE_BLACK_SPECTRUM_KEY = "{F25439F1-E454-45bc-9040-BB3AF1580DEF}";

		/// <summary>
		/// The working copies sit beside the physical sample set, so edits can be made on them
		/// while the physical sample keys keep their own objects.
		/// </summary>
		public const string WORKING_PHYSICAL_SAMPLE_KEY = "{02E231C9-CB0A-4f34-9138-3FF4E038B929}";
		public const string WORKING_PHYSICAL_SAMPLE_WHITE_SPECTRUM_KEY = "{56266BA9-87FE-474b-B553-42272E2E6B88}";
		public const string WORKING_PHYSICAL_SAMPLE_BLACK_SPECTRUM_KEY = "{78FB5B8D-0B24-4fff-A686-57F95E3DD149}";


		public const string INDUSTRY_SUBINDUSTRY_KEY          = "{8FDC5A82-D244-471d-B561-B23C5552F17A}";
		public const string COLORANTSET_KEY                      = "{1983B2C3-2871-4fd1-8004-F425E5BF2CC5}";
		//we store this selected object from callect if the user pushes the formobject
		public const string PRODUCT_TEMPLATE_FORPUSH_OID_KEY   = "{4d138330-fa70-48f2-b153-f6ee66b7ed00}";
		public const string RECIPERESULT_KEY                      = "{DF97C40A-531D-4ddb-A31B-A98422D5C5B9}";
		public const string SELECTED_RESULT_ROW_KEY               = "{F4072220-932D-43e1-8D79-C693E7BCAD72}";
		/// <summary>
		/// Manual and automatic combinatorics parameters are stored under two keys and Load creates
		/// a separate object for each, so a change made in manual mode is not seen in the automatic
		/// set.
		/// </summary>
		public const string COMBINATORICS_PARAMETERS_MANUAL_KEY   = "{1CB029FB-C1E4-4df8-B01D-C6C853DEDD70}";
		public const string COMBINATORICS_PARAMETERS_KEY          = "{69CC2911-7C69-4cc9-BE7A-90DF74DC9EF3}";
		public const string COLORMATCH_TEMPLATE_KEY               = "{445E0D6A-20B1-4515-B468-40B3EF7D0E86}";
		public const string CALCULATION_PARAMETERS_KEY            = "{57CCC70C-312F-483f-BFA1-25602DE2780D}";
		public const string EXPERTSYSTEM_PARAMETERS_KEY           = "{217E3D1A-D052-44c6-ACA2-A2483DA862D7}";
		public const string FORMULATION_PARAMETERS_KEY            = "{9F2855BE-2D10-4c77-A191-1AC1A364C5D6}";

		/// <summary>
		/// holds some computational settigs (CalculationParametersBO). It used directly by the Expert system.
		/// and it can modifies be Manual_Mode processings.
		/// </summary>
		public const string CUSTOM_PROPERTIES_PARAMETERS_KEY = "{4A2EAE01-F60A-49da-927C-A7882E52D6BA}";
		/// <summary>
		/// This is a marker value, not a state key, so it need not be a GUID; a wizard parameter
		/// equal to "-" counts as switched off.
		/// </summary>
		public static readonly string EXPERT_PARAMETER_OFF = "-";
		public const string FORMULATION_DATA_KEY = "{4CBD6DAA-5A5A-43dd-8E09-3C8CC1150845}";

		/// <summary>
		/// in MANUAL_MODE, if recipe calc can not execute, we store the ex. here.
		/// </summary>
		public const string SE_EXCEPTION_KEY = "{E627E0E2-945B-444e-8794-63C3E4FB0188}";

		/// <summary>
		/// Titles, captions, colours, values and sums are parallel lists that make up one
		/// formulation table, so their entries must stay in step.
		/// </summary>
		public const string FORMULATION_TITLES_KEY  = "{164339A8-735B-4A4B-ACA9-B499F6165005}";
		public const string FORMULATION_CAPTIONS_KEY  = "{E1CE6889-E845-42fd-9217-68512A056B89}";
		public const string FORMULATION_COLORS_KEY   = "{CFBDA2C4-40E0-4bcc-9E80-9C371B893BA1}";
		/// <summary>
		/// list of rows: for each row we store a string[], which stores the data for the row.
		/// string MUST be used, because of the appropriate format!
		/// </summary>
		public const string FORMULATION_VALUES_KEY   = "{11A12420-71FD-453b-8658-29B3C764ADB6}";
		/// <summary>
		/// Sums are kept as strings, like the row values, so they show in the same format.
		/// </summary>
		public const string FORMULATION_SUMS_KEY   = "{A9692734-B6B1-408f-886E-46B239B9A45B}";

		//useful: which usercontrol is visible now? for the help
		public const string RECIPE_CALC_FORM_KEY               = "{8F645C84-59AD-48E3-8C4E-B91AF4AC14E4}";
		/// <summary>
		/// The control keys identify the wizard step controls, while the NAV values below are the
		/// control names used for navigation; each step has one of each.
		/// </summary>
		public const string COLORANTSET_CONTROL_KEY            = "{7F635C84-59AD-48e2-8C4E-B90AF4AC04E3}";
		public const string STANDARD_CONTROL_KEY               = "{9533545A-93BB-4969-911F-B41389F338CB}";
		public const string CUSTOM_PROPERTIES_CONTROL_KEY      = "{A86FE1B2-3698-4219-95F0-16B44E501D74}";
		public const string COLORANT_CONTROL_KEY               = "{E20BAB46-80C0-4888-A292-AAAF93E81C3E}";
		public const string FORMULATION_CONTROL_KEY            = "{B7C16F7D-ACFC-44d1-A6F2-C8DFBA9CEE4B}";
		public const string EXPERTSYSTEM_CONTROL_KEY           = "{75863D35-3E6B-4c86-915D-FD3E7FD6C846}";
		public const string RECIPE_CONTROL_KEY                 = "{6AB14389-B00C-4f88-BE89-BB6481EBB199}";
		public const string QC_CONTROL_KEY                     = "{43C4F4B1-9C5A-41BC-96A3-C9ED95C842BF}";

		/// <summary>
		/// These must match the control names used by the navigation, so renaming a step control
		/// means changing its value here.
		/// </summary>
		public const string COLORANTSET_NAV_VALUE = "colorantSetSelectionControl";
		public const string STANDARD_NAV_VALUE = "standardSelectionControl";
		public const string CUSTOM_PROPS_NAV_VALUE = "customPropertiesControl";
		public const string COLORANT_NAV_VALUE = "colorantSelectionControl";
		public const string FORMULATION_NAV_VALUE = "formulationControl";
		public const string EXPERTSYSTEM_NAV_VALUE = "expertSystemControl";
		public const string RECIPE_NAV_VALUE = "recipeResultControl";
		public const string QC_NAV_VALUE = "qualityControlControl";

		//this prop is lazy true by default. We have to initialize it, if we enter with a non-lazy object.
		//actually this prop. is for error processing, because all the standards are stored.
		public const string STANDARD_IS_EQUAL_TO_MANUAL_KEY = "{3AB5344E-865F-4D2C-87C0-031FB06494D6}";

		/// <summary>
		/// Load fills this with an empty dictionary from Guid to SampleBO, so readers can look up
		/// samples without checking for null first.
		/// </summary>
		public const string SAMPLE_CACHE = "{9C4D9C60-EB67-461A-AE0F-80C2572836EF}";
		/// <summary>
		/// Unlike most keys here, Load puts nothing under this one, so a reader must expect it to
		/// be absent from a fresh state.
		/// </summary>
		public const string PHYSICAL_SOLID_RCP_ADAPTER = "{3DA8BF85-FD73-400B-BFFB-0A5A04D46357}";

		#endregion
	}
}

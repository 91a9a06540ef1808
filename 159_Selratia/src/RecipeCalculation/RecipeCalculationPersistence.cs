/*
 * Builds the initial state for the UIProcess framework instead of restoring a saved one. Load
 * creates a State for the given task id and fills it with a new business object, collection or
 * starting value under the keys defined in RecipeCalculationHelper. Most business objects receive
 * the state and the key they are stored under. Init, Remove and Save have empty bodies, so nothing
 * is kept between calls, and each Load returns a fresh state.
 */
using System;
using System.Drawing;
using System.Collections.Specialized;
using System.Collections.Generic;
using Microsoft.ApplicationBlocks.UIProcess;
using Selratia.BusinessObject;
using Selratia.Biz.Temporary;
using Selratia.Biz.Datasets;
using Selratia.Colorimetry;
using Selratia.Domain.Computation;

namespace Selratia.RecipeCalculation
{
	/// <summary>
	/// will be used by the UIProcess framework. To create a new state.
	/// </summary>
	public class RecipeCalculationPersistence:IStatePersistence
	{
		/// <summary>
		/// The parameters are ignored; the class reads no configuration.
		/// </summary>
		public void Init(NameValueCollection statePersistenceParameters)
		{
		}

		/// <summary>
		/// Nothing is stored per task, so there is nothing to remove.
		/// </summary>
		public void Remove(System.Guid taskId)
		{
		}

		/// <summary>
		/// Builds a new State on every call, whether or not this task id was loaded before, so
		/// changes made to an earlier state are not recovered by loading again.
		/// </summary>
		public State Load(System.Guid taskId)
		{
			State state=new State(taskId);
			// Each business object is given the state and the same key it is stored under; when
			// adding an entry, keep the constructor key and the indexer key identical.
			state[RecipeCalculationHelper.STANDARD_WHITE_SPECTRUM_KEY]=new SpectrumBO(state, RecipeCalculationHelper.STANDARD_WHITE_SPECTRUM_KEY);
			state[RecipeCalculationHelper.STANDARD_BLACK_SPECTRUM_KEY]=new SpectrumBO(state, RecipeCalculationHelper.STANDARD_BLACK_SPECTRUM_KEY);
			state[RecipeCalculationHelper.STANDARD_KEY]=new SampleBO(state, RecipeCalculationHelper.STANDARD_KEY);
			state[RecipeCalculationHelper.TARGET_KEY]=new TargetBO(state, RecipeCalculationHelper.TARGET_KEY);
			state[RecipeCalculationHelper.TARGET_CORRECTED_KEY]=new TargetBO(state, RecipeCalculationHelper.TARGET_CORRECTED_KEY);
			// The target id starts as Guid.Empty rather than as a real object id.
			state[RecipeCalculationHelper.TARGET_OID_KEY]=Guid.Empty;
			state[RecipeCalculationHelper.BACKING_KEY]=new SampleBO(state,
				RecipeCalculationHelper.BACKING_KEY);
			state[RecipeCalculationHelper.RECIPE_SUMMARY_KEY]=new RecipeSummaryBO(
				state, RecipeCalculationHelper.RECIPE_SUMMARY_KEY);
			// This key holds a single SampleBO, not a list type, so code reading it must cast to
			// SampleBO.
			state[RecipeCalculationHelper.RECIPE_LIST_KEY]=new SampleBO(state,
				RecipeCalculationHelper.RECIPE_LIST_KEY);
			state[RecipeCalculationHelper.PREDICTED_RECIPE_KEY]=new SampleBO(state,
				RecipeCalculationHelper.PREDICTED_RECIPE_KEY);
			state[RecipeCalculationHelper.GARBAGE_SAMPLES_KEY]=new SampleBO(state,
				RecipeCalculationHelper.GARBAGE_SAMPLES_KEY);
			state[RecipeCalculationHelper.FIRSTSHOT_PREDICTED_RECIPE_KEY]=new SampleBO(state,
				RecipeCalculationHelper.FIRSTSHOT_PREDICTED_RECIPE_KEY);
			state[RecipeCalculationHelper.WINDOW_TITLE_KEY]="";
			state[RecipeCalculationHelper.TEMPLATE_NAME_KEY]="";
			// Observer and illuminant come from ColorimetryGlobals; the observer is cast to int
			// for the CoordCalcConditionImpl constructor.
			state[RecipeCalculationHelper.CURRENT_COORDCALCCOND_KEY]=
				new CoordCalcConditionImpl((int)ColorimetryGlobals.OBSERVER, 
				ColorimetryGlobals.ILLUMINANT);
			state[RecipeCalculationHelper.PHYSICAL_SAMPLE_KEY]=new SampleBO(state, RecipeCalculationHelper.PHYSICAL_SAMPLE_KEY);
			state[RecipeCalculationHelper.PHYSICAL_SAMPLE_CORRECTED_KEY]=new SampleBO(state, RecipeCalculationHelper.PHYSICAL_SAMPLE_CORRECTED_KEY);
			state[RecipeCalculationHelper.PHYSICAL_SAMPLE_WHITE_SPECTRUM_KEY]=new SpectrumBO(state, RecipeCalculationHelper.PHYSICAL_SAMPLE_WHITE_SPECTRUM_KEY);
			state[RecipeCalculationHelper.PHYSICAL_SAMPLE_BLACK_SPECTRUM_KEY]=new SpectrumBO(state, RecipeCalculationHelper.PHYSICAL_SAMPLE_BLACK_SPECTRUM_KEY);
			state[RecipeCalculationHelper.PHYSICAL_SAMPLE_BACKING_KEY]=new SampleBO(state, RecipeCalculationHelper.PHYSICAL_SAMPLE_BACKING_KEY);
			state[RecipeCalculationHelper.WORKING_PHYSICAL_SAMPLE_KEY]=new SampleBO(state, RecipeCalculationHelper.WORKING_PHYSICAL_SAMPLE_KEY);
			state[RecipeCalculationHelper.WORKING_PHYSICAL_SAMPLE_WHITE_SPECTRUM_KEY]=new SpectrumBO(state, RecipeCalculationHelper.WORKING_PHYSICAL_SAMPLE_WHITE_SPECTRUM_KEY);
			state[RecipeCalculationHelper.WORKING_PHYSICAL_SAMPLE_BLACK_SPECTRUM_KEY]=new SpectrumBO(state, RecipeCalculationHelper.WORKING_PHYSICAL_SAMPLE_BLACK_SPECTRUM_KEY);
			state[RecipeCalculationHelper.WORKING_PHYSICAL_SAMPLE_BACKING_KEY]=new SampleBO(state, RecipeCalculationHelper.WORKING_PHYSICAL_SAMPLE_BACKING_KEY);
			state[RecipeCalculationHelper.RECIPERESULT_KEY]=new ResultBO(state, RecipeCalculationHelper.RECIPERESULT_KEY);
			state[RecipeCalculationHelper.COLORMATCH_TEMPLATE_KEY]=new ColormatchTemplateBO(state, RecipeCalculationHelper.COLORMATCH_TEMPLATE_KEY);
			state[RecipeCalculationHelper.COMBINATORICS_PARAMETERS_KEY]=new CombinatoricsParametersBO(state, 
				RecipeCalculationHelper.COMBINATORICS_PARAMETERS_KEY);
			// The automatic and manual combinatorics keys get two separate instances, so editing
			// one does not change the other.
			state[RecipeCalculationHelper.COMBINATORICS_PARAMETERS_MANUAL_KEY]=new CombinatoricsParametersBO(state, 
				RecipeCalculationHelper.COMBINATORICS_PARAMETERS_MANUAL_KEY);

			//new parameter objects (BO) handling
			state[RecipeCalculationHelper.CALCULATION_PARAMETERS_KEY]=new CalculationParametersBO(
				state, RecipeCalculationHelper.CALCULATION_PARAMETERS_KEY);
			state[RecipeCalculationHelper.EXPERTSYSTEM_PARAMETERS_KEY]=new ExpertSystemParametersBO(
				state, RecipeCalculationHelper.EXPERTSYSTEM_PARAMETERS_KEY);
			state[RecipeCalculationHelper.FORMULATION_PARAMETERS_KEY]=new FormulationParametersBO(
				state, RecipeCalculationHelper.FORMULATION_PARAMETERS_KEY);
			// Unlike the business objects, the dataset is created without the state or its key.
			state[RecipeCalculationHelper.FORMULATION_DATA_KEY] = new FormulationDataDS();
			// Stored explicitly as null, so readers of this key must handle null until some other
			// code assigns a value.
			state[RecipeCalculationHelper.CUSTOM_PROPERTIES_PARAMETERS_KEY]=null;
			state[RecipeCalculationHelper.FORMULATION_TITLES_KEY]=new List<string>();
			state[RecipeCalculationHelper.FORMULATION_CAPTIONS_KEY]=new List<string>();
			state[RecipeCalculationHelper.FORMULATION_COLORS_KEY]=new List<System.Drawing.Color>();
			// Each inner list holds the string cells of one row, and rows start empty.
			state[RecipeCalculationHelper.FORMULATION_VALUES_KEY]=new List<IList<string>>();
			state[RecipeCalculationHelper.FORMULATION_SUMS_KEY]=new List<string>();

			//this prop is lazy true by default. We have to initialize it, if we enter with a non-lazy object.
			//actually this prop. is for error processing, because all the standards are stored.
			state[RecipeCalculationHelper.STANDARD_IS_EQUAL_TO_MANUAL_KEY]=false;
			// The sample cache starts as an empty dictionary keyed by Guid.
			state[RecipeCalculationHelper.SAMPLE_CACHE] = new Dictionary<Guid, SampleBO>();
			return state;
		}

		/// <summary>
		/// The state is discarded here, so nothing written to it outlives the task.
		/// </summary>
		public void Save(State state)
		{
		}
	}
}

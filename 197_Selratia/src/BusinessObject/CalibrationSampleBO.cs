/*
 * Manages the calibration samples of one target ingredient in a colorant set, held in this
 * object's SampleDS tables, and converts between each sample's per-ingredient recipe rows and six
 * fixed amount columns on its sample row. LoadCalibrationSamples stores the colorant set, target
 * ingredient and spectrum conditions in fields and then loads the samples; GetRecipe,
 * GetOpticalData, ReloadOneSample and the conversions read those fields, so it has to run first.
 * The Ingredients array puts ingredients into six slots in IngredientNames order, and GetRecipe,
 * SolidRecipesToSampleRows and SampleRowsToSolidRecipe all index by those slots.
 * RecalculateConcentrations moves amounts between formulation types by running each sample through
 * a throwaway SampleBO. A usage-list string on each ingredient calibration row records, per
 * spectrum-condition key, whether the sample is selected.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using Selratia.BusinessLayer;
using Selratia.BusinessLayer.I_BL_DALTELIX_API;
using Selratia.DataLayer;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Temporary;
using Selratia.Computation;
using Selratia.Computation.Matching;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.DomainMethods.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Spectrometer.Abstractions.Interfaces;
using Selratia.Specify.Domain.Models.SampleAggregate;

using log4net;

using FormulationParameters = Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob.FormulationParameters;
using FormulationParametersDS = Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob.FormulationParametersDS;

namespace Selratia.BusinessObject
{
	[Serializable]
	public class CalibrationSampleBO : SampleBO
	{
		private static readonly ILog Log = LogManager.GetLogger(typeof(CalibrationSampleBO));

		/// <summary>
		/// These services are resolved once, when the type is initialised; if
		/// ServiceLocator.ObjectFactory is null at that moment, the field stays null for the rest
		/// of the process.
		/// </summary>
		private static readonly IViscosityService ViscosityService = ServiceLocator.ObjectFactory?.Create<IViscosityService>();

		private static readonly IFormulationService FormulationService = ServiceLocator.ObjectFactory?.Create<IFormulationService>();

		private static readonly IInkFormulationService InkFormulationService = ServiceLocator.ObjectFactory?.Create<IInkFormulationService>();

		private static readonly IInstrumentTypeService InstrumentTypeService = ServiceLocator.ObjectFactory?.Create<IInstrumentTypeService>();

		private static readonly IFormulationParametersFactory FormulationParametersFactory = ServiceLocator.ObjectFactory?.Create<IFormulationParametersFactory>();

		/// <summary>
		/// Set by LoadCalibrationSamples or the ColorantSet setter; TargetIngredientRow,
		/// GetIngredients and the recipe conversions all read it.
		/// </summary>
		private ColorantSetBO colorantSetBO;

		/// <summary>
		/// Only LoadCalibrationSamples assigns this; LoadSamples builds its selection key from it,
		/// and GetOpticalData returns null while it is unset.
		/// </summary>
		private SpectrumConditionsDS.SpectrumConditionsRow spectrumConditionsRow;

		private Guid targetIngredientOID;

		private ColorantSetDS.IngredientRow targetIngredientRow;

		/// <summary>
		/// Cache behind the Ingredients property; GetRecipe can also write new ingredients into
		/// slots 4 and 5 of it.
		/// </summary>
		private ColorantSetDS.IngredientRow[] ingredients;

		private readonly string connectionString;

		/// <summary>
		/// Column names on the Sample table, in slot order: index i here matches index i of
		/// Ingredients and of the array GetRecipe returns, with slot 0 for type 1 ingredients and
		/// slot 1 for the target.
		/// </summary>
		public readonly string[] IngredientNames =
		{
			"Binder", "Colorant", "White", "Black", "AdditionalIngredient1",
			"AdditionalIngredient2"

		};

		public CalibrationSampleBO() : base()
		{
		}

		[Obsolete("Obsolete")]
		public CalibrationSampleBO(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public CalibrationSampleBO(SampleDS sampleDS) : base()
		{
			// DataSet.Merge copies the given dataset's rows into this object's tables; the fields
			// stay unset.
			Merge(sampleDS);
		}

		public CalibrationSampleBO(string connectionString) : base()
		{
			this.connectionString = connectionString;
		}

		public Guid TargetIngredientOID
		{
			get
			{
				return this.targetIngredientOID;
			}
			set
			{
				this.targetIngredientOID = value;
			}
		}

		public ColorantSetDS.IngredientRow TargetIngredientRow
		{
			get
			{
				// The row is cached on the first successful lookup and never refreshed, so
				// changing TargetIngredientOID or ColorantSet later keeps the old row; while no
				// colorant set is assigned, the result stays null.
				if((targetIngredientRow == null) && (colorantSetBO != null))
				{
					targetIngredientRow = colorantSetBO.Ingredient.FindByIngredient_OID(TargetIngredientOID);
				}

				return targetIngredientRow;
			}
		}

		public ColorantSetBO ColorantSet
		{
			get
			{
				return colorantSetBO;
			}
			set
			{
				colorantSetBO = value;
			}
		}

		public ColorantSetDS.IngredientRow[] Ingredients
		{
			get
			{
				// A null result is not cached, so GetIngredients runs again on every access until
				// the target ingredient row can be resolved.
				return ingredients ?? (ingredients = GetIngredients());
			}
		}

		/// <summary>
		/// The three fields must be set before LoadSamples, because it reads the ingredient OID and
		/// spectrum conditions from them and not from arguments.
		/// </summary>
		public void LoadCalibrationSamples(Guid ingredientOID, ColorantSetBO colorantSet, SpectrumConditionsDS.SpectrumConditionsRow mySpectrumConditionsRow)
		{
			colorantSetBO = colorantSet;
			targetIngredientOID = ingredientOID;
			spectrumConditionsRow = mySpectrumConditionsRow;
			LoadSamples(this);
		}

		/// <summary>
		/// Works on the passed SampleBO but takes the ingredient and spectrum conditions from this
		/// object's fields, which lets ReloadOneSample load into a fresh, separate SampleBO.
		/// </summary>
		private void LoadSamples(SampleBO sampleBO)
		{
			new SampleDO(SAMPLE_TYPE.Calibration).GetSampleByIngredient(sampleBO, targetIngredientOID);
			sampleBO.CopyCreationDateToModificationDateIfEmpty();
			sampleBO.AddMeasurementIDColumn();
			// Incompatible spectra are removed before selection and colour calculation, so
			// CalculateLabAndColorPreview at the end sees only spectra that match the stored
			// conditions.
			sampleBO.DeleteNonCompatibleSpectra(spectrumConditionsRow, SpectrumConditions);

			//Create the spec cond key:
			string specCondKey = GetSpecCondKey(spectrumConditionsRow);

			//Set the "IngredientCalibrationRow.Sample_OID" selection:
			foreach (SampleDS.IngredientCalibrationRow ingrCalRow in sampleBO.IngredientCalibration)
			{
				// Only calibration rows of the target ingredient with a non-empty usage list can
				// change the selection; a null from IsSampleSelected means the key is not there,
				// and the sample keeps its stored SelectedCalibration.
				if ((ingrCalRow.Ingredient_OID == targetIngredientOID) && !ingrCalRow.IsUsageListNull() && (ingrCalRow.UsageList.Length > 0))
				{
					bool? isSelected = IsSampleSelected(ingrCalRow.UsageList, specCondKey);

					if (isSelected != null)
					{
						SampleDS.SampleRow sampleRow = sampleBO.Sample.FindBySample_OID(ingrCalRow.Sample_OID);

						if (sampleRow.SelectedCalibration != isSelected.Value)
						{
							sampleRow.SelectedCalibration = isSelected.Value;
						}
					}
				}
			}

			sampleBO.CalculateLabAndColorPreview(true);
		}

		public void ReloadOneSample(Guid sampleOID)
		{
			// A separate SampleBO receives every sample of the target ingredient, so this object's
			// rows are untouched until the one requested sample is swapped in.
			SampleBO sampleBO = new SampleBO();

			LoadSamples(sampleBO);

			SampleBO sampleBO2 = sampleBO.SelectSample_BySample_OID(sampleOID);

			SampleDS.SampleRow mySampleRow = Sample.FindBySample_OID(sampleOID);

			// The local row is replaced when it has no modification date or when the stored date
			// differs from the freshly loaded one; equal dates leave it as it is.
			if (mySampleRow.IsModificationDateNull() || (sampleBO2.Sample[0].ModificationDate.CompareTo(mySampleRow.ModificationDate) != 0))
			{
				Sample.RemoveSampleRow(mySampleRow);
				// AcceptChanges on the dataset makes the removal final, so it is not saved later
				// as a delete; it also commits every other pending edit in this object.
				AcceptChanges();

				Merge(sampleBO2);
				// Accepting again makes the merged row look unchanged, like a row that was just
				// loaded.
				AcceptChanges();
			}
		}

		public SpectrumConditionsDS.SpectrumConditionsRow UpdateUsageList(Guid spectrumConditionsOID)
		{
			// Loads every spectrum condition, takes the row with the given OID, rewrites all usage
			// lists for its key and returns that row to the caller.
			SpectrumConditionsDO theSpectrumConditionsDO = new SpectrumConditionsDO();
			SpectrumConditionsDS theCompleteSpectrumConditions = new SpectrumConditionsDS();
			theSpectrumConditionsDO.GetAllSpectrumConditions(theCompleteSpectrumConditions);
			SpectrumConditionsDS.SpectrumConditionsRow newSpectrumConditionsRow = theCompleteSpectrumConditions.SpectrumConditions.FindBySpectrumConditions_OID(spectrumConditionsOID);
			UpdateUsageList(newSpectrumConditionsRow);

			return newSpectrumConditionsRow;
		}

		/// <summary>
		/// A usage list is a chain of entries, each a sign followed by a spectrum-condition key,
		/// for example "+Ad8I31-Bd8E16". Every live calibration row receives an entry for this key
		/// if it has none, and the sign of that entry is set from the sample's SelectedCalibration.
		/// </summary>
		public void UpdateUsageList(SpectrumConditionsDS.SpectrumConditionsRow specCondRow)
		{
			//Create the spec cond key:
			string specCondKey = GetSpecCondKey(specCondRow);

			foreach (SampleDS.IngredientCalibrationRow ingrCalRow in IngredientCalibration)
			{
				if (ingrCalRow.RowState != DataRowState.Deleted)
				{
					if (ingrCalRow.IsUsageListNull())
					{
						// A null list becomes empty so that Contains and the string concatenation
						// below can work on it.
						ingrCalRow.UsageList = "";
					}

					if (!ingrCalRow.UsageList.Contains(specCondKey))
					{
						// A missing key is put in front with a provisional '+'; the sign is
						// corrected below from the sample row. With key "Ad8I31" and list
						// "-Bd8E16", the list becomes "+Ad8I31-Bd8E16".
						ingrCalRow.UsageList = "+" + specCondKey + ingrCalRow.UsageList;
					}

					SampleDS.SampleRow sampleRow = Sample.FindBySample_OID(ingrCalRow.Sample_OID);

					if (sampleRow != null)
					{
						// IndexOf finds the first occurrence of the key, and its sign sits at
						// position i1 - 1.
						int i1 = ingrCalRow.UsageList.IndexOf(specCondKey);

						if (sampleRow.IsSelectedCalibrationNull())
						{
							// A sample with no selection recorded counts as selected and gets that
							// value stored.
							sampleRow.SelectedCalibration = true;
						}

						char c1 = sampleRow.SelectedCalibration ? '+' : '-';
						// Only the single sign character before the key is replaced: with
						// "-Ad8I31" and a selected sample, the result is "+Ad8I31".
						ingrCalRow.UsageList = ingrCalRow.UsageList[..(i1 - 1)] + c1 + ingrCalRow.UsageList[i1..];
					}
				}
			}
		}

		private static string GetSpecCondKey(SpectrumConditionsDS.SpectrumConditionsRow specCondRow)
		{
			// The key joins instrument type, geometry, specular and value count as text, with a
			// null part giving an empty string: "A", "d8", "I" and 31 give "Ad8I31".
			string specInstrType = specCondRow.IsInstrumentTypeNull() 	? "" : specCondRow.InstrumentType;
			string specGeometry = specCondRow.Geometry;
			string specSpecular = specCondRow.IsSpecularNull() ? "" : specCondRow.Specular;
			string specCount = specCondRow.IsValuesCountNull() ? "" : specCondRow.ValuesCount.ToString();
			string specCondKey = specInstrType + specGeometry + specSpecular + specCount;

			return specCondKey;
		}

		private static bool? IsSampleSelected(string usageList, string specCondKey)
		{
			bool? isSelected = null;
			// The key is searched as a plain substring, and the character just before the first
			// match is read as its sign.
			int index = usageList.IndexOf(specCondKey);

			// A key at position 0 has no sign before it and, like a key that is absent, gives null
			// rather than true or false.
			if (index > 0)
			{
				isSelected = usageList[index - 1] == '+';
			}

			return isSelected;
		}

		public void SetCalibrationSamplesByColorantSet(Guid colorantSetOID)
		{
			// None of the fields is set here, so the target ingredient, colorant set and spectrum
			// conditions keep the values they already had.
			new SampleDO(SAMPLE_TYPE.Calibration).GetSampleByColorantSetWithIngredientCalibration(this, colorantSetOID);
		}

		/// <summary>
		/// Adds the ingredient to the recipe of the sample as its next row, with what the colorant
		/// set knows of it; both concentrations start at 0 for the caller to set.
		/// </summary>
		public SampleDS.SolidRecipeRow AddIngredientToSolidRecipe(SampleDS.SampleRow sampleRow, ColorantSetDS.IngredientRow ingredientRow)
		{
			SampleDS.SolidRecipeRow recipeRow = SolidRecipe.NewSolidRecipeRow();
			recipeRow.SolidRecipe_OID = Framework.SequentialGuids.SequentialGuidCreator.NewGuid();
			recipeRow.Sample_OID = sampleRow.Sample_OID;
			// The new row goes after the sample's live rows: with three live rows and one deleted
			// row, Sequence becomes 4.
			recipeRow.Sequence = SolidRecipe.Count(r => r.RowState != DataRowState.Deleted && r.Sample_OID == sampleRow.Sample_OID) + 1;
			recipeRow.Ingredient_OID = ingredientRow.Ingredient_OID;
			recipeRow.Ingredient_Type = ingredientRow.IngredientType;
			recipeRow.IngredientName = ingredientRow.Name;
			recipeRow.Concentration = 0;
			recipeRow.FormulationConcentration = 0;
			if (!ingredientRow.IsColorGroupNull())
			{
				recipeRow.Ingredient_ColorGroup = ingredientRow.ColorGroup;
			}

			if (!ingredientRow.IsDisplayColorOverWhiteBlackNull())
			{
				recipeRow.ColorPreview = ingredientRow.DisplayColorOverWhiteBlack;
			}

			if (!ingredientRow.IsDensityNull())
			{
				recipeRow.IngredientDensity = ingredientRow.Density;
			}

			if (!ingredientRow.IsBindConcNull())
			{
				recipeRow.IngredientBindConc = ingredientRow.BindConc;
			}

			if (!ingredientRow.IsConcNull())
			{
				recipeRow.IngredientConc = ingredientRow.Conc;
			}

			SolidRecipe.AddSolidRecipeRow(recipeRow);
			return recipeRow;
		}

		/// <summary>
		/// Sorts the sample's recipe rows into the six slots of IngredientNames. It returns null
		/// when the sample or the target ingredient row cannot be found. It can delete rows and can
		/// extend the cached Ingredients array.
		/// </summary>
		public SampleDS.SolidRecipeRow[] GetRecipe(Guid sampleOID)
		{
			SampleDS.SampleRow sampleRow = Sample.FindBySample_OID(sampleOID);
			if(sampleRow == null)
			{
				return null;
			}

			if(TargetIngredientRow == null)
			{
				return null;
			}

			SampleDS.SolidRecipeRow[] result = new SampleDS.SolidRecipeRow[6];

			SampleDS.SolidRecipeRow[] recipe = sampleRow.GetSolidRecipeRows();

			foreach(SampleDS.SolidRecipeRow solidRecipeRow in recipe)
			{
				// Rows of ingredient type 1 take slot 0; if a sample had several, the last one
				// would win.
				if(solidRecipeRow.Ingredient_Type == 1)
				{
					result[0] = solidRecipeRow;
				}
				else if((solidRecipeRow.Ingredient_OID == TargetIngredientOID) && (solidRecipeRow.Ingredient_Type != 1))
				{
					result[1] = solidRecipeRow;
				}
				else
				{
					// Each remaining row is matched against the colorant set, and rows with a
					// colour group are placed by comparison with the cached white and black
					// ingredients in slots 2 and 3.
					ColorantSetDS.IngredientRow ingredientRow = ColorantSet.Ingredient.FindByIngredient_OID(solidRecipeRow.Ingredient_OID);

					if(!ingredientRow.IsColorGroupNull())
					{
						//White
						if((Ingredients[2] != null) && (Ingredients[2].Ingredient_OID == ingredientRow.Ingredient_OID))
						{
							result[2] = solidRecipeRow;

							continue;
						}

						//Black
						if ((Ingredients[3] != null) && (Ingredients[3].Ingredient_OID == ingredientRow.Ingredient_OID))
						{
							result[3] = solidRecipeRow;

							continue;
						}
					}

					if((Ingredients[4] != null) && (Ingredients[4].Ingredient_OID == ingredientRow.Ingredient_OID))
					{
						result[4] = solidRecipeRow;
					}
					else if((Ingredients[5] != null) && (Ingredients[5].Ingredient_OID == ingredientRow.Ingredient_OID))
					{
						result[5] = solidRecipeRow;
					}
					else if((solidRecipeRow.Concentration < 1e-8) && (solidRecipeRow.FormulationConcentration < 1e-8))
					{
						Log.DebugFormat("Remove recipe row '{0}'.", solidRecipeRow.IngredientName);
						solidRecipeRow.Delete();
					}
					else if(Ingredients[4] == null)
					{
						result[4] = solidRecipeRow;
						Ingredients[4] = ingredientRow;
					}
					else if(Ingredients[5] == null)
					{
						result[5] = solidRecipeRow;
						Ingredients[5] = ingredientRow;
					}
					else
					{
						// A third used ingredient outside the known slots, once slots 4 and 5 are
						// taken, stops the whole conversion with an exception.
						throw new ApplicationException("Too many ingredients!");
					}

				}
			}

			return result;
		}
		public SpectrumConditionsBO GetUniqueSpectrumConditions()
		{
			return GetUniqueSpectrumConditions(this);
		}

		/// <summary>
		/// Collapses the spectrum conditions of a sample dataset into a list where no two entries
		/// are compatible. Conditions are handled in table order and the first one seen stands in
		/// for its group: for A, then B compatible with A, then C compatible with neither, the
		/// result holds A and C.
		/// </summary>
		public static SpectrumConditionsBO GetUniqueSpectrumConditions(SampleDS sampleDS)
		{
			SpectrumConditionsBO allSpectrumConditions = new SpectrumConditionsBO();

			foreach (SampleDS.SpectrumConditionsRow row in sampleDS.SpectrumConditions)
			{
				bool addRow = false;

				foreach(SpectrumConditionsDS.SpectrumConditionsRow row2 in allSpectrumConditions.SpectrumConditions)
				{
					// Compatibility uses the configured warning level; addRow ends as true when a
					// compatible entry already exists, and in that case the row is skipped.
					if (BusinessLayerHelper.IsSpectrumConditionCompatible(SpectrumConditionsBO.ToSpectrumConditionsRow(row), row2,
						    ColibriStatus.GetCompatibleWarningLevel(), InstrumentTypeService))
					{
						addRow = true;

						break;
					}
				}

				if(!addRow)
				{
					SpectrumConditionsDS.SpectrumConditionsRow row3 = allSpectrumConditions.SpectrumConditions.NewSpectrumConditionsRow();

					BusinessLayerHelper.CopyRow(SpectrumConditionsBO.ToSpectrumConditionsRow(row), row3);
					allSpectrumConditions.SpectrumConditions.AddSpectrumConditionsRow(row3);
				}
			}

			return allSpectrumConditions;
		}

		public bool IsColorantIncluded()
		{
			return Ingredients[1] != null;
		}

		public bool IsIngredientUsed(int ingredientIndex)
		{
			// The slot must hold an ingredient, because its OID is read without a null check.
			Guid ingredientOID = Ingredients[ingredientIndex].Ingredient_OID;

			return IsIngredientUsed(ingredientOID);
		}

		public bool IsIngredientUsed(Guid ingredientOID)
		{
			DataView dv = new DataView(SolidRecipe);
			// The filter covers the whole SolidRecipe table, across all samples, and the view's
			// default row state leaves out deleted rows; an amount counts once it is above
			// 0.000001.
			dv.RowFilter = "Ingredient_OID='" + ingredientOID.ToString() + "' AND (Concentration > 0.000001 OR FormulationConcentration > 0.000001)";

			return dv.Count > 0;
		}

		public bool IsIngredientUsedInSelectedSamples(Guid ingredientOID)
		{
			foreach (SampleDS.SampleRow sampleRow in Sample)
			{
				if ((sampleRow.RowState != DataRowState.Deleted) && sampleRow.SelectedCalibration)
				{
					foreach (SampleDS.SolidRecipeRow solidRecipeRow in sampleRow.GetSolidRecipeRows())
					{
						if (solidRecipeRow.Ingredient_OID == ingredientOID)
						{
							// Type 1 rows count as used in a selected sample even when both
							// amounts are zero.
							if ((solidRecipeRow.Concentration > 0) || (solidRecipeRow.FormulationConcentration > 0) ||
							    (solidRecipeRow.Ingredient_Type == 1))
							{
								return true;
							}
						}
					}
				}
			}

			return false;
		}

		public bool IsIngredientUsedInSample(Guid ingredientOID, SampleDS.SampleRow sampleRow)
		{
			// Any recipe row of the ingredient counts here, whatever its amounts.
			foreach (SampleDS.SolidRecipeRow solidRecipeRow in sampleRow.GetSolidRecipeRows())
			{
				if (solidRecipeRow.Ingredient_OID == ingredientOID)
				{
					return true;
				}
			}

			return false;
		}

		public ColorantSetDS.OpticalDataRow GetOpticalData(ColorantSetDS.IngredientRow ingredient, ScientificEngineModel scientificEngineModel, bool volumetric)
		{
			// The null-conditional returns null whenever the IOpticalData overload does.
			return GetOpticalData(ingredient)?.GetOpticalDataRow(scientificEngineModel, volumetric);
		}

		public IOpticalData GetOpticalData(ColorantSetDS.IngredientRow ingredient)
		{
			// Ingredients is null while the target ingredient row cannot be resolved, and then no
			// optical data is built.
			if(Ingredients == null)
			{
				return null;
			}

			if(ingredient == null)
			{
				return null;
			}

			if(spectrumConditionsRow == null)
			{
				return null;
			}

			// A new IOpticalData is created and initialised on every call, so results are not
			// shared between callers.
			IOpticalData opticalData = ServiceLocator.ObjectFactory.Create<IOpticalData>();
			opticalData.Init(ingredient, spectrumConditionsRow);

			return opticalData;
		}

		public bool HasSpectrum(SampleDS.SampleRow sampleRow)
		{
			// Counts the sample's spectrum links without checking their conditions; the overload
			// below also checks compatibility.
			return (sampleRow.GetSample_SpectrumRows().Length > 0);
		}

		public bool HasSpectrum(SampleDS.SampleRow sampleRow, SpectrumConditionsDS.SpectrumConditionsRow mySpectrumConditionsRow)
		{
			SampleDS.Sample_SpectrumRow[] sample_SpectrumRows = sampleRow.GetSample_SpectrumRows();
			if (sample_SpectrumRows.Length == 0)
			{
				return false;
			}


			// The compatible set is built from this object's own SpectrumConditions table, so only
			// conditions present here can match.
			SpectrumConditionsBO mySpectrumConditionsBO = new SpectrumConditionsBO(this.SpectrumConditions);
			ISet<Guid> compatibleSpectrumConditionOIDs = mySpectrumConditionsBO.GetCompatibleSpectrumConditionOIDs(mySpectrumConditionsRow);


			for (int j = 0; j < sample_SpectrumRows.Length; j++)
			{
				SampleDS.SpectrumRow[] mySpectrumRows = sample_SpectrumRows[j].GetSpectrumRows();
				if (mySpectrumRows.Length == 0)
					continue;

				for (int i = 0; i < mySpectrumRows.Length; i++)
				{
					Guid spectrumConditionsOid = mySpectrumRows[i].SpectrumConditions_OID;

					if (compatibleSpectrumConditionOIDs.Contains(spectrumConditionsOid))
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Writes each sample's recipe amounts into the six amount columns named by
		/// IngredientNames. It first converts the recipes from solid concentrations to the colorant
		/// set's main formulation type.
		/// </summary>
		public void SolidRecipesToSampleRows()
		{
			FormulationTypeSafe mainType = FormulationTypeSafe.FromEnumOrDefault(ColorantSet.FormulationType);

			// For a main type of Solid, RecalculateConcentrations returns straight away and the
			// stored concentrations are used as they are.
			RecalculateConcentrations(FORMULATION_TYPE.Solid, mainType.TypeEnum);

			foreach(SampleDS.SampleRow sampleRow in Sample)
			{
				if(sampleRow.RowState != DataRowState.Deleted)
				{
					ColorantSetDS.ColorantSetRow colorantSetRow = colorantSetBO.ColorantSetDs.ColorantSet[0];
					// Solid sets use Concentration; every other main type reads the formulation
					// amount.
					AmountType amountType = mainType == FormulationTypeSafe.Solid ? AmountType.Concentration : AmountType.Formulation;
					SampleDS.SolidRecipeRow[] recipeRows = GetRecipe(sampleRow.Sample_OID);
					var recipeRowSum = recipeRows.Sum(i => i?.GetAmount(amountType.Enum) ?? 0);
					// When the amounts of all slots add up to almost nothing, the ink amounts are
					// worked out again from the solid concentrations before the columns are
					// filled.
					if(recipeRowSum < 1e-7)
					{
						Log.DebugFormat("Probably old (before 3.8.12) ColorantSet '{0}' ({1}) (CalibrationSample '{2}' ({3}) detected. Try to update.",
							colorantSetRow.IsNameNull() ? "<?>" : colorantSetRow.Name, colorantSetRow.Oid,
							sampleRow.IsNameNull() ? "<?>" : colorantSetRow.Name, sampleRow.IsNameNull() ? "<?>" : colorantSetRow.Name);

						IPartialFormulation csIn = FormulationService.CreatePartialFormulation(colorantSetRow, CoatingTypeEnum.REFERENCE);
						FormulationParameters fp = FormulationParametersFactory.Create(colorantSetRow);
						ColorantSet.ColorantSet[0].FixViscosityProperties(
							sampleRow,
							recipeRows,
							IngredientGetter(),
							ViscosityCalibrationGetter,
							fp);

						InkFormulationService.CalculateInkAmountFromOldSolidConcentrationForCalibrationSample(csIn, sampleRow, fp, null);
					}

					// A slot without a recipe row leaves its column as it was, not cleared.
					for(int i = 0; i < IngredientNames.Length; i++)
					{
						//Recipe row exists?
						if(recipeRows[i] != null)
						{
							double recipeAmount = recipeRows[i].GetAmount(amountType.Enum);

							// An amount below 1e-7 is read again using the amount type that
							// belongs to the set's ink display type, and that value is used if it
							// is above 1e-7.
							if(recipeAmount < 1e-7)
							{
								/*
								*Work around for old (between 3.8.14 and 19.4.0) ColorantSets (with an ink industry) without correct Main Formulation Types.
								*Those ColorantSets got Main Formulation Type = Formulation, but display Type = Concentration.
								*And, with that, the Calibration Samples contain wrong data (for solids).
								*Fix: Get the Amount regarding the Ink display type and use it.
								*/

								AmountType amountTypeFromInk = AmountType.GetAmountTypeFromInkDisplayType(colorantSetRow.GetInkDisplayTypeOrDefault().EnumType);
								double amountFromInk = recipeRows[i].GetAmount(amountTypeFromInk.Enum);
								if (amountFromInk > 1e-7)
								{
									Log.DebugFormat("Old (between 3.8.14 and 19.4.0) ColorantSet '{0}' ({1}) (CalibrationSample '{2}' ({3}), Solid Recipe '{4}' ({5})) detected. Try to update.",
										colorantSetRow.IsNameNull() ? "<?>" : colorantSetRow.Name, colorantSetRow.Oid,
										sampleRow.IsNameNull() ? "<?>" : colorantSetRow.Name, sampleRow.IsNameNull() ? "<?>" : colorantSetRow.Name,
										recipeRows[i].IngredientName, recipeRows[i].IngredientOid);
									recipeAmount = amountFromInk;
								}
							}

							sampleRow[IngredientNames[i]] = recipeAmount;

						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the first live recipe row of the ingredient in a live sample, or null.
		/// </summary>
		private SampleDS.SolidRecipeRow GetSolidRecipeRow(Guid sampleOID, Guid ingredientOID)
		{
			SampleDS.SolidRecipeRow result = null;

			var sampleRow = Sample.FindBySample_OID(sampleOID);
			if(sampleRow != null && sampleRow.RowState != DataRowState.Deleted)
			{
				foreach (SampleDS.SolidRecipeRow row in sampleRow.GetSolidRecipeRows())
				{
					if(row.RowState != DataRowState.Deleted && row.Ingredient_OID == ingredientOID)
					{
						result = row;
						break;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// The reverse of SolidRecipesToSampleRows: each filled slot's column value becomes that
		/// ingredient's recipe row, recipe rows that no slot claims are deleted, and solid
		/// concentrations are then derived from the entered amounts.
		/// </summary>
		public void SampleRowsToSolidRecipe()
		{
			// Collects every live recipe row OID; each row that gets reused is removed from the
			// set, and what remains at the end is deleted.
			HashSet<Guid> dbSolidRecipeOids = new();
			foreach(SampleDS.SolidRecipeRow row in SolidRecipe)
			{
				if(row.RowState != DataRowState.Deleted)
				{
					dbSolidRecipeOids.Add(row.SolidRecipe_OID);
				}
			}

			foreach(SampleDS.SampleRow sampleRow in Sample)
			{
				if(sampleRow.RowState != DataRowState.Deleted)
				{ //Do it for every sample:
					for(int i = 0; i < IngredientNames.Length; i++)
					{
						ColorantSetDS.IngredientRow ingredientRow = Ingredients[i];

						if(ingredientRow != null)
						{
							object amountObj = sampleRow[IngredientNames[i]];
							// The binder slot always gets a recipe row, with amount 0 when its
							// column is null; other slots with a null column are skipped.
							if((amountObj != DBNull.Value) || (i == 0))
							{
								double amount = amountObj == DBNull.Value ? 0 : (double)amountObj;
								SampleDS.SolidRecipeRow recipeRow = GetSolidRecipeRow(sampleRow.Sample_OID, ingredientRow.Ingredient_OID);

								// A new row stays detached until it is added at the end of this
								// pass, so GetSolidRecipeRow cannot find it while it is being
								// filled.
								if ((recipeRow == null) || (recipeRow.RowState == DataRowState.Deleted))
								{
									recipeRow = SolidRecipe.NewRow() as SampleDS.SolidRecipeRow;
									recipeRow.SolidRecipe_OID = Framework.SequentialGuids.SequentialGuidCreator.NewGuid();
									recipeRow.Sample_OID = sampleRow.Sample_OID;
									recipeRow.Ingredient_OID = ingredientRow.Ingredient_OID;
								}
								else
								{
									dbSolidRecipeOids.Remove(recipeRow.SolidRecipe_OID);
								}

								// Sequence follows the slot, so the binder is 1, the target 2 and
								// the last extra 6.
								recipeRow.Sequence = i + 1;
								recipeRow.Ingredient_Type = ingredientRow.IngredientType;
								recipeRow.IngredientName = ingredientRow.Name;
								//By definition, this gets set to 0
								recipeRow.Concentration = 0;
								recipeRow.FormulationConcentration = 0;
								recipeRow.PasteInkAmount = 0;
								recipeRow.HeavyInkAmount = 0;
								recipeRow.PRInkAmount = 0;

								if(!ingredientRow.IsDisplayColorOverWhiteBlackNull())
								{
									recipeRow.ColorPreview = ingredientRow.DisplayColorOverWhiteBlack;
								}

								// Ink sets store the entered amount as every ink amount and as
								// formulation concentration, and then fix the viscosity properties
								// of that one row.
								if(ColorantSet.Industry_OID == INDUSTRY_GUID.INKS)
								{ //Ink
									// A missing ink paste concentration counts as 100.
									recipeRow.InkPasteConc = ingredientRow.IsInkPasteConcNull() ? 100 : ingredientRow.InkPasteConc;
									recipeRow.PasteInkAmount = amount;
									recipeRow.HeavyInkAmount = amount;
									recipeRow.PRInkAmount = amount;
									recipeRow.FormulationConcentration = amount;
									ColorantSet.ColorantSet.FirstOrDefault().FixViscosityProperties(sampleRow, new[] { recipeRow }, oid => ColorantSet.Ingredient.FindByIngredient_OID(oid), ViscosityCalibrationGetter, null);
								}
								else
								{
									// For other industries, the amount goes to Concentration for
									// Solid sets and to FormulationConcentration for all other
									// types.
									if(ColorantSet.FormulationType == FORMULATION_TYPE.Solid)
									{
										recipeRow.Concentration = amount;
									}
									else
									{ //Liquid and Solid
										recipeRow.FormulationConcentration = amount;
									}
								}

								recipeRow.IngredientBindConc = ingredientRow.BindConc;
								recipeRow.IngredientConc = ingredientRow.Conc;
								recipeRow.IngredientDensity = ingredientRow.Density;

								if (recipeRow.RowState == DataRowState.Detached)
								{
									SolidRecipe.Rows.Add(recipeRow);
								}
							}
						}
					}
				}
			}

			// Rows of ingredients without a slot, or with a null column, are deleted: if a
			// sample's White column is null, its existing white recipe row ends up here.
			foreach(Guid solidRecipeOid in dbSolidRecipeOids)
			{
				SolidRecipe.FindBySolidRecipe_OID(solidRecipeOid).Delete();
			}

			// Converts from the set's own formulation type to Solid, so Concentration is filled
			// from the amounts just written.
			RecalculateConcentrations(ColorantSet.FormulationType, FORMULATION_TYPE.Solid);
		}

		public IReadOnlyCommonViscosity ViscosityCalibrationGetter(IReadOnlyCommonIngredient ingredientArg, ViscosityUnitObject viscosityUnitArg, double targetViscosityArg)
		{
			// Resolves the ingredient by OID in the current colorant set and passes the look-up on
			// to it; FixViscosityProperties receives this method as a callback.
			ColorantSetDS.IngredientRow myIngredient = ColorantSet.Ingredient.FindByIngredient_OID(ingredientArg.Oid);

			return ColorantSet.GetViscosityRow(myIngredient, viscosityUnitArg.Unit, targetViscosityArg);
		}

		/// <summary>
		/// Picks the ingredient's viscosity row closest to the target after converting each row to
		/// the requested unit. Rows without a viscosity are skipped, and null is returned when none
		/// remain.
		/// </summary>
		public static ColorantSetDS.ViscosityRow GetClosestViscosity(ColorantSetDS.IngredientRow ingredientRow, double targetViscosity, VISCOSITY_UNIT unit)
		{
			ColorantSetDS.ViscosityRow[] ingredientViscosityRows = ingredientRow.GetViscosityRows();

			if(ingredientViscosityRows.Length == 0)
			{
				return null;
			}

			int best = -1;
			double distance = double.MaxValue;
			for(int i = 0; i < ingredientViscosityRows.Length; i++)
			{
				if(!ingredientViscosityRows[i].IsViscosityNull())
				{
					double viscosity = ViscosityService.ConvertViscosityUnit(ingredientViscosityRows[i].Viscosity, ViscosityUnitObject.ViscosityUnitFromInt(ingredientViscosityRows[i].Unit).Unit, unit, null);

					// A strict comparison keeps the first row on a tie: rows of 20 and 40 with a
					// target of 30 give the first row, and a target of 28 (distances 8 and 12)
					// also gives the first.
					if(Math.Abs(viscosity - targetViscosity) < distance)
					{
						distance = Math.Abs(viscosity - targetViscosity);
						best = i;
					}
				}
			}

			return best < 0 ? null : ingredientViscosityRows[best];
		}

		/// <summary>
		/// For each live sample, copies the sample and its slotted recipe rows into a throwaway
		/// SampleBO, runs the formulation calculation chosen by the old and new types, and copies
		/// the results back into the real recipe rows. Equal types do nothing.
		/// </summary>
		private void RecalculateConcentrations(FORMULATION_TYPE oldType, FORMULATION_TYPE newType)
		{
			if(oldType == newType)
			{
				return;
			}

			Formulation myFormulation = new Formulation(ColorantSet);


			//Need to simulate an FormulationParameters Object, to get:
			//the Format Type, Weight, Volume and Lubricator Properties.
			FormulationParametersBO myFormulationParameters = new FormulationParametersBO(new FormulationParametersDS());
			// One parameter row serves all samples; weight, volume and display type are reset for
			// each sample, and FormulationType is set before every calculation that reads it.
			myFormulationParameters.FormulationParameter.AddFormulationParameterRow(myFormulationParameters.FormulationParameter.NewFormulationParameterRow());

			foreach (SampleDS.SampleRow row in Sample)
			{
				if(row.RowState != DataRowState.Deleted)
				{
					//Create new SampleBO (Build a test data environment):
					SampleBO batchSample = new SampleBO();
					SampleDS.SampleRow batchSampleRow = batchSample.Sample.NewSampleRow();
					BusinessLayerHelper.CopyRow(row, batchSampleRow);
					batchSample.Sample.AddSampleRow(batchSampleRow);


					SampleDS.SolidRecipeRow[] solidRecipeRows =	GetRecipe(row.Sample_OID);

					foreach (SampleDS.SolidRecipeRow recipeRow in solidRecipeRows)
					{
						if(recipeRow != null)
						{
							SampleDS.SolidRecipeRow newRow = batchSample.SolidRecipe.NewSolidRecipeRow();
							BusinessLayerHelper.CopyRow(recipeRow, newRow);

							ColorantSetDS.IngredientRow ingredientRow = ColorantSet.Ingredient.FindByIngredient_OID(recipeRow.Ingredient_OID);
							newRow.IngredientBindConc = ingredientRow.BindConc;
							newRow.IngredientConc = ingredientRow.Conc;
							newRow.IngredientDensity = ingredientRow.Density;
							// The ink binder share is the rest of the paste: a paste concentration
							// of 40 gives 60, and a missing one gives 100.
							newRow.InkTechBinderConc = ingredientRow.IsInkPasteConcNull() ? 100 : 100 - ingredientRow.InkPasteConc;
							batchSample.SolidRecipe.AddSolidRecipeRow(newRow);
						}
					}

					FormulationParametersDS.FormulationParameterRow formulationParametersRow = myFormulationParameters.FormulationParameter[0];

					// 100 is the default batch size; when converting from Solid, a sample's
					// BatchAmount replaces it.
					formulationParametersRow.Weight = 100;
					formulationParametersRow.Volume = 100;

					InkDisplayTypeSafe inkDisplayType = ColorantSet.GetInkDisplayTypeOrDefault();
					formulationParametersRow.InkDisplayType = (int)inkDisplayType.EnumType;

					if(ColorantSet.IsInks)
					{
						ColorantSet.ColorantSet.FirstOrDefault().FixViscosityProperties(row, solidRecipeRows, IngredientGetter(), ViscosityCalibrationGetter, formulationParametersRow);
					}

					if(oldType == FORMULATION_TYPE.Solid)
					{

						if(!row.IsBatchAmountNull())
						{
							formulationParametersRow.Weight = row.BatchAmount;
							formulationParametersRow.Volume = row.BatchAmount;
						}

						// For ink sets, a conversion from Solid runs no calculation here; only the
						// viscosity properties fixed above change.
						if(!ColorantSet.IsInks)
						{
							formulationParametersRow.FormulationType = (int)newType;
							myFormulation.CalculateBatch(batchSample, myFormulationParameters, false);
						}
					}
					else
					{
						if(newType == FORMULATION_TYPE.Solid)
						{
							// For ink sets, converting to Solid works on the real sample row
							// through the ink formulation service, not on the throwaway copy.
							if(ColorantSet.IsInks)
							{
								ColorantSet.ColorantSet[0].FixViscosityProperties(row, solidRecipeRows, IngredientGetter(), ViscosityCalibrationGetter, null);
								IPartialFormulation csIn = FormulationService.CreatePartialFormulation(ColorantSet.ColorantSetDs.ColorantSet[0], CoatingTypeEnum.REFERENCE);
								InkFormulationService.CalculateSolidsForSingleCalibrationSampleForInks(csIn, row, formulationParametersRow,
									ColorantSet.ColorantSet[0].GetInkCalibrationSampleInputTypeOrDefault(), null);
							}
							else
							{
								formulationParametersRow.FormulationType = (int)oldType;
								myFormulation.CalculateSolids(batchSample, myFormulationParameters, false);
							}
						}
						else
						{
							// Between two non-solid types, solids are computed from the old type
							// first and the batch is then computed for the new type.
							formulationParametersRow.FormulationType = (int)oldType;
							myFormulation.CalculateSolids(batchSample, myFormulationParameters, false);

							formulationParametersRow.FormulationType = (int)newType;
							myFormulation.CalculateBatch(batchSample, myFormulationParameters, false);
						}
					}

					//Copy Solid Recipe warnings:
					row.SeWarning = batchSampleRow.SeWarning;

					//Copy the target recipe data:
					foreach (SampleDS.SolidRecipeRow targetRow in solidRecipeRows)
					{
						if(targetRow != null)
						{
							// Results are copied back only to rows whose Concentration is set, and
							// each is found in the copy by its SolidRecipe_OID, so the copied row
							// has to keep that key.
							if(!targetRow.IsConcentrationNull())
							{
								SampleDS.SolidRecipeRow sourceRow = batchSample.SolidRecipe.FindBySolidRecipe_OID(targetRow.SolidRecipe_OID);

								targetRow.Concentration = sourceRow.Concentration;
								// Amounts are rounded to five decimals, with midpoints going to
								// the even digit; ink amounts that are null in the copy are left
								// untouched.
								targetRow.FormulationConcentration = Math.Round(sourceRow.FormulationConcentration, 5, MidpointRounding.ToEven);
								
								if (!sourceRow.IsHeavyInkAmountNull())
								{
									targetRow.HeavyInkAmount = Math.Round(sourceRow.HeavyInkAmount, 5, MidpointRounding.ToEven);
								}

								if (!sourceRow.IsPasteInkAmountNull())
								{
									targetRow.PasteInkAmount = Math.Round(sourceRow.PasteInkAmount, 5, MidpointRounding.ToEven);
								}

								if (!sourceRow.IsPRInkAmountNull())
								{
									targetRow.PRInkAmount = Math.Round(sourceRow.PRInkAmount, 5, MidpointRounding.ToEven);
								}
							}
						}
					}
				}
			}
		}

		public Func<Guid, IReadOnlyCommonIngredient> IngredientGetter()
		{
			// The lambda reads ColorantSet each time it is invoked, so it follows a colorant set
			// replaced after the getter was built.
			return ingredientOid => ColorantSet.Ingredient.FindByIngredient_OID(ingredientOid);
		}

		//Bug 4097: Duplicate rows in solid recipes (Ingredient_OID).
		public bool FixSolidRecipeTable()
		{
			// Within each sample, a recipe row is deleted whenever a later row has the same
			// Ingredient_OID, so only the last row of each such group survives: with three rows
			// for one ingredient, the first two are deleted. Returns true if any row was deleted.
			bool error = false;

			foreach(SampleDS.SampleRow row in Sample)
			{
				SampleDS.SolidRecipeRow[] rows = row.GetSolidRecipeRows();

				for(int i = 0; i < rows.Length; i++)
				{
					for(int k = i + 1; k < rows.Length; k++)
					{
						if(rows[i].Ingredient_OID == rows[k].Ingredient_OID)
						{
							rows[i].Delete();
							error = true;
							break;
						}
					}
				}
			}

			return error;
		}

		/// <summary>
		/// Builds the six-slot ingredient array from every ingredient with a positive concentration
		/// in any sample, then fills empty slots from the target ingredient and from the colorant
		/// set's recommended ingredients.
		/// </summary>
		private ColorantSetDS.IngredientRow[] GetIngredients()
		{
			if(TargetIngredientRow == null)
			{
				return null;
			}

			// The comparer both removes duplicates and sets the order, which decides which white
			// or black ingredient takes its slot first.
			SortedSet<ColorantSetDS.IngredientRow> ingredientRows = new SortedSet<ColorantSetDS.IngredientRow>(new IngredientRowComparer());

			foreach(SampleDS.SampleRow sampleRow in Sample)
			{
				SampleDS.SolidRecipeRow[] recipeRows = sampleRow.GetSolidRecipeRows();

				foreach(SampleDS.SolidRecipeRow j in recipeRows)
				{
					if(j.RowState != DataRowState.Deleted)
					{
						if((!j.IsConcentrationNull() && (j.Concentration > 0)) ||
						   (!j.IsFormulationConcentrationNull() && (j.FormulationConcentration > 0)))
						{
							Guid ingredientOID = j.Ingredient_OID;

							// ReSharper disable once TooWideLocalVariableScope
							ColorantSetDS.IngredientRow ingredientRow = ColorantSet.Ingredient.FindByIngredient_OID(ingredientOID);
							ingredientRows.Add(ingredientRow);
						}
					}
				}
			}

			// Six is the number of slots; a seventh used ingredient stops the build.
			if(ingredientRows.Count > 6)
			{
				throw new ApplicationException("More than " + 6 + " ingredients in a recipe.");
			}

			// Ingredients that match no named slot fill the extra slots from index 4 upward.
			int ingredientPos = 4;
			ColorantSetDS.IngredientRow[] resultIngredients = new ColorantSetDS.IngredientRow[6];

			foreach(ColorantSetDS.IngredientRow ingredientRow in ingredientRows)
			{
				if(ingredientRow.IngredientType == 1)
				{
					resultIngredients[0] = ingredientRow;
				}
				else if((ingredientRow.Ingredient_OID == TargetIngredientOID) && ingredientRow.IngredientType != 1)
				{
					resultIngredients[1] = ingredientRow;
				}
				else if(ingredientRow.IsWhite() && (resultIngredients[2] == null))
				{
					resultIngredients[2] = ingredientRow;
				}
				else if(ingredientRow.IsBlack() && (resultIngredients[3] == null))
				{
					resultIngredients[3] = ingredientRow;
				}
				else
				{
					resultIngredients[ingredientPos++] = ingredientRow;
				}
			}

			//if the Binder is not in the list
			if (resultIngredients[0] == null && TargetIngredientRow.IngredientType == 1)
				resultIngredients[0] = TargetIngredientRow;

			//if the Colorant is not in the list
			if (resultIngredients[1] == null && TargetIngredientRow.IngredientType != 1)
				resultIngredients[1] = TargetIngredientRow;



			DataView colorantSetDataView = new DataView(colorantSetBO.Ingredient);
			

			// An empty binder slot takes the first recommended type 1 ingredient of the colorant
			// set, if there is one.
			if(resultIngredients[0] == null)
			{
				colorantSetDataView.RowFilter = "IngredientType=" + 1 + " and Recommended=true";

				if(colorantSetDataView.Count > 0)
				{
					resultIngredients[0] = colorantSetDataView[0].Row as ColorantSetDS.IngredientRow;
				}
			}

			// A default for slot 2 is added only when the set works with a default white and the
			// target ingredient is not white itself; slot 3 below follows the same rule for black.
			if(resultIngredients[2] == null && ColorantSet.IsWorkWithDefaultWhite && !TargetIngredientRow.IsWhite())
			{
				colorantSetDataView.RowFilter = "ColorGroup=" + 9 + " and Recommended=true";

				if(colorantSetDataView.Count > 0)
				{
					resultIngredients[2] = colorantSetDataView[0].Row as ColorantSetDS.IngredientRow;
				}
			}

			if(resultIngredients[3] == null && ColorantSet.IsWorkWithDefaultBlack && !TargetIngredientRow.IsBlack())
			{
				colorantSetDataView.RowFilter = "ColorGroup=" + 8 + " and Recommended=true";

				if(colorantSetDataView.Count > 0)
				{
					resultIngredients[3] = colorantSetDataView[0].Row as ColorantSetDS.IngredientRow;
				}
			}

			return resultIngredients;
		}

		/// <summary>
		/// Gives each live sample without a live ingredient calibration row a new one for the given
		/// ingredient, with an empty usage list that UpdateUsageList can fill later.
		/// </summary>
		public void AddMissingEntries(ColorantSetDS.IngredientRow ingredientRow)
		{
			foreach(SampleDS.SampleRow theSampleRow in Sample)
			{
				if(theSampleRow.RowState != DataRowState.Deleted)
				{
					SampleDS.IngredientCalibrationRow[] foundRows = theSampleRow.GetIngredientCalibrationRows();
					int count = 0;

					foreach(SampleDS.IngredientCalibrationRow foundRow in foundRows)
					{
						if(foundRow.RowState != DataRowState.Deleted)
						{
							count++;
						}
					}

					if(count == 0)
					{
						IngredientCalibration.AddIngredientCalibrationRow(
							Framework.SequentialGuids.SequentialGuidCreator.NewGuid(), ingredientRow.Ingredient_OID, theSampleRow, "");
					}
				}
			}
		}
		/// <summary>
		/// Names of the display-only columns that AddBackingNames adds to the Sample table when
		/// they are not there yet.
		/// </summary>
		public const string BACKING_NAME_COLUMN = "BackingName";
		public const string BACKING_STATUS_COLUMN = "BackingStatus";

		/// <summary>
		/// Shows each calibration sample's substrate in two extra columns of the Sample table:
		/// BackingName (the substrate's name from <paramref name="backings"/>) and BackingStatus
		/// (<see cref="BackingStatus"/>: Measured when the substrate has a spectrum compatible with
		/// <paramref name="spectrumCondition"/> under the configured warning level, or any spectrum when
		/// no condition is given). A sample without substrate gets null in both. Rows that had no
		/// changes stay unchanged, so the columns do not mark the samples as edited.
		/// </summary>
		public void AddBackingNames(SampleBO backings, SpectrumConditionsDS.SpectrumConditionsRow spectrumCondition)
		{
			if (!Sample.Columns.Contains(BACKING_NAME_COLUMN))
				Sample.Columns.Add(BACKING_NAME_COLUMN, typeof(string));
			if (!Sample.Columns.Contains(BACKING_STATUS_COLUMN))
				Sample.Columns.Add(BACKING_STATUS_COLUMN, typeof(int));

			// The instrument type service is only needed to rate spectra against a given
			// condition, so it is not created when the condition is null.
			var instrumentTypeService = spectrumCondition == null ? null : ServiceLocator.ObjectFactory.Create<IInstrumentTypeService>();
			foreach (SampleDS.SampleRow row in Sample.Rows)
			{
				if (row.RowState == DataRowState.Deleted)
					continue;
				bool wasUnchanged = row.RowState == DataRowState.Unchanged;
				object name = DBNull.Value;
				object status = DBNull.Value;
				if (!row.IsBacking_Sample_OIDNull())
				{
					SampleDS.SampleRow backing = backings?.Sample.FindBySample_OID(row.Backing_Sample_OID);
					// A substrate OID with no match, including the case where backings is null,
					// gives Missing status with a null name.
					if (backing == null)
					{
						status = (int)BackingStatus.Missing;
					}
					else
					{
						name = backing.IsNameNull() ? (object)DBNull.Value : backing.Name;
						bool measured = spectrumCondition == null
							? backing.GetSample_SpectrumRows().Any(s => s.RowState != DataRowState.Deleted)
							: BusinessLayerHelper.GetBestSpectrumConditionLevel(backing, spectrumCondition, instrumentTypeService) <= ColibriStatus.GetCompatibleWarningLevel();
						status = (int)(measured ? BackingStatus.Measured : BackingStatus.NotMeasured);
					}
				}
				row[BACKING_NAME_COLUMN] = name;
				row[BACKING_STATUS_COLUMN] = status;
				if (wasUnchanged)
					row.AcceptChanges();
			}
		}
	}

	/// <summary>
	/// A calibration sample's substrate, as CalibrationSampleBO.AddBackingNames rates it.
	/// </summary>
	public enum BackingStatus
	{
		/// <summary>The substrate is not among the colorant set's substrates.</summary>
		Missing = 0,
		/// <summary>The substrate has no spectrum compatible with the conditions.</summary>
		NotMeasured = 1,
		/// <summary>The substrate has a compatible spectrum.</summary>
		Measured = 2,
	}
}

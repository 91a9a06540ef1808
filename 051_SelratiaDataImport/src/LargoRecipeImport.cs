using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Computation.SpectrumCalc;
using Selratia.Data.ColorantSet;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.ImportExport.Largo;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.SequentialGuids;
using Selratia.Services.ImportExport.Largo;
using Selratia.DataImport.IfrxConverter;

namespace Selratia.DataImport
{
	/// <summary>
	/// Imports the recipes of a Largo recipe file (.lrf, the file LargoLrfWriter exports) into a result
	/// folder: each recipe becomes a standard, a target and a predicted sample (with the recipe's
	/// ingredients) and an approved result carrying the parameters of the chosen template, saved the
	/// way IfrxRecipeImport saves. Largo's number, customer and colorant set go into the chosen result
	/// custom properties.
	/// In update mode no file is read: the mapping table renames recipes already in the database.
	/// The mapping table is a CSV file, one "Largo recipe number;recipe name" pair a line; on import it
	/// is optional and names the imported recipes (a number without a line keeps its number as name).
	/// </summary>
	public class LargoRecipeImport : ImportBase
	{
		/// <summary>Largo spectra are 20 values from 360 nm in steps of 20 nm (SpectrumFormat.R3602020).</summary>
		private const int LrfFirstWavelength = 360;
		private const int LrfWavelengthStep = 20;

		private readonly DateTime now = DateTime.UtcNow;

		private SampleBO templateTarget;
		private ColorantSetBO colorantSetBo;
		private Dictionary<string, ColorantSetDS.IngredientRow> ingredientsByProductCode;
		private Dictionary<string, ColorantSetDS.IngredientRow> ingredientsByName;
		private Dictionary<string, string> recipeNameMapping;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string RecipeFileName { get; set; }

		/// <summary>CSV file of "Largo recipe number;recipe name" lines (optional on import, required for Update).</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string MappingTable { get; set; }

		/// <summary>The Largo amounts are volume parts; they are turned into weight parts by the ingredients' densities.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsVolume { get; set; }

		/// <summary>True: rename existing recipes by the mapping table instead of importing the recipe file.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Update { get; set; }

		/// <summary>Result custom property receiving the Largo recipe number (null: not stored).</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ICustomPropertyType NumberCustomPropertyType { get; set; }

		/// <summary>Result custom property receiving the Largo customer (null: not stored).</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ICustomPropertyType CustomerCustomPropertyType { get; set; }

		/// <summary>Result custom property receiving the Largo colorant set name (null: not stored).</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ICustomPropertyType ColorantSetCustomPropertyType { get; set; }

		protected override void Import_DoWork(object sender, DoWorkEventArgs evtArgs)
		{
			recipeNameMapping = ReadMappingTable(MappingTable);

			if (Update)
			{
				UpdateRecipes(evtArgs);
				return;
			}

			ProgressInfo(literals.GetLiteral("READING_SOURCE_FILE") + "…", true, false);

			IList<LargoLrfRecipe> recipes;
			using (FileStream fs = new FileStream(RecipeFileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			using (BinaryReader r = new BinaryReader(fs))
			{
				LargoLrfReader.ReadHeader(r);
				recipes = LargoLrfReader.ReadRecipes(r);
			}

			ProgressInfo("", true, false);
			ProgressInfo(literals.GetLiteral("FOLDER_CREATE_ALLOWED") + "…", true, false);

			Guid rootFolderOid = CreateResultFolder(RootFolderName, Guid.Empty, true);

			ProgressInfo(literals.GetLiteral("DONE"), true, false);
			ProgressInfo("", true, false);
			ProgressInfo(literals.GetLiteral("SAVE_RECIPE"), true, false);
			ProgressInfo("", true, false);

			// The first row of the template result supplies the target backing, the colorant set and the
			// parameter blobs copied into every new result.
			ResultDS.ResultRow templateRow = TemplateDS.Result[0];
			templateTarget = new SampleBO(Samples.GetSample(templateRow.Target_Sample_OID));
			GetColorantSet(templateRow.ColorantSet);

			int saved = 0;
			foreach (LargoLrfRecipe recipe in recipes)
			{
				if (CancellationPending)
				{
					evtArgs.Cancel = true;
					return;
				}

				if (ImportRecipe(recipe, templateRow, rootFolderOid)) saved++;

				ProgressInfo(literals.GetLiteral("SAVE_RECIPE") + ": " + saved + " / " + recipes.Count, false, false);
			}
		}

		/// <summary>
		/// Saves one Largo recipe as standard, target, predicted sample and result. A recipe naming an
		/// ingredient the template's colorant set lacks is reported and skipped.
		/// </summary>
		private bool ImportRecipe(LargoLrfRecipe recipe, ResultDS.ResultRow templateRow, Guid rootFolderOid)
		{
			var recipeIngredients = new List<KeyValuePair<ColorantSetDS.IngredientRow, double>>();
			var missing = new List<string>();
			for (int i = 0; i < recipe.IngredientsCount; i++)
			{
				LargoLrfRecipeIngredient largoIngredient = recipe.Ingredients[i];
				// Empty slots between used ones are counted by the reader but hold no ingredient.
				if (largoIngredient == null || string.IsNullOrEmpty(largoIngredient.Name)) continue;

				ColorantSetDS.IngredientRow ingredientRow = FindIngredient(largoIngredient.Name);
				if (ingredientRow == null)
				{
					missing.Add(largoIngredient.Name);
					continue;
				}
				recipeIngredients.Add(new KeyValuePair<ColorantSetDS.IngredientRow, double>(ingredientRow, largoIngredient.ScaledConcentration));
			}

			if (missing.Count > 0)
			{
				ProgressInfo(recipe.Number + ": " + string.Format(literals.GetLiteral("INGREDIENT_NOT_FOUND"), string.Join(", ", missing)), true, false);
				ProgressInfo("", true, false);
				return false;
			}

			if (IsVolume) recipeIngredients = VolumeToWeight(recipeIngredients);

			string spectrum = SpectrumHelper.SpectrumArrayToString(recipe.Spectrum);

			SampleBO sampleBoStandard = new SampleBO(NewSample(SAMPLE_TYPE.Standard, recipe.Name, recipe.Remark, recipe.Date, spectrum));

			// The target starts as a copy of the standard. New GUIDs are needed so that saving it does
			// not overwrite the standard's rows.
			SampleBO sampleBoTarget = new SampleBO(sampleBoStandard);
			sampleBoTarget.CreateNewGuids();
			sampleBoTarget.Sample[0].SampleType = (int)SAMPLE_TYPE.Target;
			sampleBoTarget.Sample[0].Backing_Sample_OID = templateTarget.Sample[0].Backing_Sample_OID;

			// The Largo spectrum is the one of the recipe (LargoLrfWriter writes the predicted sample's).
			SampleBO sampleBoPredicted = new SampleBO(NewSample(SAMPLE_TYPE.Predicted, recipe.Name, recipe.Remark, recipe.Date, spectrum));
			sampleBoPredicted.Sample[0].Backing_Sample_OID = templateTarget.Sample[0].Backing_Sample_OID;

			foreach (KeyValuePair<ColorantSetDS.IngredientRow, double> pair in recipeIngredients)
			{
				ColorantSetDS.IngredientRow ingredientRow = pair.Key;
				sampleBoPredicted.SolidRecipe.AddSolidRecipeRow(
					sampleBoPredicted.Sample[0],
					(int)SOLIDRECIPE_TYPE.Ingredients,
					ingredientRow.Ingredient_OID,
					ingredientRow.IngredientType,
					ingredientRow.Name,
					pair.Value,
					0d,
					0d,
					"",
					-1,
					ingredientRow.BindConc,
					ingredientRow.Conc,
					ingredientRow.Density,
					"",
					0d,
					0d,
					0d,
					0,
					0d,
					0d,
					0d,
					0d,
					false,
					ingredientRow.IsPriceNull() ? 0.0M : ingredientRow.Price,
					ingredientRow.IsColorIndexNull() ? "" : ingredientRow.ColorIndex,
					ingredientRow.DisplayColorOverWhiteBlack,
					ingredientRow.IsColorGroupNull() ? 0 : ingredientRow.ColorGroup,
					1d,
					ingredientRow.IsProductCodeNull() ? "" : ingredientRow.ProductCode,
					0d, 100d, 0d, "", "");
			}

			// Lab values and the preview are computed before saving, because the result row copies L,
			// a, b, C, h and the previews.
			sampleBoStandard.CalculateLabAndColorPreview(true);
			sampleBoTarget.CalculateLabAndColorPreview(true);
			sampleBoPredicted.CalculateLabAndColorPreview(true);

			// The samples are saved first, so that the result's sample OIDs point to existing rows.
			Samples.SaveSamples(new[] { sampleBoStandard });
			Samples.SaveSamples(new[] { sampleBoTarget });
			Samples.SaveSamples(new[] { sampleBoPredicted });

			string recipeName = GetRecipeName(recipe.Number);

			ResultDS resultDs = new ResultDS();
			resultDs.Result.AddResultRow(SequentialGuidCreator.NewGuid(), // ResultRow.Result_OID
				1, // ResultRow.Version
				1, // ResultRow.Type
				recipeName,
				recipe.Remark,
				rootFolderOid,
				INDUSTRY_GUID.PAINTS_COATINGS,
				SUB_INDUSTRY_GUID.DECORATIVE_TRADE_SALES,
				ColorantSetOID,
				ColorimetryGlobals.ILLUMINANT,
				sampleBoStandard.Sample[0].Sample_OID,
				sampleBoTarget.Sample[0].Sample_OID,
				sampleBoPredicted.Sample[0].Sample_OID,
				System.Guid.Empty, //ResultRow.Industry_OID,
				(int)SampleLifeCycleStatusEnum.Approved, //ResultRow.ResultRecordType
				templateRow.TemplateData,
				templateRow.CombinatoricsParameters,
				templateRow.FormulationParameters,
				templateRow.CalculationParameters,
				templateRow.ExpertSystemParameters,
				templateRow.ReportSettings,
				recipe.Date, now,
				ServiceLocator.ObjectFactory.Create<IUserState>().GetUserId(), //ResultRow.ColibriUser
				sampleBoPredicted.Sample[0].L,
				sampleBoPredicted.Sample[0].a,
				sampleBoPredicted.Sample[0].b,
				sampleBoPredicted.Sample[0].C,
				sampleBoPredicted.Sample[0].h, 0d,
				sampleBoPredicted.Sample[0].ColorPreview,
				true, true, false, 0d, 0d,
				sampleBoTarget.Sample[0].ColorPreview, "",
				sampleBoPredicted.Sample[0].ColorPreview, 0d, 0d, "", 0, Guid.Empty, 0d, ColorantSetName, "", 0d, 0d, 0d, 0d, 0d, "", 0, true, (int)COLORIMETRIC_MATCH_TYPE.PredictColor);
			// Imported results have no physical sample.
			resultDs.Result[0].SetPhysical_Sample_OIDNull();
			Results.SaveResults(resultDs);

			Guid resultOid = resultDs.Result[0].Result_OID;
			var properties = new CustomPropertyContainerImpl(CustomPropertiesType.RESULT, resultOid);
			SetCustomProperty(properties, NumberCustomPropertyType, recipe.Number);
			SetCustomProperty(properties, CustomerCustomPropertyType, recipe.Customer);
			SetCustomProperty(properties, ColorantSetCustomPropertyType, recipe.ColorantSet);
			properties.Save();

			return true;
		}

		private static void SetCustomProperty(CustomPropertyContainerImpl properties, ICustomPropertyType type, string value)
		{
			if (type == null) return;
			properties.GetCustomProperty(type).AsString = value ?? "";
		}

		/// <summary>
		/// Update mode: each mapping line names a Largo recipe number and its new recipe name. The recipe
		/// is looked up by its name (the number it was imported under); it must be found exactly once.
		/// </summary>
		private void UpdateRecipes(DoWorkEventArgs evtArgs)
		{
			ProgressInfo(literals.GetLiteral("UPDATE_RECIPES") + "…", true, false);
			ProgressInfo("", true, false);

			int updated = 0;
			foreach (KeyValuePair<string, string> mapping in recipeNameMapping)
			{
				if (CancellationPending)
				{
					evtArgs.Cancel = true;
					return;
				}

				ResultDS found = Results.GetResultsByName(mapping.Key);
				if (found.Result.Count == 0)
				{
					ProgressInfo(mapping.Key + ": " + literals.GetLiteral("RECIPE_ID_NOT_FOUND"), true, false);
					ProgressInfo("", true, false);
					continue;
				}
				if (found.Result.Count > 1)
				{
					ProgressInfo(mapping.Key + ": " + literals.GetLiteral("RECIPE_ID_NOT_UNIQUE"), true, false);
					ProgressInfo("", true, false);
					continue;
				}

				found.Result[0].Name = mapping.Value;
				found.Result[0].ModificationDate = DateTime.UtcNow;
				Results.SaveResults(found);
				updated++;
				ProgressInfo(literals.GetLiteral("UPDATE_RECIPES") + ": " + updated + " / " + recipeNameMapping.Count, false, false);
			}
		}

		private string GetRecipeName(string number)
		{
			string name;
			if (number != null && recipeNameMapping.TryGetValue(number, out name)) return name;
			return number;
		}

		/// <summary>
		/// Reads "key;value" lines (a comma also separates); blank lines and lines without a separator
		/// are skipped, a repeated key keeps its last value. No file gives an empty table.
		/// </summary>
		private static Dictionary<string, string> ReadMappingTable(string fileName)
		{
			var table = new Dictionary<string, string>();
			if (string.IsNullOrEmpty(fileName)) return table;

			foreach (string line in File.ReadAllLines(fileName))
			{
				int separator = line.IndexOfAny(new[] { ';', ',' });
				if (separator <= 0) continue;
				string key = line.Substring(0, separator).Trim().Trim('"');
				string value = line.Substring(separator + 1).Trim().Trim('"');
				if (key.Length == 0) continue;
				table[key] = value;
			}
			return table;
		}

		/// <summary>
		/// Volume parts times density give weight parts, scaled back to 100 %. A missing or zero
		/// density counts as 1, as the formulation does.
		/// </summary>
		private static List<KeyValuePair<ColorantSetDS.IngredientRow, double>> VolumeToWeight(List<KeyValuePair<ColorantSetDS.IngredientRow, double>> volumes)
		{
			var weights = new List<KeyValuePair<ColorantSetDS.IngredientRow, double>>();
			double sum = 0d;
			foreach (KeyValuePair<ColorantSetDS.IngredientRow, double> pair in volumes)
			{
				double density = pair.Key.IsDensityNull() || Math.Abs(pair.Key.Density) < 1E-07 ? 1d : pair.Key.Density;
				double weight = pair.Value * density;
				sum += weight;
				weights.Add(new KeyValuePair<ColorantSetDS.IngredientRow, double>(pair.Key, weight));
			}
			if (sum <= 0d) return weights;

			for (int i = 0; i < weights.Count; i++)
			{
				weights[i] = new KeyValuePair<ColorantSetDS.IngredientRow, double>(weights[i].Key, weights[i].Value * 100d / sum);
			}
			return weights;
		}

		/// <summary>
		/// LargoLrfWriter writes an ingredient's product code, or its name when it has none: the name is
		/// looked up the same way.
		/// </summary>
		private ColorantSetDS.IngredientRow FindIngredient(string largoName)
		{
			ColorantSetDS.IngredientRow row;
			if (ingredientsByProductCode.TryGetValue(largoName, out row)) return row;
			if (ingredientsByName.TryGetValue(largoName, out row)) return row;
			return null;
		}

		private void GetColorantSet(Guid colorantSetOid)
		{
			colorantSetBo = ColorantSets.GetColorantSetBo(colorantSetOid);
			this.ColorantSetOID = colorantSetOid;
			ColorantSetName = colorantSetBo.ColorantSet[0].Name;

			ingredientsByProductCode = new Dictionary<string, ColorantSetDS.IngredientRow>(StringComparer.OrdinalIgnoreCase);
			ingredientsByName = new Dictionary<string, ColorantSetDS.IngredientRow>(StringComparer.OrdinalIgnoreCase);

			// The Largo file keeps at most 10 characters of a name, so the keys are cut the same way.
			foreach (ColorantSetDS.IngredientRow ingredientRow in colorantSetBo.Ingredient)
			{
				if (!ingredientRow.IsProductCodeNull() && ingredientRow.ProductCode.Trim().Length > 0)
				{
					string code = Cut10(ingredientRow.ProductCode.Trim());
					if (!ingredientsByProductCode.ContainsKey(code)) ingredientsByProductCode.Add(code, ingredientRow);
				}
				if (!string.IsNullOrEmpty(ingredientRow.Name))
				{
					string name = Cut10(ingredientRow.Name.Trim());
					if (!ingredientsByName.ContainsKey(name)) ingredientsByName.Add(name, ingredientRow);
				}
			}
		}

		private static string Cut10(string s)
		{
			return s.Length > 10 ? s.Substring(0, 10) : s;
		}

		/// <summary>
		/// One sample with one spectrum conditions row (the Largo wavelength grid, the template
		/// target's geometry), one sample spectrum row and one spectrum row holding the given values.
		/// </summary>
		private SampleDS NewSample(SAMPLE_TYPE sampleType, string name, string memo, DateTime creationDate, string spectrum)
		{
			SampleDS sampleDs = new SampleDS();

			SampleDS.SampleRow sampleRow = sampleDs.Sample.AddSampleRow(
				SequentialGuidCreator.NewGuid(),
				(int)sampleType,
				Guid.Empty,
				Guid.Empty,
				name ?? "",
				memo ?? "",
				0,	//l
				0,	//a
				0,	//b
				0,	//c
				0,	//h
				0,	//Illuminant_OID
				0,	//StandardObserver_OID
				0,	//l_preview
				0,	//a_preview
				0,	//b_preview
				0,	//c_preview
				0,	//h_preview
				creationDate,
				now,
				0,
				0, //price
				false,
				100d,
				false,
				100d,
				"",
				0,//user_id
				now,
				0, //mottling
				0,//entropy mx
				0, //entropy kubelka
				"",
				0,//HexColorRGB
				0,//HexColorRGB_B
				false,//isAccuracySampleSet
				"");

			sampleRow.SetBacking_Sample_OIDNull();
			sampleRow.SetWhitebase_SampleOIDNull();
			sampleRow.SetFulltone_Sample_OIDNull();
			sampleRow.SetGrouping_Sample_OIDNull();
			sampleRow.SetIDNull();
			sampleRow.SetMaster_Sample_OIDNull();
			sampleRow.SetExpirationDateNull();

			SampleDS.SpectrumConditionsRow conditions = sampleDs.SpectrumConditions.AddSpectrumConditionsRow(SequentialGuidCreator.NewGuid(),
				"", "", "", LrfFirstWavelength, LrfWavelengthStep, LargoLrfRecipe.SpectralValuesCount, "nm", "", "", "", "", "", "", "", 0, 0);
			// Mode, geometry and specular of the template's target: the recipes are matched under it.
			if (templateTarget.SpectrumConditions.Count > 0)
			{
				SampleDS.SpectrumConditionsRow templateConditions = templateTarget.SpectrumConditions[0];
				if (!templateConditions.IsModeNull()) conditions.Mode = templateConditions.Mode;
				if (!templateConditions.IsGeometryNull()) conditions.Geometry = templateConditions.Geometry;
				if (!templateConditions.IsSpecularNull()) conditions.Specular = templateConditions.Specular;
			}

			SampleDS.Sample_SpectrumRow sampleSpectrumRow = sampleDs.Sample_Spectrum.AddSample_SpectrumRow(
				SequentialGuidCreator.NewGuid(),
				sampleRow,
				Guid.Empty,
				1,
				"",
				0,
				now,
				ServiceLocator.ObjectFactory.Create<IUserState>().GetUserId(),
				0d,
				0d,
				0d);
			sampleSpectrumRow.SetSurfaceTemperatureNull();
			sampleSpectrumRow.SetUnitTemperatureNull();
			sampleSpectrumRow.SetHumidityNull();
			sampleSpectrumRow.SetSpectrum_OIDNull();

			sampleDs.Spectrum.AddSpectrumRow(
				SequentialGuidCreator.NewGuid(),
				conditions,
				1,	// Sequence
				"",	// IlluminationAngle
				"",	// DetectionAngle
				"",	// XData
				spectrum,	// YData
				"",	// Label
				"",	// Info
				1d,	// InstrumentCorrection
				sampleSpectrumRow,
				null);

			return sampleDs;
		}
	}
}

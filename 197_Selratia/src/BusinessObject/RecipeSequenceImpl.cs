/*
 * Wraps one stored recipe-pass result row as a business object that a caller can edit, save, copy
 * and report on. Most properties read a column of the row and map a database null to a default.
 * Most setters write the column and raise Changed only when the value differs. Four sample objects
 * (standard, target, physical, predicted) are held in fields, and their setters also copy
 * identifiers and colour values into the row. The five parameter sets are serialised into the
 * row's text columns by UpdateBlobs and SaveBlobs. CalculateBatch fills the formatted sum strings.
 * It runs when PigmentLoad or Density is read, or when a caller calls it directly. Save writes the
 * target sample first and then a copy of the row.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using Selratia.Data;
using System.Data;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Spectrum;
using Selratia.Biz.Recipe;
using Selratia.Biz.Sample;
using Selratia.Biz.Temporary;
using Selratia.Colorimetry;
using Selratia.Domain.Computation;
using Selratia.Domain.Interfaces.Biz.Reporting;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using ISpectrumConditions = Selratia.Biz.Interfaces.ISpectrumConditions;
using Selratia.Domain.Localization;
using Selratia.Auth.Infrastructure.Extensions;
using C5;
using C5.Interfaces;
using Selratia.BusinessLayer;
using Selratia.Framework;
using Selratia.Framework.Collections;
using Selratia.Services;
using Selratia.Localization.Abstractions;
using Selratia.Data.ColorantSet;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;

namespace Selratia.BusinessObject
{
	/// <summary>
	/// Several report and cost members assume the predicted, target and standard samples are set.
	/// They dereference those samples without a null check.
	/// </summary>
	public class RecipeSequenceImpl : BOImpl,IRecipeSequenceData
	{
		/// <summary>
		/// Used only by RecipeInfo, which logs an exception there and then returns the entries it
		/// gathered before the failure.
		/// </summary>
		static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(RecipeSequenceImpl));
		/// <summary>
		/// The single backing row. Every column property reads and writes it directly, so edits
		/// change its DataRowState and are what SaveRecipeSequence later copies out.
		/// </summary>
		private readonly ResultDS.ResultRow recipeSequenceRow;
		/// <summary>
		/// The five Impl parameter fields are assigned only by the two private constructors. With
		/// the public row-only constructors they stay null.
		/// </summary>
		private readonly CombinatoricsParametersImpl combinatoricsParameters;
		private readonly CalculationParametersImpl calculationParameters;
		private readonly ExpertSystemParametersImpl expertSystemParameters;
		private readonly FormulationParametersImpl formulationParameters;
		private readonly ColormatchTemplateImpl colormatchTemplate;
		/// <summary>
		/// The five BO parameter fields are assigned only by the constructor that takes BO objects.
		/// They are null for instances made any other way, including those made by Clone, and
		/// SaveBlobs checks for that null.
		/// </summary>
		private readonly CombinatoricsParametersBO combinatoricsParametersBo;
		private readonly CalculationParametersBO calculationParametersBo;
		private readonly ExpertSystemParametersBO expertSystemParametersBo;
		private readonly FormulationParametersBO formulationParametersBo;
		private readonly ColormatchTemplateBO colormatchTemplateBo;
		/// <summary>
		/// Backing fields for the four samples. Set them through the properties, because those
		/// setters also copy identifiers and colour data into the row.
		/// </summary>
		private SampleImpl physical;
		private SampleImpl predicted;
		private SampleImpl target;
		private SampleImpl standard;
		/// <summary>
		/// Cache Colorantset details.
		/// </summary>
		private ColorantSetImpl colorantSetImpl;
		/// <summary>
		/// Static, so one calculator created through ObjectFactory is shared by every instance of
		/// this class.
		/// </summary>
		private static readonly ColorimetricCalculator ColorimetricCalculator = ObjectFactory.Create<ColorimetricCalculator>();
		/// <summary>
		/// Built on the first read of IngredientData and returned unchanged on every later read.
		/// </summary>
		private List<IIngredientData> ingredientData;
		/// <summary>
		/// The three sum strings are null until CalculateBatch runs. After that each holds either
		/// "-" or a number formatted in user units.
		/// </summary>
		private string sumPhysicalFormulationInUnits;
		private string sumPredictedFormulationInUnits;
		private string sumDeltaFormulationInUnits;


		/// <summary>
		/// Fetches the result through the business layer by result OID and sequence and keeps the
		/// first row of the returned table. No sample or parameter field is set.
		/// </summary>
		public RecipeSequenceImpl(Guid resultOid, int sequence)
		{
			recipeSequenceRow = Selratia.BusinessLayer.Results.GetResult(resultOid, sequence).Result[0];
		}

		/// <summary>
		/// Keeps each BO and also wraps it in a new Impl. UpdateBlobs then writes the compressed
		/// parameter data into the row, so the row matches these parameters at once.
		/// </summary>
		private RecipeSequenceImpl(ResultDS.ResultRow resultRow,
			CombinatoricsParametersBO combinatoricsParameters,
			CalculationParametersBO calculationParameters,
			ExpertSystemParametersBO expertSystemParameters,
			FormulationParametersBO formulationParameters,
			ColormatchTemplateBO colormatchTemplate)
		{
			recipeSequenceRow = resultRow;
			combinatoricsParametersBo = combinatoricsParameters;
			calculationParametersBo = calculationParameters;
			expertSystemParametersBo = expertSystemParameters;
			formulationParametersBo = formulationParameters;
			colormatchTemplateBo = colormatchTemplate;

			this.combinatoricsParameters = new CombinatoricsParametersImpl(combinatoricsParameters);
			this.formulationParameters = new FormulationParametersImpl(formulationParameters);
			this.expertSystemParameters = new ExpertSystemParametersImpl(expertSystemParameters);
			this.calculationParameters = new CalculationParametersImpl(calculationParameters);
			this.colormatchTemplate = new ColormatchTemplateImpl(colormatchTemplate);
			UpdateBlobs();
		}

		/// <summary>
		/// Stores the caller's Impl objects as given, so this instance and the caller share them.
		/// UpdateBlobs then copies their data into the row's blob columns.
		/// </summary>
		private RecipeSequenceImpl(ResultDS.ResultRow resultRow,
			CombinatoricsParametersImpl combinatoricsParameters,
			CalculationParametersImpl calculationParameters,
			ExpertSystemParametersImpl expertSystemParameters,
			FormulationParametersImpl formulationParameters,
			ColormatchTemplateImpl colormatchTemplate)
		{
			recipeSequenceRow = resultRow;
			this.combinatoricsParameters = combinatoricsParameters;
			this.formulationParameters = formulationParameters;
			this.expertSystemParameters = expertSystemParameters;
			this.calculationParameters = calculationParameters;
			this.colormatchTemplate = colormatchTemplate;
			UpdateBlobs();
		}

		/// <summary>
		/// Wraps an existing row only. Every sample and parameter field stays null until assigned.
		/// </summary>
		public RecipeSequenceImpl(ResultDS.ResultRow resultRow)
		{
			recipeSequenceRow = resultRow;
		}

		/// <summary>
		/// The getter takes the standard's thickness when the calculation parameters say so,
		/// otherwise the target's. The setter always writes to the target sample.
		/// </summary>
		public double Thickness
		{
			[DebuggerStepThrough]
			get {
				if (CalculationParameters.IsThicknessFromStandard)
				{
					return StandardSample.Thickness;
				}
				else
					return TargetSample.Thickness;
			}
			[DebuggerStepThrough]
			set {
				// Differences below 1e-7 count as equal and raise no Changed event. For example,
				// with a stored value of 2.0, assigning 2.00000005 (a difference of 5e-8) is
				// ignored.
				if (Math.Abs(value - TargetSample.Thickness) < 0.0000001) return;
				TargetSample.Thickness = value;
				Changed("Thickness");
			}
		}

		/// <summary>
		/// For each of the five parameter sets whose inner data is non-null, stores the compressed
		/// form in the matching row column. When the inner data is null, that column keeps its
		/// earlier value. The Impl wrappers themselves must be non-null, which both private
		/// constructors ensure before calling this.
		/// </summary>
		public void UpdateBlobs()
		{
			if (CombinatoricsParameters.CombinatoricsParameters != null) {
				recipeSequenceRow.CombinatoricsParameters = CombinatoricsParameters.CombinatoricsParameters.GetCompressedData();
			}
			if (CalculationParameters.CalculationParameters != null) {
				recipeSequenceRow.CalculationParameters = CalculationParameters.CalculationParameters.GetCompressedData();
			}
			if (ExpertSystemParameters.ExpertSystemParameters != null) {
				recipeSequenceRow.ExpertSystemParameters = ExpertSystemParameters.ExpertSystemParameters.GetCompressedData();
			}
			if (FormulationParameters.FormulationParameters != null) {
				recipeSequenceRow.FormulationParameters = FormulationParameters.FormulationParameters.GetCompressedData();
			}
			if (ColormatchTemplate.ColormatchTemplate != null) {
				recipeSequenceRow.TemplateData = ColormatchTemplate.ColormatchTemplate.GetCompressedData();
			}
		}

		/// <summary>
		/// Factory over the constructor that shares the given Impl parameter objects. Clone uses it
		/// to build its copy.
		/// </summary>
		public static RecipeSequenceImpl CreateNew(ResultDS.ResultRow resultRow,
			CombinatoricsParametersImpl combinatoricsParameters,
			CalculationParametersImpl calculationParameters,
			ExpertSystemParametersImpl expertSystemParameters,
			FormulationParametersImpl formulationParameters,
			ColormatchTemplateImpl colormatchTemplate)
		{
			return new RecipeSequenceImpl(resultRow, combinatoricsParameters, calculationParameters, expertSystemParameters, formulationParameters, colormatchTemplate);
		}

		/// <summary>
		/// Factory over the constructor that keeps the BO objects and wraps each one in a new Impl.
		/// </summary>
		public static RecipeSequenceImpl CreateNew(ResultDS.ResultRow resultRow,
			CombinatoricsParametersBO combinatoricsParameters,
			CalculationParametersBO calculationParameters,
			ExpertSystemParametersBO expertSystemParameters,
			FormulationParametersBO formulationParameters,
			ColormatchTemplateBO colormatchTemplate)
		{
			return new RecipeSequenceImpl(resultRow, combinatoricsParameters, calculationParameters, expertSystemParameters, formulationParameters, colormatchTemplate);
		}


		/// <summary>
		/// Accepts any of the four samples as null. A non-null sample must carry the OID that the
		/// row already records for that role.
		/// </summary>
		public static RecipeSequenceImpl CreateNew(ResultDS.ResultRow resultRow,
			SampleImpl standard,
			SampleImpl target,
			SampleImpl physical, SampleImpl predicted)
		{

			//need to check if all those samples are of the same recipeSequence
			if (resultRow == null ||
				(physical != null && resultRow.Physical_Sample_OID != physical.OID)	||
				(predicted != null && resultRow.Predicted_Sample_OID != predicted.OID) ||
				(target != null && resultRow.Target_Sample_OID != target.OID) ||
				(standard != null && resultRow.Standard_Sample_OID != standard.OID)
			)
			{
				// A null row or any mismatched OID returns null rather than throwing, so callers
				// must check the result.
				return null;
			}
			// The initializer runs in the order written. StandardSample is assigned before
			// TargetSample, so the target setter can find the standard when it adds limits from
			// the standard. Each setter writes the same OIDs back that were just checked.
			return new RecipeSequenceImpl(resultRow)
			{
				Name = resultRow.Name,
				StandardSample = standard,
				PhysicalSample = physical,
				TargetSample = target,
				PredictedSample = predicted
			};
		}

		/// <summary>
		/// Only the target sample's dataset is saved here; physical and predicted samples are not.
		/// The row is imported into a new ResultDS so the save works on its own table. ImportRow
		/// keeps the row's current values and row state.
		/// </summary>
		public void SaveRecipeSequence()
		{
			BusinessLayer.Samples.SaveSamples(TargetSample.SampleDS);
			ResultDS tmpds = new ResultDS();
			tmpds.Result.ImportRow(recipeSequenceRow);
			BusinessLayer.Results.SaveResults(tmpds);
		}


		#region Properties
		public ResultDS.ResultRow ResultRow
		{
			get {
				return recipeSequenceRow;
			}
		}
		/// <summary>
		/// Prefers the physical sample and falls back to the predicted one. The result is null when
		/// neither is set.
		/// </summary>
		public SampleImpl Sample
		{
			get {
				if (PhysicalSample != null) {
					return PhysicalSample;
				}

				return PredictedSample;
			}
		}

		/// <summary>
		/// The current sample for this pass.
		/// </summary>
		public SampleImpl PhysicalSample
		{
			get {
				return physical;
			}
			set {
				physical = value;
				if (physical != null) {
					recipeSequenceRow.Physical_Sample_OID = physical.OID;
					recipeSequenceRow.PhysicalSampleColor = physical.ColorPreview;
					// The stored DeltaE compares this sample against whatever TargetSample holds
					// at that moment. If no difference row comes back, the earlier DeltaE stays in
					// the row.
					ColorDifferenceDS.ColorDifferenceRow colorDifference = ColorDifferenceImpl.GetColorDifference(TargetSample, physical, null, null, null, null);
					if (colorDifference != null) {
						recipeSequenceRow.DeltaE = colorDifference.dE;
					}
					// Points the sample at this sequence's formulation and calculation parameters,
					// which may be null when a row-only constructor was used.
					physical.FormulationParameters = FormulationParameters;
					physical.CalculationParameters = CalculationParameters;
				}
				Changed("PhysicalSample");
			}
		}

		/// <summary>
		/// The predicted sample of this recipepass.
		/// </summary>
		public SampleImpl PredictedSample
		{
			get {
				return predicted;
			}
			set {
				predicted = value;
				if (predicted != null) {
					// Copies the predicted colour into both PredictedColor and ColorPreview. It
					// also copies L, a, b, C and h, which are the values the read-only L to h
					// properties below return.
					recipeSequenceRow.Predicted_Sample_OID = predicted.OID;
					recipeSequenceRow.PredictedColor = predicted.ColorPreview;
					recipeSequenceRow.ColorPreview = predicted.ColorPreview;
					recipeSequenceRow.L = predicted.L;
					recipeSequenceRow.a = predicted.a;
					recipeSequenceRow.b = predicted.b;
					recipeSequenceRow.C = predicted.C;
					recipeSequenceRow.h = predicted.h;
					predicted.FormulationParameters = FormulationParameters;
					predicted.CalculationParameters = CalculationParameters;
				}
			}
		}

		/// <summary>
		/// The getter returns the rebuilt object stored by the setter, not necessarily the instance
		/// that was assigned.
		/// </summary>
		public SampleImpl TargetSample
		{
			get {
				return target;
			}
			set {
				target = value;
				if (target != null) {
					recipeSequenceRow.Target_Sample_OID = target.OID;
					recipeSequenceRow.TargetColor = target.ColorPreview;
					SampleBO sample = target.SampleBO;

					// Limits are added from the calculation parameters when LimitsFromStandard is
					// false. Otherwise they come from the standard sample if one is set, and none
					// are added when it is not.
					if (!CalculationParameters.LimitsFromStandard) {
						sample.AddLimitsFromCalculationParameters((Domain.DbEntities.JobAggregate.CalculationParametersBlob.CalculationParametersDS)(CalculationParametersBO));
					}
					else if (StandardSample != null) {
						sample.AddLimitsFromStandard(StandardSample.SampleBO);
					}
					// Replaces the assigned object with a new SampleImpl built over the same BO
					// and the row found by the target's OID, so the stored target reflects the
					// limits just added.
					target = new SampleImpl(sample, sample.Sample.FindBySample_OID(target.OID));
				}
			}
		}

		/// <summary>
		/// Writes only the OID to the row. Assigning a standard after the target does not reapply
		/// limits to the target.
		/// </summary>
		public SampleImpl StandardSample
		{
			get {
				return standard;
			}
			set {
				standard = value;
				if (standard != null) {
					recipeSequenceRow.Standard_Sample_OID = standard.OID;
				}
			}
		}

		/// <summary>
		/// The target's substrate, cast to SampleImpl. Reading it requires a non-null target.
		/// </summary>
		public SampleImpl TargetBacking
		{
			get {
				return (SampleImpl)TargetSample.Substrate;
			}
			set {
				TargetSample.Substrate = value;
			}
		}

		/// <summary>
		/// Identical to Price, so it is null when the user lacks cost permission.
		/// </summary>
		public double? CostPerUnit
		{
			get { return Price; }
		}

		public System.DateTime Date
		{
			get { return recipeSequenceRow.CreationDate; }
		}

		/// <summary>
		/// Creates a new converter and helper through ObjectFactory on every read. It renders
		/// ColorPreview as a 100 by 100 image and returns its bytes in BMP format.
		/// </summary>
		public byte[] ColorPreviewImage
		{
			get {
				IImageConverter imageConverter = ObjectFactory.Create<IImageConverter>();
				IDevExpressHelper devExpressHelper = ObjectFactory.Create<IDevExpressHelper>();
				byte[] imagebyte = imageConverter.ImageToByteArrayUsingBmpFormat(devExpressHelper.GetColorPreviewImage(ColorPreview,100, 100));
				return imagebyte;
			}
		}

		/// <summary>
		/// For example, sequence 1 gives 0 corrections and sequence 3 gives 2.
		/// </summary>
		public int Corrections
		{
			get {
				return recipeSequenceRow.Sequence - 1; //Sequence -1 always refers to the correction number
			}
		}
		/// <summary>
		/// Like most properties below, the getter maps a database null to a default (0, "",
		/// Guid.Empty or DateTime.MinValue). The setter skips the write and the Changed event when
		/// the value equals the stored one.
		/// </summary>
		public int SearchSampleType
		{
			[DebuggerStepThrough]
			get {
				if (!recipeSequenceRow.IsSearchSampleTypeNull()) {
					return recipeSequenceRow.SearchSampleType;
				}
				else
					return 0;
			}
			[DebuggerStepThrough]
			set {
				if (value == recipeSequenceRow.SearchSampleType) return;
				recipeSequenceRow.SearchSampleType = value;
				Changed("SearchSampleType");
			}
		}
		public Guid SearchSample_OID
		{
			[DebuggerStepThrough]
			get {
				if (!recipeSequenceRow.IsSearchSample_OIDNull()) {
					return recipeSequenceRow.SearchSample_OID;
				}
				else
					return Guid.Empty;
			}
			[DebuggerStepThrough]
			set {
				if (value == recipeSequenceRow.SearchSample_OID) return;
				recipeSequenceRow.SearchSample_OID = value;
				Changed("SearchSample_OID");
			}
		}
		public double DeltaHunter
		{
			[DebuggerStepThrough]
			get {
				if (!recipeSequenceRow.IsDeltaHunterNull()) {
					return recipeSequenceRow.DeltaHunter;
				}
				else
					return 0;
			}
			[DebuggerStepThrough]
			set {
				if (Math.Abs(value - recipeSequenceRow.DeltaHunter) < 0.0000001) return;
				recipeSequenceRow.DeltaHunter = value;
				Changed("DeltaHunter");
			}
		}


		/// <summary>
		/// ValidateResultCodeLength runs before the row is touched, so whatever that check rejects
		/// never reaches the row.
		/// </summary>
		public String ResultCode
		{
			[DebuggerStepThrough]
			get {
				if (!recipeSequenceRow.IsResultCodeNull()) {
					return recipeSequenceRow.ResultCode;
				}
				else
					return "";
			}
			[DebuggerStepThrough]
			set {
				if (value == recipeSequenceRow.ResultCode) return;
				ResultExtensions.ValidateResultCodeLength(value);
				recipeSequenceRow.ResultCode = value;
				Changed("ResultCode");
			}
		}
		public String Category
		{
			[DebuggerStepThrough]
			get {
				if (!recipeSequenceRow.IsCategoryNull()) {
					return recipeSequenceRow.Category;
				}
				else
					return "";
			}
			[DebuggerStepThrough]
			set {
				if (value == recipeSequenceRow.Category) return;
				recipeSequenceRow.Category = value;
				Changed("Category");
			}
		}
		public int SortOrder
		{
			[DebuggerStepThrough]
			get {
				if (!recipeSequenceRow.IsSortOrderNull()) {
					return recipeSequenceRow.SortOrder;
				}
				else
					return 0;
			}
			[DebuggerStepThrough]
			set {
				if (value == recipeSequenceRow.SortOrder) return;
				recipeSequenceRow.SortOrder = value;
				Changed("SortOrder");
			}
		}
		/// <summary>
		/// A database null reads as false, as with IsLocked, IsLastShot and IsNewCorrection.
		/// </summary>
		public bool UsePhysSampleInCorrection
		{
			[DebuggerStepThrough]
			get {
				return !(recipeSequenceRow.IsUsePhysSampleInCorrectionNull()) && (recipeSequenceRow.UsePhysSampleInCorrection);
			}
			[DebuggerStepThrough]
			set {
				if (value == recipeSequenceRow.UsePhysSampleInCorrection) return;
				recipeSequenceRow.UsePhysSampleInCorrection = value;
				Changed("UsePhysSampleInCorrection");
			}
		}
		public int RecipeType
		{
			[DebuggerStepThrough]
			get {
				if (!recipeSequenceRow.IsRecipeTypeNull()) {
					return recipeSequenceRow.RecipeType;
				}
				else
					return 0;
			}
			[DebuggerStepThrough]
			set {
				if (value == recipeSequenceRow.RecipeType) return;
				recipeSequenceRow.RecipeType = value;
				Changed("RecipeType");
			}
		}

		/// <summary>
		/// Read without a null check. The same column is returned by the OID override.
		/// </summary>
		public Guid Result_OID
		{
			[DebuggerStepThrough]
			get {
				return recipeSequenceRow.Result_OID;
			}
			[DebuggerStepThrough]
			set {
				if (value == recipeSequenceRow.Result_OID) return;
				recipeSequenceRow.Result_OID = value;
				Changed("Result_OID");
			}
		}

		#region IRecipeSequenceData Members

		public int Sequence
		{
			[DebuggerStepThrough]
			get {
				return recipeSequenceRow.Sequence;
			}
		}

		/// <summary>
		/// Builds a new condition from the illuminant and observer of the first light each time it
		/// is read.
		/// </summary>
		private CoordCalcConditionImpl CoordCalcCondition
		{
			get {
				return new CoordCalcConditionImpl(Observer, Illuminant);
			}
		}
		
		/// <summary>
		/// Illuminant and Observer both read only light index 0 of the calculation parameters. Any
		/// further lights are ignored.
		/// </summary>
		public string Illuminant
		{
			get {
				return ((IIlluminantObserver)CalculationParameters.GetLight(0)).Illuminant;
			}
		}
		
		public int Observer
		{
			get {
				return ((IIlluminantObserver)CalculationParameters.GetLight(0)).Observer;
			}
		}

		/// <summary>
		/// Uses only the first spectrum measurement of the target. It returns null when there is no
		/// target or no measurement. The single element is null if the coordinate is not a
		/// ColorCoordinateImpl.
		/// </summary>
		public System.Collections.Generic.List<IColorCoordinateData> TargetColorCoordinateData
		{
			get {
				if (TargetSample != null) {
					IEnumerator<ISpectrumMeas> spectrumCollection = TargetSample.SpectrumMeasCollection.AllSpectrumMeasEnum;
					if (spectrumCollection.MoveNext()) {
						return new System.Collections.Generic.List<IColorCoordinateData>()
						{spectrumCollection.Current.GetColorCoordinate(CoordCalcCondition) as ColorCoordinateImpl};
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Same first-measurement rule as the target version, applied to the physical sample.
		/// </summary>
		public System.Collections.Generic.List<IColorCoordinateData> SampleColorCoordinateData
		{
			get {
				if (PhysicalSample != null) {
					IEnumerator<ISpectrumMeas> spectrumCollection = PhysicalSample.SpectrumMeasCollection.AllSpectrumMeasEnum;
					if (spectrumCollection.MoveNext()) {
						return new System.Collections.Generic.List<IColorCoordinateData>()
						{spectrumCollection.Current.GetColorCoordinate(CoordCalcCondition) as ColorCoordinateImpl};
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Same first-measurement rule, applied to the predicted sample.
		/// </summary>
		public System.Collections.Generic.List<IColorCoordinateData> RecipeColorCoordinateData
		{
			get {
				if (PredictedSample != null) {
					IEnumerator<ISpectrumMeas> spectrumCollection = PredictedSample.SpectrumMeasCollection.AllSpectrumMeasEnum;
					if (spectrumCollection.MoveNext()) {
						return new System.Collections.Generic.List<IColorCoordinateData>()
						{spectrumCollection.Current.GetColorCoordinate(CoordCalcCondition) as ColorCoordinateImpl};
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Always a one-element list. The difference is computed by the shared static calculator
		/// between target and predicted, using the calculationParameters field.
		/// </summary>
		public System.Collections.Generic.List<IColorDifferenceData> RecipeColorDifferenceData
		{
			get {
				return new System.Collections.Generic.List<IColorDifferenceData>()
				{
					ColorimetricCalculator.GetColorDifference(TargetSample, PredictedSample, calculationParameters)
				};
			}
		}

		/// <summary>
		/// One-element list holding the difference between target and physical, computed the same
		/// way as the predicted version.
		/// </summary>
		public System.Collections.Generic.List<IColorDifferenceData> SampleColorDifferenceData
		{
			get {
				return new System.Collections.Generic.List<IColorDifferenceData>()
				{
					ColorimetricCalculator.GetColorDifference(TargetSample, PhysicalSample, calculationParameters)
				};
			}
		}

		/// <summary>
		/// StandardData through RecipeData each wrap one sample in a one-element list. The element
		/// is null when that sample is not set.
		/// </summary>
		public System.Collections.Generic.List<IStandardData> StandardData
		{
			get {
				return new System.Collections.Generic.List<IStandardData>() { StandardSample };
			}
		}

		public System.Collections.Generic.List<IStandardData> SubstrateData
		{
			get {
				return new System.Collections.Generic.List<IStandardData>() { TargetBacking };
			}
		}

		public System.Collections.Generic.List<IStandardData> TargetData
		{
			get {
				return new System.Collections.Generic.List<IStandardData>() { TargetSample };
			}
		}

		public System.Collections.Generic.List<IStandardData> SampleData
		{
			get {
				return new System.Collections.Generic.List<IStandardData>() { PhysicalSample };
			}
		}

		public System.Collections.Generic.List<IStandardData> RecipeData
		{
			get {
				return new System.Collections.Generic.List<IStandardData>() { PredictedSample };
			}
		}

		/// <summary>
		/// Built once from a DeltaSampleImpl over this sequence and then cached. Later changes to
		/// the samples do not rebuild it.
		/// </summary>
		public System.Collections.Generic.List<IIngredientData> IngredientData
		{
			get {
				if (ingredientData == null) {
					DeltaSampleImpl deltaSample = new DeltaSampleImpl(this);
					IList<DeltaIngredientImpl> InputCollection = deltaSample.DeltaIngredients;
					ingredientData = new List<IIngredientData>(InputCollection.Count);
					foreach (DeltaIngredientImpl i in InputCollection) {
						ingredientData.Add(i);
					}
				}
				return ingredientData;
			}
		}

		public int ResultType
		{
			[DebuggerStepThrough]
			get {
				if (!recipeSequenceRow.IsResultTypeNull())
					return recipeSequenceRow.ResultType;
				else
					return 0;
			}
			[DebuggerStepThrough]
			set {
				if (value == recipeSequenceRow.ResultType) return;
				recipeSequenceRow.ResultType = value;
				Changed("ResultType");
			}
		}

		/// <summary>
		/// Empty when the row is null or when GetResultCodeOrDefault returns null.
		/// </summary>
		public string ID
		{
			get {
				return recipeSequenceRow?.GetResultCodeOrDefault() ?? "";
			}
		}

		public String Name
		{
			[DebuggerStepThrough]
			get {
				if (!recipeSequenceRow.IsNameNull()) {
					return recipeSequenceRow.Name;
				}
				else
					return "";
			}
			[DebuggerStepThrough]
			set {
				if (value == recipeSequenceRow.Name) return;
				recipeSequenceRow.Name = value;
				Changed("Name");
			}
		}

		public String Memo
		{
			[DebuggerStepThrough]
			get {
				if (!recipeSequenceRow.IsMemoNull()) {
					return recipeSequenceRow.Memo;
				}
				else
					return "";
			}
			[DebuggerStepThrough]
			set {
				if (value == recipeSequenceRow.Memo) return;
				recipeSequenceRow.Memo = value;
				Changed("Memo");
			}
		}

		public Guid Folder_OID
		{
			[DebuggerStepThrough]
			get {
				if (!recipeSequenceRow.IsFolder_OIDNull()) {
					return recipeSequenceRow.Folder_OID;
				}
				else
					return Guid.Empty;
			}
			[DebuggerStepThrough]
			set {
				if (value == recipeSequenceRow.Folder_OID) return;
				recipeSequenceRow.Folder_OID = value;
				Changed("Folder_OID");
			}
		}

		public Guid Industry_OID
		{
			[DebuggerStepThrough]
			get {
				if (!recipeSequenceRow.IsIndustry_OIDNull()) {
					return recipeSequenceRow.Industry_OID;
				}
				else
					return Guid.Empty;
			}
			[DebuggerStepThrough]
			set {
				if (value == recipeSequenceRow.Industry_OID) return;
				recipeSequenceRow.Industry_OID = value;
				Changed("Industry_OID");
			}
		}

		public Guid SubIndustry_OID
		{
			[DebuggerStepThrough]
			get {
				if (!recipeSequenceRow.IsSubIndustry_OIDNull()) {
					return recipeSequenceRow.SubIndustry_OID;
				}
				else
					return Guid.Empty;
			}
			[DebuggerStepThrough]
			set {
				if (value == recipeSequenceRow.SubIndustry_OID) return;
				recipeSequenceRow.SubIndustry_OID = value;
				Changed("SubIndustry_OID");
			}
		}

		public Guid ColorantSet
		{
			[DebuggerStepThrough]
			get {
				if (!recipeSequenceRow.IsColorantSetNull()) {
					return recipeSequenceRow.ColorantSet;
				}
				else
					return Guid.Empty;
			}
			[DebuggerStepThrough]
			set {
				if (value == recipeSequenceRow.ColorantSet) return;
				recipeSequenceRow.ColorantSet = value;
				Changed("ColorantSet");
			}
		}

		public String Light
		{
			[DebuggerStepThrough]
			get {
				if (!recipeSequenceRow.IsLightNull()) {
					return recipeSequenceRow.Light;
				}
				else
					return "";
			}
			[DebuggerStepThrough]
			set {
				if (value == recipeSequenceRow.Light) return;
				recipeSequenceRow.Light = value;
				Changed("Light");
			}
		}

		public int LifecycleStatus
		{
			[DebuggerStepThrough]
			get {
				if (!recipeSequenceRow.IsLifecycleStatusNull()) {
					return recipeSequenceRow.LifecycleStatus;
				}
				else
					return 0;
			}
			[DebuggerStepThrough]
			set {
				if (value == recipeSequenceRow.LifecycleStatus) return;
				recipeSequenceRow.LifecycleStatus = value;
				Changed("LifecycleStatus");
			}
		}

		public String ReportSettings
		{
			[DebuggerStepThrough]
			get {
				if (!recipeSequenceRow.IsReportSettingsNull()) {
					return recipeSequenceRow.ReportSettings;
				}
				else
					return "";
			}
			[DebuggerStepThrough]
			set {
				if (value == recipeSequenceRow.ReportSettings) return;
				recipeSequenceRow.ReportSettings = value;
				Changed("ReportSettings");
			}
		}

		public System.DateTime CreationDate
		{
			[DebuggerStepThrough]
			get {
				if (!recipeSequenceRow.IsCreationDateNull()) {
					return recipeSequenceRow.CreationDate;
				}
				else
					return System.DateTime.MinValue;
			}
			[DebuggerStepThrough]
			set {
				if (value == recipeSequenceRow.CreationDate) return;
				recipeSequenceRow.CreationDate = value;
				Changed("CreationDate");
			}
		}

		public System.DateTime ModificationDate
		{
			[DebuggerStepThrough]
			get {
				if (!recipeSequenceRow.IsModificationDateNull()) {
					return recipeSequenceRow.ModificationDate;
				}
				else
					return System.DateTime.MinValue;
			}
			[DebuggerStepThrough]
			set {
				if (value == recipeSequenceRow.ModificationDate) return;
				recipeSequenceRow.ModificationDate = value;
				Changed("ModificationDate");
			}
		}

		public String ColibriUser
		{
			[DebuggerStepThrough]
			get {
				if (!recipeSequenceRow.IsColibriUserNull()) {
					return recipeSequenceRow.ColibriUser;
				}
				else
					return "";
			}
			[DebuggerStepThrough]
			set {
				if (value == recipeSequenceRow.ColibriUser) return;
				recipeSequenceRow.ColibriUser = value;
				Changed("ColibriUser");
			}
		}

		/// <summary>
		/// L, a, b, C and h are read-only here. They are written into the row only by the
		/// PredictedSample setter.
		/// </summary>
		public double L
		{
			[DebuggerStepThrough]
			get {
				if (!recipeSequenceRow.IsLNull()) {
					return recipeSequenceRow.L;
				}
				else
					return 0;
			}
		}

		public double a
		{
			[DebuggerStepThrough]
			get {
				if (!recipeSequenceRow.IsaNull()) {
					return recipeSequenceRow.a;
				}
				else
					return 0;
			}
		}

		public double b
		{
			[DebuggerStepThrough]
			get {
				if (!recipeSequenceRow.IsbNull()) {
					return recipeSequenceRow.b;
				}
				else
					return 0;
			}
		}

		public double C
		{
			[DebuggerStepThrough]
			get {
				if (!recipeSequenceRow.IsCNull()) {
					return recipeSequenceRow.C;
				}
				else
					return 0;
			}
		}

		public double h
		{
			[DebuggerStepThrough]
			get {
				if (!recipeSequenceRow.IshNull()) {
					return recipeSequenceRow.h;
				}
				else
					return 0;
			}
		}

		/// <summary>
		/// Written into the row by the PhysicalSample setter from its colour-difference
		/// calculation.
		/// </summary>
		public double DeltaE
		{
			[DebuggerStepThrough]
			get {
				if (!recipeSequenceRow.IsDeltaENull()) {
					return recipeSequenceRow.DeltaE;
				}
				else
					return 0;
			}
		}

		public String ColorPreview
		{
			[DebuggerStepThrough]
			get {
				if (!recipeSequenceRow.IsColorPreviewNull()) {
					return recipeSequenceRow.ColorPreview;
				}
				else
					return "";
			}
			[DebuggerStepThrough]
			set {
				if (value == recipeSequenceRow.ColorPreview) return;
				recipeSequenceRow.ColorPreview = value;
				Changed("ColorPreview");
			}
		}

		public bool IsLocked
		{
			[DebuggerStepThrough]
			get {
				return !(recipeSequenceRow.IsIsLockedNull()) && (recipeSequenceRow.IsLocked);
			}
			[DebuggerStepThrough]
			set {
				if (value == recipeSequenceRow.IsLocked) return;
				recipeSequenceRow.IsLocked = value;
				Changed("IsLocked");
			}
		}

		public bool IsLastShot
		{
			[DebuggerStepThrough]
			get {
				return !(recipeSequenceRow.IsIsLastShotNull()) && (recipeSequenceRow.IsLastShot);
			}
			[DebuggerStepThrough]
			set {
				if (value == recipeSequenceRow.IsLastShot) return;
				recipeSequenceRow.IsLastShot = value;
				Changed("IsLastShot");
			}
		}

		public bool IsNewCorrection
		{
			[DebuggerStepThrough]
			get {
				return !(recipeSequenceRow.IsIsNewCorrectionNull()) && (recipeSequenceRow.IsNewCorrection);
			}
			[DebuggerStepThrough]
			set {
				if (value == recipeSequenceRow.IsNewCorrection) return;
				recipeSequenceRow.IsNewCorrection = value;
				Changed("IsNewCorrection");
			}
		}

		/// <summary>
		/// DeltaCMC, DeltaE00, DeltaE94 and DeltaFMC2 are only read by this class, never written.
		/// </summary>
		public double DeltaCMC
		{
			[DebuggerStepThrough]
			get {
				if (!recipeSequenceRow.IsDeltaCMCNull()) {
					return recipeSequenceRow.DeltaCMC;
				}
				else
					return 0;
			}
		}

		public double DeltaE00
		{
			[DebuggerStepThrough]
			get {
				if (!recipeSequenceRow.IsDeltaE00Null()) {
					return recipeSequenceRow.DeltaE00;
				}
				else
					return 0;
			}
		}

		public String TargetColor
		{
			[DebuggerStepThrough]
			get {
				if (!recipeSequenceRow.IsTargetColorNull()) {
					return recipeSequenceRow.TargetColor;
				}
				else
					return "";
			}
			[DebuggerStepThrough]
			set {
				if (value == recipeSequenceRow.TargetColor) return;
				recipeSequenceRow.TargetColor = value;
				Changed("TargetColor");
			}
		}

		public String PhysicalSampleColor
		{
			[DebuggerStepThrough]
			get {
				if (!recipeSequenceRow.IsPhysicalSampleColorNull()) {
					return recipeSequenceRow.PhysicalSampleColor;
				}
				else
					return "";
			}
			[DebuggerStepThrough]
			set {
				if (value == recipeSequenceRow.PhysicalSampleColor) return;
				recipeSequenceRow.PhysicalSampleColor = value;
				Changed("PhysicalSampleColor");
			}
		}

		public String PredictedColor
		{
			[DebuggerStepThrough]
			get {
				if (!recipeSequenceRow.IsPredictedColorNull()) {
					return recipeSequenceRow.PredictedColor;
				}
				else
					return "";
			}
			[DebuggerStepThrough]
			set {
				if (value == recipeSequenceRow.PredictedColor) return;
				recipeSequenceRow.PredictedColor = value;
				Changed("PredictedColor");
			}
		}

		public double DeltaE94
		{
			[DebuggerStepThrough]
			get {
				if (!recipeSequenceRow.IsDeltaE94Null()) {
					return recipeSequenceRow.DeltaE94;
				}
				else
					return 0;
			}
		}

		public double DeltaFMC2
		{
			[DebuggerStepThrough]
			get {
				if (!recipeSequenceRow.IsDeltaFMC2Null()) {
					return recipeSequenceRow.DeltaFMC2;
				}
				else
					return 0;
			}
		}

		public String FolderName
		{
			[DebuggerStepThrough]
			get {
				if (!recipeSequenceRow.IsFolderNameNull()) {
					return recipeSequenceRow.FolderName;
				}
				else
					return "";
			}
			[DebuggerStepThrough]
			set {
				if (value == recipeSequenceRow.FolderName) return;
				recipeSequenceRow.FolderName = value;
				Changed("FolderName");
			}
		}

		/// <summary>
		/// The three sum getters return whatever CalculateBatch last stored, or null if it has
		/// never run.
		/// </summary>
		public string SumSampleFormulationInUnits
		{
			get {
				return sumPhysicalFormulationInUnits;
			}
		}

		public string SumRecipeFormulationInUnits
		{
			get {
				return sumPredictedFormulationInUnits;
			}
		}

		public string SumDeltaFormulationInUnits
		{
			get {
				return sumDeltaFormulationInUnits;
			}
		}

		/// <summary>
		/// The standard's first sample row minus that of Sample, which is the physical sample or
		/// else the predicted one. For example, a standard L of 52.0 and a sample L of 50.5 give
		/// 1.5. Deltaa, Deltab and DeltaConcentration follow the same rule.
		/// </summary>
		public double DeltaL
		{
			get {
				return StandardSample.SampleDS.Sample[0].L - Sample.SampleDS.Sample[0].L;
			}
		}

		public double Deltaa
		{
			get {
				return StandardSample.SampleDS.Sample[0].a - Sample.SampleDS.Sample[0].a;
			}
		}

		public double Deltab
		{
			get {
				return StandardSample.SampleDS.Sample[0].b - Sample.SampleDS.Sample[0].b;
			}
		}

		public double DeltaConcentration
		{
			get {
				return StandardSample.SampleDS.Sample[0].Concentration - Sample.SampleDS.Sample[0].Concentration;
			}
		}

		/// <summary>
		/// Takes the ingredients from the physical sample if present, otherwise from the predicted
		/// one. It returns an empty list when neither is set.
		/// </summary>
		public List<IRecipeIngredient> Ingredients
		{
			get {
				var ingredients = new List<IRecipeIngredient>();

				SolidRecipeImpl solidRecipe = null;

				if (PhysicalSample != null) {
					solidRecipe = new SolidRecipeImpl(PhysicalSample);
				} else if (PredictedSample != null) {
					solidRecipe = new SolidRecipeImpl(PredictedSample);
				}

				if (solidRecipe != null) {
					ingredients.AddRange(solidRecipe.Ingredients);
				}
				return ingredients;
			}
		}
		#endregion
		#endregion

		#region IBO Members
		public override Guid OID
		{
			get {
				return recipeSequenceRow.Result_OID;
			}
		}

		public override System.Data.DataRowState RowState
		{
			get { return recipeSequenceRow.RowState; }
		}

		/// <summary>
		/// Returns true whenever SaveRecipeSequence completes. Exceptions from saving propagate to
		/// the caller.
		/// </summary>
		public override bool Save()
		{
			SaveRecipeSequence();
			return true;
		}
		#endregion
		#region Logic Layer Methods

		/// <summary>
		/// Backup copy of all the used parameters
		/// </summary>
		public CombinatoricsParametersImpl CombinatoricsParameters
		{
			get {
				return combinatoricsParameters;
			}
		}
		public CalculationParametersImpl CalculationParameters
		{
			get {
				return calculationParameters;
			}
		}
		public ExpertSystemParametersImpl ExpertSystemParameters
		{
			get {
				return expertSystemParameters;
			}
		}
		public FormulationParametersImpl FormulationParameters
		{
			get {
				return formulationParameters;
			}
		}
		public ColormatchTemplateImpl ColormatchTemplate
		{
			get {
				return colormatchTemplate;
			}
		}
		/// <summary>
		/// The five BO properties return null unless the instance was built from BO objects.
		/// </summary>
		public CombinatoricsParametersBO CombinatoricsParametersBO
		{
			get {
				return combinatoricsParametersBo;
			}
		}
		public CalculationParametersBO CalculationParametersBO
		{
			get {
				return calculationParametersBo;
			}
		}
		public ExpertSystemParametersBO ExpertSystemParametersBO
		{
			get {
				return expertSystemParametersBo;
			}
		}
		public FormulationParametersBO FormulationParametersBO
		{
			get {
				return formulationParametersBo;
			}
		}
		public ColormatchTemplateBO ColormatchTemplateBO
		{
			get {
				return colormatchTemplateBo;
			}
		}

		/// <summary>
		/// Duplicates the recipeSequence in all details, Samples, name, etc.
		/// </summary>
		public RecipeSequenceImpl Clone()
		{
			ResultDS tmpds = new ResultDS();
			DateTime time = DateTime.UtcNow;
			Guid newResultOid = Framework.SequentialGuids.SequentialGuidCreator.NewGuid();
			ResultDS.ResultRow newRow;
			SampleBO newTargetSampleBo;
			SampleBO newPhysicalSampleBo;
			SampleBO newPredictedSampleBo;
			Guid physicalSampleOid = Guid.Empty;
			Guid predictedSampleOid;
			IUserState userData;
			
			//set the target sample as recipe type
			newTargetSampleBo = BusinessLayer.Samples.GetSample(ResultRow.Target_Sample_OID);
			// The target copy is re-typed as a recipe sample. Its new Sample_OID is read back
			// below when the row is built.
			newTargetSampleBo.CreateNewGuids();
			newTargetSampleBo.Sample[0].SampleType = (int)SAMPLE_TYPE.RECIPE;

			//get and copy the physical sample if any
			if (!(ResultRow.IsPhysical_Sample_OIDNull())) {
				newPhysicalSampleBo = BusinessLayer.Samples.GetSample(ResultRow.Physical_Sample_OID);
				newPhysicalSampleBo.CreateNewGuids();
				physicalSampleOid = newPhysicalSampleBo.Sample[0].Sample_OID;
				// Sample copies are saved before the new row exists. The row keeps only their
				// OIDs.
				BusinessLayer.Samples.SaveSamples(new SampleBO[]{newPhysicalSampleBo});
			}

			//get and copy the predicted sample if some
			predictedSampleOid = Guid.Empty;
			if (!(ResultRow.IsPredicted_Sample_OIDNull())) {
				newPredictedSampleBo = BusinessLayer.Samples.GetSample(ResultRow.Predicted_Sample_OID);
				newPredictedSampleBo.CreateNewGuids();
				predictedSampleOid = newPredictedSampleBo.Sample[0].Sample_OID;
				BusinessLayer.Samples.SaveSamples(new SampleBO[]{newPredictedSampleBo});
			}

			BusinessLayer.Samples.SaveSamples(new SampleBO[]{newTargetSampleBo});
			userData = ObjectFactory.Create<IUserState>();

			// Arguments are positional and must follow the typed table's column order, so a schema
			// change shifts them silently. Creation and modification dates both take the same UTC
			// time. Statistics and delta values start at 0, flags at false, and a null
			// search-sample type becomes NewSampleFromWhiteTile. A null or empty light becomes
			// ColorimetryGlobals.ILLUMINANT.
			newRow = tmpds.Result.AddResultRow(newResultOid,
				ResultRow.Sequence,
				ResultRow.ResultType,
				(ResultRow.IsNameNull() ? "" : (ResultRow.Name)),
				(ResultRow.IsMemoNull() ? "" : (ResultRow.Memo)),
				(ResultRow.IsFolder_OIDNull() ? Guid.Empty : ResultRow.Folder_OID),
				(ResultRow.IsIndustry_OIDNull() ? Guid.Empty : ResultRow.Industry_OID),
				(ResultRow.IsSubIndustry_OIDNull() ? Guid.Empty : ResultRow.SubIndustry_OID),
				(ResultRow.IsColorantSetNull() ? Guid.Empty : ResultRow.ColorantSet),
				(ResultRow.IsLightNull() || ResultRow.Light.Length == 0) ? ColorimetryGlobals.ILLUMINANT : ResultRow.Light,
				((ResultRow.IsStandard_Sample_OIDNull()) ? Guid.Empty : ResultRow.Standard_Sample_OID),
				((newTargetSampleBo.Sample.Count > 0) ? newTargetSampleBo.Sample[0].Sample_OID : Guid.Empty),
				(predictedSampleOid == Guid.Empty ? Guid.Empty : predictedSampleOid),
				(physicalSampleOid == Guid.Empty ? Guid.Empty : physicalSampleOid),
				0,
				(ResultRow.IsTemplateDataNull() ? "" : ResultRow.TemplateData),
				(ResultRow.IsCombinatoricsParametersNull() ? "" : ResultRow.CombinatoricsParameters),
				(ResultRow.IsFormulationParametersNull() ? "" : ResultRow.FormulationParameters),
				(ResultRow.IsCalculationParametersNull() ? "" : ResultRow.CalculationParameters),
				(ResultRow.IsExpertSystemParametersNull() ? "" : ResultRow.ExpertSystemParameters),
				(ResultRow.IsReportSettingsNull() ? "" : ResultRow.ReportSettings),
				time,
				time,
				userData.GetUserId(),
				0,
				0,
				0,
				0,
				0,
				0,
				(ResultRow.IsColorPreviewNull() ? "" : ResultRow.ColorPreview),
				false,
				false,
				false,
				0,
				0,
				(ResultRow.IsTargetColorNull() ? "" : ResultRow.TargetColor),
				(ResultRow.IsPhysicalSampleColorNull() ? "" : ResultRow.PhysicalSampleColor),
				(ResultRow.IsPredictedColorNull() ? "" : ResultRow.PredictedColor),
				0,
				0,
				"",
				ResultRow.IsSearchSampleTypeNull() ? (int)Selratia.Domain.Constants.CORRECTION_SAMPLE_TYPE.NewSampleFromWhiteTile : ResultRow.SearchSampleType,
				Guid.Empty,
				0,
				ResultRow.IsColorantsetNameNull() ? "" : ResultRow.ColorantsetName,
				ResultRow.IsResultCodeNull() ? "" : ResultRow.ResultCode,
				0,
				0,
				0,
				0,
				0,
				"",
				0,
				true,
				ResultRow.RecipeType);

			// The typed AddResultRow takes non-nullable GUIDs, so Guid.Empty stands in for "none"
			// and is converted to a database null here.
			if (newRow.Industry_OID == Guid.Empty)
				newRow.SetIndustry_OIDNull();
			if (newRow.SubIndustry_OID == Guid.Empty)
				newRow.SetSubIndustry_OIDNull();
			if (newRow.ColorantSet == Guid.Empty)
				newRow.SetColorantSetNull();
			// A light that was null in the source goes back to null. A light that was an empty
			// string keeps the ILLUMINANT default set above.
			if (ResultRow.IsLightNull())
				newRow.SetLightNull();
			if (ResultRow.IsStandard_Sample_OIDNull())
				newRow.SetStandard_Sample_OIDNull();
			if (newRow.Target_Sample_OID == Guid.Empty)
				newRow.SetTarget_Sample_OIDNull();
			if (newRow.Predicted_Sample_OID == Guid.Empty)
				newRow.SetPredicted_Sample_OIDNull();
			if (newRow.Physical_Sample_OID == Guid.Empty)
				newRow.SetPhysical_Sample_OIDNull();
			if (newRow.Folder_OID == Guid.Empty)
				newRow.SetFolder_OIDNull();
			// The copy never carries a search sample OID.
			newRow.SetSearchSample_OIDNull();

			// CreateNew also runs UpdateBlobs, which overwrites the copied blob columns with data
			// from the shared Impl parameter objects.
			return CreateNew(newRow, CombinatoricsParameters, CalculationParameters, ExpertSystemParameters, FormulationParameters, ColormatchTemplate);
		}

		/// <summary>
		/// Builds localised key, label and value entries for a report.
		/// </summary>
		public KeyValuePairs FormulationParametersReport
		{
			get {
				IViscosityService viscometer = ObjectFactory.Create<IViscosityService>();
				Literals lits = Literals.Instance;
				KeyValuePairs formulationParamsInfo = new KeyValuePairs();
				string value = "";

				// A formulation type not listed here still produces a FORMULATION_TYPE entry, with
				// an empty value.
				switch ((FORMULATION_TYPE)FormulationParameters.FormulationType) {
					case FORMULATION_TYPE.BATCH_ADDITION:
						value = lits.GetLiteral("CONCENTRATE");
						break;
					case FORMULATION_TYPE.Masterbatch:
						value = lits.GetLiteral("MASTERBATCH");
						break;
					case FORMULATION_TYPE.PigmentRatio:
						value = lits.GetLiteral("RATIO");
						break;
					case FORMULATION_TYPE.Shots:
						value = lits.GetLiteral("SHOTS");
						break;
					case FORMULATION_TYPE.Solid:
						value = lits.GetLiteral("SOLIDS");
						break;
					case FORMULATION_TYPE.Volume:
						value = lits.GetLiteral("VOLUME");
						break;
					case FORMULATION_TYPE.Weight:
						value = lits.GetLiteral("WEIGHT");
						break;
				}
				formulationParamsInfo.Put("FORMULATION_TYPE", lits.GetLiteral("FORMULATION_TYPE"), value);

				// Pigment load appears only when the sum-limits table has rows. Its mode comes
				// from NumberOfColorantLimits.
				if (CombinatoricsParameters.CombinatoricsParameters.SumLimits.Count > 0) {
					value = "";
					Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob.CombinatoricsParametersDS.SumLimitsRow sumLimits = CombinatoricsParameters.SumLimitsRow;
					switch ((PIGMENT_OPTIMIZATION_MODE)sumLimits.NumberOfColorantLimits) {
						case PIGMENT_OPTIMIZATION_MODE.OPTIMIZATION:
							value = lits.GetLiteral("PIGMENT_LOAD_OPTIMIZATION_FULL");
							break;
						case PIGMENT_OPTIMIZATION_MODE.OPTIMIZATION_WITHIN_LIMITS:
							// Percentages use two decimals. For example, a lower limit of 1.5 and
							// an upper limit of 3 give "(1.50% - 3.00%)".
							value = lits.GetLiteral("PIGMENT_LOAD_OPTIMIZATION_LIMITS") + " (" + (sumLimits.ColorantsLower).ToString("f2") + "% - " + (sumLimits.ColorantsUpper).ToString("f2") + "%)";
							break;
						case PIGMENT_OPTIMIZATION_MODE.FIXED:
							value = lits.GetLiteral("PIGMENT_LOAD_OPTIMIZATION_FIXED") + " (" + (sumLimits.ColorantsFix).ToString("f2") + "%)";
							break;
					}
					formulationParamsInfo.Put("PIGMENT_LOAD_OPTIMIZATION", lits.GetLiteral("PIGMENT_LOAD_OPTIMIZATION"), value);
				}

				// Viscosity appears only when its flag is set and not null. The format "###,##0.#"
				// turns 12345.67 into "12,345.7".
				if (!FormulationParameters.FormulationParameterRow.IsIsViscosityOnNull() && FormulationParameters.FormulationParameterRow.IsViscosityOn) {
					value = FormulationParameters.Viscosity.ToString("###,##0.#") + " " + Domain.Constants.ViscosityUnitObject.ViscosityUnitFromInt(FormulationParameters.ViscosityUnit).DisplayName;
					formulationParamsInfo.Put("VISCOSITY", lits.GetLiteral("VISCOSITY"), value);
				}

				return formulationParamsInfo;
			}
		}

		/// <summary>
		/// Describes the instrument conditions of the first spectrum measurement's default
		/// over-white spectrum.
		/// </summary>
		public KeyValuePairs InstrumentSettings
		{
			get {
				KeyValuePairs instrumentSettingsInfo = new KeyValuePairs();
				Literals lits = Literals.Instance;
				// The standard's measurements are read first, so StandardSample must be set even
				// when a physical sample replaces it on the next lines.
				IEnumerator<ISpectrumMeas> spectrumCollection = StandardSample.SpectrumMeasCollection.AllSpectrumMeasEnum;
				if (PhysicalSample != null) {
					spectrumCollection = PhysicalSample.SpectrumMeasCollection.AllSpectrumMeasEnum;
				}
				if (spectrumCollection.MoveNext()) {
					ISpectrumConditions spectrumCondition = spectrumCollection.Current.DefaultOverWhiteSpectrum.SpectrumConditions;

					instrumentSettingsInfo.Put("SPECTRUM_ORIGIN", lits.GetLiteral("SPECTRUM_ORIGIN"), spectrumCondition.Origin);
					instrumentSettingsInfo.Put("SPECTROMETER_TYPE", lits.GetLiteral("SPECTROMETER_TYPE"), spectrumCondition.InstrumentType);
					instrumentSettingsInfo.Put("SPECTROMETER_SN", lits.GetLiteral("SPECTROMETER_SN"), spectrumCondition.InstrumentSerialNumber);
					instrumentSettingsInfo.Put("SPECTRUM_TYPE", lits.GetLiteral("SPECTRUM_TYPE"), spectrumCondition.Mode);
					instrumentSettingsInfo.Put("GEOMETRY", lits.GetLiteral("GEOMETRY"), spectrumCondition.Geometry);
					// The specular value is upper-cased and used as a literal key, so its text is
					// shown localised.
					instrumentSettingsInfo.Put("SPECULAR_COMPONENT", lits.GetLiteral("SPECULAR_COMPONENT"), lits.GetLiteral(spectrumCondition.Specular.ToUpper()));
					instrumentSettingsInfo.Put("SPECTRUM_FORMAT", lits.GetLiteral("SPECTRUM_FORMAT"), spectrumCondition.SpectrumFormat);
					// An aperture such as "6" becomes "6 mm". A null or empty aperture shows "-".
					instrumentSettingsInfo.Put("SPOT_SIZE", lits.GetLiteral("SPOT_SIZE"), (!string.IsNullOrEmpty(spectrumCondition.Aperture) ? spectrumCondition.Aperture + " mm" : "-"));
					instrumentSettingsInfo.Put("CUT_OFF_FILTER", lits.GetLiteral("CUT_OFF_FILTER"), spectrumCondition.FilterType);
				}

				return instrumentSettingsInfo;


			}

		}

		public KeyValuePairs RecipeInfo
		{
			get {
				var recipeInfo = new KeyValuePairs();
				Literals lits = Literals.Instance;
				// Any exception in this block is logged, and the entries put before it are kept.
				try {
					if (StandardSample != null) {
						recipeInfo.Put("STANDARD", CustomizedLiterals.Standard, StandardSample.Name);
					}

					if (TargetBacking != null) {
						recipeInfo.Put("SUBSTRATE", lits.GetLiteral("SUBSTRATE"), TargetBacking.Name);
					}

					// The modification date is converted to local time for display.
					recipeInfo.Put("DATE", lits.GetLiteral("DATE"), ModificationDate.ToLocalTime());

					double? recipePrice = this.Price;
					if (recipePrice != null) {
						// Price is formatted with the concentration digit count, while both
						// production-cost entries use the formulation digit count.
						recipeInfo.Put("PRICE", lits.GetLiteral("PRICE"), ((double)(recipePrice.Value)).ToString("n" + CalculationParameters.NoDigitsConcentration));
					}

					double? recipeProductionCost = this.ProductionCost;
					if (recipeProductionCost != null) {
						recipeInfo.Put("PRODUCTION_COST", lits.GetLiteral("PRODUCTION_COST"), ((double)(recipeProductionCost.Value)).ToString("n" + CalculationParameters.NoDigitsFormulation));
					}
					// The lifted division gives null whenever ProductionCost is null, so the
					// normalised entry is skipped without cost permission. For example, a cost of
					// 12.0 over a total amount of 4.0 gives 3.0.
					double? productionCostNormalize = this.ProductionCost / this.PredictedSample.SolidRecipe.GetTotalAmount();
					if (productionCostNormalize != null) {
						recipeInfo.Put("PRODUCTION_COST_NORMALIZED", lits.GetLiteral("PRODUCTION_COST_NORMALIZED"), ((double)(productionCostNormalize.Value)).ToString("n" + CalculationParameters.NoDigitsFormulation));
					}

					recipeInfo.Put("ILLUMINANT", lits.GetLiteral("ILLUMINANT"), ((IIlluminantObserver)CalculationParameters.GetLight(0)).Illuminant);
					recipeInfo.Put("OBSERVER", lits.GetLiteral("OBSERVER"), ((IIlluminantObserver)CalculationParameters.GetLight(0)).Observer);
					string calculationModel = this.CalculationModel;
					if (!(string.IsNullOrEmpty(calculationModel)))
						recipeInfo.Put("CALCULATION_MODEL", lits.GetLiteral("CALCULATION_MODEL"), calculationModel);

					string spectrumConditions = this.SpectrumConditions;
					if (!(string.IsNullOrEmpty(spectrumConditions)))
						recipeInfo.Put(lits["SPECTRUM_CONDITIONS"], lits["SPECTRUM_CONDITIONS"], spectrumConditions);
				} catch (Exception ex) {
					Log.Error(ex.Message, ex);
				}

				// The merges run outside the try block, so a failure here reaches the caller. The
				// first two read the predicted sample's single-sample dataset, and the offsets
				// read the target's.
				if (PredictedSample.SampleBO.Sample.Count > 0) {
					recipeInfo.Merge(SampleBO.GetFirstSampleRecipeInfo(PredictedSample.SampleBO.GetSingleSampleDS(PredictedSample.OID)));
					recipeInfo.Merge(SampleBO.GetFirstSampleSEWarnings(PredictedSample.SampleBO.GetSingleSampleDS(PredictedSample.OID)));
					recipeInfo.Merge(RecipeImpl.GetOffsetsInfo(TargetSample.SampleBO.GetSingleSampleDS(TargetSample.OID)));
				}

				return recipeInfo;
			}

		}

		/// <summary>
		/// Checks the ShowCost permission on every read and returns null without it. With
		/// permission it first converts the predicted sample's solids to volumetric content,
		/// changing that sample's BO, and then calculates the cost. It differs from ProductionCost
		/// only by the false flag passed to CalculateCost.
		/// </summary>
		public double? Price
		{
			get {

				var hasCostPermission = ObjectFactory.Create<IUserState>()
					.Principal.HasColibriPermission(Selratia.Permissions.Permission.ShowCost);

				if (hasCostPermission) {
					//If we do not convert, the price calculation will be wrongful if the formulation has been calculated in wrong mode (mass/volume).
					BusinessLayer.Formulation.FromSolidsToVolumetricContent(PredictedSample.SampleBO);
					return BusinessLayer.Formulation.CalculateCost(ColorantSetImpl, FormulationParameters, PredictedSample, false, CalculationParameters.CalculationParametersRow.Volumetric);
				}

				return null; // No cost permission → return null or default(double?)
			}
		}

		/// <summary>
		/// Same permission check and volumetric conversion as Price, with the true flag passed to
		/// CalculateCost.
		/// </summary>
		public double? ProductionCost
		{
			get {

				var hasCostPermission = ObjectFactory.Create<IUserState>()
					.Principal.HasColibriPermission(Selratia.Permissions.Permission.ShowCost);

				if (hasCostPermission) {
					//If we do not convert, the price calculation will be wrongful if the formulation has been calculated in wrong mode (mass/volume).
					BusinessLayer.Formulation.FromSolidsToVolumetricContent(PredictedSample.SampleBO);
					return BusinessLayer.Formulation.CalculateCost(ColorantSetImpl, FormulationParameters, PredictedSample, true, CalculationParameters.CalculationParametersRow.Volumetric);
				}

				return null; // No cost permission → return null or default(double?)

			}
		}
		/// <summary>
		/// If the recipe was calculated with the 6 flux or the 16 flux, if it was calculated with other model then it returns empty string
		/// </summary>
		public string CalculationModel
		{
			get {
				if (CalculationParameters.Model == ScientificEngineModel.SixFlux)
					return ("6 Flux");
				else if (CalculationParameters.Model == ScientificEngineModel.Multiflux) {
					return ("16 Flux");
				} else {
					return String.Empty;
				}
			}
		}

		/// <summary>
		/// Uses only the target's first spectrum-conditions row. UpdateOriginInfo is called first
		/// so OriginInfo is filled before it is read. It returns empty when there are no such rows.
		/// </summary>
		public string SpectrumConditions
		{
			get {
				var bo = TargetSample.SampleBO.GetSingleSampleDS(TargetSample.OID);
				if (bo.SpectrumConditions.Count > 0) {
					bo.UpdateOriginInfo();
					return bo.SpectrumConditions[0].OriginInfo;
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// Runs CalculateBatch first, which recomputes the batch amounts and the three sum strings.
		/// It then reads "PIGMENT_LOAD" from the recipe info, giving null when that entry is not a
		/// string.
		/// </summary>
		public string PigmentLoad
		{
			get {
				if (PredictedSample != null) {
					if (PredictedSample.SampleBO != null && PredictedSample.SampleBO.Sample.Count > 0) {
						CalculateBatch();
						return (SampleBO.GetFirstSampleRecipeInfo(PredictedSample.SampleBO).Get("PIGMENT_LOAD") as string);
					}
				}
				return string.Empty;
			}
		}
		/// <summary>
		/// Get the density of the recipe from the recipe info in the report. 
		/// </summary>

		public string Density
		{
			// Same steps as PigmentLoad, reading the "AVERAGE_DENSITY" entry instead.
			get {
				if (PredictedSample != null) {
					if (PredictedSample.SampleBO != null && PredictedSample.SampleBO.Sample.Count > 0) {
						CalculateBatch();
						return (SampleBO.GetFirstSampleRecipeInfo(PredictedSample.SampleBO).Get("AVERAGE_DENSITY") as string);
					}
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// Get a colorant set for this recipe sequence, either from the reference,
		/// or by using the Cache to find it by finding it in the db.
		/// </summary>
		internal ColorantSetImpl ColorantSetImpl
		{
			// An empty GUID returns a new empty set on every read without caching it. A GUID with
			// no matching rows caches an empty set, so the lookup is not repeated.
			get {
				if (colorantSetImpl != null)
					return colorantSetImpl;
				if (ColorantSet == Guid.Empty)
					return new ColorantSetImpl();
				var colorantSetBO = ColorantSets.GetColorantSetBo(ColorantSet);
				if (colorantSetBO.ColorantSet.Count > 0)
					colorantSetImpl = new ColorantSetImpl(colorantSetBO);
				else
					colorantSetImpl = new ColorantSetImpl();
				return colorantSetImpl;
			}
		}

		/// <summary>
		/// Writes only the formulation and combinatorics blobs, and only from BO objects. Rows in
		/// the Deleted state are skipped, because assigning a value to a deleted DataRow throws.
		/// </summary>
		public void SaveBlobs()
		{
			if (FormulationParametersBO != null && ResultRow != null && ResultRow.RowState != System.Data.DataRowState.Deleted) {
				ResultRow.FormulationParameters = FormulationParametersBO.GetCompressedData();
			}
			// The null check is on the BO property, from which the data written comes.
			if (CombinatoricsParametersBO != null && ResultRow != null && ResultRow.RowState != System.Data.DataRowState.Deleted) {
				ResultRow.CombinatoricsParameters = (CombinatoricsParametersBO).GetCompressedData();
			}
		}

		/// <summary>
		/// Resets all three sums to "-" so that a sample left unset keeps that placeholder.
		/// </summary>
		public void CalculateBatch()
		{
			this.sumDeltaFormulationInUnits = this.sumPhysicalFormulationInUnits = this.sumPredictedFormulationInUnits = "-";
			if (PhysicalSample != null && PredictedSample != null) {
				// With both samples present, the formulation is prepared from the physical
				// sample's dataset. The predicted sample's dataset also gets the colorant set
				// values, and the batch is calculated on the predicted BO. A batch addition is
				// computed only for a batch correction whose physical sample has rows.
				Formulation formulation = SolidRecipeImpl.CopyValuesFromColorantSet(this.ResultRow, PhysicalSample.SingleSampleDS);
				SolidRecipeImpl.CopyValuesFromColorantSet(this.ResultRow, PredictedSample.SingleSampleDS);
				formulation.CalculateBatch(PredictedSample.SampleBO, FormulationParametersBO, this.CalculationParameters.CalculationParametersRow.Volumetric);
				if (FormulationParameters.FormulationParameterRow.IsABatchCorrection() && PhysicalSample.SampleBO.Sample.Count > 0) {
					formulation.CalculateBatchAddition(PhysicalSample.SampleBO, PredictedSample.SampleBO, FormulationParametersBO);
				}
			} else {
				// With only one sample present, that sample gets its own colorant values and batch
				// calculation.
				if (PhysicalSample != null)
					SolidRecipeImpl.CopyValuesFromColorantSet(this.ResultRow, PhysicalSample.SingleSampleDS).CalculateBatch(PhysicalSample.SampleBO, this.FormulationParametersBO, this.CalculationParameters.CalculationParametersRow.Volumetric);
				if (PredictedSample != null)
					SolidRecipeImpl.CopyValuesFromColorantSet(this.ResultRow, PredictedSample.SingleSampleDS).CalculateBatch(PredictedSample.SampleBO, this.FormulationParametersBO, this.CalculationParameters.CalculationParametersRow.Volumetric);
			}

			// Ink colorant sets read amounts of the type chosen by the ink display setting. All
			// other sets read formulation amounts.
			var type = this.ColorantSetImpl.IsInks ? AmountType.GetAmountTypeFromInkDisplayType((INK_DISPLAY_TYPE)formulationParameters.InkDisplayType) : AmountType.Formulation;

			// We sum only intake ingredients in order to avoid duplicates due to color inks.
			if (PhysicalSample != null) {
				// Each intake ingredient's amount is converted between weight and volume using its
				// density and the sum unit values. The total is then rounded to six places with
				// ties away from zero, so 0.0000125 becomes 0.000013. The rounded total is
				// formatted as "N" plus the formulation digit count, for example "N2".
				var sumSamplePartsColorant = PhysicalSample.SolidRecipe.GetIngredients(false).Sum(i => Formulation.GetWeightVolumeConvertedAmount(
					i.GetAmount(type.Enum), (FORMULATION_TYPE)this.formulationParameters.FormulationType, i.Density,
					this.FormulationParameters.FormulationParameters.GetInitializedUnitValues(UnitIngredientType.Sum)));

				this.sumPhysicalFormulationInUnits =  Formulation.ConvertToUserUnits(Math.Round(sumSamplePartsColorant, 6, MidpointRounding.AwayFromZero),
                (FORMULATION_TYPE)this.formulationParameters.FormulationType, 1, this.FormulationParameters.FormulationParameters.GetInitializedUnitValues(UnitIngredientType.Sum),
                $"N{this.CalculationParameters.NoDigitsFormulation.ToString(CultureInfo.InvariantCulture)}");
			}

			// We sum only intake ingredients in order to avoid duplicates due to color inks.
			if (PredictedSample != null) {
				var sumPredictedPartsColorant = PredictedSample.SolidRecipe.GetIngredients(false).Sum(i => Formulation.GetWeightVolumeConvertedAmount(
					i.GetAmount(type.Enum), (FORMULATION_TYPE)this.formulationParameters.FormulationType, i.Density,
					this.FormulationParameters.FormulationParameters.GetInitializedUnitValues(UnitIngredientType.Sum)));

				// Same summing and formatting, applied to the predicted sample's intake
				// ingredients.
				sumPredictedFormulationInUnits = Formulation.ConvertToUserUnits(Math.Round(sumPredictedPartsColorant, 6, MidpointRounding.AwayFromZero),
				(FORMULATION_TYPE)this.formulationParameters.FormulationType, 1, this.FormulationParameters.FormulationParameters.GetInitializedUnitValues(UnitIngredientType.Sum),
				$"N{this.CalculationParameters.NoDigitsFormulation.ToString(CultureInfo.InvariantCulture)}");

				// We sum only intake ingredients in order to avoid duplicates due to color inks.
				var sumDeltaPartsColorant = PredictedSample.SolidRecipe.GetIngredients(false).Sum(i => Formulation.GetWeightVolumeConvertedAmount(
					i.GetDeltaAmount(type.Enum), (FORMULATION_TYPE)this.formulationParameters.FormulationType, i.Density,
					this.FormulationParameters.FormulationParameters.GetInitializedUnitValues(UnitIngredientType.Sum)));

				if (PhysicalSample != null) {
					this.sumDeltaFormulationInUnits = Formulation.ConvertToUserUnits(Math.Round(sumDeltaPartsColorant, 6, MidpointRounding.AwayFromZero),
                    (FORMULATION_TYPE)this.formulationParameters.FormulationType, 1, this.FormulationParameters.FormulationParameters.GetInitializedUnitValues(UnitIngredientType.Sum),
                    $"N{this.CalculationParameters.NoDigitsFormulation.ToString(CultureInfo.InvariantCulture)}");
				}
				else {
					this.sumDeltaFormulationInUnits = "-";
				}
			}
		}

		/// <summary>
		/// Builds fresh single-sample objects for the standard, target and target substrate, then
		/// deletes the target, the standard and the substrate in that order. All three must be set.
		/// Physical and predicted samples are not deleted.
		/// </summary>
		public void DeleteSamples()
		{
			SampleImpl standard = new SampleImpl(StandardSample.SampleBO.GetSingleSampleDS(StandardSample.OID));
			SampleImpl target = new SampleImpl(TargetSample.SampleBO.GetSingleSampleDS(TargetSample.OID));
			SampleImpl substrate = new SampleImpl(((SampleImpl)TargetSample.Substrate).SampleBO.GetSingleSampleDS(TargetSample.Substrate.OID));
			target.Delete(true);
			standard.Delete(true);
			substrate.Delete(true);
		}

		/// <summary>
		/// Returns per-GUID cost values filled in by CalculateCost with the same flag as
		/// ProductionCost. Unlike Price, it does not convert to volumetric content first. Without
		/// the ShowCost permission the dictionary comes back empty.
		/// </summary>
		public IDictionary<Guid, double> CalculateCost()
		{
			IDictionary<Guid, double> inputDict = new Dictionary<Guid, double>();

			var hasCostPermission = ObjectFactory.Create<IUserState>()
				.Principal.HasColibriPermission(Selratia.Permissions.Permission.ShowCost);

			if (hasCostPermission) {
				BusinessLayer.Formulation.CalculateCost(ColorantSetImpl, FormulationParameters, PredictedSample, inputDict, true, CalculationParameters.CalculationParametersRow.Volumetric);

			}
			return inputDict;
		}
		#endregion
	}
}

using System;
using System.Collections.Generic;
using Selratia.Biz.Datasets;
using Selratia.Biz.Temporary;
using Selratia.BusinessObject;
using Selratia.DataLayer;
using Selratia.DataLayer.SharedBlob;
using Selratia.BusinessLayer;
using Selratia.BusinessLayer.I_BL_DALTELIX_API;
using Selratia.Domain.Abstractions;
using Factory = Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Computation;
using Selratia.Utils.Converters;

namespace Selratia.Biz.Recipe {
  /// <summary>
  /// RecipeCalculator provides a simple model for calculate color recipe using a specific
  /// template. The calculator's goal is to provide to colibri user (programmer)
  /// a convenient way to calculate recipe predictions for a specific ingredient compositions.
  /// </summary>
  public class RecipeCalculator {

    /// <summary>
    /// Set only through the TemplateId property and never checked before Calculate uses it as a
    /// dictionary key, so a null template id throws there.
    /// </summary>
    private string templateId;
    private bool forceMatchingSpectra;
    private IDictionary<string, double> ingredients;
    private SampleDS.SpectrumConditionsRow spectrumConditionsRow;
    private ColorCoordinateDS colorCoordinateDs;
    private double offsetL, offsetA, offsetB, offsetC, offsetH;
    private SampleBO predictedSampleDs;
    /// <summary>
    /// Templates, samples and colorant sets are cached for the calculator's lifetime and Clear does
    /// not empty these caches, so later database changes are not seen by the same instance.
    /// </summary>
    readonly IDictionary<string, ResultBO> templateBOs;
    readonly IDictionary<Guid, SampleBO> sampleBOs;
    readonly IDictionary<Guid, ColorantSetBO> colorantSetBOs;
    private readonly Selratia.Colorimetry.IArtificialSpectrumBo artificialSpectrum;

    /// <summary>
    /// Constructor.
    /// </summary>

    public RecipeCalculator() {
      // Used only when ForceMatchingSpectra is set, to reshape the predicted spectrum toward the
      // target.
      artificialSpectrum = Factory.ServiceLocator.ObjectFactory.Create<Selratia.Colorimetry.ArtificialSpectrumBo>();
      templateBOs = new Dictionary<string, ResultBO>();
      sampleBOs = new Dictionary<Guid, SampleBO>();
      colorantSetBOs = new Dictionary<Guid, ColorantSetBO>();
      // Clear must run after colorCoordinateDs would otherwise be null: Illuminant and Observer
      // write into its first row.
      Clear();
    }

    /// <summary>
    /// Clears the calculator setting all parameters to default state.
    /// </summary>

    public void Clear() {
      ingredients = new Dictionary<string, double>();
      colorCoordinateDs = new ColorCoordinateDS();
      // The single coordinate row added here is the one that Illuminant, Observer, SetLab and
      // SetLCh all address as row 0.
      colorCoordinateDs.ColorCoordinate.AddColorCoordinateRow(colorCoordinateDs.ColorCoordinate.NewColorCoordinateRow());
      Illuminant = ColorimetryGlobals.ILLUMINANT;
      Observer = (int) ColorimetryGlobals.OBSERVER;

      spectrumConditionsRow = null;

      predictedSampleDs = null;

      // Offsets reset to zero so a reused calculator does not shift the next target by the
      // previous one's offsets.
      offsetL = 0;
      offsetA = 0;
      offsetB = 0;
      offsetC = 0;
      offsetH = 0;
    }

    /// <summary>
    /// Identifies the recipe template to be used in the calculation. The calculator relies on a template 
    /// that contains information about colorant sets, combinatorics, expert system,
    /// formulation and calculation parameters
    /// </summary>

    public string TemplateId {
      get {
        return this.templateId;
      }
      set {
        this.templateId = value;
      }
    }

    /// <summary>
    /// If true, there will be a spectrum correction in order to obtain a better metameric
    /// index.
    /// </summary>

    public bool ForceMatchingSpectra {
      get {
        return this.forceMatchingSpectra;
      }
      set {
        this.forceMatchingSpectra = value;
      }
    }

    /// <summary>
    /// Adds an ingredient an its concentration. The ingredient must exist in
    /// the colorant set of the template, identified by its product code
    /// </summary>
    /// <param name="ingredientId">Ingredient identifier</param>
    /// <param name="amount">Ingredient amount </param>

    public void AddIngredient(string ingredientId, double amount) {
      ingredients[ingredientId] = amount;
    }

    /// <summary>
    /// The illuminant to be used in calculations. Example: "D65".
    /// </summary>

    public string Illuminant {
      get {
        return colorCoordinateDs.ColorCoordinate[0].Light;
      }
      set {
        colorCoordinateDs.ColorCoordinate[0].Light = value;
      }
    }

    /// <summary>
    /// The observer to be used in calculations.
    /// 0 : 2° observer
    /// 1 : 10° observer
    /// </summary>

    public int Observer {
      get {
        return colorCoordinateDs.ColorCoordinate[0].Observer;
      }
      set {
        colorCoordinateDs.ColorCoordinate[0].Observer = value;
      }
    }

    /// <summary>
    /// The spectrum conditions defines how the target sample has been read by the spectrophotometer: D/8, ...
    /// </summary>

    public Selratia.Biz.Datasets.SampleDS.SpectrumConditionsRow SpectrumConditions {
      get {
        return this.spectrumConditionsRow;
      }
      set {
        this.spectrumConditionsRow = value;
      }
    }

    /// <summary>
    /// Define L, a and b of target color.
    /// </summary>
    /// <param name="l">L</param>
    /// <param name="a">a</param>
    /// <param name="b">b</param>

    public void SetLab(double l, double a, double b) {
      // Writing Lab zeroes C and h. Calculate later treats a non-zero a or b as "Lab was given"
      // and otherwise uses C and h.
      ColorCoordinateDS.ColorCoordinateRow row = this.colorCoordinateDs.ColorCoordinate[0];
      row.L = l;
      row.a = a;
      row.b = b;
      row.C = 0;
      row.h = 0;
    }

    /// <summary>
    /// Define L, C and h of target color.
    /// </summary>
    /// <param name="l">L</param>
    /// <param name="c">C</param>
    /// <param name="h">h</param>

    public void SetLCh(double l, double c, double h) {
      // Writing LCh zeroes a and b, so the spectrum adjustment in Calculate picks the C/h branch.
      ColorCoordinateDS.ColorCoordinateRow row = this.colorCoordinateDs.ColorCoordinate[0];
      row.L = l;
      row.C = c;
      row.h = h;
      row.a = 0;
      row.b = 0;
    }

    /// <summary>
    /// Shifts target color by L*, a* and b*
    /// </summary>
    /// <param name="l">Offset for L*</param>
    /// <param name="a">Offset for a*</param>
    /// <param name="b">Offset for b*</param>

    public void SetLabOffsets(double l, double a, double b) {
      offsetL = l;
      offsetA = a;
      offsetB = b;

      // Lab and LCh offsets are exclusive; the unused pair is zeroed so both are never applied
      // together.
      offsetC = 0;
      offsetH = 0;
    }

    /// <summary>
    /// Shifts target color by L*, C* and h
    /// </summary>
    /// <param name="l">Offset for L*</param>
    /// <param name="c">Offset for C*</param>
    /// <param name="h">Offset for h</param>

    public void SetLChOffsets(double l, double c, double h) {
      offsetL = l;
      offsetC = c;
      offsetH = h;

      offsetA = 0;
      offsetB = 0;
    }

    /// <summary>
    /// Predicted sample to be calculated
    /// </summary>

    public SampleDS PredictedSampleDs {
      get {
        return this.predictedSampleDs;
      }
    }

    /// <summary>
    /// The material thickness in millimeters.
    /// </summary>

    public double Thickness {
      get; set;
    }

    private ResultDS.ResultRow LoadTemplate() {
      // The full template with its parameter blobs is loaded once per id and then reused from the
      // cache.
      if (!this.templateBOs.ContainsKey(templateId)) {
        ResultDO resultDo = new ResultDO();
        var templateBo = new ResultBO();
        resultDo.GetResult(templateBo, templateId);

        ResultDS.ResultRow spectrumResultRow = templateBo.Result[0];

        var inplaceBlobber = InplaceBlobber.Instance;
        // The four parameter blobs are loaded explicitly because Calculate builds parameter
        // objects from exactly these fields of the row.
        inplaceBlobber.PreloadAllBlobs(spectrumResultRow);
        inplaceBlobber.LoadBlob(spectrumResultRow, BlobType.ResultCombinatoricsParameters);
        inplaceBlobber.LoadBlob(spectrumResultRow, BlobType.ResultCalculationParameters);
        inplaceBlobber.LoadBlob(spectrumResultRow, BlobType.ResultExpertSystemParameters);
        inplaceBlobber.LoadBlob(spectrumResultRow, BlobType.ResultFormulationParameters);

        this.templateBOs[templateId] = templateBo;
      }
      return this.templateBOs[templateId].Result[0];
    }

    private SampleBO LoadSample(Guid sampleOid) {
      if (!this.sampleBOs.ContainsKey(sampleOid)) {
        SampleDO sampleDo = new SampleDO();
        var sampleBo = new SampleBO();
        sampleDo.GetSample(sampleBo, sampleOid);
        sampleBOs[sampleOid] = sampleBo;
      }

      // A copy is returned because Calculate edits the sample (thickness, coordinates, new GUIDs);
      // the cached instance must stay as read from the database.
      return new SampleBO(sampleBOs[sampleOid]);
    }

    private ColorantSetBO LoadColorantSet(Guid colorantSetOid) {
      if (!this.colorantSetBOs.ContainsKey(colorantSetOid)) {
        ColorantSetDO colorantSetDo = new ColorantSetDO();
        var colorantSetBo = new ColorantSetBO();
        colorantSetDo.GetColorantSet(colorantSetBo, colorantSetOid);
        colorantSetBOs[colorantSetOid] = colorantSetBo;
      }
      // Unlike samples, the cached colorant set is returned directly, so any change a caller makes
      // to it persists for later calculations.
      return colorantSetBOs[colorantSetOid];
    }


    /// <summary> 
    /// Executes the recipe calculation. To get the calculation execution result, you have to
    /// read the results in the properties
    /// </summary>

    public void Calculate() {
      // Get template and build the local template who doesn't affect the underlying database
      ResultDS.ResultRow templateResultRow = LoadTemplate();
      
      //Preserve Target thickness, Contrast
      SampleBO currentTheoreticalSampleBO = LoadSample(templateResultRow.Target_Sample_OID);
      
      CalculationParametersBO calculationParametersBo = new CalculationParametersBO(templateResultRow.CalculationParameters);

      // The Thickness property is used only when the template explicitly sets
      // ThicknessFromStandard to true; when that flag is null or false the stored target sample's
      // thickness wins.
      double targetThickness = calculationParametersBo.CalculationParameters[0].IsThicknessFromStandardNull() || !calculationParametersBo.CalculationParameters[0].ThicknessFromStandard ? currentTheoreticalSampleBO.Sample[0].Thickness : Thickness;
      double sampleContrast = currentTheoreticalSampleBO.Sample[0].Contrast;
      Guid sampleBlack = currentTheoreticalSampleBO.Sample[0].Backing_Sample_OID;

      SampleBO localBacking = LoadSample(sampleBlack);

      // The stored backing is attached before CreateNewGuids so the copied target and its backing
      // get fresh ids together and do not collide with the database records.
      currentTheoreticalSampleBO.Set(localBacking, false);
      currentTheoreticalSampleBO.CreateNewGuids();

      SampleDS.SampleRow localTarget = currentTheoreticalSampleBO.Sample[0];

      localTarget.Thickness = targetThickness;
      localTarget.Contrast = sampleContrast;

      //Set target sample colorimetric definition
      ColorCoordinateDS.ColorCoordinateRow row = this.colorCoordinateDs.ColorCoordinate[0];
      // Both Lab and LCh are copied; the pair not set by SetLab or SetLCh is zero.
      localTarget.L = row.L;
      localTarget.a = row.a;
      localTarget.b = row.b;
      localTarget.C = row.C;
      localTarget.h = row.h;

      localTarget.Offset_L = offsetL;
      localTarget.Offset_a = offsetA;
      localTarget.Offset_b = offsetB;
      localTarget.Offset_C = offsetC;
      localTarget.Offset_h = offsetH;
      localTarget.Offset_Gloss = 0.0;

      //Set local target sample spectrum conditions
      var spectrumTyped = currentTheoreticalSampleBO.SpectrumConditions[0];
      // Marked as artificial because this target is built from coordinates, not from a
      // measurement.
      spectrumTyped.Origin = Selratia.Spectrometer.Abstractions.Constants.SpectrumOriginType.Artificial.OriginId;

      // Without explicit spectrum conditions the template target's own conditions are kept apart
      // from the origin.
      if (spectrumConditionsRow != null) {
        spectrumTyped.Mode = spectrumConditionsRow.Mode;
        spectrumTyped.InstrumentType = spectrumConditionsRow.InstrumentType;
        spectrumTyped.Geometry = spectrumConditionsRow.Geometry;
        spectrumTyped.ValuesCount = spectrumConditionsRow.ValuesCount;
        spectrumTyped.FirstValue = spectrumConditionsRow.FirstValue;
        spectrumTyped.Aperture = spectrumConditionsRow.Aperture;
        spectrumTyped.CutOff = spectrumConditionsRow.CutOff;
      }

      ColorantSetBO colorantSetBO = LoadColorantSet(templateResultRow.ColorantSet);

      CombinatoricsParametersBO combinatoricsParametersBo = new CombinatoricsParametersBO(templateResultRow.CombinatoricsParameters);
      // Reconciles the template's ingredient list with the current colorant set before ingredients
      // are flagged below.
      combinatoricsParametersBo.SolveColorantSetConflicts(colorantSetBO);

      //fix number of recipes
      calculationParametersBo.CalculationParameters[0].NumberOfRecipes = 1;
      //fix calculation parameters
      calculationParametersBo.Light[0].Illuminant = this.Illuminant;
      calculationParametersBo.Light[0].Observer = this.Observer;

      ExpertSystemParametersBO expertSystemParametersBo = new ExpertSystemParametersBO(templateResultRow.ExpertSystemParameters);
      FormulationParametersBO localFormulationParameters = new FormulationParametersBO(templateResultRow.FormulationParameters);

      RecipeSummaryDS localRecipeSummaryDS = new RecipeSummaryDS();

      //Work with colorant set
      bool localBinderExists = false;
      // Ingredients whose product code was passed to AddIngredient are forced into the recipe; all
      // others are excluded, including their pot flags. The added amounts themselves are not read
      // here, only the keys.
      foreach (Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob.CombinatoricsParametersDS.IngredientRow ingredientRow in combinatoricsParametersBo.Ingredient) {

        ColorantSetDS.IngredientRow colorantBaseRow =
        colorantSetBO.Ingredient.FindByIngredient_OID(ingredientRow.Ingredient_OID);
        // A missing product code becomes "" and so never matches an added ingredient.
        string productCode = colorantBaseRow.IsProductCodeNull() ? "" : colorantBaseRow.ProductCode;

        if (!string.IsNullOrEmpty(productCode) && ingredients.ContainsKey(productCode)) {

          ingredientRow.Mandatory = true;
          ingredientRow.InCalculation = true;

        } else {

          ingredientRow.Mandatory = false;
          ingredientRow.Pot1 = false;
          ingredientRow.Pot2 = false;
          ingredientRow.Pot3 = false;
          ingredientRow.InCalculation = false;

        }

        //check if binder is here
        if (colorantBaseRow.IngredientType == 1)
          localBinderExists = true;
      }

      //if there is no binder in the colorant set, then we need to create a binder in the recipe
      if (!localBinderExists) {
        // When no binder is listed, the colorant set's default binder is forced into the
        // calculation; this assumes it appears in the combinatorics ingredients.
        var defaultBinderIngredientRow = combinatoricsParametersBo.Ingredient.FindByIngredient_OID(colorantSetBO.DefaultBinder.Ingredient_OID);
        defaultBinderIngredientRow.Mandatory = true;
        defaultBinderIngredientRow.InCalculation = true;

      }

      //Perform the calculation
      IColormatch colormatch = Factory.ServiceLocator.ObjectFactory.Create<IColormatch>();

      // Replaced on every run, so PredictedSampleDs reflects only the last calculation, and stays
      // empty if no recipe is found.
      predictedSampleDs = new SampleBO();
      
      // The same sample is passed as both arguments, so the target and the theoretical sample are
      // one object here.
      CalculateRecipesParameters calculateRecipesParameters = new CalculateRecipesParameters(currentTheoreticalSampleBO, currentTheoreticalSampleBO, colorantSetBO, localBacking,
        calculationParametersBo, expertSystemParametersBo, localFormulationParameters,
        combinatoricsParametersBo, templateResultRow.Name);

      colormatch.CalculateRecipesII(predictedSampleDs, localRecipeSummaryDS, calculateRecipesParameters, null);

      if (predictedSampleDs.Sample.Count > 0) {
        RecipeSummaryDS.RecipeSummaryRow localRecipeSummaryRow = localRecipeSummaryDS.RecipeSummary[0];

        // Correction is applied only above a metameric index of 0.01 and only to the first
        // predicted spectrum.
        if (forceMatchingSpectra && localRecipeSummaryRow.MetamericIndex1 > 0.01) {
          // Adjust spectrum matching the metameric index.
          var spectrum = predictedSampleDs.Spectrum[0];
          double[] yData = Computation.SpectrumCalc.SpectrumHelper.SpectrumStringToArray(spectrum.YData);
          bool gloss = SpectrumConverterDS.Gloss(spectrum);

          // Each delta is target plus offset minus predicted, e.g. target L 50, offset 1,
          // predicted 49.5 gives deltaL 1.5.
          double deltaL = offsetL + row.L - localRecipeSummaryRow.L;
          double deltaa, deltab, deltaC, deltah;

          // Lab is taken as given when a or b is above 1e-07 in magnitude; a target with a = b = 0
          // set through SetLab therefore falls into the C/h branch, where C and h are also zero.
          if (Math.Abs(row.a) > 1e-07 || Math.Abs(row.b) > 1e-07) {
            deltaa = row.a + offsetA - localRecipeSummaryRow.a;
            deltab = row.b + offsetB - localRecipeSummaryRow.b;

            deltaC = deltah = 0;
          } else {
            deltaa = deltab = 0;

            deltaC = row.C + offsetC - localRecipeSummaryRow.C;
            deltah = row.h + offsetH - localRecipeSummaryRow.h;
          }
          yData = artificialSpectrum.ApplyOffsets(yData, deltaL, deltaa, deltab, deltaC, deltah, Illuminant, Observer, gloss,
            currentTheoreticalSampleBO.OverWhiteSpectrum.Spectrum[0].SpectrumConditionsRow.GetBandpassCorrectedState());
          spectrum.YData = Computation.SpectrumCalc.SpectrumHelper.SpectrumArrayToString(yData);
        }
      }
    }
  }
}

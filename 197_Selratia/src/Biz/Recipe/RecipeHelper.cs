/*
 * Fills a result row with colour previews for the target, predicted and physical samples and, when
 * a physical sample exists, with the colour differences between the corrected target and the
 * corrected physical sample. Everything happens in one static call, UpdateResultRowColorimetry. It
 * uses a single ColorimetricCalculator shared by all calls. Previews are computed only when a
 * sample has none yet.
 */
using Selratia.Biz.Datasets;
using Selratia.Biz.Temporary;
using Selratia.BusinessObject;
using Selratia.Colorimetry;
using Selratia.Computation.SpectrumCalc;
using Selratia.Domain.Abstractions;
using Factory = Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Computation;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Biz.Recipe {
  public class RecipeHelper {

    /// <summary>
    /// Created once, when the type initializes, through the service locator, and shared by every
    /// call, since the class keeps no other state.
    /// </summary>
    private static readonly ColorimetricCalculator ColorimetricCalculator = Factory.ServiceLocator.ObjectFactory.Create<ColorimetricCalculator>();

    /// <summary>
    /// Returns without changes when resultRow is null. Each block runs only when its OID column is
    /// set and its sample has rows; targetCorrected and predictedRecipe are dereferenced without a
    /// null check, unlike physicalSample.
    /// </summary>
    public static void UpdateResultRowColorimetry(ResultDS.ResultRow resultRow,
      SampleBO targetCorrected, SampleBO predictedRecipe, SampleBO physicalSample,
      SampleBO physicalSampleCorrected, CalculationParametersBO calculationParameters) {

      //create recipe Colors
      if (resultRow == null)
        return;

      if (!resultRow.IsTarget_Sample_OIDNull() && targetCorrected.Sample.Count > 0) {

        // A null preview is replaced by an empty string before CalculateLabAndColorPreview(true)
        // runs; an existing preview is kept and copied as is.
        if (targetCorrected.Sample[0].IsColorPreviewNull()) {
          targetCorrected.Sample[0].ColorPreview = "";
          targetCorrected.CalculateLabAndColorPreview(true);
        }

        resultRow.TargetColor = targetCorrected.Sample[0].ColorPreview;
      }

      if (!resultRow.IsPredicted_Sample_OIDNull() && predictedRecipe.Sample.Count > 0) {

        if (predictedRecipe.Sample[0].IsColorPreviewNull()) {
          predictedRecipe.Sample[0].ColorPreview = "";
          predictedRecipe.CalculateLabAndColorPreview(true);
        }

        resultRow.PredictedColor = predictedRecipe.Sample[0].ColorPreview;
      }

      // The colour-difference block sits inside this branch, so differences are computed only when
      // a physical sample with rows exists. physicalSampleCorrected is dereferenced without a null
      // check.
      if (!resultRow.IsPhysical_Sample_OIDNull() && physicalSample != null && physicalSample.Sample.Count > 0) {

        if (physicalSample.Sample[0].IsColorPreviewNull()) {
          physicalSample.Sample[0].ColorPreview = "";
          physicalSample.CalculateLabAndColorPreview(true);
        }

        resultRow.PhysicalSampleColor = physicalSample.Sample[0].ColorPreview;

        //Calculate ColorDifference
        SpectrumBO targetSpectrum = targetCorrected.OverWhiteSpectrum;
        int targetAngleSpectrumSequence = SampleBO.GetDefaultAngleSpectrumSequence(targetCorrected.Sample[0]);

        // Despite its name, predictedSpec holds the corrected physical sample's over-white
        // spectrum, so the differences compare target and physical sample, not the prediction.
        SpectrumBO predictedSpec = physicalSampleCorrected.OverWhiteSpectrum; 
        int predictedAngleSpectrumSequence = SampleBO.GetDefaultAngleSpectrumSequence(physicalSampleCorrected.Sample[0]);

        string illuminant = calculationParameters.Light[0].Illuminant;
        int observer = calculationParameters.Light[0].Observer;

        var calculationParametersRow = calculationParameters.CalculationParameters[0];//CalculationParametersDS.CalculationParametersRow

        double k1, k2, k3;

        k1 = calculationParametersRow.K1;
        k2 = calculationParametersRow.K2;
        k3 = calculationParametersRow.K3;
        // A missing filter status falls back to "StatusT".
        string filterStandardStatus = calculationParametersRow.IsFilterStandardStatusNull() ? "StatusT" : calculationParametersRow.FilterStandardStatus;
        bool statusRelativeMode = calculationParameters.CalculationParameters[0].StatusRelativeMode;

        bool densityRelativeMode = calculationParameters.CalculationParameters[0].DensityLambdaMaxRelativeMode;
        bool densityDinRelativeMode = calculationParameters.CalculationParameters[0].DensityDinRelativeMode;
        bool densityIsoERelativeMode = calculationParameters.CalculationParameters[0].DensityIsoERelativeMode;
        bool densityIsoTRelativeMode = calculationParameters.CalculationParameters[0].DensityIsoTRelativeMode;

        IlluminantDS illuminantTyped = new IlluminantDS();
        // One illuminant row is built from the first Light row of the calculation parameters, so
        // the difference is taken under that single illuminant and observer.
        illuminantTyped.Illuminant.AddIlluminantRow(illuminant, observer, true);
        
        if (targetSpectrum != null && predictedSpec != null) {

          // Only the first row of the returned ColorDifference table is read. The bandpass state
          // is taken from the target's over-white spectrum and from the physical corrected
          // sample's Spectrum collection.
          var typedDifference = ColorimetricCalculator.GetColorDifference(
              targetSpectrum, targetAngleSpectrumSequence, new SpectrumDescriptorImpl(targetCorrected),
              predictedSpec, predictedAngleSpectrumSequence, new SpectrumDescriptorImpl(physicalSampleCorrected),
              illuminantTyped, k1, k2, k3, k1, k2, k1, k2, k3,
              filterStandardStatus, statusRelativeMode,  densityRelativeMode, densityDinRelativeMode,
              densityIsoERelativeMode, densityIsoTRelativeMode, Domain.Constants.Constants.DEFAULT_WHITEBASE(),
              new CoordCalcConditionImpl(illuminantTyped), null, null,
              targetSpectrum.Spectrum[0].SpectrumConditionsRow.GetBandpassCorrectedState(),
              physicalSampleCorrected.Spectrum[0].SpectrumConditionsRow.GetBandpassCorrectedState()

            ).ColorDifference[0];

          // These fields are written only when both spectra are non-null; otherwise the row keeps
          // its earlier delta values.
          resultRow.DeltaE = typedDifference.dE;
          resultRow.DeltaE94 = typedDifference.E94;
          resultRow.DeltaE00 = typedDifference.E00;
          resultRow.DeltaCMC = typedDifference.CMC;
          resultRow.DeltaFMC2 = typedDifference.FMC2;
          resultRow.DeltaHunter = typedDifference.dE_Hunter;
          resultRow.DeltaL = typedDifference.dL;
          resultRow.Deltaa = typedDifference.da;
          resultRow.Deltab = typedDifference.db;
          resultRow.DeltaC = typedDifference.dC;
          resultRow.DeltaH = typedDifference.dH;
        }
      }
    }
  }
}

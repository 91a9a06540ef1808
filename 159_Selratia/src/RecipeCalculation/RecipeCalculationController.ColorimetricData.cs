/*
 * Hands the controller's corrected target, physical sample, predicted recipe, parameters, backing
 * and colorant set to the colorimetric data control of the shade view, then refreshes it.
 * Afterwards it relabels and rebinds three result grid columns for the second to fourth
 * illuminants, choosing colour-inconstancy or metameric-index values from the control's
 * ShowColorInconstancy flag.
 */
using Selratia.BusinessObject;
using Selratia.Controls;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using DevExpress.XtraGrid.Columns;

namespace Selratia.RecipeCalculation
{
    public partial class RecipeCalculationController : Microsoft.ApplicationBlocks.UIProcess.WinForms.ControllerBase
    {
        public void UpdateColorimetricData()
        {
            var colorimetricData = RecipeResultControl.combiShadeView?.ColorimetricDataControl;
            colorimetricData.Target = (SampleBO)TargetCorrected;
            colorimetricData.PhysicalSample = PhysicalSampleCorrected;
            colorimetricData.PredictedRecipe = PredictedRecipe;
            colorimetricData.CalculationParameters = (CalculationParametersDS)CalculationParameters;
            colorimetricData.FormulationParameters = (FormulationParametersDS)FormulationParameters;
            colorimetricData.Backing = Backing;
            colorimetricData.ColorantSetBO = ColorantSet;
            // Every input is assigned before this refresh so the control computes from the current
            // job state.
            colorimetricData.UpdateColorimetricData();

            var light = ((CalculationParametersDS)CalculationParameters).Light;
            // Index 0 holds the first light, so the columns cover entries 1 to 3; a missing entry
            // gives an empty name, e.g. two lights give captions "CI(X)", "CI()", "CI()".
            string cismIlluminant2 = light.Count > 1 ? light[1].Illuminant : string.Empty;
            string cismIlluminant3 = light.Count > 2 ? light[2].Illuminant : string.Empty;
            string cismIlluminant4 = light.Count > 3 ? light[3].Illuminant : string.Empty;
            
            // The flag is read after the refresh, and one branch sets caption and field name
            // together so a column's label always matches its bound values.
            if (colorimetricData.ShowColorInconstancy)
            {
                RecipeResultControl.col2ndIlluminant.Caption = "CI(" + cismIlluminant2 + ")";
                RecipeResultControl.col3rdIlluminant.Caption = "CI(" + cismIlluminant3 + ")";
                RecipeResultControl.col4thIlluminant.Caption = "CI(" + cismIlluminant4 + ")";

                // FieldName binds each column to the matching numbered property of the grid rows.
                RecipeResultControl.col2ndIlluminant.FieldName = "ColorInconstancy2";
                RecipeResultControl.col3rdIlluminant.FieldName = "ColorInconstancy3";
                RecipeResultControl.col4thIlluminant.FieldName = "ColorInconstancy4";

            }
            else
            {

                RecipeResultControl.col2ndIlluminant.Caption = "MI(" + cismIlluminant2 + ")";
                RecipeResultControl.col3rdIlluminant.Caption = "MI(" + cismIlluminant3 + ")";
                RecipeResultControl.col4thIlluminant.Caption = "MI(" + cismIlluminant4 + ")";

                RecipeResultControl.col2ndIlluminant.FieldName = "MetamericIndex2";
                RecipeResultControl.col3rdIlluminant.FieldName = "MetamericIndex3";
                RecipeResultControl.col4thIlluminant.FieldName = "MetamericIndex4";

            }

        }

        /// <summary>
        /// Summed amounts can be read from outside, but only the controller can set them.
        /// </summary>
        public string SumPhysicalSampleInUnits { get; private set; }

        public string SumPredictedSampleInUnits { get; private set; }

        public string SumPredictedAdditionInUnits { get; private set; }
    }
}

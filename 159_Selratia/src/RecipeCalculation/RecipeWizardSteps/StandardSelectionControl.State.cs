using System;
using Microsoft.ApplicationBlocks.UIProcess;

namespace Selratia.RecipeCalculation.RecipeWizardSteps
{
    public partial class StandardSelectionControl
    {
        /// <summary>
        /// Keeps the step in line with the controller's state: a new backing, standard, target,
        /// standard spectrum, formulation or calculation parameters updates the step (on the UI
        /// thread, as the other steps do).
        /// </summary>
        public void State_StateChanged(object sender, StateChangedEventArgs e)
        {
            EventHandler handler;
            switch (e.Key)
            {
                case "{5ADD12F5-1175-45ed-A7DA-727BD4F634F3}": // Backing
                    handler = OnBackingChanged;
                    break;
                case "{F343EB8B-F463-4769-9198-43D152525423}": // Standard
                    handler = OnStandardChanged;
                    break;
                case "{ABCD4287-F090-430f-B3EF-B4F138FA59BF}": // Target
                    handler = OnTargetChanged;
                    break;
                case "{C6E0507A-F600-4f90-A3A1-C03CCE40CC14}": // StandardWhiteSpectrum
                    handler = OnStandardWhiteSpectrumChanged;
                    break;
                case "{AA313CE6-ADCF-46fd-B27E-25BD978B6FC1}": // StandardBlackSpectrum
                    handler = OnStandardBlackSpectrumChanged;
                    break;
                case "{9F2855BE-2D10-4c77-A191-1AC1A364C5D6}": // FormulationParameters
                    handler = OnFormulationParametersChanged;
                    break;
                case "{57CCC70C-312F-483f-BFA1-25602DE2780D}": // CalculationParameters
                    handler = OnCalculationParametersChanged;
                    break;
                default:
                    return;
            }

            if (InvokeRequired)
            {
                BeginInvoke(handler, sender, e);
            }
            else
            {
                handler(sender, e);
            }
        }

        /// <summary>
        /// The thickness editors start enabled as the chosen input mode asks.
        /// </summary>
        private void StandardSelectionControl_Load(object sender, EventArgs e)
        {
            if (!DesignMode)
            {
                UpdateThicknessDefinitionRadioButtons();
            }
        }
    }
}

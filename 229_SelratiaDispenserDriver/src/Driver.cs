/*
 * Runs a dispensing job for solid formulations only and writes the weighed results back into the
 * saved recipe. DriverRecipe stores the can, dispenser row and sample, and flags an error when
 * either the can or the dispenser is not Solid. DriverDispense checks the same condition again,
 * then shows a modal DispensingForm and keeps the ingredient amounts it reports.
 * UpdateSavedRecipeWithProducedQuantities later copies those amounts into the solid recipe,
 * recalculates and saves both sample and result, so it only has an effect after DriverDispense.
 * ConfigString turns XML into a static configuration that ConfigurationForm edits and writes back.
 */
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Xml.Serialization;
using Selratia.Biz.Datasets;
using Selratia.Biz.Temporary;
using Selratia.BusinessLayer;
using Selratia.Dispenser.Interfaces;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Ui.Message.Windows;
using Selratia.Domain.Constants;
using Constants = Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.DataLayer.SharedBlob;
using Selratia.BusinessObject;
using Selratia.Services.Colorants;

namespace Selratia.Dispenser.Driver
{
    public class Driver : DriverBase4Old, IDispenserDriver, IDisposable
    {
        // Common
        private SampleDS sample = null!;
        /// <summary>
        /// One serializer, bound to the configuration type, both reads ConfigString and writes it
        /// again after ConfigurationForm, so the XML shape stays the same in both directions.
        /// </summary>
        private readonly XmlSerializer xmlSerializer = new(typeof(MettlerToledoIcs425DispenserConfiguration)); 

        // Single dispense specific
        private TintingDS.CanDataRow canDataRow = null!;
        /// <summary>
        /// Set by DriverRecipe and DriverDispense, read to choose the message after an OK dialog,
        /// and returned negated by DriverClose.
        /// </summary>
        private bool error = false;

        // Configuration
        private string configString = "";
        /// <summary>
        /// Static, so every Driver instance shares the configuration last parsed by any
        /// ConfigString setter; it stays null until a changed string is assigned.
        /// </summary>
        private static MettlerToledoIcs425DispenserConfiguration configuration = null!;

        // Result matrix
        private List<DispenseIngredientData> ?dispensedIngredients;

        public override bool DriverRecipe(DispenserDS.DispenserRow row, TintingDS.CanDataRow can, ResultDS result, SampleDS sampleDs, IDictionary<Guid, 
            DispenserDS.DispenserIngredientRow> mappingDict, TintingDS.ProductionDataRow? pdRow)
        {
            this.dispenserRow = row;
            this.sample = sampleDs;
            this.canDataRow = can;
            this.dispenserRow = row;

            // Solid is required on both sides; for example, a Solid can with a liquid dispenser
            // row makes this method return false.
            error = (can.FormulationType != (int)FORMULATION_TYPE.Solid || dispenserRow.FormulationType != (int)FORMULATION_TYPE.Solid);

            return !error;
        }

        public override bool DriverParameters(string paramName, string paramValue)
        {
            return true;
        }

        /// <summary>
        /// Returns 0 only when the Solid check fails; otherwise it returns 1 whether the user
        /// confirms or cancels, and the outcome reaches the user only through the message boxes.
        /// </summary>
        public override int DriverDispense(bool multipleDispense, out bool printingRecipe)
        {
            printingRecipe = false;
            if (canDataRow.FormulationType != (int)FORMULATION_TYPE.Solid || dispenserRow.FormulationType != (int)FORMULATION_TYPE.Solid)
            {
                error = true;
                return 0;
            }

            DispensingForm dispensingForm = new(sample, canDataRow.DosageUnitEnum, canDataRow.NumberOfDecimals, configuration);
            DialogResult dispensingResult = dispensingForm.ShowDialog();
            // Taken whatever the dialog result, so amounts recorded before a cancel still reach
            // UpdateSavedRecipeWithProducedQuantities.
            dispensedIngredients = dispensingForm.DispensedIngredients;


            if (dispensingResult == DialogResult.OK)
            {
                if(error)
                {
                    MessageBoxHelper.Instance.Error(TextRes.DispensingFailed);
                }
                else
                {
                    MessageBoxHelper.Instance.Information(TextRes.DispensingFinished);
                }
            }
            else
            {
                MessageBoxHelper.Instance.WarningWithCaption(TextRes.DispensingCancelled, Selratia.Localization.Abstractions.LiteralsResx.Abort);
            }

            return 1;
        }

        public override bool DriverMaintenance(DispenserDS.DispenserRow row, IDictionary<Guid, DispenserDS.DispenserIngredientRow> dict)
        {
            return true;
        }

        public override bool DriverInitializeFormatAmount(double[] amounts)
        {
            return true;
        }

        public override void UpdateSavedRecipeWithProducedQuantities(ResultDS resultDs, SampleDS sampleDs)
        {
            if(dispensedIngredients != null)
			{
                var spl = new SampleBO(sampleDs);
                // For each solid recipe row, either both concentration fields take the measured
                // amount, or FormulationConcentration is reset from FormulationConcentration_1.
                foreach (var recipeRow in spl.SolidRecipe)
                {
                    // Rows are matched on ingredient OID; if the list holds an OID twice, only the
                    // first entry counts.
                    var comp = dispensedIngredients.FirstOrDefault(i => i.Oid == recipeRow.Ingredient_OID);
                    if(comp != null)
					{
                        if(comp.ActualAmount.HasValue)
						{
                            recipeRow.FormulationConcentration = comp.ActualAmount.Value;
                            recipeRow.FormulationConcentration_1 = comp.ActualAmount.Value;

                            continue;
                        }
                    }

                    // Reached when the ingredient was not dispensed or has no actual amount; the
                    // row keeps the value stored in FormulationConcentration_1.
                    recipeRow.FormulationConcentration = recipeRow.FormulationConcentration_1;
                }

                var form = new Formulation(Selratia.Domain.Constants.INDUSTRY_GUID.PLASTICS);
                // The result's formulation-parameter blob is loaded first, so the next line reads
                // the stored parameters.
                InplaceBlobber.Instance.LoadBlob(resultDs.Result[0], BlobType.ResultFormulationParameters);
                var fp = new FormulationParametersBO(resultDs.Result[0].FormulationParameters);
                var conc = spl.SumOfFormulationConcentration;
                // Weight and volume of the first parameter set both become the sum of the recipe
                // concentrations; for example, actual amounts 12.5 and 7.5 give 20 for each.
                fp.FormulationParameter[0].SetWeight(conc);
                fp.FormulationParameter[0].SetVolume(conc);
                var cp = new CalculationParametersBO(resultDs.Result[0].CalculationParameters);
                // The first calculation parameter's Volumetric flag chooses how the solids are
                // recalculated from the updated sample.
                form.CalculateSolids(spl, fp, cp.CalculationParameters[0].Volumetric);

                Samples.SaveSamples(spl);
                // Compressed after CalculateSolids, so the saved blob holds the recalculated
                // parameters rather than the values set above.
                resultDs.Result[0].FormulationParameters = fp.GetCompressedData();
                Results.SaveResults(resultDs);

            }

        }

        public void Dispose()
        {
        }

        //
        // IDispenserDriver implementation
        //

        public string DisplayName
        {
            get
            {
                return TextRes.DisplayName;
            }
        }

        public string ConfigString
        {
            get
            {
                return configString;
            }

            set
            {
                // Parses only when the text changes. XML that fails to parse yields a default
                // configuration, while configString keeps the text that failed.
                if (value != configString)
                {
                    configString = value;
                    using (var reader = new System.IO.StringReader(configString))
                    {
                        configuration = new MettlerToledoIcs425DispenserConfiguration();
                        try
                        {
                            configuration = (MettlerToledoIcs425DispenserConfiguration) xmlSerializer.Deserialize(reader)!;
                        }
                        catch
                        {
                            configuration = new MettlerToledoIcs425DispenserConfiguration();
                        }
                    }

                }
            }
        }

        public void ConfigurationForm(IDispenserDriver driver)
        {
            // The dialog edits the shared static configuration object. On OK it is serialized and
            // passed through the ConfigString setter, which parses it again into a new object.
            ConfigurationForm configurationForm = new(configuration);
            if (configurationForm.ShowDialog() == DialogResult.OK)
            {
                using var s = new StringWriter();
                xmlSerializer.Serialize(s, configuration);
                ConfigString = s.ToString();
            }
        }

        public DataSet GetConfiguration()
        {
            return null!;
        }

        public bool ModuleInit(IDispenserDriver alreadyInitializedDriver)
        {
            return true;
        }

        public bool ModuleChange(IDispenserDriver previousDriver)
        {
            return true;
        }

        /// <summary>
        /// Solid is the only formulation type this driver accepts.
        /// </summary>
        public bool IsDriverFormulationAllowed(FORMULATION_TYPE formulationType)
        {
            return formulationType == FORMULATION_TYPE.Solid;
        }

        public bool DriverClear()
        {
            return true;
        }

        public bool DriverSettings(DispenserDS.DispenserRow row)
        {
            // A dispenser row is accepted only when its formulation type is Solid.
            return row.FormulationType == (int)FORMULATION_TYPE.Solid;
        }

        public bool DriverClose()
        {
            return !error;
        }

        public override string DriverFormatUnit()
        {
            // The unit text comes from the Solid formulation type, not from the can's dosage unit.
            return (new FormulationType(Constants.FORMULATION_TYPE.Solid).GetFormulationType(Constants.FORMULATION_TYPE.Solid));
        }
    }
}

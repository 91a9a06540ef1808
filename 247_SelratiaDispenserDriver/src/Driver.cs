/*
 * Drives a manual dispensing step that works only with weight formulation, where the operator
 * weighs ingredients in a dialog. Setting ConfigString deserializes the balance and dispensing
 * settings into configuration. DriverRecipe keeps the sample, can row and dispenser row and sets
 * the error flag when either row is not weight based. DriverDispense must come after DriverRecipe:
 * it opens DispensingForm with those values and keeps the amounts the operator recorded.
 * UpdateSavedRecipeWithProducedQuantities then writes those amounts back, recomputes solids and
 * saves the sample and the result set. The error flag is shared by DriverRecipe, DriverDispense
 * and DriverClose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

using log4net;

using Selratia.Biz.Datasets;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Dispenser;
using Selratia.Dispenser.Driver;
using Selratia.Domain.Constants;
using Selratia.Services.Colorants;
using Selratia.Biz.Temporary;
using Selratia.Ui.Message.Windows;
using Selratia.Localization.Abstractions;
using System.IO.Ports;
using System.Data;
using System.IO;
using Selratia.Dispenser.Interfaces;

namespace Selratia.Dispenser.Driver
{
    public class Driver : DriverBase4Old, IDispenserDriver, IDisposable
    {
        /// <summary>
        /// One serializer is built with the driver and used both to read configuration in the
        /// ConfigString setter and to write it in ConfigurationForm, so both sides use the same XML
        /// shape.
        /// </summary>
        private readonly System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(ManualMettlerDispenserConfiguration));

        private SampleDS sample;
        private TintingDS.CanDataRow canDataRow;
        /// <summary>
        /// Set by DriverRecipe and DriverDispense when the can or the dispenser row is not weight
        /// based; DriverClose reports its inverse.
        /// </summary>
        private bool error;
        private string configString;
        private ManualMettlerDispenserConfiguration configuration;

        /// <summary>
        /// Amounts recorded in the last dispensing dialog. Stays null until DriverDispense has
        /// shown the form, and while it is null UpdateSavedRecipeWithProducedQuantities does
        /// nothing.
        /// </summary>
        private List<DispenseIngredientData> dispensedIngredients;

        /// <summary>
        /// Keeps the rows that DriverDispense reads later and accepts the recipe only when both the
        /// can and the dispenser row use weight formulation.
        /// </summary>
        public override bool DriverRecipe(DispenserDS.DispenserRow row, TintingDS.CanDataRow can, ResultDS result, SampleDS sampleDs, IDictionary<Guid, DispenserDS.DispenserIngredientRow> mappingDict, TintingDS.ProductionDataRow pdRow)
        {
            dispenserRow = row;
            sample = sampleDs;
            canDataRow = can;
            dispenserRow = row;

            // Example: a can with weight type paired with a dispenser row of any other type gives
            // error = true, so the recipe is refused.
            error = can.FormulationType != (byte)FORMULATION_TYPE.Weight || !(dispenserRow.FormulationType == (byte)FORMULATION_TYPE.Weight);

            return !error;
        }

        public override bool DriverParameters(string paramName, string paramValue)
        {
            return true;
        }

        /// <summary>
        /// Returns 0 without showing a dialog when either stored row is not weight based. Otherwise
        /// it shows the modal dispensing dialog and returns 1, whether the operator confirmed or
        /// cancelled. printingRecipe is always false.
        /// </summary>
        public override int DriverDispense(bool multipleDispense, out bool printingRecipe)
        {
            printingRecipe = false;

            // The rows kept by DriverRecipe are checked again here, and this check also sets the
            // flag that DriverClose reports.
            if (canDataRow.FormulationType != (byte)FORMULATION_TYPE.Weight || dispenserRow.FormulationType != (byte)FORMULATION_TYPE.Weight)
            {
                error = true;
                return 0;
            }

            // configuration is assigned only in the ConfigString setter, so the dialog gets
            // whatever that setter last produced.
            DispensingForm dispensingForm = new DispensingForm(sample, canDataRow.DosageUnitEnum, canDataRow.NumberOfDecimals, configuration);

            System.Windows.Forms.DialogResult result =dispensingForm.ShowDialog();
            // Taken before the dialog result is checked, so amounts recorded in a cancelled dialog
            // are still kept for UpdateSavedRecipeWithProducedQuantities.
            dispensedIngredients = dispensingForm.DispensedIngredients;


            // Any result other than OK, such as Cancel or closing the window, gets the
            // cancellation warning.
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                if (error)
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
                MessageBoxHelper.Instance.WarningWithCaption(TextRes.DispensingCancelled, LiteralsResx.Abort);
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

        /// <summary>
        /// Copies the weighed amounts into the sample's solid recipe rows, recomputes the solid
        /// values and saves the sample and the result set. Needs at least one row in
        /// resultDs.Result.
        /// </summary>
        public override void UpdateSavedRecipeWithProducedQuantities(ResultDS resultDs, SampleDS sampleDs)
        {
            if (dispensedIngredients != null)
            {
                SampleBO s = new SampleBO(sampleDs);

                foreach (SampleDS.SolidRecipeRow solidRecipeRow in s.SolidRecipe)
                {
                    // SingleOrDefault returns null when no dispensed entry matches the ingredient
                    // OID and throws when two entries share it.
                    DispenseIngredientData actualWeight = dispensedIngredients.SingleOrDefault(i => i.Oid() == solidRecipeRow.Ingredient_OID);

                    if (actualWeight != null)
                    {
                        // Both columns get the measured amount. For example, a planned 12.0 that
                        // was dispensed as 12.4 stores 12.4 in each.
                        solidRecipeRow.FormulationConcentration = actualWeight.ActualAmount;
                        solidRecipeRow.FormulationConcentration_1 = actualWeight.ActualAmount;
                    }
                    else
                    {
                        // An ingredient with no dispensed entry has FormulationConcentration
                        // copied from FormulationConcentration_1, so the two columns match again.
                        solidRecipeRow.FormulationConcentration = solidRecipeRow.FormulationConcentration_1;
                    }
                }

                // recalculate the solidpercentage ingredients
                Selratia.BusinessLayer.Formulation formulation = new Selratia.BusinessLayer.Formulation(INDUSTRY_GUID.PLASTICS);

                Selratia.Biz.Temporary.FormulationParametersBO formulationParametersBo = new FormulationParametersBO(resultDs.Result[0].FormulationParameters);
                // The formulation weight becomes the new sum of concentrations before the solids
                // are calculated. For example, 12.4 + 3.0 gives 15.4.
                formulationParametersBo.FormulationParameter[0].Weight = s.SumOfFormulationConcentration;

                Selratia.Biz.Temporary.CalculationParametersBO calculationParametersBo = new CalculationParametersBO(resultDs.Result[0].CalculationParameters);

                formulation.CalculateSolids(s, formulationParametersBo, calculationParametersBo.CalculationParameters[0].Volumetric);

                BusinessLayer.Samples.SaveSamples(s);

                // The parameters are compressed only after CalculateSolids, so anything it changed
                // in formulationParametersBo is what gets stored with the results.
                resultDs.Result[0].FormulationParameters = formulationParametersBo.GetCompressedData();
                Results.SaveResults(resultDs);
            }
        }

        public void Dispose()
        {

        }

        public string DisplayName
        {
            get
            {
                return TextRes.DisplayName;
            }
        }

        /// <summary>
        /// Serialized configuration. Setting a string that differs from the current one replaces
        /// configuration with a deserialized object; an equal string is ignored and not parsed
        /// again.
        /// </summary>
        public string ConfigString
        {
            get
            {
                return configString;
            }
            set
            {
                if (value != configString)
                {
                    configString = value;

                    using (StringReader stringReader = new StringReader(configString))
                    {
                        configuration = new ManualMettlerDispenserConfiguration();

                        try
                        {
                            // XmlSerializer assigns through the property setters, so out-of-range
                            // values in the XML are corrected by
                            // ManualMettlerDispenserConfiguration. For example, BaudRate 115200
                            // loads as 9600.
                            configuration = (ManualMettlerDispenserConfiguration)xmlSerializer.Deserialize(stringReader);
                        }
                        catch
                        {
                            configuration = new ManualMettlerDispenserConfiguration();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lets the operator edit the current configuration object and serializes it back into
        /// configString only on OK. The field is written directly rather than through the setter,
        /// so configuration is not reloaded.
        /// </summary>
        public void ConfigurationForm(IDispenserDriver driver)
        {
            ConfigurationForm form = new ConfigurationForm(configuration);
            System.Windows.Forms.DialogResult result = form.ShowDialog();

            if(result == System.Windows.Forms.DialogResult.OK)
            {
                using (StringWriter stringWriter = new StringWriter())
                {
                    xmlSerializer.Serialize(stringWriter, configuration);
                    configString = stringWriter.ToString();
                }
            }
        }

        public DataSet GetConfiguration()
        {
            return null;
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
        /// Only weight formulation is allowed; DriverSettings applies the same test to a dispenser
        /// row.
        /// </summary>
        public bool IsDriverFormulationAllowed(FORMULATION_TYPE formulationType)
        {
            return formulationType == FORMULATION_TYPE.Weight;
        }

        public bool DriverClear() 
        {
            return true;
        }

        public bool DriverSettings(DispenserDS.DispenserRow row)
        {
            return row.FormulationType == (byte)FORMULATION_TYPE.Weight;
        }

        /// <summary>
        /// Reports the error flag left by the last DriverRecipe or DriverDispense check.
        /// </summary>
        public bool DriverClose()
        {
            return !error;
        }

        public override string DriverFormatUnit()
        {
            return new FormulationType(FORMULATION_TYPE.Weight).GetFormulationType(FORMULATION_TYPE.Weight);
        }

        #region explicit interface implementation
        /// <summary>
        /// The interface members that take IngredientMapping or no arguments forward to the
        /// DriverBase4Old versions. The three events are passed through to the base events, so
        /// handlers attached via IDispenserDriver are added to and removed from the base class
        /// events.
        /// </summary>
        bool IDispenserDriver.StartDriverInit()
        {
            return base.StartDriverInit();
        }
        bool IDispenserDriver.DriverRecipe(DispenserDS.DispenserRow dispRow, TintingDS.CanDataRow canDataRow, ResultDS result, SampleDS sample, IngredientMapping mapping, TintingDS.ProductionDataRow pdRow)
        {
            return base.DriverRecipe(dispRow, canDataRow, result, sample, mapping, pdRow);
        }
        void IDispenserDriver.StartDispense()
        {
             base.StartDispense();
        }
        bool IDispenserDriver.StartMaintenance(DispenserDS.DispenserRow row, IngredientMapping mapping)
        {
            return base.StartMaintenance(row, mapping);
        }
        event EventHandler<OnInitDoneEventArgs> IDispenserDriver.OnInitDone
        {
            add
            {
                base.OnInitDone += value;
            }
            remove
            {
                base.OnInitDone -= value;
            }
        }
        event EventHandler<OnMaintenanceDoneEventArgs> IDispenserDriver.OnMaintenanceDone
        {
            add
            {
                base.OnMaintenanceDone += value;
            }
            remove
            {
                base.OnMaintenanceDone -= value;
            }
        }
        event EventHandler<OnDispenseDoneEventArgs> IDispenserDriver.OnDispenseDone
        {
            add
            {
                base.OnDispenseDone += value;
            }
            remove
            {
                base.OnDispenseDone -= value;
            }
        }
        #endregion
    }
}

using Selratia.Biz.Datasets;
using Selratia.Dispenser.UI;
using Selratia.Domain;
using Constants = Selratia.Domain.Constants;
using System;
using System.Collections.Generic;
using System.Data;

namespace Selratia.Dispenser.Interfaces
{
    /// <summary>
    /// Contract for every dispenser driver. Implementers own their device resources and release
    /// them in Dispose.
    /// </summary>
    public interface IDispenserDriver : IDisposable
    {
        string DisplayName { get; }
        string ConfigString { get; set; }
        void ConfigurationForm(IDispenserDriver driver);
        DataSet GetConfiguration();
        bool ModuleInit(IDispenserDriver alreadyInitializedDriver);
        bool ModuleChange(IDispenserDriver previousDriver);        
        bool IsDriverFormulationAllowed(Constants.FORMULATION_TYPE formulationType);
        IList<Canister> Canisters { get; }

        bool StartDriverInit();
        bool DriverClear();
        bool DriverSettings(DispenserDS.DispenserRow row);
        bool DriverRecipe(DispenserDS.DispenserRow dispRow, TintingDS.CanDataRow canDataRow, ResultDS result, SampleDS sample, IngredientMapping mapping, TintingDS.ProductionDataRow pdRow);
        /// <summary>
        /// Returns nothing. The outcome is reported only through OnDispenseDone.
        /// </summary>
        void StartDispense();
        bool DriverIsConfigurationChanged();
        bool DriverClose();
        void SetIngredients(IngredientMapping ingrMapping, SampleDS sample);
        bool StartMaintenance(DispenserDS.DispenserRow row, IngredientMapping mapping);        
        bool DriverIsMaintenanceAvailable();
        string DriverFormatAmount(double amount);
        string DriverFormatUnit();
        Constants.DOSAGE_UNIT VolumeUnitOfDispenser();
        Constants.DOSAGE_UNIT WeightUnitOfDispenser();
        /// <summary>
        /// Gives the dosage unit for a formulation type, alongside the fixed volume and weight
        /// units above.
        /// </summary>
        Constants.DOSAGE_UNIT UnitOfDispenserForFT(Constants.FORMULATION_TYPE ft);

        /// Event that fires when the initialization procedure finishes,
        /// either because it finished the process successfully or due to an error.
        event EventHandler<OnInitDoneEventArgs> OnInitDone;

        /// Event that fires when the maintenance procedure finishes,
        /// either because it finished the process successfully or due to an error.
        event EventHandler<OnMaintenanceDoneEventArgs> OnMaintenanceDone;

        /// Event that is triggered when the dispensing process is finished.
        event EventHandler<OnDispenseDoneEventArgs> OnDispenseDone;

        /// <summary>
        /// Takes the produced result and sample datasets so the saved recipe reflects the
        /// quantities actually dispensed.
        /// </summary>
        void UpdateSavedRecipeWithProducedQuantities(ResultDS resultDs, SampleDS sampleDs);
    }
}

/*
 * Builds the data for a dispensed-recipe report and hands it to a report maker. CreateReport turns
 * the result and sample into a recipe and looks up the dispenser named by the production row. It
 * fills the recipe's site, machine, can and custom property sections from the site parameters,
 * that dispenser row, its driver, the can row and the production row. It then gives each recipe
 * ingredient its dispense code, type and amount. Finally it asks the report maker to render with
 * the report settings when given, otherwise with the print settings.
 */
using System;
using System.Collections.Generic;

using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Biz.LocalSettings;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.Reporting;
using Selratia.Reporting;
using Selratia.Dispenser.Interfaces;
using Selratia.Ui.Factory;
using Selratia.Services.Colorants;

namespace Selratia.Dispenser
{
  class DispenserReport
  {
    public static void CreateReport(
        DispenserSiteDS.DispenserParametersRow dispenserParametersRow,
        TintingDS.CanDataRow canDataRowL, ResultDS resultL, SampleDS sample, TintingDS.ProductionDataRow productionDataRowL,
        PropertiesDS customRecipePropertiesL, PropertiesDS customPdPropertiesL,
        PrintSettings printSettings, ReportSettingsImpl reportSettingsImpl, IReportMaker reportMaker
        )
    {
      RecipeImpl r = RecipeImpl.CreateNew(new ResultBO(resultL), new SampleBO(sample));

      DispenserDS dispSite = new DispenserDS();
      // Fills dispSite with the production machine's dispenser and its ingredient codes. Only the
      // first dispenser row is used, so the machine must be found.
      DispenserUI.MachineInfo(productionDataRowL.Machine_OID, dispSite);

      DispenserDS.DispenserRow dispRow = dispSite.Dispenser[0];

      // Site Data
      Selratia.Domain.Reporting.SiteReport siteReport = new Selratia.Domain.Reporting.SiteReport();
      siteReport.Name = dispenserParametersRow.SiteName;

      siteReport.LabelName = dispenserParametersRow.LabelSiteName;
      siteReport.LabelAddr1 = dispenserParametersRow.LabelSiteAdress1;
      siteReport.LabelAddr2 = dispenserParametersRow.LabelSiteAdress2;
      siteReport.LabelAddr3 = dispenserParametersRow.LabelSiteCityPhone;
      r.SiteData = new List<ISiteData> { siteReport };

      // Machine
      Selratia.Domain.Reporting.MachineReport machineData = new Selratia.Domain.Reporting.MachineReport();
      machineData.Site = dispRow.Site;
      machineData.Name = dispRow.DispenserName;
      machineData.Type = dispRow.DispenserType;

      // The driver DLL named in the dispenser row is loaded from the driver folder and configured
      // with the row's specific settings. It is asked only for its formulation unit and then
      // disposed straight away.
      using (IDispenserDriver dispenserDriver = (IDispenserDriver)ClassLoaderHelper.CreateInstance(System.IO.Path.Combine(Domain.WinForms.Services.ColibriPaths.Instance.SpectrometerAndDispenserDriverPath, dispRow.DispenserDriver), "Selratia.Dispenser.Driver.Driver"))
      {
        dispenserDriver.ConfigString = dispRow.DispenserSpecific;
        dispenserDriver.DriverSettings(dispRow);
        machineData.FormulationType = dispenserDriver.DriverFormatUnit();
      }
      machineData.ShotFraction = dispRow.ShotFraction;
      machineData.ShotVolume = dispRow.ShotVolume;

      r.MachineData = new List<IMachineData> { machineData };

      // CanData
      Selratia.Domain.Reporting.CanReport canData = new Selratia.Domain.Reporting.CanReport();
      canData.Name = canDataRowL.Name;
      FormulationType formulationType = new FormulationType(FORMULATION_TYPE.Volume);
      // The can's stored FormulationType integer is cast to the enum and mapped through a
      // FormulationType helper built for volume.
      canData.FormulationType = formulationType.GetFormulationType((FORMULATION_TYPE)canDataRowL.FormulationType);
      canData.ActualAmount = productionDataRowL.CanAmount;
      canData.PrefilledAmount = productionDataRowL.PrefilledAmount;
      canData.TotalAmount = productionDataRowL.TotalAmount;
      canData.Cost = productionDataRowL.Cost;
      int numberOfCans = GetNumberOfCans(productionDataRowL.TotalAmount, productionDataRowL.CanAmount);
      canData.Numbers = numberOfCans;
      // When the production row has no produced count, the computed number of cans is reported
      // instead.
      int numberOfProcudedCans = productionDataRowL.IsNumberProducedCansNull() ? numberOfCans : productionDataRowL.NumberProducedCans;
      canData.NumberProduced = numberOfProcudedCans;

      r.CanData = new List<ICanData> { canData };

      // CustomProperties
      r.CustomPropertyData = new CustomPropertyContainerImpl(new PropertiesBO(customRecipePropertiesL)).GetKeyValuePairs(null, true).LabelValue;
      r.CustomPropertyProductionData =  new CustomPropertyContainerImpl(new PropertiesBO(customPdPropertiesL)).GetKeyValuePairs(null, true).LabelValue;


      // Recipe DispenseData
      foreach (IIngredientData ing in r.ActiveRecipeSequenceData.IngredientData)
      {
        // get dispense code
        foreach (DispenserDS.DispenserIngredientRow toFind in dispSite.DispenserIngredient)
        {
          // For each recipe ingredient, the first dispenser ingredient with the same OID supplies
          // the code and type, and the first solid recipe row supplies the amount. Without a
          // match, the ingredient keeps its existing values.
          if (toFind.Ingredient_OID == ing.IngredientOid)
          {
            ing.DispenseCode = toFind.Code;
            ing.DispenseType = toFind.IngredientDispenseType;
            break;
          }
        }

        foreach (SampleDS.SolidRecipeRow solidRecipe in sample.SolidRecipe)
        {
          if (solidRecipe.Ingredient_OID == ing.IngredientOid)
          {
            ing.DispenseAmount = solidRecipe.FormulationConcentration;
            break;
          }
        }
      }

      if (reportSettingsImpl != null)
      {
        reportMaker.CreateReport(r, reportSettingsImpl);
      }
      else
      {
        reportMaker.CreateReport(r, printSettings);
      }

    }

    /// <summary>
    /// Number of cans needed for the total amount.
    /// </summary>
    /// <param name="totalAmount">in ml</param>
    /// <param name="canAmount">in ml</param>
    /// <returns>Number of cans</returns>
    public static int GetNumberOfCans(double totalAmount, double canAmount)
    {
      // A can amount below 0.000001 counts as one can, which avoids division by zero. Otherwise
      // the count rounds up, so 2500 ml with 1000 ml cans gives 2.5, then 3.
      return canAmount < 0.000001d ? 1 : (int)Math.Ceiling(totalAmount / canAmount);
    }

  }
}

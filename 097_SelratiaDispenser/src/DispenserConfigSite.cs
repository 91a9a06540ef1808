using System;
using log4net;
using Selratia.DataLayer;
using Selratia.Biz.Datasets;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Dispenser
{
  public class DispenserConfigSite : DispenserConfigMachine
  {
    private static readonly ILog log = LogManager.GetLogger(typeof(DispenserConfigSite));

    public PropertiesDS GetEmptyPropertiesDs(string tableName)
    {
      var retVal = new PropertiesDS();
      retVal.RetrieveCriteria.AddRetrieveCriteriaRow(0, tableName, Guid.Empty);
      using (var propertiesDO = new CustomPropertiesDO())
      {
        propertiesDO.GetPropertyType(retVal);
      }
      foreach (PropertiesDS.PropertyTypeRow propertyType in retVal.PropertyType)
      {
        // fill with default
        var defaultValue = propertyType.IsDefaultValueNull() ? "" : propertyType.DefaultValue;
        retVal.Property.AddPropertyRow(
            SequentialGuidCreator.NewGuid(),    // Property_OID
            propertyType,                       // PropertyType
            Guid.Empty,                         // Element_OID
            Selratia.Domain.Constants.CustomPropertyConstants.DEFAULT_SEQUENCE, // Record_Sequence
            defaultValue,                       // Value
            true,                               // IsNew
            true,                               // IsInherited
            Guid.Empty, Guid.Empty              // ColorQualityOid, JobMeasurementOid
            );
      }
      return retVal;
    }

    /// <summary>
    /// Loads every dispenser and scans for the OID; null when none matches.
    /// </summary>
    private static DispenserDS.DispenserRow GetDispenserRow(Guid machineOid)
    {
      var tintingDO = new TintingDO();
      var dispenserDS = new DispenserDS();
      tintingDO.GetAllDispenser(dispenserDS);
      if (dispenserDS != null)
      {
        foreach (DispenserDS.DispenserRow dispenserRow in dispenserDS.Dispenser)
        {
          if (dispenserRow.Dispenser_OID == machineOid)
          {
            return dispenserRow;
          }
        }
      }
      return null;
    }

    /// <summary>
    /// there are some old script which dont have the shotsize as paramter.
    /// until all script are updated, try to get the shot size from any dispenser
    /// </summary>
    /// <returns></returns>
    public static double? FetchShotSizeFromDefaultDispenser()
    {
      try
      {
        var dispenserConfigSite = new DispenserConfigSite();
        var dispenserGuid = dispenserConfigSite.DispenserSiteConfig.Dispenser_OID;
        if (Guid.Empty != dispenserGuid)
        {
          var dispenserRow = GetDispenserRow(dispenserGuid);
          if (dispenserRow != null)
          {
            // Example: ShotVolume 1000 ml and ShotFraction 0.5 give 1 l / 0.5 = 2 l per shot.
            double shotVolume = dispenserRow.ShotVolume / 1000d;                 // ShotVolume is saved as ml, shotsize is used as liter
            double shotFraction = dispenserRow.ShotFraction;
            // Squaring guards against fractions near zero of either sign before dividing.
            if (shotFraction * shotFraction > 1e-13)                            // shotFraction is most cases not 0, except for pure colors dispenser
            {
              return shotVolume / shotFraction;  // only max accuracy for the product
            }
          }
        }
      }
      catch (Exception e)
      {
        log.Warn("FetchShotSizeFromDefaultDispenser: can't access the default dispenser data! (DB not connected?!): Exception " + e.Message);
        log.Error("(DB not connected?!)", e);
      }
      log.Warn("FetchShotSizeFromDefaultDispenser: can't access the default dispenser data! -> returning null");
      return null;
    }

    /// <summary>
    /// OID of the last selected can on the local machine.
    /// </summary>
    /// <value>The last selected can.</value>
    public static Guid LastSelectedCan
    {
      get
      {
        try
        {
          // Each get or set builds a new config object, so the site file is reread from disk every
          // time; failures give Guid.Empty or are only logged.
          var dispenserConfigSite = new DispenserConfigSite();

          return dispenserConfigSite.DispenserSiteParameters.IsLastSelectedCanOidNull()
                     ? Guid.Empty
                     : dispenserConfigSite.DispenserSiteParameters.LastSelectedCanOid;
        }
        catch (Exception e)
        {
          log.Warn("Cannot get last selected can!");
          log.Debug("Exception " + e.Message);
        }
        return Guid.Empty;
      }
      set
      {
        try
        {
          var dispenserConfigSite = new DispenserConfigSite();
          dispenserConfigSite.DispenserSiteParameters.LastSelectedCanOid = value;
          // Saved without bumping the config change timestamp, since the last selected can is only
          // a local preference.
          dispenserConfigSite.SaveLocalSiteSetting(false);
        }
        catch (Exception e)
        {
          log.Warn("Cannot set last selected can!");
          log.Debug("Exception " + e.Message);
        }
      }
    }
  }

}

/*
 * Extends the base configuration with all dispenser rows from the data layer and a map of
 * installed dispenser drivers. The constructor loads the dispensers and then scans the driver
 * folder. SaveDispenserConfig writes the dispensers to the database, mirrors them to the local
 * cache file and stamps the change time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using log4net;
using Selratia.Ui.Factory;
using Selratia.Dispenser.Interfaces;
using Selratia.Biz.Datasets;
using Selratia.Domain.WinForms.Services;

namespace Selratia.Dispenser
{
  public class DispenserConfigMachine : DispenserConfigBase
  {
    public const string DISPENSER_DRIVER_BASE_FILE_NAME = "Dispenser.Driver";

    private static readonly ILog Log = LogManager.GetLogger(typeof(DispenserConfigMachine));

    private readonly DispenserDS dispDs;
    /// <summary>
    /// Replaced by each GetColorantSet call, so Ingredients shows the ingredients of the set loaded
    /// last, or an empty table before any load.
    /// </summary>
    private ColorantSetDS colsetDs = new ColorantSetDS();

    /// <summary>
    /// Maps a driver's display name to its DLL file name; DispenserReport later combines that file
    /// name with the driver path.
    /// </summary>
    private IDictionary<string, string> driver;

    public DispenserDS.DispenserDataTable Dispenser
    {
      get
      {
        return dispDs.Dispenser;
      }
    }
    public DispenserDS.DispenserColorantSetDataTable DispenserColorantSet
    {
      get
      {
        return dispDs.DispenserColorantSet;
      }
    }
    public DispenserDS.DispenserIngredientDataTable DispenserIngredient
    {
      get
      {
        return dispDs.DispenserIngredient;
      }
    }

    public ColorantSetDS.IngredientDataTable Ingredients
    {
      get
      {
        return colsetDs.Ingredient;
      }
    }

    public IDictionary<string, string> Driver
    {
      get
      {
        return driver;
      }
    }

    public DispenserConfigMachine()
    {
      dispDs = new DispenserDS();
      TintDo.GetAllDispenser(dispDs);
      InitDrivers();
    }

    public void SaveDispenserConfig()
    {
      Log.Info("SaveDispenserConfig");
      TintDo.SaveDispenser(dispDs);
      SaveDispensersIntoLocalCache(dispDs);
      DispenserUI.LastConfigChangeDateTime = DateTime.Now;
    }

    public ColorantSetDS GetColorantSet(Guid colorantSetOid)
    {
      colsetDs = new ColorantSetDS();
      ColSetDo.GetColorantSet(colsetDs, colorantSetOid);
      return colsetDs;
    }

    private void InitDrivers()
    {
      driver = new Dictionary<string, string>();
      string configFile = ColibriPaths.Instance.SpectrometerAndDispenserDriverPath;
      DirectoryInfo dir = null;
      try
      {
        dir = new DirectoryInfo(configFile);
      }
      catch (Exception e)
      {
        // A bad driver path is logged and leaves the map empty instead of failing the constructor.
        Log.Error(e);
      }
      if (dir != null && dir.Exists)
      {
        FileInfo[] file;
        file = dir.GetFiles("*.dll");
        foreach (FileInfo dllfile in file)
        {
          try
          {
            int DISPENSER_DRIVER_BASE_FILE_NAME_LENGTH = DISPENSER_DRIVER_BASE_FILE_NAME.Length;
            // The name must be longer than the base name plus .dll, so Dispenser.Driver.dll itself
            // (20 characters, not more than 16 + 4) is skipped. It also needs a case-insensitive
            // Dispenser.Driver. prefix and a DLL ending, as in Dispenser.Driver.Foo.dll.
            if (
                (dllfile.Name.Length > DISPENSER_DRIVER_BASE_FILE_NAME_LENGTH + ".dll".Length)
                && dllfile.Name.ToUpper().StartsWith(DISPENSER_DRIVER_BASE_FILE_NAME.ToUpper() + ".")
                && (dllfile.Name.ToUpper()).EndsWith("DLL")
            )
            {
              IDispenserDriver disp = (IDispenserDriver)ClassLoaderHelper.CreateInstance(dllfile.FullName, "Selratia.Dispenser.Driver.Driver");
              driver.Add(disp.DisplayName, dllfile.Name);
            }
          }
          catch (Exception e)
          {
            // Any load failure is rethrown and aborts construction, including a second driver with
            // the same display name, which Dictionary.Add rejects.
            throw new Exception("LoadDriver: " + e.Message, e);
          }
        }
      }
    }
  }
}

/*
 * Holds the settings shared by the dispenser configuration classes. These are the colorant set
 * list loaded from the data layer and the local site settings kept in an XML file under the
 * configuration path. The constructor loads both. InitLocalSiteSetting makes sure the site dataset
 * always holds a parameters row and a site row, which the two index-zero properties rely on.
 * Changes are written back by SaveLocalSiteSetting, and a separate XML file caches dispenser data
 * through the static save and load methods.
 */
using System;
using System.IO;
using log4net;
using Selratia.Localization.Abstractions;
using Selratia.DataLayer;
using Selratia.Biz.Datasets;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.WinForms.Interfaces.Services;
using Selratia.Domain.WinForms.Services;

namespace Selratia.Dispenser
{
  public class DispenserConfigBase
  {
    private static readonly ILog Log = LogManager.GetLogger(typeof(DispenserConfigBase));

    /// <summary>
    /// Both file paths are fixed when the type is first used, taken from the configuration path at
    /// that moment.
    /// </summary>
    public static readonly string ConfigFileName = Path.Combine(ColibriPaths.Instance.ConfigurationPath, "dispenserSite.config");
    public static readonly string DispenserLocalCacheFileName = Path.Combine(ColibriPaths.Instance.ConfigurationPath, "dispenserLocalCache.config");

    protected readonly Literals literals;
    protected DispenserSiteDS dispenserLocal;

    protected readonly TintingDO TintDo;
    protected readonly ColorantSetDO ColSetDo;
    protected readonly ColorantSetListDS colSetListDS;

    public DispenserSiteDS.DispenserSiteRow DispenserSiteConfig
    {
      get
      {
        return this.dispenserLocal.DispenserSite[0];
      }
    }
    public DispenserSiteDS.DispenserParametersRow DispenserSiteParameters
    {
      get
      {
        return this.dispenserLocal.DispenserParameters[0];
      }
    }

    public ColorantSetListDS.ColorantSetDataTable ColorantSet
    {
      get
      {
        return this.colSetListDS.ColorantSet;
      }
    }

    public DispenserConfigBase()
    {
      literals = Literals.Instance;

      TintDo = new TintingDO();
      ColSetDo = new ColorantSetDO();

      colSetListDS = new ColorantSetListDS();
      ColSetDo.GetColorantSetList(colSetListDS);

      InitLocalSiteSetting();
    }

    public void SaveLocalSiteSetting()
    {
      SaveLocalSiteSetting(true);
    }

    /// <summary>
    /// Creates the configuration folder if needed, overwrites the XML file with the whole site
    /// dataset, and opens the file's permissions to all users. Passing false skips stamping
    /// DispenserUI.LastConfigChangeDateTime, as the last-selected-can setter does.
    /// </summary>
    public void SaveLocalSiteSetting(bool updateConfigChangeDateTime)
    {
      Log.Info("SaveLocalSiteSetting");

      IFileService fileService = ServiceLocator.ObjectFactory.Create<IFileService>();
      fileService.CreateDirectoryWithFullPermissionToEverybody(ColibriPaths.Instance.ConfigurationPath);

      this.dispenserLocal.WriteXml(ConfigFileName);

      fileService.GiveFullPermissionToEverybody(ConfigFileName);

      if (updateConfigChangeDateTime)
      {
        DispenserUI.LastConfigChangeDateTime = DateTime.Now;
      }
    }

    public static void SaveDispensersIntoLocalCache(DispenserDS dispensers)
    {
      Log.Info(">SaveDispensersIntoLocalCache");

      IFileService fileService = ServiceLocator.ObjectFactory.Create<IFileService>();
      fileService.CreateDirectoryWithFullPermissionToEverybody(ColibriPaths.Instance.ConfigurationPath);

      dispensers.WriteXml(DispenserLocalCacheFileName);

      fileService.GiveFullPermissionToEverybody(DispenserLocalCacheFileName);

      Log.Debug("<SaveDispensersIntoLocalCache");
    }

    public static DispenserDS LoadDispensersFromLocalCache()
    {
      Log.Info(">LoadDispensersFromLocalCache");

      var dispensers = new DispenserDS();
      dispensers.ReadXml(DispenserLocalCacheFileName);

      Log.Debug("<LoadDispensersFromLocalCache");

      return dispensers;
    }

    private void InitLocalSiteSetting()
    {
      dispenserLocal = new DispenserSiteDS();
      if (File.Exists(ConfigFileName))
      {
        try
        {
          dispenserLocal.ReadXml(ConfigFileName);
        }
        catch
        {
          // An unreadable file is treated as absent: anything partly read is discarded, and the
          // defaults below rebuild the rows.
          dispenserLocal.Clear();
        }
      }
      // When the file has no parameters row, or there is no file at all, one is built from empty
      // and default values, so DispenserSiteParameters can always read index zero.
      if (dispenserLocal.DispenserParameters.Count == 0)
      {
        dispenserLocal.DispenserParameters.AddDispenserParametersRow(
            "", "", "", "", "", "", "", true,
            "", 0, new Guid(), new Guid(),
            Literals.Instance.GetLiteral("NONE"),
            Literals.Instance.GetLiteral("NONE"),
            new Guid(),
            new Guid()
            );
      }
      // A row read from the file can have null columns. Each listed column is given an empty
      // string, zero, Guid.Empty or the localized NONE text, so later code can read them without
      // null checks.
      var row = dispenserLocal.DispenserParameters[0];
      if (row.IsLabelSiteNameNull())                { row.LabelSiteName = ""; }
      if (row.IsLabelSiteAdress1Null())             { row.LabelSiteAdress1 = ""; }
      if (row.IsLabelSiteAdress2Null())             { row.LabelSiteAdress2 = ""; }
      if (row.IsLabelSiteCityPhoneNull())           { row.LabelSiteCityPhone = ""; }
      if (row.IsLabelPrinterNull())                 { row.LabelPrinter = ""; }
      if (row.IsLabelProdPrinterNull())             { row.LabelProdPrinter = ""; }

      if (row.IsRecipeSaveModeNull())               { row.RecipeSaveMode = 0; }
      if (row.IsAutoSaveTemplateNull())             { row.AutoSaveTemplate = ""; }

      if (row.IsCanFolder1NameNull())               { row.CanFolder1Name = literals.GetLiteral("NONE"); }
      if (row.IsCanFolder2NameNull())               { row.CanFolder2Name = literals.GetLiteral("NONE"); }

      if (row.IsUserGroupForPriceCalcOIDNull())     { row.UserGroupForPriceCalcOID = Guid.Empty; }

      // Without a site row, one is added with empty and NONE values, so DispenserSiteConfig can
      // always read index zero.
      if (dispenserLocal.DispenserSite.Count == 0)
      {
        dispenserLocal.DispenserSite.AddDispenserSiteRow(Guid.Empty, false, literals.GetLiteral("NONE"), "");
      }
    }
  }
}

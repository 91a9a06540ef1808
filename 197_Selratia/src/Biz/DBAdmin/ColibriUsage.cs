/*
 * Records login and logout events for usage tracking. ColibriUsageBo owns a ColibriUsageDS and, in
 * Init, wraps its table in a ColibriUsageSet. The set's Add methods create ColibriUsage row
 * wrappers filled with the user, event code, UTC time, local account, machine name and IP address.
 * Save writes the whole dataset through ColibriUsageDO, and GetColibriUsage reads the stored
 * entries.
 */
using System.ComponentModel;
using System;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.DataLayer;
using Selratia.Domain.Constants;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Biz.DBAdmin;

public class ColibriUsage : Base<ColibriUsageDS, ColibriUsageDS.ColibriUsageDataTable, ColibriUsageDS.ColibriUsageRow, ColibriUsageSet, ColibriUsage>
{
  /// <summary>
  /// Each new entry gets a fresh sequential GUID and a new row from the set's table.
  /// </summary>
  public ColibriUsage(ColibriUsageSet parentSet)
    : base(parentSet.DataTable.NewColibriUsageRow(), parentSet, SequentialGuidCreator.NewGuid())
  {
  }

  public ColibriUsage(ColibriUsageDS.ColibriUsageRow colibriUsageRow, ColibriUsageSet parentSet)
    : base(colibriUsageRow, parentSet)
  {
  }

  /// <summary>
  /// Opens a data object only for this read; the returned dataset is not attached to any BO.
  /// </summary>
  public static ColibriUsageDS GetColibriUsage()
  {
    using (ColibriUsageDO colibriUsageDo = new ColibriUsageDO())
    {
      return colibriUsageDo.GetColibriUsage();
    }
  }
}

public class ColibriUsageBo : BaseBO<ColibriUsageDS>
{
  #region private members
  
  protected ColibriUsageSet UsageSet;
  
  #endregion

  public ColibriUsageBo()
  {
    
  }

  public ColibriUsageBo(ColibriUsageDS colibriUsageDs) : base(colibriUsageDs)
  {
    
  }
  
  #region protected methods

  protected override void Init()
  {
    UsageSet = new ColibriUsageSet(dataSet.ColibriUsage, this);
  }

  #endregion
  #region public properties

  public ColibriUsageSet ColibriUsageSet
  {
    get { return UsageSet; }
  }

  #endregion
  #region public methods

  /// <summary>
  /// Runs Save on a BackgroundWorker and returns at once; no completion or error handler is
  /// attached here.
  /// </summary>
  public void SaveAsync()
  {
    BackgroundWorker backgroundWorker = new BackgroundWorker();
    backgroundWorker.DoWork += Save;
    backgroundWorker.RunWorkerAsync();
  }

  public void Save()
  {
    Save(null, null);
  }

  /// <summary>
  /// The signature matches DoWorkEventHandler, so this method can serve as the worker's DoWork
  /// handler; it does not use its arguments.
  /// </summary>
  public void Save(object? sender, DoWorkEventArgs? e)
  {
    using (ColibriUsageDO colibriUsageDo = new ColibriUsageDO())
    {
      colibriUsageDo.SaveColibriUsage(DataSet);
    }
  }

  #endregion
}

public class ColibriUsageSet : BaseSet<ColibriUsageDS, ColibriUsageDS.ColibriUsageDataTable, ColibriUsageDS.ColibriUsageRow, ColibriUsageSet, ColibriUsage>
{
  internal ColibriUsageSet(ColibriUsageDS.ColibriUsageDataTable colibriUsageDataTable, ColibriUsageBo parentBo)
    : base(colibriUsageDataTable, parentBo)
  {
  }
  public void AddLoginEntry (string colibriUsername)
  {
    AddColibriUsageEntry (colibriUsername, ColibriLogin);
  }
  public void AddLogoutEntry (string colibriUsername)
  {
    AddColibriUsageEntry (colibriUsername, ColibriLogout);
  }
  public void AddCgwLoginEntry(string colibriUsername)
  {
    AddColibriUsageEntry(colibriUsername, CgwLogin);
  }
  public void AddCgwLogoutEntry(string colibriUsername)
  {
    AddColibriUsageEntry(colibriUsername, CgwLogout);
  }
  public void AddColibriUsageEntry (string colibriUsername, string colibriUsageEvent)
  {
    ColibriUsage colibriUsage = new ColibriUsage (this);
    // Usernames are stored lower-cased with the invariant culture, so "Admin" and "admin" are
    // logged as the same user.
    colibriUsage.DataRow.ColibriUsername = colibriUsername.ToLowerInvariant();
    colibriUsage.DataRow.Event = colibriUsageEvent;
    // Records the UTC time, the local OS account and the machine name of the process writing the
    // entry.
    colibriUsage.DataRow.DateTime = DateTime.UtcNow;
    colibriUsage.DataRow.LocalUsername = Environment.UserName;
    colibriUsage.DataRow.Machinename = Environment.MachineName;
    // The getter returns the address and any exception together. The address is stored in either
    // case, and the exception is only logged at debug level.
    Tuple<string, Exception?> currentIp = Selratia.Framework.Architecture.IpAddressGetter.GetIpAddress();
    string myIP = currentIp.Item1;
    Exception? myIPGetException = currentIp.Item2;
    colibriUsage.DataRow.IPAddress = myIP;

    if (myIPGetException != null)
    {
      //log exception
      log4net.LogManager.GetLogger(typeof(ColibriUsageSet)).Debug(myIPGetException);
    }
  }
  /// <summary>
  /// Event codes written to the Event column.
  /// </summary>
  public const string ColibriLogin = "LOGIN";
  public const string ColibriLogout = "LOGOUT";
  public const string CgwLogin = "CGW_LOGIN";
  public const string CgwLogout = "CGW_LOGOUT";
  public const string BrandColorWsLogin = "BRANDCOLORWS_LOGIN";
}

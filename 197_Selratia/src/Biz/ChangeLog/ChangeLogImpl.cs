/*
 * Keeps the change log of one record, identified by its OID and entity type, in a typed dataset.
 * The dataset is either loaded from the data layer on first use or supplied by the caller. Entries
 * are added in memory through AddChangeLog and written to the database only when Save is called.
 * Reads of the table, the entry list and the approval user and date need both the enabled switch
 * and the ChangeLogView permission of the current principal; otherwise they return null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Permissions;
using Selratia.BusinessObject;
using Selratia.DataLayer;
using Selratia.Domain.Interfaces.Biz;

namespace Selratia.Biz.ChangeLog;

public class ChangeLogImpl(Guid recordOid, EntityType entityType) : IChangeLog
{
  #region private members
  
  private readonly Guid recordOid = recordOid;
  /// <summary>
  /// Cached dataset. It stays null until the ChangeLogDs property loads it, unless the
  /// three-argument constructor supplied it, which skips the database read.
  /// </summary>
  private Datasets.ChangeLogDs? changeLogDs;
  private readonly EntityType entityType = entityType;
  
  #endregion
  
  public ChangeLogImpl(Guid recordOid, EntityType entityType, Datasets.ChangeLogDs changeLogDs) : this(recordOid,
    entityType)
  {
    this.changeLogDs = changeLogDs;
  }

  #region implementation of IChangeLog
  
  /// <summary>
  /// Virtual so a subclass can force logging on regardless of the global status switch. Every load,
  /// add and save checks this first.
  /// </summary>
  public virtual bool IsChangeLogEnabled => ColibriStatus.ChangeLogEnabled;
  
  private bool CanViewChangeLog()
  {
    IUserState userState = ServiceLocator.ObjectFactory.Create<IUserState>();
    // The user state is resolved on each call, so the permission is checked against the principal
    // current at read time.
    return IsChangeLogEnabled && userState.Principal.HasColibriPermission(Permission.ChangeLogView);
  }

  public void AddChangeLog(EventType eventType, string change)
  {
    if (IsChangeLogEnabled)
    {
      ChangeLogDs.AddChangeLogRow(ServiceLocator.ObjectFactory.Create<IUserState>(), recordOid, entityType, eventType, change);
    }
  }

  /// <summary>
  /// Goes through the ChangeLogDs property, so saving an instance that never read or added anything
  /// first loads the record's log and then saves it.
  /// </summary>
  public void Save()
  {
    if (IsChangeLogEnabled)
    {
      using (ChangeLogDo colibriUsageDo = new ChangeLogDo())
      {
        colibriUsageDo.SaveChangeLog(ChangeLogDs);
      }
    }
  }

  public DataTable? ChangeLogDataTable
  {
    get
    {
      if (!CanViewChangeLog())
        return null;

      return ChangeLogDs.ChangeLog;
    }
  }

  public IList<IChangeLogEntry>? ChangeLogEntries
  {
    get
    {
      if (!CanViewChangeLog())
        return null;

      List<IChangeLogEntry> changeLogEntries = new();
      foreach (ChangeLogDs.ChangeLogRow dataRow in ChangeLogDs.ChangeLog)
      {
        changeLogEntries.Add(dataRow);
      }

      return changeLogEntries;
    }
  }

  public Guid RecordOid => recordOid;

  private Datasets.ChangeLogDs? ChangeLogDs
  {
    get
    {
      if (!IsChangeLogEnabled)
      {
        return null;
      }

      // Loaded at most once per instance; later reads, adds and saves all share this dataset.
      if (changeLogDs == null)
      {
        using (ChangeLogDo colibriUsageDo = new())
        {
          changeLogDs = colibriUsageDo.GetChangeLogByRecordOid(recordOid);
        }       
      }
      return changeLogDs; 
    } 
  }

  public string? ApprovedBy
  {
    get
    {
      ChangeLogDs.ChangeLogRow? approved = Approved;
      if (approved != null && !approved.IsUserIdNull())
      {
        return approved.UserId;
      }

      return null;
    }
  }
  
  public DateTime? ApprovedDate
  {
    get
    {
      ChangeLogDs.ChangeLogRow? approved = Approved;
      if (approved != null && !approved.IsTimeStampNull())
      {
        return approved.TimeStamp;
      }

      return null;
    }
  }
  
  /// <summary>
  /// Returns the first row in table order whose event type is RecordApproved. Later approval rows
  /// are ignored and rows with a null event type are skipped.
  /// </summary>
  private ChangeLogDs.ChangeLogRow? Approved
  {
    get
    {
     
      if (!CanViewChangeLog())
      {
        return null;
      }

      if (ChangeLogDs != null)
      {
        foreach (ChangeLogDs.ChangeLogRow row in ChangeLogDs.ChangeLog)
        {
          if (!row.IsEventTypeNull() && row.EventType == (int)EventType.RecordApproved)
          {
            return row;
          }
        }
      }

      return null;
    }
  }

  #endregion
}

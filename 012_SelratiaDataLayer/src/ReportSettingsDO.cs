/*
 * Reads report settings and their folder and relation link rows into a ReportSettingsDS that the
 * caller supplies, and writes its pending changes back through insert, update and delete stored
 * procedures. Each getter fills the given dataset in place with one procedure call and returns
 * that same instance. The save that owns its transaction works in two phases on one transaction,
 * which it commits or rolls back. First it saves added and modified ReportSettings rows one at a
 * time, then it saves the whole dataset. The ref overload does a single pass on a transaction that
 * the caller owns.
 */
using Selratia.Domain.Constants;
using Selratia.Biz.Datasets;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Persistence.SqlServer.Legacy;
using System;
using System.Collections.Generic;
using System.Data;

// ReSharper disable CheckNamespace
namespace Selratia.DataLayer
{
  public class ReportSettingsDO : DataLayerBase
  {
    public ReportSettingsDS GetReportSettings(ReportSettingsDS reportSettingsDs)
    {
      DataHelper.FillDataset(FillDataSetParameters.Create(reportSettingsDs)
                              .AddFillDataSetQuery(new[] { reportSettingsDs.ReportSettings.TableName },
                                                   Query.Create("usp_Select_ReportSettings")));
      return (reportSettingsDs);
    }

    /// <summary>
    /// The array names every table this one procedure call fills: ReportSettings, plus the
    /// Folder_ReportSettings link rows for the given folder.
    /// </summary>
    public ReportSettingsDS GetReportSettingsByFolder(ReportSettingsDS reportSettingsDs, Guid folderOid)
    {
      DataHelper.FillDataset(FillDataSetParameters.Create(reportSettingsDs)
                              .AddFillDataSetQuery(new [] { reportSettingsDs.ReportSettings.TableName,
                                                                  reportSettingsDs.Folder_ReportSettings.TableName },
                                                   Query.Create("usp_Select_ReportSettings_ByFolder")
                                                        .AddParameter("@Folder_OID", folderOid)));
      return (reportSettingsDs);
    }

    public ReportSettingsDS GetReportSettingsByForeignKey(ReportSettingsDS reportSettingsDs, Guid foreignKeyOid)
    {
      DataHelper.FillDataset(FillDataSetParameters.Create(reportSettingsDs)
                              .AddFillDataSetQuery(new [] { reportSettingsDs.ReportSettings.TableName,
                                                                  reportSettingsDs.ReportSettingsRelation.TableName },
                                                   Query.Create("usp_Select_ReportSettings_ByForeignKey")
                                                        .AddParameter("@Foreign_Key_OID", foreignKeyOid)));
      return (reportSettingsDs);
    }

    /// <summary>
    /// Loads the settings together with both kinds of link rows, filling all three tables of the
    /// dataset from a single procedure call.
    /// </summary>
    public ReportSettingsDS GetReportSettingsByReportSettings(ReportSettingsDS reportSettingsDs,
                                                              Guid reportSettingsOid)
    {
      DataHelper.FillDataset(FillDataSetParameters.Create(reportSettingsDs)
                              .AddFillDataSetQuery(new [] { reportSettingsDs.ReportSettings.TableName,
                                                                  reportSettingsDs.Folder_ReportSettings.TableName,
                                                                  reportSettingsDs.ReportSettingsRelation.TableName },
                                                   Query.Create("usp_Select_ReportSettings_ByReportSettings")
                                                        .AddParameter("@ReportSettings_OID", reportSettingsOid)));
      return (reportSettingsDs);
    }

    /// <summary>
    /// After the loop, the full save covers only deleted ReportSettings rows plus all changes to
    /// Folder_ReportSettings and ReportSettingsRelation. Any exception in either phase rolls back
    /// both phases and is rethrown.
    /// </summary>
    public void SaveReportSettings(ReportSettingsDS reportSettingsDs)
    {
      // tran starts null and is passed by ref to each inner save, so the transaction those calls
      // open is shared by all of them and committed once. The null-conditional Commit and Rollback
      // cover the case where none was opened.
      IClassicTransaction tran = null;

      try
      {
        foreach (ReportSettingsDS.ReportSettingsRow row in reportSettingsDs.ReportSettings)
        {
          if (row.RowState == DataRowState.Added || row.RowState == DataRowState.Modified)
          {
            var modifiedReportSettingsDS = new ReportSettingsDS();
            // ImportRow keeps the row's Added or Modified state, so the inner save issues an
            // insert or an update for just this row.
            modifiedReportSettingsDS.ReportSettings.ImportRow(row);

            SaveReportSettings(modifiedReportSettingsDS, ref tran);
            // Marking the source row unchanged keeps the full save below from writing it again.
            // Without this step an added row would be inserted twice.
            row.AcceptChanges();
          }
        }

        // Runs after the loop, so new and changed settings rows are already written when the link
        // rows carrying ReportSettings_OID are inserted or updated.
        SaveReportSettings(reportSettingsDs, ref tran);

        tran?.Commit();
      }
      catch (Exception)
      {
        tran?.Rollback();
        throw;
      }
    }

    /// <summary>
    /// Makes a single save pass on the caller's transaction and does not commit, so the caller must
    /// commit or roll back tran. Insert and update procedures take the full column list, while each
    /// delete needs only the table's key column.
    /// </summary>
    public void SaveReportSettings(ReportSettingsDS reportSettingsDs, ref IClassicTransaction tran)
    {
      var updateParameters = new List<IUpdateDatasetParameter>();
      updateParameters.Add(
        UpdateDatasetParameter.Create(reportSettingsDs.ReportSettings.TableName)
                              .AddInsertQuery("usp_Insert_ReportSettings",
                                              "ReportSettings_OID", "Name", "ReportType", "ReportSettingsSharedBlob",
                                              "ReportDesign")
                              .AddUpdateQuery("usp_Update_ReportSettings",
                                              "ReportSettings_OID", "Name", "ReportType", "ReportSettingsSharedBlob",
                                              "ReportDesign")
                              .AddDeleteQuery("usp_Delete_ReportSettings",
                                              "ReportSettings_OID"));

      updateParameters.Add(
        UpdateDatasetParameter.Create(reportSettingsDs.Folder_ReportSettings.TableName)
                              .AddInsertQuery("usp_Insert_Folder_ReportSettings",
                                              "Folder_ReportSettings_OID", "Folder_OID", "ReportSettings_OID")
                              .AddUpdateQuery("usp_Update_Folder_ReportSettings",
                                              "Folder_ReportSettings_OID", "Folder_OID", "ReportSettings_OID")
                              .AddDeleteQuery("usp_Delete_Folder_ReportSettings",
                                              "Folder_ReportSettings_OID"));

      updateParameters.Add(
        UpdateDatasetParameter.Create(reportSettingsDs.ReportSettingsRelation.TableName)
                              .AddInsertQuery("usp_Insert_ReportSettingsRelation",
                                              "ReportSettingsRelationOID", "ReportSettings_OID", "Foreign_Key_OID",
                                              "Foreign_Key_Table")
                              .AddUpdateQuery("usp_Update_ReportSettingsRelation",
                                              "ReportSettingsRelationOID", "ReportSettings_OID", "Foreign_Key_OID",
                                              "Foreign_Key_Table")
                              .AddDeleteQuery("usp_Delete_ReportSettingsRelation",
                                              "ReportSettingsRelationOID"));

      DataHelper.UpdateDataset(ref tran, reportSettingsDs, updateParameters.ToArray());
      // Resets every row to unchanged and drops deleted rows, so saving the same dataset again
      // writes nothing. This runs before the caller commits, so after a later rollback the dataset
      // no longer shows the unsaved changes.
      reportSettingsDs.AcceptChanges();
    }
  }
}

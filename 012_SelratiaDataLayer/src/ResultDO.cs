/*
 * Reads Result rows into a ResultDS that the caller supplies, by many filters, and writes or
 * deletes them through stored procedures. Each getter fills the given dataset in place through one
 * procedure, and most also return it. Saves either open their own transaction, commit it and roll
 * back on failure, or take one by ref and leave the commit to the caller. Each save pass ends with
 * AcceptChanges on the dataset. SaveResult raises a static event after a successful save, and the
 * bulk and hardcore deletes reuse the same update machinery with other procedures.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Biz.Datasets;
using Selratia.Persistence.SqlServer.Legacy;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

// ReSharper disable CheckNamespace
namespace Selratia.DataLayer
{
  /// <summary>
  /// Carries the dataset that was just saved to handlers of the result-saved event. The setter lets
  /// a handler replace it.
  /// </summary>
  public class DataSetEventArgs : EventArgs
  {
    private DataSet dataSet;

    public DataSetEventArgs(DataSet dataSet) { this.dataSet = dataSet; }

    public DataSet DataSet { get => dataSet; set => dataSet = value; }
  }

  public class ResultDO : DataLayerBase
  {
    /// <summary>
    /// Static, so handlers see saves made through any ResultDO instance. Only the SaveResult
    /// overload without a transaction raises it.
    /// </summary>
    public static event EventHandler<DataSetEventArgs> ResultSavedEventHandler;

    public ResultDS GetResult(ResultDS result)
    {
      DataHelper.FillDataset(FillDataSetParameters.Create(result)
                              .AddFillDataSetQuery(new[] { result.Result.TableName },
                                                   Query.Create("usp_Select_Result")));
      return (result);
    }

    public ResultDS GetResult(ResultDS result, string resultCode)
    {
      DataHelper.FillDataset(FillDataSetParameters.Create(result)
                              .AddFillDataSetQuery(new[] { result.Result.TableName },
                                                   Query.Create("usp_Select_Result_ByResultCode")
                                                        .AddParameter("@ResultCode", resultCode)));
      return (result);
    }

    public ResultDS GetResultByName(ResultDS result, string name)
    {
      DataHelper.FillDataset(FillDataSetParameters.Create(result)
                              .AddFillDataSetQuery(new[] { result.Result.TableName },
                                                   Query.Create("usp_Select_Result_ByName")
                                                        .AddParameter("@Name", name)));
      return (result);
    }

    /// <summary>
    /// Argument order picks the filter: (ResultDS, Guid) selects by result OID, while the (Guid,
    /// ResultDS) overload below selects by folder.
    /// </summary>
    public ResultDS GetResult(ResultDS result, Guid resultOid)
    {
      DataHelper.FillDataset(FillDataSetParameters.Create(result)
                              .AddFillDataSetQuery(new[] { result.Result.TableName },
                                                   Query.Create("usp_Select_Result_ByResult")
                                                        .AddParameter("@Result_OID", resultOid)));
      return (result);
    }

    /// <summary>
    /// Narrows to one Result_OID and Sequence pair, the same pair the delete procedure uses as its
    /// key.
    /// </summary>
    public ResultDS GetResult(ResultDS result, Guid resultOid, int sequence)
    {
      DataHelper.FillDataset(FillDataSetParameters.Create(result)
                              .AddFillDataSetQuery(new[] { result.Result.TableName },
                                                   Query.Create("usp_Select_Result_ByResult_BySequence")
                                                        .AddParameter("@Result_OID", resultOid)
                                                        .AddParameter("@Sequence", sequence)));
      return (result);
    }

    public ResultDS GetResult(Guid folderOid, ResultDS result)
    {
      DataHelper.FillDataset(FillDataSetParameters.Create(result)
                              .AddFillDataSetQuery(new[] { result.Result.TableName },
                                                   Query.Create("usp_Select_Result_ByFolder")
                                                        .AddParameter("@Folder_OID", folderOid)));
      return (result);
    }

    public ResultDS GetResultByFolderList(IEnumerable<Guid> folderOidList, ResultDS result)
    {
      // The folder OIDs travel as one string built by BuildOidString, so the procedure receives a
      // single parameter however many folders are listed.
      string folderOidListString = BuildOidString(folderOidList);
      DataHelper.FillDataset(FillDataSetParameters.Create(result)
                              .AddFillDataSetQuery(new[] { result.Result.TableName },
                                                   Query.Create("usp_Select_Result_ByFolderList")
                                                        .AddParameter("@Folder_OID_List", folderOidListString)));
      return (result);
    }

    public ResultDS GetResult(Guid folderOid, ResultDS result, RESULT_TYPE resultType)
    {
      DataHelper.FillDataset(FillDataSetParameters.Create(result)
                              .AddFillDataSetQuery(new[] { result.Result.TableName },
                                                   Query.Create("usp_Select_Result_ByFolder_ByType")
                                                        .AddParameter("@Folder_OID", folderOid)
                                                        .AddParameter("@ResultType", resultType)));
      return (result);
    }

    /// <summary>
    /// Returns nothing, so the caller reads the rows from the dataset it passed in.
    /// GetAllResultsByFolder below works the same way.
    /// </summary>
    public void GetResultByType(ResultDS result, RESULT_TYPE resultType)
    {
      DataHelper.FillDataset(FillDataSetParameters.Create(result)
                              .AddFillDataSetQuery(new[] { result.Result.TableName },
                                                   Query.Create("usp_Select_Result_ByType")
                                                        .AddParameter("@ResultType", resultType)));
    }

    public void GetAllResultsByFolder(Guid folderOid, ResultDS result)
    {
      DataHelper.FillDataset(FillDataSetParameters.Create(result)
                              .AddFillDataSetQuery(new[] { result.Result.TableName },
                                                   Query.Create("usp_Select_Result_All_ByFolder", 60)
                                                        .AddParameter("@Folder_OID", folderOid)));
    }

    public ResultDS GetResultByPhysicalSample(ResultDS result, Guid physicalSampleOid)
    {
      DataHelper.FillDataset(FillDataSetParameters.Create(result)
                              .AddFillDataSetQuery(new[] { result.Result.TableName },
                                                   Query.Create("usp_Select_Result_ByPhysicalSample")
                                                        .AddParameter("@Physical_Sample_OID", physicalSampleOid)));
      return (result);
    }

    public ResultDS GetResultByPhysicalOrPredictedSample(ResultDS result, Guid sampleOid)
    {
      DataHelper.FillDataset(FillDataSetParameters.Create(result)
                              .AddFillDataSetQuery(new[] { result.Result.TableName },
                                                   Query.Create("usp_Select_Result_ByPhysicalOrPredictedSample")
                                                        .AddParameter("@Sample_OID", sampleOid)));
      return (result);
    }

    public ResultDS GetResultByStandardSample(ResultDS result, Guid standardSampleOid)
    {
      DataHelper.FillDataset(FillDataSetParameters.Create(result)
                              .AddFillDataSetQuery(new[] { result.Result.TableName },
                                                   Query.Create("usp_Select_Result_ByStandardSample")
                                                        .AddParameter("@Standard_Sample_OID", standardSampleOid)));
      return (result);
    }

    /// <summary>
    /// Saves through the path without the check, on its own transaction, so the RecipeType check of
    /// the ref overload does not run. If the save throws, the exception propagates and no event is
    /// raised. Handlers get the dataset after AcceptChanges, so deleted rows are gone and the rest
    /// are unchanged.
    /// </summary>
    public void SaveResult(ResultDS result)
    {
      SaveResultNoCheck(result);
      // With no subscriber the event field is null, and invoking it unchecked would throw.
      if (ResultSavedEventHandler != null)
      {
        DataSetEventArgs args = new DataSetEventArgs(result);
        ResultSavedEventHandler(this, args);
      }
    }

    /// <summary>
    /// Owns its transaction: tran stays null until the inner save supplies one, and any failure is
    /// logged, rolled back and rethrown.
    /// </summary>
    public void SaveResultNoCheck(ResultDS result)
    {
      IClassicTransaction tran = null;

      try
      {
        SaveResultNoCheck(result, ref tran);

        tran?.Commit();
      }
      catch (Exception exc)
      {
        // Logging comes before Rollback, so the original error is recorded even if Rollback itself
        // throws.
        Log.Error(exc.Message, exc);

        tran?.Rollback();
        throw;
      }
    }

    /// <summary>
    /// Rejects the whole dataset before anything is written if any Physical row that is not deleted
    /// has RecipeType null or UNKNOWN. The caller owns tran and must commit it.
    /// </summary>
    public void SaveResult(ResultDS result, ref IClassicTransaction tran)
    {
      foreach (ResultDS.ResultRow row in result.Result)
      {
        // The row state is tested first because reading ResultType from a deleted row throws.
        if (row.RowState != DataRowState.Deleted && (RESULT_TYPE)row.ResultType == RESULT_TYPE.Physical)
        {
          if (row.IsRecipeTypeNull() || (RECIPE_TYPE)row.RecipeType == RECIPE_TYPE.UNKNOWN)
          {
            throw new ApplicationException("The new field 'Result.RecipeType' must not be 0!");
          }
        }
      }

      // Insert and update take every persistent Result column from the provider, while delete is
      // keyed by the Result_OID and Sequence pair.
      var columnsProvider = PersistentColumnsProvider.Instance;

      var updateParameters =
        UpdateDatasetParameter.Create(result.Result.TableName)
                              .AddInsertQuery("usp_Insert_Result", columnsProvider.GetColumnNames("Result"))
                              .AddUpdateQuery("usp_Update_Result", columnsProvider.GetColumnNames("Result"))
                              .AddDeleteQuery("usp_Delete_Result", "Result_OID", "Sequence");

      DataHelper.UpdateDataset(ref tran, result, updateParameters);
      result.AcceptChanges();
    }

    /// <summary>
    /// Uses the same mapping as the checked overload but skips the RecipeType check and sends
    /// deletes to usp_Delete_Result_NoCheck. Column names are looked up by the table's TableName
    /// rather than the literal "Result".
    /// </summary>
    private void SaveResultNoCheck(ResultDS result, ref IClassicTransaction tran)
    {
      string[] columnNames = PersistentColumnsProvider.Instance.GetColumnNames(result.Result.TableName);
      var updateParameters = UpdateDatasetParameter.Create(result.Result.TableName)
                              .AddInsertQuery("usp_Insert_Result", columnNames)
                              .AddUpdateQuery("usp_Update_Result", columnNames)
                              .AddDeleteQuery("usp_Delete_Result_NoCheck", "Result_OID", "Sequence");

      DataHelper.UpdateDataset(ref tran, result, updateParameters);
      result.AcceptChanges();
    }

    /// <summary>
    /// Both bulk deletes differ only in the procedure name handed to the shared helper below.
    /// </summary>
    public void DeleteResultBulk(ResultDS result)
    {
      DeleteResultBulkInternal(result, "usp_Delete_Result_Bulk");
    }

    public void DeleteResultBulkNoCheck(ResultDS result)
    {
      DeleteResultBulkInternal(result, "usp_Delete_Result_Bulk_NoCheck");
    }

    /// <summary>
    /// Takes no transaction, unlike the dataset saves, so it cannot run inside one of theirs. This
    /// applies to the parent-folder variant too.
    /// </summary>
    public void DeleteResultsByFolder(Guid folderOid)
    {
      DataHelper.ExecuteNonQuery(Query.Create("usp_Delete_Results_By_Folder")
                                      .AddParameter("@Folder_OID", folderOid));
    }

    public void DeleteResultsByParentFolder(Guid parentFolderOid)
    {
      DataHelper.ExecuteNonQuery(Query.Create("usp_Delete_Results_By_Parent_Folder")
                                      .AddParameter("@Parent_Folder_OID", parentFolderOid));
    }

    /// <summary>
    /// Registers one procedure for insert, update and delete with only Result_OID. Whichever
    /// command the update picks for a changed row, that row's Result_OID goes to the same
    /// procedure. The method owns its transaction and handles failures the same way
    /// SaveResultNoCheck does.
    /// </summary>
    private void DeleteResultBulkInternal(ResultDS resultDs, string storedProcedureName)
    {
      IClassicTransaction tran = null;

      try
      {
        var updateParameters = new List<IUpdateDatasetParameter>();

        updateParameters.Add(
          UpdateDatasetParameter.Create(resultDs.Result.TableName)
                                .AddInsertQuery(storedProcedureName, "Result_OID")
                                .AddUpdateQuery(storedProcedureName, "Result_OID")
                                .AddDeleteQuery(storedProcedureName, "Result_OID"));

        DataHelper.UpdateDataset(ref tran, resultDs, updateParameters.ToArray());
        resultDs.AcceptChanges();

        tran?.Commit();
      }
      catch (Exception exc)
      {
        Log.Error(exc.Message, exc);

        tran?.Rollback();
        throw;
      }
    }

    //Exists, but is not user friendly => will throw a SqlException when referenced data is found !
    public void HardcoreDeleteAllResults(ResultDS resultDs, ref IClassicTransaction tran)
    {
      // Deletes each row separately on the caller's transaction and never changes resultDs itself,
      // since every attempt works on an imported copy. A failed plain delete is swallowed and
      // followed by a fallback. A failure in the fallback propagates, and nothing here commits.
      foreach (ResultDS.ResultRow row in resultDs.Result)
      {
        // try to delete row normally
        var resultDs1 = new ResultDS();
        resultDs1.Result.ImportRow(row);

        // The fresh dataset holds only this imported row, so index 0 is that row.
        var deleteRow = resultDs1.Result[0];

        // If the source row is Added, Delete removes the copy outright instead of marking it
        // Deleted, and the save then writes nothing for it.
        deleteRow.Delete();

        try
        {
          // The copy is deleted, so the RecipeType check in SaveResult skips it and any failure
          // comes from the delete itself.
          SaveResult(resultDs1, ref tran);
        }
        catch
        {
          // not working, so try hardcore
          var resultDs2 = new ResultDS();
          // Imported again from the source row, so this copy has the source's state rather than
          // the first copy's deleted state.
          resultDs2.Result.ImportRow(row);

          var deleteRow2 = resultDs2.Result[0];

          deleteRow2.SetTarget_Sample_OIDNull();
          deleteRow2.SetPhysical_Sample_OIDNull();
          deleteRow2.SetPredictedColorNull();

          // This row is not deleted, so it goes through the RecipeType check. A Physical row with
          // RecipeType null or UNKNOWN throws here, and that error reaches the caller.
          SaveResult(resultDs2, ref tran);

          // delete result now that its references are cleared
          deleteRow2.Delete();
          // The previous SaveResult ended with AcceptChanges, so Delete now marks the row Deleted
          // and this save runs usp_Delete_Result for it.
          SaveResult(resultDs2, ref tran);
        }
      }
    }
  }
}

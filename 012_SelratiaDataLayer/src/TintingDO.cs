/*
 * Loads and saves tinting production records, can data with its folder links, and dispenser setups
 * by filling typed DataSets through stored procedures via the inherited DataHelper. Reads add a
 * query for each target table to a FillDataSetParameters builder and run it in one FillDataset
 * call. Every save comes as a pair: a public wrapper starts with a null transaction, passes it by
 * ref to an overload that hands it to DataHelper.UpdateDataset, then commits if the variable is
 * non-null afterwards. If any exception is thrown, the wrapper logs it, rolls back any transaction
 * and rethrows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Selratia.Biz.Datasets;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Persistence.SqlServer.Legacy;

namespace Selratia.DataLayer
{
  public class TintingDO : DataLayerBase
  {
    /// <summary>
    /// Reads only the first TintSearchCriteria row, so that table must hold at least one row or the
    /// typed indexer throws.
    /// </summary>
    public void SearchProductionData(TintingDS tintingDs)
    {
      // ProductionData is cleared first so old hits do not mix with the new search. AcceptChanges
      // then applies to the whole dataset, so unsaved edits in any other table of tintingDs lose
      // their pending state too.
      tintingDs.ProductionData.Clear();
      tintingDs.AcceptChanges();

      TintingDS.TintSearchCriteriaRow searchCriteria = tintingDs.TintSearchCriteria[0];

      Query queryProductionData = Query.Create("usp_SearchProductionData");
      // Each criterion that is unset in the row is sent as a null parameter rather than read,
      // because reading a null typed column throws StrongTypingException.
      queryProductionData.AddParameter("@StateList", searchCriteria.IsStateListNull() ? null : searchCriteria.StateList);
      queryProductionData.AddParameter("@DueDateAfter",
        searchCriteria.IsDueDateAfterNull() ? null : searchCriteria.DueDateAfter);
      queryProductionData.AddParameter("@DueDateBefore",
        searchCriteria.IsDueDateBeforeNull() ? null : searchCriteria.DueDateBefore);
      queryProductionData.AddParameter("@Machine_OID", searchCriteria.IsMachineNull() ? null : searchCriteria.Machine);
      // Guid criteria are sent as text through Guid.ToString, which uses the default hyphenated
      // format.
      queryProductionData.AddParameter("@CanData_OID",
        searchCriteria.IsCanData_OIDNull() ? null : searchCriteria.CanData_OID.ToString());
      queryProductionData.AddParameter("@ColorantSet_OID",
        searchCriteria.IsColorantSet_OIDNull()
          ? null
          : searchCriteria.ColorantSet_OID.ToString());
      queryProductionData.AddParameter("@MinimumAmount",
        searchCriteria.IsMinimumAmountNull() ? null : searchCriteria.MinimumAmount);
      queryProductionData.AddParameter("@MaximumAmount",
        searchCriteria.IsMaximumAmountNull() ? null : searchCriteria.MaximumAmount);
      queryProductionData.AddParameter("@CustomerName",
        searchCriteria.IsCustomerNameNull() ? null : searchCriteria.CustomerName);
      queryProductionData.AddParameter("@MaxRecords", searchCriteria.IsMaxRecordsNull() ? null : searchCriteria.MaxRecords);
      queryProductionData.AddParameter("@Folder_OID",
        searchCriteria.IsFolder_OIDNull() ? null : searchCriteria.Folder_OID.ToString());
      // The user group filter is always sent as null from this method.
      queryProductionData.AddParameter("@UserGroupList", null);

      // There are exactly ten custom property slots, named with a 1-based suffix. With three
      // TintCustomProperties rows, slots 1 to 3 carry their type and value and slots 4 to 10 get
      // nulls. Rows past the tenth are not sent.
      for (int i = 0; i < 10; i++)
      {
        if (tintingDs.TintCustomProperties.Count > i)
        {
          queryProductionData.AddParameter("@PropertyType_ID_" + (i + 1),
            tintingDs.TintCustomProperties[i].PropertyType_ID);
          queryProductionData.AddParameter("@PropertyValue_" + (i + 1), tintingDs.TintCustomProperties[i].Value);
        }
        else
        {
          queryProductionData.AddParameter("@PropertyType_ID_" + (i + 1), null);
          queryProductionData.AddParameter("@PropertyValue_" + (i + 1), null);
        }
      }

      // Only the ProductionData table is filled by this search.
      DataHelper.FillDataset(FillDataSetParameters.Create(tintingDs)
        .AddFillDataSetQuery(new[] { tintingDs.ProductionData.TableName }, queryProductionData));
    }

    /// <summary>
    /// Unlike SearchProductionData, these ProductionData loaders do not clear the table before
    /// filling.
    /// </summary>
    public void GetProductionDataByFolder(TintingDS tintingDs, Guid folderOid)
    {
      DataHelper.FillDataset(FillDataSetParameters.Create(tintingDs)
        .AddFillDataSetQuery(new[] { tintingDs.ProductionData.TableName },
          Query.Create("usp_Select_ProductionData_ByFolder").AddParameter("@Folder_OID", folderOid)));
    }

    public void GetProductionDataByResult(TintingDS tintingDs, Guid resultOid)
    {
      DataHelper.FillDataset(FillDataSetParameters.Create(tintingDs)
        .AddFillDataSetQuery(new[] { tintingDs.ProductionData.TableName },
          Query.Create("usp_Select_ProductionData_ByResult").AddParameter("@Result_OID", resultOid)));
    }

    public void GetProductionDataByResults(TintingDS tintingDs, ResultDS resultDs)
    {
      List<Guid> resultOidList = new List<Guid>();

      // Deleted rows are skipped because reading Result_OID from a deleted DataRow throws
      // DeletedRowInaccessibleException.
      foreach (ResultDS.ResultRow resultRow in resultDs.Result)
        if (resultRow.RowState != DataRowState.Deleted)
          resultOidList.Add(resultRow.Result_OID);

      // Sorting makes the OID list the same for the same set of results, whatever order the rows
      // are in. An empty or fully deleted ResultDS still reaches BuildOidString with an empty
      // list.
      resultOidList.Sort(); // sort the oid's
      string query_result_oid = BuildOidString(resultOidList);

      DataHelper.FillDataset(FillDataSetParameters.Create(tintingDs)
        .AddFillDataSetQuery(new[] { tintingDs.ProductionData.TableName },
          Query.Create("usp_Select_ProductionData_ByResultList").AddParameter("@Result_OID_List", query_result_oid)));
    }

    public void GetProductionData(TintingDS tintingDs, Guid productionDataOid)
    {
      DataHelper.FillDataset(FillDataSetParameters.Create(tintingDs)
        .AddFillDataSetQuery(new[] { tintingDs.ProductionData.TableName },
          Query.Create("usp_Select_ProductionData_ByProductionData").AddParameter("@ProductionData_OID",
            productionDataOid)));
    }

    public void GetAllCanData(TintingDS tintingDs)
    {
      // Fills all CanData rows and all folder links in one FillDataset call, each table with its
      // own procedure.
      DataHelper.FillDataset(FillDataSetParameters.Create(tintingDs)
        .AddFillDataSetQuery(new[] { tintingDs.CanData.TableName }, Query.Create("usp_Select_CanData2"))
        .AddFillDataSetQuery(new[] { tintingDs.Folder_CanData.TableName }, Query.Create("usp_Select_Folder_CanData")));
    }

    public void GetCanDataByOid(TintingDS tintingDs, Guid canDataOid)
    {
      DataHelper.FillDataset(FillDataSetParameters.Create(tintingDs)
        .AddFillDataSetQuery(new[] { tintingDs.CanData.TableName },
          Query.Create("usp_Select_CanData_ByOID").AddParameter("@CanData_OID", canDataOid)));
    }

    public void GetCanDataByColorantset(TintingDS tintingDs, Guid colorantSetOid)
    {
      DataHelper.FillDataset(FillDataSetParameters.Create(tintingDs)
        .AddFillDataSetQuery(new[] { tintingDs.CanData.TableName },
          Query.Create("usp_Select_CanData_ByColorantSet").AddParameter("@ColorantSet_OID", colorantSetOid)));
    }

    public void GetCanDataByFolderAndName(TintingDS tintingDs, Guid folderOid, string name)
    {
      DataHelper.FillDataset(FillDataSetParameters.Create(tintingDs)
        .AddFillDataSetQuery(new[] { tintingDs.CanData.TableName },
          Query.Create("usp_Select_CanData_ByFolder_ByName").AddParameter("@Folder_OID", folderOid)
            .AddParameter("@Name", name)));
    }

    public void GetCanDataByFolder(TintingDS tintingDs, Guid folderOid)
    {
      // Loads one folder's can data together with its Folder_CanData link rows, both keyed by the
      // same folder OID.
      DataHelper.FillDataset(FillDataSetParameters.Create(tintingDs)
        .AddFillDataSetQuery(new[] { tintingDs.CanData.TableName },
          Query.Create("usp_Select_CanData_ByFolder").AddParameter("@Folder_OID", folderOid))
        .AddFillDataSetQuery(new[] { tintingDs.Folder_CanData.TableName },
          Query.Create("usp_Select_Folder_CanData_ByFolder").AddParameter("@Folder_OID", folderOid)));
    }

    public void SaveCanData(TintingDS tintingDs)
    {
      // Starts as null. UpdateDataset may set it through the ref argument, and only then is there
      // anything to commit or roll back.
      IClassicTransaction tran = null;

      try
      {
        SaveCanData(tintingDs, ref tran);

        if (tran != null)
          tran.Commit();
      }
      catch (Exception exception)
      {
        // The exception is logged and any transaction is rolled back. `throw;` then rethrows the
        // exception with its original stack trace.
        Log.Error(exception.Message, exception);

        if (tran != null)
          tran.Rollback();

        throw;
      }
    }

    /// <summary>
    ///   Save, using an external transaction
    /// </summary>
    /// <param name="tintingDs">The changed items in the dataset</param>
    /// <param name="tran">The transaction reference that takes the save</param>
    public void SaveCanData(TintingDS tintingDs, ref IClassicTransaction tran)
    {
      // Parameters are passed with CanData first, then Folder_CanData. Insert and update take
      // their column lists from PersistentColumnsProvider by table name, and deletes are keyed by
      // the OID column alone.
      List<IUpdateDatasetParameter> updateDatasetParameterList = new List<IUpdateDatasetParameter>
      {
        UpdateDatasetParameter.Create(tintingDs.CanData.TableName)
          .AddInsertQuery(
            "usp_Insert_CanData",
            PersistentColumnsProvider.Instance.GetColumnNames("CanData"))
          .AddUpdateQuery("usp_Update_CanData",
            PersistentColumnsProvider.Instance.GetColumnNames("CanData"))
          .AddDeleteQuery("usp_Delete_CanData", "CanData_OID"),
        UpdateDatasetParameter.Create(tintingDs.Folder_CanData.TableName)
          .AddInsertQuery("usp_Insert_Folder_CanData",
            PersistentColumnsProvider.Instance.GetColumnNames("Folder_CanData"))
          .AddUpdateQuery("usp_Update_Folder_CanData",
            PersistentColumnsProvider.Instance.GetColumnNames("Folder_CanData"))
          .AddDeleteQuery("usp_Delete_Folder_CanData", "Folder_CanData_OID")
      };

      DataHelper.UpdateDataset(ref tran, tintingDs, updateDatasetParameterList.ToArray());

      // This runs before any commit, so the rows are already marked unchanged when the caller
      // commits or rolls back the shared transaction.
      tintingDs.AcceptChanges();
    }

    public void SaveProductionData(TintingDS tintingDs)
    {
      IClassicTransaction tran = null;

      try
      {
        // A failure here or in the commit reaches the catch below, which rolls back any
        // transaction that exists.
        SaveProductionData(tintingDs, ref tran);

        if (tran != null)
          tran.Commit();
      }
      catch (Exception exception)
      {
        Log.Error(exception.Message, exception);

        if (tran != null)
          tran.Rollback();

        throw;
      }
    }

    /// <summary>
    ///   Save, using an external transaction
    /// </summary>
    /// <param name="tintingDs">The changed items in the dataset</param>
    /// <param name="tran">The transaction reference that takes the save</param>
    private void SaveProductionData(TintingDS tintingDs, ref IClassicTransaction tran)
    {
      // Only ProductionData is saved. The column lists come from PersistentColumnsProvider, the
      // same way as for CanData.
      UpdateDatasetParameter updateDatasetParameterProduction = UpdateDatasetParameter.Create(tintingDs.ProductionData.TableName)
        .AddInsertQuery("usp_Insert_ProductionData",
          PersistentColumnsProvider.Instance.GetColumnNames("ProductionData"))
        .AddUpdateQuery("usp_Update_ProductionData",
          PersistentColumnsProvider.Instance.GetColumnNames("ProductionData"))
        .AddDeleteQuery("usp_Delete_ProductionData", "ProductionData_OID");

      DataHelper.UpdateDataset(ref tran, tintingDs, updateDatasetParameterProduction);

      // As with can data, AcceptChanges runs before the wrapper commits.
      tintingDs.AcceptChanges();
    }

    public void GetAllDispenser(DispenserDS dispenserDs)
    {
      // A single procedure fills three tables, named in the order its results are mapped. Because
      // of the null-conditional call, nothing is loaded when DataHelper is null.
      DataHelper
        ?.FillDataset(FillDataSetParameters.Create(dispenserDs).AddFillDataSetQuery(new[]
          {
            dispenserDs.Dispenser.TableName, dispenserDs.DispenserIngredient.TableName,
            dispenserDs.DispenserColorantSet.TableName
          },
          Query.Create("usp_Select_Dispenser_Complete")));
    }

    public void SaveDispenser(DispenserDS dispenserDs)
    {
      IClassicTransaction tran = null;

      try
      {
        // Follows the same commit, rollback and rethrow pattern as the other save wrappers.
        SaveDispenser(dispenserDs, ref tran);

        if (tran != null)
          tran.Commit();
      }
      catch (Exception exception)
      {
        Log.Error(exception.Message, exception);

        if (tran != null)
          tran.Rollback();

        throw;
      }
    }

    /// <summary>
    ///   Save, using an external transaction
    /// </summary>
    /// <param name="dispenserDs">The dataset to save</param>
    /// <param name="tran">The transaction reference that takes the save</param>
    private void SaveDispenser(DispenserDS dispenserDs, ref IClassicTransaction tran)
    {
      // The column lists are spelled out here instead of coming from PersistentColumnsProvider,
      // and each table's insert and update use the same list. Both child tables carry
      // Dispenser_OID, so the Dispenser table comes first in the parameter list.
      List<IUpdateDatasetParameter> updateDatasetParameterList = new List<IUpdateDatasetParameter>
      {
        UpdateDatasetParameter.Create(dispenserDs.Dispenser.TableName)
          .AddInsertQuery("usp_Insert_Dispenser",
            "Dispenser_OID", "DispenserType", "DispenserDriver", "DispenserName", "ShotVolume",
            "ShotFraction", "ShotRoundOff", "MinimumShots", "IngredientMissingAction",
            "DispenserSpecific", "FormulationType", "Site", "ModificationDate", "Multiplier")
          .AddUpdateQuery("usp_Update_Dispenser",
            "Dispenser_OID", "DispenserType", "DispenserDriver", "DispenserName", "ShotVolume",
            "ShotFraction", "ShotRoundOff", "MinimumShots", "IngredientMissingAction",
            "DispenserSpecific", "FormulationType", "Site", "ModificationDate", "Multiplier")
          .AddDeleteQuery("usp_Delete_Dispenser", "Dispenser_OID"),
        UpdateDatasetParameter.Create(dispenserDs.DispenserIngredient.TableName)
          .AddInsertQuery("usp_Insert_Dispenser_Ingredient",
            "Dispenser_Ingredient_OID", "Dispenser_OID", "Ingredient_OID", "Code", "IngredientDispenseType")
          .AddUpdateQuery("usp_Update_Dispenser_Ingredient",
            "Dispenser_Ingredient_OID", "Dispenser_OID", "Ingredient_OID", "Code", "IngredientDispenseType")
          .AddDeleteQuery("usp_Delete_Dispenser_Ingredient", "Dispenser_Ingredient_OID"),
        UpdateDatasetParameter.Create(dispenserDs.DispenserColorantSet.TableName)
          .AddInsertQuery("usp_Insert_Dispenser_ColorantSet",
            "Dispenser_ColorantSet_OID", "Dispenser_OID", "ColorantSet_OID")
          .AddUpdateQuery("usp_Update_Dispenser_ColorantSet",
            "Dispenser_ColorantSet_OID", "Dispenser_OID", "ColorantSet_OID")
          .AddDeleteQuery("usp_Delete_Dispenser_ColorantSet", "Dispenser_ColorantSet_OID")
      };

      DataHelper.UpdateDataset(ref tran, dispenserDs, updateDatasetParameterList.ToArray());

      // Marks every dispenser row as unchanged before the wrapper commits.
      dispenserDs.AcceptChanges();
    }
  }
}

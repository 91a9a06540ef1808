using System;
using Selratia.Biz.Datasets;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Persistence.SqlServer.Legacy;

namespace Selratia.DataLayer;

public class TranslationDO : DataLayerBase
{
  public void GetTranslation(TranslationDS translationDs)
  {
    // Accepting changes after the load marks the loaded rows as unchanged, so a later save sends
    // only edits made after loading.
    DataHelper.FillDataset(FillDataSetParameters.Create(translationDs)
      .AddFillDataSetQuery(new[] { translationDs.Translation.TableName }, Query.Create("usp_Select_Translation")));
    translationDs.AcceptChanges();
  }
  
  /// <summary>
  /// Saves translations in a transaction of its own: committed on success, rolled back, logged and
  /// rethrown on any error.
  /// </summary>
  public void SaveTranslation(TranslationDS translationDs)
  {
    IClassicTransaction tran = null;

    try
    {
      SaveTranslation(translationDs, ref tran);

      if (tran != null)
      {
        tran.Commit();
        translationDs.AcceptChanges();
      }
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
  /// <param name="translationDs">The changed items in the dataset</param>
  /// <param name="tran">The transaction reference that takes the save</param>
  private void SaveTranslation(TranslationDS translationDs, ref IClassicTransaction tran)
  {
    TranslationDS.TranslationDataTable translationTable = translationDs.Translation;
    // Column names are read from the typed table, so inserts and updates send the same four values
    // and follow any rename of those columns.
    string[] columns = { 
      translationTable.Translation_OIDColumn.ColumnName,
      translationTable.LanguageCodeColumn.ColumnName,
      translationTable.TranslationKeyColumn.ColumnName,
      translationTable.TranslationTextColumn.ColumnName
    };

    UpdateDatasetParameter updateTranslation = UpdateDatasetParameter.Create(translationDs.Translation.TableName)
      .AddInsertQuery("usp_Insert_Translation", columns)
      .AddUpdateQuery("usp_Update_Translation", columns)
      .AddDeleteQuery("usp_Delete_Translation", translationTable.Translation_OIDColumn.ColumnName);

    DataHelper.UpdateDataset(ref tran, translationDs, updateTranslation);

    // When a transaction is held, the caller accepts the changes after it commits, so a rollback
    // leaves the DataSet still holding the changes.
    if (tran == null)
      translationDs.AcceptChanges();
  }
}

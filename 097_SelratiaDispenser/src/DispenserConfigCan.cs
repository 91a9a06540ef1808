/*
 * Loads all can data into one dataset for editing. When saved, it brings each changed can's folder
 * link in line with its DefaultFolder_OID, then persists the cans and the local site settings.
 */
using Selratia.Framework.SequentialGuids;
using Selratia.Biz.Datasets;

namespace Selratia.Dispenser
{
  internal class DispenserConfigCan : DispenserConfigBase
  {
    private readonly TintingDS tintDS;

    public TintingDS.Folder_CanDataDataTable Folder_Can
    {
      get
      {
        return tintDS.Folder_CanData;
      }
    }
    public TintingDS.CanDataDataTable Cans
    {
      get
      {
        return tintDS.CanData;
      }
    }

    public DispenserConfigCan()
    {
      tintDS = new TintingDS();
      TintDo.GetAllCanData(tintDS);
    }

    public void SaveCanConfig()
    {
      SaveCanData(tintDS);
      SaveLocalSiteSetting();
    }

    private void SaveCanData(TintingDS tintingDS)
    {
      foreach (TintingDS.CanDataRow canDataRow in tintingDS.CanData)
      {
        // Only added or modified cans are synced. For each, the first non-deleted link with the
        // same can OID is found. That link is deleted if the can has no default folder, created if
        // it is missing, or pointed at the new folder.
        if (canDataRow.RowState == System.Data.DataRowState.Modified || canDataRow.RowState == System.Data.DataRowState.Added)
        {
          TintingDS.Folder_CanDataRow foundFolder_CanDataRow = null;
          foreach (TintingDS.Folder_CanDataRow folder_CanDataRow in tintingDS.Folder_CanData)
          {
            if (folder_CanDataRow.RowState != System.Data.DataRowState.Deleted)
            {
              if (folder_CanDataRow.CanData_OID == canDataRow.CanData_OID)
              {
                foundFolder_CanDataRow = folder_CanDataRow;
                break;
              }
            }
          }
          if (canDataRow.IsDefaultFolder_OIDNull())
          {
            if (foundFolder_CanDataRow != null)
              foundFolder_CanDataRow.Delete();
          }
          else
          {
            if (foundFolder_CanDataRow == null)
              tintingDS.Folder_CanData.AddFolder_CanDataRow(SequentialGuidCreator.NewGuid(), canDataRow.DefaultFolder_OID, canDataRow);
            else
              foundFolder_CanDataRow.Folder_OID = canDataRow.DefaultFolder_OID;
          }
        }
      }

      // Link rows are adjusted first so that they are saved in the same call as the cans.
      TintDo.SaveCanData(tintingDS);
    }
  }
}

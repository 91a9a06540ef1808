/*
 * Reads and writes image records and their relation rows through stored procedures, using typed
 * ImageDS datasets. Each of the three read methods fills the Image and ImageRelation tables of the
 * caller's dataset from a single procedure and returns that same instance. The public SaveImages
 * writes in two phases that share one transaction, passed by reference to the private overload:
 * first each added or modified image row alone, then everything else in one pass. The transaction
 * is committed once at the end and rolled back if any step throws. DeleteImagesWithNoData runs a
 * separate parameterless procedure outside that transaction.
 */
using Selratia.Biz.Datasets;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Persistence.SqlServer.Legacy;
using System;
using System.Collections.Generic;

namespace Selratia.DataLayer;

public class ImageDO : DataLayerBase
{
    /// <summary>
    /// Both table names are handed to one procedure call, so the procedure's results are meant to
    /// land in Image and ImageRelation together; rows are merged into the passed dataset rather
    /// than into a new one.
    /// </summary>
    public ImageDS GetImages(ImageDS imageDs, Guid foreignKeyOid)
    {
        DataHelper.FillDataset(FillDataSetParameters.Create(imageDs).AddFillDataSetQuery(new string[2]
        {
            imageDs.Image.TableName,
            imageDs.ImageRelation.TableName
        }, Query.Create("usp_Select_Image_ByForeignKey_Complete").AddParameter("@Foreign_Key_OID", foreignKeyOid)));
        return imageDs;
    }

    public ImageDS GetImage(ImageDS imageDs, Guid imageOid)
    {
        DataHelper.FillDataset(FillDataSetParameters.Create(imageDs).AddFillDataSetQuery(new string[2]
        {
            imageDs.Image.TableName,
            imageDs.ImageRelation.TableName
        }, Query.Create("usp_Select_Image_ByImage_Complete").AddParameter("@Image_OID", imageOid)));
        return imageDs;
    }

    /// <summary>
    /// Same fill as the Guid overload, but the lookup key is the image's hash key string.
    /// </summary>
    public ImageDS GetImage(ImageDS imageDs, string hashKey)
    {
        DataHelper.FillDataset(FillDataSetParameters.Create(imageDs).AddFillDataSetQuery(new string[2]
        {
            imageDs.Image.TableName,
            imageDs.ImageRelation.TableName
        }, Query.Create("usp_Select_Image_ByHashkey_Complete").AddParameter("@Hashkey", hashKey)));
        return imageDs;
    }

    /// <summary>
    /// Example: with two added images, one deleted image and three added relations, the first loop
    /// makes two single-row saves. The final pass then writes the deleted image and the three
    /// relations, so new images reach the database before any relation row.
    /// </summary>
    public void SaveImages(ImageDS imageDs)
    {
        // Starts as null; after the private SaveImages calls it holds whatever transaction
        // DataHelper.UpdateDataset placed in it, and all later calls reuse it.
        IClassicTransaction tran = null;
        try
        {
            foreach (var imageRow in imageDs.Image)
            {
                if (imageRow.RowState == System.Data.DataRowState.Added || imageRow.RowState == System.Data.DataRowState.Modified)
                {
                    // ImportRow keeps the row's state, so the one-row dataset still sees it as
                    // Added or Modified and the private overload writes it.
                    ImageDS imageDs2 = new ImageDS();
                    imageDs2.Image.ImportRow(imageRow);
                    SaveImages(imageDs2, ref tran);
                }
            }

            // The final pass works on a copy, so the caller's rows keep their changes until the
            // commit succeeds.
            ImageDS remainingDs = (ImageDS)imageDs.Copy();
            foreach (var imageRow in remainingDs.Image)
            {
                if (imageRow.RowState == System.Data.DataRowState.Added || imageRow.RowState == System.Data.DataRowState.Modified)
                {
                    // Marks the copied row as saved, so the final pass does not write it again.
                    // Modifying a row's state does not change the table's row collection, so the
                    // loop stays valid.
                    imageRow.AcceptChanges();
                }
            }

            SaveImages(remainingDs, ref tran);
            if (tran != null)
            {
                tran.Commit();
            }
            // Accepted only after the commit, so on failure the caller's dataset keeps every
            // pending change and can be saved again.
            imageDs.AcceptChanges();
        }
        catch (Exception e)
        {
            Log.Error(e.Message, e);
            // Null means nothing was written under a transaction, so there is nothing to roll
            // back; the exception is rethrown after logging either way.
            if (tran != null)
            {
                tran.Rollback();
            }
            throw;
        }
    }

    /// <summary>
    /// Writes the dataset's pending Image and ImageRelation changes within the shared transaction,
    /// using column lists from PersistentColumnsProvider. Deletes pass only the key column.
    /// AcceptChanges affects the dataset given here, which in the per-row phase is a temporary
    /// copy, not the caller's.
    /// </summary>
    private void SaveImages(ImageDS imageDs, ref IClassicTransaction tran)
    {
        UpdatePreparation.UnchangeChanges(imageDs);
        // When no changes remain, nothing is written and tran is left as it was, possibly null.
        if (imageDs.HasChanges())
        {
            PersistentColumnsProvider instance = PersistentColumnsProvider.Instance;
            List<IUpdateDatasetParameter> updateParameters = new List<IUpdateDatasetParameter>
            {
                UpdateDatasetParameter.Create(imageDs.Image.TableName)
                    .AddInsertQuery("usp_Insert_Image", instance.GetColumnNames("Image"))
                    .AddUpdateQuery("usp_Update_Image", instance.GetColumnNames("Image"))
                    .AddDeleteQuery("usp_Delete_Image", "Image_OID"),
                UpdateDatasetParameter.Create(imageDs.ImageRelation.TableName)
                    .AddInsertQuery("usp_Insert_ImageRelation", instance.GetColumnNames("ImageRelation"))
                    .AddUpdateQuery("usp_Update_ImageRelation", instance.GetColumnNames("ImageRelation"))
                    .AddDeleteQuery("usp_Delete_ImageRelation", "ImageRelationOID")
            };
            DataHelper.UpdateDataset(ref tran, imageDs, updateParameters.ToArray());
            imageDs.AcceptChanges();
        }
    }

    /// <summary>
    /// Runs on its own connection call, with no link to a transaction opened by SaveImages.
    /// </summary>
    public void DeleteImagesWithNoData()
    {
        DataHelper.ExecuteNonQuery(Query.Create("usp_Delete_Images_With_No_Data"));
    }
}

/*
 * Removes shared blobs that nothing references, and passes removal of orphan samples and custom
 * properties to their data objects; each method returns a count of removed entries. Shared blobs
 * go through a stored procedure when the database has one. Otherwise, or when the check or the
 * procedure throws, a paged in-memory sweep compares each page of blobs with the set of used blob
 * IDs and deletes the rest.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Selratia.Biz.Datasets;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Framework.Interfaces;

namespace Selratia.DataLayer.DataAccess;

/// <summary>
/// CR8899 13.04.2011 Remove orphan entities (colorant sets without reference in an ICC etc..)
/// </summary>
public class OrphanCollector : IOrphanCollector
{
    /// <summary>
    /// Any exception from the existence check or the procedure is swallowed, so control reaches the
    /// paged sweep unless the procedure has already returned.
    /// </summary>
    public int DeleteUnusedSharedBlobs()
    {
        try
        {
            if (DatabaseDO.CheckIfStoredProcExists("usp_Delete_Orphan_SharedBlobs"))
            {
                using (var sharedBlobDo = new SharedBlobDO())
                {
                    return sharedBlobDo.DeleteOrphanSharedBlobs();
                }
            }
        }
        catch
        {
            // Maybe the SQLServer version lacks include option of stored Proc.
            // Fallback to old algo
        }

        int deleted = 0;
        const int pages = 16;
        // Pages 0 through 15 are swept in turn, and their deletion counts are summed.
        for (int i = 0; i < pages; i++) deleted += DeleteUnusedSharedBlobs(i);
        return deleted;
    }

    private int DeleteUnusedSharedBlobs(int page)
    {
        var usedGuids = new DataSet();
        var usedGuidsTable = usedGuids.Tables.Add("SharedBLOB");
        var blob_OID = new DataColumn("SharedBlob_OID", typeof (Guid), null, MappingType.Element);
        usedGuidsTable.Columns.Add(blob_OID);
            
        var sharedBlobDs = new SharedBlobDS();
        using (var sharedBlobDo = new SharedBlobDO())
        {
            sharedBlobDo.GetSharedBlobPaged(page, sharedBlobDs);
        }            
            
        using (var sharedBlobDo = new SharedBlobDO())
        {
            // The full set of used IDs is read again for each page.
            sharedBlobDo.GetAllUsedSharedBLOBIds(usedGuids);
        }

        // Null IDs are skipped, so a null reference never keeps a blob alive.
        var usedBlobOids = new HashSet<Guid>();
        foreach (DataRow sharedBlob in usedGuidsTable.Rows)
            if (!sharedBlob.IsNull(blob_OID)) usedBlobOids.Add((Guid)sharedBlob[blob_OID]);

        int deleted = 0;
        // Example: a page holding blobs A, B and C, with only A used, marks B and C deleted and
        // returns 2.
        for (int i = sharedBlobDs.SharedBlob.Count - 1; i >= 0; i--)
        {
            Guid blobOid = sharedBlobDs.SharedBlob[i].SharedBlob_OID;
            if (!usedBlobOids.Contains(blobOid))
            {
                sharedBlobDs.SharedBlob[i].Delete();
                deleted++;
            }
        }
            
        if (sharedBlobDs.HasChanges())
            using (var sharedBlobDo = new SharedBlobDO())
                sharedBlobDo.SaveSharedBlob(sharedBlobDs);
        return deleted;
    }

    public int DeleteOrphanSamples()
    {
        using (var sampleDo = new SampleDO())
        {                
            return sampleDo.DeleteOrphanSamples();
        }
    }

    public int DeleteOrphanProperties()
    {
        using (var customPropertiesDo = new CustomPropertiesDO())
        {
            // Reports the number of Property rows in the dataset that the call returns.
            return customPropertiesDo.DeleteOrphanProperties().Property.Count;
        }
    }

}

using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Selratia.Biz.Datasets;
using Selratia.Domain;
using Selratia.Persistence.SqlServer.Legacy;

namespace Selratia.DataLayer.SharedBlob;

/// <summary>
/// LCMS10-1179 13.02.2012 High runtime cost loading a method because of Using ServerSideXSLT with uncompressing a blob
/// Attends to storing, retrieving, caching and garbage collecting blobs we store in blob columns of an SharedBlob.
/// </summary>
public static class SharedBlobManager
{

    #region LoadSharedBlob

    /// <summary>
    /// LCMS10-1179 13.02.2012 High runtime cost loading a method because of Using ServerSideXSLT with uncompressing a blob
    /// Checks Guids in dr and loads blobs for them from the cache or the database
    /// </summary>
    public static bool LoadSharedBlobIfNeeded(DataRow row)
    {
        ICollection<Guid> blobGuidList = new List<Guid>();
        AddBlobGuidToListIfNeeded(row, blobGuidList);
        if (blobGuidList.Count > 0)
        {
            // Missing blobs raise SharedBlobMissingException here, because ignoreMissingBlobs is
            // false.
            var blobGuidMap = InplaceBlobber.Instance.GetBlobData(blobGuidList, false);
            AssignBlobToDataRow(row, blobGuidMap);
            return true;
        }
        return false;
    }

    /// <summary>
    /// LCMS10-1179 13.02.2012 High runtime cost loading a method because of Using ServerSideXSLT with uncompressing a blob
    /// Checks Guids in all rows of the given table and tries to load blobs for them from the cache or the database
    /// </summary>
    public static int LoadSharedBlobIfNeeded(DataTable table)
    {
        return LoadSharedBlobIfNeeded(table, false);
    }

    public static int LoadSharedBlobIfNeeded(DataTable table, bool ignoreMissingBloBs)
    {
        ICollection<Guid> blobGuidList = new List<Guid>();
        foreach (DataRow row in table.Rows)
        {
            AddBlobGuidToListIfNeeded(row, blobGuidList);
        }
        if (blobGuidList.Count > 0)
        {
            var blobGuidMap = InplaceBlobber.Instance.GetBlobData(blobGuidList, ignoreMissingBloBs);
            foreach (DataRow row in table.Rows)
            {
                AssignBlobToDataRow(row, blobGuidMap);
            }
        }
        // This counts requested keys, not distinct blobs; a Guid shared by two rows is counted
        // twice.
        return blobGuidList.Count;
    }

    private static void AddBlobGuidToListIfNeeded(DataRow row, ICollection<Guid> blobGuidList)
    {
        var blobTypes = BlobType.GetBlobTypesFor(row);
        if (blobTypes == null)
        {
            return;
        }
        foreach (var blobType in blobTypes)
        {
            // A row counts as having no blob when its key is null or the empty Guid; then any
            // stale blob data is dropped so the row never holds data without a key.
            if (row.IsNull(blobType.BlobKey) || (Guid) row[blobType.BlobKey] == Guid.Empty)
            {
                // No BlobKey is set so discard the BlobData in the column
                if (row[blobType.BlobData] != DBNull.Value)
                {
                    row[blobType.BlobData] = DBNull.Value;
                }
            }
            else
            {
                // BlobKey data column is not null and BlobGuid is set. Try to find blob in cache
                if (row.IsNull(blobType.BlobData))
                {
                    // Only keys whose data column is still empty are fetched, so rows that already
                    // carry their XML cause no database round trip.
                    blobGuidList.Add((Guid) row[blobType.BlobKey]);
                }
            }
        }
    }

    private static void AssignBlobToDataRow(DataRow row, IDictionary<Guid, string> blobsFromDb)
    {
        var blobTypes = BlobType.GetBlobTypesFor(row);
        if (blobTypes == null)
        {
            return;
        }
        foreach (var blobType in blobTypes)
        {
            if (!row.IsNull(blobType.BlobKey))
            {
                var blobGuid = (Guid) row[blobType.BlobKey];
                // A key missing from the map while the data column is empty means the blob could not
                // be found, so both key and data are cleared; rows already holding data were not requested.
                if (blobsFromDb.ContainsKey(blobGuid) == false)
                {
                    if (row.IsNull(blobType.BlobData))
                    {
                        row[blobType.BlobKey] = DBNull.Value;
                        row[blobType.BlobData] = DBNull.Value;
                    }
                }
                else
                {
                    var blob = blobsFromDb[blobGuid];
                    if (row[blobType.BlobData] == DBNull.Value || (string) row[blobType.BlobData] != blob)
                    {
                        // The state is captured before assigning, because writing the data column
                        // would turn an Unchanged row into Modified and make it look dirty to a
                        // later save.
                        var rowState = row.RowState;
                        row[blobType.BlobData] = blob;
                        if (rowState == DataRowState.Unchanged)
                        {
                            // Setting blob changes rowState to modified thats why we need to set the rowstate again)
                            row.AcceptChanges();
                        }
                    }
                }
            }
        }
    }

    #endregion

    #region SaveBlob

    public static void SaveBlobs(DataTable table)
    {
        foreach (DataRow dr in table.Rows)
        {
            SaveBlobs(dr);
        }
    }

    public static void SaveBlobs(DataRow dataRow)
    {
        // This runs first so that the row state checked below reflects only real edits; rows that
        // end up neither Modified nor Added get no blob saved.
        UpdatePreparation.UnchangeChanges(dataRow);
        if (dataRow.RowState == DataRowState.Modified || dataRow.RowState == DataRowState.Added)
        {
            var blobTypes = BlobType.GetBlobTypesFor(dataRow);
            if (blobTypes == null)
            {
                return;
            }
            foreach (var blobType in blobTypes)
            {
                InplaceBlobber.Instance.SaveBlob(dataRow, blobType);
            }
        }
    }

    private static string GetData(DataRow row, BlobType blobType)
    {
        if (row.IsNull(blobType.BlobData))
        {
            return null;
        }
        return (string) row[blobType.BlobData];
    }
    #endregion

    #region Helper
    /// <summary>
    /// This uses string.GetHashCode, which is not guaranteed stable across processes or runtimes,
    /// so equal hashes only narrow the search and the data itself is still compared.
    /// </summary>
    internal static string Hash(string value)
    {
        return value.GetHashCode().ToString(CultureInfo.InvariantCulture);
    }

    #endregion
}

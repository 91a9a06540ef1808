using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Selratia.Biz.Datasets;
using Selratia.DataLayer.SharedBlob;
using Selratia.Framework.SequentialGuids;
using Selratia.Persistence.SqlServer.Legacy;
using Selratia.Services.Compressors;
using log4net;

namespace Selratia.DataLayer.SharedBlob;

/// <summary>
/// LCMS10-1179 13.02.2012 High runtime cost loading a method because of Using ServerSideXSLT with uncompressing a blob
/// Facilitates storing, retrieving, caching and garbage collecting blobs we store in blob columns of an SQL server
/// </summary>
public class InplaceBlobber
{
    /// <summary>
    /// LCMS10-1179 13.02.2012 High runtime cost loading a method because of Using ServerSideXSLT with uncompressing a blob
    /// Singleton instance, call Instance to access.
    /// </summary>
    private static InplaceBlobber instance;

    #region Constructor

    /// <summary>
    /// LCMS10-1179 13.02.2012 High runtime cost loading a method because of Using ServerSideXSLT with uncompressing a blob
    /// Private constructor. Adds needed eventhandler on ConnectionString changed.
    /// </summary>
    private InplaceBlobber()
    {
        ConnectionString.Instance.OnValueChanged += OnConnectionStringChanged;
    }

    #endregion

    #region Singleton Pattern

    /// <summary>
    /// LCMS10-1179 13.02.2012 High runtime cost loading a method because of Using ServerSideXSLT with uncompressing a blob
    /// Singleton accessor. Lock/internal check pattern for thread safe lazy initialization.
    /// </summary>
    public static InplaceBlobber Instance
    {
        get
        {
            if (instance == null)
            {
                lock (LockObject)
                {
                    if (instance == null)
                    {
                        var temp = new InplaceBlobber();
                        System.Threading.Thread.MemoryBarrier();
                        instance = temp;
                    }
                }
            }

            return instance;
        }
    }

    #endregion

    #region Private Helper

    /// <summary>
    /// LCMS10-1179 13.02.2012 High runtime cost loading a method because of Using ServerSideXSLT with uncompressing a blob
    /// </summary>
    private void OnConnectionStringChanged(object sender, ConnectionStringChangedEventArgs eventArgs)
    {
        Clear();
    }

    /// <summary>
    /// LCMS10-1179 13.02.2012 High runtime cost loading a method because of Using ServerSideXSLT with uncompressing a blob
    /// </summary>
    private void Clear()
    {
        lock (LockObject)
        {
            sharedBlobCacheDs = null;
        }
    }

    #endregion

    #region Load

    /// <summary>
    /// LCMS10-1179 13.02.2012 High runtime cost loading a method because of Using ServerSideXSLT with uncompressing a blob
    /// Checks Guids in dr and loads blobs for them from db and adds them into dr.
    /// </summary>
    public void LoadAllBlobs(DataRow dataRow)
    {
        LoadBlobs(dataRow, BlobType.GetBlobTypesFor(dataRow));
    }

    /// <summary>
    /// LCMS10-1179 13.02.2012 High runtime cost loading a method because of Using ServerSideXSLT with uncompressing a blob
    /// </summary>
    public void LoadBlobs(DataRow dataRow, IList<BlobType> blobTypes)
    {
        if (blobTypes == null)
        {
            return;
        }
        foreach (var blobType in blobTypes)
        {
            LoadBlob(dataRow, blobType);
        }
    }

    /// <summary>
    /// LCMS10-1179 13.02.2012 High runtime cost loading a method because of Using ServerSideXSLT with uncompressing a blob
    /// </summary>
    public void LoadBlob(DataRow dataRow, BlobType blobType)
    {
        if (dataRow.IsNull(blobType.BlobKey))
        {
            return;
        }
        if (dataRow[blobType.BlobKey] is Guid)
        {
            var sharedBlobID = (Guid) dataRow[blobType.BlobKey];
            var theXML = GetBlobData(sharedBlobID, ignoreMissingBlobs: false);
            dataRow[blobType.BlobData] = theXML;
        }
    }

    public string GetBlobbedXml(string blobStr)
    {
        if (Guid.TryParse(blobStr, out var blobId))
        {
            // If the data is a guid, the data is stored in the dyesprocess blob-cache
            blobStr = GetBlobData(blobId, ignoreMissingBlobs: true);
        }

        // Uncompress the string
        blobStr = StreamCompressor.DeCompress(blobStr);
        return blobStr;
    }

    /// <summary>
    /// LCMS10-1179 13.02.2012 High runtime cost loading a method because of Using ServerSideXSLT with uncompressing a blob
    /// Checks Guids in dr and loads blobs for them from db.
    /// </summary>
    public void PreloadAllBlobs(DataRow dataRow)
    {
        lock (LockObject)
        {
            CreateSharedBlobDs();
            ICollection<Guid> blobIDtoFetch = new List<Guid>();

            var blobTypes = BlobType.GetBlobTypesFor(dataRow);
            if (blobTypes == null)
            {
                return;
            }
            foreach (var blobType in blobTypes)
            {
                if (dataRow.IsNull(blobType.BlobKey) == false)
                {
                    if (dataRow[blobType.BlobKey] is Guid)
                    {
                        var sharedBlobId = (Guid) dataRow[blobType.BlobKey];
                        if (sharedBlobCacheDs.SharedBlob.FindBySharedBlob_OID(sharedBlobId) == null)
                        {
                            blobIDtoFetch.Add(sharedBlobId);
                        }
                    }
                }
            }
            PreloadAllBlobs(blobIDtoFetch);
        }
    }

    /// <summary>
    /// LCMS10-1179 13.02.2012 High runtime cost loading a method because of Using ServerSideXSLT with uncompressing a blob
    /// Checks Guids in dt and loads blobs for them from db.
    /// </summary>
    public void PreloadAllBlobs(DataTable dataTable)
    {
        lock (LockObject)
        {
            CreateSharedBlobDs();
            ICollection<Guid> blobIDtoFetch = new HashSet<Guid>();

            var blobTypes = BlobType.GetBlobTypesFor(dataTable.NewRow());
            if (blobTypes == null)
            {
                return;
            }

            foreach (DataRow dataRow in dataTable.Rows)
            {
                if (dataRow.RowState == DataRowState.Deleted)
                {
                    continue;
                }
                foreach (var blobType in blobTypes)
                {
                    if (dataRow.IsNull(blobType.BlobKey) == false)
                    {
                        if (dataRow[blobType.BlobKey] is Guid guid)
                        {
                            var sharedBlobId = guid;
                            if (sharedBlobCacheDs.SharedBlob.FindBySharedBlob_OID(sharedBlobId) == null)
                            {
                                blobIDtoFetch.Add(sharedBlobId);
                            }
                        }
                    }
                }
            }
            PreloadAllBlobs(blobIDtoFetch);
        }
    }

    /// <summary>
    /// LCMS10-1179 13.02.2012 High runtime cost loading a method because of Using ServerSideXSLT with uncompressing a blob
    /// Loads all the Blob Rows from db passed in as GUIDS and stores them in the cache.
    /// </summary>
    public void PreloadAllBlobs(ICollection<Guid> blobIDs)
    {
        if (blobIDs.Count <= 0)
        {
            return;
        }

        lock (LockObject)
        {
            CreateSharedBlobDs();
            var builder = new StringBuilder(blobIDs.Count * 40);
            foreach (var blobID in blobIDs)
            {
                builder.Append("'" + blobID + "',");
            }
            builder.Length -= 1; // Remove last ","

            using (var sharedBlobDo = new SharedBlobDO())
            {
                sharedBlobDo.GetSharedBlob(builder.ToString(), sharedBlobCacheDs);
            }
            InitEmptyUsageTimeStamps();
            GarbageCollect();
        }
    }

    /// <summary>
    /// LCMS10-1179 13.02.2012 High runtime cost loading a method because of Using ServerSideXSLT with uncompressing a blob
    /// Checks table for all guids which point to missing blobs and sets them to string.Empty
    /// </summary>
    public void RemoveMissingBlobs(DataTable dataTable)
    {
        PreloadAllBlobs(dataTable);

        var blobTypes = BlobType.GetBlobTypesFor(dataTable.NewRow());
        if (blobTypes == null)
        {
            return;
        }

        foreach (DataRow dataRow in dataTable.Rows)
        {
            if (dataRow.RowState == DataRowState.Deleted)
            {
                continue;
            }
            foreach (var blobType in blobTypes)
            {
                if (dataRow.IsNull(blobType.BlobKey) == false)
                {
                    if (dataRow[blobType.BlobKey] is Guid)
                    {
                        var sharedBlobId = (Guid) dataRow[blobType.BlobKey];
                        if (GetBlobData(sharedBlobId, ignoreMissingBlobs: true) == null)
                        {
                            dataRow[blobType.BlobKey] = DBNull.Value;
                        }
                    }
                }
            }
        }
    }

    #endregion

    #region Save Operations

    public void SaveBlob(DataTable dataTable)
    {
        var blobTypes = BlobType.GetBlobTypesFor(dataTable.NewRow());
        if (blobTypes == null)
        {
            return;
        }
        foreach (DataRow dataRow in dataTable.Rows)
        {
            if (dataRow.RowState != DataRowState.Deleted && dataRow.RowState != DataRowState.Detached)
            {
                foreach (var blobType in blobTypes)
                {
                    SaveBlob(dataRow, blobType);
                }
            }
        }
    }

    public void SaveBlob(DataTable dataTable, BlobType blobType)
    {
        foreach (DataRow dataRow in dataTable.Rows)
        {
            if (dataRow.RowState != DataRowState.Deleted && dataRow.RowState != DataRowState.Detached)
            {
                SaveBlob(dataRow, blobType);
            }
        }
    }

    public void SaveBlob(DataRow dataRow, BlobType blobType)
    {
        if (blobType == null)
        {
            Log.WarnFormat("SaveBlob blobType is NULL");
            return;
        }
        if (dataRow.IsNull(blobType.BlobData))
        {
            return;
        }
        var blobData = dataRow[blobType.BlobData].ToString();
        var sharedBlobRow = SaveBlobDataInternal(blobType.Type, blobData);
        lock (LockObject)
        {
            dataRow[blobType.BlobKey] = sharedBlobRow.SharedBlob_OID;
            dataRow[blobType.BlobData] = DBNull.Value;
        }
    }

    /// <summary>
    /// LCMS10-1179 13.02.2012 High runtime cost loading a method because of Using ServerSideXSLT with uncompressing a blob
    /// </summary>
    private SharedBlobDS.SharedBlobRow SaveBlobDataInternal(string blobType, string blobData)
    {
        CreateSharedBlobDs();
        SharedBlobDS.SharedBlobRow sharedBlobRow = null;
        var newHash = SharedBlobManager.Hash(blobData);

        lock (LockObject)
        {
            // Check if hash and data are already in our cache
            foreach (var row in sharedBlobCacheDs.SharedBlob)
            {
                if (row.Hashkey == newHash && // Firstly check if hash matches (quick, cheap)
                    row.Type == blobType &&   // Secondly check the type?
                    CompareIgnoreWhiteSpace(blobData, row.Data)) // Thirdly means the actual data. Compare char for char but skip whitespace
                {
                    sharedBlobRow = row;
                    break;
                }
            }
        }

        if (sharedBlobRow == null)
        {
            // Get the db-stored SharedBlob rows for the new blob matching the hash
            var result = new SharedBlobDS();
            using (var sharedBlobDo = new SharedBlobDO())
            {
                sharedBlobDo.GetSharedBlob(result, newHash);
            }

            // Check the result row for matching type and data
            foreach (var row in result.SharedBlob)
            {
                if (row.Type == blobType && row.Data == blobData)
                {
                    // We already have it
                    lock (LockObject)
                    {
                        sharedBlobRow = row;
                        sharedBlobRow.UsageTimestamp = DateTime.UtcNow;
                        sharedBlobCacheDs.Merge(result);
                        GarbageCollect();
                    }
                    break;
                }
            }
        }

        if (sharedBlobRow == null)
        {
            // It's new, save it
            var newBlob = new SharedBlobDS();
            var sharedBlobOid = SequentialGuidCreator.NewGuid();
            newBlob.SharedBlob.AddSharedBlobRow(sharedBlobOid, blobType, newHash, blobData, DateTime.UtcNow);

            using (var sharedBlobDo = new SharedBlobDO())
            {
                sharedBlobDo.SaveSharedBlob(newBlob);
            }

            // Add the new blob the the cached ds
            lock (LockObject)
            {
                sharedBlobCacheDs.Merge(newBlob);
                sharedBlobRow = sharedBlobCacheDs.SharedBlob.FindBySharedBlob_OID(sharedBlobOid);
                GarbageCollect();
            }
        }

        return sharedBlobRow;
    }

    /// <summary>
    /// LCMS10-1179 13.02.2012 High runtime cost loading a method because of Using ServerSideXSLT with uncompressing a blob
    /// </summary>
    public static bool CompareIgnoreWhiteSpace(string blobData1, string blobData2)
    {
        if (blobData1 == blobData2)
        {
            return true;
        }
        int j, k;

        j = 0;
        k = 0;
        while (j < blobData1.Length && k < blobData2.Length)
        {
            while (j < blobData1.Length && char.IsWhiteSpace(blobData1[j]))
            {
                j++;
            }
            while (k < blobData2.Length && char.IsWhiteSpace(blobData2[k]))
            {
                k++;
            }
            if (j >= blobData1.Length && k < blobData2.Length)
            {
                return false;
            }
            if (k >= blobData2.Length && j < blobData1.Length)
            {
                return false;
            }
            if (j < blobData1.Length && k < blobData2.Length && blobData1[j] != blobData2[k])
            {
                return false;
            }

            j++;
            k++;
        }
        while (j < blobData1.Length && char.IsWhiteSpace(blobData1[j]))
        {
            j++;
        }
        while (k < blobData2.Length && char.IsWhiteSpace(blobData2[k]))
        {
            k++;
        }
        return j >= blobData1.Length && k >= blobData2.Length;
    }

    #endregion

    #region Get Data By Guid

    /// <summary>
    /// LCMS10-1179 13.02.2012 High runtime cost loading a method because of Using ServerSideXSLT with uncompressing a blob
    /// </summary>
    public string GetBlobData(Guid blobId, bool ignoreMissingBlobs)
    {
        string blobData = null;

        lock (LockObject)
        {
            CreateSharedBlobDs();
            var sharedBlobRow = sharedBlobCacheDs.SharedBlob.FindBySharedBlob_OID(blobId);

            if (sharedBlobRow == null)
            {
                sharedBlobRow = sharedBlobCacheDs.SharedBlob.FindBySharedBlob_OID(blobId);
                if (sharedBlobRow == null)
                {
                    // Load the blob...
                    using (var sharedBlobDo = new SharedBlobDO())
                    {
                        sharedBlobDo.GetSharedBlob("'" + blobId + "'", sharedBlobCacheDs);
                    }
                    InitEmptyUsageTimeStamps();
                    GarbageCollect();
                }
            }
            // Attention, do not merge this with the above if because GetAttr... might add to the cache!
            sharedBlobRow = sharedBlobCacheDs.SharedBlob.FindBySharedBlob_OID(blobId);
            if (sharedBlobRow != null)
            {
                // Found it
                lock (LockObject)
                {
                    sharedBlobRow.UsageTimestamp = DateTime.UtcNow;
                }
                blobData = sharedBlobRow.Data;
            }
            else
            {
                if (ignoreMissingBlobs == false)
                {
                    var msg = "BLOB entry with the id " + blobId + " is missing!";
                    throw new SharedBlobMissingException(msg);
                }
            }
        }
        return blobData;
    }

    public IDictionary<Guid, string> GetBlobData(ICollection<Guid> blobIDs, bool ignoreMissingBloBs)
    {
        if (blobIDs.Count > 1)
        {
            PreloadAllBlobs(blobIDs);
        }
        IDictionary<Guid, string> resultMap = new Dictionary<Guid, string>(blobIDs.Count);
        foreach (var guid in blobIDs)
        {
            resultMap[guid] = GetBlobData(guid, ignoreMissingBloBs);
        }
        return resultMap;
    }

    #endregion

    #region Cache Helper

    /// <summary>
    /// LCMS10-1179 13.02.2012 High runtime cost loading a method because of Using..
    /// </summary>
    private void InitEmptyUsageTimeStamps()
    {
        lock (LockObject)
        {
            foreach (var row in sharedBlobCacheDs.SharedBlob)
            {
                if (row.IsUsageTimestampNull())
                {
                    row.UsageTimestamp = DateTime.UtcNow;
                }
            }
        }
    }

    /// <summary>
    /// LCMS10-1179 13.02.2012 High runtime cost loading a method because of Using..
    /// </summary>
    private void CreateSharedBlobDs()
    {
        if (sharedBlobCacheDs == null)
        {
            lock (LockObject)
            {
                if (sharedBlobCacheDs == null)
                {
                    var tmp = new SharedBlobDS();
                    System.Threading.Thread.MemoryBarrier();
                    sharedBlobCacheDs = tmp;
                }
            }
        }
    }

    /// <summary>
    /// LCMS10-1179 13.02.2012 High runtime cost loading a method because of Using..
    /// 
    /// Garbage collection for BLOBS... Removes cached entries whose timestamp of lastUsed lies within the oldest 20%
    /// </summary>
    public void GarbageCollect(int maxCacheEntries = MaxCacheEntriesDefault)
    {
        if (maxCacheEntries < 2)
        {
            // Keep at least two entries or all hell breaks loose...
            maxCacheEntries = 2;
        }
        if (sharedBlobCacheDs?.SharedBlob != null)
        {
            var cacheEntries = sharedBlobCacheDs.SharedBlob.Count;
            if (cacheEntries > maxCacheEntries)
            {
                lock (LockObject)
                {
                    Log.Debug($"InplaceBlobber: Starting to garbage collect. Desired: {maxCacheEntries} Size before: {sharedBlobCacheDs.SharedBlob.Count}");

                    var sortedTimestamps = new SortedList<DateTime, DateTime>(sharedBlobCacheDs.SharedBlob.Count);
                    foreach (var row in sharedBlobCacheDs.SharedBlob)
                    {
                        if (!row.IsUsageTimestampNull() && sortedTimestamps.ContainsKey(row.UsageTimestamp) == false)
                            sortedTimestamps.Add(row.UsageTimestamp, row.UsageTimestamp);
                    }
                    var cutOff = sortedTimestamps.Keys[20 * sortedTimestamps.Count / 100];
                    int numRows = sharedBlobCacheDs.SharedBlob.Count;

                    for (int i = numRows - 1; i >= 0 && numRows >= 0.8 * maxCacheEntries; i--)
                    {
                        var row = sharedBlobCacheDs.SharedBlob[i];
                        if (row.IsUsageTimestampNull() || row.UsageTimestamp <= cutOff)
                        {
                            row.Delete();
                            numRows--;
                        }
                    }
                    sharedBlobCacheDs.SharedBlob.AcceptChanges();
                
                    Log.Debug("InplaceBlobber: End garbage collect. Size after: " + sharedBlobCacheDs.SharedBlob.Count);
                }
            }
        }
    }

    #endregion

    #region Fields

    private static readonly ILog Log = LogManager.GetLogger(typeof(InplaceBlobber));
    public const int MaxCacheEntriesDefault = 5000;
    private static readonly object LockObject = new object();

    /// <summary>
    /// LCMS10-1179 13.02.2012 High runtime cost loading a method because of Using ServerSideXSLT with uncompressing a blob
    /// </summary>
    private SharedBlobDS sharedBlobCacheDs;
        
    #endregion
}

using System;
using Selratia.BusinessLayer;
using Selratia.Biz.Interfaces;
using Selratia.LRUCache;

namespace Selratia.BusinessObject
{
  /// <summary>
  /// Process-wide cache of pictures, looked up by OID or by content hash, with missing entries
  /// loaded from persistence on demand.
  /// </summary>
  public class ColibriImagePool : LRUCache<ColibriImageImpl>
  {
    private static ColibriImagePool instance;

    /// <summary>
    /// These statics are read only when the singleton is built, so changes after first use of
    /// Instance have no effect.
    /// </summary>
    public static int Capacity = 300;
    public static TimeSpan MinimumAge = TimeSpan.FromMinutes(1);
    public static TimeSpan MaximumAge = TimeSpan.FromHours(1);

    /// <summary>
    /// ColibriImagePool singleton, i.e. the 'static instance'
    /// </summary>
    public static ColibriImagePool Instance
    {
      get
      {
        // Uses the "double-checked locking" technique to optimize
        // locking performance.

        if (instance == null)
        {
          // Locking on the type object means any other code locking the same type contends with
          // this one.
          lock (typeof (ColibriImagePool))
          {
            // Note: we have to do the null-check again here, because even though
            // the variable wasn't null the last time we checked, some other thread
            // may have come along and set it to whatever instance it created since.
            if (instance == null)
            {
              instance = new ColibriImagePool();
            }
          }
        }

        return instance;
      }
    }

    private ColibriImagePool():
      base(Capacity, MinimumAge, MaximumAge, null)
    {
      // Each index pairs a key selector with a loader that is used when the key is not cached;
      // loaders return null when persistence has no row.
      AddIndex("ImageOID", colibriImage => colibriImage.OID, LoadFromImageOid);
      AddIndex("Hashkey", colibriImage => colibriImage.Hashkey, LoadFromHashkey);

    }

    public void ClearCache()
    {
      Clear();
    }

    private static ColibriImageImpl LoadFromImageOid(Guid imageOid)
    {
      var imageDs = SelratiaPersistenceManager.Instance.GetSelratiaImage(imageOid);

      // Only the first row is used if several share a key, which can happen with hash lookups when
      // identical pictures were stored separately.
      return imageDs.Image.Count > 0 ? new ColibriImageImpl(imageDs.Image[0]) : null;
    }

    private static ColibriImageImpl LoadFromHashkey(string hashkey)
    {
      var imageDs = SelratiaPersistenceManager.Instance.GetSelratiaImage(hashkey);
      return imageDs.Image.Count > 0 ? new ColibriImageImpl(imageDs.Image[0]) : null;
    }

    /// <summary>
    /// loads an image from the database as identified by the object
    /// id or retrieves it from the cache
    /// </summary>
    /// <param name="imageOid"></param>
    /// <returns></returns>
    public IColibriImage GetColibriImage(Guid imageOid)
    {
      return GetValue<Guid>("ImageOID", imageOid);
    }

    /// <summary>
    /// gets the image using the hashKey
    /// </summary>
    /// <param name="hashkey"></param>
    /// <returns></returns>
    public IColibriImage GetColibriImage(string hashkey)
    {
      return GetValue("Hashkey", hashkey);
    }

    /// <summary>
    /// removes an image from the cache
    /// </summary>
    /// <param name="colibriImage"></param>
    public void Remove(IColibriImage colibriImage)
    {
      // Removal goes through the OID index only.
      IIndex<IColibriImage> index = GetIndex<IColibriImage>("ImageOID");
      if(index != null)
        index.Remove(colibriImage);
    }
  }
}

/*
 * Builds, loads and caches the application's business objects: users, partners, roles, samples and
 * standards, jobs and templates, folders, brands, slots and spectra. Login scans the user dataset,
 * checks the encoded password, builds a claims principal, stores it in the user state and records
 * the user's name-to-OID mapping. Most getters first look in an identity cache for the current
 * user, which is keyed by the user id from IUserState and holds entries under their OID. On a miss
 * they build or load the object through SelratiaPersistenceManager and put it into that cache.
 * Entries expire after a total lifetime or an idle timeout, and the sweep runs lazily on reads.
 * Login clears these caches first, so objects fetched before a login are not served after it; the
 * Create methods return new, unsaved objects that are not cached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Claims;
using System.Threading;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Sample;
using Selratia.BusinessLayer;
using Selratia.BusinessObject.Export;
using Selratia.Colorimetry;
using Selratia.Computation.SpectrumCalc;
using Selratia.Auth.Adapters.Facades;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.DataLayer;
using Selratia.DataLayer.SharedBlob;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.AppState;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.QcJobBlob;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using ISpectrumConditions = Selratia.Biz.Interfaces.ISpectrumConditions;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using Selratia.Framework;
using Selratia.Framework.Crypto;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Services;
using Selratia.Services.Configuration;
using Selratia.Services.Enumerations;
using Selratia.Spectrometer.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer;

namespace Selratia.BusinessObject;

/// <summary>
/// Apart from GetRole and CreateSample, every member is static, so the caches, the slot array and
/// the name table are shared by the whole process rather than held per instance.
/// </summary>
public class ColibriBusinessObjectFactory
{
    /// <summary>
    /// Used as the identity-cache key under which GetAllRoles stores the role collection; no lookup
    /// by this value is made against the database here.
    /// </summary>
    private static readonly Guid AllRolesUid = new("7EE86D8F-4307-49e6-8D31-01831BA8B55A");

    /// <summary>
    /// Process-wide switch read by PutIntoCache and GetFromCache; when false nothing is stored and
    /// every lookup misses, so each getter builds or loads a fresh object.
    /// </summary>
    private static bool useCache = true;

    /// <summary>
    /// Maps a CustomPropertiesType to the CustomPropertyContainerImpl built for it; filled lazily
    /// by GetCustomPropertyTypeEnumForTable and emptied by ClearCache.
    /// </summary>
    private static readonly Hashtable CustomPropertyTypeTable = new();

    /// <summary>
    /// Maps a lower-cased user name to its OID so GetUser(string) can skip the database lookup;
    /// every read and write in this class happens under a lock on the dictionary itself.
    /// </summary>
    private static readonly IDictionary<string, Guid> UserOidTable = new Dictionary<string, Guid>();
    /// <summary>
    /// Array of active slots built once by GetAllSlots(true) and then returned as is; ClearCache
    /// sets it back to null so the next call rebuilds it.
    /// </summary>
    private static ISlot[] activeSlots;

    /// <summary>
    /// Shared generator for the three random weights used by CreateSpectrum(geom, instrumentType).
    /// </summary>
    private static readonly Random Rnd = new();

    /// <summary>
    /// seconds to check for expiring entries
    /// </summary>
    private const int CACHE_CLEANUP_TIME = 1800; //30'

    /// <summary>
    /// Seconds between cleanup sweeps of an IdentityCache; the static constructor may replace the
    /// default with the IdentityCache_CleanupIntervalSecs setting.
    /// </summary>
    private static int cacheCleanupTime = CACHE_CLEANUP_TIME;

    /// <summary>
    /// max total seconds alive
    /// </summary>
    private const int CACHE_ENTRY_TTL = 600; //10'

    /// <summary>
    /// Read by IdentityCacheEntry.IsTimeout; the static constructor may replace the default with
    /// the IdentityCache_CreationEntryTimeoutSecs setting.
    /// </summary>
    private static int cacheEntryTtl = CACHE_ENTRY_TTL;

    /// <summary>
    /// max seconds to be expired if not accessed
    /// </summary>
    private const int CACHE_ENTRY_NO_ACCESS_TIMEOUT = 180; //3'

    /// <summary>
    /// Read by IdentityCacheEntry.IsTimeout; the static constructor may replace the default with
    /// the IdentityCache_IdleTimeoutSecs setting.
    /// </summary>
    public static int cacheEntryNoAccessTimeout = CACHE_ENTRY_NO_ACCESS_TIMEOUT;

    /// <summary>
    /// Maps a user id (or "" when there is none) to that user's IdentityCache; ClearCache and
    /// ClearIdentityCache replace the whole table, which drops the caches of all users at once.
    /// </summary>
    private static Hashtable identityCacheTable = new();

    /// <summary>
    /// Runs once, before the first member of the class is used, so the configured timeouts are in
    /// place before any cache entry is tested for expiry.
    /// </summary>
    static ColibriBusinessObjectFactory()
    {
        InitializeIdentityCacheDefaultGarbageParameters();
    }

    #region ####################  Login-related Methods  ####################

    /// <summary>
    /// Returns the user whose row name equals userName, or null when no row matches or the password
    /// check fails. The comparison is an exact, case-sensitive string match, and the first matching
    /// row decides: a wrong password returns null at once, without looking at later rows. With
    /// noPasswordCheck true the password is never encoded or compared. On success the method also
    /// sets the principal on the user state and records the name-to-OID mapping, so CurrentUser and
    /// GetUser(string) resolve afterwards.
    /// </summary>
    public static IUser Login(string userName, string password, bool noPasswordCheck = false)
    {
        if (!string.IsNullOrEmpty(userName))
        {
            // Clears the shared caches, including the image pool and blob garbage collection, so
            // objects cached for an earlier session are not handed out after this login; an empty
            // or null name skips the clearing.
            ClearCache(true);
        }

        // Loads the whole user dataset and walks its rows one by one; there is no indexed lookup
        // by name here.
        var ds = SelratiaPersistenceManager.Instance.GetSelratiaUserDS();
        var itr = ds.ColibriUser.GetEnumerator();
        while (itr.MoveNext())
        {
            var userRow = (ColibriUserDS.ColibriUserRow) itr.Current;

            if (!userRow.IsNameNull() && userRow.Name == userName)
            {
                // The given password is run through the scoped IPasswordEncryptor and compared
                // with the stored value, so the stored column must hold the encoded form produced
                // by that same encoder.
                if (noPasswordCheck == false &&
                    userRow.Password !=
                    DiContainer.CreateScoped<IPasswordEncryptor>().EncodePassword(password))
                {
                    return null;
                }

                // The user wraps the dataset and row that were just scanned, so no second load is
                // needed.
                var user = new UserImpl(ds, userRow);

                // GetPermissions fills these dictionaries; the first one, keyed by group OID, is
                // used below both to choose the partner and to build the claims identity.
                IDictionary<Guid, string> userGroupsAndRules1 = new Dictionary<Guid, string>();
                IDictionary<Guid, string> userGroupAndRules2 = new Dictionary<Guid, string>();
                IEnumerable<Permission> permissions = user.GetPermissions(userGroupsAndRules1, userGroupAndRules2);

                var permissionIDs = new List<string>();

                // Null entries are only reported on the console and skipped, so permissionIDs
                // holds the IDs of the non-null permissions only.
                foreach (var permission in permissions)
                {
                    if (permission is null)
                    {
                        Console.Out.WriteLine("null Permission");
                    }
                    else
                    {
                        permissionIDs.Add(permission.Id);
                    }
                }

                // according to the business rules a user always belongs to exactly one partner
                var partnerOID = Guid.Empty;

                // if the above business rules will not be fulfilled we chose any partner
                var foundOid = Guid.Empty;
                // Picks the first group, in dictionary order, whose PartnerImpl reports IsPartner.
                // Example: with groups A (not a partner) and B (a partner) the loop stops at B;
                // with A and C, neither a partner, it ends with foundOid set to whichever key came
                // last, and with no groups foundOid stays Guid.Empty.
                foreach (var key in userGroupsAndRules1.Keys)
                {
                    foundOid = key;

                    if (GetPartner(foundOid).IsPartner())
                    {
                        partnerOID = foundOid;
                        break;
                    }
                }

                // Fallback when no group is a partner: the last group visited is used, or
                // Guid.Empty when the user has no groups.
                if (partnerOID == Guid.Empty)
                {
                    partnerOID = foundOid;
                }

                // The identity carries the user name, the group dictionary, the set of permission
                // IDs and the chosen partnerOID; the remaining arguments are passed as empty
                // strings, null, false or an empty list.
                var cp = new ClaimsPrincipal(
                    DiContainer.CreateScoped<IClaimsIdentityFactory>().CreateClaimsIdentity(userName, "",
                        userGroupsAndRules1,
                        permissionIDs.ToHashSet(), null,
                        false, new List<Tuple<IDictionary<Guid, string>, string>>(), "", "", partnerOID));

                var factory = ServiceLocator.ObjectFactory;

                // The principal must be set on the user state before the default folder-access
                // group is read from it below.
                var userState = factory.Create<IUserState>();
                userState.SetPrincipal(cp);

                // A default group that is already present is kept; only a missing one (Guid.Empty)
                // is replaced by the partner chosen above, after which the principal is set again.
                if (userState.GetFolderAccessDefaultGroupOid(factory.Create<IColibriLogger>()) == Guid.Empty)
                {

                    userState.SetFolderAccessDefaultGroupOid(partnerOID, CancellationToken.None);
                    userState.SetPrincipal(cp);
                }

                // Stores the lower-cased name so that GetUser(string), which lower-cases its
                // argument, finds this user without a database query.
                lock (UserOidTable)
                {
                    UserOidTable[user.Name.ToLower()] = user.OID;
                }

                return user;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns null when the schema version is correct and an error message otherwise. The checks
    /// run in order, so a schema that is too new is reported ahead of procedures that are too new.
    /// Every other mismatch falls through to the generic request to update the database.
    /// </summary>
    public static string CheckDatabaseVersion()
    {
        var result = SelratiaPersistenceManager.Instance.GetDatabaseVersion().VersionInfo;

        if (result.IsSchemaVersionCorrect)
        {
            return null;
        }

        if (result.SchemaTooNew || result.LegacySchemaVersionTooNew)
        {
            return "Database schema newer than code base (update code base)!";
        }

        if (result.LegacyProceduresVersionTooNew)
        {
            return "Database procedures newer than code base (update code base)!";
        }

        return "Wrong Database version please update database!";
    }

    #endregion ####################  Login-related Methods  ####################

    #region ####################  Factory Methods  ####################

    /// <summary>
    /// Resolves the user through GetUser(string) with the id held by the user state, so the result
    /// can still be null when that name cannot be resolved. When the user state has no id it throws
    /// instead of returning null.
    /// </summary>
    public static IUser CurrentUser
    {
        get
        {
            var userState = ServiceLocator.ObjectFactory.Create<IUserState>();

            if (userState.GetUserId() != null)
            {
                return GetUser(userState.GetUserId());
            }

            throw new PrincipalNotOfTypeClaimsPrincipalException(
                "Principal was not of type ClaimsPrincipal. This exception can occur, if a timer is started or an event is triggered, before the CompositionRoot is fully initialized. This is not allowed.");
        }
    }

    /// <summary>
    /// With a principal, each user-group OID from the claims is turned into a partner through
    /// GetPartner, which caches it, and the list is built at once; without one, the method falls
    /// back to the partners of CurrentUser.
    /// </summary>
    public static IEnumerable<IPartner> GetAllPartnersEnumOfCurrentUser()
    {
        var userState = ServiceLocator.ObjectFactory.Create<IUserState>();

        if (userState.Principal is not null)
        {
            return userState.GetUserGroups().Select(GetPartner).ToList();
        }

        return CurrentUser?.AllPartner;
    }

    /// <summary>
    /// With a principal, the partner is the folder-access default group, which Login fills with the
    /// chosen partner OID when it was empty; without one, the method uses CurrentUser's partner.
    /// </summary>
    public static IPartner GetPartnerOfCurrentUser()
    {
        var userState = ServiceLocator.ObjectFactory.Create<IUserState>();

        if (userState.Principal is not null)
        {
            return GetPartner(userState.GetFolderAccessDefaultGroupOid(ServiceLocator.ObjectFactory.Create<IColibriLogger>()));
        }

        return CurrentUser?.Partner;
    }

    /// <summary>
    /// Checks the permission against the claims of the principal held by the user state; nothing is
    /// read from the database.
    /// </summary>
    public static bool HasCurrentUserPermission(Permission permission)
    {
        return ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(permission);
    }

    /// <summary>
    /// True as soon as the search returns a first hit; how closely NameFilter must match the name
    /// is decided by the search list.
    /// </summary>
    public static bool IsUserNameUsed(string userName)
    {
        var list = CreateUserSearchItemList();
        list.NameFilter = userName;
        list.Search();

        return list.GetSearchResult().MoveNext();
    }


    /// <summary>
    /// Ignores hits that carry the given OID, so a user who keeps its own name is not reported as a
    /// clash. Example: a search returning only that user's OID gives false, while a search that
    /// also returns a second user gives true.
    /// </summary>
    public static bool IsUserNameUsed(string userName, Guid oid)
    {
        var list = CreateUserSearchItemList();
        list.NameFilter = userName;
        list.Search();

        var itr = list.GetSearchResult();
        while (itr.MoveNext())
        {
            if (itr.Current.OID != oid)
            {
                return true;
            }
        }

        return false;
    }

    #region ####################  RoleCollection  ####################

    /// <summary>
    /// The collection is cached under the fixed AllRolesUid key in the current user's cache. Once
    /// that entry expires, the next call loads the role dataset again.
    /// </summary>
    public static IRoleCollection GetAllRoles()
    {
        var collection = (RoleCollectionImpl) GetFromCache(AllRolesUid);
        if (collection == null)
        {
            collection = new RoleCollectionImpl(SelratiaPersistenceManager.Instance.GetRoleDS());

            PutIntoCache(AllRolesUid, collection);
        }

        return collection;
    }

    /// <summary>
    /// Converts each permission OID found in the current principal's claims into a Permission
    /// through GetPermissionItemByOid, keeping the order of the claims.
    /// </summary>
    public static Permission[] GetAllPermissions()
    {
        var list =
            ServiceLocator.ObjectFactory.Create<IUserState>().Principal.PermissionsFromClaims().ToList();
        var arrayList = new List<Permission>();
        foreach (var o in list)
        {
            arrayList.Add(Permission.GetPermissionItemByOid(o));
        }

        return arrayList.ToArray();
    }

    #endregion


    #region ####################  StandardCollection  ####################

    /// <summary>
    /// Fetches in bulk every sample not yet cached for the current user. The HashSet removes
    /// duplicate OIDs, and a hit in the cache also renews that entry's idle time. Only the misses
    /// are loaded, in a single persistence call, and no call is made when all of them are already
    /// cached. This reads CurrentUserCache directly rather than through GetFromCache, whereas
    /// storing goes through PutIntoCache and so follows UseCache.
    /// </summary>
    public static void LoadSamplesIntoCache(IEnumerable<Guid> sampleOids)
    {
        var cache = CurrentUserCache;

        ISet<Guid> oidsToLoadFromDB = new HashSet<Guid>();

        foreach (var oid in sampleOids)
        {
            var cachedObject = cache.GetObjectFromCache(oid);

            if (cachedObject == null)
            {
                oidsToLoadFromDB.Add(oid);
            }
        }

        if (oidsToLoadFromDB.Count > 0)
        {
            var sampleBO = SelratiaPersistenceManager.Instance.GetSamplesByListOfSampleOIDs(oidsToLoadFromDB);

            // Each loaded row becomes its own SampleImpl over the shared SampleBO and is cached
            // under the row's Sample_OID.
            foreach (var row in sampleBO.Sample)
            {
                var sample = new SampleImpl(sampleBO, row);

                // cache this object
                PutIntoCache(row.Sample_OID, sample);
            }
        }
    }

    #endregion

    #endregion

    #region ####################  Translation ####################

    /// <summary>
    /// Uses the current user's language when there is a user and the default language when
    /// CurrentUser returns null. Because CurrentUser throws when the user state has no id, calling
    /// this before a login throws rather than falling back.
    /// </summary>
    public static string Translate(string text)
    {
        var language = Translation.DefaultLanguage;

        var user = CurrentUser;
        if (user is not null)
        {
            language = user.Language;
        }

        return Translation.Instance.Translate(text, language);
    }

    #endregion

    #region ####################  Standard Methods  ####################

    /// <summary>
    /// The overloads below all delegate to GetStandard and only cast the result; a cast throws
    /// InvalidCastException when the object cached under that OID does not implement the requested
    /// interface.
    /// </summary>
    public static IMasterStandard GetMasterStandard(Guid oid, bool loadIt)
    {
        return (IMasterStandard) GetStandard(oid, loadIt);
    }

    public static IMasterStandard GetMasterStandard(Guid oid)
    {
        return (IMasterStandard) GetStandard(oid);
    }

    public static IDependentStandard GetDependentStandard(Guid oid)
    {
        return (IDependentStandard) GetStandard(oid);
    }

    public static IDependentStandard GetDependentStandard(Guid oid, bool loadIt)
    {
        return (IDependentStandard) GetStandard(oid, loadIt);
    }

    public static IStandard GetStandard(Guid oid)
    {
        return GetStandard(oid, false);
    }

    /// <summary>
    /// On a miss a SampleImpl is created from the OID alone, without checking that the sample
    /// exists, and is cached straight away. The cast to SampleImpl assumes the cache entry under
    /// this OID is a sample, because samples, jobs, folders and users all share one table per user,
    /// keyed only by OID. With loadIt true, LoadSampleBO runs on a cache hit as well as on a fresh
    /// instance.
    /// </summary>
    public static IStandard GetStandard(Guid oid, bool loadIt)
    {
        var sample = (SampleImpl) GetFromCache(oid);

        if (sample == null)
        {
            sample = new SampleImpl(oid);
            PutIntoCache(oid, sample);
        }

        if (loadIt)
        {
            sample.LoadSampleBO();
        }

        return sample;
    }

    #endregion

    #region ####################  Substrate Methods  ####################

    public static ISubstrate GetSubstrate(Guid oid)
    {
        return (ISubstrate) GetStandard(oid);
    }

    public static ISubstrate GetSubstrate(Guid oid, bool loadIt)
    {
        return (ISubstrate) GetStandard(oid, loadIt);
    }

    #endregion

    #region ####################  Design Methods  ####################

    public static IDesign GetDesign(Guid designOid)
    {
        return GetDesign(designOid, false);
    }

    /// <summary>
    /// With reload true the cached copy is ignored, but a design found in the database still
    /// replaces the cache entry. When no design row exists the method returns null and caches
    /// nothing, so later calls query the database again.
    /// </summary>
    public static IDesign GetDesign(Guid designOid, bool reload)
    {
        DesignImpl design = null;
        if (!reload)
        {
            design = (DesignImpl) GetFromCache(designOid);
        }

        if (design == null)
        {
            var designDs = SelratiaPersistenceManager.Instance.GetDesign(designOid);
            if (designDs.Design.Count > 0)
            {
                design = new DesignImpl(designDs.Design[0]);
                PutIntoCache(designOid, design);
            }
        }

        return design;
    }

    /// <summary>
    /// Not cached: each call loads the design for the job's OID and wraps only the first row
    /// returned.
    /// </summary>
    public static IDesign GetDesignByJob(IJob job)
    {
        var designDs = SelratiaPersistenceManager.Instance.GetDesignByJobOID(job.OID);

        if (designDs.Design.Count > 0)
        {
            return new DesignImpl(designDs.Design[0]);
        }

        return null;
    }

    #endregion

    #region ####################  ReportSettings Methods  ####################

    /// <summary>
    /// Direct pass-through to the persistence manager; the result is not cached.
    /// </summary>
    public static ReportSettingsBO GetReportSettingsByFolder(Guid folderOid)
    {
        return SelratiaPersistenceManager.Instance.GetReportSettingsByFolderOID(folderOid);
    }

    #endregion

    #region ####################  Sample  ####################

    /// <summary>
    /// The cast to ResultImpl is needed to reach ResultBO, so any other IResult implementation
    /// throws InvalidCastException. Each sample returned replaces whatever was cached under its
    /// OID.
    /// </summary>
    public static List<ISample> GetSamplesByResult(IResult result)
    {
        var sampleList = SampleImpl.CreateSamples(SelratiaPersistenceManager.Instance.GetSampleDSByResultDS(((ResultImpl) result).ResultBO));
        foreach(var sample in sampleList)
        {
            PutIntoCache(sample.OID, sample);
        }

        return sampleList;
    }

    #endregion ####################  Sample  ####################

    #region ####################  Brand Methods  ####################

    public static IBrand GetBrand(Guid oid)
    {
        return GetBrand(oid, false);
    }

    /// <summary>
    /// With reload true the cache is not read. A brand whose BrandRow comes back null counts as
    /// missing, so null is returned and nothing is cached.
    /// </summary>
    public static IBrand GetBrand(Guid oid, bool reload)
    {
        BrandImpl brandItem = null;
        if (!reload)
        {
            brandItem = (BrandImpl) GetFromCache(oid);
        }

        if (brandItem == null)
        {
            brandItem = new BrandImpl(oid);
            if (brandItem.BrandRow == null)
            {
                return null;
            }

            PutIntoCache(oid, brandItem);
        }

        return brandItem;
    }

    #endregion

    #region ####################  Folder Methods  ####################

    /// <summary>
    /// A cached folder is returned whatever propertiesTableType is asked for, because the argument
    /// only counts when the folder is built. Returns null when no folder row exists for the OID,
    /// and CreateFolder decides the concrete class from the row's folder type.
    /// </summary>
    public static IFolder GetFolder(Guid folderOid, CustomPropertiesType propertiesTableType)
    {
        var folder = (IFolder) GetFromCache(folderOid);

        if (folder is null)
        {
            var folderBO = SelratiaPersistenceManager.Instance.GetFolderBO(FolderType.Unknown, folderOid);

            if (folderBO.Folder.Count == 0)
            {
                return null;
            }

            folder = CreateFolder(folderBO, folderBO.Folder.FindByFolder_OID(folderOid),
                propertiesTableType);

            PutIntoCache(folderOid, folder);
        }

        return folder;
    }

    /// <summary>
    /// Returns null for an empty path; otherwise the walk starts at the top level, marked by
    /// Guid.Empty as parent.
    /// </summary>
    public static IFolder CreatePath(FolderType folderType, IList<string> path)
    {
        if (path.Count == 0)
        {
            return null;
        }

        return CreateSubPath(Guid.Empty, folderType, path);
    }

    /// <summary>
    /// Public entry point starting at index 0; an empty subPath throws ArgumentOutOfRangeException
    /// when path[0] is read, because only CreatePath checks for that case.
    /// </summary>
    public static IFolder CreateSubPath(Guid parentFolderOid, FolderType folderType, IList<string> subPath)
    {
        return CreateSubPath(parentFolderOid, folderType, subPath, 0);
    }

    /// <summary>
    /// Follows existing folders level by level, matching names exactly, and creates and saves every
    /// level from the first one that is missing. Example: for ["A","B","C"] where only A exists, A
    /// is found, the recursion at index 1 finds no B, and the loop below creates B under A and then
    /// C under B, returning C. When every name already exists, the deepest existing folder is
    /// returned and nothing is saved.
    /// </summary>
    private static IFolder CreateSubPath(Guid parentOid, FolderType folderType, IList<string> path,
        int index)
    {
        var folderCollection = new FolderCollectionImpl(folderType, parentOid);

        var name = path[index];

        var enumerator = folderCollection.GetFolderEnum();

        while (enumerator.MoveNext())
        {
            // The first child with a matching name wins; other children with the same name are
            // never looked at.
            if (enumerator.Current.Name == name)
            {
                if (index + 1 == path.Count)
                {
                    return enumerator.Current;
                }

                // The pre-increment passes index + 1 to the call; the local index is not used
                // again after it.
                return CreateSubPath(enumerator.Current.OID, folderType, path, ++index);
            }
        }

        // From here on nothing exists at this level or below, so each pass creates one folder,
        // saves it at once and moves one level down until the last name has been handled.
        while (true)
        {
            var folder =
                (FolderWithTypeImpl)
                CreateFolder(folderType, CustomPropertiesType.NONE);

            // Guid.Empty stands for the top level, so the new folder is placed under the root
            // folder of its folder type.
            if (parentOid != Guid.Empty)
            {
                folder.ParentFolder_OID = parentOid;
            }
            else
            {
                folder.ParentFolder_OID = folderType.RootFolderOid;
            }

            folder.Name = name;
            // Called after ParentFolder_OID has been assigned and before Save, so the new folder
            // is saved already carrying the access entries taken from its parent.
            folder.AddFolderAccessFromParentFolder();
            folder.Save();

            if (index + 1 == path.Count)
            {
                return folder;
            }

            // The saved folder's OID becomes the parent for the next name.
            parentOid = folder.OID;
            name = path[++index];
        }
    }

    public static IFolder GetBackingImportFolder()
    {
        return GetBackingImportFolder(null);
    }

    /// <summary>
    /// Looks for a top-level backing folder named after the IMPORT literal and, when one is found,
    /// returns a new wrapper around it without caching it. Otherwise the folder is created under
    /// the backing root, given its parent's access entries and saved through FolderDO. The save
    /// joins the caller's transaction when one is given and uses its own save otherwise.
    /// </summary>
    public static IFolder GetBackingImportFolder(IClassicTransaction classicTransaction)
    {
        var name = LiteralsResx.IMPORT;
        var folderType = FolderType.Backing;
        var folderBO = SelratiaPersistenceManager.Instance.GetFolderBO(folderType, Guid.Empty);

        // Compares names exactly with the literal, so a folder stored under a different spelling
        // of the literal is not found and a second one would be created.
        for (var i = 0; i < folderBO.Folder.Count; i++)
        {
            if (folderBO.Folder[i].Name == name)
            {
                return new FolderWithTypeImpl(folderType, folderBO,
                    folderBO.Folder.FindByFolder_OID(folderBO.Folder[i].Folder_OID),
                    CustomPropertiesType.NONE);
            }
        }

        var folder =
            (FolderWithTypeImpl)
            CreateFolder(folderType, CustomPropertiesType.NONE);

        folder.ParentFolder_OID = folderType.RootFolderOid;
        folder.Name = name;
        folder.AddFolderAccessFromParentFolder();
        using (var folderDO = new FolderDO())
        {
            if (classicTransaction is null)
            {
                folderDO.SaveFolders(folder.FolderBO);
            }
            else
            {
                // The transaction is passed by ref; the FolderDO is disposed by the using block in
                // both branches.
                folderDO.SaveFolders(folder.FolderBO, ref classicTransaction);
            }
        }

        return folder;
    }

    #endregion

    #region ####################  Job Methods  ####################

    public static IJob GetJob(Guid oid)
    {
        return GetJob(oid, false);
    }

    /// <summary>
    /// With reload true the cache is not read. On a miss the job is loaded when it exists and
    /// otherwise built from its OID alone, and in both cases it is cached. On a hit a JobImpl is
    /// returned as is. A FolderWithTypeImpl cached under the same OID, for example by GetFolder, is
    /// wrapped in a new, uncached JobImpl over the same BO and row. Any other cached type yields
    /// null.
    /// </summary>
    public static IJob GetJob(Guid oid, bool reload)
    {
        JobImpl job;
        object itemInCache = null;

        if (!reload)
        {
            itemInCache = GetFromCache(oid);
        }

        if (itemInCache == null)
        {
            job = (GetJobIfExists(oid) as JobImpl) ?? new JobImpl(oid);
            PutIntoCache(oid, job);
        }
        else
        {
            job = itemInCache as JobImpl;
            if (job == null)
            {
                if (itemInCache is FolderWithTypeImpl folderImpl)
                {
                    job = new JobImpl(folderImpl.FolderBO, folderImpl.FolderRow);
                }
            }
        }

        return job;
    }

    /// <summary>
    /// Looks in the cache, then in the database, and only then creates the template under its fixed
    /// OID. A created template is saved before it is cached. When creating or saving throws, null
    /// is returned and nothing is cached, so the next call tries again.
    /// </summary>
    public static IJob GetDefaultJobTemplate()
    {
        var job = (IJob) GetFromCache(DEFAULT_ITEMS.DEFAULT_QC_TEMPLATE_OID);
        if (job != null)
        {
            return job;
        }

        job = GetJobIfExists(DEFAULT_ITEMS.DEFAULT_QC_TEMPLATE_OID);
        if (job == null)
        {
            try
            {
                var folderBo = new FolderBO();
                var folder = folderBo.AddFolderRow((int)FolderType.QcTemplate);
                // The ID is left null; the row is identified by the fixed Folder_OID set next.
                folder.SetIDNull();
                folder.Folder_OID = DEFAULT_ITEMS.DEFAULT_QC_TEMPLATE_OID;
                folder.Name = GetDefaultName();
                job = new JobImpl(folderBo, folder);

                job.OmitPostMeasureWindow = true;

                // init result strategy
                job.ResultStrategyAttribute = ResultStrategy.RESULT_STRATEGY_ALL;

                job.Save();
            }
            catch (Exception)
            {
                return null;
            }
        }

        PutIntoCache(DEFAULT_ITEMS.DEFAULT_QC_TEMPLATE_OID, job);
        return job;
    }

    /// <summary>
    /// Returns the default template's blob dataset and seeds it when it is empty. A missing
    /// template or any exception gives a new, empty BlobQCJobDS that is not saved.
    /// </summary>
    public static BlobQCJobDS GetDefaultBlobQCJobDS()
    {
        try
        {
            var job = GetDefaultJobTemplate();

            if (job == null)
            {
                return new BlobQCJobDS();
            }
            var blobQCJobDS = job.BlobQCJobDS;

            if (blobQCJobDS.Blob.Count == 0)
            {
                // The values are positional arguments of the generated AddBlobRow method, so
                // changing one means counting its position in that signature.
                blobQCJobDS.Blob.AddBlobRow(
                    1,
                    "CIELab",
                    1,
                    false,
                    0,
                    1,
                    1,
                    1,
                    1,
                    1,
                    1,
                    1,
                    1,
                    550,
                    StdIlluminant.A.ToString(),
                    StdIlluminant.F11.ToString(),
                    "L,a,b",
                    StdIlluminant.A.ToString(),
                    StdIlluminant.F11.ToString(),
                    string.Empty,
                    string.Empty,
                    0,
                    false,
                    false,
                    string.Empty,
                    string.Empty,
                    false,
                    string.Empty,
                    false,
                    "StatusT",
                    true,
                    true,
                    true,
                    true,
                    false);
                // Seeds the tab attributes with the listed column names; the template is saved
                // only after both rows are added.
                blobQCJobDS.TabAttributes.AddTabAttributesRow(0, "L,a,b,C,h,dE", true, true);
                job.Save();
            }

            return blobQCJobDS;
        }
        catch (Exception)
        {
            return new BlobQCJobDS();
        }
    }

    /// <summary>
    /// Returns the folder with the fixed CNW substrates OID, creating it as a backing folder when
    /// it is missing. A new folder gets every partner of the built-in administrator as a member and
    /// is saved. Exceptions while adding partners are swallowed, so the folder is still saved,
    /// possibly with fewer partners. Neither branch caches the result.
    /// </summary>
    public static IFolder GetDefaultCnwSubstratesFolder()
    {
        var folder = GetFolderIfExists(DEFAULT_ITEMS.DEFAULT_CNW_SUBSTRATES_FOLDER_OID);
        if (folder == null)
        {
            var folderBO = new FolderBO();
            var row = folderBO.AddFolderRow((int)FolderType.Backing);
            row.SetIDNull();
            row.Folder_OID = DEFAULT_ITEMS.DEFAULT_CNW_SUBSTRATES_FOLDER_OID;
            row.Name = Literals.Instance.GetLiteral("CNW_SUBSTRATES");
            folder = new FolderWithTypeImpl(FolderType.Backing, folderBO, row, CustomPropertiesType.NONE);

            var colibriUser = GetUser(COLIBRI_USER.BuiltInAdministrator);
            try
            {
                if (colibriUser != null)
                {
                    foreach (var partner in colibriUser.AllPartner)
                    {
                        folder.AddPartner(partner, PARTNER_FOLDER_TYPE.MEMBER);
                    }
                }
            }
            catch
            {
                // ignored
            }

            folder.Save();
        }

        return folder;
    }

    /// <summary>
    /// Same create-if-missing steps as the substrates folder, with the standard folder type, its
    /// own fixed OID and the CNW_STANDARDS literal as name.
    /// </summary>
    public static IFolder GetDefaultCnwStandardFolder()
    {
        var folder = GetFolderIfExists(DEFAULT_ITEMS.DEFAULT_CNW_STANDARD_FOLDER_OID);

        if (folder == null)
        {
            var folderBO = new FolderBO();
            var row = folderBO.AddFolderRow((int)FolderType.Standard);
            row.SetIDNull();
            row.Folder_OID = DEFAULT_ITEMS.DEFAULT_CNW_STANDARD_FOLDER_OID;
            row.Name = Literals.Instance.GetLiteral("CNW_STANDARDS");
            folder = new FolderWithTypeImpl(FolderType.Standard, folderBO, row, CustomPropertiesType.NONE);
            var colibriUser = GetUser(COLIBRI_USER.BuiltInAdministrator);
            try
            {
                if (colibriUser != null)
                {
                    foreach (var partner in colibriUser.AllPartner)
                    {
                        folder.AddPartner(partner, PARTNER_FOLDER_TYPE.MEMBER);
                    }
                }
            }
            catch
            {
                // ignored
            }

            folder.Save();
        }

        return folder;
    }

    /// <summary>
    /// Same create-if-missing steps again, but the recipes folder is created with the Result folder
    /// type.
    /// </summary>
    public static IFolder GetDefaultCnwRecipeFolder()
    {
        var folder = GetFolderIfExists(DEFAULT_ITEMS.DEFAULT_CNW_RECIPES_FOLDER_OID);

        if (folder == null)
        {
            var folderBO = new FolderBO();
            var row = folderBO.AddFolderRow((int)FolderType.Result);
            row.SetIDNull();
            row.Folder_OID = DEFAULT_ITEMS.DEFAULT_CNW_RECIPES_FOLDER_OID;
            row.Name = Literals.Instance.GetLiteral("CNW_RECIPES");
            folder = new FolderWithTypeImpl(FolderType.Result, folderBO, row, CustomPropertiesType.NONE);

            var colibriUser = GetUser(COLIBRI_USER.BuiltInAdministrator);
            try
            {
                if (colibriUser != null)
                {
                    foreach (var partner in colibriUser.AllPartner)
                    {
                        folder.AddPartner(partner, PARTNER_FOLDER_TYPE.MEMBER);
                    }
                }
            }
            catch
            {
                // ignored
            }

            folder.Save();
        }

        return folder;
    }

    /// <summary>
    /// Localized literal used as the name of the default job template and of the default standard.
    /// </summary>
    private static string GetDefaultName()
    {
        return Literals.Instance.GetLiteral("DEFAULT");
    }

    /// <summary>
    /// Cache first, then database, then creation under the fixed default OID. The created standard
    /// is a dependent standard whose row gets the fixed OID and is saved under the default name.
    /// </summary>
    public static IStandard GetDefaultStandard()
    {
        var result = (SampleImpl) GetFromCache(DEFAULT_ITEMS.DEFAULT_STANDARD_OID);
        if (result != null)
        {
            return result;
        }

        result = (SampleImpl) GetSampleIfExists(DEFAULT_ITEMS.DEFAULT_STANDARD_OID);
        if (result == null)
        {
            result = (SampleImpl) CreateDependentStandard();
            result.SampleBO.Sample[0].Sample_OID = DEFAULT_ITEMS.DEFAULT_STANDARD_OID;
            // A new wrapper is built over the same SampleBO after the row's OID has been changed,
            // so the object named and saved is built over the row that already carries the fixed
            // OID.
            result = new SampleImpl(result.SampleBO);
            result.Name = GetDefaultName();
            result.Save();
        }

        PutIntoCache(DEFAULT_ITEMS.DEFAULT_STANDARD_OID, result);
        return result;
    }

    /// <summary>
    /// Only the first limit of the default standard is examined; it is returned when it has filled
    /// attributes in the group, and otherwise null, even if a later limit would qualify.
    /// </summary>
    public static ILimit GetDefaultStandardLimit(AttributeGroup attributeGroup)
    {
        var itr = GetDefaultStandard().LimitEnum;

        if (itr.MoveNext())
        {
            var limit = itr.Current;

            if (LimitAttribute.HasFilledAttributesInGroup(attributeGroup, limit))
            {
                return limit;
            }
        }

        return null;
    }

    #endregion

    #region ####################  Partner  ####################

    /// <summary>
    /// Like GetStandard, a miss creates a PartnerImpl from the OID without checking that it exists
    /// and caches it.
    /// </summary>
    public static IPartner GetPartner(Guid oid)
    {
        var partner = (PartnerImpl) GetFromCache(oid);

        if (partner == null)
        {
            partner = new PartnerImpl(oid);

            PutIntoCache(oid, partner);
        }

        return partner;
    }


    #endregion

    #region ####################  Recipe  ####################

    /// <summary>
    /// Each call wraps the cached dependent standard in a new SolidRecipeImpl; the recipe itself is
    /// not cached.
    /// </summary>
    public static IRecipe GetRecipe(Guid sampleOid)
    {
        return new SolidRecipeImpl(GetDependentStandard(sampleOid));
    }

    /// <summary>
    /// The cast holds because GetRecipe always builds a SolidRecipeImpl.
    /// </summary>
    public static IRecipeIngredient GetRecipeIngredient(Guid sampleOid, Guid recipeIngredientOid)
    {
        return new RecipeIngredientImpl((SolidRecipeImpl) GetRecipe(sampleOid), recipeIngredientOid);
    }

    /// <summary>
    /// Uses only the first result found for the physical sample, and returns null when there is
    /// none.
    /// </summary>
    public static IRecipeResult GetRecipeResultByPhysicalSample(Guid physicalSampleOid)
    {
        var resultDS = SelratiaPersistenceManager.Instance.GetResultDSByPhysicalSample(physicalSampleOid);
        if (resultDS.Result.Count == 0)
        {
            return null;
        }
        return new RecipeResultImpl(new ResultBO(resultDS), resultDS.Result[0].Result_OID);
    }

    #endregion

    #region ####################  Limit  ####################

    /// <summary>
    /// Not cached. When the sample is cached, the limit is built over that sample's own BO row, so
    /// it shares the sample's in-memory data; otherwise LimitImpl gets only the two OIDs.
    /// </summary>
    public static ILimit GetLimit(Guid sampleOid, Guid limitOid)
    {
        var sample = (SampleImpl) GetFromCache(sampleOid);

        if (sample == null)
        {
            return new LimitImpl(sampleOid, limitOid);
        }

        return new LimitImpl(sample,
            sample.SampleBO.Sample_Limits.FindBySample_Limits_OID(limitOid));
    }

    #endregion

    #region ####################  User Method  ####################

    /// <summary>
    /// Cache first; on a miss a UserImpl is created from the OID and is cached whether or not its
    /// row could be loaded.
    /// </summary>
    public static IUser GetUser(Guid oid)
    {
        var user = (UserImpl) GetFromCache(oid);

        if (user == null)
        {
            user = new UserImpl(oid);

            try
            {
                // not so nice
                _ = user.ColibriUserRow;
            }
            catch (Exception)
            {
                // cache not in sync
                // e.g. a user might have been deleted from a partner's database
                // however, this user's admin might still be logged in
                // we might end up here because the admin's database is a local replication coming
                // from the partner's database thus still containing the user
                // next time a user of this partner tries to log in, we will end up with some user in the cache
                // but the principal setting here will not be performed anymore
                // so we have to make sure that the user session is still valid from the principal, so we check
                // the user's oid
                var userState = ServiceLocator.ObjectFactory.Create<IUserState>();

                // Rebuilds the user from the claims only when the missing user is the one logged
                // in; for any other OID the instance whose row failed to load is cached as it is.
                if (userState.Principal is not null &&
                    userState.GetUserOid() != Guid.Empty && userState.GetUserOid() == oid)
                {
                    var ds = new ColibriUserDS();

                    // The user id from the claims fills both the name and the login columns; the
                    // other columns stay null.
                    var userRow = ds.ColibriUser.AddColibriUserRow(oid, userState.GetUserId(), null,
                        null, userState.GetUserId(), null, false);
                    // One link row per user group in the claims, each with a new sequential GUID
                    // as key.
                    foreach (var userGroupOid in userState.GetUserGroups())
                    {
                        ds.ColibriUserGroup_User.AddColibriUserGroup_UserRow(
                            SequentialGuidCreator.NewGuid(), userGroupOid, userRow);
                    }

                    // AcceptChanges marks the synthesized rows as Unchanged, so the dataset does
                    // not hold them as pending inserts.
                    ds.AcceptChanges();

                    user = new UserImpl(ds, userRow);

                    lock (UserOidTable)
                    {
                        UserOidTable[user.Name.ToLower()] = user.OID;
                    }
                }
            }

            PutIntoCache(oid, user);
        }

        return user;
    }

    /// <summary>
    /// Returns null for a null name. Otherwise the name is lower-cased and resolved through the
    /// name table, then the database, then the current principal, and the OID found is stored in
    /// the table before the user is loaded by OID.
    /// </summary>
    public static IUser GetUser(string userName)
    {
        if (userName is null)
        {
            return null;
        }

        var userNameLower = userName.ToLower();

        lock (UserOidTable)
        {
            if (UserOidTable.TryGetValue(userNameLower, out var guid))
            {
                // Monitor locks are re-entrant, so GetUser(Guid) can lock UserOidTable again on
                // this thread while the lock is still held.
                return GetUser(guid);
            }
        }

        // The database lookup receives the lower-cased name.
        var userOid = SelratiaPersistenceManager.Instance.GetSelratiaUserOIDByUserName(userNameLower);

        if (userOid == Guid.Empty)
        {
            var userState = ServiceLocator.ObjectFactory.Create<IUserState>();

            var claimsPrincipal = userState.Principal;

            if (claimsPrincipal is not null)

            {
                // Falls back to the principal only when its identity name equals the lower-cased
                // name exactly. Example: a lookup for "Admin" becomes "admin" and matches an
                // identity named "admin", but not one named "Admin".
                if (claimsPrincipal.Identity?.Name == userNameLower)
                {
                    if (userState.GetUserOid() != Guid.Empty)
                    {
                        userOid = userState.GetUserOid();
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        // Stores the mapping, including an OID taken from the principal, so the next lookup of
        // this name skips the database.
        lock (UserOidTable)
        {
            UserOidTable[userNameLower] = userOid;
        }

        return GetUser(userOid);
    }

    #endregion

    #region ####################  Ingredient  ####################

    /// <summary>
    /// Same cache-or-create pattern as GetPartner, with no existence check on a miss.
    /// </summary>
    public static IIngredient GetIngredient(Guid oid)
    {
        var ingredient = (IngredientImpl) GetFromCache(oid);

        if (ingredient == null)
        {
            ingredient = new IngredientImpl(oid);
            PutIntoCache(oid, ingredient);
        }

        return ingredient;
    }

    /// <summary>
    /// Instance method that loads the whole role dataset on each call and does not cache it; for an
    /// unknown OID FindByRole_OID gives null, and that null row is passed to RoleImpl.
    /// </summary>
    public IRole GetRole(Guid oid)
    {
        var ds = SelratiaPersistenceManager.Instance.GetRoleDS();
        return new RoleImpl(ds, ds.Role.FindByRole_OID(oid));
    }

    #endregion

    #region ####################  Create Method  ####################

    #region ####################  SearchItemLists  ####################

    /// <summary>
    /// These factories each return a new, empty search list; callers set filters and call Search
    /// before reading results.
    /// </summary>
    public static IUserSearchItemList CreateUserSearchItemList()
    {
        return new UserSearchItemListImpl();
    }

    public static ISubstrateSearchItemList CreateSubstrateSearchItemList()
    {
        return new SubstrateSearchItemListImpl();
    }

    public static IPartnerSearchItemList CreatePartnerSearchItemList()
    {
        return new PartnerSearchItemListImpl();
    }

    public static IMasterStandardSearchItemList CreateMasterStandardSearchItemList()
    {
        return new MasterStandardSearchItemListImpl();
    }

    public static IStandardSearchItemList CreateStandardSearchItemList()
    {
        return new StandardSearchItemListImpl();
    }

    public static IDependentStandardSearchItemList CreateDependentStandardSearchItemList()
    {
        return new DependentStandardSearchItemListImpl();
    }

    public static IJobSearchItemList CreateJobSearchItemList()
    {
        return new JobSearchItemListImpl();
    }

    public static IBrandSearchItemList CreateBrandSearchItemList()
    {
        return new BrandSearchItemListImpl();
    }

    #endregion //SearchItemLists

    #region ####################  Standard  ####################

    /// <summary>
    /// for standard collection client
    /// </summary>
    public static IMasterStandard CreateMasterStandard()
    {
        // A new SampleBO with one empty standard row, marked IsNew and using the STANDARD
        // custom-property table; it is not cached until someone puts it there, for example after
        // saving.
        var sampleBO = new SampleBO();
        var row = sampleBO.AddEmptySampleRow(SAMPLE_TYPE.Standard);
        return new SampleImpl(sampleBO, row)
        {
            IsNew = true,
            CustomPropertyTableType = CustomPropertiesType.STANDARD
        };
    }

    /// <summary>
    /// for qc element client
    /// </summary>
    public static IStandard CreateJobLimitHolder()
    {
        // Same steps with the job-limit-holder row type; no custom-property table type is set
        // here.
        var sampleBO = new SampleBO();
        var row = sampleBO.AddEmptySampleRow(SAMPLE_TYPE.JobLimitHolder);
        return new SampleImpl(sampleBO, row)
            { IsNew = true };
    }

    /// <summary>
    /// Only the text after the first '|' is read, as compressed XML, and anything after a second
    /// '|' is ignored; with no '|' at all the method returns null. Example: "head|payload|rest"
    /// imports "payload". Store(true) is called before the samples are read.
    /// </summary>
    public static IList<ISample> ImportFromClipboard(string sampleString)
    {
        var result = sampleString.Split('|');

        if (result.Length < 2)
        {
            return null;
        }

        var export = new ExportSamples();
        export.SetCompressedXml(result[1], null);
        export.Store(true);

        return export.Samples;
    }

    /// <summary>
    /// Uses CalibrationSampleBO instead of SampleBO, with the calibration row type and the STANDARD
    /// property table.
    /// </summary>
    public static SampleImpl CreateCalibrationSample()
    {
        var sampleBO = new CalibrationSampleBO();
        var row = sampleBO.AddEmptySampleRow(SAMPLE_TYPE.Calibration);
        return new SampleImpl(sampleBO, row) { IsNew = true, CustomPropertyTableType = CustomPropertiesType.STANDARD };
    }


    /// <summary>
    /// Builds the same object as CreateMasterStandard, with the same row type and property table;
    /// the two differ only in the interface returned.
    /// </summary>
    public static IDependentStandard CreateDependentStandard()
    {
        var sampleBO = new SampleBO();
        var row = sampleBO.AddEmptySampleRow(SAMPLE_TYPE.Standard);
        return new SampleImpl(sampleBO, row)
        {
            IsNew = true,
            CustomPropertyTableType = CustomPropertiesType.STANDARD
        };
    }

    /// <summary>
    /// A real (physical) sample row, marked IsNew, with no custom-property table type set.
    /// </summary>
    public static ISample CreatePhysicalSample()
    {
        var sampleBO = new SampleBO();
        var row = sampleBO.AddEmptySampleRow(SAMPLE_TYPE.Real);
        return new SampleImpl(sampleBO, row) { IsNew = true };
    }

    /// <summary>
    /// A null standard gives a plain physical sample. Otherwise concentration, thickness, metallic
    /// flag and colorimetry sample type are copied, the name is cleared, and creation and
    /// expiration dates are both set to the same local time.
    /// </summary>
    public static ISample CreatePhysicalSampleFromStandard(IStandard standard)
    {
        if (standard is null)
        {
            return CreatePhysicalSample();
        }

        var physicalSample = (SampleImpl) CreatePhysicalSample();

        physicalSample.Concentration = standard.Concentration;
        physicalSample.Thickness = standard.Thickness;
        physicalSample.Metallic = standard.Metallic;
        physicalSample.ColorimetrySampleTypeAttribute = standard.ColorimetrySampleTypeAttribute;
        physicalSample.SampleRow.Name = "";
        physicalSample.SampleRow.SampleType = (int)SAMPLE_TYPE.Real;

        var now = DateTime.Now;
        physicalSample.SampleRow.CreationDate = now;
        physicalSample.SampleRow.ExpirationDate = now;

        return physicalSample;
    }

    #endregion

    #region ####################  Substrate  ####################

    /// <summary>
    /// Substrate row with the SUBSTRATE property table.
    /// </summary>
    public static ISubstrate CreateSubstrate()
    {
        var sampleBO = new SampleBO();
        var row = sampleBO.AddEmptySampleRow(SAMPLE_TYPE.SUBSTRATE);
        return new SampleImpl(sampleBO, row)
        {
            IsNew = true,
            CustomPropertyTableType = CustomPropertiesType.SUBSTRATE
        };
    }

    #endregion

    #region ####################  CalibrationSubstrate  ####################

    /// <summary>
    /// Calibration substrate row, also using the SUBSTRATE property table.
    /// </summary>
    public static ISubstrate CreateCalibrationSubstrate()
    {
        var sampleBO = new SampleBO();
        var row = sampleBO.AddEmptySampleRow(SAMPLE_TYPE.CALIBRATION_SUBSTRATE);
        return new SampleImpl(sampleBO, row)
        {
            IsNew = true,
            CustomPropertyTableType = CustomPropertiesType.SUBSTRATE
        };
    }

    #endregion

    /// <summary>
    /// Instance method; returns null when the BO holds no sample row, and otherwise wraps the BO as
    /// a whole.
    /// </summary>
    public ISample CreateSample(SampleBO sampleBo)
    {
        if (sampleBo.Sample.Count >= 1)
        {
            return new SampleImpl(sampleBo);
        }

        return null;
    }

    #region  ####################  Folder Methods  ####################

    /// <summary>
    /// Picks the class from the row's folder type: QcJob rows become JobImpl, QcTemplate rows get
    /// the JOB property table whatever was asked for, and every other type uses the given table
    /// type.
    /// </summary>
    public static FolderImpl CreateFolder(FolderBO folderBo, FolderDS.FolderRow folderRow,
        CustomPropertiesType propertiesTableType)
    {
        var folderType = FolderType.GetFolderType(folderRow.FolderType);

        if (folderType == FolderType.QcJob)
        {
            return new JobImpl(folderBo, folderRow);
        }

        if (folderType == FolderType.QcTemplate)
        {
            return new FolderWithTypeImpl(folderType, folderBo, folderRow, CustomPropertiesType.JOB);
        }

        return new FolderWithTypeImpl(folderType, folderBo, folderRow, propertiesTableType);
    }

    /// <summary>
    /// Adds one row of the given type with a null ID to a new FolderBO and marks the folder as new;
    /// the caller sets parent and name and saves it.
    /// </summary>
    public static IFolder CreateFolder(FolderType folderType, CustomPropertiesType propertyTableType)
    {
        var folderBo = new FolderBO();
        var row = folderBo.AddFolderRow((int)folderType);
        row.SetIDNull();
        var folder = CreateFolder(folderBo, row, propertyTableType);
        folder.IsNew = true;
        return folder;
    }

    #endregion

    #region ####################  Brand Methods  ####################

    /// <summary>
    /// The row gets a new sequential OID, the current user id as both creator and modifier, and UTC
    /// now for both timestamps. Folder_OID and ID are then set to null, so the Guid.Empty passed
    /// for the folder does not remain.
    /// </summary>
    public static IBrand CreateBrand()
    {
        var brandBo = new BrandBO();
        var userId = ServiceLocator.ObjectFactory.Create<IUserState>().GetUserId();
        var row = brandBo.Brand.AddBrandRow(SequentialGuidCreator.NewGuid(), Guid.Empty, "", "",
            DateTime.UtcNow, userId, DateTime.UtcNow, userId, "", 0);
        row.SetFolder_OIDNull();
        row.SetIDNull();

        return new BrandImpl(row);
    }

    #endregion

    #region ####################  Job Methods  ####################

    public static IJob CreateJob()
    {
        return CreateJob(true);
    }

    /// <summary>
    /// A new QC job using the RESULT_STRATEGY_LAST strategy; with setJobOwner the current user's
    /// partner becomes the job owner, if there is one.
    /// </summary>
    public static IJob CreateJob(bool setJobOwner)
    {
        var folderBo = new FolderBO();
        var folder = folderBo.AddFolderRow((int)FolderType.QcJob);
        folder.SetIDNull();

        var job = new JobImpl(folderBo, folder)
        {
            IsNew = true, ResultStrategyAttribute = ResultStrategy.RESULT_STRATEGY_LAST
        };

        if (setJobOwner)
        {
            InitFolderPartner(job, PARTNER_FOLDER_TYPE.JobOwner);
        }

        return job;
    }

    /// <summary>
    /// Adds nothing when the current user has no partner. Without a principal,
    /// GetPartnerOfCurrentUser goes through CurrentUser, which throws when the user state has no
    /// id.
    /// </summary>
    private static void InitFolderPartner(IFolder folder, PARTNER_FOLDER_TYPE type)
    {
        var partner = GetPartnerOfCurrentUser();

        if (partner is not null)
        {
            folder.AddPartner(partner, type);
        }
    }

    /// <summary>
    /// Like CreateJob with an owner, but with the QcTemplate folder type.
    /// </summary>
    public static IJob CreateJobTemplate()
    {
        var folderBo = new FolderBO();
        var folder = folderBo.AddFolderRow((int)FolderType.QcTemplate);
        folder.SetIDNull();
        var bo = new JobImpl(folderBo, folder)
            { IsNew = true, ResultStrategyAttribute = ResultStrategy.RESULT_STRATEGY_LAST };
        InitFolderPartner(bo, PARTNER_FOLDER_TYPE.JobOwner);
        return bo;
    }

    #endregion

    #region ####################  Partner  ####################

    /// <summary>
    /// The row is added and then fetched again by its new OID so its ID can be set to null before
    /// it is wrapped.
    /// </summary>
    public static IPartner CreatePartner()
    {
        var userGroupDs = new UserGroupDS();
        var oid = SequentialGuidCreator.NewGuid();
        userGroupDs.ColibriUserGroup.AddColibriUserGroupRow(oid, "", "", "", "", (int)COLIBRIUSERGROUP_TYPE.PARTNER, 0, // 0 new partner
            "");
        userGroupDs.ColibriUserGroup.FindByColibriUserGroup_OID(oid).SetIDNull();

        return new PartnerImpl(userGroupDs, userGroupDs.ColibriUserGroup.FindByColibriUserGroup_OID(oid));
    }

    /// <summary>
    /// Same as CreatePartner except that the group type is DEFAULT instead of PARTNER.
    /// </summary>
    public static IPartner CreateUserGroupPartner()
    {
        var userGroupDs = new UserGroupDS();
        var oid = SequentialGuidCreator.NewGuid();
        userGroupDs.ColibriUserGroup.AddColibriUserGroupRow(oid, "", "", "", "", (int)COLIBRIUSERGROUP_TYPE.DEFAULT, 0, // 0 new partner
            "");
        userGroupDs.ColibriUserGroup.FindByColibriUserGroup_OID(oid).SetIDNull();

        return new PartnerImpl(userGroupDs, userGroupDs.ColibriUserGroup.FindByColibriUserGroup_OID(oid));
    }

    #endregion

    #region ####################  User  ####################

    /// <summary>
    /// A user row with a new sequential OID and empty strings for the text columns, marked IsNew.
    /// </summary>
    public static IUser CreateUser()
    {
        var ds = new ColibriUserDS();
        var oid = SequentialGuidCreator.NewGuid();
        ds.ColibriUser.AddColibriUserRow(oid, "", "", "", "", "", false);
        return new UserImpl(ds, ds.ColibriUser.FindByColibriUser_OID(oid)) { IsNew = true };
    }

    #endregion

    #region ####################  IlluminantObserver  ####################

    /// <summary>
    /// Note the argument order: the constructor takes the illuminant first and the observer second.
    /// </summary>
    public static IIlluminantObserver CreateIlluminantObserver(int observer, string illuminant)
    {
        return new IlluminantObserverImpl(illuminant, observer);
    }

    #endregion

    /// <summary>
    /// Returns null for Guid.Empty without a database call, and null when the loaded dataset has no
    /// row with this OID. The sample is not cached.
    /// </summary>
    public static ISample GetSampleIfExists(Guid sampleOid)
    {
        if (sampleOid == Guid.Empty)
        {
            return null;
        }

        var sampleDS = SelratiaPersistenceManager.Instance.GetSampleDS(sampleOid);
        if (sampleDS.Sample.FindBySample_OID(sampleOid) == null)
        {
            return null;
        }
        var sample = new SampleBO(sampleDS);
        var row = sample.Sample.FindBySample_OID(sampleOid);
        return new SampleImpl(sample, row);
    }
    
    /// <summary>
    /// Returns null for Guid.Empty or when no result row is loaded; not cached.
    /// </summary>
    public static IResult GetResultIfExists(Guid resultOid)
    {
        if (resultOid == Guid.Empty)
        {
            return null;
        }

        var resultDs = SelratiaPersistenceManager.Instance.GetResultDS(resultOid);
        if (resultDs.Result.Count == 0)
        {
            return null;
        }

        return new ResultImpl(new ResultBO(resultDs), resultOid);
    }

    /// <summary>
    /// Accepts null as well as Guid.Empty and returns null for both; otherwise the job wraps the
    /// first folder row loaded with the QcJob type, and it is not cached.
    /// </summary>
    public static IJob GetJobIfExists(Guid? jobOid)
    {
        if (jobOid is null || jobOid == Guid.Empty)
        {
            return null;
        }

        var folderBO = SelratiaPersistenceManager.Instance.GetFolderBO(FolderType.QcJob, jobOid.Value);
        if (folderBO.Folder.Count == 0)
        {
            return null;
        }

        return new JobImpl(folderBO, folderBO.Folder[0]);
    }

    /// <summary>
    /// Loads the folder with the Unknown type filter and the NONE property table; CreateFolder
    /// still turns QcJob rows into JobImpl.
    /// </summary>
    public static IFolder GetFolderIfExists(Guid folderOid)
    {
        if (folderOid == Guid.Empty)
        {
            return null;
        }

        var folderBO = SelratiaPersistenceManager.Instance.GetFolderBO(FolderType.Unknown, folderOid);
        if (folderBO.Folder.Count == 0)
        {
            return null;
        }
        return CreateFolder(folderBO, folderBO.Folder[0], CustomPropertiesType.NONE);
    }

    #endregion

    #region ####################  Miscellaneous  ####################

    public static IList<IBrand> GetBrandsByName(string name)
    {
        return GetBrandsByName(name, true);
    }

    /// <summary>
    /// An empty or null name gives an empty list, not null. Each hit is resolved through GetBrand,
    /// so brands already cached are reused and new ones are cached.
    /// </summary>
    public static IList<IBrand> GetBrandsByName(string name, bool appendWildcardsToName)
    {
        var result = new List<IBrand>();

        if (string.IsNullOrEmpty(name))
        {
            return result;
        }

        var list = CreateBrandSearchItemList();
        list.NameFilter = name;
        list.Search(appendWildcardsToName);
        foreach (var item in list.SearchResult)
        {
            var brand = GetBrand(item.OID);
            result.Add(brand);
        }

        return result;
    }

    public static IList<ISubstrate> GetSubstratesByName(string name)
    {
        return GetSubstratesByName(name, true);
    }

    /// <summary>
    /// Same pattern as GetBrandsByName, resolving each hit through GetSubstrate, which caches
    /// without an existence check.
    /// </summary>
    public static IList<ISubstrate> GetSubstratesByName(string name, bool appendWildcards)
    {
        var result = new List<ISubstrate>();

        if (string.IsNullOrEmpty(name))
        {
            return result;
        }

        var list = CreateSubstrateSearchItemList();
        list.NameFilter = name;
        list.Search(appendWildcards);
        foreach (var item in list.SearchResult)
        {
            var substrate = GetSubstrate(item.OID);
            result.Add(substrate);
        }

        return result;
    }

    public static IList<IMasterStandard> GetMasterStandardsByName(string name)
    {
        return GetMasterStandardsByName(name, true);
    }

    /// <summary>
    /// Searches with the standard search list and resolves each hit through GetMasterStandard.
    /// </summary>
    public static IList<IMasterStandard> GetMasterStandardsByName(string name, bool appendWildcardToName)
    {
        var result = new List<IMasterStandard>();

        if (string.IsNullOrEmpty(name))
        {
            return result;
        }

        var list = CreateStandardSearchItemList();
        list.NameFilter = name;
        list.Search(appendWildcardToName);

        var enumerator = list.GetSearchResultEnum();
        while (enumerator.MoveNext())
        {
            var standard = GetMasterStandard(enumerator.Current.OID);
            result.Add(standard);
        }

        return result;
    }

    public static IList<IDependentStandard> GetDependentStandardsByName(string name)
    {
        return GetDependentStandardsByName(name, true);
    }

    /// <summary>
    /// Keeps only hits whose Fulltone is null; dependent standards that have a fulltone are dropped
    /// from the result.
    /// </summary>
    public static IList<IDependentStandard> GetDependentStandardsByName(string name,
        bool appendWildcardsToName)
    {
        var result = new List<IDependentStandard>();

        if (string.IsNullOrEmpty(name))
        {
            return result;
        }

        var list = CreateDependentStandardSearchItemList();
        list.NameFilter = name;
        list.Search(appendWildcardsToName);

        var enumerator = list.SearchResultEnum;

        while (enumerator.MoveNext())
        {
            var dependentStandard = GetDependentStandard(enumerator.Current.OID);

            if (dependentStandard.Fulltone == null)
            {
                result.Add(dependentStandard);
            }
        }

        return result;
    }

    public static IList<IJob> GetJobsByName(string name)
    {
        return GetJobsByName(name, true);
    }

    /// <summary>
    /// The search is capped at ten records before filtering. Afterwards only jobs whose name equals
    /// the argument exactly, case included, are kept. Example: "Job1" with wildcards may also find
    /// "Job10", which is then dropped.
    /// </summary>
    public static IList<IJob> GetJobsByName(string name,
        bool appendWildcardsToName)
    {
        var result = new List<IJob>();

        if (string.IsNullOrEmpty(name))
        {
            return result;
        }

        var list = CreateJobSearchItemList();
        list.JobNameFilter = name;
        list.GetPropertiesRow().MaxRecords = 10;
        list.Search(true, appendWildcardsToName);

        var enumerator = list.GetSearchResultEnum();
        while (enumerator.MoveNext())
        {
            var job = GetJob(enumerator.Current.OID);

            if (job.Name.Equals(name))
            {
                result.Add(job);
            }
        }

        return result;
    }

    public static IList<IJob> GetJobsById(string id)
    {
        return GetJobsById(id, true);
    }

    /// <summary>
    /// Capped at ten records like GetJobsByName, but with no exact-match filter afterwards, so
    /// every hit is returned.
    /// </summary>
    public static IList<IJob> GetJobsById(string id, bool appendWildcardsToId)
    {
        var result = new List<IJob>();

        if (string.IsNullOrEmpty(id))
        {
            return result;
        }

        var list = CreateJobSearchItemList();
        list.JobIDFilter = id;
        list.GetPropertiesRow().MaxRecords = 10;
        list.Search(appendWildcardsToId);

        var enumerator = list.GetSearchResultEnum();
        while (enumerator.MoveNext())
        {
            var job = GetJob(enumerator.Current.OID);

            result.Add(job);
        }

        return result;
    }

    /// <summary>
    /// Averages the spectra of the given physical samples per detection angle and returns a new,
    /// unsaved physical sample holding the average. Over-white and over-black spectra are gathered
    /// separately, one accumulator per angle, from every measurement of each sample in the given
    /// slot. Each accumulator is then averaged, and the averages are concatenated in numeric angle
    /// order into one spectrum table.
    /// </summary>
    public static ISample CreateAverageSample(ISlot slot, IEnumerable<ISample> physicalSampleList)
    {
        var overWhiteDict = new Dictionary<string, SpectrumBO>();
        var overBlackDict = new Dictionary<string, SpectrumBO>();
        // for this master standard sample we create an average
        foreach (var sample in physicalSampleList)
        {
            var spectrMeasItr = sample.SpectrumMeasCollection.GetSpectrumMeasEnum(slot);
            while (spectrMeasItr.MoveNext())
            {
                var spectrMeas = spectrMeasItr.Current;
                var spectrWhiteItr = spectrMeas.OverWhiteSpectrum.SpectrumEnum;
                while (spectrWhiteItr.MoveNext())
                {
                    var angle = spectrWhiteItr.Current.DetectionAngle;
                    var currentSpec = spectrWhiteItr.Current.SpectrumDS;

                    SpectrumBO item;
                    // The first spectrum seen for an angle creates its accumulator, which takes
                    // its attributes from that spectrum.
                    if (overWhiteDict.TryGetValue(angle, out var table))
                    {
                        item = table;
                    }
                    else
                    {
                        item = new SpectrumBO();
                        item.InitAttributesFrom((SpectrumBO) currentSpec);
                        overWhiteDict.Add(angle, item);
                    }

                    // The first merge into an accumulator copies conditions and row; later merges
                    // append only the spectrum row, linked to the accumulator's first conditions.
                    MergeSpectrum(item, currentSpec);
                }

                // A measurement without an over-black spectrum adds nothing to the over-black
                // side.
                if (spectrMeas.HasOverBlackSpectrum == false)
                {
                    continue;
                }

                var spectrBlackItr = spectrMeas.OverBlackSpectrum.SpectrumEnum;
                while (spectrBlackItr.MoveNext())
                {
                    var angle = spectrBlackItr.Current.DetectionAngle;
                    var currentSpec = spectrBlackItr.Current.SpectrumDS;

                    SpectrumBO item;
                    if (overBlackDict.TryGetValue(angle, out var table))
                    {
                        item = table;
                    }
                    else
                    {
                        // Unlike the over-white side, the over-black accumulator is not given
                        // attributes from its first spectrum.
                        item = new SpectrumBO();
                        overBlackDict.Add(angle, item);
                    }

                    MergeSpectrum(item, currentSpec);
                }
            }
        }

        var averageSample = CreatePhysicalSample();

        //
        // overWhite
        //
        var spectrumDS = new SpectrumDS();
        // One averaged spectrum per angle is appended, lowest angle first, into a single table.
        foreach (var angle in GetSortedAngles(overWhiteDict))
        {
            var item = GetAverageSpectrum(overWhiteDict[angle]);
            MergeSpectrum(spectrumDS, item);
        }

        // The returned measurement dataset is kept so the over-black table can be attached to the
        // same measurement.
        var spectrMeasDS = averageSample.SpectrumMeasCollection.AddOrOverrideMeasurement(spectrumDS);

        //
        // overBlack
        //
        if (overBlackDict.Values.Count > 0)
        {
            var overBlackSpectrumTable = new SpectrumDS();
            foreach (var angle in GetSortedAngles(overBlackDict))
            {
                var item = GetAverageSpectrum(overBlackDict[angle]);
                MergeSpectrum(overBlackSpectrumTable, item);
            }

            spectrMeasDS.AddOverBlackMeasurement(overBlackSpectrumTable);
        }

        return averageSample;
    }

    /// <summary>
    /// An accumulator with zero or one row is returned unchanged as the same object. With more
    /// rows, AverageSpectrum writes into a new, unencrypted BO, whose first row gets the UTC time
    /// and the detection angle, illumination angle and sequence of the accumulator's first row.
    /// </summary>
    private static SpectrumBO GetAverageSpectrum(SpectrumBO spectrumTable)
    {
        if (spectrumTable.Spectrum.Count <= 1)
        {
            return spectrumTable;
        }

        var avgSpecBO = new SpectrumBO { EncryptSpectrum = false };
        spectrumTable.AverageSpectrum(avgSpecBO);

        avgSpecBO.Spectrum[0].DateTime = DateTime.UtcNow;
        avgSpecBO.Spectrum[0].DetectionAngle = spectrumTable.Spectrum[0].DetectionAngle;
        avgSpecBO.Spectrum[0].IlluminationAngle = spectrumTable.Spectrum[0].IlluminationAngle;
        avgSpecBO.Spectrum[0].Sequence = spectrumTable.Spectrum[0].Sequence;

        return avgSpecBO;
    }

    /// <summary>
    /// Orders the keys by numeric value, not as strings, by picking the smallest remaining value
    /// each round. Example: "110", "15", "45" give 15, 45, 110, where string order would
    /// put "110" first. A key that does not parse counts as 0.
    /// </summary>
    private static List<string> GetSortedAngles(IDictionary<string, SpectrumBO> table)
    {
        var result = new List<string>();
        // Each pass picks one key, so the loop runs once per key and scans all keys every time.
        while (result.Count < table.Keys.Count)
        {
            string currentAngle = null;
            var currentDouble = double.MaxValue;

            foreach (var angle in table.Keys)
            {
                // double.TryParse uses the current culture, so a key such as "22.5" may parse
                // differently depending on it; keys that do not parse sort as 0.
                if (!double.TryParse(angle, out var angleDouble))
                {
                    angleDouble = 0;
                }

                if (result.Contains(angle))
                {
                    continue;
                }

                // Only a strictly smaller value replaces the current pick, so among keys with
                // equal values the one met first during enumeration goes first. Example: "0" and
                // "abc" both count as 0, and whichever comes first in the dictionary is listed
                // first.
                if (currentAngle != null && !(angleDouble < currentDouble))
                {
                    continue;
                }

                currentDouble = angleDouble;
                currentAngle = angle;
            }

            result.Add(currentAngle);
        }

        return result;
    }

    /// <summary>
    /// On an empty target the whole dataset, conditions included, is merged. Otherwise only the
    /// spectrum rows are merged: the incoming first row has its conditions OID cleared, which
    /// changes the source dataset, and the target's last row is then linked to the target's first
    /// conditions. Because only the first incoming row is cleared and only the last target row
    /// relinked, each incoming spectrum is expected to carry one row.
    /// </summary>
    private static void MergeSpectrum(SpectrumDS spectrumTable, SpectrumDS spectrum)
    {
        if (spectrumTable.SpectrumConditions.Count == 0)
        {
            spectrumTable.Merge(spectrum);
        }
        else
        {
            spectrum.Spectrum[0].SetSpectrumConditions_OIDNull();
            spectrumTable.Spectrum.Merge(spectrum.Spectrum);
            spectrumTable.Spectrum[spectrumTable.Spectrum.Count - 1]
                    .SpectrumConditions_OID =
                spectrumTable.SpectrumConditions[0].SpectrumConditions_OID;
        }
    }

    /// <summary>
    /// Pass-through; GetAllIlluminantList returns the active illuminants instead.
    /// </summary>
    public static IIlluminantObserver[] GetAllIlluminants(OBSERVER observer)
    {
        return IlluminantObserverImpl.GetIlluminants(observer);
    }

    public static IList<IIlluminantObserver> GetAllIlluminantList(OBSERVER observer)
    {
        return IlluminantObserverImpl.GetActiveIlluminants(observer);
    }

    public static ISlot GetSlot(Guid slotOid)
    {
        return GetSlot(slotOid, true);
    }

    /// <summary>
    /// Linear search over GetAllSlots; returns null when no slot has the OID, which by default also
    /// happens for inactive slots.
    /// </summary>
    public static ISlot GetSlot(Guid slotOid, bool showOnlyActive)
    {
        var slots = GetAllSlots(showOnlyActive);

        foreach (var slot in slots)
        {
            if (slot.OID == slotOid)
            {
                return slot;
            }
        }

        return null;
    }

    public static ISlot[] GetAllSlots()
    {
        return GetAllSlots(true);
    }

    /// <summary>
    /// Checks activeSlots before and after taking the lock, so the active list is built once even
    /// when several threads miss at the same time. When the persistence manager is not initialized,
    /// the static all-slots dataset is used, which takes no active filter, and with showOnlyActive
    /// that result is still stored in activeSlots. Lists that include inactive slots are built
    /// again on every call and never stored.
    /// </summary>
    public static ISlot[] GetAllSlots(bool showOnlyActive)
    {
        if (showOnlyActive && activeSlots is not null)
        {
            return activeSlots;
        }

        lock (typeof(ColibriBusinessObjectFactory))
        {
            if (showOnlyActive && activeSlots is not null)
            {
                return activeSlots;
            }

            var ds = SelratiaPersistenceManager.IsInitialized
                ? SelratiaPersistenceManager.Instance.GetSlots(showOnlyActive)
                : SelratiaPersistenceManager.GetAllSlotsSpectrumConditionsDS();

            var array = new ISlot[ds.Slot.Count];

            var i = 0;
            var enumerator = ds.Slot.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var row = enumerator.Current;
                array[i++] = new SlotImpl(ds, row);
            }

            if (showOnlyActive)
            {
                activeSlots = array;
                return activeSlots;
            }

            return array;
        }
    }

    /// <summary>
    /// Loads the user groups with Guid.Empty and wraps every row as a PartnerImpl; no filtering by
    /// group type happens here and nothing is cached.
    /// </summary>
    public static IPartner[] AllPartners
    {
        get
        {
            var ds = SelratiaPersistenceManager.Instance.GetUserGroupDS(Guid.Empty);
            var itr = ds.ColibriUserGroup.GetEnumerator();
            var partners = new List<IPartner>();

            while (itr.MoveNext())
            {
                var row = (UserGroupDS.ColibriUserGroupRow) itr.Current;
                partners.Add(new PartnerImpl(ds, row));
            }

            return partners.ToArray();
        }
    }

    /// <summary>
    /// Every user row becomes a new UserImpl over one shared dataset; these wrappers are not put
    /// into the identity cache.
    /// </summary>
    public static IUser[] GetAllUsers()
    {
        var ds = SelratiaPersistenceManager.Instance.GetSelratiaUserDS();
        var itr = ds.ColibriUser.GetEnumerator();
        var list = new List<IUser>();

        while (itr.MoveNext())
        {
            var userRow = (ColibriUserDS.ColibriUserRow) itr.Current;

            list.Add(new UserImpl(ds, userRow));
        }

        return list.ToArray();
    }

    /// <summary>
    /// Rows marked Deleted are skipped; each remaining colorant set is loaded on its own through
    /// ColorantSetImpl.Load.
    /// </summary>
    public static IColorantSet[] GetAllColorantSetItems()
    {
        var list = new List<IColorantSet>();

        var ds = SelratiaPersistenceManager.Instance.GetColorantSetListDS();
        var itr = ds.ColorantSet.GetEnumerator();
        while (itr.MoveNext())
        {
            var row = (ColorantSetListDS.ColorantSetRow) itr.Current;

            if (row.RowState == DataRowState.Deleted)
            {
                continue;
            }

            GetSubindustry(ds, row.ColorantSet_OID);

            list.Add(ColorantSetImpl.Load(row.ColorantSet_OID));
        }

        return list.ToArray();
    }

    public static IColorantSet GetColorantSetItem(Guid colorantSetOid)
    {
        return ColorantSetImpl.Load(colorantSetOid);
    }

    /// <summary>
    /// Returns the subindustry of the first non-deleted link row for the colorant set, or
    /// Guid.Empty when there is none.
    /// </summary>
    private static Guid GetSubindustry(ColorantSetListDS ds, Guid colorantSetOid)
    {
        // only one subindustry can match
        var itr = ds.SubIndustry_ColorantSet.GetEnumerator();
        while (itr.MoveNext())
        {
            var row = (ColorantSetListDS.SubIndustry_ColorantSetRow) itr.Current;

            if (row.RowState == DataRowState.Deleted)
            {
                continue;
            }

            if (row.ColorantSet_OID == colorantSetOid)
            {
                return row.SubIndustry_OID;
            }
        }

        return Guid.Empty;
    }

    /// <summary>
    /// Builds a simulated 31-value reflectance spectrum starting at 400 with step 10, using
    /// conditions whose bandpass state is guessed from the instrument type (UNKNOWN when the type
    /// is not recognized). Each value is a weighted sum of three 36-entry tables read at offset 3,
    /// so value i uses entry i + 3 and entries 3 to 33 are used. Example: with weights (1, 1, 0),
    /// value 5 reads entry 8 and gives 0.825 + 0.175 = 1.0.
    /// </summary>
    public static SpectrumBO CreateSpectrum(string geom, string instrumentType, double factor1, double factor2,
        double factor3)
    {
        var spectrumTable = new SpectrumBO();

        var row = spectrumTable.SpectrumConditions.AddSpectrumConditionsRow(
            SequentialGuidCreator.NewGuid(),
            "Reflectance",
            geom,
            "NA",
            400,
            10,
            31,
            "nm",
            "absolute",
            (string) SpectrumOriginType.Simulation,
            "TEST",
            instrumentType,
            string.Empty,
            string.Empty,
            string.Empty,
            0,
            0);
        var bandpassCorrectedState =
            (row.GetInstrumentType() ?? InstrumentType.UNKNOWN).GuessBandpassCorrectedState();

        row.BandpassCorrectedState = (int) bandpassCorrectedState;

        var spectr = new double[31];

        var refDataP = new[]
        {
            1.000d, 1.000d, 1.000d, 1.000d, 1.000d, 0.950d, 0.900d, 0.850d, 0.825d, 0.700d,
            0.600d, 0.500d, 0.400d, 0.300d, 0.175d, 0.150d, 0.100d, 0.050d, 0.000d, 0.000d,
            0.000d, 0.000d, 0.000d, 0.000d, 0.000d, 0.000d, 0.000d, 0.000d, 0.000d, 0.000d,
            0.000d, 0.000d, 0.000d, 0.000d, 0.000d, 0.000d
        };

        var refDataF = new[]
        {
            0.000d, 0.000d, 0.000d, 0.000d, 0.000d, 0.050d, 0.100d, 0.150d, 0.175d, 0.300d,
            0.400d, 0.500d, 0.600d, 0.700d, 0.825d, 0.850d, 0.900d, 0.950d, 1.000d, 0.950d,
            0.900d, 0.850d, 0.825d, 0.700d, 0.600d, 0.500d, 0.400d, 0.300d, 0.175d, 0.150d,
            0.100d, 0.050d, 0.000d, 0.000d, 0.000d, 0.000d
        };

        var refDataB = new[]
        {
            0.000d, 0.000d, 0.000d, 0.000d, 0.000d, 0.000d, 0.000d, 0.000d, 0.000d, 0.000d,
            0.000d, 0.000d, 0.000d, 0.000d, 0.000d, 0.000d, 0.000d, 0.000d, 0.000d, 0.050d,
            0.100d, 0.150d, 0.175d, 0.300d, 0.400d, 0.500d, 0.600d, 0.700d, 0.825d, 0.850d,
            0.900d, 0.950d, 1.000d, 1.000d, 1.000d, 1.000d
        };

        for (var i = 0; i < 31; i++)
        {
            var index = i + 3;
            spectr[i] = factor1 * refDataP[index] + factor2 * refDataF[index] + factor3 * refDataB[index];
        }

        spectrumTable.AddSpectrum(spectr);

        return spectrumTable;
    }

    /// <summary>
    /// Each weight is drawn in the range [0, 1) from the shared Random, so repeated calls give
    /// different spectra.
    /// </summary>
    public static SpectrumBO CreateSpectrum(string geom, string instrumentType)
    {
        var randomValue = Rnd.NextDouble();
        var randomValue2 = Rnd.NextDouble();
        var randomValue3 = Rnd.NextDouble();

        return CreateSpectrum(geom, instrumentType, randomValue, randomValue2, randomValue3);
    }

    /// <summary>
    /// The spectrum format is taken from the array length, and each accepted format writes its own
    /// first value, step and count into the conditions row; any other length throws
    /// ApplicationException before a spectrum is added. Example: the R4002016 branch writes 400, 20
    /// and 16.
    /// </summary>
    public static SpectrumBO CreateSpectrum(double[] yData, string geom, string instrumentType)
    {
        // NOTE: we are only creating simple spectra without magic here
        var spectrumFormat = yData.Length.GetSpectrumFormat();
        var spectrumTable = new SpectrumBO();
        if (spectrumFormat == SpectrumFormat.R4001031)
        {
            var row = spectrumTable.SpectrumConditions.AddSpectrumConditionsRow(
                SequentialGuidCreator.NewGuid(),
                "Reflectance",
                geom,
                "NA",
                400,
                10,
                31,
                "nm",
                "absolute",
                (string) SpectrumOriginType.Simulation,
                "TEST",
                instrumentType,
                string.Empty,
                string.Empty,
                string.Empty,
                0,
                0);
            var bandpassCorrectedState =
                (row.GetInstrumentType() ?? InstrumentType.UNKNOWN).GuessBandpassCorrectedState();

            row.BandpassCorrectedState = (int) bandpassCorrectedState;
        }
        else if (spectrumFormat == SpectrumFormat.R4002016)
        {
            var row = spectrumTable.SpectrumConditions.AddSpectrumConditionsRow(
                SequentialGuidCreator.NewGuid(),
                "Reflectance",
                geom,
                "NA",
                400,
                20,
                16,
                "nm",
                "absolute",
                (string) SpectrumOriginType.Simulation,
                "TEST",
                instrumentType,
                string.Empty,
                string.Empty,
                string.Empty,
                0,
                0);
            var bandpassCorrectedState =
                (row.GetInstrumentType() ?? InstrumentType.UNKNOWN).GuessBandpassCorrectedState();

            row.BandpassCorrectedState = (int) bandpassCorrectedState;
        }
        else if (spectrumFormat == SpectrumFormat.R3801036)
        {
            var row = spectrumTable.SpectrumConditions.AddSpectrumConditionsRow(
                SequentialGuidCreator.NewGuid(),
                "Reflectance",
                geom,
                "NA",
                380,
                10,
                36,
                "nm",
                "absolute",
                (string) SpectrumOriginType.Simulation,
                "TEST",
                instrumentType,
                string.Empty,
                string.Empty,
                string.Empty,
                0,
                0);
            var bandpassCorrectedState =
                (row.GetInstrumentType() ?? InstrumentType.UNKNOWN).GuessBandpassCorrectedState();

            row.BandpassCorrectedState = (int) bandpassCorrectedState;
        }
        else
        {
            throw new ApplicationException("invalid spectrum format");
        }

        spectrumTable.AddSpectrum(yData);

        return spectrumTable;
    }

    /// <summary>
    /// Copies every condition field from the given conditions, but the row starts at 400, 10 and 31
    /// and is then set to the first value, step and count of the format derived from the data
    /// length. An unsupported length throws ApplicationException after the conditions row has
    /// already been added.
    /// </summary>
    public static SpectrumBO CreateSpectrum(double[] yData, ISpectrumConditions spectrumConditions)
    {
        var spectrumTable = new SpectrumBO();

        var condition = spectrumConditions.SpectrumConditionsRow;
        var row = spectrumTable.SpectrumConditions.AddSpectrumConditionsRow(
            SequentialGuidCreator.NewGuid(),
            condition.Mode,
            condition.Geometry,
            condition.Specular,
            400,
            10,
            31,
            condition.XUnit,
            condition.YUnit,
            condition.Origin,
            condition.InstrumentSupplier,
            condition.InstrumentType,
            condition.InstrumentSerialNumber,
            condition.OriginInfo,
            condition.Aperture,
            condition.CutOff,
            (int)condition.GetBandpassCorrectedState()
        );

        var spectrumFormat = yData.Length.GetSpectrumFormat();
        if (spectrumFormat == SpectrumFormat.R4001031)
        {
            row.FirstValue = 400;
            row.Step = 10;
            row.ValuesCount = 31;
        }
        else if (spectrumFormat == SpectrumFormat.R4002016)
        {
            row.FirstValue = 400;
            row.Step = 20;
            row.ValuesCount = 16;
        }
        else if (spectrumFormat == SpectrumFormat.R3801036)
        {
            row.FirstValue = 380;
            row.Step = 10;
            row.ValuesCount = 36;
        }
        else
        {
            throw new ApplicationException("invalid spectrum format");
        }

        spectrumTable.AddSpectrum(yData);

        return spectrumTable;
    }

    /// <summary>
    /// Builds one container per table type on first use and reuses it afterwards; ClearCache
    /// empties the table so containers are rebuilt later.
    /// </summary>
    public static IEnumerator<ICustomPropertyType> GetCustomPropertyTypeEnumForTable(
        CustomPropertiesType tableType)
    {
        var cpType = (CustomPropertyContainerImpl) CustomPropertyTypeTable[tableType];
        if (cpType is not null)
        {
            return cpType.CustomPropertyTypeEnum;
        }

        cpType = new CustomPropertyContainerImpl(tableType);
        CustomPropertyTypeTable[tableType] = cpType;

        return cpType.CustomPropertyTypeEnum;
    }

    public static IEnumerator<ICustomPropertyType> GetCustomPropertyTypeEnumForSample()
    {
        return GetCustomPropertyTypeEnumForTable(CustomPropertiesType.SAMPLE);
    }

    public static IEnumerator<ICustomPropertyType> GetCustomPropertyTypeEnumForBrand()
    {
        return GetCustomPropertyTypeEnumForTable(CustomPropertiesType.BRAND);
    }

    public static IEnumerator<ICustomPropertyType> GetCustomPropertyTypeEnumForJob()
    {
        return GetCustomPropertyTypeEnumForTable(CustomPropertiesType.JOB);
    }

    public static IEnumerator<ICustomPropertyType> GetCustomPropertyTypeEnumForStandard()
    {
        return GetCustomPropertyTypeEnumForTable(CustomPropertiesType.STANDARD);
    }

    public static IEnumerator<ICustomPropertyType> GetCustomPropertyTypeEnumForSubstrate()
    {
        return GetCustomPropertyTypeEnumForTable(CustomPropertiesType.SUBSTRATE);
    }

    public static IEnumerator<ICustomPropertyType> GetCustomPropertyTypeEnumForPartner()
    {
        return GetCustomPropertyTypeEnumForTable(CustomPropertiesType.PARTNER);
    }

    public static IEnumerator<ICustomPropertyType> GetCustomPropertyTypeEnumForUser()
    {
        return GetCustomPropertyTypeEnumForTable(CustomPropertiesType.USER);
    }

    public static IEnumerator<ICustomPropertyType> GetCustomPropertyTypeEnumForResultSequence()
    {
        return GetCustomPropertyTypeEnumForTable(CustomPropertiesType.RESULTSEQUENCE);
    }

    public static IEnumerator<ICustomPropertyType> GetCustomPropertyTypeEnumForResult()
    {
        return GetCustomPropertyTypeEnumForTable(CustomPropertiesType.RESULT);
    }

    /// <summary>
    /// Returns a new container for each call; containers for single records are not cached.
    /// </summary>
    public static ICustomPropertyContainer GetCustomPropertyContainer(CustomPropertiesType tableType,
        Guid recordOid)
    {
        return new CustomPropertyContainerImpl(tableType, recordOid);
    }

    public static ICustomPropertyContainer GetCustomPropertyContainer(CustomPropertiesType tableName,
        Guid recordOid, int sequence)
    {
        return new CustomPropertyContainerImpl(tableName, recordOid, sequence);
    }

    public static ICustomPropertyContainer GetCustomPropertyContainerForStandard(Guid recordOid)
    {
        return GetCustomPropertyContainer(CustomPropertiesType.STANDARD, recordOid);
    }

    public static ICustomPropertyContainer GetCustomPropertyContainerForSubstrate(Guid recordOid)
    {
        return GetCustomPropertyContainer(CustomPropertiesType.SUBSTRATE, recordOid);
    }

    public static ICustomPropertyContainer GetCustomPropertyContainerForResultSequence(Guid recordOid,
        int sequence)
    {
        return GetCustomPropertyContainer(CustomPropertiesType.RESULTSEQUENCE, recordOid, sequence);
    }

    public static ICustomPropertyContainer GetCustomPropertyContainerForResult(Guid recordOid)
    {
        return GetCustomPropertyContainer(CustomPropertiesType.RESULT, recordOid);
    }

    public static ICustomPropertyContainer GetCustomPropertyContainerForPartner(Guid recordOid)
    {
        return GetCustomPropertyContainer(CustomPropertiesType.PARTNER, recordOid);
    }

    public static ICustomPropertyContainer GetCustomPropertyContainerForUser(Guid recordOid)
    {
        return GetCustomPropertyContainer(CustomPropertiesType.USER, recordOid);
    }

    public static ICustomPropertyContainer GetCustomPropertyContainerForBrand(Guid recordOid)
    {
        return GetCustomPropertyContainer(CustomPropertiesType.BRAND, recordOid);
    }

    public static ICustomPropertyContainer GetCustomPropertyContainerForDesign(Guid recordOid)
    {
        return GetCustomPropertyContainer(CustomPropertiesType.DESIGN, recordOid);
    }

    public static ICustomPropertyContainer GetCustomPropertyContainerForJob(Guid recordOid)
    {
        return GetCustomPropertyContainer(CustomPropertiesType.JOB, recordOid);
    }

    public static ICustomPropertyContainer GetCustomPropertyContainerForSample(Guid recordOid)
    {
        return GetCustomPropertyContainer(CustomPropertiesType.SAMPLE, recordOid);
    }

    #endregion

    #region ####################  Caching  ####################

    /// <summary>
    /// Reads the three cache timings by setting name, passing the constants as defaults.
    /// </summary>
    private static void InitializeIdentityCacheDefaultGarbageParameters()
    {
        cacheCleanupTime = GetSettingAsIntFromRoleEnvironmentOrLocal("IdentityCache_CleanupIntervalSecs",
            CACHE_CLEANUP_TIME);
        cacheEntryTtl = GetSettingAsIntFromRoleEnvironmentOrLocal("IdentityCache_CreationEntryTimeoutSecs",
            CACHE_ENTRY_TTL);
        cacheEntryNoAccessTimeout =
            GetSettingAsIntFromRoleEnvironmentOrLocal("IdentityCache_IdleTimeoutSecs",
                CACHE_ENTRY_NO_ACCESS_TIMEOUT);
    }

    /// <summary>
    /// A new LocalConfigurationManager is created for each setting read.
    /// </summary>
    private static int GetSettingAsIntFromRoleEnvironmentOrLocal(string configurationSettingName,
        int defaultValue)
    {
        var configurationManager = new LocalConfigurationManager();

        return configurationManager.GetSettingAsInt(configurationSettingName, defaultValue);
    }

    /// <summary>
    /// Selects the current user's cache by the user id from IUserState; every caller without a user
    /// id shares the cache stored under "". A missing cache is created under the lock on first use.
    /// </summary>
    private static IdentityCache CurrentUserCache
    {
        get
        {
            var userName = ServiceLocator.ObjectFactory.Create<IUserState>().GetUserId() ?? "";
            lock (identityCacheTable)
            {
                var table = (IdentityCache) identityCacheTable[userName];
                if (table == null)
                {
                    table = new IdentityCache();
                    identityCacheTable[userName] = table;
                }

                return table;
            }
        }
    }

    #region ####################  Identity Cache  ####################

    /// <summary>
    /// Wraps a cached object together with its creation time and last access time, both in whole
    /// seconds from NowSeconds.
    /// </summary>
    private class IdentityCacheEntry
    {
        public readonly object Entry;

        private readonly long created;

        private long accessed;

        public IdentityCacheEntry(object entry)
        {
            Entry = entry;
            created = NowSeconds;
            accessed = created;
        }

        /// <summary>
        /// An entry expires once its total age exceeds the TTL, even if it was read recently, or
        /// once it has gone unread for longer than the idle timeout. With the defaults of 600 and
        /// 180: created at 0, read at 500 and checked at 650, it has expired by age; created at 0,
        /// last read at 100 and checked at 290, it has expired by idle time. Both comparisons are
        /// strict, so an entry exactly at a limit is still valid.
        /// </summary>
        public bool IsTimeout
        {
            get
            {
                var now = NowSeconds;

                if (created + cacheEntryTtl < now)
                {
                    return true;
                }

                if (accessed + cacheEntryNoAccessTimeout < now)
                {
                    return true;
                }

                return false;
            }
        }

        public void ResetLastAccessedTime()
        {
            accessed = NowSeconds;
        }
    }

    /// <summary>
    /// One per user, holding entries keyed by OID; it does no locking of its own.
    /// </summary>
    private class IdentityCache
    {
        private readonly Hashtable entries = new();
        private long lastCacheCleanup = NowSeconds;

        public void RemoveObjectFromCache(object key)
        {
            entries.Remove(key);
        }

        /// <summary>
        /// Keys are collected first and removed afterwards, because removing from a Hashtable while
        /// enumerating its keys throws InvalidOperationException.
        /// </summary>
        private void CleanupCache()
        {
            var removeKeys = new ArrayList();

            var keys = entries.Keys.GetEnumerator();
            while (keys.MoveNext())
            {
                var key = keys.Current;

                if (key is null)
                {
                    continue;
                }

                var value = (IdentityCacheEntry) entries[key];

                if (value is null)
                {
                    continue;
                }

                if (value.IsTimeout)
                {
                    removeKeys.Add(key);
                }
            }

            foreach (var key in removeKeys)
            {
                entries.Remove(key);
            }

            // Restarting the interval here means the next sweep happens at least cacheCleanupTime
            // seconds later.
            lastCacheCleanup = NowSeconds;
        }

        /// <summary>
        /// Null keys or entries are ignored; storing under an existing key replaces the entry and
        /// resets both its age and its idle time.
        /// </summary>
        public void PutObjectIntoCache(object key, object entry)
        {
            if (key is null || entry is null)
            {
                return;
            }

            entries[key] = new IdentityCacheEntry(entry);
        }

        /// <summary>
        /// The sweep only runs from reads, at most once per cleanup interval, so a cache that is
        /// never read keeps its expired entries. An expired entry is removed and reported as a
        /// miss. A hit resets only the idle time, so frequent reads keep an entry alive until its
        /// total lifetime ends, and no longer.
        /// </summary>
        public object GetObjectFromCache(object key)
        {
            var now = NowSeconds;

            if (lastCacheCleanup + cacheCleanupTime < now)
            {
                CleanupCache();
            }

            if (key is null)
            {
                return null;
            }

            var value = (IdentityCacheEntry) entries[key];

            if (value is null)
            {
                return null;
            }

            if (value.IsTimeout)
            {
                entries.Remove(key);
                return null;
            }

            value.ResetLastAccessedTime();
            return value.Entry;
        }
    }

    #endregion

    public static bool UseCache => useCache;

    /// <summary>
    /// Turning caching off does not remove stored entries; they become visible again when it is
    /// turned back on, unless they have expired by then.
    /// </summary>
    public static void SetUseCache(bool on)
    {
        useCache = on;
    }

    public static void PutIntoCache(object key, object entry)
    {
        if (UseCache == false)
        {
            return;
        }

        CurrentUserCache.PutObjectIntoCache(key, entry);
    }

    public static object GetFromCache(object key)
    {
        if (UseCache == false)
        {
            return null;
        }

        return CurrentUserCache.GetObjectFromCache(key);
    }

    /// <summary>
    /// Replaces the identity-cache table and resets the slot array, the name-to-OID table, the
    /// property-type table and the caches of CustomPropertiesDO, UserGroupDO, FolderCache and
    /// ColorantSetCache. Only with cleanAll, as Login passes, are the image pool cleared and the
    /// blob garbage collection run.
    /// </summary>
    public static void ClearCache(bool cleanAll = false)
    {
        lock (identityCacheTable)
        {
            identityCacheTable = new Hashtable();

            activeSlots = null;

            lock (UserOidTable)
            {
                UserOidTable.Clear();
            }

            CustomPropertyTypeTable.Clear();

            CustomPropertiesDO.ClearCache();
            UserGroupDO.ClearCache();

            FolderCache.Instance.ClearCache();
            ColorantSetCache.Instance.ClearCache();

            if (cleanAll is true)
            {
                ColibriImagePool.Instance.Clear();
                InplaceBlobber.Instance.GarbageCollect();
            }
        }
    }

    /// <summary>
    /// Drops only the per-user identity caches; the slot array, name table and other caches are
    /// left as they are.
    /// </summary>
    public static void ClearIdentityCache()
    {
        lock (identityCacheTable)
        {
            identityCacheTable = new Hashtable();
        }
    }

    /// <summary>
    /// The current time in seconds since 1/1/0001.
    /// </summary>
    private static long NowSeconds => DateTime.UtcNow.Ticks / 10000000L;

    /// <summary>
    /// Removes the key only from the current user's cache, and does so even when UseCache is off;
    /// entries of other users stay.
    /// </summary>
    public static void RemoveFromCache(object key)
    {
        CurrentUserCache.RemoveObjectFromCache(key);
    }

    #endregion
}

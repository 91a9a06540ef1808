/*
 * Wraps one sample or standard row of a SampleDS dataset as a business object. The dataset is
 * loaded lazily by OID through the persistence manager, and most properties read or write columns
 * of the cached SampleRow. Related samples (master standard, fulltone, substrate, white base) are
 * stored in the row only as OIDs and resolved through the BOPool on demand. Breakdown samples are
 * kept in two lists, live and pending deletion. Save writes in a fixed order: children, then this
 * row with its change log, images and recipe result, then breakdowns, properties and report
 * settings. After Delete the OID is Guid.Empty, and any later access that needs the dataset
 * throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Claims;
using System.Text;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Sample;
using Selratia.Colorimetry;
using Selratia.DataLayer;
using Selratia.DataLayer.SharedBlob;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.QcJobBlob;
using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Biz.Reporting;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Localization;
using Selratia.Framework;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Persistence.SqlServer.Legacy;
using Selratia.Services.Compressors;
using Selratia.BusinessObject.Export;
using Selratia.BusinessLayer;
using Selratia.Biz.Recipe;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using Selratia.BusinessObject;
using C5.Interfaces;


namespace Selratia.BusinessObject
{
    /// <summary>
    /// A sample, standard, dependent standard, breakdown or substrate, depending on SampleType. The
    /// same instance serves every interface and switches behaviour on the row's SampleType and on
    /// whether MasterStandard or Fulltone is set.
    /// </summary>
    public class SampleImpl : BOImpl, IMasterStandard, IStandard, ISample, ICustomPropertyContainer, IBO, IDependentStandard, ISubstrate, IComparable, IStandardData
    {
        /// <summary>
        /// Cached row of this sample inside sampleBo. It is reset to null whenever sampleBo is
        /// replaced, and SampleRow finds it again by sampleOid.
        /// </summary>
        private SampleDS.SampleRow row;
        /// <summary>
        /// Test-only override of the custom property table; while it is null the table type follows
        /// SampleType.
        /// </summary>
        private CustomPropertiesType customPropertyTableType;
        private SampleBO sampleBo;
        /// <summary>
        /// Identity of the sample. Delete sets it to Guid.Empty, after which LoadSampleBO throws
        /// instead of reloading.
        /// </summary>
        private Guid sampleOid;
        /// <summary>
        /// True only for clones until they pass the persistence branch of Save. It selects the
        /// Create change-log event and stops Reload from discarding unsaved data.
        /// </summary>
        private bool isNew;
        /// <summary>
        /// Lazily built property container, rebuilt by Properties whenever its table type differs
        /// from CustomPropertyTableType.
        /// </summary>
        private ICustomPropertyContainer properties;
        /// <summary>
        /// Cached fulltone. The Fulltone getter re-resolves it from the BOPool when the OID in the
        /// row no longer matches.
        /// </summary>
        private IDependentStandard fulltone;
        /// <summary>
        /// Cached master standard, revalidated against Master_Sample_OID on each MasterStandard
        /// read.
        /// </summary>
        private IMasterStandard master;
        /// <summary>
        /// Breakdown samples of this fulltone, kept sorted by ComparisonSampleByBreakdownLevel, so
        /// the highest level comes first. It stays null until InitBreakdowns or AddBreakdownLevel
        /// creates it.
        /// </summary>
        private List<SampleImpl> breakdownSamples;
        /// <summary>
        /// Breakdowns removed from this fulltone but not yet deleted. InitBreakdowns skips them,
        /// and SaveChildren deletes them on the next Save and then clears the list.
        /// </summary>
        private List<SampleImpl> deletedBreakdownSamples;
        /// <summary>
        /// Decompressed form of Blob. While it is non-null, Save compresses it back into Blob;
        /// assigning Blob discards it.
        /// </summary>
        private BlobSampleDS blobSampleDs;
        /// <summary>
        /// Set when the row's shared blob text changed. It makes Save write the shared blob, and it
        /// stops the Blob accessors from reloading the stored blob over the pending edit.
        /// </summary>
        private bool needSaveBlob;
        /// <summary>
        /// Cached recipe result; recipeResultIsValid tells whether the cache may be used or the
        /// getter must query again.
        /// </summary>
        private IRecipeResult recipeResult;
        private bool recipeResultIsValid;
        /// <summary>
        /// Lazily created recipe. Save and RemoveRecipe drop it so the next access builds a fresh
        /// one.
        /// </summary>
        private IRecipe recipe;
        /// <summary>
        /// Cached substrate, resolved from Backing_Sample_OID. SaveChildren saves it when it is
        /// loaded.
        /// </summary>
        private ISubstrate substrate;
        /// <summary>
        /// Cached white base, resolved from Whitebase_SampleOID. SaveChildren saves it as type
        /// Whitebase.
        /// </summary>
        private IStandard whitebase;
        /// <summary>
        /// Pool used to resolve related samples. Breakdown samples created by InitBreakdowns share
        /// the fulltone's pool.
        /// </summary>
        private IBOPool boPool;
        private SolidRecipeImpl solidRecipe;
        /// <summary>
        /// Brands read once on first access and never refreshed for the life of this instance.
        /// </summary>
        private List<IBrand> brands;
        /// <summary>
        /// Report settings loaded by this sample's OID on first access, and saved by Save only when
        /// they have changes.
        /// </summary>
        private ReportSettingsBO reportSettingsBo;
        private FormulationParametersImpl formulationParameters;
        private CalculationParametersImpl calculationParameters;
        /// <summary>
        /// Change log bound to an OID; ChangeLog replaces it when the OID no longer matches.
        /// </summary>
        private IChangeLog changeLog;
        /// <summary>
        /// Backing value for TempToneSpread, used only while no average override is set.
        /// </summary>
        private double tempToneSpread;

        /// <summary>
        /// Builds an unsaved Standard in a new dataset with a new sequential OID and creation and
        /// modification dates of UtcNow. isNew stays false here, unlike CloneSample.
        /// </summary>
        public static SampleImpl CreateSample()
        {
            var utcNow = DateTime.UtcNow;

            var sampleDs = new SampleDS();
            sampleDs.Clear();

            // The arguments follow the generated column order of the Sample table, so adding or
            // reordering columns in the dataset changes what each position means.
            SampleDS.SampleRow sampleRow = sampleDs.Sample.AddSampleRow(Framework.SequentialGuids.SequentialGuidCreator.NewGuid(),
                (int)SAMPLE_TYPE.Standard, Guid.Empty, Guid.Empty, "", "", 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 0, 0, utcNow,
                utcNow, 0, 0.0m, false, 100, false, 100, "", // thickness default = 100 (thickness in min ink was 0, this is wrong)
                0, utcNow, 0, 0, 0, "", 0, 0, false, "");

            // Reference columns and the expiration date are set to DB null. The getters treat null
            // as "no reference", and ExpirationDate then returns DateTime.MaxValue.
            sampleRow.SetBacking_Sample_OIDNull();
            sampleRow.SetWhitebase_SampleOIDNull();
            sampleRow.SetFulltone_Sample_OIDNull();
            sampleRow.SetGrouping_Sample_OIDNull();
            sampleRow.SetMaster_Sample_OIDNull();
            sampleRow.SetExpirationDateNull();

            // The row is already in sampleDs, so the new object works on it without any load from
            // persistence.
            return new SampleImpl(new SampleBO(sampleDs), sampleRow);
        }

        /// <summary>
        /// Wraps every non-deleted row of samplesDs. Each wrapper gets the SampleBO that
        /// GetSingleSampleDS returns for its OID rather than the shared samplesDs.
        /// </summary>
        public static ISample[] GetSamples(SampleDS samplesDs)
        {
            var ret = new List<ISample>();

            foreach (SampleDS.SampleRow sampleRow in samplesDs.Sample)
            {
                // Rows already marked deleted are skipped, so the result holds only live samples.
                if (sampleRow == null || sampleRow.RowState != DataRowState.Deleted)
                {
                    // Whitespace-only IDs become DB null, so the ID getter returns null rather
                    // than a blank string.
                    if (sampleRow != null && !sampleRow.IsIDNull() && sampleRow.ID.Trim().Length == 0)
                    {
                        sampleRow.SetIDNull(); // 7594: otherwise samples in classic without ID appear with empty ID in QA4
                    }

                    // Create a new SampleBO with only sampleRow
                    var sampleBO = new SampleBO(samplesDs).GetSingleSampleDS(sampleRow.Sample_OID);
                    // The row is looked up again inside the per-sample BO, because the row from
                    // the loop belongs to samplesDs.
                    var sample = new SampleImpl(sampleBO, sampleBO.Sample.FindBySample_OID(sampleRow.Sample_OID));

                    // Not yet initialized:
                    sample.SampleType = (SAMPLE_TYPE)sampleBO.Sample[0].SampleType;

                    ret.Add(sample);
                }
            }
            // The result is empty when samplesDs holds no live rows.
            return ret.ToArray();
        }

        /// <summary>
        /// Lazy constructor. The first access to SampleBO or SampleRow loads the dataset through
        /// LoadSampleBO.
        /// </summary>
        public SampleImpl(Guid sampleOid)
        {
            this.sampleOid = sampleOid;
        }

        /// <summary>
        /// Binds to an already loaded row; the OID is taken from it, so sampleRow must not be null.
        /// </summary>
        public SampleImpl(SampleBO sampleBo, SampleDS.SampleRow sampleRow)
        {
            this.sampleBo = sampleBo;
            row = sampleRow;
            sampleOid = sampleRow.Sample_OID;
        }

        /// <summary>
        /// Binds to the first row of the dataset, so sampleBo must contain at least one Sample row.
        /// </summary>
        public SampleImpl(SampleBO sampleBo)
            : this(sampleBo, sampleBo.Sample[0])
        {
        }

        public override bool IsNew
        {
            get => isNew;
            set => isNew = value;
        }

        /// <summary>
        /// Reading this forces the lazy load, because SampleRow goes through SampleBO.
        /// </summary>
        public override DataRowState RowState => SampleRow.RowState;

        public IBOPool BOPool
        {
            // Created on first use when no pool was assigned, so related samples are resolved
            // through a private pool.
            get => boPool ?? (boPool = new BOPoolImpl());
            set => boPool = value;
        }

        /// <summary>
        /// Marks the row Modified only when it is Unchanged, so Added rows stay inserts. Nothing
        /// happens while no dataset is held or after Delete has cleared the OID, and the method
        /// never triggers a load.
        /// </summary>
        public void SetChanged()
        {
            if (sampleBo != null && sampleOid != Guid.Empty)
            {
                var sampleRow = SampleRow;
                if (sampleRow.RowState == DataRowState.Unchanged)
                {
                    sampleRow.SetModified();
                }
            }
        }

        public bool HasCurrentUserGroupAccess
        {
            // Access comes from any folder that grants it. A sample with no folders is reloaded
            // once in case the folder links were not loaded yet.
            get
            {
                var folders = Folders;
                if (folders.Count == 0 && !isNew)
                {
                    // Reload drops the cached dataset, so the Folders read that follows reloads it
                    // from persistence.
                    Reload();
                    folders = Folders;
                    if (folders.Count == 0)
                    {
                        // A sample with no folder inherits access from its master standard, or
                        // else from its fulltone. A sample with neither is accessible.
                        return MasterStandard != null ? MasterStandard.HasCurrentUserGroupAccess : 
                            Fulltone == null || Fulltone.HasCurrentUserGroupAccess;
                    }
                }

                return folders.Any(folder => folder.HasCurrentUserGroupAccess());
            }
        }

        public bool HasCurrentUserEditPermission() => HasCurrentUserEditPermission(out string _);

        /// <summary>
        /// Checks the write permission that matches SampleType. At most one case applies, so
        /// message holds either nothing or one localized line ending in a newline. Types not
        /// listed, dependents and plain samples among them, always pass.
        /// </summary>
        public bool HasCurrentUserEditPermission(out string message)
        {
            // The principal comes from the current user state, so the result can change between
            // calls if the user changes.
            var principal = ServiceLocator.ObjectFactory.Create<IUserState>().Principal;
            message = "";
            bool hasError = false;

            switch (SampleType)
            {
                case SAMPLE_TYPE.SUBSTRATE:
                {
                    if (!principal.HasColibriPermission(Permissions.Permission.SubstrateW))
                    {
                        message += Literals.Instance.GetLiteral("INSUFFICIENT_PERMISSIONS") + Environment.NewLine;
                        hasError = true;
                    }
                    break;
                }

                case SAMPLE_TYPE.CALIBRATION_SUBSTRATE:
                {
                    if (!principal.HasColibriPermission(Permissions.Permission.CalibrationSubstrateW))
                    {
                        message += Literals.Instance.GetLiteral("INSUFFICIENT_PERMISSIONS") + Environment.NewLine;
                        hasError = true;
                    }
                    break;
                }

                case SAMPLE_TYPE.CatalogShade:
                {
                    if (!principal.HasColibriPermission(Permissions.Permission.CatalogW))
                    {
                        message += Literals.Instance.GetLiteral("INSUFFICIENT_PERMISSIONS") + Environment.NewLine;
                        hasError = true;
                    }
                    break;
                }

                case SAMPLE_TYPE.Standard:
                {
                    if (!principal.HasColibriPermission(Permissions.Permission.StandardRw))
                    {
                        message += Literals.Instance.GetLiteral("INSUFFICIENT_PERMISSIONS") + Environment.NewLine;
                        hasError = true;
                    }
                    break;
                }

                case SAMPLE_TYPE.DEPENDENT_STANDARD:
                case SAMPLE_TYPE.DEPENDENT_STANDARD_FULLTONE:
                case SAMPLE_TYPE.DEPENDENT_STANDARD_BREAKDOWN:
                case SAMPLE_TYPE.DEPENDENT_SAMPLE_BREAKDOWN:
                case SAMPLE_TYPE.SAMPLE:
                case SAMPLE_TYPE.Calibration:
                default:
                    break;
            }

            return !hasError;
        }

        public bool HasCurrentUserReadPermission() => HasCurrentUserReadPermission(out string _);

        /// <summary>
        /// Same structure as the edit check, except that either the write or the read permission
        /// grants read access for each guarded type.
        /// </summary>
        public bool HasCurrentUserReadPermission(out string message)
        {
            var principal = ServiceLocator.ObjectFactory.Create<IUserState>().Principal;
            message = "";
            bool hasError = false;

            switch (SampleType)
            {
                case SAMPLE_TYPE.SUBSTRATE:
                {
                    if (!principal.HasColibriPermission(Permissions.Permission.SubstrateW) &&
                        !principal.HasColibriPermission(Permissions.Permission.SubstrateR))
                    {
                        message += Literals.Instance.GetLiteral("INSUFFICIENT_PERMISSIONS") + Environment.NewLine;
                        hasError = true;
                    }
                    break;
                }

                case SAMPLE_TYPE.CALIBRATION_SUBSTRATE:
                {
                    if (!principal.HasColibriPermission(Permissions.Permission.CalibrationSubstrateW) &&
                        !principal.HasColibriPermission(Permissions.Permission.CalibrationSubstrateR))
                    {
                        message += Literals.Instance.GetLiteral("INSUFFICIENT_PERMISSIONS") + Environment.NewLine;
                        hasError = true;
                    }
                    break;
                }

                case SAMPLE_TYPE.CatalogShade:
                {
                    if (!principal.HasColibriPermission(Permissions.Permission.CatalogW) &&
                        !principal.HasColibriPermission(Permissions.Permission.CatalogR))
                    {
                        message += Literals.Instance.GetLiteral("INSUFFICIENT_PERMISSIONS") + Environment.NewLine;
                        hasError = true;
                    }
                    break;
                }

                case SAMPLE_TYPE.Standard:
                {
                    if (!principal.HasColibriPermission(Permissions.Permission.StandardRw) &&
                        !principal.HasColibriPermission(Permissions.Permission.StandardR))
                    {
                        message += Literals.Instance.GetLiteral("INSUFFICIENT_PERMISSIONS") + Environment.NewLine;
                        hasError = true;
                    }
                    break;
                }

                case SAMPLE_TYPE.DEPENDENT_STANDARD:
                case SAMPLE_TYPE.DEPENDENT_STANDARD_FULLTONE:
                case SAMPLE_TYPE.DEPENDENT_STANDARD_BREAKDOWN:
                case SAMPLE_TYPE.DEPENDENT_SAMPLE_BREAKDOWN:
                case SAMPLE_TYPE.SAMPLE:
                case SAMPLE_TYPE.Calibration:
                default:
                    break;
            }

            return !hasError;
        }

        /// <summary>
        /// Appends " (n)" to Name until no live sample of another OID in the parent folders has the
        /// same name. Samples are read from the database, so unsaved siblings are not seen. With
        /// one folder and clashes on "Red" and "Red (1)", the name becomes "Red (2)".
        /// </summary>
        public void MakeNameUniqueInParentFolder()
        {
            if (Folders.Count == 0)
            {
                // A sample outside any folder keeps its name unchanged.
                return;
            }

            bool unique = false;
            string newName = Name;
            int addIndex = 0;
            while (!unique)
            {
                foreach (IFolder folder in Folders)
                {
                    // addIndex grows once per folder checked, so the suffix numbers keep rising
                    // across passes.
                    addIndex++;
                    unique = true; // in case ther are no samples in folder

                    var dataLayerBase = new SampleDO();
                    var sampleDs = new SampleDS();

                    dataLayerBase.GetSamples(sampleDs, folder.OID);

                    foreach (SampleDS.SampleRow aRow in sampleDs.Sample)
                    {
                        if (aRow.Name == newName && aRow.Sample_OID != OID)
                        {
                            // Historized and archived samples with the same name do not count as
                            // clashes.
                            if (!aRow.IsStatusNull() && (aRow.Status == SampleLifeCycleStatus.Historized.Code || aRow.Status == SampleLifeCycleStatus.Archived.Code))
                                continue;
                            else
                            {
                                newName = new StringBuilder(Name).Append(" (").Append(addIndex).Append(")").ToString();
                                unique = false;
                                break;
                            }
                        }
                    }
                }
            }

            // Writing Name also renames loaded breakdown samples and raises Changed("Name").
            Name = newName;
        }

        /// <summary>
        /// Queries each folder by the trimmed Name and returns false on the first row with a
        /// different OID. Unlike MakeNameUniqueInParentFolder, it does not ignore historized or
        /// archived rows.
        /// </summary>
        public bool IsNameUniqueInParentFolders
        {
            get
            {
                using (var dataLayerBase = new SampleDO())
                {
                    foreach (IFolder folder in Folders)
                    {
                        if (folder != null)
                        {
                            var sampleBo = new SampleBO();

                            dataLayerBase.GetSamplesByNameAndFolder(sampleBo, Name.Trim(), folder.OID);

                            foreach (SampleDS.SampleRow aRow in sampleBo.Sample)
                            {
                                if (aRow.Sample_OID != OID)
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
                return true;
            }
        }

        public bool IsIdUnique
        {
            get
            {
                // A missing ID never clashes.
                if (string.IsNullOrEmpty(ID))
                {
                    return true;
                }

                try
                {
                    var dataLayerBase = new SampleDO();
                    var sampleBo = new SampleBO();

                    // The lookup is by ID and SampleType with Guid.Empty as the folder, so samples
                    // of other types may share the ID.
                    dataLayerBase.GetSamplesByIDTypeFolder(sampleBo, ID, SampleType, Guid.Empty);
                    // This sample's own row is removed from the result, and the removal is
                    // committed, so only other samples are counted.
                    sampleBo.RemoveSample_BySample_OID(OID);
                    sampleBo.AcceptChanges();
                    dataLayerBase.Dispose();
                    return sampleBo.Sample.Count == 0;
                }
                catch (Exception oException)
                {
                    // A failed query is logged and the ID is treated as unique.
                    ServiceLocator.ObjectFactory.Create<ILoggerHelper>().LogException(Log, oException.Message, oException);
                    return true; // no standards
                }
            }
        }
        /// <summary>
        /// Finds the Standard for an ID. It tries an exact lookup first, then a search that ignores
        /// leading zeros, so "00123" can return a live standard whose ID is "123" or "0123".
        /// Archived and historized standards are skipped only in the fallback. Errors are logged
        /// and give null.
        /// </summary>
        public static ISample GetStandardById(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }

            try
            {
                var dataLayerBase = new SampleDO();
                var sampleBo = new SampleBO();

                dataLayerBase.GetSamplesByIDTypeFolder(sampleBo, id, SAMPLE_TYPE.Standard, Guid.Empty);
                dataLayerBase.Dispose();

                if (sampleBo.Sample.Count > 0)
                {
                    // Only the first matching row is used, and the object comes from the factory
                    // cache rather than from this query's dataset.
                    return ColibriBusinessObjectFactory.GetSampleIfExists(sampleBo.Sample[0].Sample_OID);
                }
                else
                {
                    var sampleSearch = new SampleSearch();

                    // Both sides are compared with leading zeros stripped, because the search term
                    // may match IDs that differ only in padding.
                    string idTrimmedLeft = id.TrimStart('0');
                    sampleSearch.Id = id.TrimStart('0');
                    sampleSearch.Search();

                    foreach (var standard in sampleSearch.SearchResult)
                    {
                        if (standard.Status != SampleLifeCycleStatus.Archived && standard.Status != SampleLifeCycleStatus.Historized)
                        {
                            string standardIdTrimmedLeft = standard.ID.TrimStart('0');
                            if (idTrimmedLeft == standardIdTrimmedLeft)
                            {
                                return standard;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceLocator.ObjectFactory.Create<ILoggerHelper>().LogException(Log, ex.Message, ex);
            }
            return null; // no standards
        }

        /// <summary>
        /// Breakdowns and dependents that have a fulltone take their allowed states from the
        /// fulltone. Otherwise the status machine decides for the current principal. A dependent
        /// whose master is not Approved has Approved removed, so it cannot be approved before its
        /// master.
        /// </summary>
        public SampleLifeCycleStatus[] GetAllowedTargetStates()
        {
            if (Fulltone != null) // breakdown and dependents follow fulltone, Classic
            {
                return Fulltone.GetAllowedTargetStates();
            }

            SampleLifeCycleStatus[] allowedStates = Status.GetAllowedTargetStates(ServiceLocator.ObjectFactory.Create<IUserState>().Principal);

            // Special states "Approved"
            if (MasterStandard != null && MasterStandard.Status != SampleLifeCycleStatus.Approved)
            {
                var states = new ArrayList();
                foreach (SampleLifeCycleStatus state in allowedStates)
                {
                    if (state.Code != SampleLifeCycleStatus.Approved.Code) // remove Approved state
                    {
                        _ = states.Add(state);
                    }
                }
                allowedStates = (SampleLifeCycleStatus[])states.ToArray(typeof(SampleLifeCycleStatus));
            }

            return allowedStates;
        }

        public IList<SampleLifeCycleStatus> GetAllowedTargetStatesList() => new List<SampleLifeCycleStatus>(GetAllowedTargetStates());

        /// <summary>
        /// True for a dependent standard itself, and for a breakdown whose fulltone is a dependent
        /// standard.
        /// </summary>
        public bool IsDependentStandardOrDependentStandardBreakdown => MasterStandard != null || (Fulltone != null && Fulltone.MasterStandard != null);

        /// <summary>
        /// Counts only non-historized dependents, because the parameterless
        /// GetDependentStandardEnum excludes historized ones.
        /// </summary>
        public bool HasDependentStandards
        {
            get
            {
                var enumerator = GetDependentStandardEnum();
                return enumerator.MoveNext();
            }
        }

        // Never assign this field.  Instead the Sample_OID is used to define which customPropertyTableType (e.g. sample or standard) of the properties shall be used.
        // This field is just for unit testing as a back way for overwrite customPropertyTableType.
        public CustomPropertiesType CustomPropertyTableType
        {
            // Without an override the table type is derived from SampleType on every read, so
            // changing SampleType also changes which property table Properties uses.
            get => customPropertyTableType ?? CustomPropertiesType.GetCustomPropertiesType(SampleType);

            set => customPropertyTableType = value;
        }

        public PropertiesDS PropertiesDS => Properties.PropertiesDS;

        // Assign this field. See also CustomPropertyTableType
        public ICustomPropertyContainer Properties
        {
            get
            {
                // The container is rebuilt for this OID when the table type changed, for example
                // after a SampleType change. An assigned container must be a
                // CustomPropertyContainerImpl, or the cast throws.
                if (properties == null || ((CustomPropertyContainerImpl)properties).PropertiesTableType != CustomPropertyTableType)
                {
                    properties = new CustomPropertyContainerImpl(CustomPropertyTableType, OID);
                }

                return properties;
            }
            set => properties = value;
        }

        public void CopyProperties(Guid newGuid)
        {
            // Copies this sample's properties to another owner OID through the current container.
            Properties.CopyProperties(newGuid);
        }

        /// <summary>
        /// Returns a new container for newGuid; Clone assigns it to the copy.
        /// </summary>
        public ICustomPropertyContainer CloneProperties(Guid newGuid) => Properties.CloneProperties(newGuid);

        public void SaveProperties()
        {
            // Persists pending property changes immediately, independent of Save.
            Properties.SaveProperties();
        }

        /// <summary>
        /// A DB null type reads as the enum default. The setter writes only when the value differs,
        /// so reading and setting the same type does not mark the row modified.
        /// </summary>
        [SuppressMessage("ReSharper", "ConditionIsAlwaysTrueOrFalse")]
        public SAMPLE_TYPE SampleType
        {
            get
            {
                SampleDS.SampleRow aRow = SampleRow;
                return aRow.IsSampleTypeNull() ? default : (SAMPLE_TYPE)aRow.SampleType;
            }

            set
            {
                SampleDS.SampleRow aRow = SampleRow;
                if (aRow != null && aRow.SampleType != (int)value)
                {
                    aRow.SampleType = (int)value;
                }
            }
        }

        public SampleBO SingleSampleDS
        {
            // Makes sure the held dataset contains only this sample. When it holds several
            // samples, it is replaced by a single-sample extract with no pending changes, and the
            // cached row is cleared so it is found again in the new dataset.
            get
            {
                LoadSampleBO();

                if (sampleBo.Sample.Count == 1)
                {
                    return sampleBo;
                }

                var singleSampleBo = sampleBo.GetSingleSampleDS(OID);
                singleSampleBo.AcceptChanges();
                sampleBo = singleSampleBo;
                row = null;
                return sampleBo;
            }
        }

        public SampleBO SampleBO
        {
            get
            {
                // Loads on demand, so this may return null when no persistence manager exists.
                LoadSampleBO();
                return sampleBo;
            }
        }

        public SampleDS SampleDS => SampleBO;

        /// <summary>
        /// Reloads when nothing is held or the held dataset has no Sample rows.
        /// </summary>
        internal void LoadSampleBO()
        {
            if (sampleBo == null || sampleBo.Sample.Count == 0)
            {
                if (sampleOid == Guid.Empty)
                {
                    // After Delete the OID is empty, so no reload is possible.
                    throw new ApplicationException("Cannot access a Sample, which has been deleted");
                }

                sampleBo = SelratiaPersistenceManager.Instance?.GetSampleDS(sampleOid);
                // The old row belonged to the discarded dataset and must be found again.
                row = null;

                // Freshly loaded data starts without pending changes, so HasChanges in Save
                // reflects only edits made afterwards.
                sampleBo?.AcceptChanges();
            }
        }

        public string ExportToClipboard()
        {
            LoadSampleBO();
            return sampleBo.ExportClipboardString();
        }

        /// <summary>
        /// Clones this standard as a dependent. Its own limits and spectra are removed, so it falls
        /// back to the master's limits and measurements (see InternalsLimits and
        /// GetCompatibleSpectrumMeasEnum). It then links to this standard and saves at once.
        /// </summary>
        public IDependentStandard CreateDependentStandard()
        {
            SampleImpl dependentStandard = CloneSample();

            // Passing false defers the save to the Save call below, so only one save happens.
            dependentStandard.RemoveOwnLimits(false);
            dependentStandard.RemoveOwnSpectra();
            dependentStandard.MasterStandard = this;
            dependentStandard.Save();

            return dependentStandard;
        }

        /// <summary>
        /// Copies only this sample's data into a new dataset with fresh GUIDs. The copy is marked
        /// new, so its first Save logs a Create event. Its dates are reset and its ID is cleared.
        /// </summary>
        [SuppressMessage("ReSharper", "ObjectCreationAsStatement")]
        private SampleImpl CloneSample()
        {
            var sampleBo = SampleBO.GetSingleSampleDS(OID);

            // create new GUIDs
            sampleBo.CreateNewGuids();

            var newSample = new SampleImpl(sampleBo);
            newSample.isNew = true;

            // Keeps the copy on the same property table even when an override was set on the
            // source.
            newSample.CustomPropertyTableType = CustomPropertyTableType;

            var utcNow = DateTime.UtcNow;
            newSample.SampleRow.CreationDate = utcNow;
            newSample.SampleRow.ModificationDate = utcNow;
            newSample.ID = null; // When subtypes are saved to DB, an 'ID'-StoredProcedure is executed to deliver new short ID

            return newSample;
        }

        /// <summary>
        /// Defaults to saving, copying the recipe result, skipping dependents, copying folder links
        /// and clearing the solid recipe.
        /// </summary>
        public ISample Clone()
        {
            return Clone(true);
        }


        public ISample Clone(bool doSave)
        {
            return Clone(doSave, true);
        }

        public ISample Clone(bool doSave, bool withRecipe)
        {
            return Clone(doSave, withRecipe, false);
        }

        public ISample Clone(bool doSave, bool withRecipe, bool withDepStandard)
        {
            return Clone(doSave, withRecipe, withDepStandard, true);
        }

        public ISample Clone(bool doSave, bool withRecipe, bool withDepStandard, bool addToFolder)
        {
            return Clone(doSave, withRecipe, withDepStandard, addToFolder, false);
        }

        /// <summary>
        /// Deep copy. Dependents are copied and saved at once when requested. Properties, the
        /// recipe result or an empty recipe, status, folder links and report template follow. The
        /// copy is saved when doSave is set, and breakdowns are cloned afterwards so each one
        /// points at the copy as its fulltone.
        /// </summary>
        public ISample Clone(bool doSave, bool withRecipe, bool withDepStandard, bool addToFolder, bool withSolidRecipe)
        {
            SampleImpl newStandard = CloneSample();

            // Copy the Dependent Standards and their properties
            if (withDepStandard)
            {
                using (var it = GetDependentStandardEnum(false))
                {
                    while (it.MoveNext())
                    {
                        // Each dependent is copied flat, without its own dependents, folders or
                        // solid recipe, and is saved immediately whatever doSave says.
                        ISample depStandard = it.Current.Clone(false, withRecipe, false, false, false);
                        newStandard.AddDependentStandard((SampleImpl)depStandard);
                        depStandard.Save();
                    }
                }
            }

            // Properties are cloned to the copy's new OID; until then the copy would resolve
            // properties for its own empty record.
            newStandard.Properties = CloneProperties(newStandard.OID);

            // RecipeResult loads the field recipeResult, which the next line clones.
            if (withRecipe && RecipeResult != null)
            {
                var newResult = recipeResult.Clone();

                var resultRow = ((IResult)newResult).LastResultSequence.ResultRow;
                // The result code is the last 12 hex digits of the result OID in upper case. In
                // the default 36-character GUID format the final group starts at index 24, so
                // "…-0123456789ab" gives "0123456789AB".
                resultRow.ResultCode = resultRow.Result_OID.ToString().Substring(24, 12).ToUpper();
                newStandard.RecipeResult = newResult;
            }
            else if (!withSolidRecipe)
            {
                // Without a copied result and without a requested solid recipe, the copy's recipe
                // is cleared. When withSolidRecipe is true, the copied recipe rows are kept.
                newStandard.RemoveRecipe();
            }
            // else: all removed beforehand.

            // Historized standards should not be copied as historized
            if (newStandard.Status == SampleLifeCycleStatus.Archived ||
                newStandard.Status == SampleLifeCycleStatus.Historized ||
                newStandard.Status == SampleLifeCycleStatus.Expired)
            {
                // Expired copies also restart as Development, so a copy never begins in a terminal
                // state.
                newStandard.Status = SampleLifeCycleStatus.Development;
            }

            if (addToFolder)
            {
                // Folder links are copied by OID only, so SampleType is not adjusted to the folder
                // type as AddToFolder(IFolder) would do.
                foreach (Guid guid in FolderIDs)
                {
                    newStandard.AddToFolder(guid);
                }
            }

            // The standard-report template is copied only when this sample has its own settings
            // that are not the default template.
            if (HasReportSettings(ReportTypeEnum.StandardReport) && !StandardReportSettingsImpl.IsDefaultStandardReportTemplate)
            {
                newStandard.ReportSettingsBO.AddReportTemplate(newStandard.OID, StandardReportSettingsImpl.ReportSettingsRow, "Sample");
            }

            if (doSave)
            {
                newStandard.Save();
            }

            using (var it = BreakdownLevelEnum)
            {
                // Breakdown copies are saved only when doSave is set; otherwise the caller must
                // save them with the parent.
                while (it.MoveNext())
                {
                    var depStandard = it.Current.Clone(false, withRecipe, false, false, false);
                    if (newStandard.breakdownSamples == null)
                    {
                        newStandard.breakdownSamples = new List<SampleImpl>();
                    }

                    // Linking before Save writes the copy's OID as the breakdown's fulltone
                    // reference.
                    depStandard.Fulltone = newStandard;
                    newStandard.breakdownSamples.Add((SampleImpl)depStandard);

                    if (doSave)
                    {
                        depStandard.Save();
                    }
                }
            }

            return newStandard;
        }

        public SampleDS.SampleRow SampleRow
        {
            // A cached row that was detached or deleted is dropped. The row is then found by OID
            // in SampleBO, which may load the dataset, and the result is null when it is not
            // there.
            get
            {
                if (row != null)
                {
                    if (row.RowState == DataRowState.Detached || row.RowState == DataRowState.Deleted)
                    {
                        row = null;
                    }
                }

                return row ?? (row = SampleBO?.Sample?.FindBySample_OID(sampleOid));
            }
        }

        public string ID
        {
            // Returns null when the row is missing or the ID is DB null, never an empty default.
            get => SampleRow is { } sampleRow && !sampleRow.IsIDNull() ? sampleRow.ID : null;

            set
            {
                SampleDS.SampleRow sampleRow = SampleRow;
                // ID and SampleCode are always written together; null clears both.
                if (value == null)
                {
                    sampleRow.SetIDNull();
                    sampleRow.SetSampleCodeNull();
                }
                else
                {
                    sampleRow.ID = value;
                    sampleRow.SampleCode = value;
                }
            }
        }

        string IStandardData.Status => Status.ToString();

        public string Name
        {
            // A breakdown ignores its own stored name and shows the fulltone's name with its
            // level, e.g. "Red [50%]" for level 50.
            get
            {
                var result = "";
                var sampleRow = SampleRow;
                if (sampleRow != null && !sampleRow.IsNameNull())
                    result = sampleRow.Name;

                if (Fulltone != null)
                {
                    return Fulltone.Name + " [" + BreakdownLevel.ToString() + "%]";
                }
                return result;
            }
            set
            {
                // Stored directly; breakdowns loaded into breakdownSamples get a new stored name
                // derived from this one.
                SampleRow.Name = value;

                UpdateBreakdownNames();

                Changed("Name");
            }
        }

        public byte[] ColorPreviewImage
        {
            // Renders ColorPreviewWithBreakdownLevels into a 100 by 100 image and returns it as
            // BMP bytes.
            get
            {
                var imageConverter = ServiceLocator.ObjectFactory.Create<IImageConverter>();
                var devExpressHelper = ServiceLocator.ObjectFactory.Create<IDevExpressHelper>();

                return imageConverter.ImageToByteArrayUsingBmpFormat(devExpressHelper.GetColorPreviewImage(ColorPreviewWithBreakdownLevels, 100, 100));
            }
        }

        /// <summary>
        /// Uses display values and includes private properties.
        /// </summary>
        public List<ILabelValueData> CustomPropertyData => GetCustomProperties(new KeyValuePairs(), true, true).LabelValue;

        public List<ILimitData> LimitData
        {
            get
            {
                // Each limit must be a LimitImpl; the cast throws otherwise. Inherited limits are
                // included through Limits.
                var data = new List<ILimitData>();
                foreach (ILimit limit in Limits)
                {
                    data.Add((LimitImpl)limit);
                }
                return data;
            }
        }

        public List<IMeasurementData> MeasurementData
        {
            get
            {
                // Every measurement must be a SpectrumMeasImpl, for the same reason.
                var data = new List<IMeasurementData>();
                foreach (ISpectrumMeas measurement in SpectrumMeasCollection.AllSpectrumMeas.ToList())
                {
                    data.Add((SpectrumMeasImpl)measurement);
                }
                return data;
            }
        }

        /// <summary>
        /// Reads a transient row value, which is not one of the stored columns handled elsewhere in
        /// this class.
        /// </summary>
        public double InkFilmThickness => SampleRow.TransientInkFilmThickness;

        public string Caption
        {
            // Picks the caption by precedence: dependent of a master, calibration sample,
            // calibration substrate, substrate, catalog, then membership in a Standard folder,
            // then plain sample, then standard. A sample that sits in a Standard folder therefore
            // gets the standard caption.
            get
            {
                var literals = Literals.Instance;
                if (MasterStandard != null)
                {
                    return literals.GetLiteral("DEPENDENT_STANDARD_OF_MASTER", Name, MasterStandard.Name);
                }
                if (IsCalibrationSample)
                {
                    return literals.GetLiteral("CALIBRATION_SAMPLE") + " " + Name;
                }
                if (IsCalibrationSubstrate)
                {
                    // Only the first folder of the matching folder type appears in the caption.
                    using (var it = GetFolderEnum(FolderType.CalibrationBacking))
                    {
                        if (it.MoveNext())
                        {
                            string folderPathAndName = it.Current.PathAndName;
                            return literals.GetLiteral("CALIBRATION_SUBSTRATE_OF_FOLDER", folderPathAndName, Name);
                        }
                    }
                    return literals.GetLiteral("CALIBRATION_SUBSTRATE") + " " + Name;
                }
                if (IsSubstrate)
                {
                    using (var it = GetFolderEnum(FolderType.Backing))
                    {
                        if (it.MoveNext())
                        {
                            string folderPathAndName = it.Current.PathAndName;
                            return literals.GetLiteral("SUBSTRATE_OF_FOLDER", folderPathAndName, Name);
                        }
                    }
                    return literals.GetLiteral("SUBSTRATE") + " " + Name;
                }
                if (IsCatalog)
                {
                    using (var it = GetFolderEnum(FolderType.Catalog))
                    {
                        if (it.MoveNext())
                        {
                            string folderPathAndName = it.Current.PathAndName;
                            return literals.GetLiteral("CATALOG_OF_FOLDER", folderPathAndName, Name);
                        }
                    }
                    return literals.GetLiteral("CATALOG") + " " + Name;
                }
                using (var it = GetFolderEnum(FolderType.Standard))
                {
                    if (it.MoveNext())
                    {
                        string folderPathAndName = it.Current.PathAndName;
                        return $"{CustomizedLiterals.Standard} {folderPathAndName}/{Name}";
                    }
                }
                if (IsSample)
                {
                    return literals.GetLiteral("SAMPLE") + " " + Name;
                }
                return CustomizedLiterals.Standard + " " + Name;
            }
        }

        public string ColorPreview
        {
            get
            {
                // In the navigation context the stored preview is returned without any
                // recalculation or fallback.
                if (ClassicRepositoryLoadSampleForNavigationContext.IsActive)
                {
                    // Bei erkennung eines Navigationskontext wird die Berechnung entfernt. Diese fand relativ weit oben im Aufrufstack statt und hat 20% Performance im NaviSearch gekostet.
                    return !SampleRow.IsColorPreviewNull() ? SampleRow.ColorPreview : "";
                }

                // Recalculates only when a preview or L*a*b* value is missing or zero.
                CalculateLabAndColorPreview(false);
                if (SampleRow == null || SampleRow.IsColorPreviewNull()
                    || SpectrumMeasCollection.DefaultSpectrumMeasEnum == null
                    || !SpectrumMeasCollection.DefaultSpectrumMeasEnum.MoveNext())
                {
                    // Without its own preview or default measurement, a dependent shows its
                    // master's preview; anything else shows an empty string.
                    return MasterStandard != null ? MasterStandard.ColorPreview : "";
                }
                return SampleRow.ColorPreview;
            }
        }

        public string ColorPreviewWithBreakdownLevels
        {
            get
            {
                // Joins the first parts of this sample's and each breakdown's preview, then all
                // the second parts. With own "A;B" and one breakdown "C;D", the result is
                // "A;C;B;D;".
                CalculateLabAndColorPreview(false);
                if (SampleRow == null || SampleRow.IsColorPreviewNull()
                    || SpectrumMeasCollection.DefaultSpectrumMeasEnum == null
                    || !SpectrumMeasCollection.DefaultSpectrumMeasEnum.MoveNext())
                {
                    return MasterStandard != null ? MasterStandard.ColorPreview : "";
                }

                // Each preview is expected as up to two segments separated by ";"; segments beyond
                // the second are ignored.
                string[] previews = SampleRow.ColorPreview.Split(';');

                string retValue = "";
                string retValue2 = "";
                if (previews.Length == 1)
                {
                    retValue += previews[0];
                    if (!retValue.EndsWith(";")) retValue += ";";
                }
                else if (previews.Length > 1)
                {
                    retValue += previews[0];
                    if (!retValue.EndsWith(";")) retValue += ";";
                    retValue2 += previews[1] + ";";
                    if (!retValue2.EndsWith(";")) retValue2 += ";";
                }
                // HasBreakdownLevels loads breakdowns through InitBreakdowns, so this can query
                // persistence.
                if (HasBreakdownLevels)
                {
                    foreach (var depSample in BreakdownLevels)
                    {
                        // Each breakdown contributes its own ColorPreview, which can itself fall
                        // back to a master's preview.
                        previews = depSample.ColorPreview.Split(';');
                        if (previews.Length == 1)
                        {
                            retValue += previews[0];
                            if (!retValue.EndsWith(";")) retValue += ";";
                        }
                        else if (previews.Length > 1)
                        {
                            retValue += previews[0];
                            if (!retValue.EndsWith(";")) retValue += ";";
                            retValue2 += previews[1] + ";";
                            if (!retValue2.EndsWith(";")) retValue2 += ";";
                        }
                    }
                }
                return retValue + retValue2;
            }
        }

        public ICollection<ISlot> GetGeometrieSpecularInstrumentSlots()
        {
            // Builds one slot per distinct geometry, specular and instrument combination, in order
            // of first appearance. A measurement whose conditions an existing slot already
            // Contains adds nothing.
            IList<ISlot> slots = new List<ISlot>();

            if (SpectrumMeasCollection.AllSpectrumMeas.Count == 0)
            {
                // Empty when there are no measurements.
                return slots;
            }

            foreach (ISpectrumMeas measurement in SpectrumMeasCollection.AllSpectrumMeas)
            {
                bool found = false;
                foreach (ISlot slot in slots)
                {
                    if (slot.Contains(measurement.SpectrumConditions))
                    {
                        found = true;
                    }
                }
                if (!found)
                {
                    slots.Add(SlotImpl.CreateSlotForGeometrySpecularInstrument());

                    slots[slots.Count - 1].Geometry = measurement.SpectrumConditions.Geometry;
                    slots[slots.Count - 1].Specular = measurement.SpectrumConditions.Specular;
                    slots[slots.Count - 1].InstrumentType = measurement.SpectrumConditions.InstrumentType;
                }
            }
            return slots;
        }

        /// <summary>
        /// Recalculates when forced, when Contrast is null, or when it is below 1e-7, which also
        /// covers zero and negative values.
        /// </summary>
        public void CalculateContrast(bool force)
        {
            var sampleRow = SampleRow;

            bool needsCalculation = false;

            if (sampleRow != null)
            {
                needsCalculation = force
                                   || sampleRow.IsContrastNull()
                                   || sampleRow.Contrast < 0.0000001;
            }

            if (needsCalculation)
            {
                CalculateContrast();
            }
        }

        /// <summary>
        /// Recalculates when forced, or when the preview is missing or empty, or when any of L, a,
        /// b, C or h is null or within 1e-7 of zero. A sample whose a* is exactly 0 is therefore
        /// recalculated on every call.
        /// </summary>
        public void CalculateLabAndColorPreview(bool force)
        {
            var sampleRow = SampleRow;

            bool needsCalculation = false;

            if (sampleRow != null)
            {
                needsCalculation = force
                                   || sampleRow.IsColorPreviewNull() || sampleRow.ColorPreview.Length == 0
                                   || sampleRow.IsLNull() || Math.Abs(sampleRow.L) < 0.0000001
                                   || sampleRow.IsaNull() || Math.Abs(sampleRow.a) < 0.0000001
                                   || sampleRow.IsbNull() || Math.Abs(sampleRow.b) < 0.0000001
                                   || sampleRow.IsCNull() || Math.Abs(sampleRow.C) < 0.0000001
                                   || sampleRow.IshNull() || Math.Abs(sampleRow.h) < 0.0000001;
            }

            if (needsCalculation)
            {
                CalculateLabAndColorPreview();
            }
        }

        /// <summary>
        /// Compares previews after removing ";" and ","; only the stored value is trimmed. "
        /// 12,34;56 " and "12,34;56" both reduce to "123456" and need no update. A null
        /// newColorPreview throws here, and CalculateLabAndColorPreview catches and logs that.
        /// </summary>
        public static bool NeedColorPreviewUpdate(SampleDS.SampleRow sampleRow, string newColorPreview)
        {
            if (sampleRow.IsColorPreviewNull())
            {
                // A row with no preview always needs one.
                return true;
            }

            string oldColorPreview = sampleRow.ColorPreview.Trim().Replace(";", "").Replace(",", ""); // whitespaces not removed in DB for ColorPreview!!

            newColorPreview = newColorPreview.Replace(";", "");
            newColorPreview = newColorPreview.Replace(",", "");

            return oldColorPreview != newColorPreview;
        }

        public string GetColorPreview(ISlot slot)
        {
            // Returns the preview of the first measurement in the slot, or "" when there is none.
            using (var it = SpectrumMeasCollection.GetSpectrumMeasEnum(slot))
            {
                if (it != null && it.MoveNext())
                    return it.Current.ColorPreview;
            }
            return "";
        }

        /// <summary>
        ///     Makes clone of list.
        /// </summary>
        /// <returns></returns>
        public List<double> DefinedBreakdownLevels
        {
            // With measurements, the levels come from the loaded breakdown samples in their sorted
            // order. Without them, the levels are parsed from the semicolon list in the blob with
            // the current culture, skipping entries that do not parse. "75;50;x;25" gives 75, 50,
            // 25.
            get
            {
                var breakdownLevels = new List<double>();
                if (HasSpectrumMeasCollection)
                {
                    using (IEnumerator<IDependentStandard> it = BreakdownLevelEnum)
                    {
                        while (it.MoveNext())
                        {
                            breakdownLevels.Add(it.Current.BreakdownLevel);
                        }
                    }
                }
                else
                {
                    // BlobSampleDS always has at least one Blob row, because InitBlob adds one
                    // when the blob is empty.
                    foreach (string breakdownLevel in BlobSampleDS.Blob[0].BreakdownLevels.Split(';'))
                    {
                        if (double.TryParse(breakdownLevel, out double breakdownLevelNr))
                        {
                            breakdownLevels.Add(breakdownLevelNr);
                        }
                    }
                }
                return breakdownLevels;
            }
        }

        public void CalculateContrast()
        {
            // Takes contrast from the default measurement; no measurement, or a NaN contrast,
            // stores DB null.
            using (IEnumerator<ISpectrumMeas> it = SpectrumMeasCollection.DefaultSpectrumMeasEnum)
            {
                var sampleRow = SampleRow;
                if (it != null && it.MoveNext())
                {
                    var value = it.Current?.ColorCoordinate?.Contrast ?? double.NaN;
                    if (double.IsNaN(value))
                    {
                        sampleRow.SetContrastNull();
                    }
                    else
                    {
                        sampleRow.Contrast = value;
                    }
                }
                else
                {
                    sampleRow.SetContrastNull();
                }
            }
        }

        public void CalculateLabAndColorPreview()
        {
            // Copies preview and colour coordinates from the default measurement into the row.
            // Each value is written only when it differs, so unchanged data does not mark the row
            // modified.
            using (IEnumerator<ISpectrumMeas> it = SpectrumMeasCollection.DefaultSpectrumMeasEnum)
            {
                var sampleRow = SampleRow;
                if (it != null && it.MoveNext())
                {
                    try
                    {
                        string newColorPreview = it.Current?.ColorPreview;
                        // Skips the write when the preview differs only in separators.
                        if (NeedColorPreviewUpdate(sampleRow, newColorPreview))
                        {
                            sampleRow.ColorPreview = newColorPreview;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Better logging than null reference:
                        Log?.Error("NeedColorPreviewUpdate failed 1144", ex);
                    }

                    // Coordinates come from the first colour-coordinate row of the default
                    // over-white spectrum; without that spectrum, L*a*b* are left untouched.
                    var spectrum = it.Current?.DefaultOverWhiteSpectrum;

                    if (spectrum != null)
                    {
                        ColorCoordinateDS.ColorCoordinateRow row = spectrum.ColorCoordinate.ColorCoordinate[0];

                        if (sampleRow != null)
                        {
                            // Values within 1e-6 of the stored ones count as equal and are not
                            // rewritten.
                            if (sampleRow.IsLNull() || Math.Abs(sampleRow.L - row.L) > 0.000001)
                                sampleRow.L = row.L;
                            if (sampleRow.IsaNull() || Math.Abs(sampleRow.a - row.a) > 0.000001)
                                sampleRow.a = row.a;
                            if (sampleRow.IsbNull() || Math.Abs(sampleRow.b - row.b) > 0.000001)
                                sampleRow.b = row.b;
                            if (sampleRow.IsCNull() || Math.Abs(sampleRow.C - row.C) > 0.000001)
                                sampleRow.C = row.C;
                            if (sampleRow.IshNull() || Math.Abs(sampleRow.h - row.h) > 0.000001)
                                sampleRow.h = row.h;
                        }
                    }
                }
                else
                {
                    // Without a measurement all coordinates become 0 and the preview becomes "".
                    // The conditional overload will therefore treat this sample as needing
                    // recalculation again.
                    sampleRow.L = 0;
                    sampleRow.a = 0;
                    sampleRow.b = 0;
                    sampleRow.C = 0;
                    sampleRow.h = 0;
                    sampleRow.ColorPreview = "";
                }
            }
        }

        /// <summary>
        ///     Update all auto limits.
        ///     For the check flag SetChanged is called in the method.
        /// </summary>
        public void UpdateAutomaticLimits()
        {
            // When this sample has no own limits, LimitEnum yields the fulltone's or master's
            // limits, and those are the ones updated.
            using (IEnumerator<ILimit> it2 = LimitEnum)
            {
                while (it2.MoveNext())
                {
                    ILimit limit = it2.Current;
                    // UpdateAllAutoLimits reports whether it changed anything; only a change marks
                    // the row modified.
                    if (limit != null && limit.IsAutoLimit && limit.UpdateAllAutoLimits(this))
                    {
                        SetChanged();
                    }
                }
            }
        }

        public string ModificationDateAsString
        {
            get
            {
                // Dates are stored as UTC. They are shown in local time with the current culture,
                // and a missing date gives "".
                SampleDS.SampleRow aRow = SampleRow;
                if (aRow == null || aRow.IsModificationDateNull())
                {
                    return "";
                }

                DateTime dateTime = aRow.ModificationDate;
                dateTime = dateTime.ToLocalTime();
                return dateTime.ToString(CultureInfo.CurrentCulture);
            }
        }

        public DateTime CreationDate
        {
            get
            {
                SampleDS.SampleRow sampleRow = SampleRow;
                // A missing creation date reads as DateTime.MinValue.
                return sampleRow.IsCreationDateNull() ? DateTime.MinValue : sampleRow.CreationDate;
            }

            set => SampleRow.CreationDate = value;
        }

        public DateTime ModificationDate
        {
            get
            {
                SampleDS.SampleRow sampleRow = SampleRow;
                // A missing modification date falls back to the creation date.
                return sampleRow.IsModificationDateNull() ? CreationDate : sampleRow.ModificationDate;
            }

            set => SampleRow.ModificationDate = value;
        }

        string IStandardData.SampleType => SampleType.ToString();

        [Obsolete("The values of SampleRow.FormulationType are often non-equal to ResultRow.FormulationParameters.FormulationType! JDoe: It is intended for use in the FUTURE.")]
        public FORMULATION_TYPE FormulationType
        {
            get
            {
                // A null type is logged as a warning and treated as the default type.
                if (SampleRow.IsFormulationTypeNull())
                {
                    Log?.Warn("SampleRow: FormulationType Null! -> Using DEFAULT: Solid");
                    return FORMULATION_TYPE.DEFAULT;
                }
                return (FORMULATION_TYPE)SampleRow.FormulationType;
            }
        }

        /// <summary>
        /// A new wrapper is built on every access; it keeps no state of its own between calls.
        /// </summary>
        public ISpectrumMeasCollection SpectrumMeasCollection => new SpectrumMeasCollectionImpl(this);

        /// <summary>
        /// Kept for the life of the instance, unlike Recipe, which Save and RemoveRecipe drop.
        /// </summary>
        public SolidRecipeImpl SolidRecipe => solidRecipe ?? (solidRecipe = new SolidRecipeImpl(this));

        /// <summary>
        /// Recipe and SolidRecipe are separate SolidRecipeImpl instances over the same sample.
        /// </summary>
        public IRecipe Recipe => recipe ?? (recipe = new SolidRecipeImpl(this));

        public IList<Guid> FolderIDs
        {
            get
            {
                var folderIDs = new List<Guid>();
                // Collects the folder OIDs of the Folder_Sample link rows for this sample in the
                // held dataset.
                foreach (SampleDS.Folder_SampleRow aRow in SampleBO.Folder_Sample)
                {
                    if (aRow.Sample_OID == sampleOid)
                    {
                        folderIDs.Add(aRow.Folder_OID);
                    }
                }
                return folderIDs;
            }
        }

        public void AddToFolder(IFolder folder)
        {
            // Adds the link first, then aligns SampleType with the folder so the matching editor
            // opens.
            AddToFolder(folder.OID);
            SetSampleTypeToFolderType(folder);
        }

        /*
         * 7723: If any folder type is set, try to set it depending 
         * on folder type to enable correct form open
         */
        private void SetSampleTypeToFolderType(IFolder folder)
        {
            // Moving into a StandardTemplate folder turns this sample and each non-historized
            // dependent into StandardTemplate. The dependents are saved immediately, but this
            // sample is not.
            if (folder.FolderType == FolderType.StandardTemplate)
            {
                SampleType = SAMPLE_TYPE.StandardTemplate;
                using (var it = GetDependentStandardEnum())
                {
                    while (it.MoveNext())
                    {
                        if (it.Current != null)
                        {
                            it.Current.SampleType = SAMPLE_TYPE.StandardTemplate;
                            it.Current.Save();
                        }
                    }
                }
            }

            // Only folder types numbered below Brand map to a sample type.
            if (!((int)folder.FolderType < (int)FolderType.Brand))
            {
                return;
            }

            // Relies on FolderType and SAMPLE_TYPE using the same numbers for these folder types.
            SampleType = (SAMPLE_TYPE)((int)folder.FolderType);
        }

        public void AddToFolder(Guid folderOid)
        {
            // A duplicate link is rejected with an exception instead of being ignored.
            if (IsInFolder(folderOid))
            {
                throw new ApplicationException("Folder already contains this sample");
            }
            _ = SampleBO.Folder_Sample.AddFolder_SampleRow(Framework.SequentialGuids.SequentialGuidCreator.NewGuid(), folderOid, SampleRow);
            // Marks the sample row modified so Save persists a change that touched only the link
            // table.
            SetChanged();
        }

        public void RemoveFromFolder(IFolder folder)
        {
            // Deletes the first live link to the given folder and stops. A null folder deletes the
            // first live link of this sample to any folder.
            IEnumerator foldersamples = SampleBO.Folder_Sample.GetEnumerator();
            while (foldersamples != null && foldersamples.MoveNext())
            {
                SampleDS.Folder_SampleRow aRow = (SampleDS.Folder_SampleRow)foldersamples.Current;
                if (aRow == null || aRow.RowState != DataRowState.Deleted)
                {
                    if (folder == null || aRow.Folder_OID == folder.OID)
                    {
                        if (aRow.Sample_OID == OID)
                        {
                            aRow.Delete();
                            SetChanged();

                            return;
                        }
                    }
                }
            }
        }

        public void RemoveFromAllFolders()
        {
            // Runs backwards because Delete on an Added row removes it from the table, which would
            // shift the following indices.
            for (int rowIx = SampleBO.Folder_Sample.Count - 1; rowIx >= 0; rowIx--)
            {
                SampleDS.Folder_SampleRow aRow = SampleBO.Folder_Sample[rowIx];
                if (aRow.RowState != DataRowState.Deleted && aRow.Sample_OID == OID)
                {
                    aRow.Delete();
                    SetChanged();
                }
            }
        }

        public IList<IFolder> Folders
        {
            get
            {
                // Resolves each live link through the factory. Folders that no longer exist are
                // left out, and the list is read-only.
                IList<IFolder> folders = new List<IFolder>();
                foreach (SampleDS.Folder_SampleRow aRow in SampleRow.GetFolder_SampleRows())
                {
                    if (aRow.RowState != DataRowState.Deleted)
                    {
                        IFolder folder = ColibriBusinessObjectFactory.GetFolder(aRow.Folder_OID, CustomPropertiesType.NONE);
                        if (folder != null)
                        {
                            folders.Add(folder);
                        }
                    }
                }

                folders = new ReadOnlyList<IFolder>(folders);
                return folders;
            }
        }

        public IEnumerator<IFolder> GetFolderEnum(FolderType folderType)
        {
            // Same walk as Folders, but over the dataset's link table and filtered by folder type;
            // a fresh list is built each call.
            IList<IFolder> folders = new List<IFolder>();
            IEnumerator foldersamples = SampleBO.Folder_Sample.GetEnumerator();
            while (foldersamples != null && foldersamples.MoveNext())
            {
                SampleDS.Folder_SampleRow aRow = (SampleDS.Folder_SampleRow)foldersamples.Current;
                if (aRow == null || aRow.RowState != DataRowState.Deleted)
                {
                    if (aRow.Sample_OID == OID)
                    {
                        IFolder folder = ColibriBusinessObjectFactory.GetFolder(aRow.Folder_OID, CustomPropertiesType.NONE);
                        if (folder != null && folder.FolderType == folderType)
                        {
                            folders.Add(folder);
                        }
                    }
                }
            }
            return folders.GetEnumerator();
        }

        public void Delete()
        {
            Delete(true);
        }

        public void Delete(bool doSave)
        {
            // Only a fulltone deletes its breakdowns, each with the same doSave, before deleting
            // itself.
            if (Fulltone == null)
            {
                using (var it = BreakdownLevelEnum)
                {
                    while (it.MoveNext())
                    {
                        it.Current.Delete(doSave);
                    }
                }
            }

            LoadSampleBO();
            // Removes this sample's rows from the held dataset; with doSave false the removal
            // stays pending in that dataset.
            sampleBo.RemoveSample_BySample_OID(OID);

            if (doSave)
            {
                _ = SelratiaPersistenceManager.Instance.Save(SampleBO);
            }

            // After the cache entry is dropped and the OID cleared, this instance cannot load data
            // again.
            ColibriBusinessObjectFactory.RemoveFromCache(sampleOid);
            sampleOid = Guid.Empty;
        }

        public bool HasSpectrumMeasCollection
        {
            get
            {
                // True when at least one measurement exists in any slot.
                using (var it = SpectrumMeasCollection.AllSpectrumMeasEnum)
                {
                    return it.MoveNext();
                }
            }
        }

        public bool GetHasSpectrumMeasCollection(ISlot slot)
        {
            // True when the slot has at least one measurement.
            using (var it = SpectrumMeasCollection.GetSpectrumMeasEnum(slot))
            {
                return it.MoveNext();
            }
        }

        /// <summary>
        /// Counts compatible measurements, which can include measurements from other slots that the
        /// collection accepts as compatible.
        /// </summary>
        public bool HasCompatibleSpectrumMeasCollection(ISlot slot) => SpectrumMeasCollection.HasCompatibleSpectrumMeasForSlot(slot) > 0;

        public bool Metallic
        {
            get
            {
                SampleDS.SampleRow sampleRow = SampleRow;
                // A null column reads as false.
                return !sampleRow.IsMetallicNull() && sampleRow.Metallic;
            }
            set => SampleRow.Metallic = value;
        }

        public bool OpticalContact
        {
            get
            {
                SampleDS.SampleRow sampleRow = SampleRow;
                // Stored as an integer; any non-zero value reads as true, and the setter writes
                // only 0 or 1.
                return !sampleRow.IsContactNull() && sampleRow.Contact != 0;
            }
            set => SampleRow.Contact = value == false ? 0 : 1;
        }

        /// <summary>
        /// Calibration substrates are substrates too, so checks on IsSubstrate apply to both types.
        /// </summary>
        public bool IsSubstrate => SampleType == SAMPLE_TYPE.SUBSTRATE || SampleType == SAMPLE_TYPE.CALIBRATION_SUBSTRATE;

        public bool IsCatalog => SampleType == SAMPLE_TYPE.CatalogShade;

        public bool IsStandardTemplate => SampleType == SAMPLE_TYPE.StandardTemplate;

        public bool IsSample => SampleType == SAMPLE_TYPE.SAMPLE;

        public bool IsCalibrationSubstrate => SampleType == SAMPLE_TYPE.CALIBRATION_SUBSTRATE;

        public bool IsCalibrationSample => SampleType == SAMPLE_TYPE.Calibration;

        public string AllWarningsAsString
        {
            get
            {
                // Returns null rather than an empty string when there are no warnings; otherwise
                // each warning ends with "\n".
                var warnings = GetWarnings(true, true);
                if (warnings.Count == 0)
                {
                    return null;
                }

                var stringBuilder = new StringBuilder();
                foreach (string warning in warnings)
                {
                    stringBuilder.Append(warning);
                    stringBuilder.Append('\n');
                }
                return stringBuilder.ToString();
            }
        }

        public List<string> AllWarnings => GetWarnings(true, true);

        /// <summary>
        /// Checks every measurement's conditions against the white base and the substrate. One
        /// warning is added per measurement lacking a counterpart, so two measurements under the
        /// same conditions give two equal warnings.
        /// </summary>
        public List<string> GetWarnings(bool checkWhitebase, bool checkSubstrate)
        {
            var warnings = new List<string>();

            if (!checkSubstrate && !checkWhitebase)
            {
                // With both checks off, no measurement is read.
                return warnings;
            }

            var literals = Literals.Instance;
            using (var it = SpectrumMeasCollection.AllSpectrumMeasEnum)
            {
                while (it.MoveNext())
                {
                    ISpectrumConditions conditions = it.Current.SpectrumConditions;

                    if (checkWhitebase)
                    {
                        // For a breakdown, WhiteBase and Substrate resolve through the fulltone.
                        IStandard whiteBase = WhiteBase;
                        if (whiteBase != null && whiteBase.SpectrumMeasCollection.GetMeasurement(conditions) == null)
                        {
                            warnings.Add(literals.GetLiteral("WHITE_BASE") + " " + whiteBase.Name + ": " + literals.GetLiteral("NO_COMPATIBLE_MEASUREMENT") + " " + conditions);
                        }
                    }

                    if (checkSubstrate && !IsSubstrate) // root substrate standard does not need warning
                    {
                        ISubstrate substrate = Substrate;
                        if (substrate != null && substrate.SpectrumMeasCollection.GetMeasurement(conditions) == null)
                        {
                            warnings.Add(literals.GetLiteral("SUBSTRATE") + " " + substrate.Name + ": " + literals.GetLiteral("NO_COMPATIBLE_MEASUREMENT") + " " + conditions);
                        }
                    }
                }
            }

            return warnings;
        }

        /// <summary>
        /// Moves the sample out of every folder of the target's folder type and into the target,
        /// then saves if asked. It returns false for a null folder, for breakdowns, and when the
        /// sample is already in the target.
        /// </summary>
        public bool MoveToFolder(IFolder folder, bool doSave)
        {
            if (folder == null)
            {
                return false;
            }

            if (Fulltone != null)
            {
                return false; // Fulltone and dependents cannot be moved
            }

            using (IEnumerator<IFolder> it = GetFolderEnum(folder.FolderType))
            {
                while (it.MoveNext())
                {
                    if (it.Current.OID == folder.OID)
                    {
                        return false; // already moved
                    }

                    // Links are removed while the enumeration runs; the enumerator holds its own
                    // list, so removal does not disturb it.
                    RemoveFromFolder(it.Current);
                }
            }
            // AddToFolder(IFolder) may also change SampleType to match the folder.
            AddToFolder(folder);
            if (doSave)
            {
                Save();
            }

            return true;
        }

        public IEnumerator<ICustomPropertyType> CustomPropertyTypeEnum => Properties.CustomPropertyTypeEnum;

        public ICustomPropertyValue GetCustomProperty(ICustomPropertyType type) => Properties.GetCustomProperty(type);

        public IList<ICustomPropertyType> CustomPropertyTypes => Properties.CustomPropertyTypes;

        public ICustomPropertyValue GetCustomProperty(string type) => Properties.GetCustomProperty(type);

        public bool HasPropertyChanges() => Properties.HasPropertyChanges();

        /// <summary>
        /// Guid.Empty after Delete.
        /// </summary>
        public override Guid OID => sampleOid;

        public override bool Save()
        {
            // Saves the recipe result too and always reports success; failures surface as
            // exceptions.
            Save(true);
            return true;
        }

        /// <summary>
        /// Merges into the caller's dataset instead of persisting, and leaves the recipe result
        /// unsaved.
        /// </summary>
        public void Save(SampleDS sampleDs)
        {
            Save(false, sampleDs);
        }

        public void Save(bool saveRecipeResult)
        {
            Save(saveRecipeResult, null);
        }

        public void Save(bool saveRecipeResult, SampleDS sampleDs)
        {
            // Related objects go first: substrate and white base are saved, and pending breakdown
            // deletions are carried out.
            SaveChildren();

            // Without a Sample no children exist
            if (sampleBo != null)
            {
                // Sets the modification date and colour preview before the change check below sees
                // the row.
                PrepareSave();

                if (blobSampleDs != null)
                {
                    // Must come before the needSaveBlob check, because the Blob setter raises that
                    // flag when the compressed text differs.
                    Blob = StreamCompressor.Compress(blobSampleDs);
                }

                if (needSaveBlob)
                {
                    // The shared blob is written before the row that references it.
                    SelratiaPersistenceManager.Instance.SaveSharedBlobIfNeeded(SampleRow);
                    needSaveBlob = false;
                }

                if (sampleBo.HasChanges()) // Does not include BO in boPool
                {
                    if (boPool != null)
                    {
                        // Lets the pool prepare the related samples it holds before this dataset
                        // is written.
                        boPool.PrepareSaveSamples(sampleBo);
                    }
                    // Recalculates unconditionally so the stored preview and L*a*b* match the
                    // current default measurement.
                    CalculateLabAndColorPreview(); // 7579: update also for not displayed standards

                    if (sampleDs != null)
                    {
                        // The caller's dataset takes the changes, and this dataset is then marked
                        // unchanged, so persistence is left to the caller.
                        sampleDs.Merge(sampleBo);
                        sampleBo.AcceptChanges();
                    }
                    else
                    {
                        var eventType = EventType.ChangeEdit;
                        string message = null;
                        // Chooses the change-log event: Create for new samples, ChangeEdit for
                        // modified rows, Delete for deleted rows. A status change adds its own
                        // entry.
                        if (ChangeLog.IsChangeLogEnabled)
                        {
                            if (IsNew)
                            {
                                eventType = EventType.Create;
                                message = "Sample Created";
                            }
                            else
                            {
                                if (SampleRow.RowState == DataRowState.Modified)
                                {
                                    eventType = EventType.ChangeEdit;
                                    message = "Sample Changed";

                                    var newStatus = SampleLifeCycleStatus.Undefined.Code;
                                    if (!SampleRow.IsStatusNull())
                                        newStatus = SampleRow.Status;

                                    var oldStatus = SampleLifeCycleStatus.Undefined.Code;
                                    // The Original row version holds the status as loaded, so
                                    // comparing it with the current status detects a change; DB
                                    // null counts as Undefined.
                                    var oldObj = SampleRow[sampleBo.Sample.StatusColumn, DataRowVersion.Original];
                                    if (!(oldObj is DBNull))
                                    {
                                        oldStatus = (int)oldObj;
                                    }

                                    if (newStatus != oldStatus)
                                    {
                                        var statusChange = new StringBuilder("Sample Status changed from ");
                                        statusChange.Append(SampleLifeCycleStatus.GetStatus(oldStatus).NameUntranslated);
                                        statusChange.Append(" to ");
                                        statusChange.Append(SampleLifeCycleStatus.GetStatus(newStatus).NameUntranslated);

                                        EventType statusChangeEvent = EventType.StatusChange;
                                        // A change into Approved is logged as an Approve event
                                        // rather than a plain status change.
                                        if (newStatus == SampleLifeCycleStatus.Approved.Code)
                                        {
                                            statusChangeEvent = EventType.Approve;
                                        }

                                        ChangeLog.AddChangeLog(statusChangeEvent, statusChange.ToString());
                                    }
                                }
                                else if (SampleRow.RowState == DataRowState.Deleted)
                                {
                                    eventType = EventType.Delete;
                                    message = "Sample Deleted";
                                }
                            }
                        }

                        // The main entry is written and the log saved only when the persistence
                        // save reports success.
                        if (SelratiaPersistenceManager.Instance.Save(sampleBo) && ChangeLog.IsChangeLogEnabled)
                        {
                            ChangeLog.AddChangeLog(eventType, message);
                            ChangeLog.Save();
                        }
                    }
                }

                // Remove from cache here
                ColibriBusinessObjectFactory.RemoveFromCache(sampleOid);

                if (sampleBo.ImageBos != null && sampleBo.ImageBos.Count > 1)
                {
                    foreach (ImageBO imageBo in sampleBo.ImageBos)
                    {
                        // Images without a relation are all linked to the default measurement's
                        // spectrum, so a default measurement must exist here.
                        if (imageBo.ImageRelation.Count < imageBo.Image.Count)
                        {
                            using (var it = SpectrumMeasCollection.DefaultSpectrumMeasEnum)
                            {
                                _ = it.MoveNext();
                                Guid spectrumOid = it.Current.SampleSpectrumOid;
                                imageBo.AddForeignKeyToAllImages(spectrumOid, "Sample_Spectrum");
                            }
                        }

                        SelratiaPersistenceManager.Instance.Save(imageBo);
                    }
                }
                else if (sampleBo.ImageBo != null && sampleBo.ImageBo.Image.Count > 0)
                {
                    if (sampleBo.ImageBo.ImageRelation.Count < sampleBo.ImageBo.Image.Count)
                    {
                        using (var it = SpectrumMeasCollection.DefaultSpectrumMeasEnum)
                        {
                            _ = it.MoveNext();
                            Guid spectrumOid = it.Current.SampleSpectrumOid;
                            sampleBo.ImageBo.AddForeignKeyToAllImages(spectrumOid, "Sample_Spectrum");
                        }
                    }

                    SelratiaPersistenceManager.Instance.Save(sampleBo.ImageBo);
                }

                // After saving, the result and recipe caches are dropped so the next access reads
                // the stored state.
                if (sampleDs == null && recipeResult != null && saveRecipeResult)
                {
                    recipeResult.Save();
                    recipeResult = null;
                    recipeResultIsValid = false;
                    recipe = null;
                }

                // Cleared only on this path; an instance with no dataset keeps its isNew value.
                isNew = false;
            }

            // Breakdowns are saved after this row so their fulltone reference points at a stored
            // sample.
            SaveBreakdownSamples();

            // Only a container that has been created is saved.
            if (properties != null)
            {
                properties.Save();
            }

            // Still reached with a result only when the block above was skipped because no dataset
            // was held.
            if (sampleDs == null && recipeResult != null && saveRecipeResult)
            {
                recipeResult.Save();
                recipeResultIsValid = false;
                recipeResult = null;
            }

            if (reportSettingsBo != null && reportSettingsBo.HasChanges())
            {
                reportSettingsBo.Save();
            }

            // Dropped in every case, so Recipe is rebuilt on the next access.
            recipe = null;
        }

        public void PrepareSave()
        {
            if (sampleOid != Guid.Empty)
            {
                SampleDS.SampleRow aRow = SampleRow;
                // Runs before the row state is read, so the state tested next is the one left
                // after this preparation.
                UpdatePreparation.UnchangeChanges(aRow, true);

                // Only new or modified rows get a fresh modification date and preview.
                if (isNew || aRow.RowState == DataRowState.Modified)
                {
                    aRow.ModificationDate = DateTime.UtcNow;

                    // A sample with its own measurements, or without a master, recalculates its
                    // preview. A dependent without measurements copies its master's preview and
                    // L*a*b*, and only when it has no preview yet.
                    if (MasterStandard == null || HasSpectrumMeasCollection)
                    {
                        CalculateLabAndColorPreview(true);
                    }
                    else if (aRow.IsColorPreviewNull() || aRow.ColorPreview.Length == 0)
                    {
                        aRow.ColorPreview = MasterStandard.ColorPreview;
                        aRow.L = MasterStandard.L;
                        aRow.a = MasterStandard.a;
                        aRow.b = MasterStandard.b;
                        aRow.C = MasterStandard.C;
                        aRow.h = MasterStandard.h;
                    }
                }
            }
        }

        public void SaveChildren()
        {
            // Only related objects already loaded into their caches are saved.
            if (substrate != null) substrate.Save();
            if (whitebase != null)
            {
                // The white base is always stored with type Whitebase, whatever type it had
                // before.
                whitebase.SampleType = SAMPLE_TYPE.Whitebase;
                whitebase.Save();
            }

            // Handle deleted breakdown samples
            if (deletedBreakdownSamples != null)
            {
                foreach (SampleImpl aSample in deletedBreakdownSamples)
                {
                    // Each pending breakdown is deleted and saved, and the list is cleared so it
                    // is not processed twice.
                    aSample.Delete();
                }

                deletedBreakdownSamples = null;
            }
        }

        private void SaveBreakdownSamples()
        {
            if (breakdownSamples != null)
            {
                // Each breakdown saves its own dataset, including its fulltone reference.
                foreach (SampleImpl aSample in breakdownSamples)
                {
                    aSample.Save();
                }
            }
        }

        public override void Reload()
        {
            // New samples keep their state, because there is nothing stored to reload. For the
            // others, the dataset, properties, fulltone and breakdown lists are dropped and
            // reloaded on next access. The master, substrate and white-base caches stay, because
            // they are revalidated by OID.
            if (!isNew)
            {
                sampleBo = null;
                row = null;
                properties = null;
                fulltone = null;
                ColibriBusinessObjectFactory.RemoveFromCache(OID);
                breakdownSamples = null;
                deletedBreakdownSamples = null;
            }
        }

        public SampleLifeCycleStatus Status
        {
            get
            {
                var sampleRow = SampleRow;
                // A DB null status reads as Undefined.
                return sampleRow.IsStatusNull() ? SampleLifeCycleStatus.Undefined : SampleLifeCycleStatus.GetStatus(sampleRow.Status);
            }

            set
            {
                // Assigning null leaves the status unchanged.
                if (value == null)
                {
                    return;
                }

                SampleRow.Status = value.Code;
            }
        }

        public bool HasOwnLimit(IIlluminantObserver illuminantObserver)
        {
            // Looks only at this sample's own limit rows; inherited limits are not considered.
            foreach (SampleDS.Sample_LimitsRow aRow in SampleRow.GetSample_LimitsRows())
            {
                if (aRow.RowState != DataRowState.Deleted)
                {
                    var limit = new LimitImpl(this, aRow);
                    if (limit.IlluminantObserver.Equals(illuminantObserver))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public bool HasLimits
        {
            get
            {
                // Inherited limits count too, because LimitEnum falls back to the fulltone or
                // master.
                IEnumerator<ILimit> enumerator = LimitEnum;
                return enumerator.MoveNext();
            }
        }

        /// <summary>
        /// Counts the limit rows attached directly to this row.
        /// </summary>
        public bool HasOwnLimits => SampleRow.GetSample_LimitsRows().Length != 0;

        // New Limits are not only added to Spectra with SpectrumMeasCollection, but also to Sample with one Measurement
        public void RemoveOwnLimits()
        {
            // Saves immediately after removal.
            RemoveOwnLimits(true);
        }

        public void RemoveOwnLimits(bool save)
        {
            SampleDS.Sample_LimitsDataTable aDataTable = SampleBO.Sample_Limits;
            // Runs backwards because deleting Added rows removes them from the table.
            for (int rowIx = aDataTable.Count - 1; rowIx >= 0; rowIx--)
            {
                if (aDataTable[rowIx].RowState != DataRowState.Deleted && aDataTable[rowIx].Sample_OID == OID)
                {
                    aDataTable[rowIx].Delete();
                }
            }

            if (save)
            {
                Save();
            }
        }

        public void RemoveOwnSpectra()
        {
            foreach (SampleDS.Sample_SpectrumRow spec_row in SampleRow.GetSample_SpectrumRows())
            {
                spec_row.Delete();
            }
        }

        public bool CopyLimitsFromMasterStandard()
        {
            // Copies only when this sample has no own limits and has a master.
            if (HasOwnLimits || MasterStandard == null)
            {
                return false;
            }

            return CopyLimitsFrom(MasterStandard);
        }

        public bool CopyLimitsFrom(IStandard std)
        {
            bool limitsCopied = false;

            // Own limits are removed first, unsaved, so an std without own limits leaves this
            // sample with none and returns false.
            RemoveOwnLimits(false);

            if (std.HasOwnLimits)
            {
                using var it = std.LimitEnum;
                SampleDS removeEnforceConstraints = SampleBO;
                bool savedEnforceConstraints = removeEnforceConstraints.EnforceConstraints;
                // Constraints are off during import, because the imported rows still carry the
                // source's sample OID until it is rewritten below. The previous setting is
                // restored afterwards.
                removeEnforceConstraints.EnforceConstraints = false;

                while (it.MoveNext())
                {
                    // Create new row
                    removeEnforceConstraints.Sample_Limits.ImportRow(it.Current.Sample_LimitsRow);
                    var sampleLimitsRow = removeEnforceConstraints.Sample_Limits[removeEnforceConstraints.Sample_Limits.Count - 1];
                    sampleLimitsRow.AcceptChanges(); // columns keep modification state during copy
                    // Marking the row Added makes the next save insert it as a new limit.
                    sampleLimitsRow.SetAdded();

                    // A new OID keeps the copy distinct from the source limit row.
                    sampleLimitsRow.Sample_Limits_OID = Framework.SequentialGuids.SequentialGuidCreator.NewGuid();
                    sampleLimitsRow.Sample_OID = OID;
                    limitsCopied = true;
                }

                removeEnforceConstraints.EnforceConstraints = savedEnforceConstraints;
            }

            return limitsCopied;
        }
        /// <summary>
        /// Read-only view; changes go through AddLimit and RemoveLimit.
        /// </summary>
        public IList<ILimit> Limits => new ReadOnlyList<ILimit>(InternalsLimits);

        private IList<ILimit> InternalsLimits
        {
            // Builds limits from this sample's live rows and numbers rows without a sequence by
            // position. When there are several, they are sorted and renumbered from 0, which
            // writes to the rows. Sequences 3, 1 and a null third row (given 2) end as 1, 2, 3 and
            // are renumbered 0, 1, 2. With no own limits, the fulltone's or else the master's
            // limits are returned.
            get
            {
                int currentLimitSequenceNr = 0;
                var limits = new List<ILimit>();
                // Searches SampleBO directly rather than the cached row.
                SampleDS.SampleRow row = SampleBO.Sample.FindBySample_OID(OID);
                if (row != null)
                {
                    foreach (SampleDS.Sample_LimitsRow limitRow in row.GetSample_LimitsRows())
                    {
                        if (limitRow.RowState != DataRowState.Deleted)
                        {
                            if (limitRow.IsSequenceNull())
                            {
                                limitRow.Sequence = currentLimitSequenceNr;
                            }

                            limits.Add(new LimitImpl(this, limitRow));
                            currentLimitSequenceNr++;
                        }
                    }
                }

                if (limits.Count > 1)
                {
                    // because of a bug in version.2.0.12 beta1 sorting and renumbering are necessary 
                    limits.Sort(LimitComparison);
                    RenumberLimits(limits);
                }

                // Own limits take priority; the fallback applies only when none were found.
                if (currentLimitSequenceNr == 0)
                {
                    if (Fulltone != null)
                    {
                        return Fulltone.Limits;
                    }
                    else if (MasterStandard != null)
                    {
                        return MasterStandard.Limits;
                    }
                }

                return limits;
            }
        }

        private static void RenumberLimits(IEnumerable<ILimit> limits)
        {
            // Rewrites the sequences to 0, 1, 2 … in list order.
            int sequenceNo = 0;
            foreach (var limit in limits)
            {
                limit.Sequence = sequenceNo++;
            }
        }

        /// <summary>
        /// Raw row values; L*a*b* are refreshed by CalculateLabAndColorPreview.
        /// </summary>
        public double L => SampleRow.L;

        public double a => SampleRow.a;

        public double b => SampleRow.b;

        public double C => SampleRow.C;

        public double h => SampleRow.h;

        public IEnumerator<ILimit> LimitEnum => InternalsLimits.GetEnumerator();

        /// <summary>
        /// Orders by sequence, then by name, then by illuminant and observer text, the last two
        /// compared ordinally.
        /// </summary>
        public static int LimitComparison(ILimit l1, ILimit l2)
        {
            int ret = l1.Sequence.CompareTo(l2.Sequence);
            if (ret == 0)
            {
                ret = string.Compare(l1.Name, l2.Name, StringComparison.Ordinal);
                if (ret == 0)
                {
                    ret = string.Compare(l1.IlluminantObserver.ToString(), l2.IlluminantObserver.ToString(), StringComparison.Ordinal);
                }
            }

            return ret;
        }

        /// <summary>
        /// Searches the limits from LimitEnum first. If none matches the condition, it asks the
        /// fulltone, else the master, so a missing condition can be inherited even when own limits
        /// exist.
        /// </summary>
        public ILimit GetLimit(ICoordCalcCondition coordCalcCondition)
        {
            using (var it = LimitEnum)
            {
                while (it.MoveNext())
                {
                    ILimit limit = it.Current;
                    if (limit != null && limit.CoordCalcCondition.Equals(coordCalcCondition))
                    {
                        return limit;
                    }
                }
            }
            if (Fulltone != null)
            {
                return Fulltone.GetLimit(coordCalcCondition);
            }
            else if (MasterStandard != null)
            {
                return MasterStandard.GetLimit(coordCalcCondition);
            }
            return null;
        }

        public ILimit AddLimit(string illuminant)
        {
            // Uses the global default observer with the given illuminant.
            var colorimetryOptions = new CoordCalcConditionImpl(ColorimetryGlobals.OBSERVER, illuminant);
            return AddLimit(colorimetryOptions);
        }

        /// <summary>
        /// Adds a limit row through the dataset and copies the illuminant, observer and
        /// gloss-subtraction settings. Adding the row is already a pending change, so SetChanged is
        /// not needed.
        /// </summary>
        public ILimit AddLimit(ICoordCalcCondition coordCalcCondition)
        {
            LoadSampleBO();
            var sampleLimitRow = sampleBo.AddLimitRow(OID);
            sampleLimitRow.Light = coordCalcCondition.Illuminant;
            sampleLimitRow.Observer = coordCalcCondition.Observer;
            sampleLimitRow.SubtractGlossStd = coordCalcCondition.SubtractGlossStd;
            sampleLimitRow.GlossSubtractionStd = coordCalcCondition.GlossSubtractionStd;
            sampleLimitRow.SubtractGlossSample = coordCalcCondition.SubtractGlossSample;
            sampleLimitRow.GlossSubtractionSample = coordCalcCondition.GlossSubtractionSample;

            return new LimitImpl(this, sampleLimitRow);
        }

        public ILimit AddLimit(AttributeGroup attributeGroup)
        {
            // Starts from the default condition. Ordinary samples replace it with the factory's
            // default limit for the group when one exists, while job limit holders always start
            // from defaults.
            ICoordCalcCondition coordCalcCondition = CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND; // default in case we don't find a standard with CustomProperty
            ILimit limit = AddLimit(coordCalcCondition);

            string attributeLimitName = attributeGroup.Name;
            if (!IsJobLimitHolder)
            {
                var recipeParamLimit = ColibriBusinessObjectFactory.GetDefaultStandardLimit(attributeGroup);
                if (recipeParamLimit != null)
                {
                    coordCalcCondition = recipeParamLimit.CoordCalcCondition;
                    limit.IlluminantObserver = coordCalcCondition;

                    limit.CopyFrom(recipeParamLimit, attributeLimitName);
                }
                else
                {
                    //default limits
                    limit.CopyFrom(null, attributeLimitName);
                }
            }
            else
            {
                limit.CopyFrom(null, attributeLimitName);
            }

            // DefaultLimit takes the delta type's name and falls back to the group name only when
            // that name is empty.
            limit.DefaultLimit = attributeGroup.DeltaType.ToString();

            if (attributeGroup.DeltaType == DELTA_TYPE.dE_Limit_DIN6175_1)
            {
                // DIN6175_1 limits get no spectrum adjustment, a fixed localized name, the global
                // default illuminant and observer, and immediately updated automatic values.
                limit.SpectrumAdjustmentModeAttribute = SpectrumAdjustmentMode.None;
                limit.Name = Literals.Instance.GetLiteral("DIN6175_1");
                limit.IsDIN6175_1 = true;
                limit.IlluminantObserver = new IlluminantObserverImpl(ColorimetryGlobals.ILLUMINANT, (int)ColorimetryGlobals.OBSERVER);
                limit.UpdateAllAutoLimits(this);
            }

            if (string.IsNullOrEmpty(limit.DefaultLimit))
            {
                limit.DefaultLimit = attributeLimitName;
            }

            return limit;
        }

        /// <summary>
        /// Groups this sample's live limits by their ToString text and returns the first group with
        /// more than one limit, or null. Hashtable order is unspecified, so with several duplicate
        /// groups any one may be returned.
        /// </summary>
        public ILimit[] CheckForDuplicateLimits()
        {
            // performance critical
            IEnumerator limitEnum = SampleBO.Sample_Limits.GetEnumerator();
            var limitHash = new Hashtable();
            while (limitEnum != null && limitEnum.MoveNext())
            {
                SampleDS.Sample_LimitsRow aRow = (SampleDS.Sample_LimitsRow)limitEnum.Current;
                if (aRow == null || aRow.RowState != DataRowState.Deleted)
                {
                    if (aRow.Sample_OID == OID)
                    {
                        ILimit limit = new LimitImpl(this, aRow);

                        var limitStrings = (List<ILimit>)limitHash[limit.ToString()];
                        if (limitStrings == null) limitStrings = new List<ILimit>();

                        limitStrings.Add(limit);
                        limitHash[limit.ToString()] = limitStrings;
                    }
                }
            }

            IEnumerator limits = limitHash.Keys.GetEnumerator();
            while (limits.MoveNext())
            {
                var limitStrings = (List<ILimit>)limitHash[limits.Current];
                if (limitStrings.Count > 1)
                {
                    return limitStrings.ToArray();
                }
            }

            return null;
        }

        public void RemoveLimit(Guid limitOid)
        {
            // limitOid must belong to a limit row in this dataset; otherwise the lookup gives null
            // and Delete throws.
            SampleBO.Sample_Limits.FindBySample_Limits_OID(limitOid).Delete();
            SetChanged();
        }

        /// <summary>
        /// Creates an unsaved breakdown for the given level and names it after this sample, e.g.
        /// "Red 50%". It is kept in sorted order and saved with the next Save. If the list was
        /// still null it is created here, and InitBreakdowns then leaves it alone, so callers that
        /// need the stored breakdowns call InitBreakdowns first, as AddBreakdownMeasurements does.
        /// </summary>
        public IDependentStandard AddBreakdownLevel(double breakdownLevel)
        {
            IDependentStandard depStandard = ColibriBusinessObjectFactory.CreateDependentStandard();
            depStandard.Fulltone = this;
            depStandard.BreakdownLevel = breakdownLevel;
            UpdateBreakdownName(depStandard);

            if (breakdownSamples == null)
            {
                breakdownSamples = new List<SampleImpl>();
            }

            breakdownSamples.Add((SampleImpl)depStandard);
            breakdownSamples.Sort(ComparisonSampleByBreakdownLevel);

            SetChanged();
            return depStandard;
        }

        public void RemoveBreakdownLevel(IStandard standard)
        {
            // Saves the removed breakdown at once; the delete itself waits for this sample's next
            // Save.
            RemoveBreakdownLevel(standard, true);
            SetChanged();
        }

        public bool HasBreakdownLevels
        {
            get
            {
                // May load breakdowns from persistence on first use.
                InitBreakdowns();
                return breakdownSamples != null && breakdownSamples.Count > 0;
            }
        }

        /// <summary>
        /// Also true when the levels are only listed in the blob and no breakdown samples exist.
        /// </summary>
        public bool HasBreakdownLevelsDefined => DefinedBreakdownLevels.Count > 0;

        private void UpdateBreakdownNames()
        {
            if (breakdownSamples == null)
            {
                return;
            }
            // Renames only the breakdowns that are loaded.
            foreach (SampleImpl breakdownSample in breakdownSamples)
            {
                UpdateBreakdownName(breakdownSample);
            }
        }

        private void UpdateBreakdownName(ISample breakdown) => breakdown.Name = ComposeBreakDownName(breakdown.BreakdownLevel);

        // If modifying: mind UpdateBreakdownName
        private string ComposeBreakDownName(double breakdownLevel) => (!string.IsNullOrWhiteSpace(Name) ? Name + " " : "") + breakdownLevel.ToString() + "%";

        public string SampleCode
        {
            get
            {
                var sampleRow = SampleRow;
                // Null, empty and whitespace-only codes all read as "".
                return !sampleRow.IsSampleCodeNull() && !string.IsNullOrEmpty(sampleRow.SampleCode) && sampleRow.SampleCode.Trim().Length > 0 ? sampleRow.SampleCode : "";
            }
            set => SampleRow.SampleCode = value;
        }

        public void RemoveBreakdownLevel(IStandard standard, bool doSave)
        {
            // Only SampleImpl instances can be passed; the casts throw for other implementations.
            if (breakdownSamples != null)
            {
                _ = breakdownSamples.Remove((SampleImpl)standard); // This call does not fail ever.
            }

            if (deletedBreakdownSamples == null)
            {
                deletedBreakdownSamples = new List<SampleImpl>();
            }

            // Queued so SaveChildren deletes it; the fulltone reference is cleared before the
            // optional save, so it is stored without a fulltone.
            deletedBreakdownSamples.Add((SampleImpl)standard);

            standard.Fulltone = null;
            SetChanged();
            if (doSave) standard.Save();
        }

        /// <summary>
        /// Gets the standard with the given break down level or null
        /// </summary>
        /// <param name="breakdownLevel"></param>
        /// <returns>standard or null</returns>
        public IDependentStandard GetBreakdownLevel(double breakdownLevel)
        {
            // Levels within 1e-7 count as equal; returns null when no breakdown matches.
            using (IEnumerator<IDependentStandard> it = BreakdownLevelEnum)
            {
                while (it.MoveNext())
                {
                    IDependentStandard standard = it.Current;
                    if (Math.Abs(standard.BreakdownLevel - breakdownLevel) < 1e-7)
                    {
                        return standard;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Iterates a snapshot; changes to breakdownSamples afterwards do not affect it.
        /// </summary>
        public IEnumerator<IDependentStandard> BreakdownLevelEnum => BreakdownLevels.GetEnumerator();

        public IList<IDependentStandard> BreakdownLevels
        {
            get
            {
                // Returns a new list each time, so callers cannot alter breakdownSamples through
                // it.
                InitBreakdowns();
                IList<IDependentStandard> breakdownLevels = new List<IDependentStandard>();
                if (breakdownSamples != null)
                {
                    foreach (SampleImpl breakdown in breakdownSamples)
                    {
                        breakdownLevels.Add(breakdown);
                    }
                }

                return breakdownLevels;
            }
        }

        private void InitBreakdowns()
        {
            // Runs only while the list is null, so loaded or newly added breakdowns are never
            // replaced.
            if (breakdownSamples == null)
            {
                breakdownSamples = new List<SampleImpl>();
                // All breakdowns share this one dataset, and its rows start unchanged.
                var newBo = SelratiaPersistenceManager.Instance.GetSampleDSByFullShade(OID);
                newBo.AcceptChanges();

                IEnumerator samples = newBo.Sample.GetEnumerator();
                while (samples != null && samples.MoveNext())
                {
                    SampleDS.SampleRow aRow = (SampleDS.SampleRow)samples.Current;
                    // Rows whose fulltone OID is this sample count as breakdowns, except those
                    // already queued for deletion.
                    if (aRow.RowState != DataRowState.Deleted && !aRow.IsFulltone_Sample_OIDNull() && aRow.Fulltone_Sample_OID == OID)
                    {
                        bool found = false;
                        if (deletedBreakdownSamples != null)
                        {
                            foreach (SampleImpl deletedSample in deletedBreakdownSamples)
                            {
                                if (deletedSample.OID == aRow.Sample_OID)
                                {
                                    found = true;
                                    break;
                                }
                            }
                        }
                        if (!found)
                        {
                            var newSample = new SampleImpl(newBo, aRow);
                            // Breakdowns share the fulltone's pool, so related samples resolve to
                            // the same instances.
                            newSample.BOPool = BOPool;
                            breakdownSamples.Add(newSample);
                        }
                    }
                }

                breakdownSamples.Sort(ComparisonSampleByBreakdownLevel);
            }
        }

        /// <summary>
        /// Sorts by descending level; 75 comes before 50. Levels within 1e-7 compare as equal.
        /// </summary>
        public static int ComparisonSampleByBreakdownLevel(ISample s1, ISample s2)
        {
            double l1 = s1.BreakdownLevel;
            double l2 = s2.BreakdownLevel;

            if (Math.Abs(l1 - l2) >= 1e-7)
            {
                if (l1 < l2)
                    return 1;
                else
                    return -1;
            }
            else
            {
                return 0;
            }
        }

        public int Observer
        {
            // Reads the observer of the first limit, inherited limits included; without limits it
            // is the global default.
            get
            {
                using (IEnumerator<ILimit> iterator = LimitEnum)
                {
                    while (iterator.MoveNext())
                    {
                        if (iterator.Current != null)
                        {
                            return iterator.Current.IlluminantObserver.Observer;
                        }
                    }
                }

                return (int)ColorimetryGlobals.OBSERVER;
            }

            set
            {
                // The setter changes every limit's observer, including limits inherited from a
                // fulltone or master.
                using (IEnumerator<ILimit> iterator = LimitEnum)
                {
                    while (iterator.MoveNext())
                    {
                        if (iterator.Current != null)
                        {
                            iterator.Current.IlluminantObserver.Observer = value;
                        }
                    }
                }
            }
        }

        public IStandard Historize()
        {
            // Root standard types without a master are historized with their folder links and
            // dependents. Every other sample is historized without folder links or dependents.
            // Both branches keep the grouping OID, the ID and the solid recipe on the new copy.
            if (MasterStandard == null
                && (SampleType == SAMPLE_TYPE.Standard
                    || SampleType == SAMPLE_TYPE.CatalogShade
                    || SampleType == SAMPLE_TYPE.StandardTemplate
                    || SampleType == SAMPLE_TYPE.SUBSTRATE || SampleType == SAMPLE_TYPE.CALIBRATION_SUBSTRATE))
            {
                var sampleRow = SampleRow;
                // The first historization uses this sample's own OID as the group; later ones keep
                // the existing group. Historizing A, then its copy B, gives A, B and the new copy
                // the grouping OID of A.
                var groupingOid = sampleRow.IsGrouping_Sample_OIDNull() ? OID : sampleRow.Grouping_Sample_OID;

                // The copy gets the recipe, the folder links and the solid recipe, is saved at
                // once, and also clones the breakdowns.
                var newStandard = Clone(true, true, false, true, true) as SampleImpl;
                newStandard.GroupingSampleOid = groupingOid;
                // CloneSample clears the ID, so the original ID is set back on the new active
                // copy.
                newStandard.ID = ID;
                newStandard.Save();

                using (IEnumerator<IDependentStandard> it = BreakdownLevelEnum)
                {
                    while (it.MoveNext())
                    {
                        if (it.Current != null)
                        {
                            // The old breakdowns are historized; the copy has its own cloned
                            // breakdowns.
                            it.Current.Status = SampleLifeCycleStatus.Historized;
                            it.Current.Save();
                        }
                    }
                }

                Status = SampleLifeCycleStatus.Historized;
                Save();

                using (IEnumerator<IDependentStandard> it = GetDependentStandardEnum(false))
                {
                    while (it.MoveNext())
                    {
                        IStandard dependent = it.Current;
                        if (dependent != null && !dependent.IsHistorized)
                        {
                            // Each live dependent is historized too. The returned active copy
                            // still points at the old master, so it is re-pointed to the new
                            // standard.
                            IStandard dependentHistorized = dependent.Historize();
                            dependentHistorized.SampleRow.Master_Sample_OID = newStandard.SampleRow.Sample_OID;
                            dependentHistorized.Save();
                        }
                    }
                }
                return newStandard;
            }
            else
            {
                var sampleRow = SampleRow;
                var groupingOid = sampleRow.IsGrouping_Sample_OIDNull() ? OID : sampleRow.Grouping_Sample_OID;

                // No folder links are copied for dependents and other types.
                ISample newStandard = Clone(true, true, false, false, true);
                newStandard.SampleRow.Grouping_Sample_OID = groupingOid;
                newStandard.ID = ID;
                newStandard.Save();


                using (IEnumerator<IDependentStandard> it = BreakdownLevelEnum)
                {
                    while (it.MoveNext())
                    {
                        if (it.Current != null)
                        {
                            it.Current.Status = SampleLifeCycleStatus.Historized;
                            it.Current.Save();
                        }
                    }
                }

                Status = SampleLifeCycleStatus.Historized;
                Save();

                // hier keine Dependents aufnehmen, da dieses ein ImpliziteHistorisierung von Master/Dependent bewirkt
                return (IStandard)newStandard;
            }
        }

        /// <summary>
        /// Lists every stored sample of the same group, in load order. The group's root sample is
        /// added at the end when it still exists.
        /// </summary>
        public List<IStandard> HistoryList
        {
            get
            {
                var history = new List<IStandard>();

                var sampleRow = SampleRow;
                var groupingOid = sampleRow.IsGrouping_Sample_OIDNull() ? OID : sampleRow.Grouping_Sample_OID;

                // A fresh query each time; the wrappers share this dataset, not the factory cache.
                var sampleBo = new SampleBO(SelratiaPersistenceManager.Instance.GetSampleDSByGroupingSample(groupingOid));
                sampleBo.AcceptChanges();

                IEnumerator histSamples = sampleBo.Sample.GetEnumerator();
                while (histSamples != null && histSamples.MoveNext())
                {
                    SampleDS.SampleRow aRow = (SampleDS.SampleRow)histSamples.Current;
                    if (aRow == null || aRow.RowState != DataRowState.Deleted)
                    {
                        history.Add(new SampleImpl(sampleBo, aRow));
                    }
                }

                var currentStandard = ColibriBusinessObjectFactory.GetSampleIfExists(groupingOid);
                if (currentStandard != null)
                {
                    history.Add((SampleImpl)currentStandard);
                }

                return history;
            }
        }

        public IEnumerator<IStandard> History => HistoryList.GetEnumerator();

        public bool IsHistorized => Status == SampleLifeCycleStatus.Historized;

        public SampleTechnologyType SampleTechnologyAttribute
        {
            get
            {
                SampleDS.SampleRow sampleRow = SampleRow;
                // A DB null technology reads as the default technology type.
                return sampleRow.IsTechnologyNull() ? SampleTechnologyType.Default() : SampleTechnologyType.GetSampleTechnologyType(sampleRow.Technology);
            }

            set
            {
                SampleDS.SampleRow sampleRow = SampleRow;
                if (value == null)
                {
                    sampleRow.SetTechnologyNull();
                    return;
                }

                sampleRow.Technology = value.Code;
            }
        }

        public string Memo
        {
            get
            {
                SampleDS.SampleRow sampleRow = SampleRow;
                return sampleRow.IsMemoNull() ? "" : sampleRow.Memo;
            }

            set
            {
                SampleDS.SampleRow sampleRow = SampleRow;
                // Blank memos are stored as DB null and read back as "".
                if (value == null || value.Trim().Length == 0)
                {
                    sampleRow.SetMemoNull();
                    return;
                }

                sampleRow.Memo = value;
            }
        }

        public string CreationDateAsString
        {
            get
            {
                SampleDS.SampleRow aRow = SampleRow;
                if (aRow == null || aRow.IsCreationDateNull())
                {
                    return "";
                }

                DateTime dateTime = aRow.CreationDate;
                dateTime = dateTime.ToLocalTime();
                return dateTime.ToString(CultureInfo.CurrentCulture);
            }
        }

        public List<IBrand> Brands
        {
            get
            {
                // Dependents and breakdowns share the list instance of their master or fulltone;
                // root samples query the brand table once.
                if (brands == null)
                {
                    brands = new List<IBrand>();
                    if (MasterStandard != null)
                    {
                        brands = MasterStandard.Brands;
                    }
                    else if (Fulltone != null)
                    {
                        brands = Fulltone.Brands;
                    }
                    else
                    {
                        var brandBo = new BrandBO();
                        var dataLayer = new BrandDO();
                        dataLayer.GetBrandBySample(brandBo, OID);
                        dataLayer.Dispose();
                        foreach (BrandDS.BrandRow aRow in brandBo.Brand)
                        {
                            IBrand brand = new BrandImpl(aRow);
                            brands.Add(brand);
                        }
                    }
                }

                return brands;
            }
        }

        /// <summary>
        /// Create a standard enumeration which delivers the dependent standards of the standard
        /// </summary>
        /// <returns>standard enumeration</returns>
        public IEnumerator<IDependentStandard> GetDependentStandardEnum(bool excludeHistorized)
        {
            // Loads every sample whose master is this OID into a new dataset, skipping historized
            // ones on request. Each hit is wrapped as a new instance on the STANDARD property
            // table, and the result is null when the persistence layer returns no dataset.
            var dependentStandardDs = SelratiaPersistenceManager.Instance.GetSampleDSByMasterStandard(OID);
            if (dependentStandardDs == null)
                return null;

            // Create a new SampleBO
            var sampleBO = new SampleBO(dependentStandardDs);
            sampleBO.AcceptChanges();

            var dependentStandards = new List<IDependentStandard>();
            IEnumerator dependents = sampleBO.Sample.GetEnumerator();
            while (dependents != null && dependents.MoveNext())
            {
                SampleDS.SampleRow aRow = (SampleDS.SampleRow)dependents.Current;
                // excludeHistorized false returns all dependents, historized ones included.
                if (!excludeHistorized || aRow.IsStatusNull() || aRow.Status != SampleLifeCycleStatus.Historized.Code)
                {
                    if (!aRow.IsMaster_Sample_OIDNull() && aRow.Master_Sample_OID == OID)
                    {
                        var sample = new SampleImpl(sampleBO, aRow);
                        sample.CustomPropertyTableType = CustomPropertiesType.STANDARD;
                        dependentStandards.Add(sample);
                    }
                }
            }
            return dependentStandards.GetEnumerator();
        }

        public IEnumerator<IDependentStandard> GetDependentStandardEnum() => GetDependentStandardEnum(true);

        /// <summary>
        /// Only changes the dependent's row; the dependent must be saved for the link to persist.
        /// </summary>
        public void AddDependentStandard(IDependentStandard dependentStandard) => dependentStandard.MasterStandard = this;

        public void RemoveDependentStandard(IDependentStandard dependentStandard) => dependentStandard.MasterStandard = null;

        public IMasterStandard MasterStandard
        {
            get
            {
                // Guid.Empty in the column counts as no master.
                if (SampleRow is { } sr && sr.IsMaster_Sample_OIDNull() == false && sr.Master_Sample_OID != Guid.Empty)
                {
                    if (master == null || master.OID != sr.Master_Sample_OID)
                    {
                        // Resolved through the pool and cached until the stored OID changes.
                        master = (IMasterStandard)BOPool.GetSample(sr.Master_Sample_OID);
                    }
                    return master;
                }

                return null;
            }
            set
            {
                SampleDS.SampleRow sampleRow = SampleRow;
                if (value == null)
                {
                    // Only the column is cleared; the getter checks the column first, so it
                    // returns null afterwards.
                    sampleRow.SetMaster_Sample_OIDNull();
                    return;
                }

                sampleRow.Master_Sample_OID = value.OID;
                master = value;
            }
        }

        public DateTime ExpirationDate
        {
            get
            {
                SampleDS.SampleRow sampleRow = SampleRow;
                // No expiration date reads as DateTime.MaxValue, i.e. never expires.
                return sampleRow.IsExpirationDateNull() ? DateTime.MaxValue : sampleRow.ExpirationDate;
            }
            set => SampleRow.ExpirationDate = value;
        }

        public Guid? SubstrateOid
        {
            get
            {
                // Ugly: HPF has no amplified entity, but no acess to assembly DbAggregates
                if (Fulltone != null)
                {
                    // Breakdowns take the substrate reference from their fulltone.
                    return Fulltone.SubstrateOid;
                }

                SampleDS.SampleRow sampleRow = SampleRow;
                if (sampleRow.IsBacking_Sample_OIDNull() || sampleRow.Backing_Sample_OID == Guid.Empty)
                {
                    // Null when no substrate is set or the column holds Guid.Empty.
                    return default;
                }

                return sampleRow.Backing_Sample_OID;
            }

        }

        public ISubstrate Substrate
        {
            get
            {
                // Breakdowns return their fulltone's substrate.
                if (Fulltone != null)
                {
                    return Fulltone.Substrate;
                }

                SampleDS.SampleRow sampleRow = SampleRow;
                if (sampleRow.IsBacking_Sample_OIDNull() || sampleRow.Backing_Sample_OID == Guid.Empty)
                {
                    // The cache is cleared whenever the row has no substrate, so SaveChildren does
                    // not save a stale one.
                    substrate = null;
                    return null;
                }

                if (substrate == null || substrate.OID != sampleRow.Backing_Sample_OID)
                {
                    substrate = (ISubstrate)BOPool.GetSample(sampleRow.Backing_Sample_OID);
                }

                return substrate;
            }
            set
            {
                SampleDS.SampleRow sampleRow = SampleRow;
                // Null or an empty-OID substrate clears both the cache and the column.
                if (value == null || value.OID == Guid.Empty)
                {
                    substrate = null;
                    sampleRow.SetBacking_Sample_OIDNull();
                    return;
                }

                substrate = value;
                sampleRow.Backing_Sample_OID = substrate.OID;
            }
        }

        public IStandard WhiteBase
        {
            get
            {
                // Breakdowns return their fulltone's white base.
                if (Fulltone != null)
                {
                    return Fulltone.WhiteBase;
                }

                SampleDS.SampleRow sampleRow = SampleRow;
                if (sampleRow.IsWhitebase_SampleOIDNull() || sampleRow.Whitebase_SampleOID == Guid.Empty)
                {
                    whitebase = null;
                    return null;
                }

                if (whitebase == null || whitebase.OID != sampleRow.Whitebase_SampleOID)
                {
                    whitebase = (IStandard)BOPool.GetSample(sampleRow.Whitebase_SampleOID);
                }

                return whitebase;
            }
            set
            {
                SampleDS.SampleRow sampleRow = SampleRow;
                if (value == null || value.OID == Guid.Empty)
                {
                    whitebase = null;
                    sampleRow.SetWhitebase_SampleOIDNull();
                    return;
                }

                whitebase = value;
                sampleRow.Whitebase_SampleOID = whitebase.OID;
            }
        }

        public IDependentStandard Fulltone
        {
            get
            {
                // Guid.Empty in the column counts as no fulltone.
                var sampleRow = SampleRow;
                if (sampleRow == null || sampleRow.IsFulltone_Sample_OIDNull() || sampleRow.Fulltone_Sample_OID == Guid.Empty)
                {
                    return null;
                }

                if (fulltone == null || fulltone.OID != sampleRow.Fulltone_Sample_OID)
                {
                    fulltone = (IDependentStandard)BOPool.GetSample(sampleRow.Fulltone_Sample_OID);
                }

                return fulltone;
            }
            set
            {
                // The cache is set before the column, and assigning null clears both.
                fulltone = value;
                SampleDS.SampleRow sampleRow = SampleRow;
                if (fulltone == null)
                {
                    sampleRow.SetFulltone_Sample_OIDNull();
                    return;
                }

                sampleRow.Fulltone_Sample_OID = fulltone.OID;
            }
        }

        public double BreakdownLevel
        {
            get
            {
                SampleDS.SampleRow sampleRow = SampleRow;
                // Non-breakdowns always report 100, as does a breakdown with no stored level.
                return Fulltone == null || sampleRow.IsBreakdownLevelNull() ? 100 : sampleRow.BreakdownLevel;
            }
            set => SampleRow.BreakdownLevel = value;
        }

        public Guid? GroupingSampleOid
        {
            // Null means the sample starts no group, and its own OID is then used as the group.
            get => SampleRow.IsGrouping_Sample_OIDNull() ? null : SampleRow.Grouping_Sample_OID;
            set
            {
                if (value is null)
                {
                    SampleRow.SetGrouping_Sample_OIDNull();
                    return;
                }
                SampleRow.Grouping_Sample_OID = value.Value;
            }
        }

        public ColorDifferenceDS.ColorDifferenceRow DeltaEtoMaster()
        {
            ISlot slot = null;
            // Picks the first slot, in the factory's slot order, in which this sample has a
            // measurement, and uses the default condition; it returns null when there is none.
            foreach (var tSlot in ColibriBusinessObjectFactory.GetAllSlots())
            {
                IEnumerator<ISpectrumMeas> it = SpectrumMeasCollection.GetSpectrumMeasEnum(tSlot);
                if (it.MoveNext())
                {
                    slot = tSlot;
                    break;
                }
            }

            if (slot == null)
            {
                return null;
            }

            return DeltaEtoMaster(slot, CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND);
        }

        public ColorDifferenceDS.ColorDifferenceRow DeltaEtoMaster(ISlot slot, ICoordCalcCondition coordCalcCondition)
        {
            // Null unless both this sample and its master have measurements.
            if (!HasSpectrumMeasCollection
                || MasterStandard == null || !MasterStandard.HasSpectrumMeasCollection)
            {
                return null;
            }

            // A temporary dependent standard, never saved here, only carries a limit for the
            // colour-difference calculation.
            var sample = (SampleImpl)ColibriBusinessObjectFactory.CreateDependentStandard();
            ILimit limit = sample.AddLimit(coordCalcCondition);
            // Fixed tolerance values and weights for each supported delta formula.
            limit.Sample_LimitsRow.dCMC = 10;
            limit.Sample_LimitsRow.dCMC_l = 2;
            limit.Sample_LimitsRow.dCMC_c = 1;
            limit.Sample_LimitsRow.dE_2000 = 10;
            limit.Sample_LimitsRow.dE_2000_kl = 2;
            limit.Sample_LimitsRow.dE_2000_kc = 1;
            limit.Sample_LimitsRow.dE_2000_kh = 1;
            limit.Sample_LimitsRow.dE_94 = 10;
            limit.Sample_LimitsRow.dE_94_kl = 2;
            limit.Sample_LimitsRow.dE_94_kc = 1;
            limit.Sample_LimitsRow.dE_94_kh = 1;
            limit.Sample_LimitsRow.dE_CIELab = 10;
            limit.Sample_LimitsRow.dE_Hunter = 10;
            limit.Sample_LimitsRow.dFMC2 = 10;

            // Compares the master as reference with this sample as the measured one.
            var colDiff = new ColorDifferenceImpl(limit, coordCalcCondition, MasterStandard, this, null, (IReadOnlyQcJobBlob)null, null, null);

            return colDiff.GetColorDifferenceRow(slot);
        }

        /// <summary>
        /// Archives this sample, its breakdowns (for a fulltone) and its live dependents, each
        /// recursively. The breakdowns and dependents save themselves, and this sample is saved
        /// last.
        /// </summary>
        public void SoftDelete()
        {
            Status = SampleLifeCycleStatus.Archived;
            if (Fulltone == null)
            {
                using (var it = BreakdownLevelEnum)
                {
                    while (it.MoveNext())
                    {
                        it.Current?.SoftDelete();
                    }
                }
            }
            using (var it = GetDependentStandardEnum())
            {
                while (it.MoveNext())
                {
                    it.Current?.SoftDelete();
                }
            }
            Save();
        }

        public bool IsSoftDeleted => Status == SampleLifeCycleStatus.Archived;

        /// <summary>
        /// Checks the dataset currently held, without loading.
        /// </summary>
        public bool ExistsInDataSet => sampleBo.Sample.FindBySample_OID(sampleOid) != null;

        /// <summary>
        /// Keeps this sample's own dates and user names on copied measurements.
        /// </summary>
        public bool CopySpectrumFrom(ISample sample, bool overrideExisting)
        {
            return CopySpectrumFrom(sample, overrideExisting, false);
        }

        /// <summary>
        /// Copies the source's measurements slot by slot, into slots that are empty here or into
        /// every slot when overrideExisting is set. It returns true when at least one measurement
        /// was written. keepSample keeps the source's measurement date and user name.
        /// </summary>
        public bool CopySpectrumFrom(ISample sample, bool overrideExisting, bool keepSample)
        {
            if (sample == null)
            {
                return false;
            }

            var spectrumCopied = false;
            foreach (var slot in ColibriBusinessObjectFactory.GetAllSlots())
            {
                if (overrideExisting || !GetHasSpectrumMeasCollection(slot))
                {
                    if (sample.GetHasSpectrumMeasCollection(slot))
                    {
                        using (var it = sample.SpectrumMeasCollection.GetSpectrumMeasEnum(slot))
                        {
                            while (it.MoveNext())
                            {
                                var measurement = it.Current;
                                var spectrum = measurement.GetSpectrumDS(true);
                                var overBlackSpectrum = measurement.GetSpectrumDS(false);
                                ISpectrumMeas newMeas = null;
                                // A source measurement with only an over-black spectrum creates
                                // nothing new. Its over-black data is attached to this sample's
                                // existing measurement in the slot, if there is one.
                                if (spectrum.Spectrum.Count == 0 && overBlackSpectrum.Spectrum.Count > 0)
                                {
                                    // No support for withBlack only
                                    var newMeasEnum = SpectrumMeasCollection.GetSpectrumMeasEnum(slot);
                                    if (newMeasEnum.MoveNext())
                                    {
                                        newMeas = newMeasEnum.Current;
                                    }
                                }
                                else
                                {
                                    newMeas = keepSample ? SpectrumMeasCollection.AddOrOverrideMeasurement(spectrum, measurement.Date) : SpectrumMeasCollection.AddOrOverrideMeasurement(spectrum);
                                }

                                if (newMeas != null)
                                {
                                    if (keepSample)
                                    {
                                        newMeas.UserName = measurement.UserName;
                                    }

                                    // Environment readings, extensions and images travel with the
                                    // copied spectrum.
                                    newMeas.SurfaceTemperature = measurement.SurfaceTemperature;
                                    newMeas.UnitTemperature = measurement.UnitTemperature;
                                    newMeas.Humidity = measurement.Humidity;
                                    if (measurement.SpectrumMeasExtension != null)
                                    {
                                        newMeas.AddSpectrumMeasExtension(measurement.SpectrumMeasExtension);
                                    }

                                    if (measurement.Images != null)
                                    {
                                        newMeas.AddImages(measurement.Images);
                                    }

                                    spectrumCopied = true;
                                    // The over-black spectrum is added after the new measurement
                                    // exists.
                                    newMeas.AddOverBlackMeasurement(overBlackSpectrum);
                                }
                            }
                        }
                    }
                }
            }
            return spectrumCopied;
        }

        public double Thickness
        {
            get
            {
                SampleDS.SampleRow sampleRow = SampleRow;
                // A missing thickness reads as 0.
                return sampleRow.IsThicknessNull() ? 0 : sampleRow.Thickness;
            }
            set => SampleRow.Thickness = value;
        }

        public double Concentration
        {
            get
            {
                SampleDS.SampleRow sampleRow = SampleRow;
                // A missing concentration reads as 1.
                return sampleRow.IsConcentrationNull() ? 1 : sampleRow.Concentration;
            }
            set => SampleRow.Concentration = value;
        }

        public double CalculatedContrast
        {
            get
            {
                LoadSampleBO();
                //CalculatedContrast always returns the standard calculated contrast (Fulltone=0)
                //CalculatedContrast always uses the newest standard from the history list
                return sampleBo.Sample.Count > 1 ? sampleBo.SelectSample_BySample_OID(OID).CalculatedContrast : sampleBo.CalculatedContrast;
            }
        }

        public bool IsInFolder()
        {
            // Breakdowns ask their fulltone, and dependents their master, so only root samples
            // check their own links.
            if (Fulltone != null)
            {
                return Fulltone.IsInFolder();
            }

            if (MasterStandard != null)
            {
                return MasterStandard.IsInFolder();
            }

            return Folders.Count > 0;
        }

        public bool IsInFolder(IFolder folder) => IsInFolder(folder.OID);

        public bool IsInFolder(Guid folderOid)
        {
            // Checks live link rows in the held dataset only.
            IEnumerator foldersamples = SampleBO.Folder_Sample.GetEnumerator();
            while (foldersamples != null && foldersamples.MoveNext())
            {
                SampleDS.Folder_SampleRow aRow = (SampleDS.Folder_SampleRow)foldersamples.Current;
                if (aRow == null || aRow.RowState != DataRowState.Deleted)
                {
                    if (aRow.Sample_OID == OID && aRow.Folder_OID == folderOid)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Takes N measurements, the fulltone's included, for N−1 breakdowns. Missing or mismatched
        /// levels default to even steps: N=4 gives 75, 50, 25. Breakdowns are recreated when their
        /// count differs. The samples list passed in is emptied. errorMsg is always null.
        /// </summary>
        public List<IDependentStandard> AddBreakdownMeasurements(IList<ISample> samples, IList<double> breakdownLevels, bool listAlreadyOrdered, out string errorMsg)
        {
            // In this method, breakdown measurement include measurement for fulltone!
            Check.ArgumentNullCheck(samples, "samples", "AddBreakdownMeasurements");

            errorMsg = null;
            InitBreakdowns();

            // Fill breakdownLevels (breakdown levels is 1 smaller than number of measurements)
            if (breakdownLevels == null || breakdownLevels.Count != samples.Count - 1)
            {
                breakdownLevels = new List<double>();
                // step = 100 / N; starting at 100 − step, each next level is one step lower.
                double step = 100d / samples.Count;
                double level = 100 - step;
                for (int ii = 0; ii < samples.Count - 1; ii++)
                {
                    breakdownLevels.Add(level);
                    level = level - step;
                }
            }

            if (breakdownSamples.Count != samples.Count - 1)
            {
                // Existing breakdowns are queued for deletion on the next Save, and new ones are
                // created for the levels.
                DeleteAllBreakdownSamples();

                // Add breakdown standards
                for (int ii = 0; ii < samples.Count - 1; ii++)
                {
                    AddBreakdownLevel(breakdownLevels[ii]);
                }

                InitBreakdowns(); // because we deleted all items we need to reinit;
            }

            // 7644 - Sorting now by measurement gloss L*
            var glossValues = new List<double>();
            // One value per sample: L* of the first measurement's over-white spectrum. Samples
            // without a measurement add no value, so each sample needs one.
            foreach (var sample in samples)
            {
                using (var en = sample.SpectrumMeasCollection.AllSpectrumMeasEnum)
                {
                    if (en.MoveNext())
                    {
                        var measurement = en.Current;

                        var spec = measurement.OverWhiteSpectrum;

                        glossValues.Add(spec.ColorCoordinate.ColorCoordinate[0].L);
                    }
                }
            }

            // Breakdowns are sorted by descending level, so filling starts at the lowest level.
            int nextBreakdown = breakdownSamples.Count - 1;
            while (samples.Count > 0)
            {
                int matchingSampleIx = 0;
                double actGloss = -1;

                // Finds the sample with the highest remaining L*; starting at −1 means any L* of 0
                // or more can win.
                for (int ii = 0; ii < samples.Count; ii++)
                {
                    if (glossValues[ii] > actGloss)
                    {
                        matchingSampleIx = ii;
                        actGloss = glossValues[ii];
                    }
                }

                if (nextBreakdown >= 0)
                {
                    // Unordered input gives the lowest level the lightest sample, and the darkest
                    // sample goes to the fulltone last. Ordered input fills the breakdowns from
                    // the end of the list. With [S0, S1, S2] and levels 75 and 50, level 50 gets
                    // S2, level 75 gets S1, and the fulltone gets S0.
                    int sampleIx = listAlreadyOrdered ? nextBreakdown + 1 : matchingSampleIx;
                    breakdownSamples[nextBreakdown--].CopySpectrumFrom(samples[sampleIx], true);
                    matchingSampleIx = sampleIx;
                }
                else
                {
                    // Add fulltone
                    CopySpectrumFrom(samples[matchingSampleIx], true);
                }

                // Both lists shrink together, which keeps their indices aligned.
                glossValues.RemoveAt(matchingSampleIx);
                samples.RemoveAt(matchingSampleIx);
            }

            var standards = new List<IDependentStandard>();
            foreach (SampleImpl standard in breakdownSamples)
            {
                standards.Add(standard);
            }
            return standards;
        }

        public void DeleteAllBreakdownSamples()
        {
            // BreakdownSample are moved to the deletedBreakdownSamples and removed later while saving
            if (deletedBreakdownSamples == null)
            {
                deletedBreakdownSamples = new List<SampleImpl>();
            }

            if (breakdownSamples != null)
            {
                foreach (SampleImpl tmp in breakdownSamples)
                {
                    tmp.Fulltone = null;
                }

                deletedBreakdownSamples.AddRange(breakdownSamples);
            }

            breakdownSamples = null;
        }

        public List<IDependentStandard> AddBreakdownMeasurements(string exportString, IList<double> breakdownLevels, bool listAlreadyOrdered, out string errorMsg)
        {
            // Expects at least two "|"-separated segments, of which the second holds the
            // compressed sample XML.
            string[] format = exportString.Split('|');
            if (format.Length < 2)
            {
                errorMsg = "Error in string format: expect '|' as splitter character";
                return null;
            }

            var samples = new ExportSamples();

            samples.SetCompressedXml(format[1], null);

            return AddBreakdownMeasurements(samples.Samples, breakdownLevels, listAlreadyOrdered, out errorMsg);
        }

        public ColorimetrySampleType ColorimetrySampleTypeAttribute
        {
            get
            {
                SampleDS.SampleRow sampleRow = SampleRow;
                // A DB null type reads as the default colorimetry type.
                return sampleRow.IsColorimetrySampleTypeNull() ? ColorimetrySampleType.DEFAULT : ColorimetrySampleType.GetColorimetrySampleType((COLORIMETRY_SAMPLE_TYPE)sampleRow.ColorimetrySampleType);
            }

            // Null is stored as the default type's code.
            set => SampleRow.ColorimetrySampleType = (int)(value == null ? ColorimetrySampleType.DEFAULT.Code : value.Code);
        }

        /// <summary>
        /// Reads the raw column, so a null column throws here instead of defaulting.
        /// </summary>
        public bool IsJobLimitHolder => SampleRow.SampleType == (int)SAMPLE_TYPE.JobLimitHolder;

        public static List<ISample> CreateSamples(SampleDS sampleDs)
        {
            var samples = new List<ISample>();
            // Reuses the dataset when it is already a SampleBO; every wrapper shares it.
            var sampleBO = (sampleDs as SampleBO) ?? new SampleBO(sampleDs);

            foreach (DataRow row in sampleBO.Sample.Rows)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    var newSample = new SampleImpl(sampleBO, (SampleDS.SampleRow)row);
                    samples.Add(newSample);
                }
            }

            return samples;
        }

        public string Blob
        {
            get
            {
                // Loads the shared blob unless an unsaved change is pending. A missing shared blob
                // clears both blob columns, and the getter then returns null.
                SampleDS.SampleRow sampleRow = SampleRow;
                if (!needSaveBlob)
                {
                    try
                    {
                        SelratiaPersistenceManager.Instance.LoadSharedBlobIfNeeded(sampleRow);
                    }
                    catch (SharedBlobMissingException)
                    {
                        sampleRow.SetSharedBlob_OIDNull();
                        sampleRow.SetSharedBlobDataNull();
                    }
                }
                return sampleRow.IsSharedBlobDataNull()
                    ? null
                    : // Sonst Exception
                    sampleRow.SharedBlobData;
            }
            set
            {
                // An empty row takes any non-blank value. A stored blob is cleared by null.
                // Otherwise text differing exactly is stored and flagged unless a change is
                // pending, and text differing beyond whitespace is always stored. In every case
                // the decompressed cache is dropped.
                SampleDS.SampleRow sampleRow = SampleRow;
                if (!needSaveBlob)
                {
                    SelratiaPersistenceManager.Instance.LoadSharedBlobIfNeeded(sampleRow);
                }
                if (sampleRow.IsSharedBlobDataNull())
                {
                    // Null or blank text leaves an empty row as it is.
                    if (value == null || value.Trim().Length == 0)
                    {
                        return;
                    }

                    if (sampleRow.IsSharedBlobDataNull() || !InplaceBlobber.CompareIgnoreWhiteSpace(sampleRow.SharedBlobData, value))
                    {
                        sampleRow.SharedBlobData = value;
                        needSaveBlob = true;
                    }
                }
                else if (value == null)
                {
                    sampleRow.SetSharedBlobDataNull();
                    needSaveBlob = true;
                }
                else
                {
                    if (!needSaveBlob && sampleRow.SharedBlobData != value)
                    {
                        sampleRow.SharedBlobData = value;
                        needSaveBlob = true;
                    }

                    if (sampleRow.IsSharedBlobDataNull() || !InplaceBlobber.CompareIgnoreWhiteSpace(sampleRow.SharedBlobData, value))
                    {
                        sampleRow.SharedBlobData = value;
                    }
                }
                // Forces InitBlob to decompress the new text next time.
                blobSampleDs = null;
            }
        }

        /// <summary>
        /// True when the row references a shared blob, even if its data is not loaded.
        /// </summary>
        public bool HasBlob() => !SampleRow.IsSharedBlob_OIDNull();

        public bool HasBlobSampleDS => blobSampleDs != null;

        public BlobSampleDS BlobSampleDS
        {
            get
            {
                InitBlob();
                return blobSampleDs;
            }
        }

        public void InitBlob()
        {
            // Builds the decompressed blob once. An empty blob gives an empty dataset with one
            // default row, using the global illuminant and observer. Edits made afterwards are
            // compressed back by Save.
            if (blobSampleDs != null)
            {
                return;
            }

            string blob = Blob;
            blobSampleDs = string.IsNullOrEmpty(blob) ? new BlobSampleDS() : StreamCompressor.DeCompressToDataSet<BlobSampleDS>(blob);
            if (blobSampleDs.Blob.Count == 0)
                _ = blobSampleDs.Blob.AddBlobRow("", ColorimetryGlobals.ILLUMINANT, (int)ColorimetryGlobals.OBSERVER, false, 0,
                    "", "", "", "", false);
            // The default row counts as unchanged.
            blobSampleDs.AcceptChanges();
        }

        public bool IsDefaultStandard => OID == DEFAULT_ITEMS.DEFAULT_STANDARD_OID;

        public ResultDS ResultDS
        {
            get
            {
                // A new query on every read; nothing is cached.
                var resultDs = new ResultDS();
                using (var resultDO = new ResultDO())
                {
                    resultDO.GetResultByPhysicalOrPredictedSample(resultDs, OID);
                }
                return resultDs;
            }
        }

        public IRecipeResult RecipeResult
        {
            get
            {
                // Queried once per invalidation. A result whose last sequence has ResultType above
                // 1 is not used.
                if (recipeResultIsValid == false)
                {
                    recipeResult = ColibriBusinessObjectFactory.GetRecipeResultByPhysicalSample(OID);
                    if (recipeResult != null && recipeResult.LastResultSequence.ResultRow.ResultType > 1)
                    {
                        recipeResult = null;
                    }
                    recipeResultIsValid = true;
                }

                return recipeResult;
            }

            set
            {
                // Assigning a result links it to this sample as the physical sample, sets its type
                // to 1 and clears its standard and predicted references.
                recipeResult = value;
                recipeResultIsValid = true;

                if (recipeResult != null)
                {
                    ResultDS.ResultRow resultRow = recipeResult.LastResultSequence.ResultRow;
                    resultRow.ResultType = 1;

                    resultRow.SetStandard_Sample_OIDNull();
                    resultRow.SetPredicted_Sample_OIDNull();
                    resultRow.Physical_Sample_OID = OID;
                }
            }
        }

        ///<summary>
        /// Generates a standard result based on a current result. The Standard using gloss geometry will also be the reference for solid Recipe calculation.
        ///</summary>
        /// <result>standard result sequence</result>
        public IRecipeResult GenerateRecipe()
        {
            // Returns null without a recipe result. Otherwise it builds a new unsaved result from
            // a copy of the last sequence, with cloned standard, target and predicted samples.
            // Those clones carry no folder links and are saved individually.
            if (RecipeResult == null)
            {
                return null;
            }

            //Clone nur pro-forma Fabsample
            var newResultBo = new ResultBO();
            IResultSequence originalResult = recipeResult.LastResultSequence;

            ResultDS.ResultRow sourceResultRow = originalResult.ResultRow;
            // All blobs are loaded before cloning so the copy gets the full data.
            InplaceBlobber.Instance.LoadAllBlobs(sourceResultRow);

            ResultDS.ResultRow newResultRow = newResultBo.CloneResultSequence(sourceResultRow);
            InplaceBlobber.Instance.LoadAllBlobs(newResultRow);

            // Physical sample does not exist in normal predict (target) to pigment
            // Target pigment sample
            if (SampleType != SAMPLE_TYPE.Standard)
            {
                var standardSample = Clone(false, false, false, false, false);
                standardSample.SampleType = SAMPLE_TYPE.Standard;
                standardSample.RemoveFromAllFolders();
                standardSample.CalculateLabAndColorPreview(true);
                standardSample.Save();

                newResultRow.Standard_Sample_OID = standardSample.OID;
            }
            else
            {
                newResultRow.Standard_Sample_OID = OID;
            }

            var targetSample = Clone(false, false, false, false, false);
            targetSample.SampleType = SAMPLE_TYPE.Target;
            targetSample.RemoveFromAllFolders();
            // A thickness within 1e-7 of zero is taken from the original target.
            if (Math.Abs(targetSample.Thickness) < 1e-7) // Simulated Thickness may be 0
                targetSample.Thickness = originalResult.TargetSample.Thickness;
            targetSample.CalculateLabAndColorPreview(true);
            targetSample.Save();
            newResultRow.Target_Sample_OID = targetSample.OID;
            newResultRow.SetPhysical_Sample_OIDNull();


            // Predicted Sample
            var predictedSample = Clone(false, true, false, false, false);
            predictedSample.SampleType = SAMPLE_TYPE.Predicted;
            predictedSample.Thickness = targetSample.Thickness;
            predictedSample.CalculateLabAndColorPreview(true);
            predictedSample.RemoveFromAllFolders();
            predictedSample.Save();

            newResultRow.Predicted_Sample_OID = predictedSample.OID;
            // The result shows the target's preview.
            newResultRow.ColorPreview = targetSample.ColorPreview;

            var result = new RecipeResultImpl(newResultBo, newResultRow.Result_OID);

            return result;
        }

        ///<summary>
        /// Inits the recipe and solid recipe as Clone of raw data from table sampleRecipe.
        ///</summary>
        /// <result>recipe result sequence</result>
        public IRecipeResult InitRecipe(ResultDS template)
        {
            // Uses the last Result row of the template. A sample without a substrate takes the one
            // of the template's target sample. A copy of the result is assigned through
            // RecipeResult, so it is linked as this sample's physical result.
            var resultBo = (template as ResultBO) ?? new ResultBO(template);
            ResultDS.ResultRow resultRow = resultBo.Result[resultBo.Result.Count - 1];
            InplaceBlobber.Instance.LoadAllBlobs(resultRow);

            var myRecipeResult = new RecipeResultImpl(resultBo, resultRow.Result_OID);
            if (Substrate == null)
            {
                IDependentStandard newResultTargetSample = myRecipeResult.LastResultSequence.TargetSample;
                if (newResultTargetSample != null)
                {
                    var sub = newResultTargetSample.Substrate;
                    if (sub != null)
                    {
                        Substrate = sub;
                    }
                }
            }

            // Clone result and copy it
            var newResultBo = new ResultBO();
            ResultDS.ResultRow newResultRow = newResultBo.CloneResultSequence(resultRow); // copy sourceResultRow to newResultBo and new ResultRow back
            InplaceBlobber.Instance.LoadAllBlobs(newResultRow);

            var newRecipeResult = new RecipeResultImpl(newResultBo, newResultRow.Result_OID);

            RecipeResult = newRecipeResult;
            return RecipeResult;
        }

        ///<summary>
        /// Gets the BackingSample Guid
        ///</summary>
        public Guid BackingSampleOid
        {
            get
            {
                // Reads the first row of the dataset already held, without loading and without
                // deferring to a fulltone; Guid.Empty when none.
                if (sampleBo != null && sampleBo.Sample.Count > 0 && !sampleBo.Sample[0].IsBacking_Sample_OIDNull())
                {
                    return sampleBo.Sample[0].Backing_Sample_OID;
                }

                return Guid.Empty;
            }
        }

        public void RemoveRecipe()
        {
            // Clears the recipe contents; the next Recipe access builds a new instance.
            Recipe.Clear();
            recipe = null;
        }

        public void RemoveRecipeResult()
        {
            RemoveRecipeResult(true);
        }

        public void RemoveRecipeResult(bool doSave)
        {
            // Unlinks all four sample references of the result, optionally saves the unlinking,
            // and then deletes the result. The caches are invalidated and the recipe is cleared.
            IRecipeResult recipeResultTemp = RecipeResult;
            if (recipeResultTemp != null)
            {
                ResultDS.ResultRow resultRow = recipeResultTemp.LastResultSequence.ResultRow;

                resultRow.SetPhysical_Sample_OIDNull();
                resultRow.SetTarget_Sample_OIDNull();
                resultRow.SetStandard_Sample_OIDNull();
                resultRow.SetPredicted_Sample_OIDNull();

                if (doSave)
                {
                    recipeResultTemp.Save();
                }

                recipeResultTemp.Delete();
            }

            recipeResult = null;
            recipeResultIsValid = false;

            RemoveRecipe();
        }

        public IStandard NewestStandard
        {
            get
            {
                IDependentStandard newestStandard = null;

                // Only historized samples look for a newer version. Breakdowns search their
                // fulltone's history and take the entry with the same level.
                if (IsHistorized)
                {
                    double breakdown = BreakdownLevel;
                    bool fulltone = Fulltone == null;
                    var fulltoneOrThis = fulltone ? this : Fulltone;

                    using (var it = fulltoneOrThis.History)
                    {
                        while (it.MoveNext())
                        {
                            // The first non-historized entry in the history counts as newest.
                            if (it.Current != null && !it.Current.IsHistorized)
                            {
                                var historized = it.Current;
                                if (fulltone)
                                {
                                    newestStandard = (IDependentStandard)historized;
                                    break;
                                }

                                newestStandard = historized.GetBreakdownLevel(breakdown);
                                break;
                            }
                        }
                    }
                }

                if (newestStandard != null)
                {
                    // The newer standard is reloaded so it reflects stored data.
                    newestStandard.Reload();
                    return newestStandard;
                }

                // No history of this standard, or history invalid
                return this;
            }
        }

        public IEnumerator<ISpectrumMeas> GetCompatibleSpectrumMeasEnum(ISlot slot)
        {
            IEnumerator<ISpectrumMeas> spectrumMeasEnum;

            // A dependent with no compatible measurement of its own uses its master's
            // measurements.
            if (MasterStandard == null || SpectrumMeasCollection.HasCompatibleSpectrumMeasForSlot(slot) > 0)
            {
                spectrumMeasEnum = SpectrumMeasCollection.GetCompatibleSpectrumMeasEnum(slot); // go on with dependent standard spectrum or empty
            }
            else
            {
                // use master standard spectrum
                spectrumMeasEnum = MasterStandard.SpectrumMeasCollection.GetCompatibleSpectrumMeasEnum(slot);
            }
            return spectrumMeasEnum;
        }

        #region General help methods

        /// <summary>
        /// Copies the envelope from one sample (dependent standard) to the seconds (maybe the master standard).
        /// </summary>
        /// <param name="destSampleRow"></param>
        /// <param name="srcSampleRow"></param>
        public static void CopyEnvelope(SampleDS.SampleRow destSampleRow, SampleDS.SampleRow srcSampleRow)
        {
            // Set all columns here (except moded in updated elements)

            if (!srcSampleRow.IsContrastNull())
            {
                // Each column below is copied only when the source holds a value, so a null in the
                // source never clears the destination.
                destSampleRow.Contrast = srcSampleRow.Contrast;
            }

            if (!srcSampleRow.IsThicknessNull())
            {
                destSampleRow.Thickness = srcSampleRow.Thickness;
            }

            if (!srcSampleRow.IsViscosityNull())
            {
                destSampleRow.Viscosity = srcSampleRow.Viscosity;
            }

            if (!srcSampleRow.IsTopcoatNull())
            {
                destSampleRow.Topcoat = srcSampleRow.Topcoat;
            }

            if (!srcSampleRow.IsTiterNull())
            {
                destSampleRow.Titer = srcSampleRow.Titer;
            }

            if (!srcSampleRow.IsTechnologyNull())
            {
                destSampleRow.Technology = srcSampleRow.Technology;
            }

            if (!srcSampleRow.IsOffset_aNull())
            {
                destSampleRow.Offset_a = srcSampleRow.Offset_a;
            }

            if (!srcSampleRow.IsOffset_bNull())
            {
                destSampleRow.Offset_b = srcSampleRow.Offset_b;
            }

            if (!srcSampleRow.IsOffset_CNull())
            {
                destSampleRow.Offset_C = srcSampleRow.Offset_C;
            }

            if (!srcSampleRow.IsOffset_hNull())
            {
                destSampleRow.Offset_h = srcSampleRow.Offset_h;
            }

            if (!srcSampleRow.IsOffset_LNull())
            {
                destSampleRow.Offset_L = srcSampleRow.Offset_L;
            }

            if (!srcSampleRow.IsOffset_GlossNull())
            {
                destSampleRow.Offset_Gloss = srcSampleRow.Offset_Gloss;
            }

            if (!srcSampleRow.IsBacking_Sample_OIDNull())
            {
                destSampleRow.Backing_Sample_OID = srcSampleRow.Backing_Sample_OID;
            }
        }
        #endregion

        #region Members of IComparable

        public override bool Equals(object obj)
        {
            // Equality is by OID, so two wrappers of the same sample are equal. After Delete all
            // deleted instances share Guid.Empty.
            if (obj is not SampleImpl other)
            {
                return false;
            }

            return OID.Equals(other.OID);
        }

        public override int GetHashCode() => OID.GetHashCode();

        public int CompareTo(object obj)
        {
            // Anything that is not a SampleImpl sorts before this one.
            if (obj is not SampleImpl other)
            {
                return -1;
            }

            return OID.CompareTo(other.OID);
        }
        #endregion

        public KeyValuePairs GetCustomProperties(KeyValuePairs keyValuePairs, bool readPrivateProperties,
            bool useDisplayValue)
        {
            // Properties must be a CustomPropertyContainerImpl for this cast.
            var properties = (CustomPropertyContainerImpl)Properties;
            if (useDisplayValue)
            {
                keyValuePairs = properties.GetLabelsAndDisplayValues(keyValuePairs, readPrivateProperties);
            }
            else
            {
                keyValuePairs = properties.GetKeyValuePairs(keyValuePairs, readPrivateProperties);
            }

            return keyValuePairs;
        }

        public KeyValuePairs GetAttributes()
        {
            // Fills name, ID, status, dates, colorimetry type and memo, with approval details only
            // when the change log is enabled.
            var literals = Literals.Instance;
            var keyValuePairs = new KeyValuePairs();
            keyValuePairs.Put("Name", literals.GetLiteral("NAME"), Name);
            keyValuePairs.Put("ID", literals.GetLiteral("ID"), ID);
            keyValuePairs.Put("Status", literals.GetLiteral("LIFECYCLE_STATUS"),
                Status.ToString());
            keyValuePairs.Put("Created", literals.GetLiteral("CREATION_DATE"), CreatedAsString);
            keyValuePairs.Put("Modified", literals.GetLiteral("MODIFICATION_DATE_LONG"),
                ModifiedAsString);
            keyValuePairs.Put("SampleType", literals.GetLiteral("SAMPLE_TYPE"),
                ColorimetrySampleTypeAttribute.ToString());
            keyValuePairs.Put("Memo", literals.GetLiteral("MEMO"), Memo);

            if (ColibriStatus.ChangeLogEnabled)
            {
                keyValuePairs.Put("ApprovedBy", literals.GetLiteral("ApprovedBy"),
                    ApprovedBy);
                keyValuePairs.Put("ApprovedDate", literals.GetLiteral("ApprovedDate"),
                    ApprovedDate);
            }

            return keyValuePairs;
        }

        public string CreatedAsString
        {
            get
            {
                var sampleRow = SampleRow;
                if (sampleRow.IsCreationDateNull()) return "";
                var dateTime = sampleRow.CreationDate;
                dateTime = dateTime.ToLocalTime();
                return dateTime.ToString(CultureInfo.CurrentCulture);
            }
        }

        public string ModifiedAsString
        {
            get
            {
                var sampleRow = SampleRow;
                if (sampleRow.IsModificationDateNull()) return "";
                var dateTime = sampleRow.ModificationDate;
                dateTime = dateTime.ToLocalTime();
                return dateTime.ToString(CultureInfo.CurrentCulture);
            }
        }

        public ReportSettingsImpl GetReportSettings(ReportTypeEnum reportType)
        {
            // Null when this sample has no settings of that type.
            if (HasReportSettings(reportType))
            {
                return new ReportSettingsImpl(ReportSettingsBO, reportType);
            }

            return null;
        }

        public StandardReportSettingsImpl StandardReportSettingsImpl
        {
            get
            {
                // Uses this sample's settings, then the default standard's, then the built-in
                // default template. The default standard stops the chain.
                if (HasReportSettings(ReportTypeEnum.StandardReport))
                {
                    return new StandardReportSettingsImpl(GetReportSettings(ReportTypeEnum.StandardReport));
                }
                else if (!IsDefaultStandard)
                {
                    return ((SampleImpl)ColibriBusinessObjectFactory.GetDefaultStandard()).StandardReportSettingsImpl;
                }
                else
                {
                    return new StandardReportSettingsImpl(
                        new ReportSettingsImpl(ReportTemplate.DefaultStandardReportTemplateOid));
                }
            }
        }

        public ReportSettingsImpl ReportSettingsImpl
        {
            get
            {
                // Uses this sample's settings when any row exists, otherwise falls back like
                // StandardReportSettingsImpl.
                if (ReportSettingsBO.ReportSettings.Count > 0)
                {
                    return new ReportSettingsImpl(ReportSettingsBO);
                }
                else if (!IsDefaultStandard)
                {
                    return ((SampleImpl)ColibriBusinessObjectFactory.GetDefaultStandard()).ReportSettingsImpl;
                }
                else
                {
                    return new ReportSettingsImpl(ReportTemplate.DefaultStandardReportTemplateOid);
                }
            }
        }

        public bool HasReportSettings(ReportTypeEnum reportType)
        {
            if (ReportSettingsBO != null)
            {
                // True only when a settings row exists and its ReportType matches the requested
                // type.
                var reportSetting = new ReportSettingsImpl(ReportSettingsBO, reportType);
                if (reportSetting.ReportSettingsRow != null)
                {
                    return reportSetting.ReportSettingsRow.ReportType == (int)reportType;
                }
            }

            return false;
        }

        public ReportSettingsDS ReportSettingsDS
        {
            get => ReportSettingsBO;
            // Assigning wraps the dataset; the next Save stores it if it has changes.
            set => ReportSettingsBO = new ReportSettingsBO(value);
        }

        public ReportSettingsBO ReportSettingsBO
        {
            get
            {
                if (reportSettingsBo != null) return reportSettingsBo;
                // Loaded once by this sample's OID and kept afterwards.
                reportSettingsBo = ReportSettingsBO.GetReportSettingsByForeignKey(OID);

                return reportSettingsBo;
            }
            set => reportSettingsBo = value;
        }

        public FormulationParametersImpl FormulationParameters
        {
            get => formulationParameters;
            set
            {
                formulationParameters = value;
                // A non-null value is required, because its FormulationType is written to the row
                // at once.
                SampleRow.FormulationType = formulationParameters.FormulationType;
            }
        }

        public CalculationParametersImpl CalculationParameters
        {
            get => calculationParameters;
            set => calculationParameters = value;
        }

        public static bool IsStandardOrDependentUsedInResult(IStandard standard)
        {
            // Checks the standard and every dependent, historized ones included, and stops at the
            // first used in a result.
            if (standard == null) return false;
            if (IsStandardUsedInResult(standard.OID)) return true;

            using (var it = ((SampleImpl)standard).GetDependentStandardEnum(false))
            {
                while (it.MoveNext())
                {
                    if (it.Current != null && IsStandardUsedInResult(it.Current.OID))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private static bool IsStandardUsedInResult(Guid standardOid)
        {
            var query = Query.Create("usp_Select_Result_Count_ByStandard")
                .AddParameter("@Sample_OID", standardOid);

            var helper = DataLayerBase.CreateDataHelper();

            // The procedure returns a count in the first column of the first row.
            var result = Convert.ToInt32(((object[][])helper.ExecuteReader(query))[0][0]);

            return result > 0;
        }

        public DateTime MeasurementDate
        {
            get
            {
                // Takes only the first measurement's creation date; without measurements it is
                // DateTime.MinValue.
                DateTime measurementDate = DateTime.MinValue;
                using (IEnumerator<ISpectrumMeas> it = SpectrumMeasCollection.AllSpectrumMeasEnum)
                {
                    if (it.MoveNext() && it.Current != null)
                    {
                        if (it.Current.CreationDate.CompareTo(measurementDate) > 0)
                        {
                            measurementDate = it.Current.CreationDate;
                        }
                    }
                }
                return measurementDate;
            }
        }

        public double? OffsetL
        {
            // Each offset is null when the row is missing or holds DB null.
            get => SampleRow != null && !SampleRow.IsOffset_LNull() ?
                SampleRow.Offset_L :
                (double?)null;
        }

        public double? Offseta
        {
            get => SampleRow != null && !SampleRow.IsOffset_aNull() ?
                SampleRow.Offset_a :
                (double?)null;
        }

        public double? Offsetb
        {
            get => SampleRow != null && !SampleRow.IsOffset_bNull() ?
                SampleRow.Offset_b :
                (double?)null;
        }

        public double? OffsetC
        {
            get => SampleRow != null && !SampleRow.IsOffset_CNull() ?
                SampleRow.Offset_C :
                (double?)null;
        }

        public double? Offseth
        {
            get => SampleRow != null && !SampleRow.IsOffset_hNull() ?
                SampleRow.Offset_h :
                (double?)null;
        }

        public double? OffsetGloss
        {
            get => SampleRow != null && !SampleRow.IsOffset_GlossNull() ?
                SampleRow.Offset_Gloss :
                (double?)null;
        }

        public ISpectrumMeas Measurement => SpectrumMeasCollection.Measurement;

        public void SetSolidRecipe(RecipeImpl recipeImpl, ObservableCollectionSafe<DeltaIngredientImpl> deltaIngredientImpls)
        {
            // Any corrections switch to the second-step values and record the delta formulation
            // concentration. Without corrections, the first-step values are used and that delta is
            // reset to 0. Ingredients missing from the solid recipe are skipped.
            bool useAdvancedCalculation = recipeImpl.Corrections > 0;
            foreach (var deltaIngredient in deltaIngredientImpls)
            {
                var ingredient = SolidRecipe.GetIngredient(deltaIngredient.IngredientOid);
                if(ingredient != null)
                {
                    if(useAdvancedCalculation)
                    {
                        ingredient.Concentration = deltaIngredient.Concentration2;
                        ingredient.Amount = deltaIngredient.FormulationConcentration2;
                        ingredient.SolidRecipeRow.FormulationConcentration_1 = deltaIngredient.DeltaFormulationConcentration;
                    }
                    else
                    {
                        ingredient.Concentration = deltaIngredient.Concentration1;
                        ingredient.Amount = deltaIngredient.FormulationConcentration1;
                        ingredient.SolidRecipeRow.FormulationConcentration_1 = 0;
                    }
                }
            }
            // Recalculates with the row's FormulationType, which may differ from the result's.
            SolidRecipe.Recalculate(FormulationType);
        }

        public bool Filter(Dictionary<string, string> filters)
        {
            // Every filter must match, and null or empty filters match everything. Keys are
            // "geometry" (compatible measurement), "Substrate" (equal substrate OID; unparsable or
            // empty values are ignored) and "name" (case-sensitive substring). Any other key is
            // compared with the custom property of that ID, and an unknown key passes. {"name":
            // "Red"} matches "Dark Red" but not "dark red".
            if(filters != null && filters.Count > 0)
            {
                foreach (KeyValuePair<string, string> filter in filters)
                {
                    if (filter.Key == "geometry")
                    {
                        var slot = SlotImpl.CreateSlotForGeometry(filter.Value);
                        if (!HasCompatibleSpectrumMeasCollection(slot))
                        {
                            return false;
                        }
                    }
                    else if (filter.Key == "Substrate")
                    {
                        if(!Guid.TryParse(filter.Value, out Guid substrateGuid) || substrateGuid == Guid.Empty)
                        {
                            continue;
                        };
                        if (SubstrateOid == null || SubstrateOid != substrateGuid)
                        {
                            return false;
                        }
                    }
                    else if (filter.Key == "name")
                    {
                        if (!Name.Contains(filter.Value))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        using var customPropEnum = ColibriBusinessObjectFactory.GetCustomPropertyTypeEnumForStandard();
                        while (customPropEnum.MoveNext())
                        {
                            var propType = customPropEnum.Current;
                            if (propType is not null)
                            {
                                if (propType.ID == filter.Key)
                                {
                                    if (filter.Value != GetCustomProperty(propType).AsString)
                                    {
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }

        public string GetBinderName()
        {
            if (SampleRow != null)
            {
                // Returns the name of the first solid-recipe row whose Ingredient_Type is 1, or an
                // empty string.
                foreach (var solidRecipeRow in SampleRow.GetSolidRecipeRows())
                {
                    if (solidRecipeRow.Ingredient_Type == 1)
                    {
                        return solidRecipeRow.IngredientName;
                    }
                }
            }
            return string.Empty;
        }

        public IChangeLog ChangeLog
        {
            get
            {
                // Rebuilt when the OID changed, so a log never writes under another sample.
                if(changeLog is null || changeLog.RecordOid != OID)
                {
                    changeLog = new Selratia.Biz.ChangeLog.ChangeLogImpl(OID, EntityType.Sample);
                }
                return changeLog;
            }
            set => changeLog = value;
        }

        public double? PigmentWeight
        {
            get
            {
                // Both weights read as null when the column is DB null, and assigning null stores
                // DB null.
                if (!SampleRow.IsPigmentWeightNull())
                {
                    return SampleRow.PigmentWeight;
                }

                return null;
            }

            set
            {
                if (!value.HasValue)
                {
                    SampleRow.SetPigmentWeightNull();
                }
                else
                {
                    SampleRow.PigmentWeight = value.Value;
                }
            }
        }

        public double? BinderWeight
        {
            get
            {
                if (!SampleRow.IsBinderWeightNull())
                {
                    return SampleRow.BinderWeight;
                }

                return null;
            }

            set
            {
                if (!value.HasValue)
                {
                    SampleRow.SetBinderWeightNull();
                }
                else
                {
                    SampleRow.BinderWeight = value.Value;
                }
            }
        }

        /// <summary>
        /// Three lines such as "L*:52.30", formatted with two decimals in the current culture.
        /// </summary>
        public string Lab =>
            new StringBuilder("L*:").Append(L.ToString("N2")).Append(Environment.NewLine).Append("a*:")
                 .Append(a.ToString("N2")).Append(Environment.NewLine).Append("b*:").Append(b.ToString("N2")).ToString();

        // For performance issues we outsource the calculation of a tonespread out of the getter into a seperate assignment
        public double TempMidToneSpread { get; set; }

        /// <summary>
        /// NaN means no average override, and tempToneSpread is returned.
        /// </summary>
        public double TempToneSpread
        {
            get
            {
                // Only NaN means no override. An unset override property is NaN, so the assigned value is returned.
                if (!double.IsNaN(TempToneSpreadOverrideHackForAverage))
                {
                    return TempToneSpreadOverrideHackForAverage;
                }
                return tempToneSpread;
            }
            set => tempToneSpread = value;
        }

        /// <summary>
        /// Starts as NaN, so the override is off until a value is assigned.
        /// </summary>
        public double TempToneSpreadOverrideHackForAverage { get; set; } = double.NaN;

        public ClassicPrintType GetPrintType()
        {
            // Undefined when the blob has no rows or no print type.
            if (BlobSampleDS == null || BlobSampleDS.Blob.Count == 0 || BlobSampleDS.Blob[0].GetPrintType() == null)
            {
                return ClassicPrintType.Undefined;
            }
            return BlobSampleDS.Blob[0].GetPrintType();
        }

        public string ApprovedBy => ChangeLog.ApprovedBy;

        public DateTime? ApprovedDate => ChangeLog.ApprovedDate;

        public IList<IChangeLogEntry> ChangeLogData => ChangeLog.ChangeLogEntries;

        /// <summary>
        /// Null when no object factory exists, which is why logging calls use the null-conditional
        /// operator.
        /// </summary>
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.CreateLogger(typeof(SampleImpl));
    }
}

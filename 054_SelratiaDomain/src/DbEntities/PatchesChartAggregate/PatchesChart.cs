namespace Selratia.Domain.DbEntities.PatchesChartAggregate;

using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text;

using CqFactory = Selratia.Domain.Abstractions.Factory.ServiceLocator;

/// <summary>
/// PatchesChart contains a collection of patches. It can refer to a PrintingCondition in a Relation.
/// </summary>
public class PatchesChart : ModelBase, IRoot, ITimeStamp, IClipboardPasteable, INameableWithParentFolderOid,
    INameableWithOid, IEntityWithParentFolderOid, ICloneableEntity, ICloneableDetailEntity, IModificationDate, INameable, IDeletable
{
    private static readonly IObjectFactory factory = CqFactory.ObjectFactory;
    private static readonly IColibriLogger Log = factory.CreateLogger<PatchesChart>();

    public PatchesChart()
    {
        // The constructor clears this field, so a fresh chart reports an empty Guid rather than
        // null for QcMeasurements_Oid.
        qcMeasurementsOid = Guid.Empty;
    }

    /// <summary>
    /// No longer used. Foreign key to variant ColorQuality table.
    /// </summary>
    [ModelProperty(PropertyAlias = "CoQuId")]
    [Obsolete("ColorQualityId is obsolete in new ColorQuality domain model of 2017.")]
    public Guid? ColorQualityId
    {
        get => colorQualityId;
        set => SetValuePersistent(ref colorQualityId, value, nameof(ColorQualityId));
    }

    /// <summary>
    /// No longer used. It was used only in version 2015
    /// </summary>
    [ModelProperty(PropertyAlias = "QcMeOi")]
    [Obsolete("QcMeasurements_Oid is obsolete in ColorQuality 2017. It was only part of in ColorQuality 2015.")]
    public Guid? QcMeasurements_Oid
    {
        get => qcMeasurementsOid;
        set => SetValuePersistent(ref qcMeasurementsOid, value, nameof(QcMeasurements_Oid));
    }

    /// <summary>
    /// Human readable name which can be used in UI.
    /// </summary>
    [ModelProperty(PropertyAlias = "Na")]
    public string Name
    {
        get => this.name;
        set => this.SetValuePersistent(ref this.name, value, nameof(Name));
    }

    /// <summary>
    /// All patches of this patches chart. Since the patches contain the spectrum of all measurements, they can be used for comparison
    /// of different results.
    /// </summary>
    [ModelProperty(PropertyAlias = "Pas")]
    public ManualTrackingCollection<Patch> Patches
    {
        // Created on first read, so Patches never returns null; the null checks on Patches
        // elsewhere never take their other branch.
        get => patches ??= new ManualTrackingCollection<Patch>();
    }

    /// <summary>
    /// Side effect: every patch whose lazy sample is loaded gets its SampleOid overwritten with
    /// that sample's Oid. Patches without a loaded sample are skipped, so the result can be shorter
    /// than Patches.
    /// </summary>
    public IList<Sample> GetSamplesOfPatches()
    {
        // Capacity is the patch count, the upper bound of the result size.
        IList<Sample> result = new List<Sample>(Patches.Count);

        foreach (var patch in Patches)
        {
            if (patch.LazySample?.Entity != null)
            {
                var entity = patch.LazySample.Entity;
                result.Add(entity);
                patch.SampleOid = entity.Oid;
            }
        }

        return result;
    }

    /// <summary>
    /// Flattens every over-white spectrum of every measurement of every loaded sample, in patch
    /// order. Goes through GetSamplesOfPatches, so it also rewrites SampleOid on those patches.
    /// </summary>
    public IList<OverwhiteSpectrum> GetOverwhiteSpectra()
    {
        if (Patches != null)
        {
            IList<OverwhiteSpectrum> result = new List<OverwhiteSpectrum>(Patches.Count);
            var samplesOfPatches = GetSamplesOfPatches();

            foreach (var sample in samplesOfPatches)
            {
                foreach (var measurement in sample.Measurements)
                {
                    foreach (var item in measurement.SpectraOverWhite)
                    {
                        result.Add(item);
                    }
                }
            }

            return result;
        }
        else
        {
            return new List<OverwhiteSpectrum>();
        }
    }

    /// <summary>
    /// Gets the list of patches which fit the desired characterization.
    /// </summary>
    /// <param name="desiredCharacterization">Ideally the combination from <see cref="PATCH_COLORANT_ENUM"/> is set in the <see cref="Constants.PATCH_CHARACTER_ENUM.COLORANT_MASK"/>.</param>
    /// <returns>Instance of <see cref="IList{Patch}"/> of patches with fitting characterisation.</returns>
    public IList<Patch> PatchesByCharacterization(int desiredCharacterization)
    {
        // A patch matches when all bits of desiredCharacterization are set in its own value; extra
        // bits on the patch are allowed. Passing 0 matches every patch.
        IList<Patch> result = [];

        foreach (var patch in this.Patches)
        {
            // For example, desired 0b0110 matches a patch with 0b0111 but not one with 0b0100.
            if ((patch.PatchCharacterization & desiredCharacterization) == desiredCharacterization)
            {
                result.Add(patch);
            }
        }

        return result;
    }

    /// <summary>
    /// If this patches chart is a copy of another patches chart then OriginName references the original.
    /// </summary>
    [ModelProperty(PropertyAlias = "OrNa")]
    public string OriginName
    {
        get => this.originName;
        set => this.SetValuePersistent(ref this.originName, value, nameof(OriginName));
    }

    /// <summary>
    /// If this patches chart is a copy of another patches chart (cf. OriginName) then OriginPatchesChartOid references the Oid of the source patches chart.
    /// </summary>
    [ModelProperty(PropertyAlias = "OrPC")]
    public Guid OriginPatchesChartOid
    {
        get => this.originPatchesChartOid;
        set => this.SetValuePersistent(ref this.originPatchesChartOid, value, nameof(OriginPatchesChartOid));
    }

    /// <summary>
    /// A nullable Guid, refers to primary key in a Folder if this patches chart was saved to a folder.
    /// </summary>
    [ModelProperty(PropertyAlias = "FoOi")]
    public Guid? FolderOid { get; set; }

    /// <summary>
    /// A string like "CM,1abFF00,2acFF00,3adFFOO,0,2ADFF00,6aCFF00,CM,CM,CM,CG,C0,..." which is used to visualize the patches chart 
    /// except for example if quality can't be evaluated because of reference colorimetry is missing. In this case all values would be Blue FFFF00FF   
    /// The list of ColorPreview tokens (1byte each) make sense only if there is a corresponding Patch.  
    /// This allows coloring the patches of a patches chart for non-measured preview purpose only.
    /// </summary>
    [ModelProperty(PropertyAlias = "cop")]
    public string ColorPreview
    {
        get
        {
            // A null or empty preview is rebuilt lazily from the patches on read, which goes
            // through the persistent setter and so can mark the chart changed during a plain get.
            // With no patches the stored value, possibly null, is returned.
            if (colorPreview == null || colorPreview.Length == 0)
            {
                if (Patches.Count > 0)
                {
                    InitColorPreviewFromPatches();
                }
            }

            return colorPreview;
        }
        set => this.SetValuePersistent(ref colorPreview, value, nameof(ColorPreview));
    }

    /// <summary>
    /// Concatenates the per-patch ColorPreview tokens and stores the result through the persistent
    /// setter.
    /// </summary>
    public string InitColorPreviewFromPatches()
    {
        var localPatches = this.Patches;
        var sb = new StringBuilder();
        if (localPatches != null && localPatches.Count > 0)
        {
            int counter = 0;
            foreach (var p in localPatches)
            {
                sb.Append(p.ColorPreview);
                counter++;

                // The check runs after appending, so at most 51 patch tokens are used: the loop
                // stops when counter reaches 51.
                if (counter > 50) break;
            }
        }

        this.ColorPreview = sb.ToString();
        return this.colorPreview;
    }

    /// <summary>
    /// A passed value from <see cref="PassedEnum"/> cf. <see cref="JobLimitPassedExtensions.GetJobLimitPassed(IList{AbstractJobLimit})"/> where the requirements for 
    /// pass/fail of the variant color quality are registered.
    /// </summary>
    [ModelProperty(PropertyAlias = "Pa")]
    public PassedEnum Passed { get; set; }

    /// <summary>
    /// Of type <see cref="QC_STATE_ENUM"/> store the aggregated state of this PatchesChart over all measurement attempts:
    /// <li><see cref="QC_STATE_ENUM.Undetermined"/>/<see cref="QC_STATE_ENUM.Indeterminate_Missing_LimitInformation"/> state can not be determined since comparison information is missing, no 1.0 quality value can be calculated /color error can't be derived</li>
    /// <li><see cref="QC_STATE_ENUM.OK"/> limit information present and limits not violated</li>
    /// <li><see cref="QC_STATE_ENUM.NOK"/> state can be determined, there are values above the limits</li>
    /// </summary>
    [ModelProperty(PropertyAlias = "St")]
    public QC_STATE_ENUM State { get; set; }

    /// <summary>
    /// Observer, CIE 1931 2 ° or CIE 1964 10 °. This is the observer common for all patches in this chart. Defaults to CIE 1931 2 ° observer.
    /// </summary>
    [ModelProperty(PropertyAlias = "ObIn")]
    public StdObserverEnum ObserverInt
    {
        get => observerInt;
        set => SetValuePersistent(ref observerInt, value, nameof(ObserverInt));
    }

    /// <summary>
    /// Transient view over ObserverInt; only ObserverInt is persisted.
    /// </summary>
    [Transient(PropertyAlias = "Ob")]
    public StdObserver? Observer
    {
        get => StdObserver.FromEnum(ObserverInt);
        // Assigning null throws here, because value.Enum is read without a null check.
        set => ObserverInt = value.Enum;
    }

    /// <summary>
    /// D50, A, D65, FL11 ... Illuminant which is used for evaluation of the colorimetry
    /// </summary>
    [ModelProperty(PropertyAlias = "IlSt")]
    public string IlluminantStr
    {
        get => this.illuminantStr;
        set => this.SetValuePersistent(ref this.illuminantStr, value, nameof(IlluminantStr));
    }

    /// <summary>
    /// Transient view over IlluminantStr; a null string maps to a null illuminant and back.
    /// </summary>
    [Transient(PropertyAlias = "Il")]
    public StdIlluminant? Illuminant
    {
        get => (illuminantStr != null) ? StdIlluminant.FromString(IlluminantStr) : null;
        set => IlluminantStr = (value != null) ? value.Illuminant : null;
    }

    /// <summary>
    /// No longer used. Bu formerly part of export file. Deprecated since version 2017, since all patches charts are to be seen a strip of patches only. Nevertheless it is transmitted.
    /// </summary>
    [ModelProperty(PropertyAlias = "dim")]
    [Obsolete("Get is not used and this could be deduced from RowSize")]
    public virtual CHART_DIMENSIONS Dimensions
    {
        get => dimensions;
        set => SetValuePersistent(ref this.dimensions, value, nameof(Dimensions));
    }

    /// <summary>
    ///  Number of rows of patches in the the charts which the patches define. In version 2017 just the number of rows.
    /// </summary>
    [ModelProperty(PropertyAlias = "ros")]
    public virtual int NumberOfRows
    {
        get => rowSize;
        set => SetValuePersistent(ref this.rowSize, value, nameof(NumberOfRows));
    }

    /// <summary>
    /// Patch width in global coordinates mm. This is evaluated during PatchesChartAnalysis if not set. Manual user input should also set this value. Defined in the order SET1 to SET4 
    /// </summary>
    [ModelProperty(PropertyAlias = "pwi")]
    public virtual double? PatchWidth
    {
        get => patchWidth;
        set => SetValuePersistent(ref patchWidth, value, nameof(PatchWidth));
    }

    /// <summary>
    /// Patch height in global coordinates mm. This is evaluated during PatchesChartAnalysis if not set. Manual user input should also set this value. Defined in the order SET1 to SET4
    /// </summary>
    [ModelProperty(PropertyAlias = "phe")]
    public virtual double? PatchHeight
    {
        get => patchHeight;
        set => SetValuePersistent(ref patchHeight, value, nameof(PatchHeight));
    }

    /// <summary>
    /// Precise horizontal pitch of patches in global coordinates mm (from left edge to left edge of adjacent patch).
    /// </summary>
    [ModelProperty(PropertyAlias = "pgx")]
    public virtual double PatchGapX
    {
        get => patchGapX;
        set => SetValuePersistent(ref patchGapX, value, nameof(PatchGapX));
    }

    /// <summary>
    /// Precise vertical pitch of patches in global coordinates mm (from left edge to left edge of adjacent patch).
    /// </summary>
    [ModelProperty(PropertyAlias = "pgy")]
    public virtual double PatchGapY
    {
        get => patchGapY;
        set => SetValuePersistent(ref patchGapY, value, nameof(PatchGapY));
    }

    /// <summary>
    /// No longer used. It was used only in version 2015. Used in version 2015 to enumerate the available Patches charts within file system, DB files.
    /// </summary>
    [ModelProperty(PropertyAlias = "In")]
    [Obsolete("Index is obsolete in ColorQuality 2017. It was only part of in ColorQuality 2015.")]
    public int Index
    {
        get => index;
        set => SetValuePersistent(ref index, value, nameof(Index));
    }

    /// <summary>
    /// Creation date of the Patch, may be used for sorting purpose in UI.
    /// </summary>
    [ModelProperty(PropertyAlias = "CrDa")]
    public DateTime CreationDate
    {
        get { return creationDate; }
        set => SetValuePersistent(ref this.creationDate, value, nameof(CreationDate));
    }

    /// <summary>
    /// Last modification date of the Patch, may be used for sorting purpose in UI.
    /// </summary>
    [ModelProperty(PropertyAlias = "MoDa")]
    public DateTime? ModificationDate
    {
        get { return this.modificationDate; }
        set => SetValuePersistent(ref this.modificationDate, value, nameof(ModificationDate));
    }

    /// <summary>
    /// Selratia user id 
    /// </summary>
    [ModelProperty(PropertyAlias = "CoUs")]
    public string SelratiaUser
    {
        get => this.selratiaUser;
        set => SetValuePersistent(ref this.selratiaUser, value, nameof(SelratiaUser));
    }

    /// <summary>
    /// No longer used
    /// </summary>
    [NotMapped]
    [DoNotSerializeToUi]
    [Newtonsoft.Json.JsonIgnore]
    [Transient(PropertyAlias = "AtCo")]
    [Obsolete("No longer used.")]
    public PatchesChartAttributeContext AttributeContext
    {
        get => this.attributeContext;
        set => SetValue(ref this.attributeContext, value, nameof(AttributeContext));
    }

    /// <summary>
    /// Row version for optimistic concurrency; set directly without change tracking.
    /// </summary>
    [ModelProperty(PropertyAlias = "TimSta")]
    [Timestamp]
    public byte[] TimeStamp
    {
        get => timeStamp;
        set => timeStamp = value;
    }

    public void ChangeFolder(Guid newFolderOid)
    {
        FolderOid = newFolderOid;
    }

    /// <summary>
    /// Returns the first patch flagged SUBSTRATE in list order, or null if none; throws if patches
    /// is null.
    /// </summary>
    public static Patch FirstOrDefaultCorrectSubstratePatch(IList<Patch> patches)
    {
        foreach (var patch in patches)
        {
            if (PatchCharacterisation.Is(patch.PatchCharacterization, PATCH_CHARACTER_ENUM.SUBSTRATE))
            {
                return patch;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the first patch that is both FULLTONE and of the given character, or null.
    /// </summary>
    public static Patch FirstOrDefaultCorrectFulltonePatch(IList<Patch> patches, PATCH_CHARACTER_ENUM patchCharacter)
    {
        foreach (var patch in patches)
        {
            if (PatchCharacterisation.Is(patch.PatchCharacterization, PATCH_CHARACTER_ENUM.FULLTONE) && PatchCharacterisation.Is(patch.PatchCharacterization, patchCharacter))
            {
                return patch;
            }
        }

        return null;
    }

    /// <summary>
    /// Create Guid values for the whole PatchesChart, like relations and so on.
    /// </summary>
    public void CreateNewGuids(bool setTrackingStateAdded)
    {
        // A new Oid breaks the link to the source; each patch is then re-pointed to it, so this
        // must run before the patches are saved.
        Oid = SequentialGuidCreator.NewGuid();
        if (setTrackingStateAdded)
        {
            TrackingState = TrackingState.Added;
        }

        foreach (var patch in Patches)
        {
            patch.CreateNewGuids(setTrackingStateAdded);
            // Set after the patch renews its own Guids so that call cannot leave the old chart Oid
            // in place.
            patch.PatchesChartOid = Oid;
        }
    }

    public void UpdateModificationDate(IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider)
    {
        // Stored as UTC, like the initial creation and modification dates.
        ModificationDate = DateTime.UtcNow;
        SelratiaUser = selratiaClaimsPrincipalProvider.ClaimsPrincipal.UserId();
    }

    public void UncoupleItemsForExport()
    {
        foreach (var patch in Patches)
        {
            patch.UncoupleItemsForExport();
        }
    }

    public void Update(ICollection<AbstractJobLimit> limits)
    {
        //Intentionally empty
    }

    /// <summary>
    /// Consistency needs patch.Index to equal its position (0, 1, 2, …) and every patch with a
    /// non-empty SampleOid to have its lazy sample loaded. A patch with no sample and an empty
    /// SampleOid only logs a warning and passes.
    /// </summary>
    public bool IsConsistent()
    {
        Log.InfoFormat("PatchesChart IsConsistent? {0}", Oid);

        if (Patches == null)
        {
            Log.WarnFormat("PatchesChart IsConsistent false Patches missing {0}", Oid);
            return false;
        }

        for (int i = 0; i < Patches.Count; i++)
        {
            var patch = Patches[i];
            if (patch.Index != i)
            {
                Log.WarnFormat("PatchesChart IsConsistent false! Patch Index {0} !? {1}", patch.Index, i);
                return false;
            }

            if (patch.LazySample == null || patch.LazySample.IsLoaded == false)
            {
                Log.WarnFormat("PatchesChart LazySample {0} {1}", patch.Oid, patch.SampleOid);

                if (patch.SampleOid != Guid.Empty)
                {
                    Log.WarnFormat("PatchesChart IsConsistent false! LazySample {0} {1} MISSING!", patch.Oid, patch.SampleOid);
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Of course mark this patch chart for deletion, for example called by PatchesChartRepository.RemovePatchesChart
    /// </summary>
    public void SetTrackingStateToDeleted()
    {
        // Deletion cascades to every patch so children are removed together with the chart.
        TrackingState = TrackingState.Deleted;

        foreach (var patch in Patches)
        {
            patch.SetTrackingStateToDeleted();
        }
    }

    /// <summary>
    /// Set the PatchesChart to a parent Folder
    /// </summary>
    /// <param name="newFolder">Folder which is set to be parent folder. Can be null</param>
    public void SetFolder(Folder newFolder)
    {
        this.FolderOid = newFolder?.Oid;
    }

    /// <summary>
    /// Adds to the end without renumbering, so the new patches' Index values must already continue
    /// the existing sequence or IsConsistent fails. The preview is then rebuilt from all patches.
    /// </summary>
    public void AddPatches(IList<Patch> newPatches)
    {
        if (newPatches == null)
        {
            throw new ArgumentNullException(nameof(newPatches));
        }

        foreach (var patch in newPatches)
        {
            // Uses the current Oid; if CreateNewGuids runs later it re-points the patches again.
            patch.PatchesChartOid = this.Oid;
        }

        this.Patches.AddRange(newPatches);

        InitColorPreviewFromPatches();
    }

    private Guid? colorQualityId; //no longer used
    private Guid? qcMeasurementsOid; //no longer used

    private string name;
    private ManualTrackingCollection<Patch> patches;
    private string originName;
    private Guid originPatchesChartOid;
    private string colorPreview;
    private StdObserverEnum observerInt;
    private string illuminantStr;
    [Obsolete("Get is not used and this could be deduced from RowSize")]
    private CHART_DIMENSIONS dimensions = CHART_DIMENSIONS.STRIP;
    private int rowSize;
    private double? patchWidth;
    private double? patchHeight;
    private double patchGapX;
    private double patchGapY;
    private int index;

    private string selratiaUser;
    private PatchesChartAttributeContext attributeContext;

    /// <summary>
    /// Both dates default to the UTC time of construction; loading from storage overwrites them.
    /// </summary>
    private DateTime creationDate = DateTime.UtcNow;
    private DateTime? modificationDate = DateTime.UtcNow;

    private byte[] timeStamp;

    /// <summary>
    /// No longer used
    /// </summary>
    [Obsolete("No longer used.")]
    public class PatchesChartAttributeContext
    {
    }
}

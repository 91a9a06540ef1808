/*
 * Describes a printing roller by id, name, press, line count and volume, with each persistent
 * value written through ModelBase's SetValuePersistent. Lines and Volume are each stored as one
 * number in a fixed base unit, and a unit enum is stored next to it. The transient *InUserUnits
 * properties convert between that stored number and the selected unit on every read and write.
 * Setters on the stored number or its unit raise an extra change notification for the derived
 * property, so bound views refresh it. The roller also owns a lazily created collection of
 * ThicknessDefinition items.
 */
using System;
using System.Runtime.CompilerServices;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.DbEntities.ColorantSetAggregate;

public class AniloxRoller : ModelBase, 
    INameable,
    IHasReadableName,
    IDeletable
{
    #region Members

    private string id = string.Empty;
    private string name = string.Empty;
    private string printingPressId = string.Empty;
    private int? printUnitNumber;
    private RollerLinesUnit.RollerLinesUnitEnum linesUnitEnum;
    private double lines;
    private RollerVolumeUnit.RollerVolumeUnitEnum volumeUnitEnum;
    private double volume;
    private string supplier = string.Empty;
    private string supplierId = string.Empty;
    /// <summary>
    /// Unlike the other fields, the creation time is stamped when the object is constructed, so a
    /// new roller already carries the current UTC time before anything assigns it.
    /// </summary>
    private DateTime creationDate = DateTime.UtcNow;
    private DateTime? modificationDate;
    private string selratiaUser;
    /// <summary>
    /// Left null until ThicknessDefinitions is first read, which creates the collection on demand.
    /// </summary>
    private ManualTrackingCollection<ThicknessDefinition> thicknessDefinitions;

    #endregion

    #region Properties

    [ModelProperty(PropertyAlias = "Id")]
    [Migration(AddedVersion=7, AddedDate = "23-08-2024", MaxLength=255, DefaultValueCalculationType = DefaultValueCalculationTypeEnum.GetMaxDefaultStringValue)]
    public string Id
    {
        get => id;
        set => SetValuePersistent(ref id, value, nameof(Id));
    }

    [ModelProperty(PropertyAlias = "Na")]
    [Migration(AddedVersion=7, AddedDate = "23-08-2024", MaxLength=255, DefaultValueCalculationType = DefaultValueCalculationTypeEnum.GetMaxDefaultStringValue)]
    public string Name
    {
        get => name;
        set => SetValuePersistent(ref name, value, nameof(Name));
    }

    [ModelProperty(PropertyAlias = "PriPreId")]
    [Migration(AddedVersion=7, AddedDate = "23-08-2024", MaxLength=255, DefaultValueCalculationType = DefaultValueCalculationTypeEnum.GetMaxDefaultStringValue)]
    public string PrintingPressId
    {
        get => printingPressId;
        set => SetValuePersistent(ref printingPressId, value, nameof(PrintingPressId));
    }

    [ModelProperty(PropertyAlias = "PriUniNr")]
    [Migration(AddedVersion=7, AddedDate = "23-08-2024")]
    public int? PrintUnitNumber
    {
        get => printUnitNumber;
        set => SetValuePersistent(ref printUnitNumber, value, nameof(PrintUnitNumber));
    }


    [ModelProperty(PropertyAlias = "LiUnEn")]
    [Migration(AddedVersion=12, AddedDate = "17-06-2025", DefaultValue= RollerLinesUnit.RollerLinesUnitEnum.LinesPerCentimeter)]
    public RollerLinesUnit.RollerLinesUnitEnum LinesUnitEnum
    {
        get => linesUnitEnum;
        set
        {
            // SetValuePersistent's boolean result decides whether LinesInUserUnits is announced,
            // because changing the unit changes the converted value even though the stored Lines
            // number stays the same.
            if (SetValuePersistent(ref linesUnitEnum, value, nameof(LinesUnitEnum)))
            {
                OnPropertyChanged(nameof(LinesInUserUnits));
            }
        }
    }

    /// <summary>
    /// Resolved from the stored enum on every read rather than cached, so it always follows the
    /// current linesUnitEnum.
    /// </summary>
    [Transient(PropertyAlias = "LiUn")]
    public RollerLinesUnit LinesUnit => RollerLinesUnit.FromEnumOrDefault(linesUnitEnum);

    [ModelProperty(PropertyAlias = "Li")]
    [Migration(AddedVersion=7, AddedDate = "23-08-2024")]
    public double Lines
    {
        get => lines;
        set
        {
            // Lines is the stored base value, and LinesInUserUnits is derived from it, so a true
            // result from SetValuePersistent must also notify the derived property.
            if (SetValuePersistent(ref lines, value, nameof(Lines)))
            {
                OnPropertyChanged(nameof(LinesInUserUnits));
            }
        }
    }

    [Transient(PropertyAlias = "LiInUsUn")]
    public double LinesInUserUnits
    {
        // Reading converts the stored Lines into the selected unit, and writing converts back and
        // assigns Lines. The write therefore runs the Lines setter and its notifications, and the
        // unit value itself is never stored.
        get => LinesUnit.ConvertFromLinesPerCentimeter(Lines);
        set => Lines = LinesUnit.ConvertToLinesPerCentimeter(value);
    }

    /// <summary>
    /// The #0.## format keeps at least one integer digit and at most two decimals, so 80 shows as
    /// "80" and 0.256 as "0.26", followed by the unit's display name.
    /// </summary>
    [Transient(PropertyAlias = "LiDiSt")]
    public string LinesDisplayString => $"{LinesInUserUnits:#0.##}" + " " + LinesUnit.DisplayName;
    
    
    
    [ModelProperty(PropertyAlias = "VoUnEn")]
    [Migration(AddedVersion=12, AddedDate = "17-06-2025", DefaultValue= RollerVolumeUnit.RollerVolumeUnitEnum.CubicCentimeterPerSquareMeter)]
    public RollerVolumeUnit.RollerVolumeUnitEnum VolumeUnitEnum
    {
        get => volumeUnitEnum;
        set
        {
            // Same pattern as LinesUnitEnum: a unit switch leaves Volume unchanged but alters
            // VolumeInUserUnits, so that property is announced too.
            if (SetValuePersistent(ref volumeUnitEnum, value, nameof(VolumeUnitEnum)))
            {
                OnPropertyChanged(nameof(VolumeInUserUnits));
            }
        }
    }

    [Transient(PropertyAlias = "LiUn")]
    public RollerVolumeUnit VolumeUnit => RollerVolumeUnit.FromEnumOrDefault(volumeUnitEnum);

    [ModelProperty(PropertyAlias = "Vo")]
    [Migration(AddedVersion=7, AddedDate = "23-08-2024")]
    public double Volume
    {
        get => volume;
        set
        {
            if (SetValuePersistent(ref volume, value, nameof(Volume)))
            {
                OnPropertyChanged(nameof(VolumeInUserUnits));
            }
        }
    }

    [Transient(PropertyAlias = "VoInUsUn")]
    public double VolumeInUserUnits
    {
        // Conversion mirrors LinesInUserUnits: Volume is read or written in the base unit, and the
        // setter goes through Volume so its change notification fires.
        get => VolumeUnit.ConvertFromCubicCentimeterPerSquareMeter(Volume);
        set => Volume = VolumeUnit.ConvertToCubicCentimeterPerSquareMeter(value);
    }

    [Transient(PropertyAlias = "VoDiSt")]
    public string VolumeDisplayString => $"{VolumeInUserUnits:#0.##}" + " " + VolumeUnit.DisplayName;

    [ModelProperty(PropertyAlias = "Su")]
    [Migration(AddedVersion=7, AddedDate = "23-08-2024")]
    public string Supplier
    {
        get => supplier;
        set => SetValuePersistent(ref supplier, value, nameof(Supplier));
    }

    [ModelProperty(PropertyAlias = "SuId")]
    [Migration(AddedVersion=7, AddedDate = "23-08-2024", MaxLength=255, DefaultValueCalculationType = DefaultValueCalculationTypeEnum.GetMaxDefaultStringValue)]
    public string SupplierId
    {
        get => supplierId;
        set => SetValuePersistent(ref supplierId, value, nameof(SupplierId));
    }

    [ModelProperty(PropertyAlias = "CrDa")]
    [Migration(AddedVersion=20, AddedDate = "31-05-2026", DefaultValueCalculationType=DefaultValueCalculationTypeEnum.UtcNow)]
    public DateTime CreationDate
    {
        get => creationDate;
        set => SetValuePersistent(ref creationDate, value, nameof(CreationDate));
    }

    [ModelProperty(PropertyAlias = "MoDa")]
    [Migration(AddedVersion=20, AddedDate = "31-05-2026")]
    public DateTime? ModificationDate
    {
        get => modificationDate;
        set => SetValuePersistent(ref modificationDate, value, nameof(ModificationDate));
    }

    [ModelProperty(PropertyAlias = "CoUs")]
    [Migration(AddedVersion=16, AddedDate = "31-03-2026", MaxLength=255, DefaultValueCalculationType = DefaultValueCalculationTypeEnum.GetMaxDefaultStringValue)]
    public string SelratiaUser
    {
        get => selratiaUser;
        set => SetValuePersistent(ref selratiaUser, value, nameof(SelratiaUser));
    }


    [ReverseNavigationProperty(PropertyAlias = "ThDe")]
    public virtual ManualTrackingCollection<ThicknessDefinition> ThicknessDefinitions =>
        thicknessDefinitions ??= new ManualTrackingCollection<ThicknessDefinition>();

    [Transient(PropertyAlias = "CoDiNa")]
    public string ConvenienceDisplayName => $"{Id}_{LinesInUserUnits}_{VolumeInUserUnits:0.0}";

    #endregion

    #region Methods

    public void SetTrackingStateToDeleted()
    {
        // Only the tracking state changes here. ThicknessDefinitions and the other values are left
        // as they are, unlike AbsorbencyDefinition, which also clears its references.
        TrackingState = TrackingState.Deleted;
    }

    #endregion
}

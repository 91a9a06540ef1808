/*
 * Persisted thickness definition belonging to a colorant set and optionally tied to an anilox
 * roller, with print process, speed, plate data, dates and a calibration state. Raw values are
 * kept in persisted enum and number properties, while transient properties wrap them as unit, mode
 * and state objects or build display strings from them. In relative mode
 * GetThicknessInMmByColorantSet scales the colorant set's default thickness by RelativeThickness;
 * absolute mode is rejected. Plate thickness is stored in millimeters and shown through
 * PlateThicknessInUserUnits in the selected unit, so the related setters raise change
 * notifications for one another. SetColorantSet and SetAniloxRoller keep each navigation reference
 * and its Oid in step.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.SequentialGuids;
using Selratia.Specify.Domain.Models.SampleAggregate;

// ReSharper disable InconsistentNaming
#pragma warning disable CS1591

namespace Selratia.Domain.DbEntities.ColorantSetAggregate;

/******************************************************************************
 * Disclaimer: This code was auto-generated using the Entity Class Generator! *
 * Do not modify the code manually. ***************************************** */
public class ThicknessDefinition: ModelBase, ICloneableDetailEntity, INameable, IHasReadableName, IDeletable
{
    /// <summary>
    /// Id, name and info start as empty strings rather than null.
    /// </summary>
    private string id = "";

    private string name = "";

    private string info = "";

    private double absoluteThickness;

    [ModelProperty(PropertyAlias = "AbTh")]
    [Obsolete("Please use 'RelativeThickness' instead.")]
    public double AbsoluteThickness
    {
        get { return this.absoluteThickness; }
        set { SetValuePersistent(ref this.absoluteThickness, value, nameof(this.AbsoluteThickness)); }
    }

    /// <summary>
    /// Resolved once from the service locator when the type is initialized, so an IConversion must
    /// be registered before ThicknessDefinition is first used.
    /// </summary>
    private static readonly IConversion Conversion = ServiceLocator.ObjectFactory.Create<IConversion>();

    private THICKNESS_UNIT unitEnum;

    private PrintProcessEnum printProcessEnum;

    /// <summary>
    /// New records default to relative mode with factor 1.0, meters per minute and millimeter plate
    /// units; the creation and modification dates take the current UTC time at construction.
    /// </summary>
    private double? relativeThickness = 1.0;

    private ThicknessDefinitionModeEnum modeEnum = ThicknessDefinitionModeEnum.Relative;

    private double? speed;

    private SpeedUnit.SpeedUnitEnum? speedUnitEnum = SpeedUnit.SpeedUnitEnum.MeterPerMinute;

    private double? plateThickness;

    private THICKNESS_UNIT? plateThicknessUnitEnum = THICKNESS_UNIT.millimeter;

    private string plateInfo;

    private string tapeInfo;

    private DateTime creationDate = DateTime.UtcNow;

    private DateTime? modificationDate = DateTime.UtcNow;

    private DateTime? lastAutomaticCalibrationDate;

    private string colibriUser;

    private ThicknessDefinitionStateEnum? stateEnum;

    private Guid colorantSetOid;

    private Guid? aniloxRollerOid;

    private AniloxRoller aniloxRoller;

    private ColorantSet colorantSet;

    [ModelProperty(PropertyAlias = "Id")]
    public string Id
    {
        get { return this.id; }
        set { SetValuePersistent(ref this.id, value, nameof(this.Id)); }
    }

    [ModelProperty(PropertyAlias = "Na")]
    public string Name
    {
        get { return this.name; }
        set { SetValuePersistent(ref this.name, value, nameof(this.Name)); }
    }

    [ModelProperty(PropertyAlias = "In")]
    public string Info
    {
        get { return this.info; }
        set { SetValuePersistent(ref this.info, value, nameof(this.Info)); }
    }

    [ModelProperty(PropertyAlias = "ReTh")]
    public double? RelativeThickness
    {
        get { return this.relativeThickness; }
        set { SetValuePersistent(ref this.relativeThickness, value, nameof(this.RelativeThickness)); }
    }

    /// <summary>
    /// Percent view of RelativeThickness: the getter multiplies by 100 and rounds to two decimals,
    /// so 1.23456 reads as 123.46 and null reads as 0; the setter divides by 100, so 85 stores 0.85
    /// through the tracked RelativeThickness setter.
    /// </summary>
    [Transient]
    public double RelativeThicknessInPercent
    {
        get { return Math.Round((this.RelativeThickness ?? 0) * 100, 2); }
        set { this.RelativeThickness = value / 100; }
    }

    /// <summary>
    /// Unlike the percent view, a missing factor counts as 1 here, which leaves the colorant set's
    /// default thickness unchanged.
    /// </summary>
    public double GetRelativeThicknessOrDefault() => this.RelativeThickness ?? 1;

    /// <summary>
    /// Wraps UnitEnum; assigning null throws a NullReferenceException because the setter reads
    /// value.UnitEnum.
    /// </summary>
    [Transient(PropertyAlias = "Un")]
    public ThicknessUnit Unit
    {
        get { return ThicknessUnit.FromEnumOrDefault(this.UnitEnum); }
        set { this.UnitEnum = value.UnitEnum; }
    }

    [ModelProperty(PropertyAlias = "UnEn")]
    public THICKNESS_UNIT UnitEnum
    {
        get { return this.unitEnum; }
        set { SetValuePersistent(ref this.unitEnum, value, nameof(this.UnitEnum)); }
    }

    /// <summary>
    /// Wraps PrintProcessEnum; unlike Unit and Mode, a null assignment is stored as
    /// PrintProcessEnum.Unknown.
    /// </summary>
    [Transient(PropertyAlias = "PrPr")]
    public PrintProcess PrintProcess
    {
        get { return PrintProcess.FromEnum(this.PrintProcessEnum); }
        set { this.PrintProcessEnum = value?.Enum ?? PrintProcessEnum.Unknown; }
    }

    [ModelProperty(PropertyAlias = "PrPrEn")]
    public PrintProcessEnum PrintProcessEnum
    {
        get { return this.printProcessEnum; }
        set { SetValuePersistent(ref this.printProcessEnum, value, nameof(this.PrintProcessEnum)); }
    }

    /// <summary>
    /// Wraps ModeEnum; assigning null throws because the setter reads value.ModeEnum.
    /// </summary>
    [Transient(PropertyAlias = "ThDeMo")]
    public ThicknessDefinitionMode Mode
    {
        get { return ThicknessDefinitionMode.FromMode(this.ModeEnum); }
        set { this.ModeEnum = value.ModeEnum; }
    }

    [ModelProperty(PropertyAlias = "MoEn")]
    public ThicknessDefinitionModeEnum ModeEnum
    {
        get { return this.modeEnum; }
        set { SetValuePersistent(ref this.modeEnum, value, nameof(this.ModeEnum)); }
    }

    [ModelProperty(PropertyAlias = "Sp")]
    public double? Speed
    {
        get { return this.speed; }
        set { SetValuePersistent(ref this.speed, value, nameof(this.Speed)); }
    }

    [ModelProperty(PropertyAlias = "SpUnEn")]
    public SpeedUnit.SpeedUnitEnum? SpeedUnitEnum
    {
        get { return this.speedUnitEnum; }
        set { SetValuePersistent(ref this.speedUnitEnum, value, nameof(this.SpeedUnitEnum)); }
    }

    /// <summary>
    /// Read from the backing field, so a null SpeedUnitEnum falls back to whatever unit
    /// FromEnumOrDefault returns.
    /// </summary>
    [Transient(PropertyAlias = "SpUn")]
    public SpeedUnit SpeedUnit { get => SpeedUnit.FromEnumOrDefault(this.speedUnitEnum); }

    [Transient(PropertyAlias = "SpDiSt")]
    public string SpeedDisplayString
    {
        get
        {
            if (this.Speed != null)
            {
                // The custom format keeps at most two decimals and drops unneeded digits, so 150.5
                // becomes "150.5" and 0.5 becomes ".5"; the unit's display name follows after a
                // space.
                string valueStr = string.Format("{0:##.##}", this.Speed.Value);
                return $"{valueStr} {this.SpeedUnit.DisplayName}";
            }
            // With no speed the result is an empty string, not a unit name alone.
            return "";
        }
    }

    [ModelProperty(PropertyAlias = "PlTh")]
    public double? PlateThickness
    {
        get { return this.plateThickness; }
        set
        {
            this.SetValuePersistent(ref this.plateThickness, value, nameof(this.PlateThickness));
            // PlateThicknessInUserUnits is derived from this millimeter value, so its change is
            // announced as well.
            this.OnPropertyChanged(nameof(this.PlateThicknessInUserUnits));
        }
    }

    [Transient(PropertyAlias = "PlThInUs")]
    public double PlateThicknessInUserUnits
    {
        get
        {
            // Converts the stored millimeters into PlateThicknessUnit; a null thickness is
            // converted as 0.
            return Conversion.ThicknessFromMillimeter(
                this.PlateThickness.GetValueOrDefault(),
                this.PlateThicknessUnit.UnitEnum);
        }
        set
        {
            // Converts the entered value back to millimeters before storing, so the persisted
            // number does not depend on the unit chosen for display.
            this.PlateThickness =
                Conversion.ThicknessToMillimeter(value, this.PlateThicknessUnit.UnitEnum);
            this.OnPropertyChanged(nameof(this.PlateThickness));
        }
    }

    [ModelProperty(PropertyAlias = "PlThUnEn")]
    public THICKNESS_UNIT? PlateThicknessUnitEnum
    {
        get { return this.plateThicknessUnitEnum; }
        set
        {
            this.SetValuePersistent(ref this.plateThicknessUnitEnum, value, nameof(this.PlateThicknessUnitEnum));
            // Changing the unit keeps the stored millimeters but changes how they are shown, so
            // both derived properties are announced.
            this.OnPropertyChanged(nameof(this.PlateThicknessInUserUnits));
            this.OnPropertyChanged(nameof(this.PlateThicknessUnit));
        }
    }

    [Transient(PropertyAlias = "PlThUn")]
    public ThicknessUnit PlateThicknessUnit
    {
        // A null PlateThicknessUnitEnum falls back to the default unit of FromEnumOrDefault.
        get { return ThicknessUnit.FromEnumOrDefault(this.PlateThicknessUnitEnum); }
    }

    [ModelProperty(PropertyAlias = "PlIn")]
    public string PlateInfo
    {
        get { return this.plateInfo; }
        set { SetValuePersistent(ref this.plateInfo, value, nameof(this.PlateInfo)); }
    }

    [ModelProperty(PropertyAlias = "TaIn")]
    public string TapeInfo
    {
        get { return this.tapeInfo; }
        set { SetValuePersistent(ref this.tapeInfo, value, nameof(this.TapeInfo)); }
    }

    [ModelProperty(PropertyAlias = "CrDa")]
    public DateTime CreationDate
    {
        get { return this.creationDate; }
        set { SetValuePersistent(ref this.creationDate, value, nameof(this.CreationDate)); }
    }

    [ModelProperty(PropertyAlias = "MoDa")]
    public DateTime? ModificationDate
    {
        get { return this.modificationDate; }
        set { SetValuePersistent(ref this.modificationDate, value, nameof(this.ModificationDate)); }
    }

    [ModelProperty(PropertyAlias = "LaDa")]
    public DateTime? LastAutomaticCalibrationDate
    {
        get { return this.lastAutomaticCalibrationDate; }
        set { SetValuePersistent(ref this.lastAutomaticCalibrationDate, value, nameof(this.LastAutomaticCalibrationDate)); }
    }

    [ModelProperty(PropertyAlias = "CoUs")]
    public string ColibriUser
    {
        get { return this.colibriUser; }
        set { SetValuePersistent(ref this.colibriUser, value, nameof(this.ColibriUser)); }
    }

    [ModelProperty(PropertyAlias = "StEn")]
    public ThicknessDefinitionStateEnum? StateEnum
    {
        get { return this.stateEnum; }
        set { SetValuePersistent(ref this.stateEnum, value, nameof(this.StateEnum)); }
    }

    [Transient(PropertyAlias = "ThSt")]
    public ThicknessDefinitionState State
    {
        // A null StateEnum is read as the default state's enum before the lookup; the setter
        // stores null when given null.
        get => ThicknessDefinitionState.TryGetFromState(this.StateEnum ?? ThicknessDefinitionState.Default().StateEnum);
        set => this.StateEnum = value?.StateEnum;
    }

    // ReSharper disable once InconsistentNaming
    [ModelProperty(PropertyAlias = "CoSeOi")]
    public Guid ColorantSetOid
    {
        get { return this.colorantSetOid; }
        set { SetValuePersistent(ref this.colorantSetOid, value, nameof(this.ColorantSetOid)); }
    }

    [ModelProperty(PropertyAlias = "AnRoOi")]
    public Guid? AniloxRollerOid
    {
        get { return this.aniloxRollerOid; }
        set { SetValuePersistent(ref this.aniloxRollerOid, value, nameof(this.AniloxRollerOid)); }
    }

    [ModelProperty(PropertyAlias = "AnRo")]
    public AniloxRoller AniloxRoller
    {
        get { return this.aniloxRoller; }
        set { SetValuePersistent(ref this.aniloxRoller, value, nameof(this.AniloxRoller)); }
    }

    [ReverseNavigationProperty(PropertyAlias = "CoSe")]
    public ColorantSet ColorantSet
    {
        get { return this.colorantSet; }
        set { SetValuePersistent(ref this.colorantSet, value, nameof(this.ColorantSet)); }
    }

    /// <summary>
    /// Rejects null with ArgumentException, then sets both the Oid and the reference so the foreign
    /// key and the navigation name the same colorant set.
    /// </summary>
    public void SetColorantSet(ColorantSet newColorantSet)
    {
        if (newColorantSet is null)
        {
            throw new ArgumentException("ColorantSet may not be null!");
        }
        this.ColorantSetOid = newColorantSet.Oid;
        this.ColorantSet = newColorantSet;
    }

    /// <summary>
    /// Accepts null, in which case the reference and AniloxRollerOid are both cleared.
    /// </summary>
    public void SetAniloxRoller(AniloxRoller newAniloxRoller)
    {
        this.AniloxRoller = newAniloxRoller;
        this.AniloxRollerOid = newAniloxRoller?.Oid;
    }

    /// <summary>
    /// Returns the name with the relative thickness in percent, e.g. Name "Std" with
    /// RelativeThickness 0.8 gives "Std (80%)".
    /// </summary>
    public override string ToString()
    {
        return this.ConvenienceDisplayNameWithRelativeThickness;
    }

    [Transient(PropertyAlias = "CoDiNa")]
    public string ConvenienceDisplayName
    {
        get
        {
            // Joins the roller's display name (or "<?>" with no roller), an underscore, the raw
            // Speed (empty when null) and the state appendix; roller "R1", speed 200 and an empty
            // appendix give "R1_200".
            return $"{this.AniloxRoller?.ConvenienceDisplayName ?? "<?>"}_{this.Speed}{this.StateDisplayString()}";
        }
    }

    [Transient(PropertyAlias = "CoDiNa")]
    public string ConvenienceDisplayNameWithRelativeThickness
    {
        get
        {
            return $"{this.Name} ({Math.Round(this.RelativeThicknessInPercent, 3)}%)";
        }
    }

    /// <summary>
    /// Goes through State, so an unset state yields the default state's appendix.
    /// </summary>
    public string StateDisplayString()
    {
        return this.State.Appendix;
    }

    /// <summary>
    /// Only this record's Oid and tracking state change; the class holds no child lists to re-key.
    /// </summary>
    public void CreateNewGuids(bool setTrackingStateAdded)
    {
        this.Oid = SequentialGuidCreator.NewGuid();
        if (setTrackingStateAdded)
        {
            this.TrackingState = TrackingState.Added;
        }
    }

    public void UncoupleItemsForExport()
    {
    }

    /// <summary>
    /// Calculates the thickness based on the current mode and the default thickness of the given colorant set.
    /// </summary>
    /// <param name="cs">The colorant set used to calculate the thickness. This parameter can be <see langword="null"/>
    /// if it is not required for the calculation, depending on the selected mode.</param>
    /// <returns>The thickness in millimeters.</returns>
    /// <exception cref="InvalidOperationException">Thrown if the specified mode is not supported.</exception>
    public double GetThicknessInMmByColorantSet(ICommonColorantSetPreview cs)
    {
        switch (this.ModeEnum)
        {
            // Absolute mode, which goes with the obsolete AbsoluteThickness, is refused at
            // calculation time even though records may still carry it.
            case ThicknessDefinitionModeEnum.Absolute:
                throw new InvalidOperationException(
                    $"Usage of '{this.ModeEnum}' is no longer supported.");
            case ThicknessDefinitionModeEnum.Relative:
                if (cs is null)
                {
                    throw new ArgumentNullException(nameof(cs), "Missing ColorantSet!");
                }
                // A missing default thickness or factor becomes NaN, so the product is NaN instead
                // of an exception; a default of 2.0 mm with factor 1.5 gives 3.0 mm.
                return (cs.GetDefaultThickness() ?? double.NaN) * (this.RelativeThickness ?? double.NaN);
            default:
                throw new ArgumentOutOfRangeException(nameof(
                    this.ModeEnum), this.ModeEnum, "Unknown mode.");
        }
    }

    /// <summary>
    /// Builds a record through the public setters, so each value passes through change tracking;
    /// dates and other fields keep their constructor defaults, and a null relativeThickness
    /// replaces the 1.0 default.
    /// </summary>
    public static ThicknessDefinition CreateFrom(
        Guid oid,
        string id,
        string name,
        string info,
        THICKNESS_UNIT unitEnum,
        PrintProcessEnum printProcessEnum,
        ThicknessDefinitionModeEnum modeEnum,
        Guid colorantSetOid,
        double? relativeThickness)
    {
        return new ThicknessDefinition
        {
            Oid = oid,
            Id = id,
            Name = name,
            Info = info,
            UnitEnum = unitEnum,
            PrintProcessEnum = printProcessEnum,
            ModeEnum = modeEnum,
            ColorantSetOid = colorantSetOid,
            RelativeThickness = relativeThickness
        };
    }

    /// <summary>
    /// Only this record is marked; there are no children to pass the deletion on to.
    /// </summary>
    public void SetTrackingStateToDeleted()
    {
        this.TrackingState = TrackingState.Deleted;
    }
}

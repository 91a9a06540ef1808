/*
 * Presents one job measurement and its CMYK print metadata as an editable strip-chart patch, with
 * a patch type, ink color, tone value, composition, validity flags and group link. Most members
 * read or write the cached metadata, so SetJobMeasurement has to be called first. It caches the
 * metadata, derives the patch type and ink color from the stored classification and composition,
 * and records that type as the initial one. After that, setting PatchType or InkColor rewrites the
 * classification and the four composition channels. PatchType changes also raise notifications for
 * the Has* predicates, which say which fields apply to the current type.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Extensions.Domain;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Search;
using Selratia.Framework.Architecture;
using Selratia.Ui.StripChartDefinition.ChartDetails.Interfaces;
using Selratia.Ui.StripChartDefinition.PatchDefinition;
using Selratia.Ui.StripChartDefinition.PatchDefinition.Interfaces;
using Newtonsoft.Json;
using ObriLin.Core.Notification;

namespace Selratia.Ui.StripChartDefinition.Main.Models;

public class PatchModel : NotifyingObject, IPatchModel, IChartItemModel
{
    /// <summary>
    /// Used only by GetCustomProperties to order the measurement's custom properties.
    /// </summary>
    private readonly ICustomPropertyBizService customPropertyBizService;
    
    private JobMeasurement jobMeasurement;
    /// <summary>
    /// Cached from jobMeasurement by UpdateJobMeasurementRelatedElements, and null until then;
    /// almost every editing member dereferences it.
    /// </summary>
    private JobMeasurementMetaDataCmykPrint jobMeasurementMetaDataCmykPrint;
    private PatchType patchType;
    /// <summary>
    /// Holds the type derived when the measurement was loaded. The PatchType setter does not change
    /// it, so callers can compare it with the current type.
    /// </summary>
    private PatchType initialPatchTypeOnSetMeasurement;
    private string genericDisplayName;
    
    private InkColor inkColor;
    /// <summary>
    /// This field and the four composition fields serve only as SetValue targets; the matching
    /// getters read the metadata instead.
    /// </summary>
    private double? toneValue;

    private double cyanComposition;
    private double magentaComposition;
    private double yellowComposition;
    private double blackComposition;
    
    private bool hasValidInkDefinition;
    private bool hasValidMeasurement;
    private bool hasValidCustomProperties;
    private bool isMemberOfAnInvalidGroup;

    public PatchModel(ICustomPropertyBizService customPropertyBizService)
    {
        this.customPropertyBizService = customPropertyBizService;
        
        // Runs before any measurement exists, which works because Reset touches no metadata.
        Reset();
    }

    /// <summary>
    /// Clears the flags and sets the patchType field directly, with no classification write-back or
    /// predicate notifications. It leaves jobMeasurement, inkColor and the initial type as they
    /// are.
    /// </summary>
    public void Reset()
    {
        HasValidInkDefinition = true;
        HasValidMeasurement = true;
        HasValidCustomProperties = true;
        IsMemberOfAnInvalidGroup = false;
        
        IsMemberOfSelectedGroup = false;
        CanBeAssociatedToGroup = true;
        
        patchType = PatchType.Undefined;
    }
    
    public JobMeasurement GetJobMeasurement()
    {
        return jobMeasurement;
    }

    public void SetJobMeasurement(JobMeasurement value)
    {
        // Rejects null before the cache and derivation below dereference it.
        Check.ArgumentNullCheck(value, nameof(value), nameof(SetJobMeasurement));
        
        jobMeasurement = value;
        
        UpdateJobMeasurementRelatedElements();
    }

    /// <summary>
    /// The steps must run in this order: the metadata is cached first, the patch type is read from
    /// its classification, and the ink color is derived only for a full-tone classification. The
    /// result is then stored as the initial type. Calling this again also overwrites that initial
    /// type.
    /// </summary>
    public void UpdateJobMeasurementRelatedElements()
    {
        jobMeasurementMetaDataCmykPrint = jobMeasurement.GetMetaData<JobMeasurementMetaDataCmykPrint>();
        
        UpdatePatchTypeFromPrintMeasurementClassification();
        
        UpdateInkColorFromComposition();
        
        initialPatchTypeOnSetMeasurement = patchType;
    }
    
    public JobMeasurementMetaDataCmykPrint GetJobMeasurementMetaDataCmykPrint()
    {
        return jobMeasurementMetaDataCmykPrint;
    }
    
    public List<SearchCustomProperty> GetCustomProperties()
    {
        // Builds a new list on each call.
        return jobMeasurement.GetSearchCustomPropertiesOrdered(customPropertyBizService).ToList();
    }

    public void SetCoordinates(int xCoord, int yCoord)
    {
        // Writes straight into the metadata, so it fails if no measurement has been set.
        jobMeasurementMetaDataCmykPrint.XCoord = xCoord;
        jobMeasurementMetaDataCmykPrint.YCoord = yCoord;
    }

    /// <summary>
    /// Returns null rather than throwing when no measurement is set.
    /// </summary>
    public string ColorPreview => jobMeasurement?.ColorPreview;

    #region PatchType

    [DoNotSerializeToUi]
    [JsonIgnore]
    public PatchType PatchType
    {
        get => patchType;
        set
        {
            // The classification is written before the field changes.
            // UpdateInkColorRelatedElements is given the new value explicitly because patchType
            // still holds the old one. For example, switching to SolidProcessColor while InkColor
            // is Magenta makes the composition 0/100/0/0.
            if (PatchType.SolidProcessColor == value)
            {
                jobMeasurementMetaDataCmykPrint.Classification = PrintMeasurementClassification.StandardPatchFullTone;

                UpdateInkColorRelatedElements(value, InkColor);
            }
            else if (PatchType.ToneValueProcessColor == value)
            {
                // Shares the classification of solid process patches. On reload, IsFullTone is
                // what separates the two types again.
                jobMeasurementMetaDataCmykPrint.Classification = PrintMeasurementClassification.StandardPatchFullTone;

                UpdateInkColorRelatedElements(value, InkColor);
            }
            else if (PatchType.SolidSpotColor == value)
            {
                jobMeasurementMetaDataCmykPrint.Classification = PrintMeasurementClassification.SpotColor;
                // A solid spot patch drops its breakdown level, while a tone-value spot patch
                // keeps it.
                jobMeasurementMetaDataCmykPrint.BreakdownLevel = null;
            }
            else if (PatchType.ToneValueSpotColor == value)
            {
                jobMeasurementMetaDataCmykPrint.Classification = PrintMeasurementClassification.SpotColor;
            }
            else if (PatchType.Secondary == value)
            {
                jobMeasurementMetaDataCmykPrint.Classification = PrintMeasurementClassification.Secondary;
            }
            else if (PatchType.Tertiary == value)
            {
                jobMeasurementMetaDataCmykPrint.Classification = PrintMeasurementClassification.Tertiary;
            }
            else if (PatchType.GrayBalanceCmy == value)
            {
                jobMeasurementMetaDataCmykPrint.Classification = PrintMeasurementClassification.GrayBalance;
            }
            else if (PatchType.GrayBalanceK == value)
            {
                // Both gray-balance types store the same classification, and IsGrayBalanceK tells
                // them apart on reload.
                jobMeasurementMetaDataCmykPrint.Classification = PrintMeasurementClassification.GrayBalance;
            }
            else if (PatchType.Substrate == value)
            {
                jobMeasurementMetaDataCmykPrint.Classification = PrintMeasurementClassification.Substrate;
            }
            else
            {
                // Undefined and any other value end up as an Undefined classification.
                jobMeasurementMetaDataCmykPrint.Classification = PrintMeasurementClassification.Undefined;
            }

            SetValue(ref patchType, value);

            // These notifications fire after the field changes, so listeners that react to them
            // read the new PatchType.
            UpdatePatchTypeDependantPredicates();
        }
    }

    public PatchType GetInitialPatchTypeOnSetMeasurement()
    {
        return initialPatchTypeOnSetMeasurement;
    }

    /// <summary>
    /// The names raised here are those of the predicate methods below, so listeners re-evaluate
    /// which fields apply to the new type.
    /// </summary>
    private void UpdatePatchTypeDependantPredicates()
    {
        OnPropertyChanged(nameof(HasInkColor));
        OnPropertyChanged(nameof(HasToneValue));
        OnPropertyChanged(nameof(HasCyanComposition));
        OnPropertyChanged(nameof(HasMagentaComposition));
        OnPropertyChanged(nameof(HasYellowComposition));
        OnPropertyChanged(nameof(HasBlackComposition));
        OnPropertyChanged(nameof(HasNominalTvi));
        OnPropertyChanged(nameof(HasManualDensity));
        OnPropertyChanged(nameof(HasManualDensityLambdaMax));
        OnPropertyChanged(nameof(HasNominalSctv));
    }

    /// <summary>
    /// Each predicate reads the current PatchType. Ink color is meaningful only for process-color
    /// patches.
    /// </summary>
    public bool HasInkColor() => PatchType == PatchType.SolidProcessColor || PatchType == PatchType.ToneValueProcessColor;

    public bool HasToneValue() => PatchType == PatchType.ToneValueProcessColor || PatchType == PatchType.ToneValueSpotColor;
    
    public bool HasCyanComposition() => PatchType == PatchType.GrayBalanceCmy || PatchType == PatchType.Secondary || PatchType == PatchType.Tertiary;
    
    public bool HasMagentaComposition() => PatchType == PatchType.GrayBalanceCmy || PatchType == PatchType.Secondary || PatchType == PatchType.Tertiary;
    
    public bool HasYellowComposition() => PatchType == PatchType.GrayBalanceCmy || PatchType == PatchType.Secondary || PatchType == PatchType.Tertiary;
    
    public bool HasBlackComposition() => PatchType == PatchType.GrayBalanceK || PatchType == PatchType.Secondary || PatchType == PatchType.Tertiary;

    public bool HasNominalTvi() => PatchType == PatchType.ToneValueProcessColor || PatchType == PatchType.Secondary || PatchType == PatchType.Tertiary;

    /// <summary>
    /// True for every type except the two spot types, Substrate and Undefined. The spot types use
    /// HasManualDensityLambdaMax instead.
    /// </summary>
    public bool HasManualDensity() => PatchType == PatchType.SolidProcessColor || PatchType == PatchType.ToneValueProcessColor || PatchType == PatchType.GrayBalanceCmy || PatchType == PatchType.GrayBalanceK || PatchType == PatchType.Secondary || PatchType == PatchType.Tertiary;

    public bool HasManualDensityLambdaMax() => PatchType == PatchType.ToneValueSpotColor || PatchType == PatchType.SolidSpotColor;

    public bool HasNominalSctv() => PatchType == PatchType.ToneValueSpotColor;
    
    public string Name
    {
        // Reading goes through GetRealName while writing sets Name directly, so the value read
        // back can differ from the value written.
        get => jobMeasurement.GetRealName();
        set => jobMeasurement.Name = value;
    }

    public string GenericDisplayName
    {
        // Kept only in this model and never written to the measurement.
        get => genericDisplayName;
        set => genericDisplayName = value;
    }

    #endregion

    #region InkDefinition

    [DoNotSerializeToUi]
    [JsonIgnore]
    public InkColor InkColor
    {
        get => inkColor;
        set
        {
            // Recomputes the composition with the current patch type before the new color is
            // stored. For example, a ToneValueProcessColor patch at Cyan 40 switched to Yellow
            // passes (0,0,40,0) to GetNewToneValue, which returns 40 and gives 0/0/40/0. A null
            // color zeroes all four channels.
            UpdateInkColorRelatedElements(patchType, value);

            SetValue(ref inkColor, value);
        }
    }

    [DoNotSerializeToUi]
    [JsonIgnore]
    public double? ToneValue
    {
        get
        {
            // For a process tone-value patch, the tone is the channel of the current ink color.
            // For every other type, or when no ink color matches, the breakdown level is used.
            if (PatchType.ToneValueProcessColor == PatchType)
            {
                if (InkColor.Cyan == inkColor)
                {
                    return jobMeasurementMetaDataCmykPrint.Cyan;
                }
                
                if (InkColor.Magenta == inkColor)
                {
                    return jobMeasurementMetaDataCmykPrint.Magenta;
                }
                
                if (InkColor.Yellow == inkColor)
                {
                    return jobMeasurementMetaDataCmykPrint.Yellow;
                }
                
                if (InkColor.Black == inkColor)
                {
                    return jobMeasurementMetaDataCmykPrint.Black;
                }
            }

            return jobMeasurementMetaDataCmykPrint.BreakdownLevel;
        }
        set
        {
            if (PatchType.ToneValueProcessColor == PatchType)
            {
                // A null tone is ignored for process tone-value patches, since channels are
                // non-nullable. Other types store it, null included, as the breakdown level.
                if (value != null)
                {
                    if (InkColor.Cyan == inkColor)
                    {
                        jobMeasurementMetaDataCmykPrint.Cyan = (double) value;
                    }
                    else if (InkColor.Magenta == inkColor)
                    {
                        jobMeasurementMetaDataCmykPrint.Magenta = (double) value;
                    }
                    else if (InkColor.Yellow == inkColor)
                    {
                        jobMeasurementMetaDataCmykPrint.Yellow = (double) value;
                    }
                    else if (InkColor.Black == inkColor)
                    {
                        jobMeasurementMetaDataCmykPrint.Black = (double) value;
                    }
                }
            }
            else
            {
                jobMeasurementMetaDataCmykPrint.BreakdownLevel = value;
            }
            
            // Runs for every type, even when the value was not written to the metadata.
            SetValue(ref toneValue, value);
        }
    }

    [DoNotSerializeToUi]
    [JsonIgnore]
    public double CyanComposition
    {
        // Each composition setter writes only its own channel and leaves the other channels and
        // the classification untouched.
        get => jobMeasurementMetaDataCmykPrint.Cyan;
        set
        {
            jobMeasurementMetaDataCmykPrint.Cyan = value;
            SetValue(ref cyanComposition, value);
        }
    }

    [DoNotSerializeToUi]
    [JsonIgnore]
    public double MagentaComposition
    {
        get => jobMeasurementMetaDataCmykPrint.Magenta;
        set
        {
            jobMeasurementMetaDataCmykPrint.Magenta = value;
            SetValue(ref magentaComposition, value);
        }
    }

    [DoNotSerializeToUi]
    [JsonIgnore]
    public double YellowComposition
    {
        get => jobMeasurementMetaDataCmykPrint.Yellow;
        set
        {
            jobMeasurementMetaDataCmykPrint.Yellow = value;
            SetValue(ref yellowComposition, value);
        }
    }

    [DoNotSerializeToUi]
    [JsonIgnore]
    public double BlackComposition
    {
        get => jobMeasurementMetaDataCmykPrint.Black;
        set
        {
            jobMeasurementMetaDataCmykPrint.Black = value;
            SetValue(ref blackComposition, value);
        }
    }

    [DoNotSerializeToUi]
    [JsonIgnore]
    public double? NominalTvi
    {
        // This and the next three properties pass straight through to the metadata; only the Has*
        // predicates decide whether they apply.
        get => jobMeasurementMetaDataCmykPrint.NominalTvi;
        set => jobMeasurementMetaDataCmykPrint.NominalTvi = value;
    }
    
    [DoNotSerializeToUi]
    [JsonIgnore]
    public double? ManualDensity
    {
        get => jobMeasurementMetaDataCmykPrint.ManualDensity;
        set => jobMeasurementMetaDataCmykPrint.ManualDensity = value;
    }
    
    [DoNotSerializeToUi]
    [JsonIgnore]
    public double? ManualDensityLambdaMax
    {
        get => jobMeasurementMetaDataCmykPrint.ManualDensityLambdaMax;
        set => jobMeasurementMetaDataCmykPrint.ManualDensityLambdaMax = value;
    }
    
    [DoNotSerializeToUi]
    [JsonIgnore]
    public double? NominalSctv
    {
        get => jobMeasurementMetaDataCmykPrint.NominalSctv;
        set => jobMeasurementMetaDataCmykPrint.NominalSctv = value;
    }

    #endregion

    #region Validity

    /// <summary>
    /// Each setter below raises this aggregate, not its own name, so bindings to IsValid refresh
    /// whenever any flag is assigned.
    /// </summary>
    public bool IsValid => HasValidInkDefinition && HasValidMeasurement && HasValidCustomProperties && !IsMemberOfAnInvalidGroup;
    
    [DoNotSerializeToUi]
    [JsonIgnore]
    public bool HasValidInkDefinition
    {
        get => hasValidInkDefinition;
        set
        {
            // The notification fires even when the value does not change.
            hasValidInkDefinition = value;

            OnPropertyChanged(nameof(IsValid));
        }
    }
    
    [DoNotSerializeToUi]
    [JsonIgnore]
    public bool HasValidMeasurement
    {
        get => hasValidMeasurement;
        set
        {
            hasValidMeasurement = value;

            OnPropertyChanged(nameof(IsValid));
        }
    }
    
    [DoNotSerializeToUi]
    [JsonIgnore]
    public bool HasValidCustomProperties
    {
        get => hasValidCustomProperties;
        set
        {
            hasValidCustomProperties = value;

            OnPropertyChanged(nameof(IsValid));
        }
    }
    
    [DoNotSerializeToUi]
    [JsonIgnore]
    public bool IsMemberOfAnInvalidGroup
    {
        get => isMemberOfAnInvalidGroup;
        set
        {
            isMemberOfAnInvalidGroup = value;

            OnPropertyChanged(nameof(IsValid));
        }
    }

    #endregion

    #region PatchTypeRelatedActions

    public void UpdatePatchTypeFromPrintMeasurementClassification()
    {
        // Sets the field directly, with no write-back and no notifications, so it can run while
        // the metadata is being loaded. Solid and tone-value variants are chosen by helper checks
        // on the stored values. A classification not listed here throws.
        patchType = jobMeasurementMetaDataCmykPrint.Classification switch
        {
            PrintMeasurementClassification.Undefined => PatchType.Undefined,
            PrintMeasurementClassification.StandardPatchFullTone => jobMeasurementMetaDataCmykPrint.IsFullTone() ? PatchType.SolidProcessColor : PatchType.ToneValueProcessColor,
            PrintMeasurementClassification.Secondary => PatchType.Secondary,
            PrintMeasurementClassification.SpotColor => jobMeasurementMetaDataCmykPrint.IsFullToneSpotColor() ? PatchType.SolidSpotColor : PatchType.ToneValueSpotColor,
            PrintMeasurementClassification.Substrate => PatchType.Substrate,
            PrintMeasurementClassification.Tertiary => PatchType.Tertiary,
            PrintMeasurementClassification.GrayBalance => jobMeasurementMetaDataCmykPrint.IsGrayBalanceK() ? PatchType.GrayBalanceK : PatchType.GrayBalanceCmy,
            _ => throw new System.ArgumentOutOfRangeException(nameof(jobMeasurementMetaDataCmykPrint.Classification), jobMeasurementMetaDataCmykPrint.Classification, null)
        };
    }
    
    public void UpdateInkColorFromComposition()
    {
        // For other classifications inkColor is left unchanged, not cleared.
        if (PrintMeasurementClassification.StandardPatchFullTone != jobMeasurementMetaDataCmykPrint.Classification)
        {
            return;
        }
        
        // Checked in cyan, magenta, yellow, black order, and the first match wins. If none
        // matches, inkColor becomes null.
        if (jobMeasurementMetaDataCmykPrint.IsPrimaryPureCyan())
        {
            inkColor = InkColor.Cyan;
            return;
        }

        if (jobMeasurementMetaDataCmykPrint.IsPrimaryPureMagenta())
        {
            inkColor = InkColor.Magenta;
            return;
        }

        if (jobMeasurementMetaDataCmykPrint.IsPrimaryPureYellow())
        {
            inkColor = InkColor.Yellow;
            return;
        }

        if (jobMeasurementMetaDataCmykPrint.IsPrimaryPureBlack())
        {
            inkColor = InkColor.Black;
            return;
        }

        inkColor = null;
    }
    
    /// <summary>
    /// Keeps only the selected ink's channel and zeroes the other three.
    /// </summary>
    private void UpdateInkColorRelatedElements(PatchType newPatchType, InkColor newInkColor)
    {
        if (newInkColor == null)
        {
            SetInkComposition(0, 0, 0, 0);
            return;
        }

        if (newInkColor == InkColor.Cyan)
        {
            // The selected channel is passed first, so it wins in GetNewToneValue when it lies
            // strictly between 0 and 100. The others follow in rotating order.
            SetInkComposition(
                GetNewToneValue(newPatchType, jobMeasurementMetaDataCmykPrint.Cyan, jobMeasurementMetaDataCmykPrint.Magenta,
                    jobMeasurementMetaDataCmykPrint.Yellow, jobMeasurementMetaDataCmykPrint.Black),
                0,
                0,
                0
            );
            
            return;
        }

        if (newInkColor == InkColor.Magenta)
        {
            SetInkComposition(
                0,
                GetNewToneValue(newPatchType, jobMeasurementMetaDataCmykPrint.Magenta, jobMeasurementMetaDataCmykPrint.Yellow,
                    jobMeasurementMetaDataCmykPrint.Black, jobMeasurementMetaDataCmykPrint.Cyan),
                0,
                0
            );
            
            return;
        }

        if (newInkColor == InkColor.Yellow)
        {
            SetInkComposition(
                0,
                0,
                GetNewToneValue(newPatchType, jobMeasurementMetaDataCmykPrint.Yellow, jobMeasurementMetaDataCmykPrint.Black,
                    jobMeasurementMetaDataCmykPrint.Cyan, jobMeasurementMetaDataCmykPrint.Magenta),
                0
            );
            
            return;
        }

        if (newInkColor == InkColor.Black)
        {
            SetInkComposition(
                0,
                0,
                0,
                GetNewToneValue(newPatchType, jobMeasurementMetaDataCmykPrint.Black, jobMeasurementMetaDataCmykPrint.Cyan,
                    jobMeasurementMetaDataCmykPrint.Magenta, jobMeasurementMetaDataCmykPrint.Yellow)
            );
        }
    }

    private double GetNewToneValue(PatchType newPatchType, params double[] composition)
    {
        if (PatchType.SolidProcessColor == newPatchType)
        {
            // A solid process patch is always full strength.
            return 100;
        }
        
        // Returns the first value strictly between 0 and 100. For example, turning a solid cyan
        // patch (100,0,0,0) into a tone-value patch finds no such value and falls back to the
        // breakdown level, or 0 if it is null.
        foreach (double c in composition)
        {
            if (c > 0 && c < 100)
            {
                return c;
            }
        }

        return jobMeasurementMetaDataCmykPrint.BreakdownLevel.GetValueOrDefault();
    }
    
    private void SetInkComposition(double cyan, double magenta, double yellow, double black)
    {
        // All four channels are overwritten together, so the composition always has exactly one
        // non-zero ink, or none.
        jobMeasurementMetaDataCmykPrint.Cyan = cyan;
        jobMeasurementMetaDataCmykPrint.Magenta = magenta;
        jobMeasurementMetaDataCmykPrint.Yellow = yellow;
        jobMeasurementMetaDataCmykPrint.Black = black;
    }
    #endregion

    #region GroupRelatedActions

    public bool CanBeAGroupMember()
    {
        // Only solid and tone-value patches can join a group, with solid patches as masters and
        // tone-value patches as slaves.
        return IsAGroupMaster() || IsAGroupSlave();
    }

    public bool IsAGroupMaster()
    {
        return patchType == PatchType.SolidProcessColor || patchType == PatchType.SolidSpotColor;
    }

    public bool IsAGroupSlave()
    {
        return patchType == PatchType.ToneValueProcessColor || patchType == PatchType.ToneValueSpotColor;
    }

    [DoNotSerializeToUi]
    [JsonIgnore]
    public int? GroupId
    {
        get
        {
            // A master is identified by its own measurement Id, and a slave by the FulltoneId it
            // points to. -1 means no id and yields null. For example, a tone-value patch with
            // FulltoneId 12 reports 12.
            if (IsAGroupMaster() && -1 != jobMeasurement.Id)
            {
                return jobMeasurement.Id;
            }

            if (IsAGroupSlave() && jobMeasurementMetaDataCmykPrint.FulltoneId != -1)
            {
                return jobMeasurementMetaDataCmykPrint.FulltoneId;
            }

            return null;
        }
        set
        {
            // Masters store the value too, but the getter ignores FulltoneId for them. Null
            // becomes -1.
            if (CanBeAGroupMember())
            {
                jobMeasurementMetaDataCmykPrint.FulltoneId = value ?? -1;

                return;
            }

            // Patches that cannot be grouped are always detached.
            jobMeasurementMetaDataCmykPrint.FulltoneId = -1;
        }
    }

    /// <summary>
    /// Reset clears this flag and sets CanBeAssociatedToGroup to true.
    /// </summary>
    public bool IsMemberOfSelectedGroup { get; set; }

    public bool CanBeAssociatedToGroup { get; set; }

    #endregion
}

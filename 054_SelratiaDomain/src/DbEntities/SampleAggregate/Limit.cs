/*
 * Holds one persisted set of tolerance limits for a Standard. For each measured attribute it keeps
 * outer and inner bounds: fields without and with the _i suffix, lower ones prefixed l and upper
 * ones prefixed u. It also keeps the illuminant, observer, angle and correction settings that
 * qualify those bounds, plus an ordered list of delta types. The backed properties store through
 * SetValuePersistent, except LimitBlobEntity and Standard, which use SetValue. The ordered list
 * lives in the LimitsOrder string and is reached through LimitsOrderNameArray and
 * LimitsOrderAsEnums, which convert again on every read and write. SetLimitValues (directly or via
 * SetJobLimit) writes one attribute's bounds, appends its delta type and sets Active;
 * GetOneSidedToleranceSet and GetTwoSidedTolerances read the same fields back as tolerance sets.
 */
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Framework;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.Enum;
using Selratia.Framework.SequentialGuids;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using Selratia.Spectrometer.Abstractions.Constants;

using System;
using System.Linq;
using System.Collections.Generic;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain;
using Selratia.Domain.DbEntities.SampleAggregate.ValueTypes;
using Selratia.Domain.Extensions;

namespace Selratia.Domain.DbEntities.SampleAggregate
{
    /// <summary>
    /// Besides holding data, the class implements IReadOnlyEvaluationCondition through its Get...
    /// methods. That lets GetEvaluationCondition hand this instance straight to the static
    /// CreateEvaluationCondition.
    /// </summary>
    public class Limit : ModelBase, IDeletable, IReadOnlyEvaluationCondition
    {
        #region member variables
        /// <summary>
        /// Foreign key of the owning Standard. SetStandard keeps it in step with the Standard
        /// navigation field, but only when the new Standard is not null.
        /// </summary>
        private Guid standardOid;
        /// <summary>
        /// Outer upper limits of the one-sided colour differences. GetOneSidedToleranceSet wraps
        /// them as UpperOuter, and SetLimitValues writes them; no lower bound exists for these
        /// attributes.
        /// </summary>
        private double? _dE_CIELab;
        private double? _dE_94;
        private double? _dE_2000;
        /// <summary>
        /// Lower/upper outer bound pairs for the two-sided differences L, a, b, C, h, X, Y and Z.
        /// The L, a and b pairs decide IsLabDefined; the L, C and h pairs decide IsLchDefined.
        /// </summary>
        private double? _lL;
        private double? _uL;
        private double? _la;
        private double? _ua;
        private double? _lb;
        private double? _ub;
        private double? _lC;
        private double? _uC;
        private double? _lh;
        private double? _uh;
        private double? _lX;
        private double? _uX;
        private double? _lY;
        private double? _uY;
        private double? _lZ;
        private double? _uZ;
        private double? _dCMC;
        private double? _dFMC2;
        private double? _dE_Hunter;
        /// <summary>
        /// Illuminant name; GetStdIlluminant parses it with StdIlluminant.FromString each time it
        /// is needed rather than caching a parsed value.
        /// </summary>
        private string light;
        /// <summary>
        /// Observer as an integer; when null, GetStdObserver falls back to the ten-degree
        /// observer's value.
        /// </summary>
        private int? observer;
        private double? borderlinePercent;
        private double? _dCMC_l;
        private double? _dCMC_c;
        private double? _dE_94_kl;
        private double? _dE_94_kc;
        private double? _dE_94_kh;
        private double? _dE_2000_kl;
        private double? _dE_2000_kc;
        private double? _dE_2000_kh;
        /// <summary>
        /// Nullable mode enum; GetSpectrumAdjustmentMode turns it into a SpectrumAdjustmentMode
        /// object via GetFromEnum, and its ModeEnum ends up in the evaluation condition.
        /// </summary>
        private SpectrumAdjustmentMode.SpectrumAdjustmentModeEnum? spectrumCorrectionMode;
        private string name;
        private int? targetColorDepth;
        private string metamerismLight_1;
        private string metamerismLight_2;
        private double? _deltaDotGain;
        private double? _deltaDensity_ANSI_T;
        private double? _deltaDensity_DIN;
        private bool? isDIN6175_1;
        private double? _dDIN6175_2;
        private double? _dDIN6175_2_paintout;
        private int? sequence;
        /// <summary>
        /// Comma-delimited list of delta type names, written by ConvertLimitsOrderStringToString as
        /// ",A,,B," and split back with empty entries removed.
        /// </summary>
        private string limitsOrder;
        /// <summary>
        /// Delta type name read back by DefaultLimitAsDeltaType; null, whitespace or an unparsable
        /// name yields the -1 sentinel there.
        /// </summary>
        private string defaultLimit;
        /// <summary>
        /// This flag and the four gloss fields below are returned by the Get... methods and copied
        /// unchanged into each LimitEvaluationCondition.
        /// </summary>
        private bool? applySaunderson;
        private bool? subtractGlossStd;
        private double? glossSubtractionStd;
        private bool? subtractGlossSample;
        private double? glossSubtractionSample;
        /// <summary>
        /// Inner counterparts of the outer limits above; the tolerance-set methods wrap them as
        /// UpperInner or LowerInner, and SetLimitValues fills them from the inner getters.
        /// </summary>
        private double? _dE_CIELab_i;
        private double? _dE_94_i;
        private double? _dE_2000_i;
        private double? _lL_i;
        private double? _uL_i;
        private double? _la_i;
        private double? _ua_i;
        private double? _lb_i;
        private double? _ub_i;
        private double? _lC_i;
        private double? _uC_i;
        private double? _lh_i;
        private double? _uh_i;
        private double? _lX_i;
        private double? _uX_i;
        private double? _lY_i;
        private double? _uY_i;
        private double? _lZ_i;
        private double? _uZ_i;
        private double? _dCMC_i;
        private double? _dFMC2_i;
        private double? _dE_Hunter_i;
        private double? _dCMC_l_i;
        private double? _dCMC_c_i;
        private double? _dE_94_kl_i;
        private double? _dE_94_kc_i;
        private double? _dE_94_kh_i;
        private double? _dE_2000_kl_i;
        private double? _dE_2000_kc_i;
        private double? _dE_2000_kh_i;
        private double? _dDIN6175_2_i;
        private double? _dDIN6175_2_paintout_i;
        /// <summary>
        /// Unlike most settings here this flag is a plain bool, so a new Limit starts with false
        /// rather than null.
        /// </summary>
        private bool useExplicitInnerLimits;
        /// <summary>
        /// Raw angle value; GetAngleSequence replaces it with Constants.AngleSequenceWildcard when
        /// IsAngleSequenceWildcard reports it as the wildcard.
        /// </summary>
        private int? angle;
        private bool? display;
        private bool? active;
        /// <summary>
        /// Offset and factor are not applied in this class; they are only passed through into the
        /// evaluation condition.
        /// </summary>
        private double? instrumentOffset;
        private double? instrumentFactor;
        private double? _lGloss;
        private double? _uGloss;
        private double? _lGloss_i;
        private double? _uGloss_i;

        /// <summary>
        /// limitBlob is the persisted string form and limitBlobEntity the deblobbed object; only
        /// the object is consulted here, by the LimitsOrderAsEnums getter.
        /// </summary>
        private string limitBlob;
        private LimitBlob limitBlobEntity;
        private Standard standard;

        /// <summary>
        /// Delta density bounds for AttributeType.DeltaDensityIsoE, in the same outer/inner,
        /// lower/upper layout as the colour bounds.
        /// </summary>
        private double? _lDeltaDensityIsoE;
        private double? _uDeltaDensityIsoE;
        private double? _lDeltaDensityIsoE_i;
        private double? _uDeltaDensityIsoE_i;

        private double? privateMidToneSpread;
        private double? privateMidToneSpread_i;

        /// <summary>
        /// One-sided outer and inner upper limits for AttributeType.SpotColorToneValueIncrease;
        /// SetLimitValues has no branch for that type.
        /// </summary>
        private double? privateDeltaSpotColorToneValue;
        private double? privateDeltaSpotColorToneValue_i;

        private string filterStandardStatus;
        private bool? statusRelativeMode;
        private bool? densityLambdaMaxRelativeMode;
        private bool? densityDinRelativeMode;
        private bool? densityIsoERelativeMode;
        private bool? densityIsoTRelativeMode;

        /// <summary>
        /// These IsoE density bounds serve AttributeType.DensityStatusEValue in both
        /// GetTwoSidedTolerances and SetLimitValues.
        /// </summary>
        private double? _lDensityIsoE;
        private double? _uDensityIsoE;

        private double? _lDensityIsoE_i;
        private double? _uDensityIsoE_i;

        /// <summary>
        /// Brightness-index bounds (absolute and delta) and surface temperature bounds below follow
        /// the same four-value layout and each map to one AttributeType.
        /// </summary>
        private double? _lBrillianceIndex;
        private double? _uBrillianceIndex;

        private double? _lBrillianceIndex_i;
        private double? _uBrillianceIndex_i;

        private double? _lDeltaBrillianceIndex;
        private double? _uDeltaBrillianceIndex;

        private double? _lDeltaBrillianceIndex_i;
        private double? _uDeltaBrillianceIndex_i;

        private double? _lSurfaceTemperature;
        private double? _uSurfaceTemperature;
        private double? _lSurfaceTemperature_i;
        private double? _uSurfaceTemperature_i;
        #endregion

        #region properties
        #region model properties
        /// <summary>
        /// Unlike the other properties, the setter passes its property name to SetValuePersistent
        /// explicitly.
        /// </summary>
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="StOi")]
        public Guid StandardOid 
        {
            get
            {
                return standardOid;
            }
            set
            {
                SetValuePersistent(ref standardOid, value, "StandardOid");
            }
        }
        /// <summary>
        /// Read for AttributeType.DeltaE as the UpperOuter value, and written by SetLimitValues
        /// together with dE_CIELab_i.
        /// </summary>
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="dECILa")]
        public double? dE_CIELab 
        {
            get
            {
                return _dE_CIELab;
            }
            set
            {
                SetValuePersistent(ref _dE_CIELab, value);
            }
        }
        /// <summary>
        /// Outer limit for AttributeType.DeltaE94DeltaE; its inner partner is dE_94_i.
        /// </summary>
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="dE94")]
        public double? dE_94 
        {
            get
            {
                return _dE_94;
            }
            set
            {
                SetValuePersistent(ref _dE_94, value);
            }
        }
        /// <summary>
        /// Outer limit for AttributeType.DeltaE2000DeltaE; its inner partner is dE_2000_i.
        /// </summary>
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="dE20")]
        public double? dE_2000 
        {
            get
            {
                return _dE_2000;
            }
            set
            {
                SetValuePersistent(ref _dE_2000, value);
            }
        }
        /// <summary>
        /// Lower outer bound for AttributeType.DeltaL; as an L bound it is needed by both
        /// IsLabDefined and IsLchDefined, so clearing it makes both report false.
        /// </summary>
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="lL")]
        public double? lL 
        {
            get
            {
                return _lL;
            }
            set
            {
                SetValuePersistent(ref _lL, value);
            }
        }
        /// <summary>
        /// Upper outer bound for DeltaL; SetLimitValues fills it from the upper outer getter first,
        /// before the inner and lower values.
        /// </summary>
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="uL")]
        public double? uL 
        {
            get
            {
                return _uL;
            }
            set
            {
                SetValuePersistent(ref _uL, value);
            }
        }
        /// <summary>
        /// Lower outer bound for AttributeType.DeltaA; one of the six values IsLabDefined requires.
        /// </summary>
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="la")]
        public double? la 
        {
            get
            {
                return _la;
            }
            set
            {
                SetValuePersistent(ref _la, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="ua")]
        public double? ua 
        {
            get
            {
                return _ua;
            }
            set
            {
                SetValuePersistent(ref _ua, value);
            }
        }
        /// <summary>
        /// Lower outer bound for AttributeType.DeltaB; together with ub it completes the Lab check.
        /// </summary>
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="lb")]
        public double? lb 
        {
            get
            {
                return _lb;
            }
            set
            {
                SetValuePersistent(ref _lb, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="ub")]
        public double? ub 
        {
            get
            {
                return _ub;
            }
            set
            {
                SetValuePersistent(ref _ub, value);
            }
        }
        /// <summary>
        /// Lower outer bound for AttributeType.DeltaC; checked by IsLchDefined but not by
        /// IsLabDefined.
        /// </summary>
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="lC")]
        public double? lC 
        {
            get
            {
                return _lC;
            }
            set
            {
                SetValuePersistent(ref _lC, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="uC")]
        public double? uC 
        {
            get
            {
                return _uC;
            }
            set
            {
                SetValuePersistent(ref _uC, value);
            }
        }
        /// <summary>
        /// Lower outer bound for AttributeType.DeltaH; the last pair IsLchDefined inspects.
        /// </summary>
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="lh")]
        public double? lh 
        {
            get
            {
                return _lh;
            }
            set
            {
                SetValuePersistent(ref _lh, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="uh")]
        public double? uh 
        {
            get
            {
                return _uh;
            }
            set
            {
                SetValuePersistent(ref _uh, value);
            }
        }
        /// <summary>
        /// X, Y and Z bounds are read and written by the tolerance methods like the others, but no
        /// defined-check looks at them and no delta type is added for them.
        /// </summary>
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="lX")]
        public double? lX 
        {
            get
            {
                return _lX;
            }
            set
            {
                SetValuePersistent(ref _lX, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="uX")]
        public double? uX 
        {
            get
            {
                return _uX;
            }
            set
            {
                SetValuePersistent(ref _uX, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="lY")]
        public double? lY 
        {
            get
            {
                return _lY;
            }
            set
            {
                SetValuePersistent(ref _lY, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="uY")]
        public double? uY 
        {
            get
            {
                return _uY;
            }
            set
            {
                SetValuePersistent(ref _uY, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="lZ")]
        public double? lZ 
        {
            get
            {
                return _lZ;
            }
            set
            {
                SetValuePersistent(ref _lZ, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="uZ")]
        public double? uZ 
        {
            get
            {
                return _uZ;
            }
            set
            {
                SetValuePersistent(ref _uZ, value);
            }
        }
        /// <summary>
        /// Outer limit for AttributeType.DeltaECmc; setting it through SetLimitValues also appends
        /// DELTA_TYPE.CMC to the order list.
        /// </summary>
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="dCM")]
        public double? dCMC 
        {
            get
            {
                return _dCMC;
            }
            set
            {
                SetValuePersistent(ref _dCMC, value);
            }
        }
        /// <summary>
        /// Outer limit for AttributeType.DeltaEFmc2, paired with dFMC2_i.
        /// </summary>
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="dFM")]
        public double? dFMC2 
        {
            get
            {
                return _dFMC2;
            }
            set
            {
                SetValuePersistent(ref _dFMC2, value);
            }
        }
        /// <summary>
        /// Outer limit for AttributeType.DeltaEHunterDeltaE, paired with dE_Hunter_i.
        /// </summary>
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="dEHu")]
        public double? dE_Hunter 
        {
            get
            {
                return _dE_Hunter;
            }
            set
            {
                SetValuePersistent(ref _dE_Hunter, value);
            }
        }
        /// <summary>
        /// String form of the illuminant; GetStdIlluminant parses it on each call.
        /// </summary>
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="Li")]
        public string Light 
        {
            get
            {
                return light;
            }
            set
            {
                SetValuePersistent(ref light, value);
            }
        }
        /// <summary>
        /// A null value is not an error: GetStdObserver substitutes the ten-degree observer.
        /// </summary>
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="Ob")]
        public int? Observer 
        {
            get
            {
                return observer;
            }
            set
            {
                SetValuePersistent(ref observer, value);
            }
        }
        /// <summary>
        /// Stored and exposed here, but not read by any method of this class.
        /// </summary>
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="BoPe")]
        public double? BorderlinePercent 
        {
            get
            {
                return borderlinePercent;
            }
            set
            {
                SetValuePersistent(ref borderlinePercent, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="dCMl")]
        public double? dCMC_l 
        {
            get
            {
                return _dCMC_l;
            }
            set
            {
                SetValuePersistent(ref _dCMC_l, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="dCMc")]
        public double? dCMC_c 
        {
            get
            {
                return _dCMC_c;
            }
            set
            {
                SetValuePersistent(ref _dCMC_c, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="dE94kl")]
        public double? dE_94_kl 
        {
            get
            {
                return _dE_94_kl;
            }
            set
            {
                SetValuePersistent(ref _dE_94_kl, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="dE94kc")]
        public double? dE_94_kc 
        {
            get
            {
                return _dE_94_kc;
            }
            set
            {
                SetValuePersistent(ref _dE_94_kc, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="dE94kh")]
        public double? dE_94_kh 
        {
            get
            {
                return _dE_94_kh;
            }
            set
            {
                SetValuePersistent(ref _dE_94_kh, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="dE20kl")]
        public double? dE_2000_kl 
        {
            get
            {
                return _dE_2000_kl;
            }
            set
            {
                SetValuePersistent(ref _dE_2000_kl, value);
            }
        }

        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="dE20kc")]
        public double? dE_2000_kc 
        {
            get
            {
                return _dE_2000_kc;
            }
            set
            {
                SetValuePersistent(ref _dE_2000_kc, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="dE20kh")]
        public double? dE_2000_kh 
        {
            get
            {
                return _dE_2000_kh;
            }
            set
            {
                SetValuePersistent(ref _dE_2000_kh, value);
            }
        }
        /// <summary>
        /// Null is passed on to SpectrumAdjustmentMode.GetFromEnum, which decides what a missing
        /// mode becomes.
        /// </summary>
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="SpCoMo")]

        public SpectrumAdjustmentMode.SpectrumAdjustmentModeEnum? SpectrumCorrectionMode
        {
            get
            {
                return spectrumCorrectionMode;
            }
            set
            {
                SetValuePersistent(ref spectrumCorrectionMode, value);
            }
        }
       [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="Na")]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                SetValuePersistent(ref name, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="TaCoDe")]
       
       public int? TargetColorDepth 
        {
            get
            {
                return targetColorDepth;
            }
            set
            {
                SetValuePersistent(ref targetColorDepth, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="MeLi1")]
        public string MetamerismLight_1 
        {
            get
            {
                return metamerismLight_1;
            }
            set
            {
                SetValuePersistent(ref metamerismLight_1, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="MeLi2")]
        public string MetamerismLight_2 
        {
            get
            {
                return metamerismLight_2;
            }
            set
            {
                SetValuePersistent(ref metamerismLight_2, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="deDoGa")]
        public double? deltaDotGain 
        {
            get
            {
                return _deltaDotGain;
            }
            set
            {
                SetValuePersistent(ref _deltaDotGain, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="deDeANT")]
        public double? deltaDensity_ANSI_T 
        {
            get
            {
                return _deltaDensity_ANSI_T;
            }
            set
            {
                SetValuePersistent(ref _deltaDensity_ANSI_T, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="deDeDI")]
        public double? deltaDensity_DIN 
        {
            get
            {
                return _deltaDensity_DIN;
            }
            set
            {
                SetValuePersistent(ref _deltaDensity_DIN, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="IsDI611")]
        public bool? IsDIN6175_1 
        {
            get
            {
                return isDIN6175_1;
            }
            set
            {
                SetValuePersistent(ref isDIN6175_1, value);
            }
        }
        /// <summary>
        /// No tolerance set reads this value: both GetOneSidedToleranceSet and SetLimitValues throw
        /// for AttributeType.DeltaDin6175Part2.
        /// </summary>
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="dDI612")]
        public double? dDIN6175_2 
        {
            get
            {
                return _dDIN6175_2;
            }
            set
            {
                SetValuePersistent(ref _dDIN6175_2, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="dDI612pa")]
        public double? dDIN6175_2_paintout 
        {
            get
            {
                return _dDIN6175_2_paintout;
            }
            set
            {
                SetValuePersistent(ref _dDIN6175_2_paintout, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="Se")]
        public int? Sequence 
        {
            get
            {
                return sequence;
            }
            set
            {
                SetValuePersistent(ref sequence, value);
            }
        }
        /// <summary>
        /// Persisted backing of the delta type order; LimitsOrderNameArray and LimitsOrderAsEnums
        /// both end up reading and writing this string.
        /// </summary>
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="LiOr")]
        public string LimitsOrder 
        {
            get
            {
                return limitsOrder;
            }
            set
            {
                SetValuePersistent(ref limitsOrder, value);
            }
        }
        /// <summary>
        /// Transient view of LimitsOrder; each read splits the string again, so changes to the
        /// returned array are not written back.
        /// </summary>
        [Selratia.Domain.Abstractions.TransientAttribute(PropertyAlias="LiOrNaAr")]
        public string[] LimitsOrderNameArray
        {
            // For example, ",CIELab,,CMC," reads back as ["CIELab", "CMC"].
            get => ConvertStringToLimitsOrderNameArray(LimitsOrder);
            // Each name is stored wrapped in its own pair of commas, replacing the whole
            // LimitsOrder value.
            set => LimitsOrder = ConvertLimitsOrderStringToString(value); 
        }

        /// <summary>
        /// Null input gives an empty array; otherwise the string is split on commas with empty
        /// entries dropped.
        /// </summary>
        public static string[] ConvertStringToLimitsOrderNameArray(string limitsOrderString)
        {
            try
            {
                // RemoveEmptyEntries discards the empty pieces between the doubled commas, but a
                // piece made of spaces survives; ConvertToLimitsOrderAsEnums skips such pieces.
                return limitsOrderString == null 
                    ? Array.Empty<string>()
                    : limitsOrderString.Split(new[] {','},
                        StringSplitOptions.RemoveEmptyEntries);
            }
            catch (Exception)
            {
                // Any exception while splitting gives an empty array instead of propagating.
                return Array.Empty<string>();
            }
        }

        /// <summary>
        /// Inverse of ConvertStringToLimitsOrderNameArray: surrounds each name with commas and
        /// concatenates them.
        /// </summary>
        public static string ConvertLimitsOrderStringToString(string[] limitsOrderNameArray)
        {
            // A null or empty array stores an empty string, which reads back as an empty array.
            if (limitsOrderNameArray == null || limitsOrderNameArray.Length == 0)
            {
                return "";
            }

            var listOfNames = new List<string>();

            foreach (var name in limitsOrderNameArray)
            {
                // ["CIELab", "CMC"] produces ",CIELab," + ",CMC," = ",CIELab,,CMC,"; the doubled
                // commas vanish again on split. A null name adds only ",,", because string.Concat
                // treats null as empty.
                listOfNames.AddRange(new[]{",", name, ","});
            }

            // string.Concat joins the list with no separator of its own; the commas come only from
            // the entries added above.
            return string.Concat(listOfNames);
        }

        /// <summary>
        /// Transient enum view: reading merges the stored names with the LimitBlobEntity's delta
        /// types; writing filters and stores names through LimitsOrderNameArray.
        /// </summary>
        [Selratia.Domain.Abstractions.TransientAttribute(PropertyAlias="LiOrEn")]
        public ReadOnlyList<DELTA_TYPE> LimitsOrderAsEnums
        {
            // LimitBlobEntity is read at call time, so the result changes when the blob entity is
            // replaced, even if LimitsOrder is untouched.
            get => ConvertToLimitsOrderAsEnums(LimitsOrderNameArray, LimitBlobEntity);
            // Assigning replaces LimitsOrder entirely with the names of the given types that pass
            // the breakdown-level filter.
            set => LimitsOrderNameArray = ConvertStringArrayToLimitsOrderAsEnums(value); 
        }
        /// <summary>
        /// Builds the ordered enum list: parsed names first, in stored order, then the blob's
        /// defined types; no duplicates are removed.
        /// </summary>
        public static ReadOnlyList<DELTA_TYPE> ConvertToLimitsOrderAsEnums(string[] nameArray, LimitBlob blob)
        {
            var listOfEnums = new List<DELTA_TYPE>();
            // A null name array is treated as empty, so only blob types can appear.
            foreach (var s in nameArray ?? Array.Empty<string>())
            {
                try
                {
                    // Blank or whitespace names are skipped rather than passed to the converter.
                    if (string.IsNullOrWhiteSpace((s)))
                    {
                        continue;
                    }

                    // A name the converter rejects throws, is caught below and simply dropped.
                    // Since AddDeltaType writes this list back, such names also vanish from
                    // LimitsOrder on the next write.
                    var deltaEnum = EnumConverter<DELTA_TYPE, string>.Convert(s);
                    listOfEnums.Add(deltaEnum);
                }
                catch (Exception)
                {
                    // ignore
                }
            }

            // Blob types come after the stored names. Because the getter result feeds the setter
            // in AddDeltaType, blob types that survive the filter are stored into LimitsOrder too.
            if (blob != null)
            {
                IReadOnlyList<DELTA_TYPE> definedDeltaTypes = blob.GetDefinedDeltaTypes();
                listOfEnums.AddRange(definedDeltaTypes);
            }

            // Wrapped in a ReadOnlyList, so callers cannot change the order list through the
            // returned object.
            return new ReadOnlyList<DELTA_TYPE>(listOfEnums);
        }

        /// <summary>
        /// Converts enums back to names, dropping breakdown-level types so they are not persisted
        /// in LimitsOrder.
        /// </summary>
        public static string[] ConvertStringArrayToLimitsOrderAsEnums(ReadOnlyList<DELTA_TYPE> deltaTypes)
        {
            if (deltaTypes == null)
            {
                // Null returns [""], not an empty array. Written through LimitsOrderNameArray this
                // stores ",,", which still reads back as an empty list.
                return new[] {""};
            }

            var stringList = new List<string>();

            foreach (DELTA_TYPE deltaType in deltaTypes)
            {
                // DeltaAttributeType.IsBreakdownLevelLimitDeltaType decides which types are
                // excluded; only the excluded ones are left out.
                if (DeltaAttributeType.IsBreakdownLevelLimitDeltaType(deltaType) == false)
                {
                    stringList.Add(deltaType.ToString());
                }
            }

            return stringList.ToArray();
        }
        /// <summary>
        /// Persisted name of the default delta type; DefaultLimitAsDeltaType is the typed view.
        /// </summary>
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="DeLi")]
        public string DefaultLimit 
        {
            get
            {
                return defaultLimit;
            }
            set
            {
                SetValuePersistent(ref defaultLimit, value);
            }
        }
        /// <summary>
        /// Transient typed view of DefaultLimit; reading never throws and signals absence with the
        /// sentinel (DELTA_TYPE)(-1).
        /// </summary>
        [Selratia.Domain.Abstractions.TransientAttribute(PropertyAlias="DeLiDeTy")]
        public DELTA_TYPE DefaultLimitAsDeltaType
        {
            get
            {
                if (string.IsNullOrWhiteSpace(DefaultLimit))
                {
                    // Null or whitespace DefaultLimit gives -1 without calling the converter.
                    return (DELTA_TYPE)(-1);
                }
                else
                {
                    try
                    {
                        return EnumConverter<DELTA_TYPE, string>.Convert(DefaultLimit);
                    }
                    catch (Exception)
                    {
                        // A name the converter cannot map gives the same -1 sentinel, so callers
                        // cannot tell a missing default from an invalid one.
                        return (DELTA_TYPE)(-1);
                    }
                }
            }
            set
            {
                // Stores the enum's ToString form, replacing whatever name was there.
                DefaultLimit = value.ToString();
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="ApSa")]
        public bool? ApplySaunderson 
        {
            get
            {
                return applySaunderson;
            }
            set
            {
                SetValuePersistent(ref applySaunderson, value);
            }
        }
        /// <summary>
        /// Gloss subtraction settings for standard and sample are stored separately; each pair is a
        /// flag plus a value, both nullable.
        /// </summary>
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="SuGlSt")]
        public bool? SubtractGlossStd 
        {
            get
            {
                return subtractGlossStd;
            }
            set
            {
                SetValuePersistent(ref subtractGlossStd, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="GlSuSt")]
        public double? GlossSubtractionStd 
        {
            get
            {
                return glossSubtractionStd;
            }
            set
            {
                SetValuePersistent(ref glossSubtractionStd, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="SuGlSa")]
        public bool? SubtractGlossSample 
        {
            get
            {
                return subtractGlossSample;
            }
            set
            {
                SetValuePersistent(ref subtractGlossSample, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="GlSuSa")]
        public double? GlossSubtractionSample 
        {
            get
            {
                return glossSubtractionSample;
            }
            set
            {
                SetValuePersistent(ref glossSubtractionSample, value);
            }
        }
        /// <summary>
        /// Inner upper limit for AttributeType.DeltaE; SetLimitValues fills it from the upper inner
        /// getter.
        /// </summary>
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="dECILai")]
        public double? dE_CIELab_i 
        {
            get
            {
                return _dE_CIELab_i;
            }
            set
            {
                SetValuePersistent(ref _dE_CIELab_i, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="dE94i")]
        public double? dE_94_i 
        {
            get
            {
                return _dE_94_i;
            }
            set
            {
                SetValuePersistent(ref _dE_94_i, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="dE20i")]
        public double? dE_2000_i 
        {
            get
            {
                return _dE_2000_i;
            }
            set
            {
                SetValuePersistent(ref _dE_2000_i, value);
            }
        }
        /// <summary>
        /// Inner lower bound for DeltaL; the defined-checks ignore inner bounds, so IsLabDefined
        /// can be true while these are null.
        /// </summary>
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="lLi")]
        public double? lL_i 
        {
            get
            {
                return _lL_i;
            }
            set
            {
                SetValuePersistent(ref _lL_i, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="uLi")]
        public double? uL_i 
        {
            get
            {
                return _uL_i;
            }
            set
            {
                SetValuePersistent(ref _uL_i, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="lai")]
        public double? la_i 
        {
            get
            {
                return _la_i;
            }
            set
            {
                SetValuePersistent(ref _la_i, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="uai")]
        public double? ua_i 
        {
            get
            {
                return _ua_i;
            }
            set
            {
                SetValuePersistent(ref _ua_i, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="lbi")]
        public double? lb_i 
        {
            get
            {
                return _lb_i;
            }
            set
            {
                SetValuePersistent(ref _lb_i, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="ubi")]
        public double? ub_i 
        {
            get
            {
                return _ub_i;
            }
            set
            {
                SetValuePersistent(ref _ub_i, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="lCi")]
        public double? lC_i 
        {
            get
            {
                return _lC_i;
            }
            set
            {
                SetValuePersistent(ref _lC_i, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="uCi")]
        public double? uC_i 
        {
            get
            {
                return _uC_i;
            }
            set
            {
                SetValuePersistent(ref _uC_i, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="lhi")]
        public double? lh_i 
        {
            get
            {
                return _lh_i;
            }
            set
            {
                SetValuePersistent(ref _lh_i, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="uhi")]
        public double? uh_i 
        {
            get
            {
                return _uh_i;
            }
            set
            {
                SetValuePersistent(ref _uh_i, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="lXi")]
        public double? lX_i 
        {
            get
            {
                return _lX_i;
            }
            set
            {
                SetValuePersistent(ref _lX_i, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="uXi")]
        public double? uX_i 
        {
            get
            {
                return _uX_i;
            }
            set
            {
                SetValuePersistent(ref _uX_i, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="lYi")]
        public double? lY_i 
        {
            get
            {
                return _lY_i;
            }
            set
            {
                SetValuePersistent(ref _lY_i, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="uYi")]
        public double? uY_i 
        {
            get
            {
                return _uY_i;
            }
            set
            {
                SetValuePersistent(ref _uY_i, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="lZi")]
        public double? lZ_i 
        {
            get
            {
                return _lZ_i;
            }
            set
            {
                SetValuePersistent(ref _lZ_i, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="uZi")]
        public double? uZ_i 
        {
            get
            {
                return _uZ_i;
            }
            set
            {
                SetValuePersistent(ref _uZ_i, value);
            }
        }
        /// <summary>
        /// Inner limit paired with dCMC for AttributeType.DeltaECmc.
        /// </summary>
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="dCMi")]
        public double? dCMC_i 
        {
            get
            {
                return _dCMC_i;
            }
            set
            {
                SetValuePersistent(ref _dCMC_i, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="dFMi")]
        public double? dFMC2_i 
        {
            get
            {
                return _dFMC2_i;
            }
            set
            {
                SetValuePersistent(ref _dFMC2_i, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="dEHui")]
        public double? dE_Hunter_i 
        {
            get
            {
                return _dE_Hunter_i;
            }
            set
            {
                SetValuePersistent(ref _dE_Hunter_i, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="dCMli")]
        public double? dCMC_l_i 
        {
            get
            {
                return _dCMC_l_i;
            }
            set
            {
                SetValuePersistent(ref _dCMC_l_i, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="dCMci")]
        public double? dCMC_c_i 
        {
            get
            {
                return _dCMC_c_i;
            }
            set
            {
                SetValuePersistent(ref _dCMC_c_i, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="dE94kli")]
        public double? dE_94_kl_i 
        {
            get
            {
                return _dE_94_kl_i;
            }
            set
            {
                SetValuePersistent(ref _dE_94_kl_i, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="dE94kci")]
        public double? dE_94_kc_i 
        {
            get
            {
                return _dE_94_kc_i;
            }
            set
            {
                SetValuePersistent(ref _dE_94_kc_i, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="dE94khi")]
        public double? dE_94_kh_i 
        {
            get
            {
                return _dE_94_kh_i;
            }
            set
            {
                SetValuePersistent(ref _dE_94_kh_i, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="dE20kli")]
        public double? dE_2000_kl_i 
        {
            get
            {
                return _dE_2000_kl_i;
            }
            set
            {
                SetValuePersistent(ref _dE_2000_kl_i, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="dE20kci")]
        public double? dE_2000_kc_i 
        {
            get
            {
                return _dE_2000_kc_i;
            }
            set
            {
                SetValuePersistent(ref _dE_2000_kc_i, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="dE20khi")]
        public double? dE_2000_kh_i 
        {
            get
            {
                return _dE_2000_kh_i;
            }
            set
            {
                SetValuePersistent(ref _dE_2000_kh_i, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="dDI612i")]
        public double? dDIN6175_2_i 
        {
            get
            {
                return _dDIN6175_2_i;
            }
            set
            {
                SetValuePersistent(ref _dDIN6175_2_i, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="dDI612pai")]
        public double? dDIN6175_2_paintout_i 
        {
            get
            {
                return _dDIN6175_2_paintout_i;
            }
            set
            {
                SetValuePersistent(ref _dDIN6175_2_paintout_i, value);
            }
        }
        /// <summary>
        /// Non-nullable, so the stored value is never null.
        /// </summary>
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="UsExInLi")]
        public bool UseExplicitInnerLimits 
        {
            get
            {
                return useExplicitInnerLimits;
            }
            set
            {
                SetValuePersistent(ref useExplicitInnerLimits, value);
            }
        }
        /// <summary>
        /// GetAngleSequence returns this unless it is the wildcard; CreateEvaluationCondition later
        /// turns a sequence below 1 into null.
        /// </summary>
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="An")]
        public int? Angle 
        {
            get
            {
                return angle;
            }
            set
            {
                SetValuePersistent(ref angle, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="Di")]
        public bool? Display 
        {
            get
            {
                return display;
            }
            set
            {
                SetValuePersistent(ref display, value);
            }
        }
        /// <summary>
        /// SetLimitValues sets this to true after writing any supported attribute; nothing in this
        /// class sets it back to false.
        /// </summary>
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="Ac")]
        public bool? Active 
        {
            get
            {
                return active;
            }
            set
            {
                SetValuePersistent(ref active, value);
            }
        }
        /// <summary>
        /// Passed unchanged into the evaluation condition via GetInstrumentOffset.
        /// </summary>
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="InOf")]
        public double? InstrumentOffset 
        {
            get
            {
                return instrumentOffset;
            }
            set
            {
                SetValuePersistent(ref instrumentOffset, value);
            }
        }
        /// <summary>
        /// Passed unchanged into the evaluation condition via GetInstrumentFactor.
        /// </summary>
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="InFa")]
        public double? InstrumentFactor 
        {
            get
            {
                return instrumentFactor;
            }
            set
            {
                SetValuePersistent(ref instrumentFactor, value);
            }
        }
        /// <summary>
        /// Lower outer bound for AttributeType.DeltaGloss; SetLimitValues also appends
        /// DELTA_TYPE.Gloss when writing this group.
        /// </summary>
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="lGl")]
        public double? lGloss 
        {
            get
            {
                return _lGloss;
            }
            set
            {
                SetValuePersistent(ref _lGloss, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="uGl")]
        public double? uGloss 
        {
            get
            {
                return _uGloss;
            }
            set
            {
                SetValuePersistent(ref _uGloss, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="lGli")]
        public double? lGloss_i 
        {
            get
            {
                return _lGloss_i;
            }
            set
            {
                SetValuePersistent(ref _lGloss_i, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="uGli")]
        public double? uGloss_i 
        {
            get
            {
                return _uGloss_i;
            }
            set
            {
                SetValuePersistent(ref _uGloss_i, value);
            }
        }
        /// <summary>
        /// Serialized blob text, marked BlobbedEntity; LimitBlobEntity below holds the object form.
        /// </summary>
        [Selratia.Domain.Abstractions.BlobbedEntityAttribute(PropertyAlias="LB")]
       
       public string LimitBlob 
        {
            get
            {
                return limitBlob;
            }
            set
            {
                SetValuePersistent(ref limitBlob, value);
            }
        }
        /// <summary>
        /// Stored with SetValue rather than SetValuePersistent; the LimitsOrderAsEnums getter
        /// appends this entity's defined delta types when it is not null.
        /// </summary>
        [Selratia.Domain.Abstractions.DeblobbedEntityAttribute(PropertyAlias="LBE")]
        public LimitBlob LimitBlobEntity
        {
            get
            {
                return limitBlobEntity;
            }
            set
            {
                SetValue(ref limitBlobEntity, value);
            }
        }
        /// <summary>
        /// Lower outer bound for AttributeType.DeltaDensityIsoE; the other three values of the
        /// group follow.
        /// </summary>
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="lDensE")]
        public double? lDeltaDensityIsoE
        {
            get
            {
                return _lDeltaDensityIsoE;
            }
            set
            {
                SetValuePersistent(ref _lDeltaDensityIsoE, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="uDensE")]
        public double? uDeltaDensityIsoE
        {
            get
            {
                return _uDeltaDensityIsoE;
            }
            set
            {
                SetValuePersistent(ref _uDeltaDensityIsoE, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="lDensEi")]
        public double? lDeltaDensityIsoE_i
        {
            get
            {
                return _lDeltaDensityIsoE_i;
            }
            set
            {
                SetValuePersistent(ref _lDeltaDensityIsoE_i, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="uDensEi")]
        public double? uDeltaDensityIsoE_i
        {
            get
            {
                return _uDeltaDensityIsoE_i;
            }
            set
            {
                SetValuePersistent(ref _uDeltaDensityIsoE_i, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="Sp")]
        public double? MidToneSpread
        {
            get
            {
                return privateMidToneSpread;
            }
            set
            {
                SetValuePersistent(ref privateMidToneSpread, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="Spi")]
        public double? MidToneSpread_i
        {
            get
            {
                return privateMidToneSpread_i;
            }
            set
            {
                SetValuePersistent(ref privateMidToneSpread_i, value);
            }
        }
        /// <summary>
        /// Outer limit read for AttributeType.SpotColorToneValueIncrease by
        /// GetOneSidedToleranceSet; SetLimitValues cannot write it and throws for that type.
        /// </summary>
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="DeSc")]
        public double? DeltaSpotColorToneValue
        {
            get
            {
                return privateDeltaSpotColorToneValue;
            }
            set
            {
                SetValuePersistent(ref privateDeltaSpotColorToneValue, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="DeSci")]
        public double? DeltaSpotColorToneValue_i
        {
            get
            {
                return privateDeltaSpotColorToneValue_i;
            }
            set
            {
                SetValuePersistent(ref privateDeltaSpotColorToneValue_i, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="FiStSt")]
        public string FilterStandardStatus
        {
            get
            {
                return filterStandardStatus;
            }
            set
            {
                SetValuePersistent(ref filterStandardStatus, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="StReMo")]
        public bool? StatusRelativeMode {
            get
            {
                return statusRelativeMode;
            }
            set
            {
                SetValuePersistent(ref statusRelativeMode, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="DeLaMaReMo")]
        public bool? DensityLambdaMaxRelativeMode
        {
            get
            {
                return densityLambdaMaxRelativeMode;
            }
            set
            {
                SetValuePersistent(ref densityLambdaMaxRelativeMode, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="DeDiReMo")]
        public bool? DensityDinRelativeMode
        {
            get
            {
                return densityDinRelativeMode;
            }
            set
            {
                SetValuePersistent(ref densityDinRelativeMode, value);
            }
        }

        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="DeIsEReMo")]
        public bool? DensityIsoERelativeMode
        {
            get
            {
                return densityIsoERelativeMode;
            }
            set
            {
                SetValuePersistent(ref densityIsoERelativeMode, value);
            }
        }

        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="DeIsTReMo")]
        public bool? DensityIsoTRelativeMode
        {
            get
            {
                return densityIsoTRelativeMode;
            }
            set
            {
                SetValuePersistent(ref densityIsoTRelativeMode, value);
            }
        }
        /// <summary>
        /// Lower outer bound used for AttributeType.DensityStatusEValue, despite the IsoE name.
        /// </summary>
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="lDIE")]

        public double? lDensityIsoE
        {
            get
            {
                return _lDensityIsoE;
            }
            set
            {
                SetValuePersistent(ref _lDensityIsoE, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="uDIE")]
        public double? uDensityIsoE
        {
            get
            {
                return _uDensityIsoE;
            }
            set
            {
                SetValuePersistent(ref _uDensityIsoE, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="lDIEi")]
        public double? lDensityIsoE_i
        {
            get
            {
                return _lDensityIsoE_i;
            }
            set
            {
                SetValuePersistent(ref _lDensityIsoE_i, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="uDIEi")]
        public double? uDensityIsoE_i
        {
            get
            {
                return _uDensityIsoE_i;
            }
            set
            {
                SetValuePersistent(ref _uDensityIsoE_i, value);
            }
        }
        /// <summary>
        /// Lower outer bound for AttributeType.BrillianceIndex.
        /// </summary>
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="lBI")]

        public double? lBrillianceIndex
        {
            get
            {
                return _lBrillianceIndex;
            }
            set
            {
                SetValuePersistent(ref _lBrillianceIndex, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="uBI")]
        public double? uBrillianceIndex
        {
            get
            {
                return _uBrillianceIndex;
            }
            set
            {
                SetValuePersistent(ref _uBrillianceIndex, value);
            }
        }

        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="lBIi")]
        public double? lBrillianceIndex_i
        {
            get
            {
                return _lBrillianceIndex_i;
            }
            set
            {
                SetValuePersistent(ref _lBrillianceIndex_i, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="uBIi")]
        public double? uBrillianceIndex_i
        {
            get
            {
                return _uBrillianceIndex_i;
            }
            set
            {
                SetValuePersistent(ref _uBrillianceIndex_i, value);
            }
        }
        /// <summary>
        /// Lower outer bound for AttributeType.DeltaBrillianceIndex, kept apart from the absolute
        /// BrillianceIndex bounds.
        /// </summary>
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="lDBI")]

        public double? lDeltaBrillianceIndex
        {
            get
            {
                return _lDeltaBrillianceIndex;
            }
            set
            {
                SetValuePersistent(ref _lDeltaBrillianceIndex, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="uDBI")]
        public double? uDeltaBrillianceIndex
        {
            get
            {
                return _uDeltaBrillianceIndex;
            }
            set
            {
                SetValuePersistent(ref _uDeltaBrillianceIndex, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="lDBIi")]
        public double? lDeltaBrillianceIndex_i
        {
            get
            {
                return _lDeltaBrillianceIndex_i;
            }
            set
            {
                SetValuePersistent(ref _lDeltaBrillianceIndex_i, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="uDBIi")]
        public double? uDeltaBrillianceIndex_i
        {
            get
            {
                return _uDeltaBrillianceIndex_i;
            }
            set
            {
                SetValuePersistent(ref _uDeltaBrillianceIndex_i, value);
            }
        }
        /// <summary>
        /// Lower outer bound for AttributeType.SurfaceTemperature.
        /// </summary>
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="lST")]

        public double? lSurfaceTemperature
        {
            get
            {
                return _lSurfaceTemperature;
            }
            set
            {
                SetValuePersistent(ref _lSurfaceTemperature, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="uST")]
        public double? uSurfaceTemperature
        {
            get
            {
                return _uSurfaceTemperature;
            }
            set
            {
                SetValuePersistent(ref _uSurfaceTemperature, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="lSTi")]
        public double? lSurfaceTemperature_i
        {
            get
            {
                return _lSurfaceTemperature_i;
            }
            set
            {
                SetValuePersistent(ref _lSurfaceTemperature_i, value);
            }
        }
        [Selratia.Domain.Abstractions.ModelPropertyAttribute(PropertyAlias="uSTi")]
        public double? uSurfaceTemperature_i
        {
            get
            {
                return _uSurfaceTemperature_i;
            }
            set
            {
                SetValuePersistent(ref _uSurfaceTemperature_i, value);
            }
        }
        /// <summary>
        /// Virtual navigation to the owning Standard, stored with SetValue; assigning it does not
        /// update StandardOid, which is what SetStandard adds.
        /// </summary>
        [Selratia.Domain.Abstractions.ReverseNavigationPropertyAttribute(PropertyAlias="St")]
        public virtual Standard Standard 
        {
            get
            {
                return standard;
            }
            set
            {
                SetValue(ref standard, value);
            }
        }
        #endregion
        #endregion

        #region methods
        /// <summary>
        /// Sets the navigation and copies its Oid into StandardOid, keeping the two consistent.
        /// </summary>
        public void SetStandard(Standard newStandard)
        {
            Standard = newStandard;
            // A null Standard clears the navigation but leaves StandardOid at its old value.
            if (newStandard != null) 
            {
                StandardOid = newStandard.Oid;
            }
        }
        /// <summary>
        /// Gives this limit a fresh sequential Oid, replacing any existing one; the flag chooses
        /// whether it is also marked Added.
        /// </summary>
        public void CreateNewGuids(bool setTrackingStateAdded)
        {
            // SequentialGuidCreator is called each time, so two calls give two different
            // identities.
            base.Oid = SequentialGuidCreator.NewGuid();
            if (setTrackingStateAdded)
            {
                // When the flag is false the tracking state is left as it was.
                TrackingState = TrackingState.Added;
            }
        }

        /// <summary>
        /// Only marks the limit Deleted; no fields are cleared.
        /// </summary>
        public void SetTrackingStateToDeleted()
        {
            TrackingState = TrackingState.Deleted;
        }

        /// <summary>
        /// Parses Light on every call; what a null or unknown name gives is up to
        /// StdIlluminant.FromString.
        /// </summary>
        public StdIlluminant GetStdIlluminant()
        {
            return StdIlluminant.FromString(Light);
        }

        /// <summary>
        /// A null Observer uses StdObserver.TenDegree's value, so an unset limit evaluates with the
        /// ten-degree observer.
        /// </summary>
        public StdObserver GetStdObserver()
        {
            return StdObserver.FromInt(Observer ?? StdObserver.TenDegree.Observer);
        }

        /// <summary>
        /// Combines the parsed illuminant and observer; CreateEvaluationCondition reads the
        /// illuminant and observer enums from this result.
        /// </summary>
        public StdIlluminantObserver GetStdIlluminantObserver()
        {
            return StdIlluminantObserver.TryFromIllAndObs(GetStdIlluminant(), GetStdObserver());
        }

        /// <summary>
        /// These getters return the stored values as they are and are the
        /// IReadOnlyEvaluationCondition members that CreateEvaluationCondition calls.
        /// </summary>
        public bool? GetSubtractGlossStd()
        {
            return SubtractGlossStd;
        }

        public double? GetGlossSubtractionStd()
        {
            return GlossSubtractionStd;
        }

        public bool? GetSubtractGlossSample()
        {
            return SubtractGlossSample;
        }

        public double? GetGlossSubtractionSample()
        {
            return GlossSubtractionSample;
        }

        public double? GetInstrumentFactor()
        {
            return InstrumentFactor;
        }

        public double? GetInstrumentOffset()
        {
            return InstrumentOffset;
        }

        public bool? GetApplySaunderson()
        {
            return ApplySaunderson;
        }

        /// <summary>
        /// Converts the nullable SpectrumCorrectionMode into the mode object that
        /// CreateEvaluationCondition reads ModeEnum from.
        /// </summary>
        public SpectrumAdjustmentMode GetSpectrumAdjustmentMode()
        {
            return SpectrumAdjustmentMode.GetFromEnum(SpectrumCorrectionMode);
        }

        /// <summary>
        /// Normalises the wildcard: any Angle that IsAngleSequenceWildcard accepts comes back as
        /// the single constant AngleSequenceWildcard, and other values come back unchanged.
        /// </summary>
        public int? GetAngleSequence()
        {
            if (Constants.Constants.IsAngleSequenceWildcard(Angle) == false)
            {
                return Angle;
            }
            else
            {
                return Constants.Constants.AngleSequenceWildcard;
            }
        }

        /// <summary>
        /// Instance shortcut that passes this limit to the static factory.
        /// </summary>
        public IEvaluationCondition GetEvaluationCondition(SpecularGeometryType specularGeometryType)
        {
            return CreateEvaluationCondition(this, specularGeometryType);
        }
        
        /// <summary>
        /// Plain settable holder returned by CreateEvaluationCondition; it carries no logic of its
        /// own.
        /// </summary>
        public class LimitEvaluationCondition : IEvaluationCondition, ISpecularCondition
        {
            public ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum SpecularTypeEnum { get; set; }

            public StdIlluminantEnum StdIlluminantEnum { get; set; }

            public StdObserverEnum StdObserverEnum { get; set; }

            public bool? SubtractGlossStd { get; set; }
            
            public double? GlossSubtractionStd { get; set; }
            
            public bool? SubtractGlossSample { get; set; }
            
            public double? GlossSubtractionSample { get; set; }
            
            public double? InstrumentFactor { get; set; }
            
            public double? InstrumentOffset { get; set; }
            
            public bool? ApplySaunderson { get; set; }
            
            public SpectrumAdjustmentMode.SpectrumAdjustmentModeEnum? SpectrumAdjustmentModeEnum { get; set; }

            public int? AngleSequence { get; set; }
            
            /// <summary>
            /// CreateEvaluationCondition does not set this property, so it stays null on the
            /// objects it builds.
            /// </summary>
            public ColorQualitySpectrumFormat.SpectrumFormatEnum? SpectrumFormatEnum { get; set; }
        }
        /// <summary>
        /// Builds a detached LimitEvaluationCondition from any IReadOnlyEvaluationCondition and the
        /// specular geometry. Both arguments go through ArgumentNullCheck before use.
        /// </summary>
        public static IEvaluationCondition CreateEvaluationCondition(IReadOnlyEvaluationCondition evaluationCondition, SpecularGeometryType specularGeometryType)
        {
            Check.ArgumentNullCheck(evaluationCondition, nameof(evaluationCondition), nameof(CreateEvaluationCondition));
            Check.ArgumentNullCheck(specularGeometryType, nameof(specularGeometryType), nameof(CreateEvaluationCondition));

            // The geometry type supplies both the default sequence and the lookup from angle
            // sequence to specular type.
            var geometryType = specularGeometryType.GetGeometryType();
            // Only null falls back to DefaultSequence. A sequence of 0 is still passed to the
            // lookup as 0, although the code below stores it as null.
            var specularType = geometryType.GetSpecularTypeFromAngleSequence(evaluationCondition.GetAngleSequence() ?? geometryType.DefaultSequence);

            var stdIlluminantObserver = evaluationCondition.GetStdIlluminantObserver();

            // Fetched a second time here to be cleaned separately from the value used for the
            // specular lookup.
            int? angleSequence = evaluationCondition.GetAngleSequence();
            // A null sequence compares as false and stays null; 0 or any negative value becomes
            // null. For example 0 gives AngleSequence null, while 2 stays 2.
            if (angleSequence < 1)
            {
                angleSequence = null;
            }

            // Each remaining property is copied straight from the source's getters; only the
            // specular type, illuminant and observer are converted to enums.
            return new LimitEvaluationCondition()
            {
                SpecularTypeEnum = specularType.ToColorQualitySpecularTypeEnum(),
                StdIlluminantEnum = stdIlluminantObserver.Illuminant.Enum,
                StdObserverEnum = stdIlluminantObserver.Observer.Enum,
                SubtractGlossStd =evaluationCondition.GetSubtractGlossStd(),
                GlossSubtractionStd =evaluationCondition.GetGlossSubtractionStd(),
                SubtractGlossSample = evaluationCondition.GetSubtractGlossSample(),
                GlossSubtractionSample = evaluationCondition.GetGlossSubtractionSample(),
                InstrumentFactor = evaluationCondition.GetInstrumentFactor(),
                InstrumentOffset = evaluationCondition.GetInstrumentOffset(),
                ApplySaunderson =evaluationCondition.GetApplySaunderson(),
                SpectrumAdjustmentModeEnum = evaluationCondition.GetSpectrumAdjustmentMode().ModeEnum,
                AngleSequence = angleSequence
            };
        }

        /// <summary>
        /// Maps a one-sided attribute to its outer and inner upper limits. Null values are wrapped
        /// as they are, and unsupported attributes throw NotImplementedException.
        /// </summary>
        public OneSidedToleranceSet GetOneSidedToleranceSet(AttributeType attributeType)
        {
            // AttributeType.DeltaE is served by the CIELab fields dE_CIELab and dE_CIELab_i.
            if (attributeType == AttributeType.DeltaE)
            {
                return new OneSidedToleranceSet(new UpperOuter(dE_CIELab), new UpperInner(dE_CIELab_i));
            }
            else
            if (attributeType == AttributeType.DeltaECmc)
            {
                return new OneSidedToleranceSet(new UpperOuter(dCMC), new UpperInner(dCMC_i));
            }
            else
            if (attributeType == AttributeType.DeltaE2000DeltaE)
            {
                return new OneSidedToleranceSet(new UpperOuter(dE_2000), new UpperInner(dE_2000_i));
            }
            else
            if (attributeType == AttributeType.DeltaEHunterDeltaE)
            {
                return new OneSidedToleranceSet(new UpperOuter(dE_Hunter), new UpperInner(dE_Hunter_i));
            }
            else
            if (attributeType == AttributeType.DeltaE94DeltaE)
            {
                return new OneSidedToleranceSet(new UpperOuter(dE_94), new UpperInner(dE_94_i));
            }
            else
            if (attributeType == AttributeType.DeltaEFmc2)
            {
                return new OneSidedToleranceSet(new UpperOuter(dFMC2), new UpperInner(dFMC2_i));
            }
            else if (attributeType == AttributeType.SpotColorToneValueIncrease)
            {
                // Spot colour tone value is the only one-sided attribute here that SetLimitValues
                // cannot write.
                return new OneSidedToleranceSet(new UpperOuter(DeltaSpotColorToneValue), new UpperInner(DeltaSpotColorToneValue_i));
            }
            else if (attributeType == AttributeType.DeltaDin6175Part2)
            {
                // DeltaDin6175Part2 has its own throw, using the type's name as the message; the
                // dDIN6175_2 fields are not used.
                throw new NotImplementedException(nameof(AttributeType.DeltaDin6175Part2));
            }
            else
            {
                // Any other type, including the two-sided ones, throws with its DisplayName as the
                // message.
                throw new NotImplementedException(attributeType.DisplayName);
            }
        }

        /// <summary>
        /// Maps a two-sided attribute to its four bounds: u fields become upper, l fields lower,
        /// and the _i fields the inner ones.
        /// </summary>
        public TwoSidedToleranceSet GetTwoSidedTolerances(AttributeType attributeType)
        {
            // For DeltaL, for example, uL, uL_i, lL_i and lL become UpperOuter, UpperInner,
            // LowerInner and LowerOuter.
            if (attributeType == AttributeType.DeltaL)
            {
                return new TwoSidedToleranceSet(
                    upperOuter: new UpperOuter(uL),
                    upperInner: new UpperInner(uL_i),
                    lowerInner: new LowerInner(lL_i),
                    lowerOuter: new LowerOuter(lL));
            }
            else if (attributeType == AttributeType.DeltaA)
            {
                return new TwoSidedToleranceSet(
                    upperOuter: new UpperOuter(ua),
                    upperInner: new UpperInner(ua_i),
                    lowerInner: new LowerInner(la_i),
                    lowerOuter: new LowerOuter(la));
            }
            else if (attributeType == AttributeType.DeltaB)
            {
                return new TwoSidedToleranceSet(
                    upperOuter: new UpperOuter(ub),
                    upperInner: new UpperInner(ub_i),
                    lowerInner: new LowerInner(lb_i),
                    lowerOuter: new LowerOuter(lb));
            }
            else if (attributeType == AttributeType.DeltaC)
            {
                return new TwoSidedToleranceSet(
                    upperOuter: new UpperOuter(uC),
                    upperInner: new UpperInner(uC_i),
                    lowerInner: new LowerInner(lC_i),
                    lowerOuter: new LowerOuter(lC));
            }
            else if (attributeType == AttributeType.DeltaH)
            {
                return new TwoSidedToleranceSet(
                    upperOuter: new UpperOuter(uh),
                    upperInner: new UpperInner(uh_i),
                    lowerInner: new LowerInner(lh_i),
                    lowerOuter: new LowerOuter(lh));
            }
            else if (attributeType == AttributeType.DeltaX)
            {
                return new TwoSidedToleranceSet(
                    upperOuter: new UpperOuter(uX),
                    upperInner: new UpperInner(uX_i),
                    lowerInner: new LowerInner(lX_i),
                    lowerOuter: new LowerOuter(lX));
            }
            else if (attributeType == AttributeType.DeltaY)
            {
                return new TwoSidedToleranceSet(
                    upperOuter: new UpperOuter(uY),
                    upperInner: new UpperInner(uY_i),
                    lowerInner: new LowerInner(lY_i),
                    lowerOuter: new LowerOuter(lY));
            }
            else if (attributeType == AttributeType.DeltaZ)
            {
                return new TwoSidedToleranceSet(
                    upperOuter: new UpperOuter(uZ),
                    upperInner: new UpperInner(uZ_i),
                    lowerInner: new LowerInner(lZ_i),
                    lowerOuter: new LowerOuter(lZ));
            }
            // Written as a plain if, but because every branch above returns, it behaves like the
            // rest of the chain.
            if (attributeType == AttributeType.DeltaDensityIsoE)
            {
                return new TwoSidedToleranceSet(
                    upperOuter: new UpperOuter(uDeltaDensityIsoE),
                    upperInner: new UpperInner(uDeltaDensityIsoE_i),
                    lowerInner: new LowerInner(lDeltaDensityIsoE_i),
                    lowerOuter: new LowerOuter(lDeltaDensityIsoE));
            }
            else if (attributeType == AttributeType.DensityStatusEValue)
            {
                // DensityStatusEValue reads the lDensityIsoE/uDensityIsoE fields, the same ones
                // SetLimitValues writes for it.
                return new TwoSidedToleranceSet(
                    upperOuter: new UpperOuter(uDensityIsoE),
                    upperInner: new UpperInner(uDensityIsoE_i),
                    lowerInner: new LowerInner(lDensityIsoE_i),
                    lowerOuter: new LowerOuter(lDensityIsoE));
            }
            else if (attributeType == AttributeType.BrillianceIndex)
            {
                return new TwoSidedToleranceSet(
                    upperOuter: new UpperOuter(uBrillianceIndex),
                    upperInner: new UpperInner(uBrillianceIndex_i),
                    lowerInner: new LowerInner(lBrillianceIndex_i),
                    lowerOuter: new LowerOuter(lBrillianceIndex));
            }
            else if (attributeType == AttributeType.DeltaBrillianceIndex)
            {
                return new TwoSidedToleranceSet(
                    upperOuter: new UpperOuter(uDeltaBrillianceIndex),
                    upperInner: new UpperInner(uDeltaBrillianceIndex_i),
                    lowerInner: new LowerInner(lDeltaBrillianceIndex_i),
                    lowerOuter: new LowerOuter(lDeltaBrillianceIndex));
            }
            else if (attributeType == AttributeType.DeltaGloss)
            {
                return new TwoSidedToleranceSet(
                    upperOuter: new UpperOuter(uGloss),
                    upperInner: new UpperInner(uGloss_i),
                    lowerInner: new LowerInner(lGloss_i),
                    lowerOuter: new LowerOuter(lGloss));
            }
            else if (attributeType == AttributeType.SurfaceTemperature)
            {
                return new TwoSidedToleranceSet(
                    upperOuter: new UpperOuter(uSurfaceTemperature),
                    upperInner: new UpperInner(uSurfaceTemperature_i),
                    lowerInner: new LowerInner(lSurfaceTemperature_i),
                    lowerOuter: new LowerOuter(lSurfaceTemperature));
            }
            else
            {
                // One-sided types such as DeltaE are not handled here and throw with their
                // DisplayName.
                throw new NotImplementedException(attributeType.DisplayName);
            }
        }

        /// <summary>
        /// Writes one attribute's bounds from four value factories, records its delta type in the
        /// order list for most types, adds Lab and LCH when those become defined, and sets Active.
        /// </summary>
        public void SetLimitValues
        (
            AttributeType attributeType,
            Func<LowerOuter> getLowerOuterLimitValue,
            Func<LowerInner> getLowerInnerLimitValue,
            Func<UpperInner> getUpperInnerLimitValue,
            Func<UpperOuter> getUpperOuterLimitValue
        )
        {
            // The factories are called only inside the matching branch, so an unsupported type
            // throws before any of them runs and before anything is written.
            if (attributeType == AttributeType.DeltaL)
            {
                // Each wrapper value is assigned straight to a double? property, which compiles
                // only through an implicit conversion from the wrapper type.
                this.uL = getUpperOuterLimitValue();
                this.uL_i = getUpperInnerLimitValue();
                this.lL_i = getLowerInnerLimitValue();
                this.lL = getLowerOuterLimitValue();
            }
            else if (attributeType == AttributeType.DeltaA)
            {
                this.ua = getUpperOuterLimitValue();
                this.ua_i = getUpperInnerLimitValue();
                this.la_i = getLowerInnerLimitValue();
                this.la = getLowerOuterLimitValue();
            }
            else if (attributeType == AttributeType.DeltaB)
            {
                this.ub = getUpperOuterLimitValue();
                this.ub_i = getUpperInnerLimitValue();
                this.lb_i = getLowerInnerLimitValue();
                this.lb = getLowerOuterLimitValue();
            }
            else if (attributeType == AttributeType.DeltaC)
            {
                this.uC = getUpperOuterLimitValue();
                this.uC_i = getUpperInnerLimitValue();
                this.lC_i = getLowerInnerLimitValue();
                this.lC = getLowerOuterLimitValue();
            }
            else if (attributeType == AttributeType.DeltaH)
            {
                this.uh = getUpperOuterLimitValue();
                this.uh_i = getUpperInnerLimitValue();
                this.lh_i = getLowerInnerLimitValue();
                this.lh = getLowerOuterLimitValue();
            }
            else if (attributeType == AttributeType.DeltaX)
            {
                this.uX = getUpperOuterLimitValue();
                this.uX_i = getUpperInnerLimitValue();
                this.lX_i = getLowerInnerLimitValue();
                this.lX = getLowerOuterLimitValue();
            }
            else if (attributeType == AttributeType.DeltaY)
            {
                this.uY = getUpperOuterLimitValue();
                this.uY_i = getUpperInnerLimitValue();
                this.lY_i = getLowerInnerLimitValue();
                this.lY = getLowerOuterLimitValue();
            }
            else if (attributeType == AttributeType.DeltaZ)
            {
                this.uZ = getUpperOuterLimitValue();
                this.uZ_i = getUpperInnerLimitValue();
                this.lZ_i = getLowerInnerLimitValue();
                this.lZ = getLowerOuterLimitValue();
            }
            else if (attributeType == AttributeType.DeltaE)
            {
                // One-sided branches call only the two upper factories; the lower factories are
                // never invoked for these types.
                this.dE_CIELab = getUpperOuterLimitValue();
                this.dE_CIELab_i = getUpperInnerLimitValue();
                // Appends the delta type even if it is already listed, so repeated calls for the
                // same attribute add repeated entries.
                AddDeltaType(DELTA_TYPE.CIELab);
            }
            else if (attributeType == AttributeType.DeltaECmc)
            {
                this.dCMC = getUpperOuterLimitValue();
                this.dCMC_i = getUpperInnerLimitValue();
                AddDeltaType(DELTA_TYPE.CMC);
            }
            else if (attributeType == AttributeType.DeltaE2000DeltaE)
            {
                this.dE_2000 = getUpperOuterLimitValue();
                this.dE_2000_i = getUpperInnerLimitValue();
                AddDeltaType(DELTA_TYPE.E2000);
            }
            else if (attributeType == AttributeType.DeltaEHunterDeltaE)
            {
                this.dE_Hunter = getUpperOuterLimitValue();
                this.dE_Hunter_i = getUpperInnerLimitValue();
                AddDeltaType(DELTA_TYPE.Hunter);
            }
            else if (attributeType == AttributeType.DeltaE94DeltaE)
            {
                this.dE_94 = getUpperOuterLimitValue();
                this.dE_94_i = getUpperInnerLimitValue();
                AddDeltaType(DELTA_TYPE.E94);
                }
            else if (attributeType == AttributeType.DeltaEFmc2)
            {
                this.dFMC2 = getUpperOuterLimitValue();
                this.dFMC2_i = getUpperInnerLimitValue();
                AddDeltaType(DELTA_TYPE.FMC2);
            }
            else if (attributeType == AttributeType.DeltaDin6175Part2)
            {
                // Throws after no field has been written, leaving the limit unchanged.
                throw new NotImplementedException();
            }
            else if (attributeType == AttributeType.DensityStatusEValue)
            {
                // Two-sided types other than L, a, b, C, h, X, Y and Z also append their own delta
                // type after writing the four bounds.
                this.uDensityIsoE = getUpperOuterLimitValue();
                this.uDensityIsoE_i = getUpperInnerLimitValue();
                this.lDensityIsoE_i = getLowerInnerLimitValue();
                this.lDensityIsoE = getLowerOuterLimitValue();
                AddDeltaType(DELTA_TYPE.DensityIsoE);
                }
            else if (attributeType == AttributeType.DeltaDensityIsoE)
            {
                this.uDeltaDensityIsoE = getUpperOuterLimitValue();
                this.uDeltaDensityIsoE_i = getUpperInnerLimitValue();
                this.lDeltaDensityIsoE_i = getLowerInnerLimitValue();
                this.lDeltaDensityIsoE = getLowerOuterLimitValue();
                AddDeltaType(DELTA_TYPE.DeltaDensityIsoE);
                }
            else if (attributeType == AttributeType.BrillianceIndex)
            {
                this.uBrillianceIndex = getUpperOuterLimitValue();
                this.uBrillianceIndex_i = getUpperInnerLimitValue();
                this.lBrillianceIndex_i = getLowerInnerLimitValue();
                this.lBrillianceIndex = getLowerOuterLimitValue();
                AddDeltaType(DELTA_TYPE.BrillianceIndex);
                }
            else if (attributeType == AttributeType.DeltaBrillianceIndex)
            {
                this.uDeltaBrillianceIndex = getUpperOuterLimitValue();
                this.uDeltaBrillianceIndex_i = getUpperInnerLimitValue();
                this.lDeltaBrillianceIndex_i = getLowerInnerLimitValue();
                this.lDeltaBrillianceIndex = getLowerOuterLimitValue();
                AddDeltaType(DELTA_TYPE.DeltaBrillianceIndex);
                }
            else if (attributeType == AttributeType.DeltaGloss)
            {
                this.uGloss = getUpperOuterLimitValue();
                this.uGloss_i = getUpperInnerLimitValue();
                this.lGloss_i = getLowerInnerLimitValue();
                this.lGloss = getLowerOuterLimitValue();
                AddDeltaType(DELTA_TYPE.Gloss);
                }
            else if (attributeType == AttributeType.SurfaceTemperature)
            {
                this.uSurfaceTemperature = getUpperOuterLimitValue();
                this.uSurfaceTemperature_i = getUpperInnerLimitValue();
                this.lSurfaceTemperature_i = getLowerInnerLimitValue();
                this.lSurfaceTemperature = getLowerOuterLimitValue();
                AddDeltaType(DELTA_TYPE.SurfaceTemperature);
                }
            else
            {
                // Other types throw here, so the Lab/LCH checks and the Active flag below are
                // reached only on success.
                throw new NotImplementedException(attributeType.DisplayName);
            }

            // Checked after every supported attribute. Once all six L, a and b bounds are set,
            // DELTA_TYPE.Lab is appended again on each later call.
            if (this.IsLabDefined())
            {
                AddDeltaType(DELTA_TYPE.Lab);
            }

            // Same pattern for the L, C and h bounds and DELTA_TYPE.LCH.
            if (this.IsLchDefined())
            {
                AddDeltaType(DELTA_TYPE.LCH);
            }

            // Activation follows any successful write, whatever values the factories returned.
            this.Active = true;
        }

        /// <summary>
        /// Copies one JobLimit's bounds into this limit; the two indices choose which of the job
        /// limit's border values become the outer and inner bounds.
        /// </summary>
        public void SetJobLimit(JobLimit jobLimit, int passedIndex, int borderlineIndex)
        {
            // A null JobLimit leaves the limit untouched, including Active.
            if (jobLimit == null) return;

            AttributeType attributeType = jobLimit.AttributeType;

            // With passedIndex 0 and borderlineIndex 1, the outer bounds come from border value 1
            // and the inner ones from value 0. The lambdas run only when SetLimitValues calls
            // them.
            this.SetLimitValues(
                attributeType: attributeType,
                getLowerOuterLimitValue: () => new LowerOuter(jobLimit.GetLowerBorderLimitValue(borderlineIndex)),
                getLowerInnerLimitValue: () => new LowerInner(jobLimit.GetLowerBorderLimitValue(passedIndex)),
                getUpperInnerLimitValue: () => new UpperInner(jobLimit.GetUpperBorderLimitValue(passedIndex)),
                getUpperOuterLimitValue: () => new UpperOuter(jobLimit.GetUpperBorderLimitValue(borderlineIndex))
            );


        }

        /// <summary>
        /// True only when all six L, a and b outer bounds are present and not NaN; inner bounds are
        /// not considered.
        /// </summary>
        public bool IsLabDefined()
        {
            // Null is turned into NaN so a single test covers both. For example lL=-1, uL=1,
            // la=-0.5, ua=0.5, lb=-0.5 and ub=null gives false.
            if (double.IsNaN(lL ?? Double.NaN) == false &&
                double.IsNaN(uL ?? Double.NaN) == false &&
                double.IsNaN(la ?? Double.NaN) == false &&
                double.IsNaN(ua ?? Double.NaN) == false &&
                double.IsNaN(lb ?? Double.NaN) == false &&
                double.IsNaN(ub ?? Double.NaN) == false)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Same rule as IsLabDefined but over the L, C and h outer bounds; the two checks share lL
        /// and uL.
        /// </summary>
        public bool IsLchDefined()
        {
            if (double.IsNaN(lL ?? Double.NaN) == false &&
                double.IsNaN(uL ?? Double.NaN) == false &&
                double.IsNaN(lC ?? Double.NaN) == false &&
                double.IsNaN(uC ?? Double.NaN) == false &&
                double.IsNaN(lh ?? Double.NaN) == false &&
                double.IsNaN(uh ?? Double.NaN) == false)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Appends one delta type by reading LimitsOrderAsEnums, adding to a copy and writing the
        /// whole list back through the setter.
        /// </summary>
        private void AddDeltaType(DELTA_TYPE newDeltaType)
        {
            // The read includes blob-defined types and drops names that fail to parse, so the
            // write-back can change more of LimitsOrder than the one appended entry.
            var bla = LimitsOrderAsEnums.ToList();
            bla.Add(newDeltaType);
            // The setter removes breakdown-level types, so a breakdown-level newDeltaType does not
            // end up in LimitsOrder.
            LimitsOrderAsEnums = new(bla);
        }

        #endregion
    }
}

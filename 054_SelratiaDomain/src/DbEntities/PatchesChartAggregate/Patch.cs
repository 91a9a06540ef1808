/*
 * Patch is a persisted entity for one spot of a patches chart. It holds the spot's chart position,
 * target L*a*b* values, recipe string and computed characterization flags, and a lazily loaded
 * Sample that carries its measurements. Its property setters route changes through the ModelBase
 * SetValue or SetValuePersistent helpers. Recipe text written by EncodeRecipe is read back by
 * DecodeRecipeStringCmyk, and that decoding drives both MaxRecipeComponentAmount and
 * PatchCharacterizationCode. Id renewal, export uncoupling and deletion are passed on to the
 * referenced sample when one is attached.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Selratia.Domain.Abstractions;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Framework.Interfaces;
using Selratia.Spectrometer.Abstractions.Constants;
using Newtonsoft.Json;

namespace Selratia.Domain.DbEntities.PatchesChartAggregate
{
    /// <summary>
    /// In a sense the patch is a spot in the image taken within the patch.
    /// It is the spot where the measurements should be taken for the short measurement.
    /// On the other hand, it is also the resources for the long or precision measurement.
    /// Colour quality, values should be measured within the patch.
    /// </summary>
    public class Patch : ModelBase, ITimeStamp, ICloneableDetailEntity, IDeletable
    {
        #region Constructors

        public Patch() : base()
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="Patch"/> class from an artificial L*a*b* values.
        /// It creates a fake sample portraiting strictly the color defined in the L*a*b* and then ignoring the white balance.
        /// </summary>
        /// <param name="cieL">The cie l.</param>
        /// <param name="cieA">The cie a.</param>
        /// <param name="cieB">The cie b.</param>
        /// <param name="light">The light.</param>
        /// <param name="bandpassCorrected">The bandpass corrected state.</param>
        [Obsolete("Please use the factory!")]
        public Patch(double cieL, double cieA, double cieB, ILight light, BandpassCorrectedState bandpassCorrected)
            : this()
        {
            // The L*a*b* input is converted once to LabCh, and that result supplies both the
            // sample's stored coordinates and the later conversion to a preview colour; light is
            // dereferenced here, so it must not be null.
            var colorCoordLabCh = ColorCoordinateCalculator.LabChFromLab(cieL, cieA, cieB);
            // The synthetic spectrum is built for the light's illuminant, observer and format, so
            // the fake sample matches the light the caller will evaluate it under.
            OverwhiteSpectrum overWhiteSpectrum = ArtificialSpectrumCalculator.GetArtificialOverwhiteSpectrum(cieL,
                cieA, cieB, light.StdIlluminant, light.StdObserver, light.Format, bandpassCorrected);

            // The fake sample gets exactly one measurement holding the artificial over-white
            // spectrum, plus coordinates copied from the computed LabCh.
            var sample = new Sample();
            var measurement = new Measurement();
            measurement.AddOverWhiteSpectrum(overWhiteSpectrum);
            sample.AddMeasurement(measurement);
            sample.L = colorCoordLabCh.L;
            sample.a = colorCoordLabCh.a;
            sample.b = colorCoordLabCh.b;
            sample.C = colorCoordLabCh.C;
            sample.h = colorCoordLabCh.h;

            // The preview colour comes from a chain of conversions: LabCh to XYZ relative to the
            // light's white point, then to standard RGB, then to the sample's preview and this
            // patch's packed int colour.
            IColorCoordXYZxy whitePoint = ColorCoordinateCalculator.GetWhitePoint(light);
            IColorCoordXYZxy colorCoordXYZxy = ColorCoordinateCalculator.XYZxyFromLabCh(colorCoordLabCh, whitePoint);
            IColorCoordRGB colorCoordRgb = ColorCoordinateCalculator.StandardRGBFromXYZ(colorCoordXYZxy, whitePoint);
            sample.ColorPreview = ColorCoordinateCalculator.ColorPreview(colorCoordRgb);
            // This writes the backing field directly rather than going through the IntColor
            // setter.
            this.intColor = ColorCoordinateCalculator.GetIntRGB(colorCoordRgb);

            // The patch owns the new sample through a lazy reference whose entity is already set,
            // so nothing has to be loaded.
            LazySample = new LazyLoadingReference<Sample> {Entity = sample};

            this.CieL = cieL;
            this.CieA = cieA;
            this.CieB = cieB;
        }

        #endregion // Constructors

        #region Fields

        /// <summary>
        /// The logger and both calculators are resolved once through the object factory when the
        /// type initialises, and every Patch instance shares them, including the artificial-sample
        /// constructor.
        /// </summary>
        static readonly IColibriLogger Log = ObjectFactory.CreateLogger(typeof(Patch));
        static readonly IColorCoordinateCalculator ColorCoordinateCalculator = ObjectFactory.Create<IColorCoordinateCalculator>();
        static readonly IArtificialSpectrumCalculator ArtificialSpectrumCalculator = ObjectFactory.Create<IArtificialSpectrumCalculator>();

        private string name;
        private Guid patchesChartOid;
        private Guid colorQualityId;
        private int index;
        private LazyLoadingReference<Sample> lazySampleRef;
        private Guid sampleOid;

        private int xCoord;

        private int yCoord;

        private double? cieL;

        private double? cieA;

        private double? cieB;

        private string recipeString;
        private int patchCharacterization; // like cmy+gray, gray, black, white, substrate, cmyk, often cyan, magenta, yellow, cmy;
        private bool isMeasuredPatch;

        private int intColor;

        /// <summary>
        /// Both timestamps default to the UTC time at which the object is constructed.
        /// </summary>
        private DateTime creationDate = DateTime.UtcNow;

        private DateTime? modificationDate = DateTime.UtcNow;

        private string colibriUser;

        private byte[] timeStamp;

        private PatchAttributeContext attributeContext;

        #endregion // Fields

        /// <summary>
        /// Plain Euclidean distance in L*a*b* space; for example, (50,0,0) against (53,4,0) gives
        /// sqrt(9+16+0) = 5.
        /// </summary>
        private double DeltaE(double L1, double a1, double b1, double L2, double a2, double b2)
        {
            double deltaL = L1 - L2;
            double deltaA = a1 - a2;
            double deltaB = b1 - b2;
            return Math.Sqrt(deltaL * deltaL + deltaA * deltaA + deltaB * deltaB);
        }

        #region Public Properties

        [ModelProperty(PropertyAlias = "Na")]
        public string Name
        {
            get => this.name;
            set => this.SetValue(ref this.name, value, nameof(this.Name));
        }

        [ModelProperty(PropertyAlias = "PaChOi")]
        public virtual Guid PatchesChartOid
        {
            get => this.patchesChartOid;
            set => this.SetValuePersistent(ref this.patchesChartOid, value, nameof(this.PatchesChartOid));
        }

        [ModelProperty(PropertyAlias = "CoQuId")]
        [Obsolete("ColorQualityId is obsolete in new ColorQuality domain model of 2017.")]
        public virtual Guid ColorQualityId
        {
            get => this.colorQualityId;
            set => this.SetValuePersistent(ref this.colorQualityId, value, nameof(this.ColorQualityId));
        }

        [ModelProperty(PropertyAlias = "In")]
        public int Index
        {
            get => this.index;
            set => this.SetValue(ref this.index, value, nameof(this.Index));
        }

        [ModelProperty(PropertyAlias = "LaSa")]
        public virtual LazyLoadingReference<Sample> LazySample
        {
            get => this.lazySampleRef;
            set => this.SetValuePersistent(ref this.lazySampleRef, value, nameof(this.LazySample));
        }

        [ModelProperty(PropertyAlias = "SaOi")]
        public virtual Guid SampleOid
        {
            get => this.sampleOid;
            set => this.SetValuePersistent(ref this.sampleOid, value, nameof(this.SampleOid));
        }

        [ModelProperty(PropertyAlias = "XCo")]
        public int XCoord
        {
            get => this.xCoord;
            set => this.SetValuePersistent(ref this.xCoord, value, nameof(this.XCoord));
        }

        [ModelProperty(PropertyAlias = "YCo")]
        public int YCoord
        {
            get => this.yCoord;
            set => this.SetValuePersistent(ref this.yCoord, value, nameof(this.YCoord));
        }

        /// <summary>
        /// The packed integer colour followed by a semicolon; an IntColor of 16711680 yields
        /// "16711680;".
        /// </summary>
        [Transient(PropertyAlias = "CoPr")]
        public string ColorPreview => this.intColor + ";";

        [ModelProperty(PropertyAlias = "L")]
        public double? CieL
        {
            get => this.cieL;
            set => this.SetValuePersistent(ref this.cieL, value, nameof(this.CieL));
        }

        [ModelProperty(PropertyAlias = "a")]
        public double? CieA
        {
            get => this.cieA;
            set => this.SetValuePersistent(ref this.cieA, value, nameof(this.CieA));
        }

        [ModelProperty(PropertyAlias = "b")]
        public double? CieB
        {
            get => this.cieB;
            set => this.SetValuePersistent(ref this.cieB, value, nameof(this.CieB));
        }

        #region Recipe

        [ModelProperty(PropertyAlias = "ReSt")]
        public string RecipeString
        {
            get => this.recipeString;
            set => this.SetValuePersistent(ref this.recipeString, value, nameof(this.RecipeString));
        }

        public static string EncodeCmykRecipe(int cyan, int magenta, int yellow, int black)
        {
            // Each amount is zero-padded to three digits, so (100, 50, 0, 5) becomes
            // "C100M050Y000K005"; DecodeRecipeStringCmyk depends on this fixed width.
            string format = "C{0:000}M{1:000}Y{2:000}K{3:000}";
            return string.Format(format, cyan, magenta, yellow, black);
        }

        /// <summary>
        /// With isPrintIndustry set and at least four amounts, the first four are truncated to int
        /// and written as a CMYK block, and the rest follow in the generic form; otherwise every
        /// amount is written in the generic form.
        /// </summary>
        public string EncodeRecipe(IList<double> amounts, bool isPrintIndustry)
        {
            if (isPrintIndustry && amounts.Count >= 4)
            {
                // The remaining amounts go through the generic branch, so [50, 20, 0, 100, 12.5]
                // gives "C050M020Y000K100;12.50;". With exactly four amounts the remainder is
                // empty, and the result is the CMYK block plus ";".
                var remainingAmounts = amounts.Skip(4).ToList();
                return $"{EncodeCmykRecipe((int) amounts[0], (int) amounts[1], (int) amounts[2], (int) amounts[3])};{EncodeRecipe(remainingAmounts, false)}";
            }
            else
            {
                StringBuilder recipeStringBuilder = new StringBuilder();
                foreach (double amount in amounts)
                {
                    // The format uses invariant culture with two fixed decimals, so 5 becomes
                    // "5.00" and 0.5 becomes "0.50", each followed by ";".
                    recipeStringBuilder.Append(amount.ToString("####0.00", CultureInfo.InvariantCulture));
                    recipeStringBuilder.Append(";");
                }
                return recipeStringBuilder.ToString();
            }
        }

        /// <summary>
        /// Tries to decode the recipe string as a CMYK recipe, e.g. "C050M050Y000K100".
        /// </summary>
        /// <param name="c"></param>
        /// <param name="m"></param>
        /// <param name="y"></param>
        /// <param name="k"></param>
        public bool DecodeRecipeStringCmyk(out double c, out double m, out double y, out double k)
        {
            // Only a string starting with 'C' is treated as CMYK. Generic recipes start with a
            // digit, so they fall through to the zeroed false result.
            if (!string.IsNullOrEmpty(RecipeString) && RecipeString[0] == 'C')
            {
                // The amounts are read at fixed offsets 1, 5, 9 and 13, which matches the
                // three-digit layout from EncodeCmykRecipe. The non-short-circuit & runs all four
                // parses, which guarantees every out parameter is assigned before return.
                return double.TryParse(RecipeString.Substring(1, 3), out c) &
                    double.TryParse(RecipeString.Substring(5, 3), out m) &
                    double.TryParse(RecipeString.Substring(9, 3), out y)  &
                    double.TryParse(RecipeString.Substring(13, 3), out k);  
            }
            Log.DebugFormat("DecodeRecipeStringCmyk no CMYK recipe");
            c = m = y = k = 0;
            return false;
        }


        /// <summary>
        /// Maximum Recipe Component Amount.
        /// </summary>
        [Transient(PropertyAlias = "MaReCoAm")]
        public double MaxRecipeComponentAmount
        {
            get
            {
                // For "C050M020Y000K100" this returns 100, the largest of the four decoded
                // amounts.
                if (DecodeRecipeStringCmyk(out double c, out double m, out double y, out double k))
                {
                    return Math.Max(c, Math.Max(m, Math.Max(y, k)));
                }

                Log.DebugFormat("!MaxRecipeComponentAmount not valid amount! {0} {1}", this.Name, this.RecipeString);
                // NaN, not zero, marks a recipe that could not be decoded, so callers can tell it
                // apart from a real zero-ink patch.
                return double.NaN;
            }
        }
#endregion //Recipe

        /// <summary>
        /// Helper Property the Enum id is described.
        /// </summary>
        [ModelProperty(PropertyAlias = "PaCh")]
        public int PatchCharacterization
        {
            // The stored value is a bitwise OR of PATCH_CHARACTER_ENUM flags, in the form
            // PatchCharacterizationCode produces; setting it does not recompute anything from the
            // recipe.
            get => this.patchCharacterization;
            set => this.SetValuePersistent(ref this.patchCharacterization, value, nameof(this.PatchCharacterization));
        }

        /// <summary>
        /// Computes the characterization of the patch from its CMYK recipe string.
        /// </summary>
        /// <returns>Code for the decoding of the patches recipe string</returns>
        public int PatchCharacterizationCode()
        {
            // Any recipe that is not CMYK is reported only as SPOTCOLOR, with no other flags.
            if (!DecodeRecipeStringCmyk(out double c, out double m, out double y, out double k))
            {
                return (int)PATCH_CHARACTER_ENUM.SPOTCOLOR;
            }

            // Flags are OR-ed together, so a patch can carry an ink flag, PURE, FULLTONE,
            // NO_BLACK, CMY_GRAY and MIXCOLOR at the same time.
            int ret = 0;
            // A total ink of 0.01 or less counts as bare substrate. Tiny positive traces such as c
            // = 0.005 therefore set no ink flag at all.
            if (c + m + y + k <= 0.01)
            {
                ret |= (int)PATCH_CHARACTER_ENUM.SUBSTRATE;
            }
            else
            {
                if (c > 0)
                {
                    ret |= (int)PATCH_CHARACTER_ENUM.CYAN;
                    // Each ink check marks a single-ink patch with PURE when the other three inks
                    // sum to at most 0.01, and a solid single ink (at least 99.99) also with
                    // FULLTONE.
                    if (m + y + k <= 0.01)
                    {
                        ret |= (int)PATCH_CHARACTER_ENUM.PURE;
                        if (c >= 99.99)
                        {
                            ret |= (int)PATCH_CHARACTER_ENUM.FULLTONE;
                        }
                    }
                }

                if (m > 0)
                {
                    ret |= (int)PATCH_CHARACTER_ENUM.MAGENTA;
                    if (c + y + k <= 0.01)
                    {
                        ret |= (int)PATCH_CHARACTER_ENUM.PURE;
                        if (m >= 99.99)
                        {
                            ret |= (int)PATCH_CHARACTER_ENUM.FULLTONE;
                        }
                    }
                }

                if (y > 0)
                {
                    ret |= (int)PATCH_CHARACTER_ENUM.YELLOW;
                    if (c + m + k <= 0.01)
                    {
                        ret |= (int)PATCH_CHARACTER_ENUM.PURE;
                        if (y >= 99.99)
                        {
                            ret |= (int)PATCH_CHARACTER_ENUM.FULLTONE;
                        }
                    }
                }

                if (k > 0)
                {
                    ret |= (int)PATCH_CHARACTER_ENUM.BLACK; 
                    if (c + m + y <= 0.01)
                    {
                        ret |= (int)PATCH_CHARACTER_ENUM.PURE;
                        if (k >= 99.99)
                        {
                            ret |= (int)PATCH_CHARACTER_ENUM.FULLTONE;
                        }
                    }
                }
                else // K == 0  CMY
                {
                    // Every CMY-only patch with no black gets NO_BLACK, even a single CMY ink.
                    ret |= (int)PATCH_CHARACTER_ENUM.NO_BLACK;
                    // All three inks near 100 (sum at least 299.9) counts as a CMY overprint and
                    // is flagged both FULLTONE and CMY_GRAY without the balance test.
                    if (c + m + y >= 299.9)
                    {
                        ret |= (int)PATCH_CHARACTER_ENUM.FULLTONE;
                        ret |= (int)PATCH_CHARACTER_ENUM.CMY_GRAY;
                    }
                    // A single ink (PURE) is never a CMY gray, however light the tint.
                    else if ((ret & (int)PATCH_CHARACTER_ENUM.PURE) == 0)
                    {
                        double mean = ((c + m + y) / 3);
                        // The gray tolerance grows with the mean ink and is capped at 12. A mean
                        // of 0 allows 3, a mean of 43.33 allows 10, and the cap applies from a
                        // mean of about 55.7. For c=40, m=30, y=30 the mean is 33.33 and the
                        // tolerance about 8.39; every deviation (6.67, 3.33, 3.33) is within it,
                        // so the patch is CMY_GRAY.
                        double tolerance = Math.Min(12, 3 + 7 * mean / 43.33);
                        if ((Math.Abs(mean - c) < tolerance) &&
                        (Math.Abs(mean - m) < tolerance) &&
                        (Math.Abs(mean - y) < tolerance))
                        {
                            ret |= (int)PATCH_CHARACTER_ENUM.CMY_GRAY;
                        }
                    }
                }
            }

            // MIXCOLOR marks every inked patch that is not a single ink; substrate patches never get
            // it.
            if ((ret & (int)PATCH_CHARACTER_ENUM.PURE) == 0 && (ret & (int)PATCH_CHARACTER_ENUM.SUBSTRATE) == 0)
            {
                ret |= (int)PATCH_CHARACTER_ENUM.MIXCOLOR;
            }

            return ret;
        }

        /// <summary>
        /// List of patch character info for an easy info text/string, composed listing all terms <see cref="PatchCharacterization"></see>
        /// </summary>
        [Transient(PropertyAlias = "PaChSt")]
        public string PatchCharacterizationString =>
            GetPatchCharacterizationStrings();

        /// <summary>
        /// Each contained flag name is appended followed by a space, so the text ends with a
        /// trailing space. The result is empty when ContainedEnums yields nothing; the capacity
        /// given to the StringBuilder is only an initial size.
        /// </summary>
        private string GetPatchCharacterizationStrings()
        {
            // This reads the stored PatchCharacterization, not a fresh PatchCharacterizationCode()
            // result, so it shows whatever value was last assigned.
            var list = PatchCharacterisation.ContainedEnums(PatchCharacterization);
            var ret = new StringBuilder(list.Count * 5);
            foreach (PATCH_CHARACTER_ENUM val in list)
            {
                ret.Append(val.ToString() + " ");
            }
            return ret.ToString();
        }

        [ModelProperty(PropertyAlias = "IsMePa")]
        public virtual bool IsMeasuredPatch
        {
            get => this.isMeasuredPatch;
            set => this.SetValue(ref this.isMeasuredPatch, value, nameof(this.IsMeasuredPatch));
        }

        [ModelProperty(PropertyAlias = "InCo")]
        public virtual int IntColor
        {
            get => this.intColor;
            set => this.SetValue(ref this.intColor, value, nameof(this.IntColor));
        }

        [ModelProperty(PropertyAlias = "CrDa")]
        public DateTime CreationDate
        {
            get => this.creationDate;
            set => this.SetValuePersistent(ref this.creationDate, value, nameof(this.CreationDate));
        }

        [ModelProperty(PropertyAlias = "MoDa")]
        public DateTime? ModificationDate
        {
            get => this.modificationDate;
            set => this.SetValuePersistent(ref this.modificationDate, value, nameof(this.ModificationDate));
        }

        [ModelProperty(PropertyAlias = "CoUs")]
        public string ColibriUser
        {
            get => this.colibriUser;
            set => this.SetValuePersistent(ref this.colibriUser, value, nameof(this.ColibriUser));
        }


        /// <summary>
        /// The DataAnnotations Timestamp attribute marks this as the row-version concurrency value.
        /// Its setter assigns the field directly instead of going through SetValue.
        /// </summary>
        [ModelProperty(PropertyAlias = "TimSta")]
        [System.ComponentModel.DataAnnotations.Timestamp]
        public byte[] TimeStamp
        {
            get => this.timeStamp;
            set => this.timeStamp = value;
        }

        /// <summary>
        /// Not serialized to JSON nor to the UI.
        /// </summary>
        [JsonIgnore]
        [DoNotSerializeToUi]
        [Transient(PropertyAlias = "AtCo")]
        [Obsolete("No longer used.")]
        public PatchAttributeContext AttributeContext
        {
            get => this.attributeContext;
            set => this.SetValue(ref this.attributeContext, value, nameof(this.AttributeContext));
        }
        #endregion // Public Properties

        #region Additional Functionality

        public static bool HasPatchNoSpectralData(Patch patch)
        {
            // A null patch, a null lazy reference or an unloaded sample entity all count as having
            // no spectral data. Only a present sample is passed on to AbstractSample's check.
            return patch?.LazySample?.Entity == null || AbstractSample.HasSampleNoSpectralData(patch.LazySample.Entity);
        }

        /// <summary>
        /// Gets the single ink or substrate color of a patch, or null for gray and mixed colors.
        /// </summary>
        /// <param name="patch"></param>
        /// <returns></returns>
        public static PATCH_CHARACTER_ENUM? GetPatchCharacterColor(Patch patch)
        {
            return GetPatchCharacterColor(patch.PatchCharacterization);
        }
        public static PATCH_CHARACTER_ENUM? GetPatchCharacterColor(int patchPatchCharacterization)
        {
            // Gray and mixed patches return null immediately, so a colour is only ever reported
            // for single-ink or substrate characterizations.
            if (PatchCharacterisation.Is(patchPatchCharacterization, PATCH_CHARACTER_ENUM.CMY_GRAY) ||
                PatchCharacterisation.Is(patchPatchCharacterization, PATCH_CHARACTER_ENUM.MIXCOLOR))
            {
                return null;
            }

            // The stored flags are scanned and the first ink or substrate flag that ContainedEnums
            // yields is returned; flags such as PURE, FULLTONE and NO_BLACK are passed over.
            var enums = PatchCharacterisation.ContainedEnums(patchPatchCharacterization);

            PATCH_CHARACTER_ENUM? colorRet = null;
            foreach (PATCH_CHARACTER_ENUM val in enums)
            {
                switch (val)
                {
                    case PATCH_CHARACTER_ENUM.CYAN:
                    case PATCH_CHARACTER_ENUM.MAGENTA:
                    case PATCH_CHARACTER_ENUM.YELLOW:
                    case PATCH_CHARACTER_ENUM.BLACK:
                    case PATCH_CHARACTER_ENUM.SUBSTRATE:
                        colorRet = val;
                        break;
                }

               // The loop stops at the first colour found, so later colour flags in the list
               // cannot replace it.
               if (colorRet.HasValue)
               {
                    break;
               }
            }
            return colorRet;
        }

        public void CreateNewGuids(bool setTrackingStateAdded)
        {
            // The patch always gets a new sequential Oid; the tracking state changes only when the
            // caller asks for Added.
            this.Oid = Framework.SequentialGuids.SequentialGuidCreator.NewGuid();
            if (setTrackingStateAdded)
            {
                this.TrackingState = TrackingState.Added;
            }

            if (this.LazySample != null)
            {
                this.LazySample.CreateNewGuids(setTrackingStateAdded);
                // SampleOid is read only after the lazy sample has renewed its own ids, so the
                // patch's sample link follows whatever id that call leaves.
                this.SampleOid = this.LazySample.Id;
            }
        }

        /// <summary>
        /// Call Uncouple* for Export 
        /// </summary>
        public void UncoupleItemsForExport()
        {
            if (this.LazySample != null)
            {
                this.LazySample.UncoupleItemsForExport();
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents this instance.</returns>
        public override string ToString()
        {
            // Produces "Name, Index, RecipeString, Oid". A null Name or RecipeString just leaves
            // its slot empty.
            StringBuilder ret = new StringBuilder(this.Name);
            ret.Append(", ");
            ret.Append(this.Index);
            ret.Append(", ");
            ret.Append(this.RecipeString);
            ret.Append(", ");
            ret.Append(this.Oid);
            return ret.ToString();
        }

        /// <summary>
        /// Delete a <see cref="Patch"/>.
        /// </summary>
        public void SetTrackingStateToDeleted()
        {
            this.TrackingState = TrackingState.Deleted;
            // Deletion is passed on only to a sample that is already loaded; the null-conditional
            // calls skip a missing reference or entity.
            this.LazySample?.Entity?.SetTrackingStateToDeleted();
        }

        [Obsolete("No longer used.")]
        public class PatchAttributeContext
        {
            public PatchAttributeContext()
            {
            }
        }
        #endregion //// Additional Functionality

    }
}

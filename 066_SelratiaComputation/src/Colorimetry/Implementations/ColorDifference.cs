/*
 * Holds a standard/sample colour pair and exposes many colour-difference metrics, each computed on
 * first access. The constructor stores the Lab/LCh and XYZ/xy pairs, a second LCh pair and the
 * weighting parameters. It also maps illuminant and observer to a compute-side descriptor through
 * the service locator. Each metric property fills a private cache field with ??= from a static
 * calculator or helper. Grouped results such as CIE 1976, CMC, ΔE2000 and the XYZ deltas are
 * computed once and read by several scalar properties. Some values feed others: the ISO 105-A04
 * rating reads the A04 difference, and ΔGe reads the XYZ delta result.
 */
using System;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Services.Colorimetry;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Converters;
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Computation.Colorimetry.Implementations
{ public class ColorDifference : IColorDifference
    {
        /// <summary>
        /// These calculators are static and shared by every instance and thread, so they must hold
        /// no per-call state.
        /// </summary>
        private static readonly ISValueCalculator SValueCalculator = new SValueCalculator();

        // static instances, denn es sind alles rein funktionale Calculator, die nichts abspeichern koennen
        private static readonly IDeltaEEffCalculator DeltaEEffCalculator = new DeltaEEffCalculator();
        /// <summary>
        /// The A04 and A05 grey-scale calculators each get their own DeltaECalculator instance.
        /// </summary>
        private static readonly IGreyScaleIso105A04Calculator greyScaleIso105A04Calculator = new GreyScaleIso105A04Calculator(new DeltaECalculator());
        private static readonly IGreyScaleIso105A05Calculator greyScaleIso105A05Calculator = new GreyScaleIso105A05Calculator(new DeltaECalculator());
        private static readonly IDeltaE2000Calculator deltaE2000Calculator = new DeltaE2000Calculator();

        /// <summary>
        /// The nullable fields below are lazy caches. Null means "not yet computed", and a value is
        /// filled by the matching property on its first read.
        /// </summary>
        private string code;
        private readonly IlluminantObserver illuminantObserver;
        private IDeltaELabCHResult cieDeltaELabCHResult;
        private double? deltaDin6175Part2;
        private double? deltaDin6175Part2PaintOut;
        private double? greyScaleIsoResult;
        private double? stainingScaleRatingIso105A04;
        private double? greyScaleDifferenceIso105A04;
        private IFMC2Result privateFmc2;
        private IDeltaE94Result deltaE94Result;
        private IE2000Result deltaE2000Result;
        private IDeltaELabCHResult hunterDeltaELabChResult;
        private IDeltaXYZxyResult deltaXYZxyResult;
        private IDeltaGeResult deltaGeResult;
        private ICmcResult resultCmc;
        private double? sValue;

        /// <summary>Gets or sets the e94 k l.</summary>
        public double E94kL { get; protected set; }

        /// <summary>Gets or sets the e94 k c.</summary>
        public double E94kC { get; protected set; }

        /// <summary>Gets or sets the e94 k h.</summary>
        public double E94kH { get; protected set; }

        /// <summary>Gets or sets the CMC l.</summary>
        public double CmcL { get; protected set; }

        /// <summary>Gets or sets the CMC c.</summary>
        public double CmcC { get; protected set; }

        /// <summary>Gets or sets the e00 k l.</summary>
        public double E00kL { get; protected set; }

        /// <summary>Gets or sets the e00 k c.</summary>
        public double E00kC { get; protected set; }

        /// <summary>Gets or sets the e00 k h.</summary>
        public double E00kH { get; protected set; }

        /// <summary>Gets or sets the aspecular angle.</summary>
        public double AspecularAngle { get; protected set; }

        /// <summary>
        /// Each metric family has its own weighting parameters (E94, CMC, E00). The SelreRel pair
        /// is a separate LCh pair used only by the Hunter/SelreRel properties.
        /// </summary>
        internal ColorDifference(
            IColorCoordLabCh standardLabCh,
            IColorCoordLabCh sampleLabCh,
            double e94kL,
            double e94kC,
            double e94kH,
            double cmcL,
            double cmcC,
            double e00kL,
            double e00kC,
            double e00kH,
            double aspecularAngle,
            StdIlluminant illuminant,
            StdObserver observer,
            IColorCoordXYZxy standardXyz,
            IColorCoordXYZxy sampleXyz,
            IColorCoordLabCh standardSelreRelCh,
            IColorCoordLabCh sampleSelreRelCh)
        {
            StandardLabCh = standardLabCh;
            SampleLabCh = sampleLabCh;
            E94kL = e94kL;
            E94kC = e94kC;
            E94kH = e94kH;
            CmcL = cmcL;
            CmcC = cmcC;
            E00kL = e00kL;
            E00kC = e00kC;
            E00kH = e00kH;
            AspecularAngle = aspecularAngle;

            var observerResult = global::Selratia.Domain.Constants.StdIlluminantObserver.TryFromIllAndObs(illuminant, observer);
            // Construction needs ServiceLocator.ObjectFactory to be set up, because the mapper is
            // resolved here. The mapped descriptor is used only by the ToLabChDto conversions.
            illuminantObserver = ServiceLocator.ObjectFactory.Create<IStdIlluminantObserverMapper>().ToCompute(observerResult);

            Illuminant = illuminant;
            Observer = observer;
            StandardXyz = standardXyz;
            SampleXyz = sampleXyz;
            StandardSelreRelCh = standardSelreRelCh;
            SampleSelreRelCh = sampleSelreRelCh;
        }

        /// <summary>
        /// The colour code is computed once from the Lab pair and cached. A null result is not
        /// cached and is recomputed on the next read.
        /// </summary>
        public string Code => code ??= ColorDifferenceCalculator.ColorCode(StandardLabCh, SampleLabCh);

        /// <summary>
        /// These setters are protected. Reassigning the Lab pair in a subclass does not clear
        /// results that are already cached.
        /// </summary>
        public IColorCoordLabCh StandardLabCh { get; protected set; }
        public IColorCoordLabCh SampleLabCh { get; protected set; }
        public StdIlluminant Illuminant { get; }
        public StdObserver Observer { get; }
        private IColorCoordXYZxy StandardXyz { get; }
        private IColorCoordXYZxy SampleXyz { get; }
        private IColorCoordLabCh StandardSelreRelCh { get; }
        private IColorCoordLabCh SampleSelreRelCh { get; }

        /// <summary>
        /// This result is shared by dE, dL, da, db, dC and dH, so reading any of them computes all
        /// six once.
        /// </summary>
        public IDeltaELabCHResult CIEDeltaELabCHResult
            => cieDeltaELabCHResult ??= ColorDifferenceCalculator.DeltaLabCH(StandardLabCh, SampleLabCh);

        /// <summary>
        /// DeltaE according to CIE 1976 formula
        /// </summary>
        public double dE => CIEDeltaELabCHResult.DeltaE;

        public double dL => CIEDeltaELabCHResult.DeltaL;

        public double da => CIEDeltaELabCHResult.DeltaA;

        public double db => CIEDeltaELabCHResult.DeltaB;

        public double dC => CIEDeltaELabCHResult.DeltaC;

        public double dH => CIEDeltaELabCHResult.DeltaH;

        public double DeltaDIN6175_2
        {
            // If the calculator returns null, the cache stays null and the getter yields NaN, so
            // the calculation is retried on every read. The final argument false selects the
            // non-paint-out variant.
            get => (deltaDin6175Part2 ??= DeltaEEffCalculator.Calculate(
                StandardLabCh.ToLabChDto(illuminantObserver),
                SampleLabCh.ToLabChDto(illuminantObserver),
                AspecularAngle,
                false) ?? double.NaN);
            // Setting the value overrides the cache, and later reads return it without
            // calculating.
            set => deltaDin6175Part2 = value;
        }

        public double DeltaDIN6175_2_paintout
        {
            // This is the same calculation with the paint-out flag set to true. It has its own
            // cache, independent of DeltaDIN6175_2.
            get => (deltaDin6175Part2PaintOut ??= DeltaEEffCalculator.Calculate(
                StandardLabCh.ToLabChDto(illuminantObserver),
                SampleLabCh.ToLabChDto(illuminantObserver),
                AspecularAngle,
                true) ?? double.NaN);
            set => deltaDin6175Part2PaintOut = value;
        }

        public double GreyScaleISO
        {
            // The A05 difference value is converted to a rating, and only the rating is cached. A
            // null rating gives NaN and is recomputed on each read.
            get => (greyScaleIsoResult ??= greyScaleIso105A05Calculator
                .CalculateRating(greyScaleIso105A05Calculator
                    .CalculateValue(
                    StandardLabCh.ToLabChDto(illuminantObserver),
                    SampleLabCh.ToLabChDto(illuminantObserver)))
                    ?? double.NaN);
            set => greyScaleIsoResult = value;
        }

        public double StainingScaleRatingIso105A04
        {
            // The rating is built from GreyScaleDifferenceIso105A04. Setting that difference
            // before the first rating read changes the rating that gets cached.
            get => (stainingScaleRatingIso105A04 ??= greyScaleIso105A04Calculator
                .CalculateRating(GreyScaleDifferenceIso105A04)
                    ?? double.NaN);
            set => stainingScaleRatingIso105A04 = value;
        }

        public double GreyScaleDifferenceIso105A04
        {
            // Here the calculator's value is cached directly, without a NaN fallback.
            get => (greyScaleDifferenceIso105A04 ??= greyScaleIso105A04Calculator
                .CalculateValue(
                    StandardLabCh.ToLabChDto(illuminantObserver),
                    SampleLabCh.ToLabChDto(illuminantObserver)));
            set => greyScaleDifferenceIso105A04 = value;
        }

        /// <summary>
        /// FMC2 is computed from the XYZ pair, not from Lab, and the whole result object is cached.
        /// </summary>
        public double Fmc2 => (privateFmc2 ??= new FMC2Result(DeltaEFMC2Calculator.CalcFmc2(StandardXyz, SampleXyz))).DeltaFMC2;

        /// <summary>Calculates deltaE according to CIE 94 formula</summary>
        public double E94 => (deltaE94Result ??= DeltaE94Calculator.CalcE94(StandardLabCh, SampleLabCh, E94kL, E94kC, E94kH)).DeltaE94;

        /// <summary>
        /// ΔE2000 uses the mapped illuminant/observer descriptor and the E00 weights. The four
        /// E2000 properties share this single cached result.
        /// </summary>
        public IE2000Result DeltaE2000Result => deltaE2000Result ??= new E2000Result(deltaE2000Calculator.Calculate(
                StandardLabCh.ToLabChDto(illuminantObserver),
                SampleLabCh.ToLabChDto(illuminantObserver),
                E00kL,
                E00kC,
                E00kH));

        public double DeltaE2000 => DeltaE2000Result.DeltaE2000;

        /// <summary>
        /// The prime components are read from the result's Spectromagic-named fields.
        /// </summary>
        public double DeltaLprimeE2000 => DeltaE2000Result.DeltaLprimeE2000Spectromagic;

        public double DeltaCprimeE2000 => DeltaE2000Result.DeltaCprimeE2000Spectromagic;

        public double DeltaHprimeE2000 => DeltaE2000Result.DeltaHprimeE2000Spectromagic;
        /// <summary>
        /// All Hunter/SelreRel properties are computed from the second LCh pair, not from
        /// StandardLabCh and SampleLabCh.
        /// </summary>
        public IDeltaELabCHResult HunterDeltaELabChResult => hunterDeltaELabChResult ??= ColorDifferenceCalculator.DeltaLabCH(StandardSelreRelCh, SampleSelreRelCh);

        public double SelreRelDeltaE => HunterDeltaELabChResult.DeltaE;

        public double HunterDeltaL => HunterDeltaELabChResult.DeltaL;

        public double SelreRelDeltaA => HunterDeltaELabChResult.DeltaA;

        public double HunterDeltaB => HunterDeltaELabChResult.DeltaB;

        /// <summary>
        /// Example: a delta a of 3 and a delta b of 4 give sqrt(9 + 16) = 5. Both come from the
        /// same cached result.
        /// </summary>
        public double HunterDeltaAb => Math.Sqrt((SelreRelDeltaA * SelreRelDeltaA) + (HunterDeltaB * HunterDeltaB));

        public IDeltaXYZxyResult DeltaXYZxyResult => deltaXYZxyResult ??= ColorDifferenceCalculator.DeltaXYZxy(StandardXyz, SampleXyz);

        /// <summary>
        /// Reading ΔGe first computes or reuses the cached XYZ delta result, then also uses the raw
        /// XYZ pair and the illuminant.
        /// </summary>
        public IDeltaGeResult DeltaGeResult => deltaGeResult ??= ColorDifferenceCalculator.DeltaGe(DeltaXYZxyResult, StandardXyz, SampleXyz, Illuminant);

        public double DeltaX => DeltaXYZxyResult.DeltaX;

        public double DeltaY => DeltaXYZxyResult.DeltaY;

        public double DeltaZ => DeltaXYZxyResult.DeltaZ;

        public double Deltax => DeltaXYZxyResult.xDelta;

        public double Deltay => DeltaXYZxyResult.yDelta;

        /// <summary>
        /// The CMC result uses only the l and c weights. DeltaCMC and its three components share
        /// it.
        /// </summary>
        public ICmcResult ResultCmc => resultCmc ??= DeltaECmcCalculator.CalcCmc(StandardLabCh, SampleLabCh, CmcL, CmcC);

        public double DeltaCMC => ResultCmc.DeltaCMC;

        public double DeltaLcmc => ResultCmc.DeltaLcmc;

        public double DeltaCcmc => ResultCmc.DeltaCcmc;

        public double DeltaHcmc => ResultCmc.DeltaHcmc;

        /// <summary>
        /// The S value receives Illuminant and Observer directly rather than the mapped descriptor.
        /// </summary>
        public double SValue => sValue ??= SValueCalculator.Calc(StandardLabCh, SampleLabCh, Illuminant, Observer);
    }
}

/*
 * Describes viscosity units as a closed set of shared objects. Each has a VISCOSITY_UNIT key, a
 * display name read through a delegate on every access and, for some cups, six numeric parameters.
 * Each constructor call registers the instance in a static dictionary, and once all instances
 * exist an ordered snapshot of them is built, so the declaration order of these static fields
 * matters. Callers resolve units through ViscosityUnitFromInt, FromEnum (null on a miss) or
 * FromEnumOrDefault (Undefined on a miss), and list them through the two collection properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Localization.Abstractions;
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Domain.Constants
{
    public class ViscosityUnitObject
    {
        #region StaticMembers

        /// <summary>
        /// Must precede every instance field, because each constructor adds to it during static
        /// initialization; Add throws if two instances share a unit.
        /// </summary>
        private static readonly Dictionary<VISCOSITY_UNIT, ViscosityUnitObject> Dictionary = new Dictionary<VISCOSITY_UNIT, ViscosityUnitObject>();

        /// <summary>
        /// Built with the short constructor, like the next four fields, so K, C and the four range
        /// values stay 0 and AllNewViscosityUnitObjects leaves it out.
        /// </summary>
        public static readonly ViscosityUnitObject Undefined =
            new ViscosityUnitObject(VISCOSITY_UNIT.undefined, () => LiteralsResx.VISCOSITY_UNIT_undefined);

        public static readonly ViscosityUnitObject MilliPascalSecond =
            new ViscosityUnitObject(VISCOSITY_UNIT.mPas, () => LiteralsResx.VISCOSITY_UNIT_mPas);

        public static readonly ViscosityUnitObject FordCup4 =
            new ViscosityUnitObject(VISCOSITY_UNIT.Ford_Cup_4, () => LiteralsResx.VISCOSITY_UNIT_Ford_Cup_4);

        public static readonly ViscosityUnitObject DinCup4 = new ViscosityUnitObject(VISCOSITY_UNIT.DIN_Cup_4, () => LiteralsResx.VISCOSITY_UNIT_DIN_Cup_4);

        public static readonly ViscosityUnitObject ZahnCup2 =
            new ViscosityUnitObject(VISCOSITY_UNIT.Zahn_Cup_2, () => LiteralsResx.VISCOSITY_UNIT_ZAHN_Cup_2);

        /// <summary>
        /// Argument order is k, c, minSeconds, maxSeconds, minMPas, maxMpas. Here K is 0.875, C is
        /// 993, the seconds range runs from 39.9 to 61.4 and the mPas range from 10.0 to 37.6.
        /// </summary>
        public static readonly ViscosityUnitObject ZahnCupEz1 = new ViscosityUnitObject(VISCOSITY_UNIT.Zahn_Cup_EZ_1,
                                                                                        () => LiteralsResx.VISCOSITY_UNIT_ZAHN_Cup_EZ_1, 0.875, 993, 39.9,
                                                                                        61.4, 10.0, 37.6);

        public static readonly ViscosityUnitObject ZahnCupEz2 = new ViscosityUnitObject(VISCOSITY_UNIT.Zahn_Cup_EZ_2,
                                                                                        () => LiteralsResx.VISCOSITY_UNIT_ZAHN_Cup_EZ_2, 2.80, 747, 20.3,
                                                                                        62.2, 20.0, 162.2);

        public static readonly ViscosityUnitObject ZahnCupEz3 = new ViscosityUnitObject(VISCOSITY_UNIT.Zahn_Cup_EZ_3,
                                                                                        () => LiteralsResx.VISCOSITY_UNIT_ZAHN_Cup_EZ_3, 10.09, 587, 11.4,
                                                                                        61.0, 63.5, 605.9);

        public static readonly ViscosityUnitObject ZahnCupEz4 = new ViscosityUnitObject(VISCOSITY_UNIT.Zahn_Cup_EZ_4,
                                                                                        () => LiteralsResx.VISCOSITY_UNIT_ZAHN_Cup_EZ_4, 13.26, 673, 10.9,
                                                                                        62.0, 82.8, 811.3);

        public static readonly ViscosityUnitObject ZahnCupEz5 = new ViscosityUnitObject(VISCOSITY_UNIT.Zahn_Cup_EZ_5,
                                                                                        () => LiteralsResx.VISCOSITY_UNIT_ZAHN_Cup_EZ_5, 23.56, 744, 10.0,
                                                                                        59.4, 161.2, 1386.9);

        public static readonly ViscosityUnitObject ZahnCupSignature1 = new ViscosityUnitObject(VISCOSITY_UNIT.Zahn_Cup_Signature_1,
                                                                                               () => LiteralsResx.VISCOSITY_UNIT_ZAHN_Cup_Signature_1, 1.59, 1070,
                                                                                               31.0, 60.2, 14.8, 77.9);

        public static readonly ViscosityUnitObject ZahnCupSignature2 = new ViscosityUnitObject(VISCOSITY_UNIT.Zahn_Cup_Signature_2,
                                                                                               () => LiteralsResx.VISCOSITY_UNIT_ZAHN_Cup_Signature_2, 4.18, 760,
                                                                                               18.7, 60.3, 37.5, 239.5);

        public static readonly ViscosityUnitObject ZahnCupSignature3 = new ViscosityUnitObject(VISCOSITY_UNIT.Zahn_Cup_Signature_3,
                                                                                               () => LiteralsResx.VISCOSITY_UNIT_ZAHN_Cup_Signature_3, 10.23, 575,
                                                                                               11.3, 60.1, 64.7, 605.3);

        public static readonly ViscosityUnitObject ZahnCupSignature4 = new ViscosityUnitObject(VISCOSITY_UNIT.Zahn_Cup_Signature_4,
                                                                                               () => LiteralsResx.VISCOSITY_UNIT_ZAHN_Cup_Signature_4, 15.13, 545,
                                                                                               10.1, 62.6, 98.9, 938.4);

        public static readonly ViscosityUnitObject ZahnCupSignature5 = new ViscosityUnitObject(VISCOSITY_UNIT.Zahn_Cup_Signature_5,
                                                                                               () => LiteralsResx.VISCOSITY_UNIT_ZAHN_Cup_Signature_5, 27.27, 540,
                                                                                               10.3, 51.3, 228.5, 1388.4);

        /// <summary>
        /// Must stay below every instance field. It copies Dictionary.Values when this initializer
        /// runs, so an instance declared after it would be missing from the snapshot.
        /// </summary>
        private static readonly IReadOnlyCollection<ViscosityUnitObject> AllViscosityUnitObjectsOrdered =
            new List<ViscosityUnitObject>(Dictionary.Values.OrderBy(i => i.SortOrder));

        #endregion StaticMembers

        /// <summary>
        /// Stores a delegate rather than a string, so DisplayName is looked up on each access
        /// instead of being fixed at type initialization.
        /// </summary>
        private ViscosityUnitObject(VISCOSITY_UNIT unit, Func<string> displayNameDelegate)
        {
            Unit                = unit;
            DisplayNameDelegate = displayNameDelegate;
            Dictionary.Add(Unit, this);
        }

        /// <summary>
        /// Chains to the short constructor, so each instance is registered exactly once and only
        /// the numeric values are added here.
        /// </summary>
        private ViscosityUnitObject(VISCOSITY_UNIT unit, Func<string> displayNameDelegate, double k, double c, double minSeconds,
                                    double maxSeconds, double minMPas, double maxMpas) : this(unit, displayNameDelegate)
        {
            K = k;
            C = c;
            MinSeconds = minSeconds;
            MaxSeconds = maxSeconds;
            MinMpas = minMPas;
            MaxMpas = maxMpas;
        }

        #region Instance Properties

        public VISCOSITY_UNIT Unit { get; }

        private Func<string> DisplayNameDelegate { get; }

        public string DisplayName => DisplayNameDelegate.Invoke();

        public double C { get; }
        public double K { get; }
        public double MinSeconds { get; }
        public double MaxSeconds { get; }
        public double MinMpas { get; }
        public double MaxMpas { get; }


        /// <summary>
        /// Ordering key for the snapshot. Every unit uses its enum's integer value except mPas,
        /// which is given 1000 so that it sorts after any unit whose value is below that.
        /// </summary>
        public int SortOrder
        {
            get
            {
                if (Unit == VISCOSITY_UNIT.mPas)
                {
                    return 1000;
                }

                return (int) Unit;
            }
        }

        public override string ToString()
        {
            return DisplayName;
        }
        #endregion Instance Properties

        /// <summary>
        /// An int of 0 maps to MilliPascalSecond, whatever enum member 0 names. Any other int is
        /// cast, which never throws, and an int without a registered instance yields null from
        /// FromEnum.
        /// </summary>
        public static ViscosityUnitObject ViscosityUnitFromInt(int unit)
        {
            if (unit == 0)
            {
                return MilliPascalSecond;
            }

            return FromEnum((VISCOSITY_UNIT) unit);
        }

        /// <summary>
        /// Returns Undefined for both a null and an unregistered value, in cases where FromEnum
        /// would return null.
        /// </summary>
        public static ViscosityUnitObject FromEnumOrDefault(VISCOSITY_UNIT? viscosityUnit)
        {
            if (!viscosityUnit.HasValue)
            {
                return Undefined;
            }

            if (!Dictionary.TryGetValue(viscosityUnit.Value, out var vuo))
            {
                return Default();
            }

            return vuo;
        }

        public static ViscosityUnitObject Default()
        {
            return Undefined;
        }

        public static ViscosityUnitObject FromEnum(VISCOSITY_UNIT viscosityUnit)
        {
            if (!Dictionary.TryGetValue(viscosityUnit, out var vuo))
            {
                return null;
            }

            return vuo;
        }

        /// <summary>
        /// Returns the same cached, ordered snapshot on every access.
        /// </summary>
        public static IReadOnlyCollection<ViscosityUnitObject> AllViscosityUnitObjects => AllViscosityUnitObjectsOrdered;

        /// <summary>
        /// Builds a new list on each access, keeping only units whose K and C are both above zero.
        /// That is the five Zahn Cup EZ and the five Signature cups, in SortOrder order.
        /// </summary>
        public static IReadOnlyCollection<ViscosityUnitObject> AllNewViscosityUnitObjects =>
            AllViscosityUnitObjects.Where(viscosityUnitObject => viscosityUnitObject.K > 0 && viscosityUnitObject.C > 0).ToList();
    }
}

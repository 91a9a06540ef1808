/*
 * Immutable tolerance item built from upper and lower limits, a use flag and an item id. A
 * negative id at or below -10000 encodes both an illuminant reference and a delta item kind.
 */
namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz
{
    public class SmnxToleranceItem
    {
        public int ItemId { get; }
        public double UpperValue { get; }
        public double LowerValue { get; }
        public bool UseFlag { get; }

        public DeltaItemEnum DeltaItem { get; }

        public int RefToIlluminant { get; }

        /// <summary>
        /// The float limits widen to double, and any nonzero useFlag counts as true.
        /// </summary>
        public SmnxToleranceItem(int itemId, float upperValue, float lowerValue, short useFlag)
        {
            ItemId = itemId;
            if (itemId < 0)
            {
                // Cases are checked from most negative up. For example, -21002 gives
                // RefToIlluminant 2 and -1002, which is dY, and -16000 gives 1 and dE. Ids from
                // -9999 to -1, like zero and positive ids, leave RefToIlluminant at 0 and
                // DeltaItem at the enum's zero value, which is no named member.
                switch (itemId)
                {
                    case <= -10000 + -20000:
                        RefToIlluminant = 3;
                        DeltaItem = GetDeltaItem(itemId + 10000 + 20000);
                        break;
                    case <= -10000 + -10000:
                        RefToIlluminant = 2;
                        DeltaItem = GetDeltaItem(itemId + 10000 + 10000);
                        break;
                    case <= -10000 + 0:
                        RefToIlluminant = 1;
                        DeltaItem = GetDeltaItem(itemId + 10000);
                        break;
                }
            }
            UpperValue = upperValue;
            LowerValue = lowerValue;
            UseFlag = useFlag != 0;
        }

        private static DeltaItemEnum GetDeltaItem(int value)
        {
            // A remainder that matches no member, such as -1500, becomes UNKNOWN_IN_COLIBRI.
            return Enum.IsDefined(typeof(DeltaItemEnum), value) ? (DeltaItemEnum)value : DeltaItemEnum.UNKNOWN_IN_COLIBRI;
        }
        public enum DeltaItemEnum : int
        {
            dX = -1001,
            dY = -1002,
            dZ = -1003,
            dL = -1101,
            da = -1102,
            db = -1103,
            dC = -1202,
            dH = -1203,
            dE = -6000,
            dCMC = -6001,
            dE94 = -6002,
            dE00 = -6003,
            dEHunter = -6004,
            dFMC2 = -6006,
            dEDIN6175_2_c = -6301,
            dEDIN6175_2_paintout = -6302,
            UNKNOWN_IN_COLIBRI = -1,
        }
    }
}

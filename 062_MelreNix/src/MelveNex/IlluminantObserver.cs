/*
 * Holds a fixed table of sixteen named entries, each pairing a display string with a parameter
 * number from 920 to 935 in steps of one. All() fills a static list on its first call and hands
 * out an array of it on every call. ToString returns Name, so an instance shows its name wherever
 * it is turned into text.
 */
using System.Collections.Generic;

namespace MelreNix.MelveNex
{
    public class IlluminantObserver
    {
        public string Name { get; set; }
        public ushort Value { get; set; }

        // The parameter numbers of the pairs, as All() lists them.
        public const ushort IllObs_A_2 = 920;
        /// <summary>
        /// All() repeats these numbers as literals instead of using the constants, so a changed
        /// number must be changed in both places.
        /// </summary>
        public const ushort IllObs_A_10 = 921;
        public const ushort IllObs_C_2 = 922;
        public const ushort IllObs_C_10 = 923;
        public const ushort IllObs_D50_2 = 924;
        public const ushort IllObs_D50_10 = 925;
        public const ushort IllObs_D65_2 = 926;
        public const ushort IllObs_D65_10 = 927;
        public const ushort IllObs_F2_2 = 928;
        public const ushort IllObs_F2_10 = 929;
        public const ushort IllObs_F7_2 = 930;
        public const ushort IllObs_F7_10 = 931;
        public const ushort IllObs_F11_2 = 932;
        public const ushort IllObs_F11_10 = 933;
        public const ushort IllObs_F12_2 = 934;
        public const ushort IllObs_F12_10 = 935;

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Shared by all callers; it stays empty until All() first runs and then keeps the sixteen
        /// entries.
        /// </summary>
        private static readonly List<IlluminantObserver> List = new List<IlluminantObserver>();

        public static IlluminantObserver[] All()
        {
            // An empty list marks the first call, so later calls in sequence skip the adds and do
            // not append the entries again.
            if (List.Count == 0)
            {
                List.Add(new IlluminantObserver { Name = "A/2°", Value = 920 });
                List.Add(new IlluminantObserver { Name = "A/10°", Value = 921 });

                List.Add(new IlluminantObserver { Name = "C/2°", Value = 922 });
                List.Add(new IlluminantObserver { Name = "C/10°", Value = 923 });

                List.Add(new IlluminantObserver { Name = "D50/2°", Value = 924 });
                List.Add(new IlluminantObserver { Name = "D50/10°", Value = 925 });

                List.Add(new IlluminantObserver { Name = "D65/2°", Value = 926 });
                List.Add(new IlluminantObserver { Name = "D65/10°", Value = 927 });

                List.Add(new IlluminantObserver { Name = "F2/2°", Value = 928 });
                List.Add(new IlluminantObserver { Name = "F2/10°", Value = 929 });

                List.Add(new IlluminantObserver { Name = "F7/2°", Value = 930 });
                List.Add(new IlluminantObserver { Name = "F7/10°", Value = 931 });

                List.Add(new IlluminantObserver { Name = "F11/2°", Value = 932 });
                List.Add(new IlluminantObserver { Name = "F11/10°", Value = 933 });

                List.Add(new IlluminantObserver { Name = "F12/2°", Value = 934 });
                List.Add(new IlluminantObserver { Name = "F12/10°", Value = 935 });
            }
            // ToArray gives a new array per call, but its elements are the same shared objects, so
            // setting Name or Value on one changes it for later callers.
            return List.ToArray();
        }
    }
}

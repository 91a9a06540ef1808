/*
 * Fills the tolerance method list with fixed entries and looks up scale parameters by number or by
 * name. Both Scale overloads call LoadAll first when IsLoaded is false, so the scales list is
 * ready before they filter it. Both return null rather than throwing when nothing matches.
 * CreateToleranceMethode has no such guard and builds a new list each time it runs, replacing
 * whatever toleranceMethodes held.
 */
using Selratia.Biz.Datasets;
using Selratia.Spectrometer.Abstractions;
using Selratia.Spectrometer.Abstractions.OnTheWayOut;
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelreNix.MelveNex
{
    public partial class MelveNexDictionaries
    {
        /// <summary>
        /// Each entry ties an Id to a display Name, a PropName, a TagProp and a MeasureMethod, and
        /// every one has UInt16 as its TypName.
        /// </summary>
        private void CreateToleranceMethode()
        {
            toleranceMethodes = new List<DeviceParameter>();
            toleranceMethodes.Add(new DeviceParameter { Id = 900, Name = "dE*", TypName = typeof(UInt16), PropName = "dEStar", TagProp = "dEStar", MeasureMethod = MeasureMethod.dEStar });
            // Several entries share one TagProp and MeasureMethod and differ only in Id, Name and
            // PropName, so a search by TagProp can match three entries, as it does here for
            // dE_DIN_6175.
            toleranceMethodes.Add(new DeviceParameter { Id = 901, Name = "dE c", TypName = typeof(UInt16), PropName = "dEc", TagProp = "dE_DIN_6175", MeasureMethod = MeasureMethod.din6175});
            toleranceMethodes.Add(new DeviceParameter { Id = 902, Name = "dE p", TypName = typeof(UInt16), PropName = "dEp", TagProp = "dE_DIN_6175", MeasureMethod = MeasureMethod.din6175 });
            // Id 904 is added before 903, so list order is not Id order; code that works by
            // position sees this order.
            toleranceMethodes.Add(new DeviceParameter { Id = 904, Name = "dE e", TypName = typeof(UInt16), PropName = "dEe", TagProp = "dE_DIN_6175", MeasureMethod = MeasureMethod.din6175 });
            toleranceMethodes.Add(new DeviceParameter { Id = 903, Name = "dE cmc", TypName = typeof(UInt16), PropName = "dEcmc", TagProp = "dE_CMC", MeasureMethod = MeasureMethod.deCMC});
            toleranceMethodes.Add(new DeviceParameter { Id = 905, Name = "dEcGM", TypName = typeof(UInt16), PropName = "dEcGM", TagProp = "dE_GM", MeasureMethod = MeasureMethod.deGM});
            toleranceMethodes.Add(new DeviceParameter { Id = 906, Name = "dEpGM", TypName = typeof(UInt16), PropName = "dEpGM", TagProp = "dE_GM", MeasureMethod = MeasureMethod.deGM});
            toleranceMethodes.Add(new DeviceParameter { Id = 907, Name = "dEeGM", TypName = typeof(UInt16), PropName = "dEeGM", TagProp = "dE_GM", MeasureMethod = MeasureMethod.deGM});


            toleranceMethodes.Add(new DeviceParameter { Id = 908, Name = "dEStar94", TypName = typeof(UInt16), PropName = "dEStar94", TagProp = "dE_94", MeasureMethod = MeasureMethod.de94});
            toleranceMethodes.Add(new DeviceParameter { Id = 909, Name = "dEStar94e", TypName = typeof(UInt16), PropName = "dEStar94e", TagProp = "dE_94", MeasureMethod = MeasureMethod.de94 });
            toleranceMethodes.Add(new DeviceParameter { Id = 910, Name = "Dc", TypName = typeof(UInt16), PropName = "Dc", TagProp = "D_BMW", MeasureMethod = MeasureMethod.dBMW});
            toleranceMethodes.Add(new DeviceParameter { Id = 911, Name = "Dp", TypName = typeof(UInt16), PropName = "Dp", TagProp = "D_BMW", MeasureMethod=MeasureMethod.dBMW });
            toleranceMethodes.Add(new DeviceParameter { Id = 912, Name = "De", TypName = typeof(UInt16), PropName = "De", TagProp = "D_BMW", MeasureMethod = MeasureMethod.dBMW});
            toleranceMethodes.Add(new DeviceParameter { Id = 913, Name = "dEcA", TypName = typeof(UInt16), PropName = "dEcA", TagProp = "dE_AUDI", MeasureMethod = MeasureMethod.deAudi });
            toleranceMethodes.Add(new DeviceParameter { Id = 914, Name = "dEpA", TypName = typeof(UInt16), PropName = "dEpA", TagProp = "dE_AUDI", MeasureMethod = MeasureMethod.deAudi });
            toleranceMethodes.Add(new DeviceParameter { Id = 915, Name = "dEeA", TypName = typeof(UInt16), PropName = "dEeA", TagProp = "dE_AUDI", MeasureMethod = MeasureMethod.deAudi });
            toleranceMethodes.Add(new DeviceParameter { Id = 916, Name = "dEcD", TypName = typeof(UInt16), PropName = "dEcD", TagProp = "dE_DIN_mod", MeasureMethod = MeasureMethod.dDINmod });
            toleranceMethodes.Add(new DeviceParameter { Id = 917, Name = "dEpD", TypName = typeof(UInt16), PropName = "dEpD", TagProp = "dE_DIN_mod", MeasureMethod = MeasureMethod.dDINmod });
            toleranceMethodes.Add(new DeviceParameter { Id = 918, Name = "dEeD", TypName = typeof(UInt16), PropName = "dEeD", TagProp = "dE_DIN_mod", MeasureMethod = MeasureMethod.dDINmod });
            toleranceMethodes.Add(new DeviceParameter { Id = 919, Name = "dEcKia", TypName = typeof(UInt16), PropName = "dEcKia", TagProp = "dE_Kia", MeasureMethod = MeasureMethod.dKIA});
            toleranceMethodes.Add(new DeviceParameter { Id = 920, Name = "dEpKia", TypName = typeof(UInt16), PropName = "dEpKia", TagProp = "dE_Kia", MeasureMethod = MeasureMethod.dKIA});
            toleranceMethodes.Add(new DeviceParameter { Id = 921, Name = "dEeKia", TypName = typeof(UInt16), PropName = "dEeKia", TagProp = "dE_Kia", MeasureMethod = MeasureMethod.dKIA});
            toleranceMethodes.Add(new DeviceParameter { Id = 922, Name = "Daimler", TypName = typeof(UInt16), PropName = "Daimler", TagProp = "Daimler", MeasureMethod = MeasureMethod.dDaimler });
            toleranceMethodes.Add(new DeviceParameter { Id = 923, Name = "dE2000", TypName = typeof(UInt16), PropName = "dE2000", TagProp = "dE_2000", MeasureMethod = MeasureMethod.dE2000 });
            // Id 924 has no entry, because the list goes from 923 straight to 925.
            toleranceMethodes.Add(new DeviceParameter { Id = 925, Name = "dEcFord", TypName = typeof(UInt16), PropName = "dEcFord", TagProp = "dE_Ford", MeasureMethod = MeasureMethod.dEFord });
            toleranceMethodes.Add(new DeviceParameter { Id = 926, Name = "dEpFord", TypName = typeof(UInt16), PropName = "dEpFord", TagProp = "dE_Ford", MeasureMethod = MeasureMethod.dEFord });
            toleranceMethodes.Add(new DeviceParameter { Id = 927, Name = "dEeFord", TypName = typeof(UInt16), PropName = "dEeFord", TagProp = "dE_Ford", MeasureMethod = MeasureMethod.dEFord });
        }

        /// <summary>
        /// Returns the first scale whose Id equals id in list order, or null when none does; with
        /// duplicate Ids the later entries cannot be reached here.
        /// </summary>
        public DeviceScaleParameter Scale(int id)
        {
            if (!IsLoaded)
            {
                LoadAll();
            }

            // All matches are copied to a list so the empty case can be tested, which gives null
            // instead of the exception First() would throw on an empty sequence.
            IList<DeviceScaleParameter> parameters = scales.Where(a => a.Id == id).ToList();
            if (parameters.Count == 0)
            {
                return null;
            }
            return parameters.First();
        }

        /// <summary>
        /// Matches name against LongName or ShortName, ignoring case under the current culture; it
        /// tries PropName only when no entry matches either one.
        /// </summary>
        public DeviceScaleParameter Scale(string name)
        {
            if (!IsLoaded)
            {
                LoadAll();
            }

            // LongName and ShortName are tested in a single pass, so an earlier entry matching by
            // ShortName wins over a later one matching by LongName. For example, if entry 2
            // matches by ShortName and entry 5 by LongName, entry 2 is returned. Both properties
            // are called directly, so every scale needs a non-null LongName and ShortName here.
            IList<DeviceScaleParameter> parameters = scales.Where(a => a.LongName.Equals(name, StringComparison.CurrentCultureIgnoreCase) || a.ShortName.Equals(name, StringComparison.CurrentCultureIgnoreCase)).ToList();
            if (parameters.Count == 0)
            {
                // PropName is null-checked, so scales without one are passed over in this second
                // pass instead of stopping it.
                parameters = scales.Where(a => (a.PropName != null && a.PropName.Equals(name, StringComparison.CurrentCultureIgnoreCase))).ToList();
                if (parameters.Count == 0)
                {
                    return null;
                }
                return parameters.First();
            }
            return parameters.First();
        }

    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Spectrometer.Localization.Abstractions;

namespace AlraLioCi64UV
{
    /// <summary>
    /// An Immutable identifier for capable spotlight measurement
    /// </summary>
    public class MeasurementMode
    {
        /// <summary>
        /// Filled by each constructor, so it must be declared before the static instances or it
        /// would still be null when they register.
        /// </summary>
        private static readonly Dictionary<int, MeasurementMode> AllElementsDictionary = new Dictionary<int, MeasurementMode>();

        /// <summary>
        /// Every mode passes zero as its cut-off.
        /// </summary>
        public static readonly MeasurementMode Tungsten = new MeasurementMode(() => SpectroLiteralsResx.Tungsten, 0, "Tungsten", 0);
        public static readonly MeasurementMode UvD65 = new MeasurementMode(() => SpectroLiteralsResx.D65, 1, "UV_D65", 0);
        public static readonly MeasurementMode UvAdj1 = new MeasurementMode(() => SpectroLiteralsResx.UvAdj1, 2, "UV_ADJ1", 0);
        public static readonly MeasurementMode UvAdj2 = new MeasurementMode(() => SpectroLiteralsResx.UvAdj2, 3, "UV_ADJ2", 0);

        private readonly Func<string> literalDelegate;

        private MeasurementMode(Func<string> literalDelegate, int id, string xdsCode, int cutOff)
        {
            this.literalDelegate = literalDelegate;
            Id = id;
            XdsCode = xdsCode;
            CutOff = cutOff;

            // Adding a duplicate id throws during static initialization, so each instance needs a
            // distinct id.
            AllElementsDictionary.Add(Id, this);
        }

        /// <summary>
        /// Returns a new list on each call, in the dictionary's enumeration order.
        /// </summary>
        public static List<MeasurementMode> All => AllElementsDictionary.Values.ToList();

        // number stored in the user settings
        public int Id { get; }

        // value for C15
        public string XdsCode { get; }

        /// <summary>
        /// cut-off wavelength
        /// </summary>
        public int CutOff { get; }

        /// <summary>
        /// finds name of corresponding XDS XML option
        /// </summary>
        public static string CorrespondingXdsOptionName()
        {
            return "Measurement_Mode";
        }

        public override string ToString()
        {
            // The label is fetched on every call so it follows the current UI language.
            return literalDelegate.Invoke();
        }

        /// <summary>
        /// interrogate if item exists as element, otherwise, return given default on your own
        /// </summary>
        public static MeasurementMode FromIdOrDefault(int id)
        {
            // Unknown ids map to Tungsten instead of throwing, which tolerates stale values in the
            // saved settings.
            return !AllElementsDictionary.ContainsKey(id) ? Default() : AllElementsDictionary[id];
        }

        /// <summary>
        /// default element
        /// </summary>
        public static MeasurementMode Default()
        {
            return Tungsten;
        }
    }
}

/*
 * Defines three fixed flash modes as static instances, and each one adds itself to a static
 * dictionary keyed by Id from its private constructor. Id and XdsCode both equal the flash count,
 * 1, 2 or 4, and lookups fall back to Normal for any unknown id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Spectrometer.Localization.Abstractions;

namespace AlraLioCi7xxxBase
{
    public class FlashesPerMeasurementMode
    {
        /// <summary>
        /// Must stay above the instances, because static initializers run in order and the
        /// constructors Add to it. A duplicate Id would throw during type initialization.
        /// </summary>
        private static readonly Dictionary<short, FlashesPerMeasurementMode> AllElementsDictionary = new Dictionary<short, FlashesPerMeasurementMode>();

        public short Id { get; }
        public int XdsCode { get; }
        
        private readonly Func<string> literalDelegate;

        public static readonly FlashesPerMeasurementMode Single = new FlashesPerMeasurementMode(() => SpectroLiteralsResx.SingleFlash, (short)1, 1);
        public static readonly FlashesPerMeasurementMode Normal = new FlashesPerMeasurementMode(() => SpectroLiteralsResx.Normal, (short)2, 2);
        public static readonly FlashesPerMeasurementMode Precision = new FlashesPerMeasurementMode(() => SpectroLiteralsResx.Precision, (short)4, 4);

        private FlashesPerMeasurementMode(Func<string> literalDelegate, short id, int xdsCode)
        {
            this.literalDelegate = literalDelegate;
            Id = id;
            XdsCode = xdsCode;
            AllElementsDictionary.Add(Id, this);
        }

        public static List<FlashesPerMeasurementMode> CompatibleElements()
        {
            // The order follows dictionary enumeration, not flash count.
            return AllElementsDictionary.Values.ToList();
        }

        public override string ToString()
        {
            return literalDelegate();
        }

        public static FlashesPerMeasurementMode FromIdOrDefault(short id)
        {
            // For example, id 3 is not registered and gives Normal.
            if (!AllElementsDictionary.ContainsKey(id))
            {
                return Default();
            }

            return AllElementsDictionary[id];
        }
        
        public static FlashesPerMeasurementMode Default()
        {
            return Normal;
        }
    }
}

/*
 * Defines a fixed set of measurement modes, each of which registers itself under its boolean Id in
 * a shared static dictionary when its static field is built. FromIdOrDefault looks instances up by
 * Id and falls back to Reflexion when the key is missing.
 */
namespace GarleVia
{
    using System.Collections.Generic;

    public class MeasurementMode
    {
        /// <summary>
        /// Declared above the instance fields because static initializers run in textual order.
        /// Placed below them, it would still be null when the constructors call Add.
        /// </summary>
        private static readonly Dictionary<bool, MeasurementMode> AllElementsDictionary = new Dictionary<bool, MeasurementMode>();
        private readonly System.Func<string> literalDelegate;

        public bool Id { get; }

        public string SpectrumType { get; }

        public static readonly MeasurementMode Reflexion = new MeasurementMode(() => TextRes.REFLECTANCE, true, "Reflectance");
        public static readonly MeasurementMode Transmission = new MeasurementMode(() => TextRes.Transmittance, false, "Transmission");

        private MeasurementMode(System.Func<string> literalDelegate, bool id, string spectrumType)
        {
            this.literalDelegate = literalDelegate;
            this.Id = id;
            this.SpectrumType = spectrumType;
            // Dictionary.Add throws on a repeated key, so every instance needs its own Id: true is
            // Reflexion and false is Transmission.
            AllElementsDictionary.Add(this.Id, this);
        }

        public static MeasurementMode FromIdOrDefault(bool id)
        {
            return !AllElementsDictionary.ContainsKey(id) ? Default() : AllElementsDictionary[id];
        }

        /// <summary>
        /// Calls the resource delegate on each read, so the text follows the current
        /// TextRes.Culture rather than the culture at startup.
        /// </summary>
        public string DisplayName => this.literalDelegate();

        public static MeasurementMode Default()
        {
            return Reflexion;
        }
    }
}

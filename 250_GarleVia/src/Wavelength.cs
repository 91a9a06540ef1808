/*
 * Defines the supported wavelength settings, tying each integer Id to a SpectrumFormat and a
 * localized display name. Each instance registers itself in a static dictionary while its static
 * field initializes. FromIdOrDefault uses that dictionary to resolve Ids and falls back to W31 for
 * anything unregistered.
 */
namespace GarleVia
{
    using System.Collections.Generic;
    using System.Linq;

    using Selratia.Spectrometer.Abstractions.Constants;

    public class Wavelength
    {
        /// <summary>
        /// Declared before W31 and W36 so it already exists when their constructors add to it,
        /// since static initializers run in textual order.
        /// </summary>
        private static readonly Dictionary<int, Wavelength> AllElementsDictionary = new Dictionary<int, Wavelength>();
        private readonly System.Func<string> literalDelegate;

        /// <summary>
        /// The Id passed here is the lookup key, and the SpectrumFormat is what callers read after
        /// resolving an Id.
        /// </summary>
        public static readonly Wavelength W31 = new Wavelength(() => TextRes.WAVELENGTH_31, 31, SpectrumFormat.R4001031);
        public static readonly Wavelength W36 = new Wavelength(() => TextRes.WAVELENGTH_36, 36, SpectrumFormat.R3801036);

        public int Id { get; }
        public SpectrumFormat SpectrumFormat { get; }

        private Wavelength(System.Func<string> literalDelegate, int id, SpectrumFormat spectrumFormat)
        {
            this.literalDelegate = literalDelegate;
            this.Id = id;
            this.SpectrumFormat = spectrumFormat;
            AllElementsDictionary.Add(this.Id, this);
        }

        public static Wavelength FromIdOrDefault(int id)
        {
            // For example, 36 yields W36, while 40 or 0 yield W31 through Default().
            return !AllElementsDictionary.ContainsKey(id) ? Default() : AllElementsDictionary[id];
        }

        /// <summary>
        /// Returns a fresh list on each call, so callers can modify it freely.
        /// </summary>
        public static List<Wavelength> All => AllElementsDictionary.Values.ToList();

        public string DisplayName => this.literalDelegate();

        public static Wavelength Default()
        {
            return W31;
        }
    }
}

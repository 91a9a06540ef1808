/*
 * Defines the fixed set of UV filter choices, each holding a string Id, a cutoff and a localized
 * display name. Each instance registers itself in a static dictionary while its static field
 * initializes, which lets FromIdOrDefault map a device Id back to an instance and lets All list
 * them. Any unknown Id resolves to Included.
 */
namespace GarleVia
{
    using System.Collections.Generic;
    using System.Linq;

    public class UvFilter
    {
        /// <summary>
        /// These constants hold the same Ids the instances below pass to their constructors, so
        /// callers can compare raw Ids without a lookup.
        /// </summary>
        public const string IncludeId = "000";
        public const string Uv400Id = "001";
        public const string Uv420Id = "002";
        public const string Uv460Id = "003";

        /// <summary>
        /// Must be declared before the four instances, because static initializers run in textual
        /// order and each constructor adds to it.
        /// </summary>
        private static readonly Dictionary<string, UvFilter> AllElementsDictionary = new Dictionary<string, UvFilter>();
        private readonly System.Func<string> literalDelegate;

        public string Id { get; }

        public int Cutoff { get; }

        /// <summary>
        /// Included has a cutoff of 0, while the other three use their cutoffs of 400, 420 and 460.
        /// </summary>
        public static readonly UvFilter Included = new UvFilter(() => TextRes.FILTER_NONE, "000", 0);
        public static readonly UvFilter Uv400 = new UvFilter(() => TextRes.FILTER_400, "001", 400);
        public static readonly UvFilter Uv420 = new UvFilter(() => TextRes.FILTER_420, "002", 420);
        public static readonly UvFilter Uv460 = new UvFilter(() => TextRes.FILTER_460, "003", 460);

        private UvFilter(System.Func<string> literalDelegate, string id, int cutoff)
        {
            this.literalDelegate = literalDelegate;
            this.Id = id;
            this.Cutoff = cutoff;
            // Add throws on a duplicate Id, which would fail the type's static initialization.
            AllElementsDictionary.Add(this.Id, this);
        }

        public static UvFilter FromIdOrDefault(string id)
        {
            // For example, "002" gives Uv420 and "004" gives Included through Default().
            return !AllElementsDictionary.ContainsKey(id) ? Default() : AllElementsDictionary[id];
        }

        /// <summary>
        /// ToList builds a new list on each call, so changing the result does not alter the
        /// registry.
        /// </summary>
        public static List<UvFilter> All => AllElementsDictionary.Values.ToList();

        public string DisplayName => this.literalDelegate();

        public static UvFilter Default()
        {
            return Included;
        }
    }
}

/*
 * Defines the fixed set of specular settings, each registered by its string Id in a static
 * dictionary as its static field is built. Lookups map an Id back to its instance, defaulting to
 * Sce, and display names come from localized resources on every read.
 */
namespace GarleVia
{
    using System.Collections.Generic;

    public class SpecularComponent
    {
        /// <summary>
        /// Must stay above Sce and Sci, because static initializers run top to bottom and the
        /// constructors add to this dictionary.
        /// </summary>
        private static readonly Dictionary<string, SpecularComponent> AllElementsDictionary = new Dictionary<string, SpecularComponent>();
        private readonly System.Func<string> literalDelegate;

        public string Id { get; }

        public string Specular { get; }

        public static readonly SpecularComponent Sce = new SpecularComponent(() => TextRes.SPECULAR_EXCLUDED, "E", "SPEX");
        public static readonly SpecularComponent Sci = new SpecularComponent(() => TextRes.SPECULAR_INCLUDED, "I", "SPIN");

        private SpecularComponent(System.Func<string> literalDelegate, string id, string specularType)
        {
            this.literalDelegate = literalDelegate;
            this.Id = id;
            this.Specular = specularType;
            // Add throws on a duplicate Id, so a new member needs a distinct key.
            AllElementsDictionary.Add(this.Id, this);
        }

        public static SpecularComponent FromIdOrDefault(string id)
        {
            // For example, "I" yields Sci and "X" yields Sce through Default(). Matching is
            // case-sensitive, and a null id makes ContainsKey throw.
            return !AllElementsDictionary.ContainsKey(id) ? Default() : AllElementsDictionary[id];
        }

        public string DisplayName => this.literalDelegate();

        public static SpecularComponent Default()
        {
            return Sce;
        }
    }
}

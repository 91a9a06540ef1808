/*
 * Defines the fixed set of languages the application offers, each built from a language id that is
 * turned into a CultureInfo for its display name, two-letter ISO code and culture lookup. Every
 * instance registers itself in a static dictionary keyed by its id as it is constructed.
 * FromCodeOrDefault resolves free user input against that dictionary and the cultures' two-letter
 * names, falling back to English. AllLanguages returns the fourteen static instances in a fixed
 * order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Selratia.Domain.Tuples
{
    public class ColibriLanguage
    {
        private ColibriLanguage(ColibriLanguageIdentifier identifier)
        {
            ArgumentNullException.ThrowIfNull(identifier);

            Identifier = identifier;
            LanguageCode = identifier.Id;

            CultureInfo info = new CultureInfo(identifier.Id);
            Culture = new ColibriCulture(info);
            Iso639TwoLetterCode = info.TwoLetterISOLanguageName;
            // For German this gives its native name followed by " [de]".
            DisplayName = Culture.Culture.NativeName + " [" + identifier.Id + "]";

            // Registration happens inside the constructor, so a second language with an id that is
            // already present makes Dictionary.Add throw during static initialization.
            Dictionary.Add(identifier.Id, this);
        }

        /// <summary>
        /// Must stay declared above the language fields: static initializers run in text order, and
        /// every language constructor adds to this dictionary.
        /// </summary>
        private static readonly Dictionary<string, ColibriLanguage> Dictionary = new Dictionary<string, ColibriLanguage>();

        public static readonly ColibriLanguage English = new ColibriLanguage(new ColibriLanguageIdentifier("en"));
        public static readonly ColibriLanguage Czech = new ColibriLanguage(new ColibriLanguageIdentifier("cs"));
        public static readonly ColibriLanguage German = new ColibriLanguage(new ColibriLanguageIdentifier("de"));
        public static readonly ColibriLanguage Spanish = new ColibriLanguage(new ColibriLanguageIdentifier("es"));
        public static readonly ColibriLanguage French = new ColibriLanguage(new ColibriLanguageIdentifier("fr"));
        public static readonly ColibriLanguage Hungarian = new ColibriLanguage(new ColibriLanguageIdentifier("hu"));
        public static readonly ColibriLanguage Italian = new ColibriLanguage(new ColibriLanguageIdentifier("it"));
        public static readonly ColibriLanguage Japanese = new ColibriLanguage(new ColibriLanguageIdentifier("ja-jp"));
        public static readonly ColibriLanguage Polish = new ColibriLanguage(new ColibriLanguageIdentifier("pl"));
        public static readonly ColibriLanguage Portuguese = new ColibriLanguage(new ColibriLanguageIdentifier("pt"));
        public static readonly ColibriLanguage Russian = new ColibriLanguage(new ColibriLanguageIdentifier("ru"));
        public static readonly ColibriLanguage Turkish = new ColibriLanguage(new ColibriLanguageIdentifier("tr"));
        public static readonly ColibriLanguage Vietnamese = new ColibriLanguage(new ColibriLanguageIdentifier("vi-VN"));
        public static readonly ColibriLanguage Chinese = new ColibriLanguage(new ColibriLanguageIdentifier("zh-CN"));

        private ColibriLanguageIdentifier Identifier { get; }

        private ColibriCulture Culture { get; }

        public string DisplayName { get; }

        public string LanguageCode { get; }

        public string Iso639TwoLetterCode { get; }

        public override string ToString()
        {
            return Identifier.Id;
        }

        public CultureInfo GetCultureInfo()
        {
            return Culture.Culture;
        }

        public static ColibriLanguage FromCodeOrDefault(string languageCodeUserInput)
        {
            // Null, blank or one-character input goes straight to English.
            if (string.IsNullOrWhiteSpace(languageCodeUserInput) || languageCodeUserInput.Length < 2)
            {
                return Default();
            }

            // Exact id match after lowercasing, so "DE" becomes "de" and returns German.
            if (Dictionary.TryGetValue((languageCodeUserInput ?? "").ToLowerInvariant(), out var firstLngByTag))
            {
                return firstLngByTag;
            }

            // Next, the input as typed is compared with each culture's two-letter ISO name, and
            // the first match is taken.
            if (Dictionary.Values.FirstOrDefault(i => i.GetCultureInfo().TwoLetterISOLanguageName == languageCodeUserInput) is { } first)
            {
                return first;
            }

            // Last try uses only the first two characters, lowercased: "de-AT" misses both earlier
            // steps but yields "de" and so German.
            string languageCodeUserInputTwoLetters = languageCodeUserInput.Take(2).ToArray().Aggregate("", (s, c) => s + c).ToLowerInvariant();

            if (Dictionary.Values.FirstOrDefault(i => i.GetCultureInfo().TwoLetterISOLanguageName == languageCodeUserInputTwoLetters) is { } third)
            {
                return third;
            }

            // Input such as "xx" that matches nothing also falls back to English.
            return Default();
        }

        public static ColibriLanguage Default()
        {
            return English;
        }

        public static IReadOnlyCollection<ColibriLanguage> AllLanguages()
        {
            // Lists the same instances as the static fields, so a new language has to be added
            // both as a field and here.
            return [
                       English,
                       Czech,
                       German,
                       Spanish,
                       French,
                       Hungarian,
                       Italian,
                       Japanese,
                       Polish,
                       Portuguese,
                       Russian,
                       Turkish,
                       Vietnamese,
                       Chinese
                   ];
        }

        /// <summary>
        /// Private nested records, so the id and culture are only reachable through this class's
        /// members.
        /// </summary>
        private record ColibriLanguageIdentifier(string Id);
        
        private record ColibriCulture(CultureInfo Culture);
    }
}

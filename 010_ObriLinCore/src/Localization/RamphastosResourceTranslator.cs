/*
 * Replaces localization markup in text with translations from an ITranslationProvider. NormalText
 * mode first translates the bodies of script elements as JavaScript, then replaces ram-localize
 * elements and ramlocalize filter expressions. JavaScript mode translates the contents of string
 * literals by recursing into NormalText mode. Each item goes through TranslateItem, which lets the
 * injector hooks act around the provider lookup and keeps Angular expressions out of the lookup
 * text.
 */
using System;
using System.IO;
using RamphastosLogging = ObriLin.Core.Logging.RamphastosLogging;
using ObriLin.Core.CacheProvider;
using System.Text.RegularExpressions;
using ObriLin.Core.Logging;

namespace ObriLin.Core.Localization;

public static class RamphastosResourceTranslator
{
    private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(RamphastosResourceTranslator));

    /// <summary>
    /// Group 1 is the optional literal attribute, which is used as the resource key. Group 2 is the
    /// element content.
    /// </summary>
    private static readonly Regex RamLocalizeRegex =
        new Regex(
            @"<ram-localize(?:\s*literal=\""((?:.|\n)*?)\"")?>((?:.|\n)*?)<\/ram-localize>");

    private static readonly Regex RamLocalizeFilterRegex = new Regex(@"\{\{\'((?:.|\n)*?)\'\s*\|\s*ramlocalize\s*\}\}");
    private static readonly Regex ScriptRegex = new Regex(@"<script\b[^>]*>([\s\S]*?)<\/script>");
    /// <summary>
    /// Group 1 is the literal's content. The [^\\] before the closing quote keeps an escaped quote
    /// from ending the match.
    /// </summary>
    private static readonly Regex JavaScriptStringDoubleQuotes = new Regex(@"(?:\"")((?:(?:.|\n)*?)(?:[^\\])){0,1}?(?:\"")");
    private static readonly Regex JavaScriptStringQuotes = new Regex(@"(?:')((?:(?:.|\n)*?)(?:[^\\])){0,1}?(?:')");
    private static readonly Regex AngularExpressionRegex = new Regex(@"\{\{(?:.|\n)*?\}\}");

    private static TranslationInjector translationInjector = new TranslationInjector();

    public static TranslationInjector TranslationInjector
    {
        get => translationInjector;
        // A null value installs a fresh default injector, so TranslateItem never sees a null
        // injector.
        set
        {
            if (value == null)
            {
                translationInjector = new TranslationInjector();
            }
            else
            {
                translationInjector = value;
            }
        }
    }

    public static IResourceCacheProvider ResourceCacheProvider = new ResourceCacheProviderNone();

    static RamphastosResourceTranslator()
    {
        AppDomain.CurrentDomain.ProcessExit += OnProcessExit;
    }

    private static void OnProcessExit(object sender, EventArgs e)
    {
        ResourceCacheProvider.ClearCache();
    }

    public static Stream Translate(Stream stream, ITranslationProvider translationProvider, RamLocalizeParsingOptions parsingOptions = RamLocalizeParsingOptions.NormalText)
    {
        string input;
        using (StreamReader reader = new StreamReader(stream))
        {
            // Disposing the reader also closes the incoming stream; the result is always a new
            // stream.
            input = reader.ReadToEnd();
        }

        Translate(ref input, translationProvider, parsingOptions);

        return GenerateStreamFromString(input);
    }

    public static void Translate(ref string input, ITranslationProvider translationProvider, RamLocalizeParsingOptions parsingOptions = RamLocalizeParsingOptions.NormalText)
    {
        if (parsingOptions == RamLocalizeParsingOptions.JavaScript)
        {

            // Matches are taken from the text before any replacement. Replace then swaps every
            // occurrence of the literal's content in the whole input, not only the one at this
            // match.
            foreach (Match match in JavaScriptStringDoubleQuotes.Matches(input))
            {
                var toTranslate = match.Groups[1].ToString();
                if (!string.IsNullOrEmpty(toTranslate))
                {
                    // Escaped quotes are unescaped for the lookup, and quotes in the translation
                    // are escaped again. For example, the content Say \"hi\" is looked up as Say
                    // "hi".
                    toTranslate = toTranslate.Replace("\\\"", "\"");
                    RamphastosResourceTranslator.Translate(ref toTranslate, translationProvider);
                    toTranslate = toTranslate.Replace("\"", "\\\"");
                    input = input.Replace(match.Groups[1].ToString(), toTranslate);
                }
            }

            foreach (Match match in JavaScriptStringQuotes.Matches(input))
            {
                var toTranslate = match.Groups[1].ToString();
                if (!string.IsNullOrEmpty(toTranslate))
                {
                    toTranslate = toTranslate.Replace("\\\'", "\'");
                    RamphastosResourceTranslator.Translate(ref toTranslate, translationProvider);
                    toTranslate = toTranslate.Replace("\'", "\\\'");
                    input = input.Replace(match.Groups[1].ToString(), toTranslate);
                }
            }
        }
        else
        {
            // Script bodies are translated first as JavaScript. Any <ram-localize> tags left in
            // the result are renamed so the next loop does not replace them, and the last line of
            // this method restores them.
            foreach (Match match in ScriptRegex.Matches(input))
            {
                var toTranslate = match.Groups[1].ToString();
                RamphastosResourceTranslator.Translate(ref toTranslate, translationProvider,
                    RamLocalizeParsingOptions.JavaScript);
                input = input.Replace(match.Groups[1].ToString(),
                    toTranslate.Replace("<ram-localize>", "<ram-localize-inscript>"));
            }

            foreach (Match match in RamLocalizeRegex.Matches(input))
            {
                // This is empty when the literal attribute is absent, and the provider then
                // derives the key from the content.
                string key = match.Groups[1].ToString();
                string content = match.Groups[2].ToString();

                string translatedString = TranslateItem(key, content, translationProvider);
                input = input.Replace(match.Value, translatedString);
            }

            foreach (Match match in RamLocalizeFilterRegex.Matches(input))
            {
                string toTranslate = match.Groups[1].ToString();

                string translatedString = TranslateItem(String.Empty, toTranslate, translationProvider);
                input = input.Replace(match.Value, translatedString);
            }

            input = input.Replace("<ram-localize-inscript>", "<ram-localize>");
        }
    }

    /// <summary>
    /// The lookup order is the injector pre-hook, which may handle the item alone. Otherwise it is
    /// the provider with Angular expressions masked, then the post-hook when the provider returned
    /// null. The original content is the last fallback, so the result is never null.
    /// </summary>
    private static string TranslateItem(string key, string content, ITranslationProvider translationProvider)
    {
        string translatedString = null;
        bool handled = false;

        if (TranslationInjector.PreResourceReadingHandling)
        {
            translatedString = TranslationInjector.PreResourceReading(content, translationProvider.Locale, out handled);
        }

        if (!handled)
        {
            MatchCollection matchesAngularExpressions = AngularExpressionRegex.Matches(content);
            string resxEntryCandidate;
            if (matchesAngularExpressions.Count > 0)
            {
                // Masking lets one resource entry serve any expression: "Hello {{user.name}}!" is
                // looked up as "Hello {{}}!".
                resxEntryCandidate = AngularExpressionRegex.Replace(content, "{{}}");
            }
            else
            {
                resxEntryCandidate = content;
            }
            translatedString = translationProvider.GetTranslatedString(resxEntryCandidate, key);
            // A missing translation is logged only for items that carry an explicit key.
            if (translatedString == null && !String.IsNullOrEmpty(key))
            {
                Logger.Error(string.Format("Translation-provider returned null. Could not find translation for content '{0}' for locale '{1}'.", resxEntryCandidate, translationProvider.Locale));
            }

            // Each placeholder in the translation, left to right, receives the next original
            // expression, so "Hallo {{}}!" becomes "Hallo {{user.name}}!". The index moves past
            // the inserted text so it is not matched again. If the translation has fewer
            // placeholders the loop stops, and extra placeholders stay as written.
            if (translatedString != null && matchesAngularExpressions.Count > 0)
            {
                int index = 0;
                foreach (var angularExpression in matchesAngularExpressions)
                {
                    string replacement = ((Match)angularExpression).Groups[0].ToString();
                    Match placeholder = AngularExpressionRegex.Match(translatedString, index);
                    if (!placeholder.Success)
                    {
                        break;
                    }
                    translatedString = translatedString.Substring(0, placeholder.Index) + replacement +
                        translatedString.Substring(placeholder.Index + placeholder.Length);
                    index = placeholder.Index + replacement.Length;
                }
                
            }

            if (translatedString == null && TranslationInjector.PostResourceReadingHandling)
            {
                translatedString = TranslationInjector.PostResourceReading(content, translationProvider.Locale);
            }
        }

        if (translatedString == null)
        {
            translatedString = content;
        }

        return translatedString;
    }

    public static Stream GenerateStreamFromString(string s)
    {
        MemoryStream stream = new MemoryStream();
        // Disposing the writer would close the stream, so it is only flushed. The position is
        // reset so callers read from the start.
        StreamWriter writer = new StreamWriter(stream);
        writer.Write(s);
        writer.Flush();
        stream.Position = 0;
        return stream;
    }
}

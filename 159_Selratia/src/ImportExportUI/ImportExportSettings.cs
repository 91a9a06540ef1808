/*
 * Reads an import style sheet's top-level XSL params and variables into a case-insensitive
 * name-to-value map, then copies the recognized entries into UserSettings for sample, recipe or QC
 * job imports. ReadSettings does all file and XML handling; the three loaders only look up names
 * and parse values through TryEnum, TryInt and TryBool. A setting is written only when its name is
 * present and its value parses, so anything else leaves the current user setting unchanged. The
 * return value only reflects whether the map is non-empty, so a sheet whose params are all
 * unrecognized or unparsable still returns true while changing nothing.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Domain.Constants;

namespace Selratia.ImportExportUI
{
    /// <summary>
    /// Import settings carried by an import style sheet: top-level &lt;xsl:param&gt; or &lt;xsl:variable&gt;
    /// elements named ImportFormat, ImportOptions, LineSeparator, ElementSeparator, MainElements, IgnoreLines,
    /// UseFirstLine, NumberOfLines (all imports), StandardMode, AmountMode (recipes) and StandardMode, LimitMode
    /// (QC jobs), their value a quoted select="'...'" or the element's text; enum values by member name or
    /// number. The settings found are written to UserSettings' ImportSample*/ImportRecipe*/ImportQcJob*
    /// settings. Each method returns true when the style sheet carries at least one setting, false when it
    /// carries none or cannot be read (the settings then stay as they are).
    /// </summary>
    public static class ImportExportSettings
    {
        /// <summary>
        /// Only elements in this namespace count as params or variables.
        /// </summary>
        private const string XslNamespace = "http://www.w3.org/1999/XSL/Transform";

        /// <summary>
        /// For example, a sheet holding only ImportFormat with an unknown member name returns true
        /// but writes no setting.
        /// </summary>
        public static bool LoadSampleImportSettingsFromStyleSheet(string styleSheet)
        {
            Dictionary<string, string> values = ReadSettings(styleSheet);
            if (values.Count == 0) return false;

            UserSettings us = UserSettings.Instance;
            string value;
            if (TryEnum(values, "ImportFormat", out IMPORT_FORMATS format)) us.ImportSampleFormat = format;
            if (TryEnum(values, "ImportOptions", out IMPORT_OPTIONS options)) us.ImportSampleOptions = options;
            if (values.TryGetValue("LineSeparator", out value)) us.ImportSampleLineSeparator = value;
            if (values.TryGetValue("ElementSeparator", out value)) us.ImportSampleElementSeparator = value;
            if (values.TryGetValue("MainElements", out value)) us.ImportSampleMainElements = value;
            if (TryInt(values, "IgnoreLines", out int ignoreLines)) us.ImportSampleIgnoreLines = ignoreLines;
            if (TryBool(values, "UseFirstLine", out bool useFirstLine)) us.ImportSampleUseFirstLine = useFirstLine;
            if (TryInt(values, "NumberOfLines", out int numberOfLines)) us.ImportSampleNumberOfLines = numberOfLines;
            return true;
        }

        /// <summary>
        /// Same as the sample loader, plus StandardMode and AmountMode, written to the ImportRecipe
        /// settings.
        /// </summary>
        public static bool LoadRecipeImportSettingsFromStyleSheet(string styleSheet)
        {
            Dictionary<string, string> values = ReadSettings(styleSheet);
            if (values.Count == 0) return false;

            UserSettings us = UserSettings.Instance;
            string value;
            if (TryEnum(values, "ImportFormat", out IMPORT_FORMATS format)) us.ImportRecipeFormat = format;
            if (TryEnum(values, "ImportOptions", out IMPORT_OPTIONS options)) us.ImportRecipeOptions = options;
            if (values.TryGetValue("LineSeparator", out value)) us.ImportRecipeLineSeparator = value;
            if (values.TryGetValue("ElementSeparator", out value)) us.ImportRecipeElementSeparator = value;
            if (values.TryGetValue("MainElements", out value)) us.ImportRecipeMainElements = value;
            if (TryInt(values, "IgnoreLines", out int ignoreLines)) us.ImportRecipeIgnoreLines = ignoreLines;
            if (TryBool(values, "UseFirstLine", out bool useFirstLine)) us.ImportRecipeUseFirstLine = useFirstLine;
            if (TryInt(values, "NumberOfLines", out int numberOfLines)) us.ImportRecipeNumberOfLines = numberOfLines;
            if (TryEnum(values, "StandardMode", out IMPORT_STANDARD_MODE standardMode)) us.ImportRecipeStandardMode = standardMode;
            if (TryEnum(values, "AmountMode", out IMPORT_AMOUNT_MODE amountMode)) us.ImportRecipeAmountMode = amountMode;
            return true;
        }

        /// <summary>
        /// StandardMode is parsed here into the QC job's own enum, so the same text can be valid
        /// for recipes and invalid here.
        /// </summary>
        public static bool LoadQcJobImportSettingsFromStyleSheet(string styleSheet)
        {
            Dictionary<string, string> values = ReadSettings(styleSheet);
            if (values.Count == 0) return false;

            UserSettings us = UserSettings.Instance;
            string value;
            if (TryEnum(values, "ImportFormat", out IMPORT_FORMATS format)) us.ImportQcJobFormat = format;
            if (TryEnum(values, "ImportOptions", out IMPORT_OPTIONS options)) us.ImportQcJobOptions = options;
            if (values.TryGetValue("LineSeparator", out value)) us.ImportQcJobLineSeparator = value;
            if (values.TryGetValue("ElementSeparator", out value)) us.ImportQcJobElementSeparator = value;
            if (values.TryGetValue("MainElements", out value)) us.ImportQcJobMainElements = value;
            if (TryInt(values, "IgnoreLines", out int ignoreLines)) us.ImportQcJobIgnoreLines = ignoreLines;
            if (TryBool(values, "UseFirstLine", out bool useFirstLine)) us.ImportQcJobUseFirstLine = useFirstLine;
            if (TryInt(values, "NumberOfLines", out int numberOfLines)) us.ImportQcJobNumberOfLines = numberOfLines;
            if (TryEnum(values, "StandardMode", out ImportQcJobStandardMode standardMode)) us.ImportQcJobStandardMode = standardMode;
            if (TryEnum(values, "LimitMode", out ImportQcJobLimitMode limitMode)) us.ImportQcJobLimitMode = limitMode;
            return true;
        }

        /// <summary>
        /// The top-level params/variables of the style sheet by name; empty when the file is missing or is no
        /// XML.
        /// </summary>
        private static Dictionary<string, string> ReadSettings(string styleSheet)
        {
            // Ignoring case lets "importformat" or "IMPORTFORMAT" match the names the loaders look
            // up.
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // A null or empty path, or a file that does not exist, gives an empty map, so the
            // loaders return false.
            if (string.IsNullOrEmpty(styleSheet) || !System.IO.File.Exists(styleSheet)) return values;

            var document = new XmlDocument();
            try
            {
                // Only XmlException is caught; other exceptions from loading the file are not
                // handled here.
                document.Load(styleSheet);
            }
            catch (XmlException)
            {
                return values;
            }
            if (document.DocumentElement == null) return values;

            // Only direct children of the root element are read, so params declared inside
            // templates are ignored.
            foreach (XmlNode node in document.DocumentElement.ChildNodes)
            {
                if (!(node is XmlElement element) || element.NamespaceURI != XslNamespace) continue;
                if (element.LocalName != "param" && element.LocalName != "variable") continue;
                string name = element.GetAttribute("name");
                // GetAttribute gives an empty string when the attribute is absent, so elements
                // without a name are skipped.
                if (name.Length == 0) continue;

                string value;
                if (element.HasAttribute("select"))
                {
                    // Trimmed before the quote test. For example, select="';'" gives ;, select="'
                    // '" gives a single space because the inner text is not trimmed, and
                    // select="3" stays 3.
                    value = element.GetAttribute("select").Trim();
                    // A string literal select="'x'" (or "x" in double quotes) gives x; anything else is taken as
                    // written (numbers, true()/false()).
                    if (value.Length >= 2 && (value[0] == '\'' || value[0] == '"') && value[value.Length - 1] == value[0])
                        value = value.Substring(1, value.Length - 2);
                }
                else
                {
                    // InnerText is kept untrimmed, so whitespace separators survive; the number,
                    // enum and bool helpers trim for themselves.
                    value = element.InnerText;
                }
                // A duplicate name, compared without case, overwrites the earlier value, so the
                // last one in the file wins.
                values[name] = value;
            }
            return values;
        }

        private static bool TryEnum<T>(Dictionary<string, string> values, string name, out T result) where T : struct
        {
            result = default(T);
            string value;
            // Parses without regard to case and accepts member names or numbers; a numeric string
            // parses even when no member has that value.
            return values.TryGetValue(name, out value) && Enum.TryParse(value.Trim(), true, out result);
        }

        private static bool TryInt(Dictionary<string, string> values, string name, out int result)
        {
            result = 0;
            string value;
            // For example, "3" gives 3, while "true()" or "3.0" fail and leave the setting
            // untouched.
            return values.TryGetValue(name, out value) && int.TryParse(value.Trim(), out result);
        }

        private static bool TryBool(Dictionary<string, string> values, string name, out bool result)
        {
            result = false;
            string value;
            if (!values.TryGetValue(name, out value)) return false;
            // After trimming and lowercasing, "TRUE()" and "True" are accepted. Any other text,
            // such as "yes", returns false, so the setting is not written.
            value = value.Trim().ToLowerInvariant();
            if (value == "true()" || value == "true" || value == "1") { result = true; return true; }
            if (value == "false()" || value == "false" || value == "0") { result = false; return true; }
            return false;
        }
    }
}

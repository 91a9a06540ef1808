/*
 * Expands placeholder tags in a name or path template held in a StringBuilder. Plain tags of the
 * exact form "<Key>" are swapped for text by ReplaceKeyValue. Other tags may carry comma-separated
 * arguments, such as "<L-Value,F1,0.5>", "<Date,yyyy>" or "<StandardFolder,1,2>". These are found
 * by their begin text and rewritten from the '<' through the next '>' by ReplaceValue,
 * ReplaceDate, ReplacePath or ReplaceIfLess. The wrapper methods loop while the begin text is
 * still present, consuming the first remaining tag on each pass, and the folder tags are resolved
 * through the repositories. The builder is edited in place, and the methods that return a
 * StringBuilder return that same instance.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Framework;
using Selratia.Framework.Architecture;
using Selratia.Startup.Common.Abstractions;

namespace Selratia.Services.StringUtils;

public class PathBuilderService : IPathBuilderService
{
    private readonly IColibriLoggerSingleton logger;
    private readonly IFolderRepository folderRepository;
    private readonly IUtcService utcService;
    private readonly ISampleRepository sampleRepository;

    #region Tags

    /// <summary>
    /// Each begin text leaves out the closing '&gt;' so that arguments can follow a comma, as in
    /// "&lt;L-Value,F1&gt;". The ordinal search for it also matches the bare "&lt;L-Value&gt;".
    /// </summary>
    private const string LValueTagBegin = "<L-Value";
    private const string AValueTagBegin = "<A-Value";
    private const string BValueTagBegin = "<B-Value";
    private const string CValueTagBegin = "<C-Value";
    private const string HValueTagBegin = "<H-Value";

    /// <summary>
    /// "&lt;CurrentDate" does not contain "&lt;Date", so ReplaceDate handles the two prefixes in
    /// separate loops.
    /// </summary>
    private const string DateTagBegin = "<Date";
    private const string CurrentDateTagBegin = "<CurrentDate";
    private const string StandardFolderTagBegin = "<StandardFolder";
    private const string TemplateFolderTagBegin = "<TemplateFolder";

    #endregion

    public PathBuilderService(IColibriLoggerSingleton logger, IFolderRepository folderRepository, ISampleRepository sampleRepository, IUtcService utcService)
    {
        this.logger = logger;
        this.folderRepository = folderRepository;
        this.sampleRepository = sampleRepository;
        this.utcService = utcService;
    }

    /// <summary>
    /// Used by the binder, standard, template and colorant-set replacements so that an inserted
    /// name cannot add folder levels.
    /// </summary>
    public string EscapeChars(string input)
    {
        // '/' is used to separate folders, therefore escape
        input = input.Replace('/', '-');
        return input;
    }

    /// <summary>
    /// Both kinds of tag receive the same dateTime. Each pass rewrites the first remaining tag and
    /// removes its begin text, so each loop ends once no such tag is left.
    /// </summary>
    public void ReplaceDate(StringBuilder name, DateTime dateTime, IAppType appType)
    {
        while ((name.ToString()).IndexOf(DateTagBegin, StringComparison.Ordinal) != -1)
        {
            ReplaceDate(name, (name.ToString()).IndexOf(DateTagBegin, StringComparison.Ordinal), dateTime, appType);
        }
        while ((name.ToString()).IndexOf(CurrentDateTagBegin, StringComparison.Ordinal) != -1)
        {
            ReplaceDate(name, (name.ToString()).IndexOf(CurrentDateTagBegin, StringComparison.Ordinal), dateTime, appType);
        }
    }

    /// <summary>
    /// startIndex must point at the tag's '&lt;'. For "x&lt;Date,yyyy-MM&gt;y" with startIndex 1,
    /// the format is "yyyy-MM" (the text between the comma and the '&gt;'). The 14-character tag is
    /// removed and the adjusted date in that pattern is inserted between x and y.
    /// </summary>
    public void ReplaceDate(StringBuilder name, int startIndex, DateTime value, IAppType appType)
    {
        Check.ArgumentNullCheck(name, nameof(name), nameof(ReplaceDate));
        Check.ArgumentNullCheck(value, nameof(value), nameof(ReplaceDate));
        Check.ArgumentNullCheck(appType, nameof(appType), nameof(ReplaceDate));
        string stringToCheckAgainst = name.ToString();
        // Without a '>', the tag is taken to run to the end of the builder.
        int formatEndIndex = stringToCheckAgainst.IndexOf('>', startIndex);
        if (formatEndIndex == -1)
        {
            formatEndIndex = name.Length - 1;
        }

        int formatBeginIndex = stringToCheckAgainst.IndexOf(',', startIndex);
        string formatString;
        // A comma found after the '>' belongs to later text, so the short date pattern "d" is
        // used. Formatting uses the current culture.
        if (formatBeginIndex == -1 || formatBeginIndex > formatEndIndex)
        {
            formatString = "d";
        }
        else
        {
            formatString = stringToCheckAgainst.Substring(formatBeginIndex + 1, formatEndIndex - formatBeginIndex - 1);
        }
        name.Remove(startIndex, formatEndIndex - startIndex + 1);
        DateTime adjustedDateTime = utcService.GetAdjustedDateTime(value, appType);
        string formatted = adjustedDateTime.ToString(formatString);
        name.Insert(startIndex, formatted);
    }

    /// <summary>
    /// Splits at the last '/': "a/b/c" gives path "a/b" and name "c", and "a/" gives path "a" and
    /// an empty name. Text without a '/' becomes the whole name, with an empty path.
    /// </summary>
    public void SplitPathAndName(string recipePathAndName, out string recipePath, out string recipeName)
    {
        if (string.IsNullOrEmpty(recipePathAndName))
        {
            recipePath = "";
            recipeName = "";
            return;
        }
        int lastSlashPos = recipePathAndName.LastIndexOf('/');
        recipePath = string.Empty;
        if (lastSlashPos == -1 && lastSlashPos < recipePathAndName.Length - 1)
        {
            recipeName = recipePathAndName;
        }
        else
        {
            recipeName = recipePathAndName.Substring(lastSlashPos + 1);
            recipePath = recipePathAndName.Substring(0, lastSlashPos);
        }
    }

    /// <summary>
    /// Evaluates a conditional tag whose arguments sit in parentheses, (key;number;then;else),
    /// starting at the '&lt;' at startIndex. If the named Lab/LCh value is less than the number,
    /// the whole tag is replaced by the then-text; otherwise it is replaced by the else-text, or by
    /// nothing if there is no else. Example: "(L;50;dark;light)" with L = 42.1 gives "dark".
    /// </summary>
    public StringBuilder ReplaceIfLess(StringBuilder name, int startIndex, IColorCoordLabCh labCh)
    {
        string stringToCheckAgainst = name.ToString();
        int bracketOpen = -1;
        int bracketClose = -1;
        int semicolonPos1 = -1;
        int semicolonPos2 = -1;
        int semicolonPos3 = -1;
        // Depth counter of '<' minus '>', so delimiters inside nested tags (such as a date tag in
        // the then-text) are ignored. The switch runs before the counter changes, so a nested
        // tag's own closing '>' is seen while the depth is still 1 and does not end the scan.
        int bracketCount = 0;
        int formatEndIndex = -1;
        string stringToReplaceWith = "";
        for (int i = startIndex + 1; i < stringToCheckAgainst.Length && formatEndIndex == -1; i++)
        {
            char curChar = stringToCheckAgainst[i];
            if (bracketCount == 0)
            {
                switch (curChar)
                {
                    // Each '(' or ')' found at depth 0 overwrites the previous position, so the
                    // last pair before the end is used.
                    case '(':
                        bracketOpen = i;
                        break;
                    case ')':
                        bracketClose = i;
                        break;
                    case '>':
                        // Scanning stops after this point, so the first top-level '>' is used as
                        // the end.
                        formatEndIndex = i;
                        break;
                    case ';':
                        // Only the first three top-level semicolons are recorded, so a fourth
                        // stays part of the else-text.
                        if (semicolonPos1 == -1)
                        {
                            semicolonPos1 = i;
                        }
                        else if (semicolonPos2 == -1)
                        {
                            semicolonPos2 = i;
                        }
                        else if (semicolonPos3 == -1)
                        {
                            semicolonPos3 = i;
                        }
                        break;
                }
            }

            if (curChar == '<')
            {
                bracketCount++;
            }

            if (curChar == '>')
            {
                bracketCount--;
            }
        }
        // Requires a '(' before a ')' and two semicolons in order. Any other input logs a warning,
        // and the tag is replaced by an empty string.
        if (bracketOpen != -1 && bracketClose != -1 && bracketClose > bracketOpen && semicolonPos1 != -1 && semicolonPos2 != -1 && semicolonPos2 > semicolonPos1)
        {
            // Tags are: First value, Operator, Second value, Then, Else
            // The else tag is optional
            string keyValueOne = stringToCheckAgainst.Substring(bracketOpen + 1, semicolonPos1 - bracketOpen - 1);
            string stringToCompareToSecond = stringToCheckAgainst.Substring(semicolonPos1 + 1, semicolonPos2 - semicolonPos1 - 1);
            string replaceOnTruePostfix;
            string replaceOnFalsePostfix = "";
            // Without a third semicolon, the then-text runs up to the ')' and the else-text stays
            // empty.
            if (semicolonPos3 == -1)
            {
                replaceOnTruePostfix = stringToCheckAgainst.Substring(semicolonPos2 + 1, bracketClose - semicolonPos2 - 1);
            }
            else
            {
                replaceOnTruePostfix = stringToCheckAgainst.Substring(semicolonPos2 + 1, semicolonPos3 - semicolonPos2 - 1);
                replaceOnFalsePostfix = stringToCheckAgainst.Substring(semicolonPos3 + 1, bracketClose - semicolonPos3 - 1);
            }
            double firstValue;
            // Keys are matched case-sensitively: L, a, b, C and h. Any other key throws before the
            // builder is changed.
            switch (keyValueOne)
            {
                case "L":
                    firstValue = (labCh.L);
                    break;
                case "a":
                    firstValue = (labCh.a);
                    break;
                case "b":
                    firstValue = (labCh.b);
                    break;
                case "C":
                    firstValue = (labCh.C);
                    break;
                case "h":
                    firstValue = (labCh.h);
                    break;
                default:
                    throw new ApplicationException($"Unable to find the given key '{keyValueOne}' in the sample.");
            }
            // double.Parse uses the current culture, so the decimal separator of the threshold
            // follows it. A non-numeric threshold throws.
            double secondValue = double.Parse(stringToCompareToSecond);
            bool isLess = firstValue < secondValue;
            stringToReplaceWith = isLess ? replaceOnTruePostfix : replaceOnFalsePostfix;
        }
        else
        {
            logger.WarnFormat("Invalid input for 'If-Less': {0}. Invalid number of '<', '>', '(', ')' or ';'.", name);
        }
        // With no top-level '>', the tag is taken to run to the end of the builder.
        if (formatEndIndex == -1)
        {
            formatEndIndex = name.Length - 1;
        }
        name.Remove(startIndex, formatEndIndex - startIndex + 1);
        name.Insert(startIndex, stringToReplaceWith);

        return name;
    }

    /// <summary>
    /// This wrapper and the ones below up to the job id each replace one fixed "&lt;Key&gt;" tag
    /// with the given text. The text is not escaped or trimmed, unlike the binder and name
    /// replacements further down.
    /// </summary>
    public void ReplaceGroup(StringBuilder name, string userGroupName)
    {
        ReplaceKeyValue(name, "Group", userGroupName);
    }

    public void ReplaceUser(StringBuilder name, string? userName)
    {
        ReplaceKeyValue(name, "User", userName);
    }

    public void ReplaceBrandId(StringBuilder name, string brandId)
    {
        ReplaceKeyValue(name, "BrandID", brandId);
    }

    public void ReplaceBrandName(StringBuilder name, string brandName)
    {
        ReplaceKeyValue(name, "BrandName", brandName);
    }

    public void ReplaceSubBrandId(StringBuilder name, string subBrandId)
    {
        ReplaceKeyValue(name, "SubBrandID", subBrandId);
    }

    public void ReplaceSubBrandName(StringBuilder name, string subBrandName)
    {
        ReplaceKeyValue(name, "SubBrandName", subBrandName);
    }

    public void ReplaceSkuId(StringBuilder name, string skuId)
    {
        ReplaceKeyValue(name, "SKUID", skuId);
    }

    public void ReplaceSkuName(StringBuilder name, string skuName)
    {
        ReplaceKeyValue(name, "SKUName", skuName);
    }

    public void ReplaceJobId(StringBuilder name, string jobId)
    {
        ReplaceKeyValue(name, "JobID", jobId);
    }

    /// <summary>
    /// StringBuilder.Replace swaps every occurrence in one pass, and the loop rescans while the tag
    /// is still present. A null value removes the tag.
    /// </summary>
    public void ReplaceKeyValue(StringBuilder name, string key, string? value)
    {
        string tag = GenerateTag(key);
        while (ContainsTag(name, tag))
        {
            name.Replace(tag, value);
        }
    }

    /// <summary>
    /// Matches only the exact "&lt;key&gt;" form, so a tag with arguments such as "&lt;key,x&gt;"
    /// is not found.
    /// </summary>
    public bool ContainsKey(StringBuilder name, string key)
    {
        string tag = GenerateTag(key);
        return ContainsTag(name, tag);
    }

    private static bool ContainsTag(StringBuilder name, string tag)
    {
        return !((name.ToString()).IndexOf(tag, StringComparison.Ordinal) == -1);
    }

    private static string GenerateTag(string key)
    {
        return "<" + key + ">";
    }

    /// <summary>
    /// Properties whose display value is null or empty are skipped, so their tags stay in the text.
    /// The key for each tag is built from the dictionary key by SavePathSchemaKeywords and then
    /// wrapped in angle brackets by ReplaceKeyValue.
    /// </summary>
    public void ReplaceCustomProperties(StringBuilder name, IReadOnlyDictionary<string, CustomPropertyReadOnlyModel?> customPropertiesAsString)
    {
        foreach (var (propertyType, customProperty) in customPropertiesAsString)
        {
            if (string.IsNullOrEmpty(customProperty?.DisplayValue))
            {
                logger.DebugFormat("Property '{0}' is empty and cannot be replaced.", propertyType);
                continue;
            }

            var tag = SavePathSchemaKeywords.GetCustomPropertyKey(propertyType);
            ReplaceKeyValue(name, tag, customProperty.DisplayValue ?? "");
        }
    }

    /// <summary>
    /// Passes double.MaxValue as the cap, so only a value that reaches double.MaxValue is turned
    /// into 0.
    /// </summary>
    public StringBuilder ReplaceValue(StringBuilder name, int startIndex, double value)
    {
        return ReplaceValue(name, startIndex, value, double.MaxValue);
    }

    /// <summary>
    /// A null value becomes NaN, which survives the rounding and is written as the NaN text instead
    /// of throwing.
    /// </summary>
    public StringBuilder ReplaceValue(StringBuilder name, int startIndex, double? value)
    {
        return ReplaceValue(name, startIndex, value ?? double.NaN, double.MaxValue);
    }

    /// <summary>
    /// Rewrites the numeric tag at startIndex, in the form "&lt;Name&gt;", "&lt;Name,format&gt;" or
    /// "&lt;Name,format,step&gt;". Without a comma, the value is rounded half away from zero to a
    /// whole number and written in the invariant culture, so 52.5 gives "53". With a format, the
    /// value is rounded to the nearest multiple of step (default 1) and formatted in the current
    /// culture. For example, 52.37 with "F1,0.5" gives 52.37/0.5 = 104.74, which rounds to 105,
    /// times 0.5 = 52.5, written as "52.5".
    /// </summary>
    public StringBuilder ReplaceValue(StringBuilder name, int startIndex, double value, double maxValue)
    {
        string stringToCheckAgainst = name.ToString();
        int formatEndIndex = stringToCheckAgainst.IndexOf('>', startIndex);
        if (formatEndIndex == -1)
        {
            formatEndIndex = name.Length - 1;
        }

        int formatBeginIndex = stringToCheckAgainst.IndexOf(',', startIndex);
        string valueAsString;
        if (formatBeginIndex == -1 || formatBeginIndex > formatEndIndex)
        {
            valueAsString = Math.Round(value, MidpointRounding.AwayFromZero).ToString(CultureInfo.InvariantCulture);
        }
        else
        {
            string formatString;
            double roundToFactor = 1;

            // A second comma before the '>' separates the format from the step. A step that cannot
            // be parsed keeps the default of 1.
            int seccondPossibleFormatBeginIndex = stringToCheckAgainst.IndexOf(',', formatBeginIndex + 1);
            if (seccondPossibleFormatBeginIndex == -1 || seccondPossibleFormatBeginIndex > formatEndIndex)
            {
                formatString = stringToCheckAgainst.Substring(formatBeginIndex + 1, formatEndIndex - formatBeginIndex - 1);
            }
            else
            {
                formatString = stringToCheckAgainst.Substring(formatBeginIndex + 1, seccondPossibleFormatBeginIndex - formatBeginIndex - 1);

                var originalRoundToFactor = stringToCheckAgainst.Substring(seccondPossibleFormatBeginIndex + 1, formatEndIndex - seccondPossibleFormatBeginIndex - 1);

                if (FloatingPointExtensions.TryParseInvariant(originalRoundToFactor, out double parsedRoundToFactor))
                {
                    roundToFactor = parsedRoundToFactor;
                }
            }

            value = Math.Round(value / roundToFactor, MidpointRounding.AwayFromZero) * roundToFactor;

            // Applied after rounding and only when a format is given. With the hue cap of 360, a
            // value of 359.7 with step 1 rounds to 360 and is written as 0.
            if (value >= maxValue)
            {
                value = 0;
            }

            valueAsString = value.ToString(formatString);
        }

        // Removes the tag from '<' through '>' inclusive and inserts the text at the same index.
        name.Remove(startIndex, formatEndIndex - startIndex + 1);
        name.Insert(startIndex, valueAsString);

        return name;
    }

    /// <summary>
    /// Rewrites a folder tag at startIndex with all or part of path. Without a comma, the path is
    /// inserted unchanged. Otherwise the path is split on '/' with empty segments dropped; the
    /// arguments give a start segment and an optional count, and the chosen segments are rejoined
    /// with '/'. With "A/B/C/D", ",1,2" gives "B/C" and ",-1" gives "D", because a negative start
    /// counts from the end. ",3,-2" gives "B/C", because a negative count takes that many segments
    /// ending just before the start.
    /// </summary>
    public StringBuilder ReplacePath(StringBuilder name, int startIndex, string path)
    {
        string stringToCheckAgainst = name.ToString();
        int formatEndIndex = stringToCheckAgainst.IndexOf('>', startIndex);
        if (formatEndIndex == -1)
        {
            formatEndIndex = name.Length - 1;
        }

        // Split it by '/'
        // first index is used to get the start
        // second is used to get the end
        int formatBeginIndex = stringToCheckAgainst.IndexOf(',', startIndex);
        string valueAsString;
        if (formatBeginIndex == -1 || formatBeginIndex > formatEndIndex)
        {
            valueAsString = path;
        }
        else
        {
            int firstIndex;
            int count = int.MaxValue;
            int seccondPossibleFormatBeginIndex = stringToCheckAgainst.IndexOf(',', formatBeginIndex + 1);
            if (seccondPossibleFormatBeginIndex == -1 || seccondPossibleFormatBeginIndex > formatEndIndex)
            {
                // A start that cannot be parsed falls back to 0 with no limit. The whole path is
                // then rejoined, which drops leading, trailing and doubled slashes.
                try
                {
                    firstIndex = int.Parse(stringToCheckAgainst.Substring(formatBeginIndex + 1, formatEndIndex - formatBeginIndex - 1).Trim());
                }
                catch (Exception)
                {
                    firstIndex = 0;
                }
            }
            else
            {
                try
                {
                    firstIndex = int.Parse(stringToCheckAgainst.Substring(formatBeginIndex + 1, seccondPossibleFormatBeginIndex - formatBeginIndex - 1).Trim());
                    count = int.Parse(stringToCheckAgainst.Substring(seccondPossibleFormatBeginIndex + 1, formatEndIndex - seccondPossibleFormatBeginIndex - 1).Trim());
                }
                catch (Exception)
                {
                    // If either argument cannot be parsed, both fall back, so the whole path is
                    // used.
                    firstIndex = 0;
                    count = int.MaxValue;
                }
            }

            string[] splits = path.Split(['/'], StringSplitOptions.RemoveEmptyEntries);

            if (firstIndex < 0)
            {
                firstIndex = splits.Length + firstIndex;
            }

            if (count < 0)
            {
                firstIndex += count;
                count = -count;
            }

            // Clamped to the range 0 to the number of segments, so a start out of range yields an
            // empty string instead of throwing.
            firstIndex = Math.Max(0, firstIndex);
            firstIndex = Math.Min(splits.Length, firstIndex);

            StringBuilder resultBuilder = new StringBuilder(80);
            for (int i = firstIndex; i < splits.Length && count > 0; count--, i++)
            {
                resultBuilder.Append(splits[i]);
                resultBuilder.Append('/');
            }
            // Removes the '/' appended after the last segment.
            if (resultBuilder.Length > 0)
            {
                resultBuilder.Length = resultBuilder.Length - 1;
            }

            valueAsString = resultBuilder.ToString();
        }

        name.Remove(startIndex, formatEndIndex - startIndex + 1);
        name.Insert(startIndex, valueAsString);

        return name;
    }

    /// <summary>
    /// Any "&lt;Number" text makes this convert nameable.Name to an int, replace "&lt;Number&gt;",
    /// log a warning and then throw NotImplementedException. The loop body therefore runs at most
    /// once.
    /// </summary>
    public void NumberNoLongerSupported(INameable nameable, StringBuilder name)
    {
        while ((name.ToString()).IndexOf("<Number", StringComparison.Ordinal) != -1)
        {
            logger.Warn("<Number> is no longer supported.");

            int number = Convert.ToInt32(nameable.Name);
            name.Replace("<Number>", number.ToString(CultureInfo.InvariantCulture));
            throw new NotImplementedException("Tag '<Number>' is no longer supported.");
        }
    }

    public void ReplaceBinder(StringBuilder name, string binderName)
    {
        ReplaceKeyValue(name, "Binder", EscapeChars(binderName).Trim());
    }

    /// <summary>
    /// Each of the L, a, b and C wrappers rewrites every tag with its begin text, one per pass at
    /// the first occurrence, with no cap.
    /// </summary>
    public StringBuilder ReplaceLValue(StringBuilder name, double? standardSampleL)
    {
        while ((name.ToString()).IndexOf(LValueTagBegin, StringComparison.Ordinal) != -1)
        {
            name = ReplaceValue(name, (name.ToString()).IndexOf(LValueTagBegin, StringComparison.Ordinal), standardSampleL);
        }
        return name;
    }

    public StringBuilder ReplaceAValue(StringBuilder name, double? standardSampleA)
    {
        while ((name.ToString()).IndexOf(AValueTagBegin, StringComparison.Ordinal) != -1)
        {
            name = ReplaceValue(name, (name.ToString()).IndexOf(AValueTagBegin, StringComparison.Ordinal), standardSampleA);
        }
        return name;
    }

    public StringBuilder ReplaceBValue(StringBuilder name, double? standardSampleB)
    {
        while ((name.ToString()).IndexOf(BValueTagBegin, StringComparison.Ordinal) != -1)
        {
            name = ReplaceValue(name, (name.ToString()).IndexOf(BValueTagBegin, StringComparison.Ordinal), standardSampleB);
        }
        return name;
    }

    public StringBuilder ReplaceCValue(StringBuilder name, double? standardSampleC)
    {
        while ((name.ToString()).IndexOf(CValueTagBegin, StringComparison.Ordinal) != -1)
        {
            name = ReplaceValue(name, (name.ToString()).IndexOf(CValueTagBegin, StringComparison.Ordinal), standardSampleC);
        }
        return name;
    }

    public StringBuilder ReplaceHValue(StringBuilder name, double? standardSampleH)
    {
        // Hue is capped at 360, so with a format a value that rounds up to a full turn is written
        // as 0. For example, 359.6 with "F0" gives 0.
        double sampleH = standardSampleH ?? double.NaN;
        while ((name.ToString()).IndexOf(HValueTagBegin, StringComparison.Ordinal) != -1)
        {
            name = ReplaceValue(name, (name.ToString()).IndexOf(HValueTagBegin, StringComparison.Ordinal), sampleH, 360.0);
        }
        return name;
    }

    public void ReplaceStandardName(StringBuilder name, string standardSampleName)
    {
        // A null name leaves the tags in the text.
        if (standardSampleName == null)
        {
            return;
        }
        ReplaceKeyValue(name, "Standard", EscapeChars(standardSampleName).Trim());
    }

    public void ReplaceTemplateName(StringBuilder name, string templateName)
    {
        if (templateName == null)
        {
            return;
        }
        ReplaceKeyValue(name, "Template", EscapeChars(templateName).Trim());
    }

    public void ReplaceColorantSetName(StringBuilder name, string? colorantSetName)
    {
        if (string.IsNullOrEmpty(colorantSetName))
        {
            // Don't throw an exception here since a sample might not have been colored yet.
            return;
        }
        ReplaceKeyValue(name, "ColorantSet", EscapeChars(colorantSetName).Trim());
    }

    /// <summary>
    /// Rewrites only the first template-folder tag. startIndex comes from IndexOf, so the caller is
    /// expected to have confirmed that the tag is present, as ReplaceTemplateFolderPathAsync does.
    /// </summary>
    public StringBuilder ReplaceTemplateFolderPath(StringBuilder name, string templateFolderPath)
    {
        if (templateFolderPath == null)
        {
            return name;
        }
        name = ReplacePath(name, (name.ToString()).IndexOf(TemplateFolderTagBegin, StringComparison.Ordinal), templateFolderPath);
        return name;
    }

    public StringBuilder ReplaceStandardFolderPath(StringBuilder name, string folderOfSample)
    {
        if (folderOfSample == null)
        {
            return name;
        }
        name = ReplacePath(name, (name.ToString()).IndexOf(StandardFolderTagBegin, StringComparison.Ordinal), folderOfSample);
        return name;
    }

    /// <summary>
    /// Looks up the standard sample's folder on each pass and replaces one tag per pass. A failed
    /// lookup inserts "&lt;???&gt;", which contains no "&lt;StandardFolder", so the loop still
    /// ends. With no sample id the loop stops at once and the tags stay in the text.
    /// </summary>
    public async Task ReplaceStandardFolderPathAsync(Guid? standardSampleOid, StringBuilder name, CancellationToken cancellationToken)
    {
        while ((name.ToString()).IndexOf(StandardFolderTagBegin, StringComparison.Ordinal) != -1)
        {
            if (standardSampleOid == null)
            {
                break;
            }
            var (wasSuccessful, folderOfSample) = await folderRepository.TryGetFolderPathOfSampleAsync(sampleRepository, logger, standardSampleOid.Value, cancellationToken).ConfigureAwait(false);
            string folderOfSampleString = wasSuccessful ? folderOfSample : "<???>";
            name = ReplaceStandardFolderPath(name, folderOfSampleString);
        }
    }

    /// <summary>
    /// Without a folder id it logs a warning and leaves all tags in place. Otherwise it fetches the
    /// folder path on each pass, lets the repository strip the leading slash, and replaces one tag
    /// per pass.
    /// </summary>
    public async Task ReplaceTemplateFolderPathAsync(Guid? folderOid, StringBuilder name, CancellationToken cancellationToken)
    {
        if (folderOid == null)
        {
            logger.WarnFormat("No '{0}' set in '{1}'.", nameof(folderOid), nameof(ReplaceTemplateFolderPathAsync));
            return;
        }
        while ((name.ToString()).IndexOf(TemplateFolderTagBegin, StringComparison.Ordinal) != -1)
        {
            string s = await folderRepository.GetFolderPathAsync(folderOid.Value, cancellationToken).ConfigureAwait(false);

            name = ReplaceTemplateFolderPath(name, folderRepository.RemoveLeadingSlash(s));
        }
    }
}

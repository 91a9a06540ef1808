/*
 * Defines a fixed catalogue of report data field kinds, each pairing an enumeration value with a
 * display name and a placement compatibility. Each instance adds itself to a shared static
 * dictionary when it is constructed, so the static fields below fill the catalogue during type
 * initialization. Lookups by enumeration go through that dictionary and fall back to Empty. Three
 * properties filter the dictionary into new int-keyed name maps for header/footer and content
 * placement. Display names of the color-quality fields pass through the white-label service before
 * they are stored.
 */
using System.Collections.Generic;

using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;

public class ReportTemplateDataFieldType
{
    private static readonly Selratia.Framework.DependencyInjection.IObjectFactory Factory = ServiceLocator.ObjectFactory;
    /// <summary>
    /// Static initializers run in textual order, so Factory and this service must be set before the
    /// ColorQuality field initializers call Whiten. If these lines moved below those fields, the
    /// service would still be null when Whiten is called.
    /// </summary>
    private static readonly IWhiteLabelService WhiteLabelService = Factory.Create<IWhiteLabelService>();
    /// <summary>
    /// Registry filled by the constructor. It is declared before every instance field, so it
    /// already exists when those initializers run. Declared later, it would still be null and the
    /// first Add would throw. It is not synchronized, and entries are only added during
    /// construction.
    /// </summary>
    private static readonly Dictionary<ReportTemplateDataFieldEnumeration, ReportTemplateDataFieldType> Dictionary = new();

    /// <summary>
    /// Registers the new instance under its enumeration value, so the key must be unique. A second
    /// instance for the same value makes Dictionary.Add throw ArgumentException. During type
    /// initialization that surfaces as a TypeInitializationException for the whole class.
    /// </summary>
    public ReportTemplateDataFieldType(ReportTemplateDataFieldEnumeration dataFieldEnumeration, string displayName,
                                       ReportTemplateDataFieldCompatibilityEnumeration compatibility)
    {
        DataFieldEnumeration = dataFieldEnumeration;
        DisplayName = displayName;
        Compatibility = compatibility;
        Dictionary.Add(dataFieldEnumeration, this);
    }

    public ReportTemplateDataFieldEnumeration DataFieldEnumeration { get; }
    public string DisplayName { get; }
    /// <summary>
    /// Private, so callers see compatibility only through the three filtered properties below.
    /// </summary>
    private ReportTemplateDataFieldCompatibilityEnumeration Compatibility { get; }

    /// <summary>
    /// Also the fallback that GetReportTemplateDataFieldTypeByEnum returns for unregistered values.
    /// </summary>
    public static readonly ReportTemplateDataFieldType Empty
        = new(ReportTemplateDataFieldEnumeration.Empty, LiteralsResx.EmptyString, ReportTemplateDataFieldCompatibilityEnumeration.HeaderOrFooter);

    public static readonly ReportTemplateDataFieldType Text
        = new(ReportTemplateDataFieldEnumeration.Text, LiteralsResx.Text, ReportTemplateDataFieldCompatibilityEnumeration.HeaderOrFooter);

    public static readonly ReportTemplateDataFieldType Image
        = new(ReportTemplateDataFieldEnumeration.Image, LiteralsResx.IMAGE, ReportTemplateDataFieldCompatibilityEnumeration.HeaderOrFooter);

    public static readonly ReportTemplateDataFieldType Date = new(ReportTemplateDataFieldEnumeration.Date, LiteralsResx.DATE,
                                                                  ReportTemplateDataFieldCompatibilityEnumeration.HeaderOrFooterOrContent);

    public static readonly ReportTemplateDataFieldType DateTime =
        new(ReportTemplateDataFieldEnumeration.DateTime, LiteralsResx.DateTime,
            ReportTemplateDataFieldCompatibilityEnumeration.HeaderOrFooterOrContent);

    public static readonly ReportTemplateDataFieldType Page
        = new(ReportTemplateDataFieldEnumeration.Page, LiteralsResx.NoOfPages, ReportTemplateDataFieldCompatibilityEnumeration.HeaderOrFooter);

    public static readonly ReportTemplateDataFieldType PageXofY =
        new(ReportTemplateDataFieldEnumeration.PageXofY, LiteralsResx.PageXofY, ReportTemplateDataFieldCompatibilityEnumeration.HeaderOrFooter);

    /// <summary>
    /// The white-labelled name is computed once here and stored. DisplayName does not call Whiten
    /// again on later reads.
    /// </summary>
    public static readonly ReportTemplateDataFieldType ColorQualityName =
        new(ReportTemplateDataFieldEnumeration.ColorQualityName, WhiteLabelService.Whiten(LiteralsResx.ColorQualityName),
            ReportTemplateDataFieldCompatibilityEnumeration.HeaderOrFooterOrContent);

    public static readonly ReportTemplateDataFieldType ColorQualityComment =
        new(ReportTemplateDataFieldEnumeration.ColorQualityComment, WhiteLabelService.Whiten(LiteralsResx.ColorQualityComment),
            ReportTemplateDataFieldCompatibilityEnumeration.HeaderOrFooterOrContent);

    public static readonly ReportTemplateDataFieldType ColorQualityScore =
        new(ReportTemplateDataFieldEnumeration.ColorQualityScore, WhiteLabelService.Whiten(LiteralsResx.ColorQualityScore),
            ReportTemplateDataFieldCompatibilityEnumeration.HeaderOrFooterOrContent);

    public static readonly ReportTemplateDataFieldType ColorQualityPassedFailed =
        new(ReportTemplateDataFieldEnumeration.ColorQualityPassedFailed, WhiteLabelService.Whiten(LiteralsResx.ColorQualityPassedFailed),
            ReportTemplateDataFieldCompatibilityEnumeration.HeaderOrFooterOrContent);

    public static readonly ReportTemplateDataFieldType ColorQualityUser =
        new(ReportTemplateDataFieldEnumeration.ColorQualityUser, WhiteLabelService.Whiten(LiteralsResx.ColorQualityUser),
            ReportTemplateDataFieldCompatibilityEnumeration.HeaderOrFooterOrContent);

    public static readonly ReportTemplateDataFieldType ColorQualityFolderPath =
        new(ReportTemplateDataFieldEnumeration.ColorQualityFolderPath, WhiteLabelService.Whiten(LiteralsResx.ColorQualityFolderPath),
            ReportTemplateDataFieldCompatibilityEnumeration.HeaderOrFooterOrContent);

    /// <summary>
    /// Never returns null. A value with no registered instance, such as an enumeration member added
    /// without a matching field here, yields Empty.
    /// </summary>
    public static ReportTemplateDataFieldType GetReportTemplateDataFieldTypeByEnum(ReportTemplateDataFieldEnumeration dataFieldEnumeration)
    {
        if (!Dictionary.TryGetValue(dataFieldEnumeration, out ReportTemplateDataFieldType? dataFieldType))
        {
            return Empty;
        }

        return dataFieldType;
    }

    /// <summary>
    /// Builds a new map on every read, keyed by the enumeration's integer value. Both compatibility
    /// values that include header or footer pass. Every field declared here uses one of those two
    /// values, so this currently returns the whole catalogue, Empty included.
    /// </summary>
    public static Dictionary<int, string> AllHeaderFooterDataFields
    {
        get
        {
            Dictionary<int, string> dictionary = new Dictionary<int, string>();
            foreach (KeyValuePair<ReportTemplateDataFieldEnumeration, ReportTemplateDataFieldType> pair in Dictionary)
            {
                if ((pair.Value.Compatibility == ReportTemplateDataFieldCompatibilityEnumeration.HeaderOrFooter)
                    || (pair.Value.Compatibility == ReportTemplateDataFieldCompatibilityEnumeration.HeaderOrFooterOrContent))
                {
                    dictionary.Add((int) pair.Key, pair.Value.DisplayName);
                }
            }

            return dictionary;
        }
    }
    
    /// <summary>
    /// Only HeaderOrFooter passes. Empty, Text, Image, Page and PageXofY appear, while Date,
    /// DateTime and the ColorQuality fields are left out.
    /// </summary>
    public static Dictionary<int, string> AllHeaderFooterOnlyDataFields
    {
        get
        {
            Dictionary<int, string> dictionary = new Dictionary<int, string>();
            foreach (KeyValuePair<ReportTemplateDataFieldEnumeration, ReportTemplateDataFieldType> pair in Dictionary)
            {
                if (pair.Value.Compatibility == ReportTemplateDataFieldCompatibilityEnumeration.HeaderOrFooter)
                {
                    dictionary.Add((int) pair.Key, pair.Value.DisplayName);
                }
            }

            return dictionary;
        }
    }
    
    /// <summary>
    /// Uses != instead of listing values, so any compatibility other than HeaderOrFooter counts as
    /// content-compatible. With the fields above, this yields Date, DateTime and the six
    /// ColorQuality fields.
    /// </summary>
    public static Dictionary<int, string> AllContentCompatibleDataFields
    {
        get
        {
            Dictionary<int, string> dictionary = new Dictionary<int, string>();
            foreach (KeyValuePair<ReportTemplateDataFieldEnumeration, ReportTemplateDataFieldType> pair in Dictionary)
            {
                if (pair.Value.Compatibility != ReportTemplateDataFieldCompatibilityEnumeration.HeaderOrFooter)
                {
                    dictionary.Add((int) pair.Key, pair.Value.DisplayName);
                }
            }

            return dictionary;
        }
    }
}

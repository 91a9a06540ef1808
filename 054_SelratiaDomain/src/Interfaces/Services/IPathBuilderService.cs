using System.Text;

using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Fills placeholders in name and path templates held in a StringBuilder; most methods edit it in
/// place.
/// </summary>
public interface IPathBuilderService
{
    /// <summary>
    /// Escapes characters in the input; the rules are left to the implementation.
    /// </summary>
    string EscapeChars(string input);
    /// <summary>
    /// The first overload starts replacing at startIndex, the second works on the whole builder;
    /// the app type may change the date format.
    /// </summary>
    void ReplaceDate(StringBuilder name, int startIndex, DateTime value, Selratia.Startup.Common.Abstractions.IAppType appType);
    void ReplaceDate(StringBuilder name, DateTime dateTime, Selratia.Startup.Common.Abstractions.IAppType appType);
    /// <summary>
    /// Splits a combined recipe path and name into the two out values.
    /// </summary>
    void SplitPathAndName(string recipePathAndName, out string recipePath, out string recipeName);
    /// <summary>
    /// Methods that return a StringBuilder may hand back the same instance; always use the returned
    /// one.
    /// </summary>
    StringBuilder ReplaceIfLess(StringBuilder name, int startIndex, IColorCoordLabCh labCh);
    void ReplaceGroup(StringBuilder name, string userGroupName);
    void ReplaceUser(StringBuilder name, string userName);

    void ReplaceBrandId(StringBuilder name, string brandId);
    void ReplaceBrandName(StringBuilder name, string brandName);
    void ReplaceSubBrandId(StringBuilder name, string subBrandId);
    void ReplaceSubBrandName(StringBuilder name, string subBrandName);
    void ReplaceSkuId(StringBuilder name, string skuId);
    void ReplaceSkuName(StringBuilder name, string skuName);

    void ReplaceJobId(StringBuilder name, string jobId);

    /// <summary>
    /// Generic form of the ReplaceX methods above, with a caller-supplied key.
    /// </summary>
    void ReplaceKeyValue(StringBuilder name, string key, string value);

    StringBuilder ReplaceValue(StringBuilder name, int startIndex, double value);

    /// <summary>
    /// The nullable overload covers missing values; how null is rendered is left to the
    /// implementation.
    /// </summary>
    StringBuilder ReplaceValue(StringBuilder name, int startIndex, double? value);

    /// <summary>
    /// maxValue caps the written value, for example 120 with a maximum of 100 is written as 100.
    /// </summary>
    StringBuilder ReplaceValue(StringBuilder name, int startIndex, double value, double maxValue);
    StringBuilder ReplacePath(StringBuilder name, int startIndex, string path);

    /// <summary>
    /// Replaces everything that begins with "#" is identified as old/obsolete and must be removed from the target <paramref name="name"/>.
    /// </summary>
    /// <param name="nameable">The element for which <paramref name="name"/> is created.MUST NOT be null.</param>
    /// <param name="name">The <see cref="StringBuilder"></see> to work on. Must not be null.</param>
    void NumberNoLongerSupported(INameable nameable, StringBuilder name);

    void ReplaceBinder(StringBuilder name, string binderName);

    /// <summary>
    /// The L, a, b, C and h values come from the standard sample and may be null when it has none.
    /// </summary>
    StringBuilder ReplaceLValue(StringBuilder name,
        double? standardSampleL);

    StringBuilder ReplaceAValue(StringBuilder name,
        double? standardSampleA);

    StringBuilder ReplaceBValue(StringBuilder name,
        double? standardSampleB);

    StringBuilder ReplaceCValue(StringBuilder name,
        double? standardSampleC);

    StringBuilder ReplaceHValue(StringBuilder name,
        double? standardSampleH);

    /// <summary>
    /// These fill standard, template and colorant set names from the values given.
    /// </summary>
    void ReplaceStandardName(StringBuilder name,
        string standardSampleName);

    void ReplaceTemplateName(StringBuilder name,
        string templateName);

    void ReplaceColorantSetName(StringBuilder name,
       string colorantSetName);

    /// <summary>
    /// The synchronous folder overloads take a path already resolved; the async ones look it up
    /// from an oid.
    /// </summary>
    StringBuilder ReplaceTemplateFolderPath(StringBuilder name,
        string templateFolderPath);

    StringBuilder ReplaceStandardFolderPath(StringBuilder name,
        string folderOfSample);

    /// <summary>
    /// Replaces the standard folder path in the name builder with the folder path obtained from the given standard sample Oid asynchronously.
    /// </summary>
    /// <param name="standardSampleOid">The Oid of the standard sample.</param>
    /// <param name="name">The string builder containing the name to be modified.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task ReplaceStandardFolderPathAsync(Guid? standardSampleOid, StringBuilder name, CancellationToken cancellationToken);

    /// <summary>
    /// Replaces the template folder path in the name builder with the folder path obtained from the given folder Oid asynchronously.
    /// </summary>
    /// <param name="folderOid">The Oid of the template folder.</param>
    /// <param name="name">The string builder containing the name to be modified.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task ReplaceTemplateFolderPathAsync(Guid? folderOid, StringBuilder name, CancellationToken cancellationToken);

    /// <summary>
    /// Use this to skip lookup work when the template has no such key.
    /// </summary>
    bool ContainsKey(StringBuilder name, string key);
    /// <summary>
    /// Keys are custom property ids, and values are their read-only models.
    /// </summary>
    void ReplaceCustomProperties(StringBuilder name, IReadOnlyDictionary<string, Selratia.CustomProperties.Abstractions.PublishedLanguage.CustomPropertyReadOnlyModel> customPropertiesAsString);
}

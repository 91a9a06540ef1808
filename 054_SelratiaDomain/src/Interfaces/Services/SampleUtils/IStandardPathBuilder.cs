using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Domain.Interfaces.Services.SampleUtils;

/// <summary>
/// Every method takes the destination folder and the save path schema as plain strings, and ct
/// defaults to a token that never cancels. A failed Try call yields false with an empty string, not
/// null, so test Item1 first. Only the two Try methods take a folder type.
/// CanGenerateValidPathAndNameAsync is the check to make before they run.
/// </summary>
public interface IStandardPathBuilder
{
  /// <returns>A <see cref="Tuple{TFirst,TSecond}"/> where the first item is the success and the second item the
  ///          generated full path or name. If the name could not be generated, the name is an empty string.</returns>
  Task<Tuple<bool, string>> TrySetNameFromSavePathSchemaAsync(
    Standard standard,
    string destinationFolderPath,
    string savePathSchema,
    FolderType folderType,
    CancellationToken ct = default);

  /// <returns>A <see cref="Tuple{TFirst,TSecond}"/> where the first item is the success and the second item the
  ///          generated full path or name. If the name could not be generated, the name is an empty string.</returns>
  Task<Tuple<bool, string>> TryCreateAndSetFolderFromSavePathSchemaAsync(
    Standard standard,
    string destinationFolderPath,
    string savePathSchema,
    FolderType folderType,
    CancellationToken ct = default);

  /// <remarks>
  /// This returns true when the identifiers of the <paramref name="standard"/> can be substituted. Since
  /// all identifiers that are supported always should be substituted, we can be sure to generate a valid path
  /// with all identifiers eg. after adding them.
  /// </remarks>
  Task<bool> CanGenerateValidPathAndNameAsync(
    Standard standard,
    string destinationFolderPath,
    string savePathSchema,
    CancellationToken ct = default);

  /// <returns>A string that is the path of the provided <paramref name="standard"/> but with all unknown
  ///          identifiers removed</returns>
  /// <remarks>
  /// While generating the full path, it can happen that some identifiers can not be substituted. Usually this
  /// cloud be because some identifiers are unknown this method will fallback to use the fallback identifier
  /// provider, but also then some identifiers can not be substituted e.g. generation parameters.
  /// </remarks>
  Task<string> GetPathAndNameAsync(
    Standard standard,
    string destinationFolderPath,
    string savePathSchema,
    CancellationToken ct = default);
}

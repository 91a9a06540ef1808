using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Interfaces.Services.Job;

/// <summary>
/// Only the color quality and, for the Try methods, the folder type are passed. Unlike
/// IStandardPathBuilder, there is no destination folder or schema string. A failed Try call yields
/// false with an empty string, not null, so test Item1 before using Item2.
/// CanGenerateValidPathAndNameAsync is the check to make before the Try calls.
/// </summary>
public interface IJobPathBuilder
{
  /// <returns>A <see cref="Tuple{TFirst,TSecond}"/> where the first item is the success and the second item the
  ///          generated full path or name. If the name could not be generated, the name is an empty string.</returns>
  Task<Tuple<bool, string>> TrySetNameFromSavePathSchemaAsync(
    ColorQuality colorQuality,
    FolderType folderType,
    CancellationToken cancellationToken);

  /// <returns>A <see cref="Tuple{TFirst,TSecond}"/> where the first item is the success and the second item the
  ///          generated full path or name. If the name could not be generated, the name is an empty string.</returns>
  Task<Tuple<bool, string>> TryCreateAndSetFolderFromSavePathSchemaAsync(
    ColorQuality colorQuality,
    FolderType folderType,
    CancellationToken cancellationToken);

  /// <remarks>
  /// This returns true when the identifiers of the <paramref name="colorQuality"/> can be substituted. Since
  /// all identifiers that are supported always should be substituted, we can be sure to generate a valid path
  /// with all identifiers eg. after adding them.
  /// </remarks>
  Task<bool> CanGenerateValidPathAndNameAsync(
    ColorQuality colorQuality,
    CancellationToken cancellationToken);

  /// <remarks>
  /// While generating the full path, it can happen that some identifiers can not be substituted. Usually this
  /// cloud be because some identifiers are unknown this method will fallback to use the fallback identifier
  /// provider, but also then some identifiers can not be substituted e.g. generation parameters.
  /// </remarks>
  /// <returns>A string that is the path of the provided <paramref name="colorQuality"/> but with all unknown
  ///          identifiers removed</returns>
  Task<string> GetPathAndNameAsync(
    ColorQuality colorQuality,
    CancellationToken cancellationToken);
}

namespace ObriLin.Core.Notification;

/// <summary>
/// Service class to provide special meta-information for events that occur for IDictionaries.
/// </summary>
public static class IndexerArgumentHelper
{
  /// <summary>
  /// Return a string in the form of the format below.
  /// </summary>
  /// <example>DictionaryName[KeyName]</example>
  public static string CreateIndexerPropertyName(string dictionaryName, string keyName) => $"{dictionaryName}[{keyName}]";
}

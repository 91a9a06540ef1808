/*
 * Turns a custom property filter string such as "color|red,size|10" into key/value search
 * parameters, one per comma-separated pair.
 */
using Selratia.Library.Backend.Adapters.Entities.Parameters;

namespace Selratia.Library.Backend.Adapters.Facades;

public static class CustomPropertiesStringParser
{
  private const char PropertySeparator = ',';

  private const char KeyValueSeparator = '|';

  public static IList<PropertySearchParameter> Parse(string customPropertiesQueryString)
  {
    IList<PropertySearchParameter> propertyParameters = new List<PropertySearchParameter>();
    // Null, empty or whitespace input means no property filters rather than an error.
    if(string.IsNullOrWhiteSpace(customPropertiesQueryString))
    {
      return propertyParameters;
    }

    var propertiesStrings = customPropertiesQueryString.Split(PropertySeparator);
    foreach(var propertyString in propertiesStrings)
    {
      var keyAndValue = propertyString.Split(KeyValueSeparator);
      // Each entry needs exactly one '|', so "a|b|c", "a", or the empty entry left by a trailing
      // comma in "a|b," all throw.
      if(keyAndValue.Length != 2)
      {
        throw new ArgumentException("Wrong CustomPropertiesQueryString format");
      }

      // Keys and values are not trimmed, so " color|red" keeps the leading space in its key.
      if(string.IsNullOrWhiteSpace(keyAndValue[0]) || string.IsNullOrWhiteSpace(keyAndValue[1]))
      {
        throw new ArgumentException("CustomPropertiesQueryString has empty key or value");
      }

      var param = new PropertySearchParameter(keyAndValue[0], keyAndValue[1]);
      propertyParameters.Add(param);
    }
    
    return propertyParameters;
  }
}

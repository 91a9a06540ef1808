// ReSharper disable UnusedAutoPropertyAccessor.Global

namespace Selratia.Services.Hub.Util.Abstractions.FromColibriDtos
{
  /// <summary>
  /// Immutable pair of a property type id and its value; both are strings, so any typed value
  /// arrives as text.
  /// </summary>
  public class ColibriPropertyDto
  {
    public ColibriPropertyDto(string propertyTypeId, string value)
    {
      PropertyTypeId = propertyTypeId;
      Value = value;
    }

    public string PropertyTypeId { get; }
    public string Value { get; }
  }
}

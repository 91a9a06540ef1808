/*
 * Mutable record of one custom property: its id, display name, display value and property type id,
 * all set by the constructor and changeable afterwards.
 */
namespace Selratia.Specify.Domain.Models.StandardsAggregate;

public class CustomProperty
{
   public CustomProperty(Guid oid, string displayName, string displayValue, string propertyTypeId)
   {
      Oid = oid;
      DisplayName = displayName;
      DisplayValue = displayValue;
      PropertyTypeId = propertyTypeId;
   }

   public Guid Oid { get; set; }

   public string DisplayName { get; set; }

   public string DisplayValue { get; set; }

   public string PropertyTypeId { get; set; }
}

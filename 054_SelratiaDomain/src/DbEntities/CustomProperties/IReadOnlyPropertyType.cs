/*
 * Custom property type exposing its string id and display label.
 */
namespace Selratia.Domain.DbEntities.CustomProperties;

public interface IReadOnlyPropertyType
{
    string GetPropertyTypeId();
    string GetDisplayLabel();
}

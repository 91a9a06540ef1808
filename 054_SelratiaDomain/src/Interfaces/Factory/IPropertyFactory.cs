/*
 * Builds Property entities from a type id or a PropertyType entity. It can also clone from either
 * of two input shapes or return a bare instance.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.DbEntities.CustomProperties;

namespace Selratia.Domain.Interfaces.Factory;

public interface IPropertyFactory : IEntityFactoryBase<Property>
{
    Property Create(
        string propertyTypeId,
        string propertyValue,
        bool isChecked
    );

    /// <summary>
    /// Unlike the id-based overload, this one also takes a record Oid and an optional
    /// recordSequence that defaults to null.
    /// </summary>
    Property Create(
        PropertyType propertyType,
        string propertyValue,
        bool isChecked,
        Guid recordOid,
        int? recordSequence = null);

    Property Clone(IReadOnlyPropertyValuesCommon property);
    Property Clone(CustomPropertyReadWriteModel property);
    Property CreateProperty();
}

/*
 * Declares how a CustomAttribute is built: from an existing one, or from a name, a formula string,
 * and a data type and attribute type from CustomAttributeEnums.
 */
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface ICustomAttributeFactory : IEntityFactoryBase<CustomAttribute>
    {
        CustomAttribute Create(CustomAttribute customAttribute);
        CustomAttribute Create(string name, string formula, CustomAttributeEnums.CustomAttributeDataTypeEnum dataType, CustomAttributeEnums.CustomAttributeTypeEnum type);
    }
}

/*
 * Translates the domain image type to its DTO enum member by name, case by case, so the result
 * does not depend on the two enums' numbers.
 */
using System.ComponentModel;
using Selratia.BrandAndDesign.Abstractions.Shared;
using Selratia.BrandAndDesign.Backend.Domain;

namespace Selratia.BrandAndDesign.Backend.Adapters.BrandMappers;

public class BrandItemImageTypeMapper
{
    public static BrandItemImageTypeDtoEnum Map(BrandItemImageTypeEnum type)
    {
        // A value outside the four named members, such as (BrandItemImageTypeEnum)7, throws
        // InvalidEnumArgumentException.
        return type switch
        {
            BrandItemImageTypeEnum.Jpeg => BrandItemImageTypeDtoEnum.Jpeg,
            BrandItemImageTypeEnum.Jpg => BrandItemImageTypeDtoEnum.Jpg,
            BrandItemImageTypeEnum.Png => BrandItemImageTypeDtoEnum.Png,
            BrandItemImageTypeEnum.Tiff => BrandItemImageTypeDtoEnum.Tiff,
            _ => throw new InvalidEnumArgumentException(nameof(type), (int)type, typeof(BrandItemImageTypeEnum))
        };
    }
}

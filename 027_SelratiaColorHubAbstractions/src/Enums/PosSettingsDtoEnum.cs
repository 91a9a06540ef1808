/*
 * Setting keys, numbered 1 through 26. No member is 0, so a default value matches no key.
 * Forwarding comes as URL and API key pairs for recipes, shades and assignments.
 */
namespace Selratia.ColorHub.Abstractions.Enums;

public enum PosSettingsDtoEnum
{
    ShadeSkuPushOption = 1,
    ShadeSkuPropertyTypeId = 2,
    RecipeSkuPushOption = 3,
    RecipeSkuPropertyTypeId = 4,
    ClosedAssignmentCollectionId = 5,
    RecipeForwardingUrlId = 6,
    RecipeForwardingApiKeyId = 7,
    ShadeForwardingUrlId = 8,
    ShadeForwardingApiKeyId = 9,
    DefaultMeasurementGeometryId = 10,
    DefaultIlluminantObserverId = 11,
    AssignmentForwardingUrlId = 12,
    AssignmentForwardingApiKeyId = 13,
    RecipeProductPropertyTypeId = 14,
    PhysicalOrPredictedMode = 15,
    DefaultRgbIlluminantObserverId = 16,
    Index1IlluminantObserverId = 17,
    Index2IlluminantObserverId = 18,
    ColorimetricDefaultCmcCOid = 19,
    ColorimetricDefaultCmcLOid = 20,
    ColorimetricDefaultE00KcOid = 21,
    ColorimetricDefaultE00KhOid = 22,
    ColorimetricDefaultE00KlOid = 23,
    /// <summary>
    /// Implicit values 24, 25 and 26 follow ColorimetricDefaultE00KlOid, and a member inserted
    /// before them shifts them.
    /// </summary>
    SysImeIsRecipeProductMapSet, SysImeIsRecipeSkuMapSet, SysImeIsShadeSkuMapSet,
}

/*
 * Sample technologies with gaps (1, 3, 5, 7, 8, 9) and no zero member; None through NoSubstrate
 * take 10 to 15.
 */
#region Using Directives

using Selratia.CustomProperties.Abstractions;

#endregion

namespace Selratia.Produce.Cq.Entities.Sample.Enums
{
    public enum CQSAMPLE_TECHNOLOGYEnum
    {
        Diffuse_scatterer = 1,
        UncoatedPaper = 3,
        Metal_mirror = 5,
        Transparent = 7,
        Diffuse_scattering = 8,
        Metallic_scattering = 9,
        None, Black, Offset, Metallic, Speed, NoSubstrate // values the Cq exchange mappers convert
    }
}

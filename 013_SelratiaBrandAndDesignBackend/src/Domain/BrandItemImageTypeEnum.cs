/*
 * Explicit values matter: BrandItemMapper sends them as ints, e.g. Png as 2.
 */
namespace Selratia.BrandAndDesign.Backend.Domain;

public enum BrandItemImageTypeEnum
{
    Jpeg = 0,
    Jpg = 1,
    Png = 2,
    Tiff = 3
}

/*
 * Image kinds numbered 0 to 7; Jpeg and Jpg are two separate values.
 */
namespace Selratia.BrandAndDesign.Abstractions.Shared;

public enum BrandItemImageTypeDtoEnum
{
	Jpeg,
	Jpg,
	Png,
	Tiff,
	GrayScale, Ink, LineLayout, UCR,
}

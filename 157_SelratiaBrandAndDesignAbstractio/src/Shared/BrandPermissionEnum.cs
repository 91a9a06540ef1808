/*
 * Brand permissions as sequential values from NONE = 0 to CHANGE_BRAND_FOLDER = 11, so they are
 * not bit flags and cannot be combined.
 */
namespace Selratia.BrandAndDesign.Abstractions.Shared;

public enum BrandPermissionEnum
{
	NONE,
	CREATE,
	VIEW,
	EDIT,
	DELETE,
	PRIVATE_PROPERTIES_R,
	PRIVATE_PROPERTIES_W,
	PUBLIC_PROPERTIES_R,
	PUBLIC_PROPERTIES_W,
	COPY_BRAND,
	CUT_BRAND,
	CHANGE_BRAND_FOLDER,
}

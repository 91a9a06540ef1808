/*
 * Lists two cell kinds, a string and a color preview, numbered 0 and 1.
 */
namespace Selratia.Reporting.Subreports
{
	public enum CellType
	{
		STRING = 0,
		COLOR_PREVIEW = 1,
	}
}

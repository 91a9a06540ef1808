/*
 * States backed by Int32: Development = 0, Approved = 1, Archived = 2.
 */
namespace Selratia.BrandAndDesign.Abstractions.Shared;

public enum Status: Int32
{
	Development,
	Approved,
	Archived
}

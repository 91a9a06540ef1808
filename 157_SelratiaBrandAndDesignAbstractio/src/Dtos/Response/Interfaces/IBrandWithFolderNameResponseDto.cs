/*
 * Basic brand shape plus the folder's name, next to the inherited FolderOid.
 */
namespace Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

public interface IBrandWithFolderNameResponseDto : IBrandResponseDto
{
	String FolderName { get; }
}

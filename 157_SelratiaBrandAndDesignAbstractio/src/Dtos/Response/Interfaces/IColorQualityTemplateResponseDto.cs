/*
 * Colour quality template with its owner, optional change time and the jobs listed under it.
 */
namespace Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

public interface IColorQualityTemplateResponseDto
{
	public Guid									Oid			{get;}
	public String								Name		{get;}
	public String								JobOwner	{get;}
	public DateTime?							ModifiedAt	{get;}
	public IReadOnlyCollection<IColorQualityJobResponseDto>		CqJobs		{get;}
}

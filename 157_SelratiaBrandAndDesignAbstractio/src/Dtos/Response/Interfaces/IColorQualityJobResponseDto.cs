/*
 * Summary of one colour quality job: owner, last change, result and status text.
 */
namespace Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

public interface IColorQualityJobResponseDto
{
	    public Guid      Oid       {get;}
	    public String    Name      {get;}
	    public String    JobOwner  {get;}
	    public DateTime? ModifiedAt{get;}
	    /// <summary>
	    /// Nullable bool, so Passed has three states: true, false or unset.
	    /// </summary>
	    public bool?     Passed    {get;}
	    public String    Status    {get;}
}

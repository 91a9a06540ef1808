/*
 * Read operations that return standards as detail DTOs, either by id list or by search term.
 */
using Selratia.Specify.Application.Dtos;

namespace Selratia.Specify.Application.Services.Interfaces;

public interface IStandardService
{
	Task<IList<StandardDetailDto>> GetStandardsDetails(IList<Guid> standardIds);
	Task<IList<StandardDetailDto>> FindStandards(string searchTerm);
}

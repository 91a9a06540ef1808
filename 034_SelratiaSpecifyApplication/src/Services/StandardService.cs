/*
 * Answers standard queries by awaiting the repository and mapping each returned domain standard
 * through StandardDetailMap.MapDetail.
 */
using Selratia.Specify.Application.Dtos;
using Selratia.Specify.Application.Mappers;
using Selratia.Specify.Application.Services.Interfaces;
using Selratia.Specify.Domain.Models.StandardsAggregate;
using Selratia.Specify.Infrastructure.Persistence.Repositories.Interfaces;

namespace Selratia.Specify.Application.Services;

public class StandardService(IStandardRepository standardRepository) : IStandardService
{
	/// <summary>
	/// The result follows the repository's order and length, so an empty repository result gives an
	/// empty list.
	/// </summary>
	public async Task<IList<StandardDetailDto>> GetStandardsDetails(IList<Guid> standardIds) =>
		(await standardRepository.GetDetailsAsync(standardIds)).Select(s => StandardDetailMap.MapDetail(s)).ToList();
	
	public async Task<IList<StandardDetailDto>> FindStandards(string searchTerm) =>
		(await standardRepository.FindDetailsAsync(searchTerm)).Select(s => StandardDetailMap.MapDetail(s)).ToList();
}

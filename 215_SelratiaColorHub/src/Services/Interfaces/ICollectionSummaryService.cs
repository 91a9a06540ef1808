/*
 * Contract for fetching one collection summary DTO by a string collection id.
 */
namespace Selratia.ColorHub.Services.Interfaces;

using System.Threading.Tasks;
using ColorHub.Dtos;

public interface ICollectionSummaryService
{
  Task<CollectionSummaryDto> GetCollectionSummary(string collectionId);
}

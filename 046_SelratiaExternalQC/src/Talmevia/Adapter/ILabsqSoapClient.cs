/*
 * Contract for two request/response calls, one querying a worklist and one sending a result.
 */
using Selratia.ExternalQC.Annotations;

namespace Selratia.ExternalQC.Talmevia.Adapter;

public interface ILabsqSoapClient
{
    QueryWorklistResponse QueryWorklist(QueryWorklistRequest request, string? orderKeyForMock = null);
    SendResultResponse SendResult(SendResultRequest request);
}

/*
 * Contract for fetching a job list for a key and sending a job back, each call given the
 * ExternalQCTalmeviaImpl to work with.
 */
using System.Collections.Generic;
using Selratia.BusinessObject;
using Selratia.Biz.Interfaces;
using Selratia.ExternalQC.Talmevia.Biz;

namespace Selratia.ExternalQC.Talmevia.Adapter;

public interface ITalmeviaExternalQCAdapter
{
    List<JobImpl> GetJobCollection(string key, ExternalQCTalmeviaImpl externalQcTalmeviaImpl, bool enforceNewUniqueJob);
    void SendJob(IJob job, ExternalQCTalmeviaImpl externalQcTalmeviaImpl);
}

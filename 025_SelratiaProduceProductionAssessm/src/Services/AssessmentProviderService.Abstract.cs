/*
 * Keeps recent assessment requests in a thread-safe first-in first-out queue so they can be looked
 * up later by identifier, logging each add, eviction and lookup to the console.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Services.Interfaces;
using System;
using System.Collections.Concurrent;
using System.Linq;
using static System.Console;

namespace Selratia.Produce.ProductionAssessment.Client.Services;

public class AssessmentRequestKeeper
{
    private const int maxSize = 250;

    private readonly ConcurrentQueue<IAssessmentRequest> RequestsQueue = new ConcurrentQueue<IAssessmentRequest>();
    public void Add(IAssessmentRequest assessmentRequest)
    {
        // Oldest requests are dropped while more than 250 are held, before the new one is added:
        // with 250 queued nothing is removed and the queue reaches 251, and the next add trims it
        // back to 250 first.
        while (RequestsQueue.Count > maxSize)
        {
            WriteLine("Max size reached, removing old items");
            if (RequestsQueue.TryDequeue(out IAssessmentRequest? request))
            {
                WriteLine($"Removed request '{request.Identifier.ToDisplayString()}' from queue.");
            }
        }

        RequestsQueue.Enqueue(assessmentRequest);
        WriteLine($"Added request '{assessmentRequest.Identifier.ToDisplayString()}' to queue.");
    }

    public IAssessmentRequest? Get(IAssessmentIdentifier identifier)
    {
        // Identifiers are compared by display string, scanning from the oldest entry, so with
        // duplicates the oldest match is returned.
        var request = RequestsQueue.FirstOrDefault(i => i.Identifier.ToDisplayString() == identifier.ToDisplayString());
        if (request is not null)
        {
            WriteLine($"Found request '{identifier.ToDisplayString()}' in queue.");
            return request;
        }
        WriteLine($"Could not find request '{identifier.ToDisplayString()}' in queue.");
        return request;
    }

    /// <summary>
    /// Counts stored requests with the same display string, which shows whether an identifier was
    /// added more than once.
    /// </summary>
    public int Count(IAssessmentIdentifier identifier) => RequestsQueue.Count(i => i.Identifier.ToDisplayString() == identifier.ToDisplayString());
}

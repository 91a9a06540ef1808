/*
 * Declares two asynchronous ways to push standards given by Guid. One pushes into an existing
 * collection under a HubStandardPushMode and returns a result object. The other pushes into a
 * newly named collection and returns only a flag.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.Tuples.ColorManager;

namespace Selratia.Domain.Interfaces.Services;

public interface IPushStandardService
{
    Task<PushStandardsSuccessResult> PushStandards(IList<Guid> standardIds, HubStandardPushMode mode, Guid collectionId, CancellationToken ct = default);
    Task<bool> PushStandardsToNewCollectionAsync(IList<Guid> standardIds, string collectionName, CancellationToken ct = default);
}

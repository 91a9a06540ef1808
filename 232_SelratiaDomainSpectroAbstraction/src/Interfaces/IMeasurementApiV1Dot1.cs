/*
 * A smaller measurement contract that uses one listener object instead of a
 * subscriber-and-callback pair. Unregister takes no argument, so it cannot pick out one listener
 * among several.
 */
using Selratia.Domain.SpectroAbstraction.Dto;
using Selratia.Domain.SpectroAbstraction.Interfaces.V2;
using System.Collections.Generic;

namespace Selratia.Domain.SpectroAbstraction.Interfaces;

public interface IMeasurementApiV1Dot1
{
    void RegisterOnMeasurementHandler(IMeasurementApiV1Dot1Listener listener);
    void UnregisterOnMeasurementHandler();
    void FireNewMeasurementEvent(IReadOnlyCollection<IReadOnlySpectroMessage> spectroMessages);
}

public interface IMeasurementApiV1Dot1Listener
{
    void OnMeasurement(IReadOnlyCollection<IReadOnlySpectroMessage> spectroMessages);
}

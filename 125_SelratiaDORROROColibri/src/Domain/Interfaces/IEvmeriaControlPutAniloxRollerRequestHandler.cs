/*
 * Contract that stores an anilox roller for a press and print unit; the returned roller may be
 * null.
 */
using Selratia.DORRORO.Colibri.Domain.Objects;

namespace Selratia.DORRORO.Colibri.Domain.Interfaces;

public interface IEvmeriaControlPutAniloxRollerRequestHandler
{
    Task<EvmeriaControlAniloxRoller?> PutAniloxRollerAsync(
        EvmeriaControlAniloxRoller aniloxRoller,
        string printingPressId,
        int printUnit,
        CancellationToken cancellationToken);
}

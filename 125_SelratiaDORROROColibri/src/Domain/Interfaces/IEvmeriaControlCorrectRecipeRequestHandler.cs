/*
 * Contract for recipe correction. It reads a CxF3 request from one stream and writes the answer to
 * another, with progress and cancellation.
 */
using Selratia.Domain;

namespace Selratia.DORRORO.Colibri.Domain.Interfaces;

public interface IEvmeriaControlCorrectRecipeRequestHandler
{
    Task CorrectRecipeAsync(
        Stream evmeriaControlCxF3Request,
        Stream evmeriaControlCxf3Answer,
        IProgress<ProgressInformation> progress,
        CancellationToken cancellationToken);
}

/*
 * Web API contract with three actions: correcting a recipe, which returns a CxF document; fetching
 * metadata; and putting an anilox roller, addressed by printing press id and print unit.
 */
using Selratia.DORRORO.Colibri.Domain.Objects;
using Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.DORRORO.Colibri.Domain.Interfaces;

public interface IEvmeriaControlController
{
    Task<ActionResult<CxF>> CorrectRecipe(CancellationToken cancellationToken);
    Task<ActionResult<MetaData>> MetaData(CancellationToken cancellationToken);
    Task<ActionResult<EvmeriaControlAniloxRoller>> PutAniloxRoller(string printingPressId, int printUnit, CancellationToken cancellationToken);
}

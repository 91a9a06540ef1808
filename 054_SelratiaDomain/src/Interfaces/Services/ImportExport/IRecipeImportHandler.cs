/*
 * Declares a handler that processes a list of recipes against one colorant set and returns a bool.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Services.ImportExport;

public interface IRecipeImportHandler
{
  bool Process(IList<Recipe> recipes, ColorantSet colorantSet);
}

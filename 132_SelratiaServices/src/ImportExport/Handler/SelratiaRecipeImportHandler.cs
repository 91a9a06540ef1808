/*
 * Recipe import handler whose virtual Process accepts any recipe list and colorant set and returns
 * true without reading or changing either.
 */
using System.Collections.Generic;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Interfaces.Services.ImportExport;

namespace Selratia.Services.ImportExport.Handler
{
  public class SelratiaRecipeImportHandler : IRecipeImportHandler
  {
    public virtual bool Process(IList<Recipe> results, ColorantSet colorantSet)
    {
      return true;
    }
  }
}

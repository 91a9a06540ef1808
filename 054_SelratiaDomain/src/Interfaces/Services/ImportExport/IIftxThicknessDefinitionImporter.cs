/*
 * Declares a contract that turns a deserialized thickness ink formulation into a list of
 * colorant-set thickness definitions.
 */
using System.Collections.Generic;

using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.ImportExport.Iftx;

namespace Selratia.Domain.Interfaces.Services.ImportExport
{
    public interface IIftxThicknessDefinitionImporter
    {
        List<ThicknessDefinition> Import(InkFormulation inkFormulationThicknessObjects);
    }
}

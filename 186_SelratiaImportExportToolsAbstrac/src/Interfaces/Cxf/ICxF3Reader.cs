/*
 * Turns a CxF3 object model into an ImportSampleResult, also given an ImportExportFactsConditions
 * fallback.
 */
using Selratia.ImportExportTools.Abstractions.Dtos;

using Cxf3 = Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3;

namespace Selratia.ImportExportTools.Abstractions.Interfaces.Cxf;

public interface ICxF3Reader
{
    ImportSampleResult ReadSamples(Cxf3.CxF cxf3, ImportExportFactsConditions factsConditionsFallback);
}

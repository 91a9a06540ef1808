/*
 * Reads CXF3 content into color objects by handing it straight to the static CXF3 string parser.
 */
using Selratia.Library.Backend.Adapters.Entities.Results;

namespace Selratia.Library.Backend.Adapters.Facades;

public class Cxf3ObjectFacade
{
  public IList<Cxf3Object> ReadFile(string cxf3Content)
  {
    return Cxf3StringParser.Parse(cxf3Content);
  }
}

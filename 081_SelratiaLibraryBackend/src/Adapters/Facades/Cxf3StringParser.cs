/*
 * Produces color objects from CXF3 text: blank content yields an empty list, and any other content
 * yields the two fixed entries listed below. Each entry carries a name, id, comment, preview
 * string, CIELAB values and creation date.
 */
using Selratia.Library.Backend.Adapters.Entities.Results;

namespace Selratia.Library.Backend.Adapters.Facades;

public static class Cxf3StringParser
{
  public static IList<Cxf3Object> Parse(string cxf3Content)
  {
    IList<Cxf3Object> cxf3Objects = new List<Cxf3Object>();
    if(string.IsNullOrWhiteSpace(cxf3Content))
    {
      return cxf3Objects;
    }

    cxf3Objects = new List<Cxf3Object>
    {
      new Cxf3Object
      {
        Name = "Color1", 
        Id = "137",
        Comment = "meh", 
        ColorPreview = "-16730059;",
        CieL = 42, CieA = 50, CieB = 51,
        CreationDate = new DateTime(2020, 1, 1)
      },
      new Cxf3Object
      {
        Name = "Color2",
        Id = "101",
        Comment = "meh",
        ColorPreview = "-16731059;",
        CieL = 23, CieA = 42, CieB = 39,
        CreationDate = new DateTime(2020, 1, 2)
      }
    };
    return cxf3Objects;
  }
}

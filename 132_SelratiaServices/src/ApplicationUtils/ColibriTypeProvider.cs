/*
 * Holds a ColibriType value that callers can set and read.
 */
using Selratia.Licensing.Abstractions;

namespace Selratia.Services.ApplicationUtils
{
  public class ColibriTypeProvider : IColibriTypeProvider
  {
    public ColibriType ColibriType { get; set; }
  }
}

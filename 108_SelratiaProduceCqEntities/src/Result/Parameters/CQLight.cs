/*
 * Record pairing an illuminant name string with an integer observer value.
 */
namespace Selratia.Produce.Cq.Entities.Result.Parameters;

public record CQLight(string Illuminant,
                      int Observer);

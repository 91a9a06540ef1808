/*
 * Declares three color string generators, each taking an index, a color count and a saturation
 * that defaults to 240.
 */
namespace Selratia.Domain.Interfaces.Services;

public interface IDistinctiveColorService
{
    string DistinctiveColor(int index, int nrColors, int saturation = 240);
    string StarColor(int index, int nrColors, int saturation = 240);
    string RingColor(int index, int nrColors, int saturation = 240);
}

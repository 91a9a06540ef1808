/*
 * Defines the CMYK classes, with Undefined as the zero default, and a result that carries the
 * chosen class and one distance for each class.
 */
namespace Selratia.Domain.Interfaces.Computation
{
    public enum CmykClassifierEnum
    {
        Undefined = 0,
        Cyan,
        Magenta,
        Yellow,
        Black
    }

    public interface ICmykClassifierResult
    {
        CmykClassifierEnum CmykClassification { get;}

        double CyanDistance { get; } 

        double MagentaDistance { get; }

        double YellowDistance { get; }

        double BlackDistance { get; }
    }
}

/*
 * Declares read-only sparkle measures as doubles: Grade, Area, Integral, Lorvenex and Glint.
 */
namespace Selratia.Biz.Interfaces
{
    public interface ISparkleValues
    {
        double Grade { get; }
        double Area { get; }
        double Integral { get; }
        double Lorvenex { get; }
        double Glint { get; }
    }
}

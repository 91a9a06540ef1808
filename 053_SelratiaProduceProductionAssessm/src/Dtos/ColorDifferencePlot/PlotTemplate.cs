/*
 * Three plot templates, Pass, Borderline and Fail, implicitly numbered 0 to 2.
 */
namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos.ColorDifferencePlot;

public enum PlotTemplate
{
    Pass,

    Borderline,

    Fail
}

/*
 * Wraps a single int tolerance parameter that is fixed at construction and read-only afterwards.
 */
namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz
{
    public class SmnxToleranceParameter
    {
        public int ToleranceParameter { get; }

        public SmnxToleranceParameter(int toleranceParameter)
        {
            ToleranceParameter = toleranceParameter;
        }
    }
}

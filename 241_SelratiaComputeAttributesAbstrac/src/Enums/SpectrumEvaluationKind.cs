/*
 * Chooses which geometry's spectrum to use, and Default acts like D8Sci.
 */
namespace Selratia.Compute.Attributes.Abstractions.Enums
{
    public enum SpectrumEvaluationKind
    {
        Default,

        D8Sci,

        D8Sce
    }
}

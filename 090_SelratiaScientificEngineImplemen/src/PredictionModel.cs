/*
 * Model selector stored as a 2-byte short; each explicit number must match native code.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal enum PredictionModel : short
{
    SixteenFlux = 8,
    ThirtyTwoFlux = 16,
    RteModelTest = 1000,
    RteModel = 1001,
    RteModelOpaque = 1002,
    SixFlux = -3,
    KubelkaMunk = -2
}

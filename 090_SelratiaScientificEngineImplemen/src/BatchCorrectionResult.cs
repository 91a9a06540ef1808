/*
 * Result record holding concentration and paste spans, a uint calc_fit value and the batch amount.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct BatchCorrectionResult
{
    public CApiSpan<double> concentration;
    public CApiSpan<double> paste;
    public uint calc_fit;
    public double batch_amount;
}

using Selratia.Biz.Interfaces;

namespace Selratia.Biz.Interfaces.Windows
{
    /// <summary>
    /// What a SampleGrid calls when the user removes a sample from it; the owner decides what
    /// removing means there.
    /// </summary>
    public interface ISampleRemover
    {
        void RemoveSample(ISample sample);
    }
}

/*
 * Takes one standard or a list of samples per sequence, plus axis scales and a test setup.
 */
using Selratia.Biz.Interfaces;
using System.Collections.Generic;

namespace Selratia.Mosaic.StackPlot3D
{
    public interface IEngine
    {
        void AddStandard(ISpectrumMeas standard, int sequence);
        void AddSamples(IList<ISpectrumMeas> samples, int sequence);
        void SetScale(float x, float y, float z);
        void InitTesting();
    }
}

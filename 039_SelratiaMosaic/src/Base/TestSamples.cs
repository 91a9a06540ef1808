/*
 * Plain holder of two public double arrays, both null until callers assign them.
 */
using Selratia.Mosaic.Base;

namespace Selratia.Mosaic.Base
{
    public class TestSamples
    {
        public double[] Wavelenght;

        public double[] Spcetrum;

        public TestSamples()
        {
            
        }
    }
}

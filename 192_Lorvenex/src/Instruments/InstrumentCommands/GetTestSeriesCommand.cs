/*
 * Reads one test series by guid and splits the binary reply into the series structure and the
 * sample structures that follow it. Both are read in sequence from one BinaryReader, so each read
 * starts where the previous one ended. A parse failure raised as ArgumentException is first given
 * a chance to become an instrument exception.
 */
using Lorvenex.Data;
using Lorvenex.Internal;
using System;
using System.Collections.Generic;

namespace Lorvenex.Instruments.InstrumentCommands
{
    [InstrumentCommand(-1, RequiredProductLines = "Spectro2Guide")]
    internal class GetTestSeriesCommand : InstrumentBinaryCommand<Tuple<TSpectroGuideTestSeries, IList<TSpectroGuideSample>>>
    {
        public GetTestSeriesCommand(Instrument instrument)
            : base(instrument, 517, "GetTestSeries")
        { }

        [ParameterProvider(typeof(RunParameter))]
        public Tuple<TSpectroGuideTestSeries, IList<TSpectroGuideSample>> Run(Guid guid)
        {
            return DoRunWithReturn(StructuresOperations.ToDeviceGuidBytes(guid));
        }

        protected override Tuple<TSpectroGuideTestSeries, IList<TSpectroGuideSample>> GetResult(byte[] result)
        {
            try
            {
                var reader = new System.IO.BinaryReader(new System.IO.MemoryStream(result));
                var testSeries = StructuresOperations.FromBinary<TSpectroGuideTestSeries>(reader);

                IList<TSpectroGuideSample> measurements = new List<TSpectroGuideSample>();

                // measurementCount from the series structure sets how many samples are read. For
                // example, 3 reads three samples back to back, and 0 leaves the list empty.
                for (int i = 0; i < testSeries.measurementCount; i++)
                {
                    measurements.Add(StructuresOperations.FromBinary<TSpectroGuideSample>(reader));
                }

                return new Tuple<TSpectroGuideTestSeries, IList<TSpectroGuideSample>>(testSeries, measurements);
            }
            catch (ArgumentException)
            {
                // If the raw reply does not produce an instrument exception, the bare throw
                // rethrows the original ArgumentException with its stack trace intact.
                StructuresOperations.TryToThrowInstrumentException(result, this);
                throw;
            }
        }

        #region RunParameter-class
        private class RunParameter : IInvokeParameterProvider
        {
            public Guid Guid { get; set; }

            public IEnumerable<object> GetParameter()
            {
                yield return Guid;
            }
        }
        #endregion
    }
}

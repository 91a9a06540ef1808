/*
 * Sends a TSpectroGuideTestSeries to the instrument as command 519 and returns the first byte of
 * the reply. The private RunParameter, named by the ParameterProvider attribute on Run, supplies a
 * default argument: a test series from TSpectroGuideTestSeries.Create with only its header name
 * and Guid filled in.
 */
using System;
using System.Collections.Generic;
using Lorvenex.Data;
using Lorvenex.Internal;

namespace Lorvenex.Instruments.InstrumentCommands
{
    /// <summary>
    /// Set Test Series.
    /// </summary>
    internal class SetTestSeriesCommand : InstrumentBinaryCommand<byte>
    {
        #region Constructors

        /// <summary>
        /// 519 is the command number sent to the instrument and "SetTestSeries" is the command
        /// name.
        /// </summary>
        public SetTestSeriesCommand(Instrument instrument)
            : base(instrument, 519, "SetTestSeries") { }

        #endregion

        #region Methods

        /// <summary>
        /// Runs the specified test series.
        /// </summary>
        /// <param name="serie">The test series.</param>
        [ParameterProvider(typeof(RunParameter))]
        public byte Run(TSpectroGuideTestSeries serie)
        {
            // A null series is rejected before it is serialized.
            Guard.ThrowArgumentNullException(serie);

            // The series structure is converted to bytes by StructuresOperations.ToBinary and sent
            // as the payload.
            byte[] data = StructuresOperations.ToBinary(serie);

            return DoRunWithReturn(data);
        }

        protected override byte GetResult(byte[] result)
        {
            // Only the first reply byte is returned; an empty reply throws
            // IndexOutOfRangeException.
            return result[0];
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// Run Parameter.
        /// </summary>
        private class RunParameter : IInvokeParameterProvider
        {
            #region Constructors

            public RunParameter()
            {
                // Every RunParameter instance gets a new Guid.
                Guid = Guid.NewGuid();
                // The default name adds the hash code of a new object, e.g. "Testserie 12345678";
                // that number can repeat across instances.
                Name = string.Format("Testserie {0}", new object().GetHashCode());
            }

            #endregion

            #region Properties

            public string Name { get; set; }

            public Guid Guid { get; set; }

            #endregion

            #region Methods

            /// <summary>
            /// <see cref="IInvokeParameterProvider.GetParameter"/>
            /// </summary>
            public IEnumerable<object> GetParameter()
            {
                // All fields other than the header keep the values set by
                // TSpectroGuideTestSeries.Create.
                TSpectroGuideTestSeries serie = TSpectroGuideTestSeries.Create();

                serie.header.Name = Name;
                serie.header.Guid = Guid;

                // A single object is yielded: the serie argument for Run.
                yield return serie;
            }

            #endregion
        }

        #endregion
    }
}

/*
 * Reads a standard by guid using the same request and parsing as GetStandardCommand. Only the
 * number and name passed to the base constructor differ. The guid goes out through
 * ToDeviceGuidBytes, and the reply is parsed as one TSpectroGuideStandard.
 */
using Lorvenex.Data;
using Lorvenex.Internal;
using System;
using System.Collections.Generic;

namespace Lorvenex.Instruments.InstrumentCommands
{
    [InstrumentCommand(-1, RequiredProductLines = "Spectro2Guide")]
    internal class GetStandardsCommand : InstrumentBinaryCommand<TSpectroGuideStandard>
    {
        public GetStandardsCommand(Instrument instrument)
            : base(instrument, 510, "GetStandards")
        { }

        /// <summary>
        /// RunParameter supplies a single Guid for Run's one parameter.
        /// </summary>
        [ParameterProvider(typeof(RunParameter))]
        public TSpectroGuideStandard Run(Guid guid)
        {
            return DoRunWithReturn(StructuresOperations.ToDeviceGuidBytes(guid));
        }

        protected override TSpectroGuideStandard GetResult(byte[] result)
        {
            return StructuresOperations.FromBinary<TSpectroGuideStandard>(result, this);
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

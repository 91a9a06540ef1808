/*
 * Reads one standard by guid. Run sends the guid in the device byte layout produced by
 * ToDeviceGuidBytes, and GetResult parses the reply as a single TSpectroGuideStandard structure.
 */
using Lorvenex.Data;
using Lorvenex.Internal;
using System;
using System.Collections.Generic;

namespace Lorvenex.Instruments.InstrumentCommands
{
    [InstrumentCommand(-1, RequiredProductLines = "Spectro2Guide")]
    internal class GetStandardCommand : InstrumentBinaryCommand<TSpectroGuideStandard>
    {
        public GetStandardCommand(Instrument instrument)
            : base(instrument, 511, "GetStandard")
        { }

        /// <summary>
        /// ParameterProvider points at RunParameter, whose GetParameter yields the one Guid that
        /// Run takes.
        /// </summary>
        [ParameterProvider(typeof(RunParameter))]
        public TSpectroGuideStandard Run(Guid guid)
        {
            return DoRunWithReturn(StructuresOperations.ToDeviceGuidBytes(guid));
        }

        protected override TSpectroGuideStandard GetResult(byte[] result)
        {
            // GetDefaultStandardCommand reaches this same parsing by running this command with
            // Guid.Empty.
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

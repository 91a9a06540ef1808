/*
 * Sends a TSpectroGuideOnlineSetStandardParams structure, serialized after a null check, and
 * returns the reply bytes raw.
 */
using Lorvenex.Data;
using Lorvenex.Internal;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lorvenex.Instruments.InstrumentCommands
{
    [InstrumentCommand(-1, RequiredProductLines = "Spectro2Guide")]
    internal class OnlineSetStandardCommand : InstrumentBinaryCommand<byte[]>
    {
        public OnlineSetStandardCommand(Instrument instrument)
            : base(instrument, 409, "OnlineSetStandard")
        { }

        [ParameterProvider(typeof(RunParameter))]
        public byte[] Run(TSpectroGuideOnlineSetStandardParams parameter)
        {
            Guard.ThrowArgumentNullException(parameter);
            var paramData = StructuresOperations.ToBinary(parameter);
            return DoRunWithReturn(paramData);
        }

        protected override byte[] GetResult(byte[] result)
        {
            return result;
        }

        #region RunParameter-class
        /// <summary>
        /// Builds default parameters by wrapping the standard supplied by the base
        /// SetStandardCommand.RunParameter.
        /// </summary>
        private class RunParameter : SetStandardCommand.RunParameter
        {
            public override IEnumerable<object> GetParameter()
            {
                var param = TSpectroGuideOnlineSetStandardParams.Create();
                // Single requires the base provider to yield exactly one item and throws
                // otherwise. The cast requires that item to be a TSpectroGuideStandard.
                param.standard = (TSpectroGuideStandard)base.GetParameter().Single();
                // Options come from TSpectroGuideOnlineStartOptions.Create, the same options type
                // that OnlineStartCommand uses.
                param.options = TSpectroGuideOnlineStartOptions.Create();
                yield return param;
            }
        }
        #endregion
    }
}

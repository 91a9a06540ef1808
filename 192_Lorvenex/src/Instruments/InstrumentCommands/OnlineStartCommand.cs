/*
 * Sends a TSpectroGuideOnlineStartParams structure, serialized after a null check, and returns the
 * reply bytes raw.
 */
using Lorvenex.Data;
using Lorvenex.Internal;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lorvenex.Instruments.InstrumentCommands
{
    [InstrumentCommand(-1, RequiredProductLines = "Spectro2Guide")]
    internal class OnlineStartCommand : InstrumentBinaryCommand<byte[]>
    {
        public OnlineStartCommand(Instrument instrument)
            : base(instrument, 400, "OnlineStart")
        { }

        [ParameterProvider(typeof(RunParameter))]
        public byte[] Run(TSpectroGuideOnlineStartParams parameter)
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
        /// Builds default start parameters around the standard that the base
        /// SetStandardCommand.RunParameter provides.
        /// </summary>
        private class RunParameter : SetStandardCommand.RunParameter
        {
            public override IEnumerable<object> GetParameter()
            {
                var param = TSpectroGuideOnlineStartParams.Create();
                // Single throws unless the base provider yields exactly one item, and the cast
                // requires that item to be a TSpectroGuideStandard.
                param.standard = (TSpectroGuideStandard)base.GetParameter().Single();
                // Options are the defaults from TSpectroGuideOnlineStartOptions.Create.
                param.options = TSpectroGuideOnlineStartOptions.Create();
                yield return param;
            }
        }
        #endregion
    }
}
